/*
 * Builds and clears the shooting-range scene: the range prefab, the first-person control rig
 * placed at the range's camera spawn point, and the range gun. SpawnScene instantiates the range
 * prefab from GlobalControl.RANGEPREFABLOCATION plus the scene name and keeps it in currentScene,
 * reusing it when the name matches GlobalControl.CURRENTRANGE. InitRange turns the player's stored
 * settings into a control type and calls SpawnControls, which reads the spawned range through
 * spawnedRangeHandler, so a range must already be spawned. SpawnGun swaps in a fresh gun prefab
 * and publishes it through GlobalControl. Awake also waits for the GUI to report it is initialised
 * before resetting a stored failure counter.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class MenuSceneHandler : MonoBehaviour
{
	private MenuInterface menuInterface;
	private GlobalControl globalControl;
	private bool debugDisplay;
	/// <summary>
	/// Static flag set outside this class; PreLoadPostGui polls it every frame until it becomes
	/// true.
	/// </summary>
	[NonSerialized] public static bool ezguiInit;
	private GameObject currentScene;
	private SpawnedRangeHandler spawnedRangeHandler;
	private GameObject spawnedControlSystem;
	private string fullScenePath;
	public GameObject spawnedGun;
	private GameObject playerControls;

	/// <summary>
	/// The debug flag is copied when the component is constructed, so later changes to
	/// GlobalControl.debugDisplay do not reach this field.
	/// </summary>
	public MenuSceneHandler()
	{
		debugDisplay = GlobalControl.debugDisplay;
	}

	public void Awake()
	{
		menuInterface = MenuInterface.GetInstance();
		globalControl = GlobalControl.GetInstance();
		StartCoroutine(PreLoadPostGui());
	}

	public IEnumerator PreLoadPostGui()
	{
		while (!ezguiInit) yield return null;
		// Clears the stored init failure counter only after the GUI flag is set, so a start that
		// never gets that far leaves the counter as it was.
		PlayerPrefs.SetInt("GC3_InitFailCount", 0);
	}

	public void SpawnSceneDelay(string sceneName, GameMode gameMode)
	{
		StartCoroutine(SpawnScene(sceneName, gameMode));
	}

	public IEnumerator SpawnScene(string sceneName, GameMode gameMode)
	{
		GlobalControl.SetGameMode(gameMode);
		if (debugDisplay) Debug.Log("MenuSceneHandler(): SpawnScene receieved: " + sceneName + " & gameMode: " + gameMode);
		if (currentScene != null)
		{
			// A request for the range already loaded keeps the instance and only restarts its
			// event through SetRangeEvent.
			if (GlobalControl.CURRENTRANGE != sceneName)
			{
				if (debugDisplay) Debug.Log("SpawnScene() : New range, destroy it!");
				// StartCoroutine runs DestroyScene up to its first yield at once, so the old range
				// is destroyed and currentScene cleared before this coroutine waits a frame and
				// spawns the new one.
				StartCoroutine(DestroyScene());
				yield return null;
				GlobalControl.CURRENTRANGE = sceneName;

				// For example, with scene name "Range01" this loads RANGEPREFABLOCATION followed
				// by "Range01"; the prefab is always placed at the origin with no rotation.
				fullScenePath = string.Empty + GlobalControl.RANGEPREFABLOCATION + sceneName;
				currentScene = (GameObject)Instantiate(Resources.Load(fullScenePath), new Vector3(0, 0, 0), Quaternion.identity);
				spawnedRangeHandler = (SpawnedRangeHandler)currentScene.GetComponent(typeof(SpawnedRangeHandler));
			}
			else
			{
				if (debugDisplay) Debug.Log("SpawnScene() : No need to destroy the range as we are reusing it!");
				StartCoroutine(spawnedRangeHandler.SetRangeEvent());
			}
		}
		else
		{
			if (debugDisplay) Debug.Log("SpawnScene() : No range detected, spawn it!");
			GlobalControl.CURRENTRANGE = sceneName;
			fullScenePath = string.Empty + GlobalControl.RANGEPREFABLOCATION + sceneName;
			if (GlobalControl.debugDisplay) Debug.Log(" Let's load this " + fullScenePath);
			currentScene = (GameObject)Instantiate(Resources.Load(fullScenePath), new Vector3(0, 0, 0), Quaternion.identity);
			spawnedRangeHandler = (SpawnedRangeHandler)currentScene.GetComponent(typeof(SpawnedRangeHandler));
		}
	}

	public IEnumerator DestroyScene()
	{
		if (debugDisplay) Debug.Log("MenuSceneHandler - DestroyScene().");
		Destroy(currentScene);
		currentScene = null;
		if ((bool)playerControls) Destroy(playerControls);
		AudioHandler.ReleasePool();
		// Releases unused assets one frame later, once the destroyed range and controls have
		// actually been removed.
		yield return null;
		Resources.UnloadUnusedAssets();
		GC.Collect();
	}

	public void InitRange(GameMode gameMode)
	{
		if (GlobalControl.debugDisplay) Debug.Log("MenuSceneHandler - InitRange().");
		// Control type comes from the current game mode, not from the parameter: the marksman
		// range uses the slide thumbstick when SNIPESLIDE is on and tilt is off, otherwise tilt
		// when TILTCONTROL is on; every mode then falls back to Screen when CONTROLSTYLE is 0 and
		// to Thumbstick for any other value.
		GameMode _gameMode = GlobalControl.CURRENTGAMEMODE;
		if (_gameMode == GameMode.MarksmanRange) {
			if (GlobalControl.SNIPESLIDE && !GlobalControl.TILTCONTROL) GlobalControl.CURRENTCONTROLTYPE = ControlType.ThumbstickSlide;
			else if (GlobalControl.TILTCONTROL) GlobalControl.CURRENTCONTROLTYPE = ControlType.Tilt;
			else if (GlobalControl.CONTROLSTYLE == 0) GlobalControl.CURRENTCONTROLTYPE = ControlType.Screen;
			else GlobalControl.CURRENTCONTROLTYPE = ControlType.Thumbstick;
		}
		else {
			if (GlobalControl.CONTROLSTYLE == 0) GlobalControl.CURRENTCONTROLTYPE = ControlType.Screen;
			else GlobalControl.CURRENTCONTROLTYPE = ControlType.Thumbstick;
		}
		ControlType _controlType = GlobalControl.CURRENTCONTROLTYPE;
		if (_controlType == ControlType.Tilt) SpawnControls(ControlType.Tilt);
		else if (_controlType == ControlType.ThumbstickSlide) SpawnControls(ControlType.ThumbstickSlide);
		else if (_controlType == ControlType.Screen) SpawnControls(ControlType.Screen);
		else SpawnControls(ControlType.Thumbstick);
	}

	public void StartRange()
	{
		menuInterface.RequestUI("RangeUI-Started");
	}

	public void SpawnControls(ControlType controlType)
	{
		if (debugDisplay) Debug.Log("MenuSceneHandler - SpawnControls().");
		// Looks up the handler when it has not been cached yet, which needs currentScene to exist.
		if (!spawnedRangeHandler) spawnedRangeHandler = (SpawnedRangeHandler)currentScene.GetComponent(typeof(SpawnedRangeHandler));
		if ((bool)spawnedControlSystem) Destroy(spawnedControlSystem);
		Transform cameraLocation = null;
		if (debugDisplay) print("LinkControlSpawns()");
		Transform staticCamera = null;
		LadderEvent activeEvent = GlobalControl.CURRENTACTIVEEVENT;
		Ladder currentLadder = GlobalControl.CURRENTACTIVELADDER;
		string ladderName = currentLadder.ladderName;
		// Competition ladders are matched by the weapon type's name, so a Pistol weapon matches
		// "Pistol Competition"; they take the camera from the spawned static target prefab for the
		// first event's range, Action ladders use the active event's range, and all other ladders
		// use a spawn point directly under the container.
		if (ladderName == GlobalControl.ACTIVEWEAPON.weaponType.ToString() + " Competition")
			staticCamera = spawnedRangeHandler.spawnContainer.transform.Find("Static_Targets_" + PackHandler.rangePrefix[currentLadder.ladderPack] + currentLadder.ladderEvents[0].eventRange + "(Clone)/SPAWNPOINT_StaticRangeCamera");
		else if (ladderName == "Action")
			staticCamera = spawnedRangeHandler.spawnContainer.transform.Find("Static_Targets_" + PackHandler.rangePrefix[currentLadder.ladderPack] + activeEvent.eventRange + "(Clone)/SPAWNPOINT_StaticRangeCamera");
		else
			staticCamera = spawnedRangeHandler.spawnContainer.transform.Find("SPAWNPOINT_StaticRangeCamera");
		if ((bool)staticCamera)
		{
			if (debugDisplay) print("LinkControlSpawns() : Returning " + staticCamera);
			// The spawn point's camera field of view is stored globally as the range FOV.
			GlobalControl.CURRENTRANGEFOV = ((Camera)staticCamera.GetComponent(typeof(Camera))).fieldOfView;
			cameraLocation = staticCamera;
		}
		else if (debugDisplay) Debug.Log("LinkControlSpawns() : Was unable to find a camera spawn with the " + GlobalControl.CURRENTGAMEMODE + " game type.");
		// The static is assigned before the prefab is instantiated, so code in the new controls
		// that reads it at startup sees this type.
		FirstPersonControls.controlType = controlType;
		string loadControlType = "Interface/";
		loadControlType += controlType != ControlType.GunSelection ? "FirstPersonControls" : "GunSelectionParent";
		// With no camera spawn found the controls are placed at the origin with no rotation.
		playerControls = (GameObject)(Instantiate(Resources.Load(loadControlType), cameraLocation != null ? cameraLocation.position : Vector3.zero, cameraLocation != null ? cameraLocation.rotation : Quaternion.identity));
		spawnedRangeHandler.SetupCamera(playerControls);
	}

	public void DestroyController()
	{
		if (debugDisplay) Debug.Log("MenuSceneHandler - DestroyController().");
		if ((bool)playerControls) Destroy(playerControls);
	}

	public void DestroyGun()
	{
		if (debugDisplay) Debug.Log("MenuSceneHandler - DestroyGun().");
		if ((bool)spawnedGun)
		{
			RangeGunHandler gunHandle = (RangeGunHandler)spawnedGun.GetComponent(typeof(RangeGunHandler));
			if ((bool)gunHandle)
			{
				Destroy(gunHandle.sightedPivot.gameObject);
				Destroy(gunHandle.reticleParent);
			}
			// DestroyImmediate removes the gun within this call, so SpawnGun's following
			// Instantiate never has the old and new guns in the scene together.
			DestroyImmediate(spawnedGun);
			spawnedGun = null;
		}
	}

	public void SpawnGun(Weapon gunToSpawn)
	{
		if (debugDisplay) Debug.Log("MenuSceneHandler - SpawnGun().");
		DestroyGun();
		string spawnID = null;
		// An alternate weapon loads the prefab of its source weapon, so both share one range
		// model.
		if (gunToSpawn.isAlternate) spawnID = gunToSpawn.sourceWeapon.shortNameOfItem;
		else spawnID = gunToSpawn.shortNameOfItem;
		if (debugDisplay) Debug.Log("SpawnGun(): Spawning This Gun " + GlobalControl.RANGEWEAPONPREFABLOCATION + "RangeWeapon_" + spawnID);
		// The gun is created 100 units below the origin, turned 180 degrees around Y, and is
		// enabled and initialised only after it is published to CURRENTRANGEGUN.
		spawnedGun = (GameObject)Instantiate(Resources.Load(GlobalControl.RANGEWEAPONPREFABLOCATION + "RangeWeapon_" + spawnID), new Vector3(0, -100, 0), Quaternion.Euler(new Vector3(0, 180, 0)));
		GlobalControl.CURRENTRANGEGUN = spawnedGun;
		RangeGunHandler spawnedGunHandle = null;
		spawnedGunHandle = (RangeGunHandler)spawnedGun.GetComponent(typeof(RangeGunHandler));
		spawnedGunHandle.enabled = true;
		spawnedGunHandle.Init();
	}

	public void LockSimCamera()
	{
		if (debugDisplay) Debug.Log("MenuSceneHandler - LockSimCamera().");
		SimManager simManager = (SimManager)GameObject.FindWithTag("LocalControl").GetComponent(typeof(SimManager));
		// This toggles camera input, so a second call switches it back.
		simManager.ToggleCameraInput();
	}
}
