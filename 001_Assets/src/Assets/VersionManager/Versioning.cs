/*
 * Reads the app's version strings from two Resources text assets once, in the static constructor,
 * and exposes them as static properties. VersionInfo parses a dotted major.minor.revision string
 * into three integers and compares versions by packing them into one number. FullVersion joins the
 * printed version and the developer string; for example 1.2.3 and 00 give 1.2.3.00.
 */
using System;
using UnityEngine;

namespace VersionManager
{
    public class Versioning
    {
        static Versioning()
        {
            Version = new VersionInfo(LoadVersion());
            DeveloperVersion = LoadDeveloperVersion();

            FullVersion = Version.ToString() + "." + DeveloperVersion;

        }
        public static VersionInfo Version { get; set; }
        public static string DeveloperVersion { get; set; }
        public static string FullVersion { get; set; }

        private static string LoadVersion()
        {
            try
            {
                // Resources.Load returns null for a missing asset, so reading text throws and the
                // catch returns 0.0.0.
                TextAsset targetFile = Resources.Load("VersionInfo", typeof(TextAsset)) as TextAsset;
                return targetFile.text;
            }
            catch
            {
                return "0.0.0";
            }
        }

        private static string LoadDeveloperVersion()
        {
            try
            {
                // Same fallback pattern as LoadVersion, with 00 as the default.
                TextAsset targetFile = Resources.Load("DeveloperVersionInfo", typeof(TextAsset)) as TextAsset;
                return targetFile.text;
            }
            catch
            {
                return "00";
            }
        }


    }

    public class VersionInfo : IComparable
    {
        public enum VersionClass
        {
            Major,
            Minor,
            Revision,
        }

        public const string EMPTY_VERSION = "0.0.0";

        public VersionInfo(string versionInfoStr)
        {
            // A null string or a lone 0 counts as 0.0.0. Input without exactly three parts, or
            // with a part that is not an integer, only logs an error and leaves unset properties
            // at 0; for example 1.2 gives 0.0.0 and 1.x.3 gives 1.0.0.
            var versionSplit = versionInfoStr == null || versionInfoStr == "0" ? EMPTY_VERSION.Split('.') : versionInfoStr.Split('.');
            try
            {
                if (versionSplit.Length != 3)
                {
                    throw new FormatException();
                }
                MajorVersion = Int32.Parse(versionSplit[0]);
                MinorVersion = Int32.Parse(versionSplit[1]);
                RevisionVersion = Int32.Parse(versionSplit[2]);
            }
            catch (FormatException)
            {
                Debug.LogError("Your Version is not in valid format, eg 1.2.3.");
            }

        }

        public int MajorVersion { get; set; }
        public int MinorVersion { get; set; }
        public int RevisionVersion { get; set; }

        public int CompareTo(object other)
        {
            // Any argument that is not a VersionInfo, null included, throws NotSupportedException.
            if (!(other is VersionInfo))
            {
                throw new NotSupportedException("Can only compare " + GetType());
            }
            var otherVersion = other as VersionInfo;

            int this_version_int;
            int new_version_int;
            int comparison;
            // Packs each version as major*10000 + minor*100 + revision, so 1.2.3 becomes 10203 and
            // 1.10.0 becomes 11000, giving -797; the sign follows version order only while minor
            // and revision stay below 100.
            this_version_int = MajorVersion * 10000 + MinorVersion * 100 + RevisionVersion * 1;
            new_version_int = otherVersion.MajorVersion * 10000 + otherVersion.MinorVersion * 100 + otherVersion.RevisionVersion * 1;
            comparison = this_version_int - new_version_int;
            return comparison;
        }
        public override string ToString()
        {
            // Numbers print without padding, so parsing 01.02.03 and printing it gives 1.2.3.
            return MajorVersion + "." + MinorVersion + "." + RevisionVersion;
        }


    }
}
