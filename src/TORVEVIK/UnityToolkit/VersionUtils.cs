/*
 * Loads the VersionData asset named by VersionDataPath from a Resources folder; the save method
 * only logs an error.
 */
using UnityEngine;

namespace TORVEVIK.UnityToolkit
{
    public static class VersionUtils
    {
        public static string VersionDataPath = "Version";

        public static VersionData GetVersionData()
        {
            // Resources.Load returns null when no VersionData asset exists at that path.
            return Resources.Load<VersionData>(VersionDataPath);
        }

        public static void SaveVersionData(VersionData version)
        {
            Debug.LogError("SaveVersionData should be called only in editor (nothing done outside editor)");
        }
    }
}
