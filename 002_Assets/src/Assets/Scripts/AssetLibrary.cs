using System;
using System.IO;
using UnityEngine;

// The game's bundles of art: each is kept in the save folder under its own name (StartupLoader unpacks the ones
// that ship with the game there); one that is not kept yet is downloaded from the asset server and kept.
public static class AssetLibrary
{
	public static Action<string> _downloadMessage;
	public static bool isDownloading;

	public static void GetAsset(string serverName, string assetName, Action<AssetBundle> callback)
	{
		string path = Serializer.SaveLocationPrefix + assetName;
		if (!File.Exists(path))
		{
			isDownloading = true;
			if (_downloadMessage != null) _downloadMessage("Downloading " + assetName);
			File.WriteAllBytes(path, AssetServer.Download(serverName, assetName));
			isDownloading = false;
		}
		callback(AssetBundle.LoadFromFile(path));
	}

	public static void DeleteAsset(string assetName)
	{
		string path = Serializer.SaveLocationPrefix + assetName;
		if (File.Exists(path)) File.Delete(path);
	}
}
