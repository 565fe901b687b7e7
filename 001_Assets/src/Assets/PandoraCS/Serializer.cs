using UnityEngine;

// Where the game keeps the files it writes, and where the bundles it ships stand among its Resources.
public static class Serializer
{
    public static string SaveLocationPrefix
    {
        get { return StorageManager.GetSaveLocationPrefix(); }
    }

    public static string BundleLocationPrefix
    {
        get { return "Bundles/"; }
    }
}
