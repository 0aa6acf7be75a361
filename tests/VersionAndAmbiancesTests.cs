/*
 * Tests loading JSON resources: version data with its derived names and codes, and an ambiance
 * definition with nested lists, colors and material references. Each test writes its file into a
 * Resources folder beside the test binaries and deletes it in a finally block.
 */
using System;
using System.IO;
using TORVEVIK.UnityToolkit;
using UnityEngine;
using Xunit;

public class VersionAndAmbiancesTests
{
    private static string WriteResource(string name, string json)
    {
        // The returned path lets the caller delete the file once the test is done.
        var path = Path.Combine(AppContext.BaseDirectory, "Resources", name + ".json");
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllText(path, json);
        return path;
    }

    [Fact]
    public void VersionDataFromResources()
    {
        // Before the file is written, no version data is found.
        Assert.Null(VersionUtils.GetVersionData());
        var path = WriteResource("Version", "{\"VersionMajor\": 2, \"VersionMinor\": 13, \"VersionBuild\": 7, \"CloudBuildNumber\": 99, \"Branch\": \"release\", \"CommitId\": \"abc123\"}");
        try
        {
            var version = VersionUtils.GetVersionData();
            // 2.13.7 packs as 2 * 1000000 + 13 * 1000 + 7 = 2013007.
            Assert.Equal(2013007, version.GetVersionCode());
            Assert.Equal(("2.13.7", "2.13"), (version.GetVersionLongName(), version.GetVersionName()));
            // The source version is branch-commit; the full debug version is the long name, cloud
            // build number, branch and commit joined by dashes.
            Assert.Equal(("release-abc123", "2.13.7-99-release-abc123"), (version.GetSourceVersion(), version.GetFullDebugVersion()));
        }
        finally
        {
            File.Delete(path);
        }
    }

    [Fact]
    public void AmbiancesDefWithNestedEntries()
    {
        // Color fields left out of the JSON still load, and the material is matched by its name.
        var path = WriteResource("Ambiances", "{\"ambiances\": [{\"id\": \"dusk\", \"specialColors\": [{\"id\": \"sky\", \"color\": {\"r\": 0.5, \"a\": 1}, \"colorEmission\": {\"g\": 3}}]}],"
            + " \"specialsMatRef\": [{\"id\": \"water\", \"material\": {\"name\": \"WaterMat\"}}]}");
        try
        {
            var def = Resources.Load<AmbiancesDef>("Ambiances");
            var special = def.ambiances[0].specialColors[0];
            Assert.Equal(("dusk", "sky", 0.5f, 1f, 3f), (def.ambiances[0].id, special.id, special.color.r, special.color.a, special.colorEmission.g));
            Assert.Equal(("water", "WaterMat"), (def.specialsMatRef[0].id, def.specialsMatRef[0].material.name));
        }
        finally
        {
            File.Delete(path);
        }
    }
}
