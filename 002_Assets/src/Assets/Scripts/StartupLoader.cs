/*
 * Runs a Unity startup sequence: it increments a launch counter in PlayerPrefs, and once that
 * counter passes 10 it shows a support prompt instead of loading. Otherwise it clears outdated
 * store bundles, copies bundle TextAssets from Resources to the save location when they are
 * missing or stamped with another version, and then loads the "Init" scene asynchronously. The
 * load bar is split in two: copying fills it up to 0.5, and Update maps scene-load progress onto
 * 0.5 to 1. Each bundle's version stamp is kept in ObscuredPrefs under "BundleVersion_" plus the
 * bundle name.
 */
using System;
using System.Collections;
using System.IO;
using Boo.Lang.Runtime;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using VersionManager;
using UnityScript.Lang;

[Serializable]
public class StartupLoader : MonoBehaviour
{
	private AsyncOperation @async;
	private bool simulateCrash;
	public Collider supportButton;
	public GameObject bkg;
	public BulgeBar loadBar;
	public SpriteText loadText;
	public UIManager uiManager;
	public string unPackMessage = "UNPACKING WEAPON - ";
	public string[] bundleSuffixes =  {"_Store", "_Purchased"};
	public int totalItems;

	public virtual void Start()
	{
		StartCoroutine(BeginLoad());
	}

	public virtual IEnumerator BeginLoad()
	{
		// When FailCheck fails, nothing is copied or loaded and the scene stays on the support
		// prompt.
		if ( ! FailCheck() )
		{
			yield break;
		}
		loadBar.Init();
		// Runs before caching, so the store bundle deletions happen ahead of the existence checks
		// in ProcessBundle.
		CheckVersionRefreshRequirement();
		yield return StartCoroutine(CacheBundles());
		SetLoadText("LOADING");
		@async = Application.LoadLevelAsync("Init");
	}

	public virtual void Update()
	{
		if ( @async != null )
		{
			// Maps scene progress from 0..1 onto 0.5..1; for example, progress 0.9 shows as 0.95.
			loadBar.SetValue(0.5f + @async.progress / 2);
		}
	}

	public virtual IEnumerator CacheBundles()
	{
		if ( GlobalControl.DEBUGOVERWRITEBUNDLES )
		{
			Debug.LogWarning(" DEBUG SETTING ENABLED!! Bundles will be overwritten every load");
		}
		totalItems = GlobalControl.AVAILABLEWEAPONS.Length;
		TextAsset bundleData;
		string bundleName = "CommonFiles";
		// CommonFiles is copied here without moving the load bar or changing the text.
		bool saveNewVersion = IsNewVersionRequired(bundleName);
		if ( ! File.Exists(Serializer.SaveLocationPrefix + bundleName) || saveNewVersion )
		{
			bundleData = Resources.Load(Serializer.BundleLocationPrefix + bundleName) as TextAsset;
			if ( bundleData )
			{
				File.WriteAllBytes(Serializer.SaveLocationPrefix + bundleName, bundleData.bytes);
				ObscuredPrefs.SetString("BundleVersion_" + bundleName, Versioning.Version.ToString());
			}
			else
			{
				Debug.LogWarning("No Bundle Data Found for " + bundleName);
			}
		}
		float index = 0;
		StoreItem thisItem = null;
		foreach( StoreItem _thisItem in GlobalControl.AVAILABLEWEAPONS  )
		{
			thisItem = _thisItem;
			string[] suffixes = bundleSuffixes;
			for ( int i = 0; i < suffixes.Length; ++i )
			{
				string suffix = suffixes[i];
				bundleName = "Weapon_" + thisItem.shortNameOfItem + suffix;
				yield return StartCoroutine(ProcessBundle(bundleName, thisItem, index));
				index += 1;
			}
		}
		// A placeholder named "Empty" makes ProcessBundle skip the unpack message for the texture
		// bundle.
		StoreItem falseThisItem = new StoreItem();
		falseThisItem.nameOfItem = "Empty";
		yield return StartCoroutine(ProcessBundle("Range_Alley_Textures", falseThisItem, index));
	}

	public virtual IEnumerator ProcessBundle( string bundleName, StoreItem thisItem, float index )
	{
		bool saveNewVersion = IsNewVersionRequired(bundleName);
		if ( ! File.Exists(Serializer.SaveLocationPrefix + bundleName) || saveNewVersion )
		{
			TextAsset bundleData = (TextAsset)Resources.Load(Serializer.BundleLocationPrefix + bundleName);
			if ( bundleData )
			{
				ObscuredPrefs.SetString("BundleVersion_" + bundleName, Versioning.Version.ToString());
				if ( thisItem.nameOfItem != "Empty" )
				{
					SetLoadText(unPackMessage + thisItem.nameOfItem.ToUpper());
				}
				// With the two default suffixes, index runs from 0 to 2*totalItems-1, and the
				// clamp caps the bar at 0.5. For example, with 4 weapons, index 3 gives 0.375, and
				// indices 4 through 7 all show 0.5.
				loadBar.SetValue(Mathf.Clamp(index / ( 2 * totalItems), 0, 0.5f));
				File.WriteAllBytes(Serializer.SaveLocationPrefix + bundleName, bundleData.bytes);
				if ( GlobalControl.debugDisplay )
				{
					Debug.Log(" Bytes Written for " + bundleName);
				}
				// Frees the loaded asset once its bytes are written; the following yield gives a
				// frame for the text and bar to redraw.
				Resources.UnloadAsset(bundleData);
				yield return null;
			}
		}
		else if ( GlobalControl.debugDisplay )
		{
			Debug.Log(" Bundle already saved " + bundleName + " saveNewVersion was " + saveNewVersion);
		}
	}

	public virtual bool IsNewVersionRequired( string bundleName )
	{
		string currentVersion = ObscuredPrefs.GetString("BundleVersion_" + bundleName);
		// A bundle with no stamp is treated as version 0.0.0, so it is recopied unless the current
		// version is also 0.0.0.
		if ( currentVersion == string.Empty )
		{
			currentVersion = "0.0.0";
		}
		VersionInfo current = new VersionInfo(currentVersion);
		// Any difference counts, not only a newer version.
		bool versionCheck = Versioning.Version.CompareTo(current) != 0;
		if ( ! versionCheck )
		{
			versionCheck = GlobalControl.DEBUGOVERWRITEBUNDLES;
		}
		return versionCheck;
	}

	public virtual void CheckVersionRefreshRequirement()
	{
		string suffix = ObscuredPrefs.GetString("BundleUpdateSuffix");
		Debug.Log(" Checking the version refresh requirements (do we need to re-download bundles?) " + suffix);
		// A changed suffix deletes only each weapon's _Store bundle; _Purchased bundles are left
		// in place.
		if ( suffix != GlobalControl.PARSEBundleUpdateSuffix )
		{
			Debug.LogWarning("Time to refresh the bundles,  we will only need to update the Store bundles at this stage");
			ObscuredPrefs.SetString("BundleUpdateSuffix", GlobalControl.PARSEBundleUpdateSuffix);
			string bundleName = null;
			Weapon[] weapons = GlobalControl.AVAILABLEWEAPONS;
			for ( int i = 0; i < weapons.Length; ++i )
			{
				Weapon weapon = weapons[i];
				bundleName = "Weapon_" + weapon.shortNameOfItem + "_Store";
				AssetLibrary.DeleteAsset(bundleName);
			}
		}
	}

	public virtual void CheckReports()
	{
		// Does nothing when there are no crash reports; otherwise it instantiates the reporter
		// prefab if it loads.
		if ( CrashReport.reports.Length <= 0 )
		{
			return;
		}
		GameObject reporter = (GameObject)Resources.Load("Reporting/CrashReporter");
		if ( ! reporter )
		{
			Debug.LogWarning("Crash reporter does not exist!");
		}
		else
		{
			Instantiate(reporter);
		}
	}

	public virtual bool FailCheck()
	{
		if ( ! PlayerPrefs.HasKey("GC3_InitFailCount") )
		{
			PlayerPrefs.SetInt("GC3_InitFailCount", 0);
		}
		int failCount = PlayerPrefs.GetInt("GC3_InitFailCount");
		Debug.Log("GC3 Startup Fail Count : " + failCount);
		failCount += 1;
		PlayerPrefs.SetInt("GC3_InitFailCount", failCount);
		// The counter starts at 0 and is stored already incremented, so the 11th launch without a
		// reset stores 11 and fails.
		if ( PlayerPrefs.GetInt("GC3_InitFailCount") > 10 || simulateCrash )
		{
			FixStartup();
			return false;
		}
		return true;
	}

	public virtual void SetLoadText( string newText )
	{
		if ( (bool)loadText )
		{
			loadText.Text = newText;
		}
	}

	public virtual void FixStartup()
	{
		Debug.Log("GC3 Startup Fail Count Too High - Simulating External Fixes");
		SetLoadText("STARTUP TROUBLES HAVE BEEN DETECTED\nTAP THE SCREEN TO CONTACT SUPPORT");
		// Resets the counter so the next launch tries the normal load again.
		PlayerPrefs.SetInt("GC3_InitFailCount", 0);
		uiManager.blockInput = false;
		// Enables the tap target and unblocks input so the support prompt can respond.
		supportButton.enabled = true;
		loadBar.gameObject.SetActive(false);
		bkg.SetActive(false);
	}

	public virtual void OpenSupportPage()
	{
		Debug.Log("OpenSupportPage() - Startup has failed, opening support page.");
		Application.OpenURL("http://gamestudio.example/support.php");
	}

	public virtual void Main()
	{
	}
}
