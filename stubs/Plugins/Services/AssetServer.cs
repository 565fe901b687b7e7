// Stand-in for the game's asset server, which can't be had (not the real server): it serves the bundles that ship
// with the game (Resources/Bundles) as they are, and a blank bundle, holding no art, for any other name.
using System.Text;
using UnityEngine;

public static class AssetServer
{
    public static byte[] Download(string serverName, string assetName)
    {
        Debug.Log("Asset server stand-in: serving " + serverName + " as " + assetName);
        TextAsset shipped = Resources.Load("Bundles/" + assetName) as TextAsset;
        return shipped != null ? shipped.bytes : Encoding.UTF8.GetBytes("");
    }
}
