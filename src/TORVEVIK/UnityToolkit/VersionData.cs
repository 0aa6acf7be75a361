/*
 * Asset holding version numbers and build source info, turned into a numeric version code and
 * several display strings.
 */
using UnityEngine;

namespace TORVEVIK.UnityToolkit
{
    [CreateAssetMenu(fileName = "Version", menuName = "TORVEVIK/New Version Data")]
    public class VersionData : ScriptableObject
    {
        public int VersionMajor = 0;
        public int VersionMinor = 1;
        public int VersionBuild = 1;

        public int CloudBuildNumber = 0;
        public string Branch = "local";
        public string CommitId = "unknown";

        public int GetVersionCode()
        {
            // Example: 1.2.3 gives 1002003. Minor and build values above 999 would run into the
            // next field.
            return VersionMajor * 1000000 + VersionMinor * 1000 + VersionBuild;
        }

        public string GetVersionLongName()
        {
            return string.Format("{0}.{1}.{2}", VersionMajor, VersionMinor, VersionBuild);
        }

        public string GetVersionName()
        {
            return string.Format("{0}.{1}", VersionMajor, VersionMinor);
        }

        public string GetSourceVersion()
        {
            // Branch and commit only, for example local-unknown with the default values.
            return string.Format("{0}-{1}", Branch, CommitId);
        }

        public string GetFullDebugVersion()
        {
            // Layout is major.minor.build-cloudBuild-branch-commit, so the defaults give
            // 0.1.1-0-local-unknown.
            return string.Format("{0}.{1}.{2}-{3}-{4}-{5}", VersionMajor, VersionMinor, VersionBuild, CloudBuildNumber, Branch, CommitId);
        }
    }
}
