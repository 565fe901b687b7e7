/*
 * Runs the weapon dealer scene. It reads global state to choose which weapons to show, builds one
 * display case per weapon on an arc around a rotating camera pivot, and opens the focused case to
 * reveal its weapon model. Awake gathers templates and UI references; Start picks the mode and
 * calls SpawnCases, which lays the cases out with CircleCases and frames one with
 * RotateToActiveCase. Each navigation step changes activeIndex and caseInFocus, restarts
 * TrackTimer to auto-open the case, and refreshes the purchase UI. The isTransitioning and
 * caseIsAnimating flags and the input locks keep camera moves, animations and taps from
 * overlapping.
 */
using Object = UnityEngine.Object;

using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class DealerManager : MonoBehaviour
{
	public bool isWideScreen;

	/// <summary>
	/// Case the camera currently faces. UpdateUI, TrackTimer, OpenCase and the purchase methods all
	/// read it, so it must be set before any of them run.
	/// </summary>
	private WeaponCase caseInFocus;
	private WeaponCase[] weaponCases;
	/// <summary>
	/// Index of caseInFocus within weaponCases. PrevCase and NextCase keep it within 0 to Length -
	/// 1, and CreateCase reads its parity to pick a prop variant.
	/// </summary>
	private int activeIndex;
	/// <summary>
	/// Loop flag for TrackTimer; clearing it cancels the pending auto-open of the focused case.
	/// </summary>
	private bool trackTime;
	/// <summary>
	/// Mode flags set once in Start. While sale, gift, pack or tutorial mode is on, the category
	/// list is not built and leaving fullscreen does not bring the bottom panel back.
	/// </summary>
	private bool isSaleMode;
	private bool isGiftMode;
	private bool isPackMode;
	private bool isTutorialMode;
	private bool isFullscreen;
	private Transform caseRoot;
	/// <summary>
	/// Copy of the dealer camera made in Start. It is moved to y = 150 with its audio listener off,
	/// and SpawnCases disables it.
	/// </summary>
	private Camera spawnCamera;
	private Camera dealerCamera;
	private Transform dealerCameraTransform;
	private Transform cameraPivot;
	private GlobalControl globalControl;
	private DealerInputManager inputManager;
	private MenuInterface menuInterface;
	private Weapon activeWeapon;
	/// <summary>
	/// False at render quality 1. In that case no mirrored reflection copies are built or animated,
	/// and the low quality "_LQ" props are loaded instead.
	/// </summary>
	private bool loadReflections = true;
	private CurrencyType activeCurrencyType = CurrencyType.PrizeMoney;
	/// <summary>
	/// Transform between the pivot and the dealer camera; its local x rotation tilts the view, and
	/// cameraTargetReset holds its starting angles.
	/// </summary>
	private Transform cameraTarget;
	private Vector3 cameraTargetReset;
	private GameObject dealerLight;
	private ParticleSystem coinParticle;
	private ParticleSystem cashParticle;
	private Transform cashNode;
	private Transform coinNode;
	private GameObject cashStacks;
	private GameObject[] coinDrops;
	/// <summary>
	/// Cumulative angle in degrees from the first case to each case. GenerateAngleArray fills it
	/// and CircleCases reads it.
	/// </summary>
	private int[] caseSpacing;
	/// <summary>
	/// 4 by 4 table of angular gaps in degrees between neighbouring cases, indexed by the two
	/// cases' CaseType values and filled by InitArray.
	/// </summary>
	private int[,] spacings;
	private DealerAbout weaponInfo;
	private StatsManager statsManager;

	private Weapon[] weaponsAll;
	private Weapon[] weaponsSMG;
	private Weapon[] weaponsPistol;
	private Weapon[] weaponsShotgun;
	private Weapon[] weaponsAssault;
	private Weapon[] weaponsBattle;
	private Weapon[] weaponsSniper;

	private GameObject caseRifle;
	private GameObject caseSMG;
	private GameObject caseSniper;
	private GameObject casePistol;
	private GameObject badge;

	private Material defaultLogo;
	private Material alliedLogo;
	private Material swatLogo;
	private Material axisLogo;
	private Material spetsnazLogo;


	private UIBistateInteractivePanel bottomPanel;
	private UIBistateInteractivePanel topPanel;
	private Renderer dealerAltInfo;

	private WeaponType activeScrollCategory = WeaponType.Swat;
	private Weapon[] activeCaseList;
	private UIScrollList scrollListCategory;
	private UIScrollList scrollListWeapons;
	private UIListItem selectedItem;
	private UIButton scrollBackButton;
	/// <summary>
	/// Entering fullscreen adds cameraOffset to the camera's local position and rotationOffset to
	/// its euler angles. Leaving subtracts rotationOffset and returns the position to cameraReset.
	/// </summary>
	private Vector3 cameraOffset = new Vector3(0, 0.54f, -1.26f);
	private Vector3 rotationOffset = new Vector3(11, -2, 2);
	private Vector3 cameraReset;
	private Vector3 resetRotation;
	private bool dealerFirstRun;

	private Renderer arrowLeft;
	private Renderer arrowRight;
	/// <summary>
	/// Counts foam models loaded since the last cleanup. LoadWeaponMesh unloads unused assets and
	/// forces a garbage collection once it reaches howManyBeforeCleanup, and SpawnCases resets it.
	/// </summary>
	private int casesCreated;
	private int howManyBeforeCleanup = 4;

	/// <summary>
	/// Category buttons in the scroll list. CreateCategoryList replaces them with the transforms of
	/// the buttons it creates, and the SetActive...Button methods toggle their Overlay_Default and
	/// Overlay_Selected children.
	/// </summary>
	public Transform catStandard;
	public Transform catAllied;
	public Transform catAxis;
	public Transform catSpetsnaz;
	public Transform catSwat;
	public Transform catComingSoon;
	public Transform catSMG;
	public Transform catPis;
	public Transform catSho;
	public Transform catAss;
	public Transform catSni;

	public bool automaticTutorialSwipe;
	/// <summary>
	/// True while RotateToNextCase runs. During that time OpenCase closes instead of opening, and
	/// GoToWeapon does nothing.
	/// </summary>
	private bool isTransitioning;

	private Texture2D dealerCubemap;
	/// <summary>
	/// When true, LoadWeaponMesh writes a rotation matrix into each foam renderer's "_Rotation"
	/// property so the cubemap reflection follows the pivot's yaw.
	/// </summary>
	private bool useDealerCubemapRotation = true;
	/// <summary>
	/// True while OpenCase or CloseCase is playing an animation; SpawnCases waits for it to clear
	/// before destroying the old cases.
	/// </summary>
	private bool caseIsAnimating;

	private GameObject cube;
	/// <summary>
	/// Test switch. When set, Update spawns a "Cubemaps/Cube" object and copies its rotation into
	/// the focused foam's materials every frame.
	/// </summary>
	private bool useCubemapTesting;
	public SortingType currentSorting = SortingType.Pack;

	/// <summary>
	/// Tilt range used by TiltFOV: an input of 374 gives the case's normal FOV and 352 gives the
	/// most zoomed-in one.
	/// </summary>
	private float tiltMax = 374;
	private float tiltMin = 352;

	/// <summary>
	/// Collects the scene, UI and resource references the class relies on. It must run before
	/// Start, which reads menuInterface and the arrow renderers.
	/// </summary>
	public void Awake()
	{
		globalControl = GlobalControl.SELFREFERENCE;
		weaponInfo = gameObject.GetComponent<DealerAbout>();

		menuInterface = MenuInterface.selfReference;

		// Quality level 1 turns off reflection copies for every case built later.
		if (GlobalControl.RENDERQUALITY == 1)
			loadReflections = false;

		menuInterface.SetDealerPurchaseOptionsForTutorial(dealerFirstRun);

		cashNode = transform.Find("CameraPivot/Cash Node").transform;
		coinNode = transform.Find("CameraPivot/Coin Node").transform;

		cashStacks = Resources.Load("Particles/CashStacks") as GameObject;

		// Loads CoinDrop1 to CoinDrop3 as the coin particle prefabs that LaunchParticles chooses
		// from.
		coinDrops = new GameObject [3];

		for(int a=0; a<coinDrops.Length; a++)
			coinDrops[a] = Resources.Load("Particles/CoinDrop" + (a + 1)) as GameObject;

		arrowRight = menuInterface.transform.Find("DealerUI/BtnStatArrowRight/Button_ArrowRight").GetComponent<Renderer>();
		arrowLeft = menuInterface.transform.Find("DealerUI/BtnStatArrowLeft/Button_ArrowLeft").GetComponent<Renderer>();

		// The left arrow starts hidden because the first case has nothing before it;
		// HandleSideCases sets both arrows once cases exist.
		arrowRight.enabled = true;
		arrowLeft.enabled = false;

		scrollBackButton = menuInterface.transform.Find("DealerUI/DEALER_BottomPanel/DUIDEALER_Back").GetComponent<UIButton>();
		// The back button returns from the weapon list to the category list.
		scrollBackButton.SetValueChangedDelegate( ReturnToCategorylist );
		scrollBackButton.Hide(true);

		// Must run before any case layout, because GenerateAngleArray reads spacings.
		InitArray();

		statsManager = menuInterface.transform.Find("DealerUI/DEALER_TopPanel/StatsRightAligner/DUI_StatsPanelRight").gameObject.GetComponent<StatsManager>();

		defaultLogo = Resources.Load("StoreScene/PackLogo_00_Free") as Material;
		alliedLogo = Resources.Load("StoreScene/PackLogo_02_Allied") as Material;
		swatLogo = Resources.Load("StoreScene/PackLogo_03_Swat") as Material;
		axisLogo = Resources.Load("StoreScene/PackLogo_06_Axis") as Material;
		spetsnazLogo = Resources.Load("StoreScene/PackLogo_08_Spetsnaz") as Material;

		// One instance per case shape is kept as a template; CreateCase clones these rather than
		// loading from Resources for each case.
		caseRifle = (GameObject)Object.Instantiate( Resources.Load("StoreScene/Case_Rifle") );
		caseSMG = (GameObject)Object.Instantiate( Resources.Load("StoreScene/Case_SMG") );
		caseSniper = (GameObject)Object.Instantiate( Resources.Load("StoreScene/Case_Sniper") );
		casePistol = (GameObject)Object.Instantiate( Resources.Load("StoreScene/Case_Pistol") );

		badge = Resources.Load("StoreScene/Case_PackLogo") as GameObject;

		Transform lightObj = transform.Find("CameraPivot/Directional light");

		if(lightObj)
		{
			dealerLight = lightObj.gameObject;

			// The directional light is switched on only when reflection shaders are off.
			if(!GlobalControl.USEREFLECTIONSHADERS)
				dealerLight.SetActive(true);
		}
		else
		{
			Debug.LogWarning(" Light Not Found, can be a problem for legacy lighting preference");
		}

		// Templates are parented under the dealer, given the standard animation settings and
		// hidden, so they never appear in the scene themselves.
		foreach( GameObject go in new GameObject[] {caseRifle, caseSMG, caseSniper, casePistol})
		{
			go.transform.parent = transform;

			InitCaseAnimation(go.GetComponent<Animation>());

			go.SetActive(false);
		}
	}

	public bool GetIsWithinFirstRun()
	{
		return dealerFirstRun;
	}

	/// <summary>
	/// Stops playback, turns off auto-play and sets the open, latch and close clips to 1.5 times
	/// speed. Every case and reflection goes through it, so each Animation must contain those three
	/// clips by name.
	/// </summary>
	public void InitCaseAnimation(Animation caseAnimation)
	{
		caseAnimation.Stop();
		caseAnimation.playAutomatically = false;
		caseAnimation["open"].speed = 1.5f;
		caseAnimation["latch"].speed = 1.5f;
		caseAnimation["close"].speed = 1.5f;
	}

	/// <summary>
	/// Coroutine that Unity runs once after Awake. Input stays locked from here until the cases are
	/// spawned and the panels placed.
	/// </summary>
	public IEnumerator Start()
	{
		menuInterface.DealerUpdatePurchaceDelegate(true);

		activeWeapon = GlobalControl.ACTIVEWEAPON;

		inputManager = GetComponent<DealerInputManager>();
		inputManager.LockInput(true);

		cameraPivot = transform.Find("CameraPivot");
		cameraTarget = cameraPivot.Find("CameraTarget");
		cameraTargetReset = cameraTarget.localEulerAngles;

		// Aspect ratios above 1.34 count as widescreen: 4:3 (1.333) does not, 16:9 (1.778) does.
		// GetNewFOV narrows the view for widescreen.
		if(Screen.width * 1.0f /Screen.height > 1.34f)
			isWideScreen = true;

		dealerCamera = cameraPivot.Find("CameraTarget/DealerCamera").GetComponent<Camera>();
		dealerCameraTransform = dealerCamera.transform;
		cameraReset = dealerCameraTransform.localPosition;
		resetRotation = dealerCameraTransform.localEulerAngles;

		dealerCamera.tag = "MainCamera";

		transform.Find("Plane").gameObject.SetActive(false);

		// The camera stays off until SpawnCases has built and framed the cases.
		dealerCamera.enabled = false;

		// Modes are checked in priority order: first run, free weapon, sale weapon, pack weapons,
		// then regular category browsing. Only the first match applies.
		Weapon [] casesToCreate = null;

		if(dealerFirstRun)
		{
			if(GlobalControl.debugDisplay) Debug.Log("DEaler Start - dealerFirstRun");

			menuInterface.TabBarHideBack();

			casesToCreate = new Weapon[2];
			casesToCreate[0] = GlobalControl.weapon_M9;
			casesToCreate[1] = GlobalControl.weapon_G17;
		}
		else if(GlobalControl.FREEWEAPON != null)
		{
			if(GlobalControl.debugDisplay) Debug.Log("DEaler Start - Gift mode");

			menuInterface.TabBarHideBack();

			Weapon giftWeapon = GlobalControl.FREEWEAPON;

			casesToCreate = new Weapon[1];
			casesToCreate[0] = giftWeapon;

			// A free weapon counts as a gift only when both its cash and coin prices are zero;
			// otherwise it is shown as a normal single case.
			if(giftWeapon.priceOfItem == 0 && giftWeapon.coinPriceOfItem == 0)
			{
				isGiftMode = true;

				arrowRight.enabled = false;
			}
		}
		else if(GlobalControl.SALEWEAPON != null)
		{
			if(GlobalControl.debugDisplay) Debug.Log("DEaler Start - Sale Mode");

			isSaleMode = true;

			casesToCreate = new Weapon[1];
			casesToCreate[0] = GlobalControl.SALEWEAPON;

			arrowRight.enabled = false;
		}
		else if(GlobalControl.PACKWEAPONS != null)
		{
			if(GlobalControl.debugDisplay) Debug.Log("DEaler Start - Pack weapons mode");

			isPackMode = true;

			casesToCreate = GlobalControl.PACKWEAPONS;

			// Cleared after use so the next dealer visit does not open in pack mode again.
			GlobalControl.PACKWEAPONS = null;
		}
		else
		{
			if(GlobalControl.debugDisplay) Debug.Log("DEaler Start - Regular Mode");

			CategoriseWeapons(GlobalControl.AVAILABLEWEAPONS);

			casesToCreate = PackHandler.GetLatestPackWeapons();

			// At tutorial step 4 the dealer swipes on its own to a pack weapon after spawning, and
			// SpawnCases skips starting the open timer.
			if(menuInterface.tutorialHandler.tutorialEventIndex == 4)
			{
				Debug.Log(" Special Tutorial weapon selection");

				automaticTutorialSwipe = true;
			}
		}

		activeCaseList = casesToCreate;

		spawnCamera = Object.Instantiate(dealerCamera);
		spawnCamera.name = "DealerSpawnCamera";
		spawnCamera.GetComponent<AudioListener>().enabled = false;

		Transform scTrans = spawnCamera.transform;
		Vector3 scPosition = scTrans.position;
		scPosition.y = 150;
		scTrans.position = scPosition;
		scTrans.parent = transform;

		coinParticle = transform.Find("CameraPivot/PS_Root_Dealer/PS_HUD_purchase").GetComponent<ParticleSystem>();
		cashParticle = transform.Find("CameraPivot/PS_Root_Dealer/PS_HUD_purchase_Notes").GetComponent<ParticleSystem>();

		bottomPanel = menuInterface.transform.Find("DealerUI/DEALER_BottomPanel").GetComponent<UIBistateInteractivePanel>();
		topPanel = menuInterface.transform.Find("DealerUI/DEALER_TopPanel").GetComponent<UIBistateInteractivePanel>();

		dealerAltInfo = menuInterface.transform.Find("DealerUI/DEALER_BottomPanel/DEALER_AlternateUnlockInfo").gameObject.GetComponent<Renderer>();
		dealerAltInfo.enabled = false;

		scrollListWeapons = menuInterface.transform.Find("DealerUI/DEALER_BottomPanel/ScrollList_DealerWeapons").GetComponent(typeof(UIScrollList)) as UIScrollList;
		scrollListCategory = menuInterface.transform.Find("DealerUI/DEALER_BottomPanel/ScrollList_DealerCategory").GetComponent(typeof(UIScrollList)) as UIScrollList;

		// The weapon list width is twice the right GUI space minus a small margin.
		float screenWidth = menuInterface.uiScreenRightGUISpace * 2 - 0.02f;

		scrollListWeapons.viewableArea.x = screenWidth;

		// Items are placed later by RepositionItems rather than as each one is created.
		scrollListWeapons.positionItemsImmediately = false;
		scrollListCategory.positionItemsImmediately = false;

		if(scrollListWeapons.Count>0) scrollListWeapons.ClearList(true);
		if(scrollListCategory.Count>0) scrollListCategory.ClearList(true);

		// Category browsing is offered only in regular mode and outside demo builds.
		if(!GlobalControl.DEMOBUILD && !isSaleMode && !dealerFirstRun && !isGiftMode && !isPackMode && !isTutorialMode)
			InitialiseCategoryList();

		yield return StartCoroutine( SpawnCases(casesToCreate) );

		if(automaticTutorialSwipe)
		{
			Weapon[] latestWeapons = PackHandler.GetLatestPackWeapons();
			// The tutorial target is index 1 of the latest pack list, so that list must hold at
			// least two weapons here.
			StartCoroutine( GoToWeapon(latestWeapons[1]) );
			automaticTutorialSwipe = false;
		}

		if(menuInterface.GetFadedOut())
			menuInterface.FadeIn();

		yield return null;

		// The bottom panel shows when categories exist, stays as it is when only a weapon list
		// exists, and is dismissed when neither exists.
		if(!GlobalControl.DEALERFULLVIEW)
		{
			if(GlobalControl.DEALERSHOWSTATS)
				topPanel.BringIn();
			else
				topPanel.Dismiss();

			if(menuInterface.GetDealerStatState())
				menuInterface.DealerOpenStats();

			if(scrollListCategory.Count > 0)
				bottomPanel.BringIn();
			else
			{
				if(GlobalControl.debugDisplay) Debug.Log("No category scroller created, if no weapons scroller hide bottom panel");
				if(scrollListWeapons.Count <= 0) bottomPanel.Dismiss();
			}
		}
		else
			StartCoroutine(ToggleFullscreen());

		inputManager.LockInput(false);
	}

	/// <summary>
	/// Fills weaponCases, which SpawnCases sized to casesToCreate, with one hidden case per weapon
	/// under caseRoot. It then adds end props to the first and last case, so both arrays must be
	/// the same length.
	/// </summary>
	public void GenerateCases(Weapon[] casesToCreate)
	{
		// Generate WeaponCases
		int a = 0;

		for(a = 0; a < weaponCases.Length; a++)
		{
			weaponCases[a] = CreateCase(casesToCreate[a]);
			weaponCases[a].myNode.parent = caseRoot.transform;
			weaponCases[a].myNode.gameObject.SetActive(false);
		}

		CreateBookends();
	}

	/// <summary>
	/// Samples the latch clip at time zero to pose the case at the start of its latch, then
	/// disables the state so it does not keep blending. The reflection gets the same pose when
	/// reflections are loaded. HandleSideCases uses this so that neighbouring cases appear closed.
	/// </summary>
	public void ResetAnimation(WeaponCase weaponCase)
	{
		AnimationState caseState = weaponCase.myCase.GetComponent<Animation>()["latch"];

		caseState.enabled = true;
		caseState.weight = 1;
		caseState.normalizedTime = 0;
		weaponCase.myCase.GetComponent<Animation>().Sample();
		caseState.enabled = false;

		if(loadReflections)
		{
			caseState = weaponCase.myReflection.GetComponent<Animation>()["latch"];

			caseState.enabled = true;
			caseState.weight = 1;
			caseState.normalizedTime = 0;

			weaponCase.myReflection.GetComponent<Animation>().Sample();
			caseState.enabled = false;
		}
	}

	/// <summary>
	/// Called after PrevCase or NextCase has already changed activeIndex. HandleSideCases runs
	/// first so the new case's neighbours stay visible during the swing. It runs again after
	/// TurnOffInactiveCases, which hides everything but the focused case. Only after the rotation
	/// do the open timer and UI restart.
	/// </summary>
	public IEnumerator RotateToNextCase()
	{
		if(!GlobalControl.DEALERTUTORIALSWIPED)
		{
			if(automaticTutorialSwipe)
				GlobalControl.DEALERTUTORIALSWIPED = true;
		}

		if(!isTransitioning) isTransitioning = true;
		trackTime = false;

		HandleSideCases();

		StartCoroutine( CloseCase(caseInFocus) );

		caseInFocus = weaponCases[activeIndex];
		caseInFocus.myNode.gameObject.SetActive(true);

		yield return StartCoroutine(RotateToActiveCase());

		inputManager.RecacheHitPoint();

		caseInFocus.focusTime = Time.time;
		StartCoroutine(TrackTimer());

		UpdateUI();

		TurnOffInactiveCases();
		HandleSideCases();

		isTransitioning = false;

		if(!GlobalControl.DEALERTUTORIALSWIPED)
			GlobalControl.DEALERTUTORIALSWIPED = true;
	}

	/// <summary>
	/// Places cases on a circle of radius radiusX with the first case at the local origin. Case a
	/// is turned caseSpacing[a-1] degrees, so x = -sin(angle) * r and z = cos(angle) * r - r.
	/// Example: r = 7 at 20 degrees gives x ≈ -2.39 and z ≈ -0.42. myAngle stores the negative
	/// angle, and RotateToActiveCase uses it as the pivot yaw that faces that case.
	/// </summary>
	public void CircleCases(float radiusX)
	{
		GenerateAngleArray();

		float degInRad = 20 * Mathf.Deg2Rad;

		weaponCases[0].myAngle = 0;

		for(int a=1; a<weaponCases.Length; a++)
		{
			weaponCases[a].myAngle = -caseSpacing[a - 1];

			degInRad = caseSpacing[a - 1] * Mathf.Deg2Rad;

			Vector3 nodePosition = weaponCases[a].myNode.localPosition;
			nodePosition.x = -Mathf.Sin(degInRad) * radiusX;
			weaponCases[a].myNode.localPosition = nodePosition;

			nodePosition = weaponCases[a].myNode.localPosition;
			nodePosition.z = Mathf.Cos(degInRad) * radiusX - radiusX;
			weaponCases[a].myNode.localPosition = nodePosition;

			weaponCases[a].myNode.rotation = Quaternion.Euler(0, weaponCases[a].myAngle, 0);
		}
	}

	/// <summary>
	/// Returns a length for each case shape, used by CreateBookends to offset the end props; any
	/// other CaseType gives 0.
	/// </summary>
	public float GetCaseLength(CaseType caseType)
	{
		float caseLength = 0;

		switch(caseType)
		{
			case CaseType.SMG:
				caseLength = 3.268206f;
			break;

			case CaseType.Pistol:
				caseLength = 2.090273f;
			break;

			case CaseType.Rifle:
				caseLength = 4.446139f;
			break;

			case CaseType.Sniper:
				caseLength = 5.624073f;
			break;
		}

		return caseLength;
	}

	/// <summary>
	/// A tap toggles fullscreen only once the focused case has finished opening.
	/// </summary>
	public void HandleTap()
	{
		if(caseInFocus.caseOpen)
		StartCoroutine(ToggleFullscreen());
	}

	public bool GetFullscreenState()
	{
		return isFullscreen;
	}

	public WeaponCase GetCaseInFocus()
	{
		return caseInFocus;
	}

	/// <summary>
	/// When up is true, waits 0.25 s and sets the item's local y to 0.049; otherwise it waits 0.05
	/// s and sets y to 0.39. Local x and z are left unchanged.
	/// </summary>
	public IEnumerator holdAndMove(GameObject item, bool up)
	{
		if(up)
		{
			yield return new WaitForSeconds(.25f);
			Vector3 itemPosition = item.transform.localPosition;
			itemPosition.y = 0.04908818f;
			item.transform.localPosition = itemPosition;
		}
		else
		{
			yield return new WaitForSeconds(.05f);
			Vector3 itemPosition = item.transform.localPosition;
			itemPosition.y = 0.3900741f;
			item.transform.localPosition = itemPosition;
		}
	}

	/// <summary>
	/// Flips isFullscreen and animates camera position, rotation, target depth, target tilt and FOV
	/// together. Input, taps and multi-touch stay locked until the animation ends. i grows by 8
	/// times the frame time, so the move takes about 1/8 of a second, and Lerp clamps any overshoot
	/// of i past 1.
	/// </summary>
	public IEnumerator ToggleFullscreen()
	{
		// Store Initial Camera Position;
		inputManager.LockInputUntilRelease();
		inputManager.LockTap(true);
		inputManager.LockInput(true);
		inputManager.LockMultiTouch(true);

		isFullscreen = !isFullscreen;

		float initFOV = dealerCamera.fieldOfView;
		Vector3 initRot = dealerCameraTransform.localEulerAngles;
		Vector3 initPos = dealerCameraTransform.localPosition;
		GameObject gunName = menuInterface.dealerWeaponNameStrip.gameObject;
		Transform cameraTarget = dealerCameraTransform.parent;
		float initTarget = cameraTarget.localPosition.z;
		float destFOV = GetNewFOV();
		Vector3 destRot;
		Vector3 destPos;
		float destTarget;
		Vector3 destTargetRot;
		Vector3 initTargetRot = cameraTarget.localEulerAngles;

		float i = 0;

		// With stats shown, the camera target also slides 0.4 along z: plus on entering fullscreen
		// and minus on leaving.
		float offset = (GlobalControl.DEALERSHOWSTATS) ? 0.4f : 0;

		if(isFullscreen)
		{
			if(menuInterface.GetDealerStatState()) menuInterface.DealerOpenStats();

			bottomPanel.Dismiss();
			topPanel.Dismiss();

			scrollBackButton.Hide(true);

			destTarget = cameraTarget.localPosition.z + offset;
			destPos = dealerCameraTransform.localPosition + cameraOffset;

			destRot = dealerCameraTransform.localEulerAngles + rotationOffset;

			destTargetRot = cameraTargetReset;
			destTargetRot.x = 14;

			// Euler angles come back in the range 0 to 360, so a tilt of 350 is rewritten as -10.
			// Lerping from -10 to 14 then turns 24 degrees instead of 336 the long way round.
			if(cameraTarget.localEulerAngles.x > 180)
			{
				float correctDeg = cameraTarget.localEulerAngles.x - 360;

				Vector3 targetAngles = cameraTarget.localEulerAngles;
				targetAngles.x = correctDeg;
				cameraTarget.localEulerAngles = targetAngles;
			}
		}
		else
		{
			if(GlobalControl.DEALERSHOWSTATS)
				topPanel.BringIn();
			else
				topPanel.Dismiss();

				// The bottom panel and back button return only in regular browsing mode.
				if(!dealerFirstRun && !isSaleMode && !isGiftMode && !isPackMode && !isTutorialMode)
			{
				bottomPanel.BringIn();
				if(scrollListWeapons.Count > 0) scrollBackButton.Hide(false);
			}

			destTarget = cameraTarget.localPosition.z - offset;
			destPos = cameraReset;
			destRot = dealerCameraTransform.localEulerAngles - rotationOffset;
			destTargetRot = cameraTargetReset;
		}

		while(i < 1.0f)
		{
			i = i + Time.deltaTime * 8;

			dealerCameraTransform.localPosition = Vector3.Lerp(initPos, destPos, i);

			dealerCameraTransform.localEulerAngles = Vector3.Lerp(initRot, destRot, i);

			Vector3 targetPosition = cameraTarget.localPosition;
			targetPosition.z = Mathf.Lerp(initTarget, destTarget, i);
			cameraTarget.localPosition = targetPosition;

			// The same wrap fix is applied to the start angle on every frame.
			if(cameraTarget.localEulerAngles.x > 180)
				initTargetRot.x = cameraTarget.localEulerAngles.x - 360;

			cameraTarget.localEulerAngles = Vector3.Lerp(initTargetRot, destTargetRot, i);

			dealerCamera.fieldOfView = Mathf.Lerp(initFOV, destFOV, i);

			yield return null;
		}

		inputManager.LockMultiTouch(false);
		inputManager.LockTap(false);
		inputManager.LockInput(false);
	}

	/// <summary>
	/// Loads, places and prepares the foam insert that holds a case's weapon model. Collection
	/// weapons load from Resources by foamPath. Other weapons load from a project path when editor
	/// bundles are on, otherwise from the weapon bundle that OpenCase loads first. If no prefab is
	/// found, nothing is created.
	/// </summary>
	public void LoadWeaponMesh(WeaponCase weaponCase)
	{
		QualityHandler.GetInstance().QualityCheck(weaponCase.myWeapon);

		GameObject foamPiece = null;

		bool usingEditorBundles = GlobalControl.GetBundleOverrideSetting();

		if(weaponCase.myWeapon.isCollection)
		{
			foamPiece = Resources.Load(weaponCase.foamPath) as GameObject;
		}
		else
		{
			if(usingEditorBundles)
			{
				foamPiece = Resources.LoadAssetAtPath("Assets/DevResources/StoreScene/Foam/" + weaponCase.myWeapon.packPath +
				"/Case_" + weaponCase.myWeapon.caseType.ToString() + "_Foam_" + weaponCase.myWeapon.shortNameOfItem + ".prefab", typeof(GameObject)) as GameObject;
			}
			else
			{
				foamPiece = GlobalControl.weaponBundle.LoadAsset<GameObject>(weaponCase.foamPath);
			}

			QualityHandler.GetInstance().CheckFoamObject(foamPiece);
		}

		if(foamPiece)
		{
			weaponCase.myFoam = Object.Instantiate(foamPiece);
			Transform fpTransform = weaponCase.myFoam.transform;
			fpTransform.parent = weaponCase.myNode;
			fpTransform.localScale = Vector3.one;
			fpTransform.localPosition = Vector3.zero;
			fpTransform.localEulerAngles = new Vector3(270, 0, 0);

			AdditionalMaterialInfo addInfo = weaponCase.myWeapon.materialInfo;

			// Materials named in the weapon's material info get their shaders reassigned by name
			// from the bundle; editor bundle mode skips this step.
			if(addInfo != null && !usingEditorBundles)
			{
				for(int a=0; a < addInfo.materialName.Length; a++)
				{
					Material tempMat = GlobalControl.weaponBundle.LoadAsset<Material>(addInfo.materialName[a]);

					if(tempMat)
					{
						tempMat.shader = Shader.Find(addInfo.materialShader[a]);

						Debug.Log(" Updating Shader for " + weaponCase.myWeapon.nameOfItem + " with Material " + addInfo.materialName[a] + " and the shader us now " +  addInfo.materialShader[a]);
					}
				}
			}

			Matrix4x4 insertRot = default(Matrix4x4);

			// Keeps the reflection cubemap aligned with the dealer's yaw: the y angle is 347 minus
			// the pivot's y, with a fixed 45 degree x tilt unless the test cube supplies the
			// angles.
			if(useDealerCubemapRotation)
			{
				Quaternion repQuat;

				if(cube)
				{
					cube.transform.eulerAngles = new Vector3(cameraPivot.localEulerAngles.x, 347 - cameraPivot.localEulerAngles.y, cameraPivot.localEulerAngles.z);

					repQuat = Quaternion.Euler(cube.transform.localEulerAngles);
				}
				else
				{
					repQuat = Quaternion.Euler(45, 347 - cameraPivot.localEulerAngles.y, 0);
				}

				insertRot.SetTRS(Vector3.zero, repQuat, new Vector3(1,1,1));
			}

			// Only direct children of the foam are visited; children named MeshLoader_ are handed
			// to GlobalControl to load their mesh.
			foreach(Transform T in fpTransform)
			{
				if(T.name.Contains("MeshLoader_"))
				{
					GlobalControl.SELFREFERENCE.LoadMeshLoader(T);
				}

				if(useDealerCubemapRotation && T.GetComponent<Renderer>() && T.GetComponent<Renderer>().sharedMaterial)
					T.GetComponent<Renderer>().sharedMaterial.SetMatrix("_Rotation", insertRot);
			}

			casesCreated ++;

			QualityHandler.GetInstance().UpdateSpecificCubemap(fpTransform.gameObject);

			// Low memory devices clean up after every foam; other devices clean up after every
			// fourth.
			if(GlobalControl.LOWMEMORYDEVICE || casesCreated >= howManyBeforeCleanup)
			{
				casesCreated = 0;
				Resources.UnloadUnusedAssets();
				System.GC.Collect();
			}
		}
	}

	/// <summary>
	/// Opens a case only when it is closed, in focus and no rotation is running; any other call
	/// closes it instead. The order is: load the bundle for non-collection weapons, show or build
	/// the foam, play latch and wait, then play open on the case and its reflection and wait, then
	/// mark the case open.
	/// </summary>
	public IEnumerator OpenCase(WeaponCase weaponCase)
	{
		if(!weaponCase.caseOpen && (caseInFocus == weaponCase) && !isTransitioning)
		{
			caseIsAnimating = true;

			weaponCase.focusTime = -1;
			trackTime = false;

			if(!weaponCase.myWeapon.isCollection)
				yield return StartCoroutine(GlobalControl.SELFREFERENCE.LoadStoreWeaponBundle(weaponCase.myWeapon));

			if(weaponCase.myFoam)
				weaponCase.myFoam.SetActive(true);
			else
				LoadWeaponMesh(weaponCase);

			weaponCase.myCase.GetComponent<Animation>().Rewind("latch");
			weaponCase.myCase.GetComponent<Animation>().Play("latch");

			while(weaponCase.myCase.GetComponent<Animation>().isPlaying)
				yield return null;

			yield return null;

			AudioHandler.PlayUISound(AudioHandler.aUIOpenCase);

			weaponCase.myCase.GetComponent<Animation>().Rewind("open");
			weaponCase.myCase.GetComponent<Animation>().Play("open");

			if(loadReflections)
				weaponCase.myReflection.GetComponent<Animation>().Play("open");

			while(weaponCase.myCase.GetComponent<Animation>().isPlaying)
				yield return null;

			weaponCase.caseOpen = true;

			// If focus moved on while the animation played, the case is closed again straight
			// away.
			if(caseInFocus != weaponCase)
				StartCoroutine(CloseCase(weaponCase));

			caseIsAnimating = false;
		}
		else
		{
			StartCoroutine(CloseCase(weaponCase));
		}
	}

	/// <summary>
	/// Plays close on an open case and its reflection, marking it closed at once. After the
	/// animation, its foam is destroyed unless the case has become the focus again. A case that is
	/// already closed is left alone.
	/// </summary>
	public IEnumerator CloseCase(WeaponCase weaponCase)
	{
		if(weaponCase.caseOpen == true)
		{
			caseIsAnimating = true;

			weaponCase.caseOpen = false;

			AudioHandler.PlayUISound(AudioHandler.aUICloseCase);

			weaponCase.myCase.GetComponent<Animation>().Play("close");

			if(loadReflections)
				weaponCase.myReflection.GetComponent<Animation>().Play("close");

			while(weaponCase.myCase.GetComponent<Animation>().isPlaying)
				yield return null;

			if(weaponCase.myFoam && weaponCase != caseInFocus)
				Destroy(weaponCase.myFoam);

			caseIsAnimating = false;
		}
	}

	/// <summary>
	/// Maps a CaseType to one of the four hidden templates made in Awake; any other value returns
	/// null.
	/// </summary>
	public GameObject GetCaseToLoad(CaseType myCaseType)
	{
		GameObject MyCase = null;

		switch(myCaseType)
		{
			case CaseType.Sniper:
				MyCase = caseSniper;
			break;

			case CaseType.Pistol:
				MyCase = casePistol;
			break;

			case CaseType.Rifle:
				MyCase = caseRifle;
			break;

			case CaseType.SMG:
				MyCase = caseSMG;
			break;
		}

		return MyCase;
	}

	/// <summary>
	/// Maps a pack path to its logo material. 00_Free, 01_PreAllied and any unknown path use the
	/// default logo, and 03_Swat and 04_Swat share one. A warning is logged when the chosen
	/// material failed to load.
	/// </summary>
	public Material GetLogoMaterial(string packPath)
	{
		Material tempMat = null;

		switch(packPath)
		{
			case "00_Free":
			case "01_PreAllied":
				tempMat = defaultLogo;
			break;

			case "02_Allied":
				 tempMat = alliedLogo;
			break;

			case "03_Swat":
			case "04_Swat":
				 tempMat = swatLogo;
			break;

			case "06_Axis":
				tempMat = axisLogo;
			break;

			case "08_Spetsnaz":
				 tempMat = spetsnazLogo;
			break;

			default:
				tempMat = defaultLogo;
			break;
		}

		if(!tempMat)
			Debug.LogWarning("No Proper Logo Material Specified");

		return (tempMat) ? tempMat : null;
	}

	/// <summary>
	/// Builds one weapon's scene objects under a new CaseRoot_ node: a clone of the case template,
	/// an optional pack badge, an optional mirrored reflection and a prop. The foam is not loaded
	/// here; LoadWeaponMesh does that when the case first opens.
	/// </summary>
	public WeaponCase CreateCase(Weapon caseWeapon)
	{
		WeaponCase weaponCase = new WeaponCase();
		weaponCase.myWeapon = caseWeapon;
		weaponCase.myName = caseWeapon.nameOfItem;

		string tempName = caseWeapon.shortNameOfItem;

		// Alternate weapons take their description from their source weapon.
		if(caseWeapon.isAlternate)
		{
			tempName = caseWeapon.sourceWeapon.shortNameOfItem;
		}

		weaponCase.myDesc = weaponInfo.GetWeaponDesc( tempName );

		weaponCase.myNode = new GameObject("CaseRoot_" + caseWeapon.shortNameOfItem).transform;
		weaponCase.caseType = caseWeapon.caseType;

		string rootName = "Case_" + weaponCase.caseType;

		weaponCase.myCase = Object.Instantiate( GetCaseToLoad( caseWeapon.caseType ) );
		InitCaseAnimation( weaponCase.myCase.GetComponent<Animation>());
		weaponCase.myCase.SetActive(true);

		// Collection foam lives in Resources under its pack folder; other foam is an asset name
		// looked up in the weapon bundle.
		if(weaponCase.myWeapon.isCollection)
			weaponCase.foamPath = "StoreScene/Foam/" + caseWeapon.packPath + "/" + rootName + "_Foam_" + caseWeapon.shortNameOfItem;
		else
			weaponCase.foamPath =  rootName + "_Foam_" + caseWeapon.shortNameOfItem;

		Transform packLogo = null;

		packLogo = weaponCase.myCase.transform.Find("Z_" + rootName +"_Foam_PackLogo");

		// Collections get no badge. The badge shows the pack logo and writes the weapon name into
		// each child SpriteText.
		if(packLogo != null && !caseWeapon.isCollection)
		{
			GameObject _packLogo = Object.Instantiate(badge);

			_packLogo.transform.parent = packLogo;

			_packLogo.transform.localPosition = Vector3.zero;
			_packLogo.transform.localEulerAngles = Vector3.zero;

			_packLogo.GetComponent<Renderer>().material = GetLogoMaterial(caseWeapon.packPath);

			foreach(Transform badgeText in _packLogo.transform)
			{
				SpriteText test = badgeText.gameObject.GetComponent<SpriteText>();

				if(test) test.Text = caseWeapon.nameOfItem;

				test.gameObject.layer = 0;
			}
		}

		if(loadReflections)
		{
			weaponCase.myReflection = Object.Instantiate( GetCaseToLoad( caseWeapon.caseType ) );
			InitCaseAnimation( weaponCase.myReflection.GetComponent<Animation>());

			Transform reTrans = weaponCase.myReflection.transform;
			// The rotation of 90, 180, 0 flips the copy, and dropping it to y = 0 places it so it
			// mirrors the case.
			reTrans.rotation = Quaternion.Euler(new Vector3(90, 180, 0));
			Vector3 rePosition = reTrans.position;
			rePosition.y = 0;
			reTrans.position = rePosition;
			reTrans.parent = weaponCase.myNode;
			weaponCase.myReflection.SetActive(true);
		}

		// Prop variant 01 is used when activeIndex is even and 02 when it is odd. activeIndex does
		// not change while GenerateCases runs, so every case in one build gets the same variant.
		int num = 2;

		if(activeIndex%2 == 0)
			num = 1;

		rootName = rootName.Replace("Case_", string.Empty);

		string prop = "StoreScene/Props/Store_Scene_Prop_" + rootName + "_0" + num;

		if(GlobalControl.LOWMEMORYDEVICE || !loadReflections)
			prop += "_LQ";

		weaponCase.myProps = (GameObject)Object.Instantiate(Resources.Load(prop));
		weaponCase.myProps.transform.parent = weaponCase.myNode;

		weaponCase.myCase.transform.parent = weaponCase.myNode;
		weaponCase.focusTime = Time.time;

		return weaponCase;
	}

	/// <summary>
	/// Hands the active weapon back to GlobalControl, detaches the purchase delegate and destroys
	/// the dealer object along with all its cases.
	/// </summary>
	public void ExitDealer()
	{
		// cleanup memory

		GlobalControl.ACTIVEWEAPON = activeWeapon;

		menuInterface.DealerUpdatePurchaceDelegate(false);

		Destroy( gameObject );
	}

	/// <summary>
	/// Refreshes the purchase panel, stats, name, info and list highlight for caseInFocus. It is
	/// called after every move and purchase.
	/// </summary>
	public void UpdateUI()
	{
		// Owned weapons set the equip button state, passing true as the second argument when the
		// weapon is already equipped, and hide the alternate unlock note; unowned alternates show
		// that note.
		if(caseInFocus.myWeapon.itemPurchased == true)
		{
			if(activeWeapon == caseInFocus.myWeapon)
				menuInterface.DealerUpdatePurchEquipButton(false, true);
			else
				menuInterface.DealerUpdatePurchEquipButton(false, false);

			dealerAltInfo.GetComponent<Renderer>().enabled = false;
		}
		else
			dealerAltInfo.GetComponent<Renderer>().enabled = (caseInFocus.myWeapon.isAlternate) ;

		StoreItem storeItem = caseInFocus.myWeapon as StoreItem;

		menuInterface.HandleDealerNew(GlobalControl.ArrayContains(GlobalControl.NEWPACKWEAPONS, storeItem.productID));

		int tempPrice = caseInFocus.myWeapon.priceOfItem;

		int tempCoinPrice = caseInFocus.myWeapon.coinPriceOfItem;

		string tempDesc = caseInFocus.myWeapon.descriptionOfItem;

		// Sale mode halves both prices and truncates, so 1999 becomes 999.
		if(isSaleMode)
		{
			tempPrice = (int)(tempPrice * 0.5f);
			tempCoinPrice = (int)(tempCoinPrice * 0.5f);
		}

		// With a category list present, the category button is highlighted only under Category
		// sorting and only for non-collection weapons. Otherwise an existing weapon list
		// highlights the weapon's button.
		if(scrollListCategory.Count > 0)
		{
			switch(currentSorting)
			{
				case SortingType.Category:
					if(!caseInFocus.myWeapon.isCollection)
						SetActiveCategoryButton();
				break;
			}
		}
		else if(scrollListWeapons.Count > 0)
			SetActiveWeaponButton();

		menuInterface.DealerUpdatePurchaseData( caseInFocus.myWeapon );

		menuInterface.DealerUpdatePurchasePrice( tempPrice, tempCoinPrice, tempDesc );

		statsManager.UpdateStatsDisplay(caseInFocus.myWeapon);

		menuInterface.DealerUpdatePopupName(caseInFocus.myWeapon.nameOfItem);

		menuInterface.DealerUpdateInfo( caseInFocus );
	}

	/// <summary>
	/// Finds the list button whose name matches the focused weapon's icon clone, clears the old
	/// highlight and scrolls to the new one. That button must exist under Mover.
	/// </summary>
	public void SetActiveWeaponButton()
	{
		string newItemName = "Dealer_GunIcon-" + caseInFocus.myWeapon.shortNameOfItem + "(Clone)";

		Transform newItemPath = scrollListWeapons.gameObject.transform.Find("Mover/" + newItemName);

		SetWeaponOverlay(selectedItem, false);

		selectedItem = newItemPath.GetComponent(typeof(UIListItem)) as UIListItem;

		ScrollToActiveWeapon();
	}

	/// <summary>
	/// Near the end of the list it scrolls to the item at Count - 3 instead. With 10 items, indexes
	/// 7 to 9 all scroll to item 7. ItemChosen then highlights the item and calls GoToWeapon, which
	/// does nothing if that weapon is already in focus.
	/// </summary>
	public void ScrollToActiveWeapon()
	{
		if(selectedItem)
		{
			if(selectedItem.Index > scrollListWeapons.Count - 4)
			{
				scrollListWeapons.ScrollToItem(scrollListWeapons.GetItem(scrollListWeapons.Count - 3), 0.25f);
			}
			else
			{
				scrollListWeapons.ScrollToItem(selectedItem, 0.25f);
			}

			ItemChosen(selectedItem);
		}
	}

	public void ScrollToWeapon()
	{

	}

	/// <summary>
	/// Resets every pack button to its default overlay, then selects the one for
	/// activeScrollCategory. The ComingSoon button is optional, and unlisted types fall back to the
	/// Standard button.
	/// </summary>
	public void SetActivePackButton()
	{
		Transform newItemPath ;

		catStandard.Find("Overlay_Default").gameObject.SetActive(true);
		catAllied.Find("Overlay_Default").gameObject.SetActive(true);
		catAxis.Find("Overlay_Default").gameObject.SetActive(true);
		catSpetsnaz.Find("Overlay_Default").gameObject.SetActive(true);
		catSwat.Find("Overlay_Default").gameObject.SetActive(true);

		if(catComingSoon != null)
			catComingSoon.Find("Overlay_Default").gameObject.SetActive(true);

		catStandard.Find("Overlay_Selected").gameObject.SetActive(false);
		catAllied.Find("Overlay_Selected").gameObject.SetActive(false);
		catAxis.Find("Overlay_Selected").gameObject.SetActive(false);
		catSpetsnaz.Find("Overlay_Selected").gameObject.SetActive(false);
		catSwat.Find("Overlay_Selected").gameObject.SetActive(false);

		if(catComingSoon != null)
			catComingSoon.Find("Overlay_Selected").gameObject.SetActive(false);

		switch(activeScrollCategory)
		{
			case WeaponType.Standard:
				newItemPath = catStandard;
			break;

			case WeaponType.Allied:
				newItemPath = catAllied;
			break;

			case WeaponType.Axis:
				newItemPath = catAxis;
			break;

			case WeaponType.Spetsnaz:
				newItemPath = catSpetsnaz;
			break;

			case WeaponType.Swat:
				newItemPath = catSwat;
			break;

			case WeaponType.ComingSoon:
				newItemPath = catComingSoon;
			break;

			default:
				newItemPath = catStandard;
			break;
		}

		newItemPath.Find("Overlay_Default").gameObject.SetActive(false);
		newItemPath.Find("Overlay_Selected").gameObject.SetActive(true);
	}

	/// <summary>
	/// Same as SetActivePackButton, but chosen by the focused weapon's type. SMG and PDW share a
	/// button, as do Battle, Heavy and Assault, and Rifle maps to catSni; other types select
	/// catStandard.
	/// </summary>
	public void SetActiveCategoryButton()
	{
		Transform newItemPath;

		catSMG.Find("Overlay_Default").gameObject.SetActive(true);
		catPis.Find("Overlay_Default").gameObject.SetActive(true);
		catSho.Find("Overlay_Default").gameObject.SetActive(true);
		catAss.Find("Overlay_Default").gameObject.SetActive(true);
		catSni.Find("Overlay_Default").gameObject.SetActive(true);

		catSMG.Find("Overlay_Selected").gameObject.SetActive(false);
		catPis.Find("Overlay_Selected").gameObject.SetActive(false);
		catSho.Find("Overlay_Selected").gameObject.SetActive(false);
		catAss.Find("Overlay_Selected").gameObject.SetActive(false);
		catSni.Find("Overlay_Selected").gameObject.SetActive(false);

		switch(caseInFocus.myWeapon.weaponType)
		{
			case WeaponType.SMG:
			case WeaponType.PDW:
				newItemPath = catSMG;
			break;

			case WeaponType.Pistol:
				newItemPath = catPis;
			break;

			case WeaponType.Shotgun:
				newItemPath = catSho;
			break;

			case WeaponType.Battle:
			case WeaponType.Heavy:
			case WeaponType.Assault:
				newItemPath = catAss;
			break;

			case WeaponType.Rifle:
				newItemPath = catSni;
			break;

			default:
				newItemPath = catStandard;
			break;
		}

		newItemPath.Find("Overlay_Default").gameObject.SetActive(false);
		newItemPath.Find("Overlay_Selected").gameObject.SetActive(true);
	}

	/// <summary>
	/// Ignored while input is locked or at the first case; otherwise it steps activeIndex down and
	/// rotates.
	/// </summary>
	public void PrevCase()
	{
		if(!inputManager.GetInputLocked())
		{
			if( activeIndex - 1 > -1 )
			{
				activeIndex--;
				StartCoroutine(RotateToNextCase());
			}
		}
	}

	public void NextCase()
	{
		if(!inputManager.GetInputLocked())
		{
			if( activeIndex + 1 < weaponCases.Length )
			{
				activeIndex++;
				StartCoroutine(RotateToNextCase());
			}
		}
	}

	/// <summary>
	/// Checks every frame and starts OpenCase once the focused case has been in focus for 0.3
	/// seconds and is still closed. It stops after starting one open, or when trackTime is cleared
	/// elsewhere.
	/// </summary>
	public IEnumerator TrackTimer()
	{
		trackTime = true;

		while(trackTime)
		{
			if( !caseInFocus.caseOpen && ( caseInFocus.focusTime + .3f < Time.time) )
			{
				trackTime = false;
				StartCoroutine( OpenCase(caseInFocus) );
			}

			yield return null;
		}
	}

	public void Update()
	{
		if(useCubemapTesting)
		{
			if(!cube)
			{
				cube = (GameObject)Object.Instantiate(Resources.Load("Cubemaps/Cube"));
				cube.transform.parent = transform;
			}

			if(caseInFocus != null && caseInFocus.myFoam)
			{
				Quaternion repQuat = Quaternion.Euler(cube.transform.localEulerAngles);

				Matrix4x4 insertRot = default(Matrix4x4);

				insertRot.SetTRS(Vector3.zero, repQuat, new Vector3(1,1,1));


				foreach(Transform T in caseInFocus.myFoam.transform)
				{
					if(T.GetComponent<Renderer>() != null)
					{
						Debug.Log(" Updating the texture on the " + T.name);
						if(T.GetComponent<Renderer>().sharedMaterial)
							T.GetComponent<Renderer>().sharedMaterial.SetMatrix("_Rotation", insertRot);
					}
				}
			}
		}
	}

	/// <summary>
	/// Picks the field of view by case shape: pistol 25, SMG 30, rifle 35, sniper 45. Widescreen
	/// takes off 5 but not below 22.5, so a widescreen pistol gets 22.5 and a sniper 40.
	/// </summary>
	public float GetNewFOV()
	{
		float destFOV = 0;

		switch(caseInFocus.caseType)
		{
			case CaseType.SMG:
				destFOV = 30;
			break;

			case CaseType.Pistol:
				destFOV = 25;
			break;

			case CaseType.Rifle:
				destFOV = 35;
			break;

			case CaseType.Sniper:
				destFOV = 45;
			break;
		}

		if(isWideScreen)
			destFOV = Mathf.Clamp(destFOV - 5, 22.5f, destFOV);

		return destFOV;
	}

	public void EquipSelectedWeapon()
	{
		StartCoroutine( EquipSelectedWeapon(true) );
	}

	/// <summary>
	/// A collection case is first replaced by a random weapon from its pack. If that weapon differs
	/// from the active one, it is equipped, input is locked, and one frame later the tab bar back
	/// button is shown and triggered.
	/// </summary>
	public IEnumerator EquipSelectedWeapon(bool updateUI)
	{
		if(caseInFocus.myWeapon.isCollection)
			caseInFocus.myWeapon = GetRandomPackWeapon((caseInFocus.myWeapon as WeaponCollection));

		if(caseInFocus.myWeapon != null && activeWeapon != caseInFocus.myWeapon)
		{
			globalControl.EquipWeapon(caseInFocus.myWeapon);
			activeWeapon = caseInFocus.myWeapon;

			if(updateUI)UpdateUI();

			inputManager.LockInput(true);

			yield return null;

			menuInterface.TabBarShowBack();

			menuInterface.TabBarBack();
		}

	}

	/// <summary>
	/// Seeds Unity's random generator from the current time in milliseconds and returns a random
	/// weapon of the pack's type. A null pack returns the first available weapon.
	/// </summary>
	public Weapon GetRandomPackWeapon(WeaponCollection pack)
	{
		Random.seed = (int)Mathf.Ceil(Time.time * 1000);

		return (pack != null)? PackHandler.GetPackWeapons(pack.weaponType)[ Random.Range(0,PackHandler.GetPackWeapons(pack.weaponType).Length) ] : GlobalControl.AVAILABLEWEAPONS[0];
	}

	/// <summary>
	/// In sale mode the purchase goes through the sale variant of the currency.
	/// </summary>
	public void BuyWeaponWithCash(IUIObject obj)
	{
		BeginPurchase(obj, isSaleMode ? CurrencyType.SALE_PrizeMoney : CurrencyType.PrizeMoney);
	}

	public void BuyWeaponWithCoins(IUIObject obj)
	{
		BeginPurchase(obj, isSaleMode ? CurrencyType.SALE_Coins : CurrencyType.Coins);
	}

	/// <summary>
	/// Stores the currency for PurchaseClose's effects, locks purchases and starts the transaction
	/// for the focused weapon in GlobalControl.
	/// </summary>
	public void BeginPurchase(IUIObject obj, CurrencyType currencyType)
	{
		if(GlobalControl.debugDisplay) Debug.Log("BeginPurchase Called");
		activeCurrencyType = currencyType;
		SetPurchaseLock(true);
		StartCoroutine(globalControl.PurchaseTransactionItem(globalControl.GetTransactionItem(caseInFocus.myWeapon)));
	}

	public void SetPurchaseLock(bool lockStatus)
	{
		inputManager.SetPurchaseLock(lockStatus);
	}

	/// <summary>
	/// Unlocks purchases, then one frame later checks whether the weapon is now owned. If so, it
	/// clears the sale weapon, throws coins for coin purchases and plays the unlock sound. On first
	/// run or in demo builds it also equips the weapon, throws currency again and starts the
	/// tutorial dialogue.
	/// </summary>
	public IEnumerator PurchaseClose()
	{
		Debug.Log("Purchase Closed Called");

		inputManager.SetPurchaseLock(false);

		AudioHandler.PlayUISound(AudioHandler.aUIButton);

		yield return null;

		Debug.Log(" CasinFocus is Purchased " + caseInFocus.myWeapon.itemPurchased);

		if(caseInFocus.myWeapon.itemPurchased)
		{
			if(GlobalControl.SALEWEAPON != null) GlobalControl.SALEWEAPON = null;

			if(activeCurrencyType == CurrencyType.Coins || activeCurrencyType == CurrencyType.SALE_Coins)
				LaunchParticles(activeCurrencyType);

			PlayWeaponUnlockSound();

			if(dealerFirstRun || GlobalControl.DEMOBUILD)
			{
				EquipSelectedWeapon();

				LaunchParticles(activeCurrencyType);
				menuInterface.TutorialStartFromDialogue();
			}
		}

		UpdateUI();
	}

	/// <summary>
	/// Plays the same coin burst and unlock sound as a coin purchase and clears any sale weapon.
	/// </summary>
	public void DealerTimeGateClosed()
	{
		LaunchParticles(CurrencyType.Coins);
		PlayWeaponUnlockSound();

		if(GlobalControl.SALEWEAPON != null) GlobalControl.SALEWEAPON = null;
	}

	/// <summary>
	/// Runs once per case; the isTimeGated flag stops repeated cash bursts.
	/// </summary>
	public void ItemBecameTimeGated()
	{
		if(!caseInFocus.isTimeGated)
		{
			caseInFocus.isTimeGated = true;
			LaunchParticles(CurrencyType.PrizeMoney);
		}
	}

	/// <summary>
	/// Cash currencies spawn the cash stack prefab at the cash node. Any other currency spawns a
	/// coin drop at the coin node, turned 180 degrees. Integer Random.Range excludes its upper
	/// bound, so with three drops index 0 or 1 is picked.
	/// </summary>
	public void LaunchParticles(CurrencyType currencyToLaunch)
	{
		DealerCashHandler currencyNotes;
		GameObject thrownCurrency;

		if(currencyToLaunch == CurrencyType.PrizeMoney || currencyToLaunch == CurrencyType.SALE_PrizeMoney)
		{
			thrownCurrency = Object.Instantiate(cashStacks, cashNode.position, cashNode.rotation);
			currencyNotes = thrownCurrency.transform.Find("CashStacks").GetComponent<DealerCashHandler>();
		}
		else
		{
			thrownCurrency = Object.Instantiate(coinDrops[ Random.Range(0, coinDrops.Length-1) ], coinNode.position, Quaternion.identity);
			currencyNotes = thrownCurrency.transform.Find("CoinDrop").GetComponent<DealerCashHandler>();
			thrownCurrency.transform.localEulerAngles = new Vector3(0,180,0);
		}

		currencyNotes.ThrowCash();
	}

	public void PlayWeaponUnlockSound()
	{
		AudioHandler.LoadAnnounce(Announcement.WeaponUnlocked);
	}

	/// <summary>
	/// Adds up the spacing between each case and the next into caseSpacing; the last entry adds the
	/// gap for the last case's type paired with itself. Example: if the types cast to 0, 1 and 2 in
	/// order, caseSpacing becomes 25, 61, then 101. CircleCases reads only the first Length - 1
	/// entries.
	/// </summary>
	public int[] GenerateAngleArray()
	{
		caseSpacing = new int[weaponCases.Length];

		int currentSpacing = 0;

		int a;

		for(a=0; a<weaponCases.Length - 1; a++)
		{
			caseSpacing[a] = currentSpacing + spacings[(int)weaponCases[a].caseType, (int)weaponCases[a+1].caseType];

			currentSpacing = caseSpacing[a];
		}

		caseSpacing[a] = currentSpacing + spacings[(int)weaponCases[weaponCases.Length-1].caseType, (int)weaponCases[weaponCases.Length-1].caseType];

		return null;
	}

	/// <summary>
	/// Fills spacings row by row. The gaps grow along each row and down each column, from 20
	/// degrees at [0,0] to 51 at [3,3].
	/// </summary>
	public void InitArray()
	{
		spacings = new int[4, 4];
		int[] anArray = new int[4];

		for(int a=0; a<4; a++)
		{
			switch(a)
			{
				case 0:
					anArray = new int[] {20, 25, 30, 35};
				break;
				case 1:
					anArray = new int[] {26, 31, 36, 40};
				break;
				case 2:
					anArray = new int[] {32, 36, 40, 46};
				break;
				case 3:
					anArray = new int[] {37, 42, 45, 51};
				break;
			}

			spacings[a,0] = anArray[0];

			for(int b=1; b<4; b++)
				spacings[a,b] = anArray[b];
		}
	}

	/// <summary>
	/// Adds the left end prop to the first case and the right one to the last, offset by half the
	/// difference from the pistol length. Example for a rifle: (4.446139 - 2.090273) / 2 ≈ 1.178,
	/// placed at +1.178 for the left end and -1.178 for the right. Pistols use 0. With one case,
	/// both props attach to the same node.
	/// </summary>
	public void CreateBookends()
	{
		float distance = 0;

		if(weaponCases[0].caseType != CaseType.Pistol)
			distance = (GetCaseLength(weaponCases[0].caseType) * 0.5f) - (GetCaseLength(CaseType.Pistol) * 0.5f);
		else
			distance = 0;

		float distanceB = 0;

		if(weaponCases[(weaponCases.Length -1)].caseType != CaseType.Pistol)
			distanceB = (GetCaseLength(weaponCases[(weaponCases.Length -1)].caseType) * 0.5f) - (GetCaseLength(CaseType.Pistol) * 0.5f);
		else
			distanceB = 0;

		GameObject scrap = null;

		string propToLoad = "StoreScene/Props/Store_Scene_Prop_End_Left";

		if(GlobalControl.LOWMEMORYDEVICE || !loadReflections)
			propToLoad += "_LQ";

		scrap = (GameObject)Object.Instantiate(Resources.Load(propToLoad));
		scrap.transform.parent = weaponCases[0].myNode;
		Vector3 scrapPosition = scrap.transform.localPosition;
		scrapPosition.x = distance;
		scrap.transform.localPosition = scrapPosition;

		propToLoad  = "StoreScene/Props/Store_Scene_Prop_End_Right";

		if(GlobalControl.LOWMEMORYDEVICE || !loadReflections)
			propToLoad += "_LQ";

		scrap = (GameObject)Object.Instantiate(Resources.Load(propToLoad));
		scrap.transform.parent = weaponCases[(weaponCases.Length -1)].myNode;
		scrapPosition = scrap.transform.localPosition;
		scrapPosition.x = -distanceB;
		scrap.transform.localPosition = scrapPosition;
	}

	/// <summary>
	/// Moves focus to the case whose weapon is weaponToFind, matched by reference. It does nothing
	/// during a rotation or when that case already has focus. For jumps of up to 7 cases it
	/// activates every case in between and rotates smoothly; longer jumps show only the target and
	/// snap the pivot to its angle.
	/// </summary>
	public IEnumerator GoToWeapon(Weapon weaponToFind)
	{
		int a;

		for(a=0; a<weaponCases.Length; a++)
			if(weaponCases[a].myWeapon == weaponToFind)
				break;

		if(!isTransitioning)
		{
			if(a != activeIndex)
			{
				// The old case starts closing before the others are hidden.
				StartCoroutine( CloseCase(caseInFocus) );

				TurnOffInactiveCases();

				ResetAnimation(weaponCases[a]);

				bool incrementalRotate = false;

				if(Mathf.Abs(activeIndex - a) > 7)
				{
					incrementalRotate = false;
					weaponCases[a].myNode.gameObject.SetActive(true);
				}
				else
				{
					incrementalRotate = true;

					int where = 0;

					if( a > activeIndex)
					{
						where = activeIndex;

						// Example: moving from index 2 to 5 activates cases 2, 3, 4 and 5, so the
						// sweep passes over visible cases.
						for(; where <= a; where ++)
							weaponCases[where].myNode.gameObject.SetActive(true);
					}
					else
					{
						where = activeIndex;
						for(; where >= a; where --)
							weaponCases[where].myNode.gameObject.SetActive(true);
					}

					HandleSideCases();
				}

				activeIndex = a;

				caseInFocus = weaponCases[activeIndex];

				HandleSideCases();

				if(incrementalRotate)
				{
					yield return StartCoroutine(RotateToActiveCase());
				}
				else
				{
					cameraPivot.rotation = Quaternion.Euler( new Vector3(0,weaponCases[a].myAngle,0));
				}

				TurnOffInactiveCases();
				HandleSideCases();

				inputManager.RecacheHitPoint();

				StartCoroutine(TrackTimer());

				caseInFocus.focusTime = Time.time;

				// when rotation is finished [ UDPATE UI ]
				UpdateUI();
			}
		}
	}

	/// <summary>
	/// Shows the cases on either side of the focus in their latched pose. The right arrow is hidden
	/// at the last case and the left arrow at the first.
	/// </summary>
	public void HandleSideCases()
	{
		arrowRight.enabled = true;
		arrowLeft.enabled = true;

		if( activeIndex + 1 < weaponCases.Length )
		{
			weaponCases[activeIndex + 1].myNode.gameObject.SetActive(true);
			ResetAnimation(weaponCases[activeIndex + 1]);
		}
		else
			arrowRight.enabled = false;

		if( activeIndex - 1 > -1 )
		{
			weaponCases[activeIndex - 1].myNode.gameObject.SetActive(true);
			ResetAnimation(weaponCases[activeIndex - 1]);
		}
		else
			arrowLeft.enabled = false;
	}

	/// <summary>
	/// Hides every case except the focused one; callers follow it with HandleSideCases to bring the
	/// neighbours back.
	/// </summary>
	public void TurnOffInactiveCases()
	{
		for(int a=0; a<weaponCases.Length; a++)
			if(a != activeIndex)
				weaponCases[a].myNode.gameObject.SetActive(false);
	}

	/// <summary>
	/// Turns the pivot toward the focused case's angle with input locked, for at most 30 frames.
	/// Each frame slerps from the current rotation by a factor that grows with frame time. FOV, and
	/// in fullscreen the target tilt, use three times that factor. The loop ends early once the
	/// rotation equals the destination, setting the exact FOV.
	/// </summary>
	public IEnumerator RotateToActiveCase()
	{
		inputManager.LockInput(true);

		Quaternion destRot;
		Vector3 destTargetRot;

		destRot = Quaternion.Euler( new Vector3(0, weaponCases[activeIndex].myAngle, 0) );
		destTargetRot = cameraTargetReset;
		destTargetRot.x = 14;

		Vector3 initTargetRot = cameraTarget.localEulerAngles;

		if(cameraTarget.localEulerAngles.x > 180)
			initTargetRot.x = cameraTarget.localEulerAngles.x - 360;

		float i = 0.0f;

		float destFOV = GetNewFOV();

		for(int j = 0; j < 30; j += 1)
		{
			i = i + Time.deltaTime * 1;

			cameraPivot.rotation = Quaternion.Slerp(cameraPivot.rotation, destRot, i);

			dealerCamera.fieldOfView = Mathf.Lerp(dealerCamera.fieldOfView, destFOV, i * 3);

			if(isFullscreen)
			{
				if(cameraTarget.localEulerAngles.x > 180)
				{
					float correctDeg = cameraTarget.localEulerAngles.x - 360;

					Vector3 targetAngles = cameraTarget.localEulerAngles;
					targetAngles.x = correctDeg;
					cameraTarget.localEulerAngles = targetAngles;
				}

				cameraTarget.localEulerAngles = Vector3.Lerp(initTargetRot, destTargetRot, i * 3);
			}

			if(cameraPivot.rotation == destRot)
			{
				dealerCamera.fieldOfView = destFOV;
				break;
			}

			yield return null;
		}

		inputManager.LockInput(false);
	}

	/// <summary>
	/// Fades out, rebuilds the cases and weapon list for a category, then fades back in, with input
	/// locked throughout. Types that have their own array use it; any other type is treated as a
	/// pack.
	/// </summary>
	public IEnumerator CreateCasesFromCategory(WeaponType category)
	{
		inputManager.LockInput(true);

		menuInterface.FadeOut();

		yield return new WaitForSeconds(menuInterface.GetFadeTime());

		Weapon[] casesToCreate = null;

		bool includePackOffer = false;

		switch(category)
		{
			case WeaponType.SMG:
			case WeaponType.PDW:
				casesToCreate = weaponsSMG;
			break;

			case WeaponType.Pistol:
				casesToCreate = weaponsPistol;
			break;

			case WeaponType.Shotgun:
				casesToCreate = weaponsShotgun;
			break;

			case WeaponType.Assault:
				casesToCreate = weaponsAssault;
			break;

			case WeaponType.Rifle:
				casesToCreate = weaponsSniper;
			break;

			default:
				casesToCreate = PackHandler.GetPackWeapons(category);
				includePackOffer = true;
			break;
		}

		activeCaseList = casesToCreate;

		yield return StartCoroutine(SpawnCases(casesToCreate));

		StartCoroutine(CreateGunList(casesToCreate));

		if(menuInterface.GetFadedOut())
			menuInterface.FadeIn();

		yield return new WaitForSeconds(menuInterface.GetFadeTime());

		inputManager.LockInput(false);
	}

	public IEnumerator WaitForCaseAnimation()
	{
		while(caseIsAnimating)
			yield return null;
	}

	/// <summary>
	/// Rebuilds all cases. It waits for any case animation, destroys the old root and clears both
	/// lists, then creates, lays out and frames the new set. Focus starts on the active weapon if
	/// it is present, otherwise on index 0. The dealer camera stays off until unused assets have
	/// been unloaded.
	/// </summary>
	public IEnumerator SpawnCases(Weapon[] casesToCreate)
	{
		casesCreated = 0;

		dealerCamera.enabled = false;

		if(caseRoot)
		{
			if(caseIsAnimating)
				yield return StartCoroutine(WaitForCaseAnimation());

			Destroy(caseRoot.gameObject);

			if(!GlobalControl.DEMOBUILD)
				RefreshList();

			// One frame passes so Unity's deferred Destroy completes before the new root is made.
			yield return null;
		}

		caseRoot = new GameObject("CaseRoot").transform;
		caseRoot.parent = gameObject.transform;

		weaponCases = new WeaponCase[casesToCreate.Length];

		GenerateCases(casesToCreate);

		activeIndex = 0;

		for(int a=0; a<casesToCreate.Length; a++)
			if(casesToCreate[a] == activeWeapon)
			{
				activeIndex = a;
				break;
			}

		caseInFocus = weaponCases[activeIndex];

		caseInFocus.focusTime = Time.time;

		spawnCamera.enabled = false;

		// During the automatic tutorial swipe, GoToWeapon starts its own timer instead.
		if(!automaticTutorialSwipe)
			StartCoroutine(TrackTimer());

		CircleCases(7);

		caseInFocus.myNode.gameObject.SetActive(true);

		// Not awaited, so UpdateUI runs a frame later while the rotation is still in progress.
		StartCoroutine(RotateToActiveCase());

		HandleSideCases();

		yield return null;

		UpdateUI();

		yield return Resources.UnloadUnusedAssets();

		dealerCamera.enabled = true;
	}

	public void RefreshList()
	{
		scrollListCategory.ClearList(true);
		scrollListWeapons.ClearList(true);
	}

	/// <summary>
	/// Regular mode opens on pack sorting and tells the tab bar to match.
	/// </summary>
	public void InitialiseCategoryList()
	{
		StartCoroutine(CreateCategoryList(SortingType.Pack));
		MenuInterface.selfReference.SetDealerTabBarState(SortingType.Pack);
	}

	public void CreateCategoryList()
	{
		StartCoroutine(CreateCategoryList(currentSorting));
	}

	/// <summary>
	/// Clears both lists and builds one button per weapon type for the chosen sorting, loading each
	/// icon by type name. A button gets a New ribbon when any weapon in NEWPACKWEAPONS has its
	/// type. Its transform replaces the matching cat field, so the highlight methods act on live
	/// buttons.
	/// </summary>
	public IEnumerator CreateCategoryList(SortingType sortBy)
	{
		RefreshList();

		currentSorting = sortBy;

		string thisButtonString = "Icons/GunType/GunType_";

		UIListButton thisButton;

		WeaponType[] compTypes = null;

		switch(sortBy)
		{
			case SortingType.Pack:
				compTypes = Enum.GetWeaponPacks();
			break;

			case SortingType.Category:
				compTypes = Enum.GetWeaponCategories();
			break;

			case SortingType.Combined:
				compTypes = Enum.GetCurrentlyUsedWeaponTypes();
			break;
		}

		GameObject thisObject;

		scrollBackButton.Hide(true);

		for(int a=0; a<compTypes.Length; a++)
		{
			thisObject = Resources.Load(thisButtonString + compTypes[a].ToString()) as GameObject;

			thisButton = scrollListCategory.CreateItem(thisObject) as UIListButton;

			thisButton.Data = compTypes[a];

			thisButton.SetValueChangedDelegate( CategoryButtonSelected );

			Weapon weaponSource;

			for(int e = 0; e < GlobalControl.NEWPACKWEAPONS.Length; e++)
			{
				weaponSource = GlobalControl.productList[GlobalControl.NEWPACKWEAPONS[e]] as Weapon;

				if(weaponSource.weaponType == compTypes[a])
				{
					CreateCornerRibbon(CornerRibbon.New, (int)NewIconHandler.size.Medium, thisButton);
					break;
				}
			}

			Transform testTransform = thisButton.gameObject.transform;

			testTransform.Find("Overlay_Selected").gameObject.SetActive(false);

			switch(compTypes[a])
			{
				case WeaponType.Standard:
					catStandard = testTransform;
				break;
				case WeaponType.Allied:
					catAllied = testTransform;
				break;
				case WeaponType.Axis:
					catAxis = testTransform;
				break;
				case WeaponType.Spetsnaz:
					catSpetsnaz = testTransform;
				break;
				case WeaponType.Swat:
					catSwat = testTransform;
				break;
				case WeaponType.ComingSoon:
					catComingSoon = testTransform;
				break;
				case WeaponType.SMG:
				case WeaponType.PDW:
					catSMG = testTransform;
				break;
				case WeaponType.Pistol:
					catPis = testTransform;
				break;
				case WeaponType.Shotgun:
					catSho = testTransform;
				break;
				case WeaponType.Assault:
				case WeaponType.Battle:
				case WeaponType.Heavy:
					catAss = testTransform;
				break;
				case WeaponType.Rifle:
					catSni = testTransform;
				break;
			}
		}

		// Only pack sorting highlights a button here; category highlighting happens in UpdateUI.
		if(currentSorting == SortingType.Pack)
			SetActivePackButton();

		scrollListCategory.UpdateCamera();

		// One frame passes before RepositionItems so the new items exist when they are laid out.
		yield return null;

		scrollListCategory.RepositionItems();
	}

	/// <summary>
	/// Instantiates the ribbon prefab named after the ribbon type, sets it just in front of the
	/// button and sizes it. Gift ribbons also add a HighlightButton component.
	/// </summary>
	public void CreateCornerRibbon(CornerRibbon cornerRibbonType, int type, UIListItem thisButton)
	{
		string newAdd;

		newAdd = "UI-Prefabs/" + cornerRibbonType.ToString() +  "Addition";

		GameObject thisCorner = (GameObject)Object.Instantiate(Resources.Load(newAdd));

		if(thisCorner)
		{
			thisCorner.transform.parent = thisButton.gameObject.transform;
			thisCorner.transform.localPosition = new Vector3(0, 0, -0.13f);
			thisCorner.GetComponent<NewIconHandler>().PositionElement(type);

			if(cornerRibbonType == CornerRibbon.Gift)
				thisButton.gameObject.AddComponent<HighlightButton>();
		}
	}

	/// <summary>
	/// Builds one button per weapon that has an icon prefab and skips weapons without one; gift
	/// ribbons take precedence over New. The focused weapon's button becomes selectedItem if none
	/// is set; otherwise the first item is used. The selected button then gets the selected
	/// overlay.
	/// </summary>
	public IEnumerator CreateGunList(Weapon[] gunsToLoad)
	{
		string thisButtonString;

		GameObject thisObject;

		UIListButton thisButton;

		scrollBackButton.Hide(false);

		foreach(Weapon a in gunsToLoad)
		{
			thisButtonString = "Icons/GunRibbon_Dealer/Dealer_GunIcon-" + a.shortNameOfItem;

			thisObject = Resources.Load(thisButtonString) as GameObject;

			if(thisObject)
			{
				thisButton = scrollListWeapons.CreateItem(thisObject, a.nameOfItem) as UIListButton;

				thisButton.Data = a;

				SetWeaponOverlay(thisButton, false);

				StoreItem storeItem = a as StoreItem;

				if(GlobalControl.SELFREFERENCE.CheckGift(a as StoreItem))
					CreateCornerRibbon(CornerRibbon.Gift, (int)NewIconHandler.size.Large, thisButton);
				else if(GlobalControl.ArrayContains(GlobalControl.NEWPACKWEAPONS, storeItem.productID))
					CreateCornerRibbon(CornerRibbon.New, (int)NewIconHandler.size.Large, thisButton);

				thisButton.SetValueChangedDelegate( ItemChosen );

				if(selectedItem == null && caseInFocus != null && (a == caseInFocus.myWeapon))
					selectedItem = thisButton;
			}
		}

		if(selectedItem == null)
			selectedItem = scrollListWeapons.GetItem(0) as UIListItem;

		SetWeaponOverlay(selectedItem, true);

		yield return null;

		scrollListWeapons.RepositionItems();
	}

	/// <summary>
	/// Moves the highlight to the chosen button and starts GoToWeapon for the weapon stored in its
	/// Data.
	/// </summary>
	public void ItemChosen(IUIObject obj)
	{
		if(selectedItem)
			SetWeaponOverlay(selectedItem, false);

		SetWeaponOverlay(obj, true);

		selectedItem = obj as UIListItem;

		StartCoroutine( GoToWeapon( (obj.Data as Weapon) ) );
	}

	public void SetWeaponOverlay(UIListItem obj, bool selected)
	{
		SetWeaponOverlay(obj as IUIObject, selected);
	}

	/// <summary>
	/// The button must have a child named Selected_Overlay.
	/// </summary>
	public void SetWeaponOverlay(IUIObject obj, bool selected)
	{
		obj.gameObject.transform.Find("Selected_Overlay").gameObject.SetActive(selected);
	}

	/// <summary>
	/// Rebuilds the weapon list only when one is showing.
	/// </summary>
	public void RefreshWeaponList()
	{
		if(scrollListWeapons.Count > 0)
		{
			RefreshList();
			StartCoroutine(CreateGunList(activeCaseList));
		}
	}

	public void CategoryButtonSelected(IUIObject obj)
	{
		WeaponType selectedCategory = (WeaponType)obj.Data;

		CategoryChosen(selectedCategory);
	}

	/// <summary>
	/// ComingSoon only shows a message. Any other category clears the category list, then rebuilds
	/// the cases if the category changed, or only shows the existing weapon list again if it is the
	/// same.
	/// </summary>
	public void CategoryChosen(WeaponType selectedCategory)
	{
		AudioHandler.PlayUISound(AudioHandler.aUIButton);

		if(selectedCategory == WeaponType.ComingSoon)
			MenuInterface.selfReference.ShowComingSoonMessage();
		else
		{
			scrollListCategory.ClearList(true);

			if(GlobalControl.debugDisplay) Debug.Log("Cat chosen: " + selectedCategory + " active cat: " + activeScrollCategory);

			if(activeScrollCategory != selectedCategory)
			{
				activeScrollCategory = selectedCategory;
				StartCoroutine(CreateCasesFromCategory(activeScrollCategory));
			}
			else
				StartCoroutine(CreateGunList(activeCaseList));
		}
	}

	public void ReturnToCategorylist(IUIObject obj)
	{
		AudioHandler.PlayUISound(AudioHandler.aUIButton);

		scrollListWeapons.ClearList(true);
		CreateCategoryList();
	}

	/// <summary>
	/// Maps the tilt input onto the FOV with t = (cVal - 374) / (352 - 374), which Lerp clamps to 0
	/// to 1. From the case's FOV it zooms in by up to 7 degrees, but not below 15. Example: a
	/// pistol at FOV 25 with cVal 363 gives t = 0.5 and an FOV of 21.5.
	/// </summary>
	public void TiltFOV(float cVal)
	{
		float minPos = GetNewFOV();
		float maxPos = Mathf.Clamp(minPos - 7, 15, minPos);

		dealerCamera.fieldOfView = Mathf.Lerp(minPos, maxPos, (cVal - tiltMax) / (tiltMin - tiltMax));
	}

	/// <summary>
	/// Sorts weapons into per-type arrays for CreateCasesFromCategory, keeping their input order;
	/// SMG and PDW share one array. Every weapon also goes into weaponsAll, including types that
	/// match no bucket.
	/// </summary>
	public void CategoriseWeapons(Weapon[] weaponArray)
	{
		List<Weapon> primarySMG = new List<Weapon>() ;
		List<Weapon> primaryPistol = new List<Weapon>() ;
		List<Weapon> primaryShotgun = new List<Weapon>() ;
		List<Weapon> primaryAssault = new List<Weapon>() ;
		List<Weapon> primaryBattle = new List<Weapon>() ;
		List<Weapon> primarySniper = new List<Weapon>() ;

		List<Weapon> collection = new List<Weapon>() ;

		foreach(Weapon currentWeapon in weaponArray)
		{
			bool unlockPass = true;

			if(GlobalControl.UNLOCKEXCLUSIVE) unlockPass = true;

			if(unlockPass)
			{
				switch(currentWeapon.weaponType)
				{
					case WeaponType.PDW:
					case WeaponType.SMG:
						primarySMG.Add(currentWeapon);
					break;
					case WeaponType.Pistol:
						primaryPistol.Add(currentWeapon);
					break;
					case WeaponType.Shotgun:
						primaryShotgun.Add(currentWeapon);
					break;
					case WeaponType.Assault:
						primaryAssault.Add(currentWeapon);
					break;
					case WeaponType.Battle:
						primaryBattle.Add(currentWeapon);
					break;
					case WeaponType.Rifle:
						primarySniper.Add(currentWeapon);
					break;
				}

				collection.Add(currentWeapon);
			}
		}

		weaponsSMG = primarySMG.ToArray();
		weaponsPistol = primaryPistol.ToArray();
		weaponsShotgun = primaryShotgun.ToArray();
		weaponsAssault = primaryAssault.ToArray();
		weaponsBattle = primaryBattle.ToArray();
		weaponsSniper = primarySniper.ToArray();

		weaponsAll = collection.ToArray();
	}
}
