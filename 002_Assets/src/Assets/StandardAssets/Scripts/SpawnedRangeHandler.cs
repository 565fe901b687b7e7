/*
 * Runs one shooting-alley range session as a Unity component. Awake registers it in GlobalControl.
 * One frame later SetRangeEvent builds the decal pool, loads the event's spawn-point prefab,
 * creates a target at each chosen spawn point and maps every target collider's instance ID to its
 * target index. It then starts the range through InitStartRange and StartRange. HitTarget turns
 * collider IDs from shots into damage and score and updates the score GUI. The session ends in one
 * of three ways: StartRange calls ShowScore when every target is down, EndRange fades out and
 * cleans up, or EndRunEarly cleans up at once. The paper-target conveyor, the pooled bullet
 * decals, the aiming tutorial steps and the ammo, timer and indicator displays share state through
 * fields here, GlobalControl statics and the MenuInterface instance.
 */
#pragma warning disable 1591
#pragma warning disable 0219
#pragma warning disable 0618
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class SpawnedRangeHandler : MonoBehaviour
{
	/// <summary>
	/// Copied from GlobalControl.debugDisplay in the constructor; it gates the extra Debug.Log and
	/// print output throughout this class.
	/// </summary>
	private bool debugDisplay;

	public Camera mainCam;

	private Transform mainCamTrans;

	private MenuSceneHandler SceneHandler;

	private MenuInterface menuInterface;

	private StorageManager storageManager;

	private Transform playerTarget;

	/// <summary>
	/// The paper target's z position, recorded each time MovePaperTargetPosition or
	/// TargetRangeButton starts a move.
	/// </summary>
	private float playerTargetReset;

	private GameObject playerCamera;

	private GameObject playerCameraControls;

	private Vector3 playerCameraRotation;

	private bool isCamLerpEnabled;

	private float timeFinished;

	private int bullseyes;

	/// <summary>
	/// Set by RegisterBullseye and cleared by the next HitTarget, which reports that hit as a
	/// bullseye whatever shot type it was given.
	/// </summary>
	private bool hitBullseye;

	private int longestStreak;

	/// <summary>
	/// The score total shown by UpdateScoreGUI. ShowScore adds the time bonus to it only when it
	/// reports the final score; the field itself keeps the hit total.
	/// </summary>
	private int runningScore;

	private float fastestTakeDown;

	private int shotsOnActiveTargetFired;

	private int totalShotsFired;

	private GameObject rangeLight;

	private Vector3 idealRotation;

	public GameObject rangeCamera;

	public GameObject actionRangeCamera;

	private string rangeMesh;

	private bool enableMarksmanObjects;

	/// <summary>
	/// AddExtraObject grows these two arrays, and ToggleExtraObjects turns one array on and the
	/// other off according to the game mode.
	/// </summary>
	private GameObject[] extraObjects_Standard;

	private GameObject[] extraObjects_Marksman;

	public GameObject spawnContainer;

	/// <summary>
	/// A runtime parent for every spawned target. Destroying it in DestroyTargets removes all
	/// targets at once.
	/// </summary>
	private GameObject targetContainer;

	private LadderEvent currentRangeEvent;

	private Ladder currentLadder;

	private int currentLadderProgress;

	private int ladderProgress;

	private int currentLadderProgression;

	/// <summary>
	/// Set from Time.time when StartRange runs and again on RestartTargets; the elapsed-time
	/// display and the time bonus both measure from it.
	/// </summary>
	public float rangeStartTime;

	private float rangeEndTime;

	/// <summary>
	/// True while the range runs. StartRange loops while it holds, and EndRun, EndRunEarly and the
	/// completion check clear it. AdditionalTimer stops refreshing the clock once it is false.
	/// </summary>
	public bool rangeIsActive;

	public bool rangeIsEnding;

	private bool isCountDownTimer;

	private bool isCountDownHarshlyScored;

	private bool isDailyRange;

	private float timeBonusModifier;

	private bool isEventNightMode;

	public RaycastHit lastRay;

	public bool lastRayKnown;

	public bool usedLastAmmoOnLastRay;

	public bool targetsActive;

	/// <summary>
	/// liveTargetObjects, liveTargets and liveTargetPositions are parallel arrays of length
	/// sequenceLength, indexed by spawn order. The values in liveTargetsID point into them.
	/// </summary>
	public GameObject[] liveTargetObjects;

	public TargetHandler[] liveTargets;

	/// <summary>
	/// Maps a collider instance ID (the main Target collider plus up to 15 numbered extra colliders
	/// per target) to the index of the owning target. HitTarget relies on it to resolve hits.
	/// </summary>
	public Hashtable liveTargetsID;

	private Vector3[] liveTargetPositions;

	public GameObject[] actionTargetSpawns;

	public GameObject[] sniperTargetSpawns;

	public RangeExtrasHandler[] rangeExtrasHandlers;

	public GameObject[] volumetricLightObjects;

	public Transform[] volumetricLights;

	public GameObject[] miscObjs;

	public GameObject demoSpawnGroup;

	private int i0;

	/// <summary>
	/// Used as a shared loop counter in SpawnTargets.
	/// </summary>
	private int i20;

	private bool announceHeadshots;

	public int shotsOnTargetFired;

	/// <summary>
	/// These init-target fields are only written here: the constructor sets the defaults and
	/// SpawnTargets records the last prefab path in initTargetToSpawn.
	/// </summary>
	private bool needsInitTarget;

	private GameObject initTarget;

	private Vector3 initTargetOffset;

	private string initTargetToSpawn;

	private int targetHealthDefault;

	private float targetMoveSpeed;

	/// <summary>
	/// Max damage for the Zombie1, Zombie2 and Zombie3 target types. SpawnTargets applies these
	/// values after the spawn handler's health, so they override it.
	/// </summary>
	private int[] zombieHealth;

	private int armourHealthCutoff;

	private int amountOfRandomVariations;

	/// <summary>
	/// The number of targets actually spawned. It equals the spawn-point count except in
	/// ShootingAlleyRandom mode. ShowScore also uses it to size the time allowance.
	/// </summary>
	private int sequenceLength;

	private int targetHitIndex;

	/// <summary>
	/// Multiplier on the score of a headshot hit, added on top of the base score. With the default
	/// of 1, a headshot scores double.
	/// </summary>
	public int headShotBonus;

	public int totalHeadshots;

	public int currentStreak;

	public int headShotStreak;

	public int headShotScoreStreak;

	/// <summary>
	/// Becomes true 1.5 seconds after StartRange or RestartTargets, through SetupTimer. The
	/// completion check in StartRange waits for it, so targets that all start down cannot end the
	/// range early.
	/// </summary>
	public bool rangeIsSetup;

	public float timeToDestroy;

	/// <summary>
	/// Points per second of time saved. ShowScore gives each target an allowance of timeToDestroy
	/// seconds.
	/// </summary>
	public float timeBonusMultiplier;

	private FirstPersonControls firstPersonControls;

	public bool isTutCountFiring;

	public bool shootyCounting;

	/// <summary>
	/// Tutorial stage marker: 20 is looking, 21 is firing, 31 is the paper-target popup and 32 is
	/// the events popup. At 31, the paper-target buttons and the 5-second wait both move the
	/// tutorial on to part two.
	/// </summary>
	public int rangeTutorialIndex;

	private AudioClip[] rangeGoSounds;

	private bool isNominatedIndicatorActive;

	private GameObject nominatedIndicator;

	private UIButton[] nominatedIcons;

	private Transform decalParentTransform;

	private bool isDecalsInit;

	private GameObject[] decals;

	private Transform[] decalsPos;

	/// <summary>
	/// Index of the decal slot used last; -1 means no decal has been placed since InitDecalPool.
	/// </summary>
	private int decalCur;

	private Vector3 restPosition;

	/// <summary>
	/// Built by SniperCalibrate and applied in CalibrateAccel to turn raw accelerometer readings
	/// into readings relative to restPosition.
	/// </summary>
	private Quaternion calibrationRotation;

	private UIPanel rangeUIPanel;

	private UIButton lookPad;

	private UIButton zoomScopeButton;

	private GameObject sliderCollider;

	private SpriteText scoreCountGUI;

	private SpriteText scoreHeaderGUI;

	private Transform fallingScoreSpawn;

	private float runningTime;

	private SpriteText timeCountGUI;

	private SpriteText ammoCountGUI;

	private SpriteText ammoBackground;

	private SpriteText ammoIndicatorGUI;

	private string ammoIndicatorString;

	private UIButton reloadButton;

	private Transform reloadButtonTransform;

	private Transform reloadTransform;

	private Transform grenadeTransform;

	private UIButton sightButton;

	private float clampBorderSizeX;

	private float clampBorderSizeY;

	private Vector3 worldGUIOffset;

	private bool worldIndOutOfBound;

	private UIButton normalFireButton;

	/// <summary>
	/// Whole-second mark of the last countdown beep in UpdateNegativeTimeDisplayGUI. It resets to 6
	/// whenever more than 6 seconds remain.
	/// </summary>
	private int lastTimerBeep;

	private GameObject rangeSign;

	/// <summary>
	/// Conveyor speed in world units per second, passed to Mathf.MoveTowards in MoveAlleyTarget.
	/// </summary>
	private float lerpRate;

	private bool moveTarget;

	/// <summary>
	/// Paper-target distance step, kept in 1..7. The target's resting z is currentTargetLevel * -5,
	/// so level 3 sits at z = -15.
	/// </summary>
	private int currentTargetLevel;

	/// <summary>
	/// True while the paper target is pulled up to targetForwardPosition. While it is forward,
	/// level changes update only the displayed distance and do not move the target.
	/// </summary>
	private bool isTargetForward;

	private AudioSource alleyAudioSource;

	private AudioClip alleyConveyorStopAudio;

	private AudioClip alleyConveyorStartAudio;

	/// <summary>
	/// The z coordinate the paper target moves to when TargetRangeButton brings it forward.
	/// </summary>
	public float targetForwardPosition;

	private GameObject dontShootUI;

	/// <summary>
	/// Sets the defaults. timeToDestroy of 1.5 seconds per target and timeBonusMultiplier of 125
	/// drive the ShowScore bonus, lerpRate of 4 drives the conveyor speed, and currentTargetLevel
	/// starts at 1, which is 5 distance units.
	/// </summary>
	public SpawnedRangeHandler()
	{
		debugDisplay = GlobalControl.debugDisplay;
		timeBonusModifier = 100f;
		announceHeadshots = true;
		needsInitTarget = true;
		initTargetOffset = new Vector3(0f, -20f, 125f);
		targetHealthDefault = 100;
		targetMoveSpeed = 2f;
		zombieHealth = new int[3]
		{
			100,
			200,
			300
		};
		armourHealthCutoff = 150;
		amountOfRandomVariations = 8;
		headShotBonus = 1;
		timeToDestroy = 1.5f;
		timeBonusMultiplier = 125f;
		restPosition = new Vector3(0f, 0f, -1f);
		clampBorderSizeX = 0.036f;
		clampBorderSizeY = 0.049f;
		worldGUIOffset = new Vector3(0f, 0f, 0f);
		lastTimerBeep = 6;
		lerpRate = 4f;
		currentTargetLevel = 1;
		targetForwardPosition = -0.6f;
	}

	/// <summary>
	/// Registers this handler as the current range, seeds Unity's random generator from the elapsed
	/// time in milliseconds, and caches the storage and menu singletons. Spawning is deferred to
	/// the SetRangeEvent coroutine, so the active event and ladder are read a frame after Awake.
	/// </summary>
	public virtual void Awake()
	{
		QualityHandler.GetInstance().QualityCheck();
		UnityEngine.Random.seed = (int)Mathf.Ceil(Time.time * 1000);
		GlobalControl.CURRENTRANGEHANDLER = this;
		storageManager = GlobalControl.SELFREFERENCE.GetComponent(typeof(StorageManager)) as StorageManager;
		menuInterface = MenuInterface.selfReference;
		InitRotation();
		InitMisc();
		StartCoroutine(SetRangeEvent());
		Transform transform = this.transform.Find("Directional light");
		// The child light is switched on only when reflection shaders are off; otherwise it is
		// left in whatever state the scene gave it.
		if ((bool)transform)
		{
			rangeLight = transform.gameObject;
			if (!GlobalControl.USEREFLECTIONSHADERS)
			{
				rangeLight.SetActive(true);
			}
		}
		else
		{
			Debug.LogWarning(" Light Not Found, can be a problem for legacy lighting preference");
		}
	}

	/// <summary>
	/// Used only in ShootingAlley mode, and only when SpawnTargets finds USEPAPERTARGETEXTRACAMERA
	/// set. It attaches the Camera_Cloth camera to the spawned clamp target at a fixed local
	/// offset, so the camera follows the target as the conveyor moves it.
	/// </summary>
	public virtual void PositionClothCamera()
	{
		if (GlobalControl.CURRENTGAMEMODE != GameMode.ShootingAlley)
		{
			Debug.Log(" Returning from position Camera due to GameMode: " + GlobalControl.CURRENTGAMEMODE);
			return;
		}
		GameObject gameObject = GameObject.Find("Camera_Cloth");
		if ((bool)gameObject)
		{
			GameObject gameObject2 = GameObject.Find("Target_Clamp(Clone)");
			Camera camera = (Camera)gameObject.GetComponent(typeof(Camera));
			if ((bool)gameObject2)
			{
				if ((bool)camera)
				{
					// Inside this method the mode is always ShootingAlley at this point, so the
					// camera ends up enabled.
					camera.enabled = GlobalControl.CURRENTGAMEMODE == GameMode.ShootingAlley;
					camera.orthographicSize = 2f;
					camera.depth = 2f;
					gameObject.transform.parent = gameObject2.transform;
					gameObject.transform.localPosition = new Vector3(-2.4963272f, -0.121379f, 1.587124f);
				}
				else
				{
					Debug.LogWarning(" Didn't find Camera");
				}
			}
			else
			{
				Debug.LogWarning("Didn't Find Clamp target");
			}
		}
		else
		{
			Debug.LogWarning("Didn't Find Cloth Camera Object");
		}
	}

	public virtual void InitRotation()
	{
		transform.eulerAngles = idealRotation;
	}

	/// <summary>
	/// Collects every object tagged RangeExtra together with its RangeExtrasHandler. Objects
	/// without that component leave a null entry at their index.
	/// </summary>
	public virtual void InitMisc()
	{
		miscObjs = GameObject.FindGameObjectsWithTag("RangeExtra");
		rangeExtrasHandlers = new RangeExtrasHandler[miscObjs.Length];
		for (int i = 0; i < miscObjs.Length; i++)
		{
			rangeExtrasHandlers[i] = (RangeExtrasHandler)miscObjs[i].GetComponent("RangeExtrasHandler");
		}
	}

	/// <summary>
	/// Each call builds a new array one element longer instead of growing the old one in place, so
	/// references to the previous array do not see the addition. Duplicates are not checked.
	/// </summary>
	public virtual void AddExtraObject(GameObject objectToAdd, bool isForMarksman)
	{
		if (extraObjects_Marksman == null)
		{
			extraObjects_Marksman = new GameObject[0];
		}
		if (extraObjects_Standard == null)
		{
			extraObjects_Standard = new GameObject[0];
		}
		if (isForMarksman)
		{
			extraObjects_Marksman = (GameObject[])RuntimeServices.AddArrays(typeof(GameObject), extraObjects_Marksman, new GameObject[1] { objectToAdd });
		}
		else
		{
			extraObjects_Standard = (GameObject[])RuntimeServices.AddArrays(typeof(GameObject), extraObjects_Standard, new GameObject[1] { objectToAdd });
		}
	}

	/// <summary>
	/// MarksmanRange activates the marksman extras and deactivates the standard ones; every other
	/// mode does the reverse. RenderExterior receives the same flag, but it returns early in the
	/// alley modes.
	/// </summary>
	public virtual void ToggleExtraObjects()
	{
		if (GlobalControl.CURRENTGAMEMODE == GameMode.MarksmanRange)
		{
			enableMarksmanObjects = true;
			RenderExterior(true);
		}
		else
		{
			enableMarksmanObjects = false;
			RenderExterior(false);
		}
		GameObject[] array = (enableMarksmanObjects ? extraObjects_Marksman : extraObjects_Standard);
		GameObject[] array2 = (enableMarksmanObjects ? extraObjects_Standard : extraObjects_Marksman);
		if (array != null)
		{
			for (int i = 0; i < array.Length; i++)
			{
				array[i].SetActive(true);
			}
		}
		if (array2 != null)
		{
			for (int i = 0; i < array2.Length; i++)
			{
				array2[i].SetActive(false);
			}
		}
	}

	/// <summary>
	/// Must run before ToggleReticle and InitStartRange, because it caches playerCameraControls
	/// from the child path "First Person Controls/Player". It also turns every Billboard-tagged
	/// object to the main camera's yaw so the light sprites face the player.
	/// </summary>
	public virtual void SetupCamera(GameObject playerControls)
	{
		mainCam = Camera.main;
		mainCamTrans = Camera.main.transform;
		volumetricLightObjects = GameObject.FindGameObjectsWithTag("Billboard");
		volumetricLights = new Transform[volumetricLightObjects.Length];
		int index = default(int);
		for (; index < volumetricLightObjects.Length; index++)
		{
			volumetricLights[index] = volumetricLightObjects[index].transform;
			Vector3 eulerAngles = volumetricLights[index].eulerAngles;
			eulerAngles.y = mainCamTrans.eulerAngles.y;
			volumetricLights[index].eulerAngles = eulerAngles;
		}
		// Both alley modes cap the far clip plane at 100; every other mode uses 150. The near
		// plane is 0.3 in all cases.
		switch (GlobalControl.CURRENTGAMEMODE)
		{
		case GameMode.ShootingAlleyRandom:
			mainCam.farClipPlane = 100f;
			mainCam.nearClipPlane = 0.3f;
			break;
		case GameMode.ShootingAlley:
			mainCam.farClipPlane = 100f;
			mainCam.nearClipPlane = 0.3f;
			break;
		default:
			mainCam.farClipPlane = 150f;
			mainCam.nearClipPlane = 0.3f;
			break;
		}
		playerCamera = playerControls;
		playerCameraControls = playerControls.transform.Find("First Person Controls/Player").gameObject;
		playerCameraRotation = playerCameraControls.transform.localEulerAngles;
	}

	public virtual void InitSpawnTargets()
	{
		InitDecalPool();
	}

	/// <summary>
	/// The rangeType argument is not read. The spawn prefab path comes from the current ladder's
	/// pack and the event's eventRange. Each child of the spawn container except the static camera
	/// marker becomes a spawn point, taken in the order GetOrderChildren returns.
	/// </summary>
	public virtual void SpawnTargets(GameMode rangeType)
	{
		string text = null;
		GameObject[] array = null;
		int[] array2 = null;
		int num = 0;
		text = "RangePrefabs/Targets/" + PackHandler.rangeLevels[currentLadder.ladderPack] + "/Prefab_Targets_ShootingAlley" + currentRangeEvent.eventRange;
		targetsActive = true;
		if (debugDisplay)
		{
			Debug.Log(" Trying to load: " + text);
		}
		if (!string.IsNullOrEmpty(text))
		{
			spawnContainer = (GameObject)UnityEngine.Object.Instantiate(Resources.Load(text), Vector3.zero, Quaternion.identity);
		}
		spawnContainer.name = "SpawnContainer";
		spawnContainer.SetActive(true);
		UnityScript.Lang.Array array3 = new UnityScript.Lang.Array();
		GameObject[] array4 = null;
		array4 = TransformExtensions.GetOrderChildren(spawnContainer.transform);
		for (i20 = 0; i20 < array4.Length; i20++)
		{
			if (array4[i20].name != "SPAWNPOINT_StaticRangeCamera")
			{
				array3.Push(array4[i20]);
			}
		}
		array = (GameObject[])array3.ToBuiltin(typeof(GameObject));
		SpawnHandler[] array5 = null;
		// The SpawnHandler lookup table is only built when there is at least one spawn point; it
		// stays null on an empty container.
		if (array.Length > 0)
		{
			array5 = new SpawnHandler[array.Length];
			int num2 = 0;
			for (; num2 < array.Length; num2++)
			{
				array5[num2] = (SpawnHandler)array[num2].GetComponent(typeof(SpawnHandler));
			}
		}
		// array2 is the identity order 0..n-1, so targets take the first sequenceLength spawn
		// points in child order.
		array2 = new int[array.Length];
		for (i20 = 0; i20 < array2.Length; i20++)
		{
			array2[i20] = i20;
		}
		if (GlobalControl.CURRENTGAMEMODE == GameMode.ShootingAlleyRandom)
		{
			// The variation num is in 0..7 and the arithmetic is integer. For example, with 10
			// spawn points and num 4, (10 + 40 / 8) / 2 = 7 targets; num 0 gives 5. The chosen
			// variation is stored on the active event.
			num = UnityEngine.Random.Range(0, amountOfRandomVariations);
			sequenceLength = (int)Mathf.Ceil((array.Length + array.Length * num / amountOfRandomVariations) / 2);
			GlobalControl.CURRENTACTIVEEVENT.randomIndex = num;
		}
		else
		{
			sequenceLength = array.Length;
		}
		liveTargetsID = new Hashtable();
		liveTargets = new TargetHandler[sequenceLength];
		liveTargetObjects = new GameObject[sequenceLength];
		liveTargetPositions = new Vector3[sequenceLength];
		targetContainer = new GameObject("TargetContainer");
		string item2 = null;
		SpawnHandler spawnHandler = null;
		int num3 = 0;
		while (num3 < sequenceLength)
		{
			if (array5 != null)
			{
				spawnHandler = array5[array2[num3]];
			}
			// Destructible spawn points choose their prefab by destructibleType; every other spawn
			// point uses targetType. Both go through the current ladder pack.
			item2 = ((spawnHandler.targetType != TargetType.Destructible) ? PackHandler.GetPrefabToSpawn(currentLadder.ladderPack, spawnHandler.targetType) : PackHandler.GetPrefabToSpawn(currentLadder.ladderPack, spawnHandler.destructibleType));
			initTargetToSpawn = item2;
			if (debugDisplay)
			{
				Debug.Log(" Prefab to Spawn is " + item2);
			}
			liveTargetObjects[num3] = (GameObject)UnityEngine.Object.Instantiate(Resources.Load(item2), array[array2[num3]].transform.position, array[array2[num3]].transform.rotation);
			// The clamp target keeps its clone name and becomes playerTarget, the object the
			// conveyor moves. Every other target gets its index appended, which keeps the collider
			// lookups below unique per target.
			if (!(item2 == "RangeTargets/Target_Clamp"))
			{
				liveTargetObjects[num3].name = liveTargetObjects[num3].name + "_" + num3;
			}
			else
			{
				playerTarget = liveTargetObjects[num3].transform;
			}
			liveTargets[num3] = (TargetHandler)liveTargetObjects[num3].GetComponent(typeof(TargetHandler));
			if ((bool)spawnHandler)
			{
				// A spawn handler health below 1 means use the default of 100.
				if (spawnHandler.targetHealth < 1)
				{
					liveTargets[num3].maxDamage = targetHealthDefault;
				}
				else
				{
					liveTargets[num3].maxDamage = spawnHandler.targetHealth;
				}
				liveTargets[num3].targetContainer = targetContainer;
				liveTargets[num3].targetMustMove = spawnHandler.targetMustMove;
				liveTargets[num3].targetMoveOffset = spawnHandler.targetMoveOffset;
				liveTargets[num3].targetHasMovement = spawnHandler.targetHasMovement;
				liveTargets[num3].targetMovementEndAction = spawnHandler.targetMovementEndAction;
				// randomPopup is static on TargetHandler, so the last spawn handler in the loop
				// decides the value for all targets.
				TargetHandler.randomPopup = spawnHandler.randomPopup;
				if (liveTargets[num3].targetMustMove || liveTargets[num3].targetHasMovement)
				{
					liveTargets[num3].targetMoveSpeed = spawnHandler.targetMoveSpeed;
				}
				else
				{
					liveTargets[num3].targetMoveSpeed = 0;
				}
				liveTargets[num3].sequenceIndex = num3;
			}
			liveTargetObjects[num3].transform.parent = targetContainer.transform;
			ref Vector3 reference = ref liveTargetPositions[num3];
			reference = liveTargetObjects[num3].transform.position;
			// Registers the main collider and then colliders Target_Collider_1 up to
			// Target_Collider_15 under the same target index, stopping at the first number that is
			// missing. Hashtable.Add throws if an instance ID is already present.
			int instanceID = targetContainer.transform.Find(liveTargetObjects[num3].name + "/TargetStrut/Target").GetComponent<Collider>().GetInstanceID();
			liveTargetsID.Add(instanceID, num3);
			for (int i = 1; i < 16; i++)
			{
				if (!(bool)targetContainer.transform.Find(liveTargetObjects[num3].name + "/TargetStrut/Target/Target_Collider_" + i))
				{
					break;
				}
				int instanceID2 = targetContainer.transform.Find(liveTargetObjects[num3].name + "/TargetStrut/Target/Target_Collider_" + i).GetComponent<Collider>().GetInstanceID();
				liveTargetsID.Add(instanceID2, num3);
			}
			bool flag2 = false;
			switch (liveTargets[num3].targetType)
			{
			case TargetType.Zombie1:
				liveTargets[num3].maxDamage = zombieHealth[0];
				flag2 = true;
				break;
			case TargetType.Zombie2:
				liveTargets[num3].maxDamage = zombieHealth[1];
				flag2 = true;
				break;
			case TargetType.Zombie3:
				liveTargets[num3].maxDamage = zombieHealth[2];
				flag2 = true;
				break;
			}
			// Only zombie types record their own array index in thisTargetArrayID.
			if (flag2)
			{
				liveTargets[num3].thisTargetArrayID = num3;
			}
			num3++;
		}
		// Looked up lazily by the absolute path "/Constructor". RangeCleanUp relies on this field,
		// so SpawnTargets must have run before cleanup.
		if (!SceneHandler)
		{
			SceneHandler = (MenuSceneHandler)GameObject.Find("/Constructor").GetComponent(typeof(MenuSceneHandler));
		}
		SceneHandler.InitRange(GameMode.ShootingAlley);
		if (!SceneHandler.spawnedGun)
		{
			SceneHandler.SpawnGun(GlobalControl.ACTIVEWEAPON);
		}
		if (GlobalControl.USEPAPERTARGETEXTRACAMERA)
		{
			PositionClothCamera();
		}
		menuInterface.CloseTabBar();
		menuInterface.RequestUI("RangeUI-Started");
		InitStartRange();
	}

	public virtual void SpawnDestructionTargets(bool spawnActive)
	{
	}

	/// <summary>
	/// Returns how many times the value occurs, not a yes/no result. For example, [1, 2, 1] with 1
	/// gives 2, and an empty array gives 0.
	/// </summary>
	public virtual int IntArrayContains(int[] intArray, int indexComparision)
	{
		int num2 = 0;
		foreach (int item in intArray)
		{
			if (indexComparision == item)
			{
				num2++;
			}
		}
		return num2;
	}

	public virtual void HitTarget(int targetID, int damage, string FeedMessage, TypeOfTargetHit targetType)
	{
		HitTarget(targetID, new Vector3(0f, 0f, 0f), damage, FeedMessage, targetType);
	}

	public virtual void HitTarget(int targetID, Vector3 hitPosition, int damage)
	{
		HitTarget(targetID, hitPosition, damage, "Target Hit", TypeOfTargetHit.Normal);
	}

	/// <summary>
	/// Forwards with the Headshot type and the "Headshot" feed message.
	/// </summary>
	public virtual void HitTarget(int targetID, Vector3 hitPosition, int damage, TypeOfTargetHit isHeadshot)
	{
		HitTarget(targetID, hitPosition, damage, "Headshot", TypeOfTargetHit.Headshot);
	}

	/// <summary>
	/// Scales the damage by a random factor in [1, 1.05], for example 40 * 1.03 = 41.2, which
	/// truncates to 41. If the collider ID is known and the target is ready, the target's Damage
	/// result becomes the score. A miss on an unknown collider (or before liveTargetsID exists)
	/// scores 0 and breaks the streak.
	/// </summary>
	public virtual void HitTarget(int targetID, Vector3 hitPosition, int damage, string feedMessage, TypeOfTargetHit shotType)
	{
		string text = "+ ";
		TargetHandler targetHandler = null;
		float num = 1f;
		int num2 = default(int);
		int num3 = 0;
		int num4 = 1;
		num = UnityEngine.Random.Range(1f, 1.05f);
		damage = (int)((float)damage * num);
		object obj = true;
		object obj2 = liveTargetsID;
		if (obj2 != null)
		{
			obj2 = liveTargetsID.ContainsKey(targetID);
		}
		// Compares a boxed true with the boxed ContainsKey result. The comparison fails both when
		// liveTargetsID is null and when the ID is absent.
		if (RuntimeServices.EqualityOperator(obj, obj2))
		{
			targetHitIndex = RuntimeServices.UnboxInt32(liveTargetsID[targetID]);
			targetHandler = liveTargets[targetHitIndex];
			if (targetHandler.isReady)
			{
				num2 = targetHandler.Damage(damage, hitPosition);
			}
		}
		else
		{
			BreakScoreStreak();
		}
		// The bonus is computed from the target's returned score. For example, a score of 50 with
		// headShotBonus 1 adds 50, for 100 in total.
		if ((bool)targetHandler && shotType == TypeOfTargetHit.Headshot)
		{
			num3 = num2 * headShotBonus;
		}
		num2 *= num4;
		// A bullseye registered since the last hit overrides whatever shot type the caller passed,
		// and the flag is consumed here.
		if (hitBullseye)
		{
			shotType = TypeOfTargetHit.Bullseye;
			hitBullseye = false;
		}
		switch (shotType)
		{
		case TypeOfTargetHit.Headshot:
			menuInterface.HeadshotScoreFeed(num2 + num3);
			totalHeadshots++;
			break;
		case TypeOfTargetHit.Bullseye:
			menuInterface.BullsEyeScoreFeed(num2 + num3);
			break;
		case TypeOfTargetHit.Normal:
		case TypeOfTargetHit.Destructable:
			if (num2 > 0)
			{
				// The normal feed line shows the randomised damage, while the score value passed
				// alongside it is the target's result. A score of 0 shows nothing.
				menuInterface.StartCoroutine(menuInterface.UpdateScoreFeed(text + damage.ToString(), hitPosition, feedMessage, num, num2 + num3, 0));
			}
			break;
		case TypeOfTargetHit.Civilian:
			menuInterface.CivilianScoreFeed(num2);
			break;
		}
		// Every branch adds to the total, including Civilian hits, whose score comes from the
		// target's Damage result.
		runningScore += num2 + num3;
		UpdateScoreGUI();
	}

	public virtual void CalculateScore(int targetIndex, Vector3 hitPos, bool isMulti)
	{
	}

	public virtual void BreakHeadshotStreak()
	{
		headShotStreak = 0;
	}

	/// <summary>
	/// Resets both the score streak and the headshot streak and refreshes the score label. The
	/// score total itself is kept.
	/// </summary>
	public virtual void BreakScoreStreak()
	{
		currentStreak = 0;
		UpdateScoreGUI();
		BreakHeadshotStreak();
	}

	public virtual void RegisterMiscHit(string miscInfo)
	{
	}

	/// <summary>
	/// Waits one frame and then reads GlobalControl.CURRENTACTIVEEVENT. The ladder is always the
	/// default shooting-alley ladder. The decal pool is built before spawning.
	/// </summary>
	public virtual IEnumerator SetRangeEvent()
	{
		yield return null;
		currentRangeEvent = GlobalControl.CURRENTACTIVEEVENT;
		currentLadder = Ladders.ladder_Default_ShootingAlley;
		InitSpawnTargets();
		SpawnTargets(currentRangeEvent.rangeMode);
	}

	/// <summary>
	/// Re-enables input, resets the score and shows the reticle a frame later before the StartRange
	/// coroutine begins.
	/// </summary>
	public virtual void InitStartRange()
	{
		SetUserControlState(true);
		GlobalControl.CONTROLSLOCK = false;
		menuInterface.EnableMultitouch(true);
		StartCoroutine(ToggleReticle(true));
		ResetScore();
		StartCoroutine(StartRange());
	}

	/// <summary>
	/// Fills the magazine and starts the clock. In the three alley modes it links and shows the
	/// range GUI and starts the clock-display and setup timers. Then it waits according to mode.
	/// </summary>
	public virtual IEnumerator StartRange()
	{
		if (debugDisplay)
		{
			Debug.Log("StartRange() : Current GlobalControl GameMode = " + GlobalControl.CURRENTGAMEMODE);
		}
		RangeGunHandler.ammo = GlobalControl.CURRENTGUNHANDLER.maxMagCapacity;
		UpdateAmmoDisplayGUI(RangeGunHandler.ammo);
		rangeStartTime = Time.time;
		rangeIsActive = true;
		rangeIsSetup = false;
		MenuInterface.selfReference.RequestUI("RangeUI-Started");
		switch (GlobalControl.CURRENTGAMEMODE)
		{
		case GameMode.ShootingAlleyZombie:
		case GameMode.ShootingAlleyRandom:
		case GameMode.ShootingAlley:
			menuInterface.simpleRangeUI.BringIn();
			menuInterface.ToggleTargetRecieve(true);
			LinkGUI();
			ToggleGUI();
			StartCoroutine(AdditionalTimer());
			StartCoroutine(SetupTimer());
			break;
		}
		switch (GlobalControl.CURRENTGAMEMODE)
		{
		// Random and Zombie modes poll eight times a second. Once every target is down and setup
		// has finished, they show the score and leave the loop.
		case GameMode.ShootingAlleyRandom:
		case GameMode.ShootingAlleyZombie:
			while (rangeIsActive)
			{
				if (CheckTargetsComplete() && rangeIsSetup)
				{
					rangeIsActive = false;
					StartCoroutine(ShowScore());
				}
				yield return (object)new WaitForSeconds(0.125f);
			}
			break;
		// Plain ShootingAlley has no completion check; it waits each frame until another method
		// clears rangeIsActive.
		case GameMode.ShootingAlley:
			while (rangeIsActive)
			{
				yield return null;
			}
			break;
		}
		if (debugDisplay)
		{
			Debug.Log("StartRange() : Range Is Finished");
		}
		timeFinished = Time.time;
		if (rangeIsActive)
		{
			EndRange();
		}
	}

	/// <summary>
	/// True only when every live target's damage has reached its maxDamage. It returns true for an
	/// empty array and throws if liveTargets is null.
	/// </summary>
	public virtual bool CheckTargetsComplete()
	{
		TargetHandler[] array = liveTargets;
		foreach (TargetHandler targetHandler in array)
		{
			if (!(targetHandler.damage >= targetHandler.maxDamage))
			{
				return false;
			}
		}
		return true;
	}

	public virtual IEnumerator ShowScore()
	{
		// Records the finish time, then waits one second before reporting. The bonus is measured
		// to the moment the last target went down, not to the end of this wait.
		timeFinished = Time.time;
		yield return (object)new WaitForSeconds(1f);
		float totalTime = timeFinished - rangeStartTime;
		// Bonus = (targets * 1.5 s - elapsed) * 125, clamped at 0. For example, 7 targets take an
		// allowance of 10.5 s; finishing in 8 s gives 2.5 * 125 = 312.5, and the reported score is
		// truncated to an int after the addition.
		float timeBonus = Mathf.Clamp((sequenceLength * timeToDestroy - totalTime) * timeBonusMultiplier, 0f, float.PositiveInfinity);
		if (debugDisplay)
		{
			Debug.Log(" Time Bonus was " + timeBonus);
		}
		MenuInterface.selfReference.ShowScore((int)(runningScore + timeBonus), totalTime);
	}

	/// <summary>
	/// Resets score, time scale and input locks. Zombie mode hands the restart to the menu and
	/// clears destructibles. Other modes run StartRange again and revive every target in place with
	/// zero damage.
	/// </summary>
	public virtual void RestartTargets()
	{
		GlobalControl.CONTROLSENABLED = true;
		GlobalControl.CONTROLSLOCK = false;
		Time.timeScale = 1f;
		runningScore = 0;
		headShotStreak = 0;
		scoreCountGUI.Text = "0";
		switch (GlobalControl.CURRENTGAMEMODE)
		{
		case GameMode.ShootingAlleyZombie:
			MenuInterface.selfReference.EarlyRestartRange();
			DestroyDestructables();
			break;
		default:
		{
			MenuInterface.selfReference.RequestUI("RangeUI-Started");
			StartCoroutine(StartRange());
			TargetHandler[] array = liveTargets;
			for (int i = 0; i < array.Length; i++)
			{
				array[i].gameObject.SetActive(true);
				array[i].damage = 0;
				array[i].fallingState = TargetFallingState.NotFalling;
				StartCoroutine(array[i].RecalcRandomAttributes());
			}
			break;
		}
		}
		if (GlobalControl.EVENTTUTORIALSTARTED && !GlobalControl.EVENTTUTORIALEXIT)
		{
			MenuInterface.selfReference.TutorialStartFromDialogue();
		}
		// StartRange has already set the start time in the default branch; the reset here also
		// covers the zombie branch. SetupTimer restarts the 1.5 s grace before completion can be
		// detected.
		rangeStartTime = Time.time;
		StartCoroutine(SetupTimer());
	}

	public virtual void ResetScore()
	{
		runningScore = 0;
		headShotStreak = 0;
		UpdateScoreGUI();
	}

	public virtual IEnumerator SetupTimer()
	{
		yield return (object)new WaitForSeconds(1.5f);
		rangeIsSetup = true;
	}

	/// <summary>
	/// Marks the range as ending, unsights the gun after 0.5 s, hides the controls and locks input.
	/// EndRun then carries out the fade-and-cleanup sequence.
	/// </summary>
	public virtual void EndRange()
	{
		Debug.Log(" Ending Range");
		rangeIsEnding = true;
		StartCoroutine("UnsightGun");
		HideGUI();
		SetUserControlState(false);
		GlobalControl.CONTROLSLOCK = true;
		StartCoroutine(EndRun());
	}

	/// <summary>
	/// Fades out and waits for the fade time, so cleanup happens behind a dark screen. It then
	/// waits the load fade time plus 0.2 s before fading back in.
	/// </summary>
	public virtual IEnumerator EndRun()
	{
		rangeIsActive = false;
		SetUserControlState(false);
		menuInterface.EnableMultitouch(false);
		menuInterface.FadeOut();
		yield return (object)new WaitForSeconds(menuInterface.GetFadeTime());
		RangeCleanUp();
		yield return (object)new WaitForSeconds(menuInterface.GetLoadFadeTime() + 0.2f);
		menuInterface.FadeIn();
	}

	public virtual void EndRunEarly()
	{
		EndRunEarly(false);
	}

	/// <summary>
	/// Cleans up at once with no fade. When this is not a restart, it also returns a loaned weapon
	/// and, for a playback challenge, restores the previous weapon and sets playback back to idle.
	/// </summary>
	public virtual void EndRunEarly(bool restartRange)
	{
		rangeIsActive = false;
		SetUserControlState(false);
		menuInterface.EnableMultitouch(false);
		if (!restartRange)
		{
			if (LoanedWeapon.isUsingLoanedWeapon)
			{
				LoanedWeapon.ResetLoanedWeapon();
			}
			if (PlaybackHandler.PLAYBACK_isChallenge)
			{
				GlobalControl.ResetLoanedWeaponStats(GlobalControl.ACTIVEWEAPON.weaponID);
				GlobalControl.ACTIVEWEAPON = GlobalControl.PREVIOUSWEAPON;
				PlaybackHandler.PLAYBACK_isChallenge = false;
				PlaybackHandler.PLAYBACK_currentState = PlaybackState.idle;
			}
		}
		RangeCleanUp();
	}

	/// <summary>
	/// Clears decals, targets, destructibles, the controller, the gun, the camera bounds and the
	/// audio, in that order. It needs SceneHandler to have been found in SpawnTargets.
	/// </summary>
	public virtual void RangeCleanUp()
	{
		RemoveDecalPool();
		DestroyTargets();
		DestroyDestructables();
		SceneHandler.DestroyController();
		SceneHandler.DestroyGun();
		ClampCameraRotation.RestoreCameraBounds();
		AudioHandler.ClearAudio();
	}

	public virtual void DestroyTargets()
	{
		if ((bool)targetContainer)
		{
			UnityEngine.Object.Destroy((UnityEngine.Object)targetContainer);
		}
		if ((bool)spawnContainer)
		{
			UnityEngine.Object.Destroy((UnityEngine.Object)spawnContainer);
		}
	}

	/// <summary>
	/// In the alley modes, waits one frame before touching the reticle. The FirstPersonControls
	/// component is cached from playerCameraControls, so SetupCamera must have run first.
	/// </summary>
	public virtual IEnumerator ToggleReticle(bool enable)
	{
		switch (GlobalControl.CURRENTGAMEMODE)
		{
		case GameMode.ShootingAlleyZombie:
		case GameMode.ShootingAlleyRandom:
		case GameMode.ShootingAlley:
			yield return null;
			break;
		}
		if (!firstPersonControls)
		{
			firstPersonControls = (FirstPersonControls)playerCameraControls.GetComponent(typeof(FirstPersonControls));
		}
		if (enable)
		{
			firstPersonControls.reticle.SetActive(true);
		}
		else
		{
			firstPersonControls.reticle.SetActive(false);
		}
	}

	public virtual IEnumerator UnsightGun()
	{
		yield return (object)new WaitForSeconds(0.5f);
		if (GlobalControl.CURRENTGUNHANDLER.isSighted)
		{
			StartCoroutine(GlobalControl.CURRENTGUNHANDLER.Sight(false));
		}
	}

	/// <summary>
	/// Refreshes the elapsed-time label every frame until rangeIsActive goes false.
	/// </summary>
	public virtual IEnumerator AdditionalTimer()
	{
		while (rangeIsActive)
		{
			UpdateTimeDisplayGUI();
			yield return null;
		}
	}

	public virtual void SetTutCounting(bool isCount)
	{
		SetTutCounting(isCount, false);
	}

	/// <summary>
	/// Only takes effect while the aiming tutorial is on and the caller's isFire matches the
	/// current tutorial phase: false during the look step and true during the fire step. Calls from
	/// the other phase are ignored.
	/// </summary>
	public virtual void SetTutCounting(bool isCount, bool isFire)
	{
		if (GlobalControl.AIMINGTUTORIALON && isTutCountFiring == isFire)
		{
			shootyCounting = isCount;
		}
	}

	/// <summary>
	/// Chooses the tutorial path. With aiming on and shooting off, it shows the look popup and
	/// starts the timed steps. With both on, it shows the ammo gauge popup, whose callback resumes
	/// the range. Otherwise it resumes the range straight away.
	/// </summary>
	public virtual void RangeTutorial()
	{
		Debug.Log("Range Tutorial");
		menuInterface.ShowRangeGrenadeButton(false);
		UpdateAmmoDisplayGUI(RangeGunHandler.ammo);
		SetUserControlState(false);
		if (GlobalControl.AIMINGTUTORIALON && !GlobalControl.SHOOTTUTORIALON)
		{
			shootyCounting = false;
			menuInterface.ShowRangeTutorialPopup("Drag your finger near this area to look around. Try it now.", GameObject.Find("RSUI_LEFT_INNER").transform.position, true, true, false, false);
			GlobalControl.CONTROLSENABLED = true;
			GlobalControl.CONTROLSLOCK = true;
			StartCoroutine(ShowSecondTutPartOne());
		}
		else if (GlobalControl.AIMINGTUTORIALON && GlobalControl.SHOOTTUTORIALON)
		{
			HideTutorialGUI(true, true);
			menuInterface.ShowRangeTutorialPopupThin("This is your ammo gauge.", new Vector3(GameObject.Find("RSUI_RIGHT_INNER").transform.position.x, 0.7f, 0f), false, true, true, new ResumeStartRangeCallable(menuInterface));
		}
		else
		{
			menuInterface.ResumeStartRange();
		}
	}

	/// <summary>
	/// Waits until shootyCounting has been true for a total of 1.5 s, summed across frames, then
	/// moves on to the fire step. Time.timeScale is forced to 1 every frame while it waits.
	/// </summary>
	public virtual IEnumerator ShowSecondTutPartOne()
	{
		rangeTutorialIndex = 20;
		float timera = 0;
		isTutCountFiring = false;
		while (timera < 1.5f)
		{
			if (shootyCounting)
			{
				timera += Time.deltaTime;
			}
			Time.timeScale = 1f;
			yield return null;
		}
		rangeTutorialIndex = 21;
		shootyCounting = false;
		menuInterface.ShowRangeTutorialPopup("Hit this button to fire the weapon.\nTry shooting now.", GameObject.Find("RSUI_RIGHT_INNER").transform.position, true, true, true, true);
		GlobalControl.CONTROLSENABLED = true;
		GlobalControl.CONTROLSLOCK = false;
		StartCoroutine(ShowThirdTutPartOne());
	}

	/// <summary>
	/// Like the look step, but counts the firing time. It then shows the paper-target popup,
	/// positioned under the Return_Target_SR button when that exists and at a fixed fallback point
	/// otherwise.
	/// </summary>
	public virtual IEnumerator ShowThirdTutPartOne()
	{
		float timera = 0;
		isTutCountFiring = true;
		while (timera < 1.5f)
		{
			if (shootyCounting)
			{
				timera += Time.deltaTime;
			}
			Time.timeScale = 1f;
			yield return null;
		}
		rangeTutorialIndex = 31;
		GlobalControl.CONTROLSENABLED = true;
		GlobalControl.CONTROLSLOCK = false;
		GameObject paperButton = GameObject.Find("Return_Target_SR");
		Vector3 popupPosition = new Vector3(498.6575f, 0.1003729f, -0.1398225f);
		if ((bool)paperButton)
		{
			popupPosition = paperButton.transform.position - new Vector3(0f, 0.155f, 0f);
		}
		menuInterface.ShowRangeTutorialPopup("You can control the paper target here", popupPosition, false, true, false, true);
		GlobalControl.AIMINGTUTORIALNEWRANGE = true;
		yield return (object)new WaitForSeconds(5f);
		// After 5 s it moves on only if the player has not already triggered part two through the
		// paper-target buttons, which would have changed the index away from 31.
		if (rangeTutorialIndex == 31)
		{
			ShowThirdTutPartTwo();
		}
	}

	/// <summary>
	/// Final tutorial step: refills the magazine, highlights the NewEvent_SR button when found, and
	/// ends the tutorial flow on the menu.
	/// </summary>
	public virtual void ShowThirdTutPartTwo()
	{
		rangeTutorialIndex = 32;
		shootyCounting = false;
		GlobalControl.AIMINGTUTORIALNEWRANGE = false;
		GlobalControl.AIMINGTUTORIALEXITRANGE = true;
		RangeGunHandler.ammo = GlobalControl.CURRENTGUNHANDLER.maxMagCapacity;
		GameObject gameObject = GameObject.Find("NewEvent_SR");
		Vector3 popupPosition = new Vector3(501.224f, 0.204613f, -0.1398225f);
		if ((bool)gameObject)
		{
			popupPosition = gameObject.transform.position - new Vector3(0f, 0.12f, 0f);
			gameObject.AddComponent(typeof(HighlightButton));
		}
		menuInterface.TutorialEndFromDialogue();
		menuInterface.ShowRangeTutorialPopup("You can access different events here", popupPosition, false, true, true, true);
	}

	/// <summary>
	/// Lerps by accTimer / (aTime * clamped aTimeTarget), so the object arrives early and holds
	/// there until aTime passes. For example, aTime 2 and aTimeTarget 0.5 arrive after 1 s and
	/// finish at 2 s. With aTime 0 it returns without moving, since timeDiv is then 0.
	/// </summary>
	public virtual IEnumerator LerpPositionOverTime(Transform aPos, Vector3 aTarget, float aTime, float aTimeTarget, bool incRot)
	{
		float accTimer = 0;
		Vector3 posBegin = aPos.position;
		float timeTar = Mathf.Clamp(aTimeTarget, 0.01f, 1f);
		float timeDiv = aTime * timeTar;
		if (timeDiv == 0f)
		{
			yield break;
		}
		while (accTimer < aTime)
		{
			accTimer += Time.deltaTime;
			aPos.position = Vector3.Lerp(posBegin, aTarget, accTimer / timeDiv);
			if (incRot)
			{
				aPos.LookAt(aTarget);
			}
			yield return null;
		}
		aPos.position = aTarget;
	}

	/// <summary>
	/// Values fall in [minNum, maxNum) because the integer Random.Range excludes the maximum, and
	/// repeats are possible.
	/// </summary>
	public virtual int[] RandomSequence(int arrayLength, int minNum, int maxNum)
	{
		int[] array = null;
		array = new int[arrayLength];
		int num = default(int);
		for (; num < arrayLength; num++)
		{
			array[num] = UnityEngine.Random.Range(minNum, maxNum);
		}
		return array;
	}

	public virtual void RegisterBullseye()
	{
		bullseyes++;
		hitBullseye = true;
	}

	public virtual void SetUserControlState(bool newControlState)
	{
		GlobalControl.CONTROLSENABLED = newControlState;
	}

	/// <summary>
	/// Adds an AudioSource on first use. It picks one clip at random from rangeGoSounds, which must
	/// be non-empty when sound effects are enabled.
	/// </summary>
	public virtual void RangeGoSound()
	{
		if (!GetComponent<AudioSource>())
		{
			gameObject.AddComponent(typeof(AudioSource));
		}
		if (!GlobalControl.AUDIO_DISABLE_SFX)
		{
			GetComponent<AudioSource>().PlayOneShot(rangeGoSounds[UnityEngine.Random.Range(0, rangeGoSounds.Length)]);
		}
	}

	/// <summary>
	/// targetID here is an index into liveTargetPositions, not a collider instance ID.
	/// </summary>
	public virtual void ShowTargetDistance(int targetID)
	{
		if (debugDisplay)
		{
			print("ShowTargetDistance() : Target distance was " + Vector3.Distance(liveTargetPositions[targetID], mainCamTrans.position));
		}
	}

	/// <summary>
	/// Spawns the indicator prefab and caches its four icons by NominatedIconType order: Spade 0,
	/// Club 1, Heart 2, Diamond 3. A second call while one exists only logs a warning.
	/// </summary>
	public virtual void CreateNominatedIndicator(Vector3 spawnPos)
	{
		if (isNominatedIndicatorActive)
		{
			Debug.LogWarning("Attempted to create nominated indicator, but it is already created. Destroy it first!", nominatedIndicator);
			return;
		}
		nominatedIndicator = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("UI-Prefabs/Range/Range_Nominated_Indicator"), spawnPos, Quaternion.identity);
		nominatedIcons = new UIButton[4];
		nominatedIcons[1] = (UIButton)GameObject.Find("RNI_Club").GetComponent(typeof(UIButton));
		nominatedIcons[3] = (UIButton)GameObject.Find("RNI_Diamond").GetComponent(typeof(UIButton));
		nominatedIcons[2] = (UIButton)GameObject.Find("RNI_Heart").GetComponent(typeof(UIButton));
		nominatedIcons[0] = (UIButton)GameObject.Find("RNI_Spade").GetComponent(typeof(UIButton));
		HideNominatedIndicator();
		isNominatedIndicatorActive = true;
	}

	/// <summary>
	/// Hides all icons, then shows the one whose enum value matches its slot in nominatedIcons.
	/// </summary>
	public virtual void SetNominatedIndicator(NominatedIconType showIcon)
	{
		if (!isNominatedIndicatorActive)
		{
			Debug.LogWarning("Attempted to set a nominated icon, but the indicator has not been made yet.");
			return;
		}
		HideNominatedIndicator();
		nominatedIcons[(int)showIcon].Hide(false);
	}

	public virtual void HideNominatedIndicator()
	{
		if (!isNominatedIndicatorActive)
		{
			return;
		}
		for (int i = 0; i < nominatedIcons.Length; i++)
		{
			nominatedIcons[i].Hide(true);
		}
	}

	public virtual void DestroyNominatedIndicator()
	{
		if (isNominatedIndicatorActive)
		{
			isNominatedIndicatorActive = false;
			UnityEngine.Object.Destroy((UnityEngine.Object)nominatedIndicator);
		}
	}

	/// <summary>
	/// Sizes the pool by render quality: 8, 25 or 50 decals for qualities 1, 2 and 3. Any other
	/// quality keeps the existing DECAL_MAXIMUM. Zombie mode halves it, so 25 becomes 12. If the
	/// decal prefab fails to load, isDecalsInit stays false and CreateShotDecal does nothing.
	/// </summary>
	public virtual void InitDecalPool()
	{
		decalParentTransform = new GameObject("DecalParent").transform;
		decalParentTransform.position = Vector3.zero;
		if (GlobalControl.RENDERQUALITY == 1)
		{
			GlobalControl.DECAL_MAXIMUM = 8;
		}
		if (GlobalControl.RENDERQUALITY == 2)
		{
			GlobalControl.DECAL_MAXIMUM = 25;
		}
		if (GlobalControl.RENDERQUALITY == 3)
		{
			GlobalControl.DECAL_MAXIMUM = 50;
		}
		if (GlobalControl.CURRENTGAMEMODE == GameMode.Zombie)
		{
			GlobalControl.DECAL_MAXIMUM = (int)(GlobalControl.DECAL_MAXIMUM * 0.5f);
		}
		decals = new GameObject[GlobalControl.DECAL_MAXIMUM];
		decalsPos = new Transform[GlobalControl.DECAL_MAXIMUM];
		decalCur = -1;
		GameObject gameObject = (GameObject)Resources.Load("Decals/shotDecal");
		if (!gameObject)
		{
			return;
		}
		for (int i = 0; i < GlobalControl.DECAL_MAXIMUM; i++)
		{
			decals[i] = UnityEngine.Object.Instantiate<GameObject>(gameObject, new Vector3(0f, 0f, 0f), Quaternion.identity);
			decals[i].transform.parent = decalParentTransform;
			decalsPos[i] = decals[i].transform;
		}
		isDecalsInit = true;
	}

	public virtual void CreateShotDecal(RaycastHit decHit)
	{
		CreateShotDecal(decHit, 1f);
	}

	/// <summary>
	/// Reuses pool slots in rotation. Hits on ClothTarget get no decal.
	/// </summary>
	public virtual void CreateShotDecal(RaycastHit decHit, float decScale)
	{
		if (!isDecalsInit || decHit.collider.name == "ClothTarget")
		{
			return;
		}
		if (decalCur < 0)
		{
			decalCur = 0;
		}
		else
		{
			// The counter wraps modulo DECAL_MAXIMUM - 1. With a maximum of 8 it runs 0, 1 … 6 and
			// then back to 0, overwriting the oldest decal in that cycle.
			decalCur = (decalCur + 1) % (GlobalControl.DECAL_MAXIMUM - 1);
		}
		// A decal parented to a target is destroyed along with that target, which leaves its slot
		// empty; such a slot is skipped.
		if (!decalsPos[decalCur])
		{
			return;
		}
		decalsPos[decalCur].position = decHit.point;
		decalsPos[decalCur].rotation = Quaternion.LookRotation(decHit.normal);
		decalsPos[decalCur].localScale = new Vector3(decScale, decScale, decScale);
		// Decals on targets and destructibles are parented to the hit collider so they move and
		// fall with it; all other decals stay under the pool parent.
		switch (decHit.collider.tag)
		{
		case "TargetHead":
		case "Target":
		case "Destructable":
		case "DestructableChild":
			decalsPos[decalCur].parent = decHit.collider.transform;
			break;
		default:
			decalsPos[decalCur].parent = decalParentTransform;
			break;
		}
		decals[decalCur].GetComponent<Renderer>().enabled = true;
	}

	/// <summary>
	/// Destroys the decal parent together with every decal still under it, and also the current
	/// gun's impact particle parent.
	/// </summary>
	public virtual void RemoveDecalPool()
	{
		if ((bool)decalParentTransform)
		{
			UnityEngine.Object.Destroy((UnityEngine.Object)decalParentTransform.gameObject);
		}
		if ((bool)GlobalControl.CURRENTGUNHANDLER.impactParticleParentTransform)
		{
			UnityEngine.Object.Destroy((UnityEngine.Object)GlobalControl.CURRENTGUNHANDLER.impactParticleParentTransform.gameObject);
		}
	}

	/// <summary>
	/// Stores the rotation that maps the current accelerometer reading onto (0, 0, -1).
	/// CalibrateAccel then makes a reading equal to the calibration one point straight along that
	/// rest direction.
	/// </summary>
	public virtual void SniperCalibrate()
	{
		Vector3 acceleration = Input.acceleration;
		calibrationRotation = Quaternion.FromToRotation(acceleration, restPosition);
	}

	public virtual Vector3 CalibrateAccel(Vector3 prevAccel)
	{
		return calibrationRotation * prevAccel;
	}

	/// <summary>
	/// Does nothing in Destruction mode. Otherwise it clears old destructibles and places a random
	/// barrel, bottle or box at each DestructableSpawn-tagged point, because Random.Range(0, 3)
	/// yields 0, 1 or 2. A garbage collection runs afterwards.
	/// </summary>
	public virtual void SpawnDestructables()
	{
		if (debugDisplay)
		{
			print("SpawnDestructables()");
		}
		if (GlobalControl.CURRENTGAMEMODE == GameMode.Destruction)
		{
			print("SpawnDestructables(): Cancelled because we're in destruction game mode");
			return;
		}
		DestroyDestructables();
		GameObject[] array = GameObject.FindGameObjectsWithTag("DestructableSpawn");
		if (debugDisplay)
		{
			print("SpawnDestructables() : destructSpawns.length = " + array.Length);
		}
		string text = null;
		int num = default(int);
		for (int i = 0; i < array.Length; i++)
		{
			num = UnityEngine.Random.Range(0, 3);
			if (num == 0)
			{
				text = "Destructables/Destructable_Barrel";
			}
			if (num == 1)
			{
				text = "Destructables/Destructable_Bottle";
			}
			if (num == 2)
			{
				text = "Destructables/Destructable_Box";
			}
			UnityEngine.Object.Instantiate(Resources.Load(text), array[i].transform.position, array[i].transform.rotation);
		}
		GC.Collect();
	}

	/// <summary>
	/// The leading slash limits both lookups to root-level objects, so containers of the same name
	/// nested elsewhere are untouched.
	/// </summary>
	public virtual void DestroyDestructables()
	{
		if (debugDisplay)
		{
			print("DestroyDestructables(): Removing destructable objects");
		}
		GameObject gameObject = GameObject.Find("/DestructableGibContainer");
		if ((bool)gameObject)
		{
			UnityEngine.Object.Destroy((UnityEngine.Object)gameObject);
		}
		GameObject gameObject2 = GameObject.Find("/DestructableContainer");
		if ((bool)gameObject2)
		{
			UnityEngine.Object.Destroy((UnityEngine.Object)gameObject2);
		}
	}

	public virtual void UpdateScoreGUI()
	{
		if ((bool)scoreCountGUI)
		{
			// The N0 format adds group separators with no decimals, for example 12345 shows as
			// "12,345" in an English culture.
			scoreCountGUI.Text = runningScore.ToString("N0");
		}
	}

	/// <summary>
	/// Caches the range UI buttons and labels found under the menu's RangeUI-Started object.
	/// HideGUI and ToggleGUI use these references, so this must run first; StartRange does that for
	/// the alley modes.
	/// </summary>
	public virtual void LinkGUI()
	{
		menuInterface.ToggleStatDisplay(true);
		Transform transform = menuInterface.transform.Find("RangeUI-Started");
		rangeUIPanel = (UIPanel)transform.transform.Find("RangeTopUIPanel").GetComponent(typeof(UIPanel));
		lookPad = (UIButton)transform.transform.Find("JoyBackgroundParent/Background_Joystick").GetComponent(typeof(UIButton));
		sightButton = (UIButton)transform.transform.Find("JoyBackgroundParent/Button_SightRing").GetComponent(typeof(UIButton));
		zoomScopeButton = (UIButton)transform.transform.Find("JoyBackgroundParent/Button_SightZoom").GetComponent(typeof(UIButton));
		normalFireButton = (UIButton)transform.transform.Find("FireBackgroundParent/Background_Fire").GetComponent(typeof(UIButton));
		reloadButton = (UIButton)transform.transform.Find("FireBackgroundParent/Button_ReloadRing").GetComponent(typeof(UIButton));
		reloadButtonTransform = reloadButton.transform;
		reloadTransform = (Transform)transform.transform.Find("FireBackgroundParent/ReloadPositionTransform").GetComponent(typeof(Transform));
		grenadeTransform = (Transform)transform.transform.Find("FireBackgroundParent/RSUI_Btn_Grenade").GetComponent(typeof(Transform));
		scoreCountGUI = (SpriteText)transform.transform.Find("RangeTopUIPanel/TabbackgroundParentLeft/ScoreCountLabel").GetComponent(typeof(SpriteText));
		scoreHeaderGUI = (SpriteText)transform.transform.Find("Background_HeaderGroup/TabbackgroundParentLeft/ScoreHeadingLabel").GetComponent(typeof(SpriteText));
		fallingScoreSpawn = (Transform)transform.transform.Find("RangeTopUIPanel/FallingScoreSpawn").GetComponent(typeof(Transform));
		UpdateScoreGUI();
		timeCountGUI = (SpriteText)transform.transform.Find("Background_HeaderGroup/TabbackgroundParentTopCentre/TimeCountLabel").GetComponent(typeof(SpriteText));
	}

	public virtual void HideGUI()
	{
		zoomScopeButton.Hide(true);
		sightButton.Hide(true);
		lookPad.Hide(true);
		normalFireButton.Hide(true);
		reloadButton.Hide(true);
	}

	/// <summary>
	/// ShootingAlley shows the paper-target controls and hides the stats; Random and Zombie do the
	/// opposite. With on-screen controls, the look pad is hidden and the reload button moves to its
	/// marker position.
	/// </summary>
	public virtual void ToggleGUI()
	{
		switch (GlobalControl.CURRENTGAMEMODE)
		{
		case GameMode.ShootingAlley:
			menuInterface.TogglePaperControls(true);
			menuInterface.ToggleStatDisplay(false);
			break;
		case GameMode.ShootingAlleyRandom:
		case GameMode.ShootingAlleyZombie:
			menuInterface.TogglePaperControls(false);
			menuInterface.ToggleStatDisplay(true);
			break;
		}
		switch (GlobalControl.CURRENTCONTROLTYPE)
		{
		case ControlType.Screen:
			lookPad.Hide(true);
			reloadButton.Hide(false);
			normalFireButton.Hide(false);
			reloadButtonTransform.position = reloadTransform.position;
			break;
		}
		// The grenade button appears only outside playback, with a launcher weapon and outside
		// MarksmanRange.
		if (!PlaybackHandler.PLAYBACK_isPlayback && GlobalControl.CURRENTGUNHANDLER.CheckIfLauncher() && GlobalControl.CURRENTGAMEMODE != GameMode.MarksmanRange)
		{
			menuInterface.ShowRangeGrenadeButton(true);
		}
		else
		{
			menuInterface.ShowRangeGrenadeButton(false);
		}
		switch (GlobalControl.CURRENTGAMEMODE)
		{
		case GameMode.ShootingAlley:
			menuInterface.simpleRangeUI.BringIn();
			menuInterface.ToggleTargetRecieve(true);
			break;
		}
	}

	public virtual void UpdateTimeDisplayGUI()
	{
		runningTime = Time.time - rangeStartTime;
		if ((bool)timeCountGUI)
		{
			timeCountGUI.Text = UtilsHandler.ReturnTimeFloatAsFormattedString(runningTime);
		}
		else
		{
			Debug.Log(" we dont have a time gui");
		}
	}

	/// <summary>
	/// Counts down to endTime. Below 6 s it beeps once each time the remainder drops a full second
	/// below the last mark. For example, 4.99 s beeps and records 5; 3.99 s beeps and records 4.
	/// Once the mark rounds to 0, beeping stops.
	/// </summary>
	public virtual void UpdateNegativeTimeDisplayGUI(float endTime)
	{
		runningTime = endTime - Time.time;
		if (!(runningTime <= 6f))
		{
			lastTimerBeep = 6;
		}
		if (!(runningTime >= 6f))
		{
			if (!(runningTime >= (float)(lastTimerBeep - 1)))
			{
				if (lastTimerBeep > 0)
				{
					AudioHandler.PlayUISound(AudioHandler.aUIShortBeep);
					lastTimerBeep = (int)Mathf.Round(runningTime);
				}
			}
		}
		if ((bool)timeCountGUI)
		{
			timeCountGUI.Text = UtilsHandler.ReturnTimeFloatAsFormattedString(runningTime);
		}
	}

	/// <summary>
	/// The background string is built only on the first call, with one character per round up to
	/// 60, so its length follows the magazine size at that moment. The label references are cached
	/// on first use.
	/// </summary>
	public virtual void UpdateAmmoDisplayGUI(int newAmmo)
	{
		if (!ammoBackground)
		{
			string item = string.Empty;
			ammoBackground = (SpriteText)menuInterface.transform.Find("RangeUI-Started/RangeTopUIPanel/TabbackgroundParentRight/AmmoBackgroundLabel").GetComponent(typeof(SpriteText));
			for (int i = 0; i < newAmmo; i++)
			{
				if (i < 60)
				{
					item = item + "}";
				}
			}
			ammoBackground.Text = item;
		}
		if (!ammoCountGUI)
		{
			ammoCountGUI = (SpriteText)menuInterface.transform.Find("RangeUI-Started/RangeTopUIPanel/TabbackgroundParentRight/AmmoCountLabel").GetComponent(typeof(SpriteText));
		}
		if (!ammoIndicatorGUI)
		{
			ammoIndicatorGUI = (SpriteText)menuInterface.transform.Find("RangeUI-Started/RangeTopUIPanel/TabbackgroundParentRight/AmmoIndicatorLabel").GetComponent(typeof(SpriteText));
		}
		ammoCountGUI.Text = newAmmo.ToString();
		// More than 60 rounds hides the per-round graphic and leaves only the number.
		if (newAmmo > 60)
		{
			ammoBackground.gameObject.GetComponent<Renderer>().enabled = false;
			ammoIndicatorGUI.Text = string.Empty;
		}
		else
		{
			ammoBackground.gameObject.GetComponent<Renderer>().enabled = true;
			ammoIndicatorString = string.Empty;
			// One indicator character per round, with a line break after the 30th round, which
			// gives two rows of up to 30 characters each.
			for (int i = 0; i < newAmmo; i++)
			{
				if (i == 29)
				{
					ammoIndicatorString = ammoIndicatorString + "{\n";
				}
				else
				{
					ammoIndicatorString = ammoIndicatorString + "{";
				}
			}
			ammoIndicatorGUI.Text = ammoIndicatorString;
		}
	}

	/// <summary>
	/// Does nothing until LinkGUI has set rangeUIPanel.
	/// </summary>
	public virtual void ShowInfoGUI(bool showGUI)
	{
		if (rangeUIPanel == null)
		{
			return;
		}
		if (showGUI)
		{
			rangeUIPanel.BringIn();
			UpdateScoreGUI();
		}
		else
		{
			rangeUIPanel.Dismiss();
		}
	}

	/// <summary>
	/// setState is not read. isHidingReload controls the reload ring and button, while the sight
	/// ring and its button are always shown.
	/// </summary>
	public virtual void HideTutorialGUI(bool setState, bool isHidingReload)
	{
		((UIButton)menuInterface.transform.Find("RangeUI-Started/FireBackgroundParent/Button_ReloadRing/Button_Reload").GetComponent(typeof(UIButton))).Hide(isHidingReload);
		((UIButton)menuInterface.transform.Find("RangeUI-Started/FireBackgroundParent/Button_ReloadRing").GetComponent(typeof(UIButton))).Hide(isHidingReload);
		((UIButton)menuInterface.transform.Find("RangeUI-Started/JoyBackgroundParent/Button_SightRing/Button_Sight").GetComponent(typeof(UIButton))).Hide(false);
		((UIButton)menuInterface.transform.Find("RangeUI-Started/JoyBackgroundParent/Button_SightRing").GetComponent(typeof(UIButton))).Hide(false);
	}

	/// <summary>
	/// The alley modes return without changing anything. Otherwise it toggles the RangeExterior
	/// child and, for ladder pack 1, the cached range sign as well.
	/// </summary>
	public virtual void RenderExterior(bool state)
	{
		switch (GlobalControl.CURRENTGAMEMODE)
		{
		case GameMode.ShootingAlleyRandom:
		case GameMode.ShootingAlley:
			return;
		}
		GameObject gameObject = transform.Find("RangeExterior").gameObject;
		if (GlobalControl.CURRENTACTIVELADDER.ladderPack == 1)
		{
			if (!rangeSign)
			{
				rangeSign = transform.Find("Mesh_DefaultRange/Sign").gameObject;
			}
			rangeSign.SetActive(state);
		}
		gameObject.SetActive(state);
	}

	/// <summary>
	/// Puts a looping conveyor sound on the paper target, with linear falloff to 25 units, and
	/// loads the start and stop one-shot clips. playerTarget must exist, so this only works after
	/// SpawnTargets has spawned the clamp target.
	/// </summary>
	public virtual void InitAlleyConveyor()
	{
		alleyAudioSource = (AudioSource)playerTarget.gameObject.AddComponent(typeof(AudioSource));
		alleyAudioSource.rolloffMode = AudioRolloffMode.Linear;
		alleyAudioSource.maxDistance = 25f;
		alleyAudioSource.clip = (AudioClip)Resources.Load("RangeAudio/Conveyor_Loop", typeof(AudioClip));
		alleyAudioSource.loop = true;
		alleyAudioSource.Stop();
		alleyConveyorStartAudio = (AudioClip)Resources.Load("RangeAudio/Conveyor_Start", typeof(AudioClip));
		alleyConveyorStopAudio = (AudioClip)Resources.Load("RangeAudio/Conveyor_Stop", typeof(AudioClip));
	}

	/// <summary>
	/// Moves the paper target along z at lerpRate units per step time until it is within 0.05 of
	/// the destination. It also stops when another caller clears moveTarget or when, while not
	/// forward, the level changes so that -5 * level no longer matches the destination.
	/// </summary>
	public virtual IEnumerator MoveAlleyTarget(float destination)
	{
		int randomIndex = UnityEngine.Random.Range(0, 100);
		moveTarget = true;
		if (!alleyAudioSource)
		{
			InitAlleyConveyor();
		}
		// Yields once before playing the start sound.
		yield return typeof(WaitForFixedUpdate);
		if (!GlobalControl.AUDIO_DISABLE_SFX)
		{
			alleyAudioSource.Play();
			AudioHandler.PlaySoundAtPoint(playerTarget.position, alleyConveyorStartAudio);
		}
		while (moveTarget)
		{
			if (!playerTarget)
			{
				Debug.LogWarning(" Player target is destroyed, stop movement");
				yield break;
			}
			float z = Mathf.MoveTowards(playerTarget.position.z, destination, Time.deltaTime * lerpRate);
			Vector3 vector = playerTarget.position;
			vector.z = z;
			playerTarget.position = vector;
			if (Mathf.Abs(playerTarget.position.z - destination) <= 0.05f || !moveTarget)
			{
				break;
			}
			yield return typeof(WaitForFixedUpdate);
			float num2 = (float)(currentTargetLevel * -5);
			if (isTargetForward)
			{
				continue;
			}
			if (!moveTarget || !(num2 == destination))
			{
				break;
			}
		}
		if (!GlobalControl.AUDIO_DISABLE_SFX)
		{
			alleyAudioSource.Stop();
			AudioHandler.PlaySoundAtPoint(playerTarget.position, alleyConveyorStopAudio);
		}
	}

	/// <summary>
	/// Cycles the distance level through 1..7 in both directions, so going up from 7 gives 1 and
	/// going down from 1 gives 7. It shows level * 5 as the distance and moves the target to z =
	/// level * -5 only while it is not pulled forward.
	/// </summary>
	public virtual IEnumerator MovePaperTargetPosition(bool moveUp)
	{
		if (rangeTutorialIndex == 31)
		{
			ShowThirdTutPartTwo();
		}
		playerTargetReset = playerTarget.position.z;
		if (moveUp)
		{
			currentTargetLevel++;
			if (currentTargetLevel > 7)
			{
				currentTargetLevel = 1;
			}
		}
		else
		{
			currentTargetLevel--;
			if (currentTargetLevel < 1)
			{
				currentTargetLevel = 7;
			}
		}
		menuInterface.SetRangeDistance(currentTargetLevel * 5);
		if (!isTargetForward)
		{
			// Clearing moveTarget and yielding once lets any running conveyor coroutine exit
			// before a new one starts, so two moves do not fight over the target.
			moveTarget = false;
			yield return typeof(WaitForFixedUpdate);
			StartCoroutine(MoveAlleyTarget((float)(currentTargetLevel * -5)));
		}
	}

	/// <summary>
	/// Toggles the paper target between the forward position and its current level's distance.
	/// ToggleTargetRecieve receives the state from before the flip, so target receiving is turned
	/// off while the target is forward.
	/// </summary>
	public virtual IEnumerator TargetRangeButton()
	{
		if (rangeTutorialIndex == 31)
		{
			ShowThirdTutPartTwo();
		}
		playerTargetReset = playerTarget.position.z;
		float destination;
		destination = default(float);
		if (!isTargetForward)
		{
			destination = targetForwardPosition;
		}
		else
		{
			destination = (float)(currentTargetLevel * -5);
		}
		menuInterface.ToggleTargetRecieve(isTargetForward);
		isTargetForward = !isTargetForward;
		moveTarget = false;
		yield return typeof(WaitForFixedUpdate);
		StartCoroutine(MoveAlleyTarget(destination));
	}

	public virtual void DestroyZombieScratches()
	{
		UnityEngine.Object.Destroy((UnityEngine.Object)GameObject.Find("Zombie_ScratchParent(Clone)"));
	}

	public virtual void ShowDontShootUI(GameMode gameMode)
	{
		Debug.Log(" put dont shoot stuff here");
	}

	/// <summary>
	/// Wraps MenuInterface.ResumeStartRange as a Boo ICallable so the tutorial popup can call it as
	/// its callback. Call ignores its arguments and returns null.
	/// </summary>
	private sealed class ResumeStartRangeCallable : Boo.Lang.ICallable
	{
		private readonly MenuInterface target;

		public ResumeStartRangeCallable(MenuInterface target)
		{
			this.target = target;
		}

		public object Call(object[] args)
		{
			target.ResumeStartRange();
			return null;
		}
	}
}
#pragma warning restore 1591
