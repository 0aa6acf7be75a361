/*
 * Holds plain serializable data for a ScriptableObject asset: named ambiances, each listing
 * id-keyed color sets, plus id-keyed material references, with no lookup logic here.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class SpecialColorDef
{
    public string id;
    public Color color;
    public Color colorAdd;
    /// <summary>
    /// ColorUsage(true, true) lets the inspector edit alpha and HDR intensities above 1.
    /// </summary>
    [ColorUsage(true, true)] public Color colorEmission;
    public Texture texture;
}

[Serializable]
public class AmbianceDef
{
    public string id;
    public List<SpecialColorDef> specialColors;
}

[Serializable]
public class SpecialMatDef
{
    public string id;
    public Material material;
}

[CreateAssetMenu(fileName = "AmbiancesDef", menuName = "GuidedMissile/New Ambiances Def")]
public class AmbiancesDef : ScriptableObject
{
    public List<AmbianceDef> ambiances;
    public List<SpecialMatDef> specialsMatRef;
}
