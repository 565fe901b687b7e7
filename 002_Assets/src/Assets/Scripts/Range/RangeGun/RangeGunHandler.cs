/*
 * Runs one range weapon from setup to each shot. Awake derives recoil and accuracy figures for the
 * active weapon, and Init must follow it to load the gun mesh, cameras, pivots, particle and
 * tracer pools and animations, and to start the endless RecoilShrink coroutine. A shot goes from
 * Fire through the TestIfCanFire gate and SetAmmo into RaycastBullet, or into FireBallisticRound
 * in MarksmanRange. Each hit lands in BulletImpact, which scores it by collider tag and plays
 * pooled effects. Sight, Reload and the animation coroutines gate one another through shared flags
 * such as isSighted, isReloading and isCharging.
 */
using UnityEngine;
using System;
using System.Collections;
using UnityScript.Lang;
using System.Linq;
using Boo.Lang;
using Boo.Lang.Runtime;
using System.Collections.Generic;

[Serializable]
public class RangeGunHandler : MonoBehaviour
{
	/// <summary>
	/// When true, Fire starts HandleChargedFire after every shot, and a pending reloadAfterShot
	/// reload is left to that coroutine instead of being started by Fire.
	/// </summary>
	public bool cycleFire;
	
	/// <summary>
	/// HandleGenericReload plays the charge animation after a magazine change only when this is
	/// true, a charge clip exists and the magazine was completely empty when the reload began.
	/// </summary>
	public bool cycleAfterReload = true;
	
	private new GameObject  Gun;
	
	private new Animation  GunAnim;
	
	/// <summary>
	/// Set in Init only when both Z_Slide and Z_Slide_Range exist under the slide root; Reload then
	/// swaps which of the two is active while the magazine is changed.
	/// </summary>
	private bool weaponHasAlternateSlide;
	
	private GameObject  slideS;
	
	private GameObject  slideR;
	
	/// <summary>
	/// Cleared for sniper scopes, so Update stops rotating the gun while sighted, and
	/// SetReticleAlpha also fades the scope panel material alongside the reticle.
	/// </summary>
	private bool canRotateGun = true;
	
	/// <summary>
	/// Sight does nothing unless this is true, InitSightingPositions only sets up the scope when it
	/// is true, and InitSighting only builds the ScopeGUI overlay when it is false.
	/// </summary>
	private bool useSimpleScopingMethod = true;
	
	private Material  scopeHUD;
	
	/// <summary>
	/// Holds rounds per minute until Init converts it to seconds between shots; TestIfCanFire
	/// compares the time since timeLastFired against the converted value.
	/// </summary>
	private float rateOfFire = 550;
	
	public int maxMagCapacity = 30;
	
	public FireModes fireMode;
	
	/// <summary>
	/// Number of shots Fire allows per trigger press in Burst mode before lockUntilRelease blocks
	/// further shots until HandleRelease.
	/// </summary>
	public int burstLimit;
	
	public float bulletDamage = 10f;
	
	public float bulletSpread = 10f;
	
	public bool tracerRounds;
	
	public bool penetrationRounds;
	
	public bool explosiveRounds;
	
	public bool incendiaryRounds;
	
	/// <summary>
	/// Either 0 or 1; added to an impact particle type so that heavy projectiles pick the large
	/// variant, which always sits one slot after the small one in the pool layout.
	/// </summary>
	public int caliberAdjustment;
	
	public bool canInterruptReload;
	
	/// <summary>
	/// Set by Fire when the trigger is pulled during a reload that can be interrupted; the
	/// Individual reload loop checks it before loading each round.
	/// </summary>
	public bool isReloadInterrupted;
	
	public bool useSimAnimations;
	
	/// <summary>
	/// Magazine refills in one animation through HandleGenericReload; Individual loads one round
	/// per cycle of the second reload clip.
	/// </summary>
	public ReloadStyle reloadStyle = ReloadStyle.Magazine;
	
	public bool useStripperClip;
	
	public bool onEmptyReload;
	
	public bool enableFireSelect;
	
	public FireSelectProperties fireSelectProps;
	
	public bool paperTargetsActive;
	
	private bool isReloading;
	
	[NonSerialized]
	public static int ammo;
	
	public AmmoBeltHelper controller_AmmoBelt;
	
	private bool isStabilised;
	
	private bool isCharging;
	
	public FireSoundsGroup fireSounds;
	
	private float rangeGunVolume = 0.5f;
	
	private float rangeSuppressorVolume = 1f;
	
	public AudioClip soundMagOut;
	
	public AudioClip soundMagIn;
	
	public AudioClip soundMagBump;
	
	public AudioClip soundLidOpen;
	
	public AudioClip soundLidClose;
	
	private new AudioSource  fireSource;
	
	private new AudioSource  audioSource;
	
	public AudioClip soundSlideExtended;
	
	public AudioClip soundSlideReturned;
	
	/// <summary>
	/// True while a generic reload animation is playing; ReloadButtonTap uses it to turn further
	/// taps into isGenReloadGame instead of starting another reload.
	/// </summary>
	public bool isGenReloading;
	
	public bool isGenReloadGame;
	
	public bool isGenReloadGameOver;
	
	public float genReloadSpeedStore = 1f;
	
	private SpawnedRangeHandler rangeHandler;
	
	private ParticleSystem particleSys;
	
	private Transform particleTrans;
	
	/// <summary>
	/// Pooled impact effects in one flat array: slot = type + copy × impactParticleAmount, with
	/// twelve types per copy as laid out in Init.
	/// </summary>
	private ParticleSystem[] impactParticleSys;
	
	private Transform[] impactParticlePos;
	
	/// <summary>
	/// Per-type counter of which copy to use next; ImpactParticle advances it and wraps it at
	/// maxImpactParticles, so each type cycles through its own copies.
	/// </summary>
	private int[] impactParticleIndex;
	
	private ParticleSystem[] fireParticleSys;
	
	private Transform[] fireParticlePos;
	
	/// <summary>
	/// Ring index into the flame pool, wrapped modulo fireParticlesAvailable so the oldest flame is
	/// reused first.
	/// </summary>
	private int fireParticleIndex;
	
	private int fireParticlesAvailable = 3;
	
	/// <summary>
	/// Base for reseeding Unity's shared random generator before each incendiary flame roll, so the
	/// sequence of flames repeats for the same weapon and event.
	/// </summary>
	private int fireRandomSeed;
	
	private int fireRandomIndexAdjustment = 1;
	
	private bool hasFiringAnimations;
	
	/// <summary>
	/// Reload clip names in the order the Animation component enumerates them; the Individual
	/// reload style plays index 0 to start, index 1 once per round and index 2 to finish.
	/// </summary>
	private string[] animationReloading;
	
	private string animationFire;
	
	private string animationFireEmpty;
	
	private string animationFireDry;
	
	private string animationFireStabilised;
	
	private string animationFeed;
	
	private string chargeAnim;
	
	private string animationFireLoop;
	
	private string animationFireStart;
	
	private string animationFireEnd;
	
	private bool hasLoopAnim;
	
	/// <summary>
	/// Tracks whether the looping full-auto sequence has begun, so the start clip plays on the
	/// first shot and the loop clip on later ones until HandleRelease clears it.
	/// </summary>
	private bool loopStarted;
	
	private string animationFireSingle;
	
	private bool hasFireSingleAnim;
	
	private string animationFireBurst;
	
	private bool hasBurstFireAnim;
	
	private bool canSight;
	
	public bool isSighted;
	
	public bool adjustClippingWhenSighting;
	
	/// <summary>
	/// Near clip distance that the main camera is lerped to while a high-magnification sniper scope
	/// is sighted in MarksmanRange, and lerped back from when unsighting.
	/// </summary>
	private float nearClippingAdjustment = 15f;
	
	private float scopeMagnification = 1f;
	
	private Transform weaponPivot;
	
	public Transform sightedPivot;
	
	/// <summary>
	/// Copy of the weapon's starting pose that the moving weaponPivot returns to when right-handed;
	/// leftPivot is its mirror for left-handed play.
	/// </summary>
	private Transform unsightedPivot;
	
	private Transform leftPivot;
	
	private Transform camTrans;
	
	private AimAssist aimAssist;
	
	private bool disableAssistUnsighted;
	
	private SimPSManager psManager;
	
	private SimShellManager shellManager;
	
	private FireSelectLogic fsManager;
	
	public float fireAdjust = 1f;
	
	public float cockAdjust = 1f;
	
	public float reloadAdjust = 1f;
	
	public float sightAdjust = 1f;
	
	public float accuracyAdjust = 0.75f;
	
	public float breathAdjust = 1f;
	
	public float actionDoubler = 2f;
	
	private Attachment_GrenadeLauncher[] launchers;
	
	/// <summary>
	/// Index of the launcher used next; set to -1 when several are attached so the first
	/// FireLauncher call advances it to 0.
	/// </summary>
	private int launchersIndex;
	
	public int grenadeIndex;
	
	public int decalCount = 1;
	
	private bool attachmentBusy;
	
	private MenuInterface menuInterface;
	
	public Transform impactParticleParentTransform;
	
	public int maxImpactParticles = 5;
	
	public int impactParticleAmount = 12;
	
	public int totalParticleAmount = 60;
	
	public int grenadeCount = GlobalControl.MAXGRENADES;
	
	public float weaponTypeHipMultiplier = 1f;
	
	public float effectiveWeaponTypeHipMultiplier = 1f;
	
	public bool accuracyStatsCalculated;
	
	public FirstPersonControls firstPersonThumbstickControls;
	
	public int extraPenetrations;
	
	public GUITexture scopeGui;
	
	/// <summary>
	/// Size of the tracer pool; tracers are reused round-robin, so at most this many can be shown
	/// at once.
	/// </summary>
	private int tracerPoolSize = 5;
	
	private Transform[] tracerTrans;
	
	private GameObject[] tracerObj;
	
	private float tracerSpeed = 5;
	
	private int tracerCurrent;
	
	/// <summary>
	/// Start point for unsighted tracers, parented to the main camera and offset to the weapon side
	/// so tracers appear to leave the barrel.
	/// </summary>
	private Transform tracerCamPivot;
	
	private GameObject reflexReticle;
	
	private Material reflexRetMaterial;
	
	public GameObject reticleParent;
	
	private Vector3 reticleResetPos;
	
	private Transform lensPivot;
	
	/// <summary>
	/// World rotation of weaponPivot captured after the gun is attached; RotateGun eases back
	/// toward it and InitRotateGun derives the yaw limits from it.
	/// </summary>
	private Quaternion gunRotationReset;
	
	/// <summary>
	/// Camera or player euler angles from the previous frame; RotateGun subtracts the current
	/// angles from them to get how far the view turned this frame.
	/// </summary>
	private Vector3 lastFrameRotation;
	
	private Transform playerTransform;
	
	private float rotationReturnSpeed = 8f;
	
	private float sightedResetSpeed = 125f;
	
	private float turnInSpeed = 40f;
	
	/// <summary>
	/// Counts attempts to find the player object; RotateGun stops trying and returns early once
	/// more than five have failed.
	/// </summary>
	private int playerLinkTries;
	
	private float enableOffsetAngle = 5f;
	
	private float turningSightedMultiplier = 0.12f;
	
	private float finalTurnSpeed;
	
	private Vector3 currentRot;
	
	private Vector3 idealRot;
	
	private Vector3 newRot;
	
	/// <summary>
	/// Yaw limits seven degrees either side of the reset rotation, set in InitRotateGun and applied
	/// by ClampAngle to all three axes.
	/// </summary>
	private float minRot;
	
	private float maxRot;
	
	private Vector3 playerRot;
	
	private bool initRotation = true;
	
	/// <summary>
	/// Empty until MatchLighting first gathers the gun materials that use the reflection shader; a
	/// non-empty array skips the gathering on later frames.
	/// </summary>
	public Material[] cubeMaterials = new Material[0];
	
	private float timeLastFired;
	
	/// <summary>
	/// Upper clamp for currentBallisticSpread; BallisticRecoil keeps the spread between the minimum
	/// and this value.
	/// </summary>
	private int maximumBallisticSpread = 5;
	
	private int minimumBallisticSpread;
	
	[NonSerialized]
	public static float accuracyOffset;
	
	private float recoilIncreaseSpeed = 0.015f;
	
	private float recoilRecoverySpeed = 2f;
	
	/// <summary>
	/// Faster recovery used after a trigger release, a Semi shot or a finished burst; Fire switches
	/// back to the base speed on the next press.
	/// </summary>
	private float adjustedRecoilRecoverySpeed;
	
	private float sightedRecoilRecoverySpeed;
	
	private float baseRecoilRecoverySpeed;
	
	/// <summary>
	/// Current recoil scatter as a fraction of screen size; BallisticRecoil raises it per shot and
	/// RecoilShrink eases it back toward the minimum every frame.
	/// </summary>
	public float currentBallisticSpread;
	
	private int tracersTriggered;
	
	/// <summary>
	/// Only every third tracer request is drawn, counted by tracersTriggered across all shots.
	/// </summary>
	private int tracerSpacing = 3;
	
	private bool isNudging;
	
	/// <summary>
	/// Set when the last round is fired; Fire or HandleChargedFire then starts the reload once the
	/// shot has gone.
	/// </summary>
	private bool reloadAfterShot;
	
	/// <summary>
	/// Blocks TestIfCanFire until HandleRelease clears it, giving one shot per press in Semi mode
	/// and burstLimit shots in Burst mode.
	/// </summary>
	private bool lockUntilRelease;
	
	private int burstCount;
	
	private bool didSuggestReload;
	
	/// <summary>
	/// Number of scoring hits from the current shot; BulletImpact increments it and Fire resets it
	/// after the rays are cast.
	/// </summary>
	private int hitATarget;
	
	private float penetrationOffset = 0.2f;
	
	private float hipOffset;
	
	private ChildCollider childColliderHandler;
	
	private DestructableHandler destructableHandler;
	
	private RangeExtrasHandler rangeExtrasHandler;
	
	private PaperTargetHandler paperTarget;
	
	/// <summary>
	/// Spacing of ballistic waypoints, recomputed by FireBallisticRound from the weapon's effective
	/// range.
	/// </summary>
	private float stepDistance = 50;
	
	private float delayMultiplier = 1f;
	
	public float ballisticDeviation = 1f;
	
	private float stepMultiplier = 1f;
	
	private bool perfectReload;
	
	public bool isSighting;
	
	private float sightingMultiplier;
	
	private int sightTime = 1;
	
	public bool allowScoping;
	
	private Camera scopeCam;
	
	private Camera mainCam;
	
	private Transform mainCamTrans;
	
	public float defaultFOV = 60;
	
	/// <summary>
	/// Tangent of half the default field of view; zoom field of view is derived from it by dividing
	/// by the scope magnification.
	/// </summary>
	private float defaultFOVRatio = 1;
	
	private float defaultGunFOV = 30;
	
	private float reflexSightMultiplier;
	
	private Camera gunCam;
	
	private int zoomIndex;
	
	private float zoomFOV = 5f;
	
	/// <summary>
	/// Zero means no zoom has been computed, and Sight then scales the default field of view by
	/// reflexSightMultiplier instead.
	/// </summary>
	private float zoomedFieldOfView;
	
	private float defaultZoom = 5f;
	
	private float sightedOffset = 4.5f;
	
	/// <summary>
	/// InitSightingPositions only moves the sight pivot while this is zero, so the scope set-up
	/// runs once per handler.
	/// </summary>
	private int attachmentAttempts;
	
	public Vector2 horizontalCameraBoundOriginal;
	
	public Vector2 verticalCameraBoundOriginal;
	
	public bool sightLerping;
	
	public LayerMask originalMask;
	
	private bool isSuppressed;
	
	/// <summary>
	/// Guards HandleRelease so its reset runs once per release; Fire clears it on the next press.
	/// </summary>
	private bool released;
	
	/// <summary>
	/// Derives recoil and accuracy figures from the GlobalControl tables for the active weapon
	/// before Init runs. For example a weight of 4 gives recoilRecoverySpeed 1 + 1/4 = 1.25,
	/// sighted 3.125 and adjusted 3.75; an accuracy of 0.6 gives accuracyOffset (1 - 0.6) × 0.0125
	/// = 0.005.
	/// </summary>
	public virtual void  Awake ()
	{
		// Seeds Unity's shared random generator, which every later spread, deviation and reticle
		// roll in this class draws from.
		UnityEngine.Random.seed = fireRandomSeed;
		// Less stable weapons gain spread faster: a stability of 0.5 adds 0.01 spread per shot, a
		// stability of 1 adds 0.005.
		recoilIncreaseSpeed = 0.005f / GlobalControl.STABILITY[GlobalControl.ACTIVEWEAPON.weaponID];
		recoilRecoverySpeed = 1 + 1 / GlobalControl.ACTIVEWEAPON.characteristics.weight;
		baseRecoilRecoverySpeed = recoilRecoverySpeed;
		sightedRecoilRecoverySpeed = recoilRecoverySpeed * 2.5f;
		adjustedRecoilRecoverySpeed = recoilRecoverySpeed * 3;
		// The clamp keeps the offset at zero or above for accuracy values over 1.
		accuracyOffset = Mathf.Clamp((1 - GlobalControl.ACCURACY[GlobalControl.ACTIVEWEAPON.weaponID]) * 0.0125f, 0, float.PositiveInfinity);
		GlobalControl.CONTROLMULTIPLIER = 1f;
		sightingMultiplier = GlobalControl.SIGHTINGSPEEDMULTIPLIER[GlobalControl.ACTIVEWEAPON.weaponID];
		if (GlobalControl.USEPARALLAXACCURACY) {
			// Longer barrels widen hip-fire scatter: barrel length over PARALLAXCUTOFF, kept
			// between 1 and MAXPARALLAX, so short barrels never go below 1.
			weaponTypeHipMultiplier = Mathf.Clamp(GlobalControl.ACTIVEWEAPON.characteristics.barrelLength / GlobalControl.PARALLAXCUTOFF, 1f, GlobalControl.MAXPARALLAX);
		}
		effectiveWeaponTypeHipMultiplier = weaponTypeHipMultiplier;
		accuracyStatsCalculated = true;
	}
	
	/// <summary>
	/// Builds everything a shot needs and must run after Awake. Cameras come first because
	/// InitSighting and InitSightingPositions read the gun camera and pivots, and InitSighting must
	/// set weaponPivot before the gun mesh is parented to it. Later steps configure rounds,
	/// particle pools, optional managers for muzzle, shells, fire select and cylinder, animations,
	/// scopes and the alternate slide.
	/// </summary>
	public virtual void  Init ()
	{
		GlobalControl.CURRENTGUNHANDLER = this;
		menuInterface = MenuInterface.selfReference;
		horizontalCameraBoundOriginal = ClampCameraRotation.horizontalCameraBounds;
		verticalCameraBoundOriginal = ClampCameraRotation.verticalCameraBounds;
		InitCams();
		Gun = GlobalControl.SELFREFERENCE.LoadGunMesh(GlobalControl.ACTIVEWEAPON);
		// Written as a negated comparison, so any projectile weight of 10 or more selects the
		// large impact particle variants.
		if (!(GlobalControl.ACTIVEWEAPON.characteristics.ammunition.projectileWeight < 10f)) {
			caliberAdjustment = 1;
		}
		rateOfFire = GlobalControl.ACTIVEWEAPON.characteristics.rpm;
		if (GlobalControl.ACTIVEWEAPON.weaponType == WeaponType.Shotgun) {
			decalCount = 5;
			rangeGunVolume = 1f;
		}
		// Semi mode ignores the weapon's rpm and uses 500 rounds per minute as its cooldown.
		if (fireMode == FireModes.Semi) {
			rateOfFire = 500;
		}
		if (!(rateOfFire <= 0)) {
			// Converts rpm to seconds per shot: 500 rpm gives 1 / (500 / 60) = 0.12 s. A zero or
			// negative rpm is left unconverted, which TestIfCanFire then never treats as a
			// cooldown.
			rateOfFire = 1 / (rateOfFire / 60);
		}
		InitSighting();
		GlobalControl.SNIPERROTMULT = 1f;
		if (GlobalControl.CURRENTCONTROLTYPE == ControlType.Thumbstick) {
			firstPersonThumbstickControls = GlobalControl.CURRENTTHUMBSTICKCONTROLS;
		}
		ammo = maxMagCapacity;
		GetComponent<Camera>().enabled = true;
		fireSource = (AudioSource)gameObject.GetComponent(typeof(AudioSource));
		// A second source is added for mechanical one-shot sounds so they never replace the clip
		// on the fire source.
		audioSource = (AudioSource)gameObject.AddComponent(typeof(AudioSource));
		if ((bool)GlobalControl.CURRENTRANGEHANDLER) {
			rangeHandler = GlobalControl.CURRENTRANGEHANDLER;
		}
		Gun.transform.parent = weaponPivot;
		WeaponInit weaponInitialiser = (WeaponInit)gameObject.AddComponent(typeof(WeaponInit));
		weaponInitialiser.InitAttachments();
		// The configured ammunition upgrade sets the round flags; tracer pools are only built for
		// the upgrades that fire tracers, and armour piercing alone is ignored in ShootingAlley.
		string ammunitionUpgrade = StorageManager.Instance.weaponConfig.ammunitionUpgrade;
		if (ammunitionUpgrade == "Explosive") {
			explosiveRounds = true;
		}
		else if (ammunitionUpgrade == "Incendiary") {
			incendiaryRounds = true;
		}
		else if (ammunitionUpgrade == "ArmorPiercing") {
			if (!(GlobalControl.CURRENTGAMEMODE == GameMode.ShootingAlley)) {
				penetrationRounds = true;
			}
		}
		else if (ammunitionUpgrade == "Tracer") {
			InitTracers();
			tracerRounds = true;
		}
		else if (ammunitionUpgrade == "ArmorPiercing_Exp") {
			explosiveRounds = true;
			penetrationRounds = true;
		}
		else if (ammunitionUpgrade == "ArmorPiercing_Inc") {
			incendiaryRounds = true;
			penetrationRounds = true;
		}
		else if (ammunitionUpgrade == "Zombie") {
			InitTracers();
			tracerRounds = true;
			incendiaryRounds = true;
			penetrationRounds = true;
		}
		if (penetrationRounds && GlobalControl.ACTIVEWEAPON.weaponType != WeaponType.Shotgun) {
			// Penetration count scales with the weapon's damage table entry: 0.85 gives ceil(8.5)
			// = 9, which is above 8 and makes RaycastBullet hit every collider along the ray.
			extraPenetrations = (int) Mathf.Ceil(GlobalControl.DAMAGE[GlobalControl.ACTIVEWEAPON.weaponID] * 10);
		}
		impactParticleParentTransform = new GameObject("Impact Particles").transform;
		impactParticleParentTransform.position = Vector3.zero;
		// Render quality 1, 2 and 3 keep 1, 3 and 5 copies of each impact effect; any other
		// quality keeps the field's current value.
		if (GlobalControl.RENDERQUALITY == 1) {
			maxImpactParticles = 1;
		}
		if (GlobalControl.RENDERQUALITY == 2) {
			maxImpactParticles = 3;
		}
		if (GlobalControl.RENDERQUALITY == 3) {
			maxImpactParticles = 5;
		}
		// Twelve effect types per copy, so quality 2 gives 3 × 12 = 36 pooled effects.
		totalParticleAmount = maxImpactParticles * impactParticleAmount;
		GameObject particleObj = null;
		particleObj = (GameObject)Instantiate(Resources.Load("ParticleCollisionEmitter"));
		particleSys = (ParticleSystem)particleObj.GetComponent(typeof(ParticleSystem));
		particleTrans = particleObj.transform;
		particleObj.transform.parent = GameObject.Find("/DecalParent").transform;
		string[] impactAssetNames = null;
		impactAssetNames = new string[totalParticleAmount];
		int i;
		// Each copy fills twelve consecutive slots in fixed small/large pairs per material, then
		// explosive and incendiary; ImpactParticle relies on this order when it adds
		// caliberAdjustment to a type.
		for (i = 0; i < maxImpactParticles; i++) {
			impactAssetNames[0 + i * impactParticleAmount] = "Particles/impact_concrete_small";
			impactAssetNames[1 + i * impactParticleAmount] = "Particles/impact_concrete_large";
			impactAssetNames[2 + i * impactParticleAmount] = "Particles/impact_dust_small";
			impactAssetNames[3 + i * impactParticleAmount] = "Particles/impact_dust_large";
			impactAssetNames[4 + i * impactParticleAmount] = "Particles/impact_metal_small";
			impactAssetNames[5 + i * impactParticleAmount] = "Particles/impact_metal_large";
			impactAssetNames[6 + i * impactParticleAmount] = "Particles/impact_wood_small";
			impactAssetNames[7 + i * impactParticleAmount] = "Particles/impact_wood_large";
			impactAssetNames[8 + i * impactParticleAmount] = "Particles/PS_Explosive_tiny";
			impactAssetNames[9 + i * impactParticleAmount] = "Particles/PS_Explosive_small";
			impactAssetNames[10 + i * impactParticleAmount] = "Particles/PS_Incindary_small";
			impactAssetNames[11 + i * impactParticleAmount] = "Particles/PS_Incindary_medium";
		}
		impactParticleIndex = new int[impactParticleAmount];
		GameObject impactObjPool = null;
		impactParticleSys = new ParticleSystem[totalParticleAmount];
		impactParticlePos = new Transform[totalParticleAmount];
		int c = 0;
		for (; c < totalParticleAmount; c++) {
			impactObjPool = (GameObject)Instantiate(Resources.Load(impactAssetNames[c]));
			impactParticleSys[c] = (ParticleSystem)impactObjPool.GetComponent(typeof(ParticleSystem));
			impactObjPool.transform.parent = impactParticleParentTransform;
			impactParticlePos[c] = impactObjPool.transform;
		}
		GameObject fireObjPool;

		if (incendiaryRounds) {
			fireObjPool = null;
			// Flame pool size is render quality plus two, kept between 3 and 6, so quality 2 pools
			// four flames.
			fireParticlesAvailable = Mathf.Clamp((GlobalControl.RENDERQUALITY + 2), 3, 6);
			fireParticleSys = new ParticleSystem[fireParticlesAvailable];
			fireParticlePos = new Transform[fireParticlesAvailable];
			fireRandomSeed = (int)(maxMagCapacity + bulletDamage + GlobalControl.CURRENTACTIVEEVENT.eventListIndex + GlobalControl.ACTIVEWEAPON.weaponID);
			c = 0;
			for (; c < fireParticlesAvailable; c++) {
				fireObjPool = (GameObject)Instantiate(Resources.Load("Particles/PS_flame_3sec"));
				fireParticleSys[c] = (ParticleSystem)fireObjPool.GetComponent(typeof(ParticleSystem));
				fireObjPool.transform.parent = impactParticleParentTransform;
				fireParticlePos[c] = fireObjPool.transform;
			}
		}
		GlobalControl.CURRENT_AMMO_DAMAGE = (int)(GlobalControl.DAMAGE[GlobalControl.ACTIVEWEAPON.weaponID] * GlobalControl.MAXDAMAGE);
		// Damage is split evenly across the rays of one shot, so each of a shotgun's five pellets
		// carries a fifth of the round's damage.
		bulletDamage = GlobalControl.CURRENT_AMMO_DAMAGE / decalCount;
		Gun.transform.localPosition = Vector3.zero;
		// The muzzle particle manager is only added when the loaded gun has a PS_Root, and a
		// suppressed muzzle object also raises the gun volume to the suppressor level.
		if (GameObject.Find("PS_Root")) {
			psManager = (SimPSManager)gameObject.AddComponent(typeof(SimPSManager));
			if (GameObject.Find("PE_MuzzleSuppressed")) {
				psManager.UpdateSuppressor(true);
				rangeGunVolume = rangeSuppressorVolume;
			}
		}
		if (enableFireSelect) {
			fsManager = (FireSelectLogic)gameObject.AddComponent(typeof(FireSelectLogic));
			fsManager.rangeMode = true;
			fsManager.rangeHandler = this;
			// Fire select shows the current mode name in the menu; without it the fire mode label
			// is hidden.
			menuInterface.SetRangeFireModeText(fireSelectProps.GetFireModeName());
			menuInterface.ShowRangeFireMode();
		}
		else {
			menuInterface.HideRangeFireMode();
		}
		if (GameObject.Find("Z_AmmoEjection") || GameObject.Find("Z_AmmoFeed")) {
			shellManager = (SimShellManager)gameObject.AddComponent(typeof(SimShellManager));
		}
		if (GameObject.Find("Z_Cylinder")) {
			new CylinderProperties(GameObject.Find("Z_Cylinder").transform, maxMagCapacity, GlobalControl.GetShellToUse(GlobalControl.ACTIVEWEAPON.characteristics.ammunition.ammoType));
		}
		// Must follow the weapon config lookup inside it and the gun mesh load above, because clip
		// speeds are taken from the multipliers.
		CacheAnimations();
		// Runs for the life of this component, easing spread back down every frame.
		StartCoroutine(RecoilShrink());
		string displayName = gameObject.name.Replace("RangeWeapon_", string.Empty);
		displayName = displayName.Replace("(Clone)", string.Empty);
		// Suffix marks this instance as the active range weapon in the scene hierarchy.
		gameObject.name = gameObject.name + "_ActiveRangeWeapon";
		aimAssist = (AimAssist)(GameObject.Find("FirstPersonControls(Clone)/First Person Controls/Player").GetComponent(typeof(AimAssist)));
		switch (GlobalControl.CURRENTGAMEMODE) {
				case GameMode.MarksmanRange:
				// MarksmanRange turns off aim assist when not sighted, and only scopes of at least
				// 5× magnification that are sniper scopes get the near clip adjustment.
				disableAssistUnsighted = true;
				if (!(GlobalControl.ACTIVESCOPE == null) && !(GlobalControl.ACTIVESCOPE.magnification < 5f) && GlobalControl.ACTIVESCOPE.attachmentType == AttachmentType.SniperScope) {
					nearClippingAdjustment = 15f;
					adjustClippingWhenSighting = true;
				}
				break;
		}
		// Captured after the gun is attached to weaponPivot, so RotateGun eases toward the gun's
		// resting pose.
		gunRotationReset = weaponPivot.rotation;
		if (GlobalControl.ACTIVESCOPE != null) {
			switch (GlobalControl.ACTIVESCOPE.attachmentType) {
					case AttachmentType.SniperScope:
					// Sniper scopes stop the gun swaying while sighted; every scope type gets a
					// reticle.
					canRotateGun = false;
					InitReticle();
					break;
				
					case AttachmentType.Scope:
					InitReticle();
					break;
				
					case AttachmentType.ReflexScope:
					InitReticle();
					break;
			}
		}
		GameObject paperTargetObj = GameObject.Find("Target_Clamp(Clone)");
		// In ShootingAlley the paper target is looked up by name unless SetPaperTarget already
		// supplied one.
		if ((bool)paperTargetObj && GlobalControl.CURRENTGAMEMODE == GameMode.ShootingAlley && !((bool)paperTarget)) {
			paperTarget = (PaperTargetHandler)paperTargetObj.GetComponent(typeof(PaperTargetHandler));
		}
		// Needs the gun camera and pivots set above, and reads menuInterface when there is no
		// scope.
		InitSightingPositions();
		Transform slideRootTransform = Gun.transform.Find("Z_Weapon/Z_SlideRoot");
		if ((bool)slideRootTransform) {
			Transform temp = null;
			temp = slideRootTransform.Find("Z_Slide");
			if ((bool)temp) {
				slideS = temp.gameObject;
			}
			temp = slideRootTransform.Find("Z_Slide_Range");
			if ((bool)temp) {
				slideR = temp.gameObject;
			}
			if ((bool)slideR && (bool)slideS) {
				weaponHasAlternateSlide = true;
			}
		}
	}
	
	/// <summary>
	/// Moves the Sight_Centre marker so that sighting places the scope in front of the gun camera,
	/// then works out the zoomed field of view and the magnification used for thumbstick
	/// sensitivity. Only the first call with a scope that lists magnification levels does this;
	/// later calls change nothing.
	/// </summary>
	public virtual void  InitSightingPositions ()
	{
		if (GlobalControl.debugDisplay) Debug.Log("InitSightingPositions() : Initialising the Sighting Positions And scope setup");
		if (GlobalControl.ACTIVESCOPE != null) {
			if (GlobalControl.debugDisplay) Debug.Log("InitSightingPositions() : Active Scope Found");
			if (attachmentAttempts == 0 && !RuntimeServices.EqualityOperator(GlobalControl.ACTIVESCOPE.magnificationLevels, null) && useSimpleScopingMethod) {
				Transform temp = null;
				sightedPivot = GameObject.Find("Sight_Centre").transform;
				temp = sightedPivot.transform.parent;
				// Detached from its parent so the following world-space moves are not disturbed by
				// the gun's own transform.
				sightedPivot.transform.parent = null;
				float offsetSightedZAxis = sightedPivot.position.z + sightedOffset;
				sightedPivot.position = new Vector3(sightedPivot.position.x, sightedPivot.position.y, offsetSightedZAxis);
				if (GlobalControl.RIGHTHANDED) {
					// Shifts the hand pivot by the gap between the camera and the sight centre, so
					// when weaponPivot reaches this point the sight centre lines up with the gun
					// camera.
					sightedPivot.position = unsightedPivot.position + gunCam.transform.position - sightedPivot.position;
				}
				else {
					sightedPivot.position = leftPivot.position + gunCam.transform.position - sightedPivot.position;
				}
				if (zoomedFieldOfView == 0) {
					if (GlobalControl.ACTIVESCOPE.magnificationLevels[0] == 1f) {
						zoomedFieldOfView = defaultFOV;
					}
					else {
						// Zoomed field of view is 2 × atan(tan(half default FOV) / magnification)
						// in degrees. With a 60° default and 4× magnification: tan 30° = 0.577, /
						// 4 = 0.144, atan = 8.2°, giving about 16.4°. Outside MarksmanRange the
						// strongest (last) level is used, unless the first level is 1×.
						zoomedFieldOfView = 57.29578f * (2 * Mathf.Atan(defaultFOVRatio / GlobalControl.ACTIVESCOPE.magnificationLevels[GlobalControl.ACTIVESCOPE.magnificationLevels.Length - 1]));
					}
				}
				if (GlobalControl.CURRENTGAMEMODE == GameMode.MarksmanRange) {
					// MarksmanRange always starts at the first magnification level.
					zoomedFieldOfView = 57.29578f * (2 * Mathf.Atan(defaultFOVRatio / GlobalControl.ACTIVESCOPE.magnificationLevels[0]));
					menuInterface.InitialiseZoomText();
				}
				if (GlobalControl.debugDisplay) Debug.Log("InitSightingPositions() : Setting the magnification for Thumbstick Control Adjustment Take the largest mag for sniper ranges and the weakest for Normal ");
				if (GlobalControl.CURRENTGAMEMODE == GameMode.MarksmanRange) {
					scopeMagnification = GlobalControl.ACTIVESCOPE.magnification;
				}
				else {
					// Outside MarksmanRange the last magnification level sets the control
					// sensitivity value.
					scopeMagnification = GlobalControl.ACTIVESCOPE.magnificationLevels[GlobalControl.ACTIVESCOPE.magnificationLevels.Length - 1];
				}
				attachmentAttempts++;
			}
		}
		else {
			if (GlobalControl.debugDisplay) Debug.Log("InitSightingPositions() : No Active Scope.");
			menuInterface.InitialiseNoScopeText();
		}
	}
	
	/// <summary>
	/// Caches the main camera as the view and scope camera and the gun's own camera, sets the
	/// starting field of view from the range setting, and stores defaultFOVRatio and the gun
	/// camera's culling mask for later zoom and sighting changes.
	/// </summary>
	public virtual void  InitCams ()
	{
		if ((bool)Camera.main.transform) {
			camTrans = Camera.main.transform;
		}
		else if (GlobalControl.debugDisplay) MonoBehaviour.print("InitCams() : Failed to find a Camera.main.transform. Most likely no Controller rig spawned");
		if ((bool)(Camera)Camera.main.GetComponent(typeof(Camera))) {
			scopeCam = (Camera)Camera.main.GetComponent(typeof(Camera));
		}
		else if (GlobalControl.debugDisplay) MonoBehaviour.print("InitCams() : Failed to find a camera component for scopeCam. Most likely no Controller rig spawned");
		if ((bool)(Camera)GlobalControl.CURRENTRANGEGUN.GetComponent(typeof(Camera))) {
			gunCam = (Camera)GlobalControl.CURRENTRANGEGUN.GetComponent(typeof(Camera));
		}
		else if (GlobalControl.debugDisplay) MonoBehaviour.print("InitCams() : Failed to find a gunCam. Most likely there is no gun spawned");
		if ((bool)scopeCam) {
			scopeCam.fieldOfView = GlobalControl.CURRENTRANGEFOV;
			defaultFOV = scopeCam.fieldOfView;
		}
		// tan of half the default field of view in radians; 60° gives tan 30° ≈ 0.577.
		defaultFOVRatio = Mathf.Tan(0.017453292f * (defaultFOV / 2));
		gunCam.nearClipPlane = 0.1f;
		// Saved so Sight can restore the gun camera's layers after a sniper scope limits it to the
		// GUI layer.
		originalMask = (int) gunCam.cullingMask;
	}
	
	/// <summary>
	/// Sorts the gun's clips by substring of their names into fire, reload, charge and feed roles,
	/// and applies the speed multipliers from the weapon configuration to them.
	/// </summary>
	public virtual void  CacheAnimations ()
	{
		GunAnim = Gun.GetComponent<Animation>();
		int c = 0;
		StorageManager.WeaponConfig config = null;
		config = GlobalControl.ACTIVEWEAPONCONFIG;
		// The config multipliers are read before any clip speed is set, because the speeds below
		// come from them.
		if (config != null) {
			reloadAdjust = config.reloadSpeedMultiplier;
			sightAdjust = config.sightingSpeedMultiplier;
			cockAdjust = config.actionSpeedMultiplier;
			breathAdjust = config.holdBreathMultiplier;
		}
		if (GunAnim != null) {
			UnityScript.Lang.Array reloadingAnimations = new UnityScript.Lang.Array();
			UnityScript.Lang.Array parsedAnimations = new UnityScript.Lang.Array();
			foreach (AnimationState animationState in GunAnim) {
				string animationName = animationState.clip.name;
				bool animStatus = true;
				switch (animStatus) {
					case true:
					if (animationName.Contains("Fire")) {
						// Only the first qualifier found counts, in this order; a Fire clip with
						// none of them becomes the plain fire animation used by Reload and
						// HandleFireAnimation.
						if (animationName.Contains("Empty")) {
							animationFireEmpty = animationName;
						}
						else if (animationName.Contains("Stabilised")) {
							animationFireStabilised = animationName;
						}
						else if (animationName.Contains("Dry")) {
							animationFireDry = animationName;
						}
						else if (animationName.Contains("Start")) {
							animationFireStart = animationName;
						}
						else if (animationName.Contains("Loop")) {
							animationFireLoop = animationName;
						}
						else if (animationName.Contains("End")) {
							animationFireEnd = animationName;
						}
						else if (animationName.Contains("Single")) {
							animationFireSingle = animationName;
							hasFireSingleAnim = true;
						}
						else if (animationName.Contains("Burst")) {
							animationFireBurst = animationName;
							hasBurstFireAnim = true;
						}
						else {
							animationFire = animationName;
						}
						GunAnim[animationName].speed = fireAdjust;
						hasFiringAnimations = true;
					}
					else if (animationName.Contains("RangeReload") || animationName.Contains("ReloadRange")) {
						if (!useSimAnimations) {
							GunAnim[animationName].speed = reloadAdjust;
							reloadingAnimations.Add(animationName);
						}
					}
					else if (animationName.Contains("RangeCharge") || animationName.Contains("ChargeRange")) {
						chargeAnim = animationName;
						GunAnim[chargeAnim].speed = cockAdjust;
					}
					else if (animationName.Contains("Reload")) {
						if (useSimAnimations) {
							reloadingAnimations.Add(animationName);
							GunAnim[animationName].speed = reloadAdjust;
						}
					}
					else if (animationName.Contains("AmmoFeed")) {
						animationFeed = animationName;
					}
					break;
				}
			}
			// The looping full-auto sequence is only enabled when all three of its start, loop and
			// end clips were found.
			if (!string.IsNullOrEmpty(animationFireStart) && !string.IsNullOrEmpty(animationFireLoop) && !string.IsNullOrEmpty(animationFireEnd)) {
				Debug.Log(" =--------------------------=-========================== Special Looping animation Registered ");
				hasLoopAnim = true;
			}
			// Converts the collected names to a string array in enumeration order, which the
			// Individual reload style indexes as start, per-round and end clips.
			animationReloading = (string[])new UnityScript.Lang.Array(reloadingAnimations).ToBuiltin(typeof(string));
		}
	}
	
	/// <summary>
	/// Sets up sighting only for guns that have a ParentPivot/Unsighted_Pivot; without it canSight
	/// stays false and non-forced Sight calls return at once. It creates fixed destination pivots
	/// for right- and left-handed unsighted poses.
	/// </summary>
	public virtual void  InitSighting ()
	{
		if (!transform.Find("ParentPivot/Unsighted_Pivot")) {
			return;
		}
		if (GlobalControl.debugDisplay) GlobalControl.DebugShow("InitSighting(): Sighted weapon detected");
		canSight = true;
		weaponPivot = transform.Find("ParentPivot/Unsighted_Pivot");
		sightedPivot = transform.Find("ParentPivot/Sighted_Pivot");
		// A separate object keeps the starting pose, because weaponPivot itself moves while
		// sighting.
		GameObject unsightedPivotObject = new GameObject("Unsighted_Pivot_Destination");
		unsightedPivotObject.transform.position = weaponPivot.position;
		unsightedPivotObject.transform.rotation = weaponPivot.rotation;
		unsightedPivotObject.transform.parent = transform;
		unsightedPivot = unsightedPivotObject.transform;
		leftPivot = new GameObject("LeftPivot").transform;
		leftPivot.parent = transform.Find("ParentPivot");
		leftPivot.position = unsightedPivot.position;
		leftPivot.rotation = unsightedPivot.rotation;
		GameObject scopePivotObject;
		// Mirrors the unsighted pivot across the sighted pivot on x: with unsighted x 0.3 and
		// sighted x 0, the left pivot sits at x -0.3.
		float offsetLeftPivotX = sightedPivot.position.x - (unsightedPivot.position.x - sightedPivot.position.x);
		leftPivot.position = new Vector3(offsetLeftPivotX, leftPivot.position.y, leftPivot.position.z);
		if (!GlobalControl.RIGHTHANDED) {
			SwitchUnsighted();
		}
		// The gun camera's starting field of view is the base that Sight zooms from and returns
		// to.
		defaultGunFOV = GetComponent<Camera>().fieldOfView;
		reflexSightMultiplier = GlobalControl.REFLEXSIGHTMULTIPLIER;
		GlobalControl.DebugShow("InitSighting(): Sighted weapon init completed");
		if ((GlobalControl.CURRENTGAMEMODE == GameMode.MarksmanRange || allowScoping) && !useSimpleScopingMethod) {
			canSight = true;
			scopePivotObject = new GameObject("ScopeGUI");
			scopePivotObject.transform.position = new Vector3(0.5f, 0.5f, 0);
			scopePivotObject.transform.localScale = new Vector3(1, 1, 1);
			scopePivotObject.AddComponent<GUITexture>();
			scopeGui = scopePivotObject.GetComponent<GUITexture>();
			scopeGui.texture = (Texture2D)Resources.Load("ScopeHuds/Map_Reticle_SVG", typeof(Texture2D));
			scopePivotObject.transform.parent = transform;
			scopePivotObject.SetActive(false);
		}
	}
	
	public virtual void  InitAmmoCountGUI ()
	{
		rangeHandler.UpdateAmmoDisplayGUI(ammo);
	}
	
	/// <summary>
	/// Builds an inactive pool of tracer objects under a container on this object, then the start
	/// pivot used for unsighted tracers.
	/// </summary>
	public virtual void  InitTracers ()
	{
		tracerTrans = new Transform[tracerPoolSize];
		tracerObj = new GameObject[tracerPoolSize];
		GameObject tracerContainer = new GameObject("TracerContainer");
		tracerContainer.transform.parent = transform;
		for (int i = 0; i < tracerTrans.Length; i++) {
			tracerObj[i] = (GameObject)Instantiate(Resources.Load("Particles/Tracer"), Vector3.zero, Quaternion.identity);
			tracerTrans[i] = tracerObj[i].transform;
			tracerTrans[i].parent = tracerContainer.transform;
			tracerTrans[i].localScale = new Vector3(0.5f, 0.5f, 1);
			tracerObj[i].SetActive(false);
		}
		InitTracerPivot();
	}
	
	public virtual void  InitTracerPivot ()
	{
		GameObject tracerPivotObject = new GameObject("TracerStartPivot");
		tracerCamPivot = tracerPivotObject.transform;
		tracerCamPivot.position = Camera.main.transform.position;
		tracerCamPivot.parent = Camera.main.transform;
		// Mirrors the tracer start to the left side for left-handed play.
		float adjustment = !GlobalControl.RIGHTHANDED ? -1f : 1f;
		tracerCamPivot.localPosition = new Vector3(0.5f * adjustment, -0.3f, 2);
	}
	
	/// <summary>
	/// When a secondary scope exists its reticle is built first, so the active scope's reticle and
	/// material are the ones left stored afterwards.
	/// </summary>
	public virtual void  InitReticle ()
	{
		if (GlobalControl.SECONDARYSCOPE != null) {
			InitReticle(GlobalControl.SECONDARYSCOPE);
		}
		InitReticle(GlobalControl.ACTIVESCOPE);
	}
	
	/// <summary>
	/// Spawns the reticle prefab for the attachment's type under its lens object, or under
	/// ObjectsToParent when no lens is found, and places it on the Sight_Reticle marker of the
	/// attached prefab. The reticle starts fully transparent until sighting fades it in.
	/// </summary>
	public virtual void  InitReticle (Attachment attachment)
	{
		string reticleSpawnParentName = attachment.shortNameOfItem + "/M_Lens_Range";
		if ((bool)GameObject.Find(reticleSpawnParentName)) {
			reticleParent = GameObject.Find(reticleSpawnParentName);
		}
		else {
			reticleParent = GameObject.Find("ObjectsToParent");
		}
		switch (attachment.attachmentType) {
				case AttachmentType.ReflexScope:
				reflexReticle = (GameObject)Instantiate(Resources.Load("ScopeHuds/ReflexReticle") as GameObject, reticleParent.transform.position, Quaternion.identity);
				break;
			
				case AttachmentType.SniperScope:
				reflexReticle = (GameObject)Instantiate(Resources.Load("ScopeHuds/ScopeReticle") as GameObject, reticleParent.transform.position, Quaternion.identity);
				break;
			
				case AttachmentType.Scope:
				reflexReticle = (GameObject)Instantiate(Resources.Load("ScopeHuds/ScopeReticle") as GameObject, reticleParent.transform.position, Quaternion.identity);
				break;
		}
		// Layer 8 holds the reticle on its own layer in the scene's layer setup.
		reflexReticle.layer = 8;
		string pivotParentName = "A_P_" + attachment.shortNameOfItem + "(Clone)/Sight_Reticle";
		bool foundMatch = false;
		GameObject retPos = GameObject.Find(pivotParentName);
		if ((bool)retPos) {
			foundMatch = true;
		}
		else {
			pivotParentName = "A_U_" + attachment.shortNameOfItem + "(Clone)/Sight_Reticle";
			retPos = GameObject.Find(pivotParentName);
			if ((bool)retPos) {
				foundMatch = true;
			}
		}
		if (foundMatch) {
			reflexReticle.transform.position = retPos.transform.position;
		}
		else {
			Debug.Log(" No reticle Found");
		}
		reflexReticle.transform.parent = reticleParent.transform;
		// Saved local position lets reload and fire coroutines reattach the reticle after
		// parenting it to the gun.
		reticleResetPos = reflexReticle.transform.localPosition;
		reflexRetMaterial = reflexReticle.GetComponent<Renderer>().material;
		if ((bool)reflexRetMaterial) {
			// The attachment is treated as a Sight to read its reticle index.
			Sight sightAttachment = attachment as Sight;
			SetReticleTexture(sightAttachment.reticleIndex, attachment);
			switch (sightAttachment.attachmentType) {
					case AttachmentType.SniperScope:
					// Sniper scopes also have a scope panel, whose material SetReticleAlpha fades
					// when the gun cannot rotate.
					scopeHUD = reflexReticle.transform.Find("ScopePanel").gameObject.GetComponent<Renderer>().material;
					reflexRetMaterial.color = Color.black;
					break;
				
					case AttachmentType.Scope:
					reflexRetMaterial.color = Color.black;
					break;
				
					case AttachmentType.ReflexScope:
					reflexRetMaterial.color = GlobalControl.RETICLECOLOUR;
					break;
			}
			// Alpha 0 hides the reticle until Sight fades it in.
			int noVis = 0;
			Color col = reflexRetMaterial.color;
			col.a = noVis;
			reflexRetMaterial.color = col;
		}
	}
	
	public virtual void  SetReticleTexture (int reticleID)
	{
		SetReticleTexture(reticleID, GlobalControl.ACTIVESCOPE);
	}
	
	/// <summary>
	/// Loads a reticle texture by type and index. Reflex sights always use ReflexReticle_1; scopes
	/// use ScopeReticle_ followed by the index.
	/// </summary>
	public virtual void  SetReticleTexture (int reticleID, Attachment attachment)
	{
		if (!(bool)reflexRetMaterial) {
			return;
		}
		// Index 999 picks a random reticle 1 to 9 (the upper bound is exclusive) and tints it red.
		if (reticleID == 999) {
			reticleID = UnityEngine.Random.Range(1, 10);
			reflexRetMaterial.color = Color.red;
		}
		Sight sightAttachment = attachment as Sight;
		switch (attachment.attachmentType) {
				case AttachmentType.ReflexScope:
				reflexRetMaterial.mainTexture = (Texture2D)Resources.Load("ScopeHuds/ReflexReticle_" + 1);
				break;
			
				case AttachmentType.SniperScope:
				reflexRetMaterial.mainTexture = (Texture2D)Resources.Load("ScopeHuds/ScopeReticle_" + reticleID);
				break;
			
				case AttachmentType.Scope:
				reflexRetMaterial.mainTexture = (Texture2D)Resources.Load("ScopeHuds/ScopeReticle_" + reticleID);
				break;
		}
	}
	
	/// <summary>
	/// Sets the reticle's alpha, and for sniper scopes (canRotateGun false) the scope panel's alpha
	/// as well, which requires that scopeHUD was found in InitReticle.
	/// </summary>
	public virtual void  SetReticleAlpha (float value)
	{
		if ((bool)reflexRetMaterial) {
			float alpha = value;
			Color colorRef = reflexRetMaterial.color;
			colorRef.a = alpha;
			reflexRetMaterial.color = colorRef;
		}
		if (!canRotateGun) {
			float alphaScope = value;
			Color colorRef = scopeHUD.color;
			colorRef.a = alphaScope;
			scopeHUD.color = colorRef;
		}
	}
	
	/// <summary>
	/// The gun sways every frame except while a sniper scope is sighted; lighting is matched every
	/// frame.
	/// </summary>
	public virtual void  Update ()
	{
		if (canRotateGun) {
			RotateGun();
		}
		else if (!isSighted) {
			RotateGun();
		}
		MatchLighting();
	}
	
	/// <summary>
	/// Runs once from RotateGun. Heavier guns turn in more slowly: weight is mapped from 0–20 onto
	/// 25–1, so weight 10 gives a turn speed of 13.
	/// </summary>
	public virtual void  InitRotateGun ()
	{
		initRotation = false;
		WeaponCharacteristics stats = GlobalControl.ACTIVEWEAPON.characteristics;
		float weightLerpValue = Mathf.InverseLerp(0, 20, stats.weight);
		turnInSpeed = Mathf.Lerp(25, 1, weightLerpValue);
		minRot = gunRotationReset.eulerAngles.y - 7;
		maxRot = gunRotationReset.eulerAngles.y + 7;
	}
	
	/// <summary>
	/// Makes the gun lag behind view turns. It finds the player object (up to six tries), eases the
	/// pivot back toward its rest rotation, then pushes it opposite to this frame's view turn and
	/// clamps each axis with ClampAngle. The reticle texture is also shifted as the gun yaws off
	/// centre.
	/// </summary>
	public virtual void  RotateGun ()
	{
		if (initRotation) {
			InitRotateGun();
		}
		if (!(bool)playerTransform) {
			if (playerLinkTries > 5) {
				return;
			}
			if ((bool)(GameObject.Find("FirstPersonControls(Clone)/First Person Controls/Player"))) {
				playerTransform = GameObject.Find("FirstPersonControls(Clone)/First Person Controls/Player").transform;
			}
			playerLinkTries++;
		}
		else if (PlaybackHandler.PLAYBACK_isPlayback && camTrans == null) {
			if (GlobalControl.debugDisplay) {
				MonoBehaviour.print("RotateGun(): Camera has vanished, return until we find it. (Morgan must be proud of this one)");
			}
		}
		else {
			if (isSighted) {
				// At 125 × deltaTime the blend reaches 1 at around 125 fps or less, so a sighted
				// gun snaps back almost at once.
				weaponPivot.rotation = Quaternion.Slerp(weaponPivot.rotation, gunRotationReset, Time.deltaTime * sightedResetSpeed);
			}
			else {
				weaponPivot.rotation = Quaternion.Slerp(weaponPivot.rotation, gunRotationReset, Time.deltaTime * rotationReturnSpeed);
			}
			currentRot = weaponPivot.localEulerAngles;
			// Control style 0 follows the camera; other styles follow the player body.
			if (GlobalControl.CONTROLSTYLE == 0) {
				playerRot = camTrans.localEulerAngles;
			}
			else {
				playerRot = playerTransform.localEulerAngles;
			}
			// Adds how far the view turned since last frame in the opposite direction; a 2° turn
			// right pushes the gun 2° left before the lerp.
			idealRot = weaponPivot.localEulerAngles + (lastFrameRotation - playerRot);
			if (isSighted) {
				// Sighted guns turn in at 12% of the normal speed.
				finalTurnSpeed = turnInSpeed * turningSightedMultiplier;
			}
			else {
				finalTurnSpeed = turnInSpeed;
			}
			newRot.x = ClampAngle(Mathf.LerpAngle(currentRot.x, idealRot.x, Time.deltaTime * finalTurnSpeed));
			newRot.y = ClampAngle(Mathf.LerpAngle(currentRot.y, idealRot.y, Time.deltaTime * finalTurnSpeed));
			newRot.z = ClampAngle(Mathf.LerpAngle(currentRot.z, idealRot.z, Time.deltaTime * finalTurnSpeed));
			weaponPivot.localEulerAngles = newRot;
			if ((bool)reflexRetMaterial) {
				if (!(newRot.y <= enableOffsetAngle) && !(newRot.y >= 150)) {
					// Inside ±enableOffsetAngle the offset is zero; just past it the texture
					// slides by the excess, e.g. yaw 5.5 gives an offset of -0.5, capped at -1.
					reflexRetMaterial.SetTextureOffset("_MainTex", new Vector2(Mathf.Clamp(enableOffsetAngle - newRot.y, -1, 0), 0));
				}
				else if (!(newRot.y >= 360 - enableOffsetAngle) && !(newRot.y <= 150)) {
					reflexRetMaterial.SetTextureOffset("_MainTex", new Vector2(Mathf.Clamp(enableOffsetAngle - newRot.y - 360, -1, 0), 0));
				}
				else {
					reflexRetMaterial.SetTextureOffset("_MainTex", Vector2.zero);
				}
			}
			if (GlobalControl.CONTROLSTYLE == 0) {
				// Stored last so the next frame's difference covers only one frame of view
				// movement.
				lastFrameRotation = camTrans.localEulerAngles;
			}
			else {
				lastFrameRotation = playerTransform.localEulerAngles;
			}
		}
	}
	
	/// <summary>
	/// Feeds the gun's reflection-shader materials the quality handler's cubemap once, then every
	/// frame gives them a rotation matrix from the camera (or the player when no camera is cached)
	/// so reflections turn with the view.
	/// </summary>
	public virtual void  MatchLighting ()
	{
		if (!(bool)playerTransform || !GlobalControl.USEREFLECTIONSHADERS) {
			return;
		}
		if (cubeMaterials.Length == 0) {
			Shader shader = Shader.Find("Custom/GunShader");
			if (Gun.GetComponentsInChildren<Renderer>() is Renderer[]) {
				Renderer[] renderList = (Renderer[])Gun.GetComponentsInChildren<Renderer>();
				Material[] tempMats = new Material[0];
				Texture2D cubeMap = null;
				cubeMap = QualityHandler.GetInstance().GetCubemap();
				foreach (Renderer renderL in renderList) {
					Material currentMaterial = renderL.sharedMaterial;
					if (!(bool)currentMaterial) {
						continue;
					}
					// Skips materials already collected so a material shared by several renderers
					// is set up once.
					bool match = false;
					foreach (Material tempMat in tempMats) {
						if (tempMat == currentMaterial) {
							match = true;
						}
					}
					if (!match) {
						if (currentMaterial.shader == shader) {
							if (GlobalControl.debugDisplay) Debug.Log(" Found a material " + currentMaterial.name);
							tempMats = (Material[])RuntimeServices.AddArrays(typeof(Material), tempMats, new Material[]{currentMaterial});
							currentMaterial.SetTexture("_ReflTex", cubeMap);
						}
						else if (GlobalControl.debugDisplay) Debug.Log(" Not a cubemap shader " + currentMaterial.name);
					}
					else if (GlobalControl.debugDisplay) Debug.Log(" Duplicate registered " + currentMaterial.name);
				}
				cubeMaterials = tempMats;
				if (GlobalControl.debugDisplay) Debug.Log(" We have " + cubeMaterials.Length + " Cube Materials");
			}
		}
		Quaternion rot = new Quaternion();
		if ((bool)camTrans) {
			rot = Quaternion.Euler(Camera.main.transform.eulerAngles);
		}
		else {
			rot = Quaternion.Euler(playerTransform.eulerAngles);
		}
		Matrix4x4 matrix = new Matrix4x4();
		matrix.SetTRS(Vector3.zero, rot, new Vector3(1, 1, 1));
		foreach (Material matie in cubeMaterials) {
			matie.SetMatrix("_Rotation", matrix);
		}
	}
	
	/// <summary>
	/// Keeps an angle within the yaw limits around rest, handling the 0/360 wrap. With rest yaw 0
	/// the limits are -7 and 7: 350 falls in (180, 360] and is clamped to [353, 360], giving 353;
	/// 10 is clamped to 7; 365 first becomes 5.
	/// </summary>
	public virtual float ClampAngle (float angle)
	{
		if (!(angle <= 180) && !(angle > 360)) {
			angle = Mathf.Clamp(angle, minRot + 360, 360);
		}
		else {
			if (!(angle <= 360)) {
				angle -= 360;
			}
			angle = Mathf.Clamp(angle, minRot, maxRot);
		}
		return angle;
	}
	
	/// <summary>
	/// Each frame moves the spread a fraction of the way back to the minimum: at speed 1.25 and
	/// 0.02 s per frame, 2.5% of the remaining spread is recovered. Sighted recovery uses the
	/// faster sighted speed.
	/// </summary>
	public virtual IEnumerator RecoilShrink ()
	{
		while (true) {
			if (isSighted) {
				currentBallisticSpread = Mathf.Lerp(currentBallisticSpread, minimumBallisticSpread, Time.deltaTime * sightedRecoilRecoverySpeed);
			}
			else {
				currentBallisticSpread = Mathf.Lerp(currentBallisticSpread, minimumBallisticSpread, Time.deltaTime * recoilRecoverySpeed);
			}
			yield return null;
		}
	}
	
	/// <summary>
	/// Animates a pooled tracer from the weapon toward a hit point. Only every third request is
	/// drawn, and hits closer than 5 units are skipped.
	/// </summary>
	public virtual IEnumerator FireTracer (Vector3 startPos, Vector3 endPos)
	{
		tracersTriggered = tracersTriggered + 1;
		if (tracersTriggered % tracerSpacing == 0) {
			if (Vector3.Distance(startPos, endPos) >= 5f) {
				if (tracersTriggered != 0) {
					tracerCurrent = tracerCurrent + 1;
				}
				// Wraps the round-robin index back to the first tracer after the last.
				if (tracerCurrent > tracerTrans.Length - 1) {
					tracerCurrent = 0;
				}
				int currentPool = tracerCurrent;
				Vector3 trueStartPos = new Vector3 ();
				if (!(bool)tracerCamPivot) {
					InitTracerPivot();
				}
				// Sighted tracers start just below the given start point; unsighted ones start at
				// the side pivot.
				if (isSighted) {
					trueStartPos = startPos;
					trueStartPos.y -= 0.3f;
				}
				else {
					trueStartPos = tracerCamPivot.position;
				}
				tracerTrans[currentPool].position = trueStartPos;
				tracerTrans[currentPool].LookAt(endPos);
				float startTime = Time.time;
				float length = 0;
				tracerObj[currentPool].SetActive(true);
				while (length < 1) {
					// Progress is elapsed time × tracerSpeed, so each tracer takes 0.2 s to arrive
					// whatever the distance.
					length = (Time.time - startTime) * tracerSpeed;
					tracerTrans[currentPool].position = Vector3.Lerp(trueStartPos, endPos, length);
					yield return null;
				}
				tracerObj[currentPool].SetActive(false);
				yield break;
			}
		}
	}
	
	/// <summary>
	/// Adds one step of recoil spread, clamped between the minimum and maximum. Shotguns add a
	/// fifth of the step, and Fire calls this once per shot for them rather than once per pellet.
	/// </summary>
	public virtual void  BallisticRecoil ()
	{
		if (GlobalControl.ACTIVEWEAPON.weaponType == WeaponType.Shotgun) {
			currentBallisticSpread += recoilIncreaseSpeed * 0.2f;
			currentBallisticSpread = Mathf.Clamp(currentBallisticSpread, minimumBallisticSpread, maximumBallisticSpread);
		}
		else {
			currentBallisticSpread += recoilIncreaseSpeed;
			currentBallisticSpread = Mathf.Clamp(currentBallisticSpread, minimumBallisticSpread, maximumBallisticSpread);
		}
	}
	
	/// <summary>
	/// Kicks the camera by a random amount scaled by instability (1 - stability) and returns at
	/// once if a nudge is already running. Pitch only moves by a negative amount, yaw either way.
	/// </summary>
	public virtual IEnumerator NudgeRecoil ()
	{
		if (isNudging) {
			yield break;
		}
		isNudging = true;
		float maxOffset = 1 - GlobalControl.STABILITY[GlobalControl.ACTIVEWEAPON.weaponID];
		Vector2 newNudge = new Vector2(UnityEngine.Random.Range(-maxOffset, 0), UnityEngine.Random.Range(-maxOffset, maxOffset));
		Vector2 destination = new Vector2(camTrans.localEulerAngles.x + newNudge.x, camTrans.localEulerAngles.y + newNudge.y);
		float lerpAmount = 0;
		// Steps the blend 0, 0.25, 0.5, 0.75, 1 over five frames; each step blends from the
		// current angle, and the last reaches the destination.
		while (lerpAmount <= 1f) {
			camTrans.localEulerAngles = new Vector3(Mathf.LerpAngle(camTrans.localEulerAngles.x, destination.x, lerpAmount), camTrans.localEulerAngles.y, camTrans.localEulerAngles.z);
			camTrans.localEulerAngles = new Vector3(camTrans.localEulerAngles.x, Mathf.LerpAngle(camTrans.localEulerAngles.y, destination.y, lerpAmount), camTrans.localEulerAngles.z);
			int slowerNudgeBackToCenter = 0;
			// Roll is held at zero throughout the nudge.
			camTrans.localEulerAngles = new Vector3(camTrans.localEulerAngles.x, camTrans.localEulerAngles.y, slowerNudgeBackToCenter);
			yield return null;
			lerpAmount += 0.25f;
		}
		isNudging = false;
	}
	
	/// <summary>
	/// Handles one trigger pull. It applies the release and interrupt flags, gates the shot,
	/// handles reloading on low ammo, locks for Semi and Burst, plays animation and sound, uses a
	/// round, then casts rays (or starts a ballistic round in MarksmanRange) and finally reloads
	/// after the last round.
	/// </summary>
	public virtual void  Fire ()
	{
		// First shot of a new press goes back to the base recoil recovery speed.
		if (released) {
			released = false;
			recoilRecoverySpeed = baseRecoilRecoverySpeed;
		}
		GlobalControl.CURRENTRANGEHANDLER.SetTutCounting(true, true);
		if (isReloading && ammo > 0 && canInterruptReload) {
			isReloadInterrupted = true;
			if (GlobalControl.debugDisplay) Debug.Log("Reload interrupted");
		}
		if (!TestIfCanFire()) {
			return;
		}
		// With one round left the shot is fired and a reload follows; with none, a reload starts
		// and nothing is fired.
		if (ammo < 2) {
			if (ammo == 1) {
				reloadAfterShot = true;
			}
			else {
				if (!isReloading) {
					StartCoroutine(Reload());
				}
				return;
			}
		}
		// The reload announcement plays once per magazine: when three or fewer rounds remain in
		// magazines over three, or fewer than three in MarksmanRange. Reload clears the flag.
		if ((maxMagCapacity > 3 && ammo <= 3) || (GlobalControl.CURRENTGAMEMODE == GameMode.MarksmanRange && ammo < 3)) {
			if (!didSuggestReload) {
				didSuggestReload = true;
				AudioHandler.LoadAnnounce(Announcement.Radio_Reload);
			}
		}
		switch (fireMode) {
				case FireModes.Burst:
				// Counts shots in the burst and locks the trigger once burstLimit is reached, e.g.
				// a limit of 3 allows shots 1–3 and then waits for HandleRelease.
				if (burstCount <= burstLimit) {
					burstCount++;
					if (burstCount == burstLimit) {
						lockUntilRelease = true;
						recoilRecoverySpeed = adjustedRecoilRecoverySpeed;
					}
				}
				break;
			
				case FireModes.Semi:
				lockUntilRelease = true;
				recoilRecoverySpeed = adjustedRecoilRecoverySpeed;
				break;
		}
		if (hasFiringAnimations) {
			// Started before SetAmmo, so the coroutine's first frame still sees the pre-shot count
			// and can pick the empty clip when ammo is 1.
			StartCoroutine(HandleFireAnimation());
		}
		timeLastFired = Time.time;
		PlayFireSound();
		SetAmmo(ammo - 1);
		if (!PlaybackHandler.PLAYBACK_isPlayback) {
			rangeHandler.UpdateAmmoDisplayGUI(ammo);
		}
		if (cycleFire) {
			StartCoroutine(HandleChargedFire());
		}
		// Playback replays stop here, before any rays are cast.
		if (PlaybackHandler.PLAYBACK_isPlayback) {
			return;
		}
		if (GlobalControl.CURRENTGAMEMODE != GameMode.MarksmanRange) {
			if (GlobalControl.ACTIVEWEAPON.weaponType == WeaponType.Shotgun) {
				// Shotgun recoil is added before the pellets, so every pellet in one shot shares
				// the same spread.
				BallisticRecoil();
			}
			float tempOriginalFOV = scopeCam.fieldOfView;
			if (isSighted) {
				// The scope camera is also the main camera, so restoring the default field of view
				// while casting keeps a screen-space spread at the same angle as unzoomed fire.
				scopeCam.fieldOfView = defaultFOV;
			}
			if (isSighted) {
				hipOffset = 1f;
				effectiveWeaponTypeHipMultiplier = 1f;
			}
			else {
				// Hip fire multiplies the scatter by HIPMULTIPLIER and the barrel-based
				// multiplier; sighted fire uses 1 for both.
				hipOffset = GlobalControl.HIPMULTIPLIER;
				effectiveWeaponTypeHipMultiplier = weaponTypeHipMultiplier;
			}
			// One ray per pellet: five for shotguns, one otherwise.
			for (int i = 0; i < decalCount; i++) {
				RaycastBullet();
			}
			hitATarget = 0;
			if (isSighted) {
				scopeCam.fieldOfView = tempOriginalFOV;
			}
			// Other weapons add recoil after the rays, so a first shot uses the spread from before
			// it was fired.
			if (GlobalControl.ACTIVEWEAPON.weaponType != WeaponType.Shotgun) {
				BallisticRecoil();
			}
		}
		else {
			StartCoroutine(FireBallisticRound());
			hitATarget = 0;
		}
		// With cycleFire the reload is left to HandleChargedFire after the charge animation.
		if (reloadAfterShot && !cycleFire) {
			if (!isReloading) {
				StartCoroutine(Reload());
			}
		}
	}
	
	/// <summary>
	/// Casts one ray from the main camera through a scattered screen point and passes hits to
	/// BulletImpact. The point is the screen centre plus a random offset within ±(spread +
	/// accuracyOffset × hip multiplier) × hipOffset of the screen size; spread 0.02, offset 0.005,
	/// multiplier 1 and hipOffset 2 give ±0.05, i.e. between 45% and 55% of the width.
	/// </summary>
	public virtual void  RaycastBullet ()
	{
		Vector3 pos = new Vector3();
		pos = new Vector3(Screen.width * (0.5f + UnityEngine.Random.Range(-currentBallisticSpread - accuracyOffset * effectiveWeaponTypeHipMultiplier, currentBallisticSpread + accuracyOffset * effectiveWeaponTypeHipMultiplier) * hipOffset), Screen.height * (0.5f + UnityEngine.Random.Range(-currentBallisticSpread - accuracyOffset * effectiveWeaponTypeHipMultiplier, currentBallisticSpread + accuracyOffset * effectiveWeaponTypeHipMultiplier) * hipOffset), 0);
		Ray ray = Camera.main.ScreenPointToRay(pos);
		if (!penetrationRounds) {
			RaycastHit hit = new RaycastHit();
			if (Physics.Raycast(ray, out hit, 150)) {
				BulletImpact(hit);
			}
		}
		else {
			int maxGuesses = 3;
			float distance = 150;
			RaycastHit hit = new RaycastHit();
			// More than eight penetrations hit every collider along the 150-unit ray.
			if (extraPenetrations > 8) {
				RaycastHit[] hits = null;
				hits = Physics.RaycastAll(ray, distance);
				for (int i = 0; i < hits.Length; i++) {
					BulletImpact(hits[i]);
				}
			}
			else if (Physics.Raycast(ray, out hit, distance)) {
				BulletImpact(hit);
				// Otherwise after the first hit up to three more rays start penetrationOffset past
				// each hit point, stopping at the first miss.
				for (int i = 0; i < maxGuesses; i++) {
					if (Physics.Raycast(hit.point + penetrationOffset * ray.direction, ray.direction, out hit, 150)) {
						BulletImpact(hit);
					}
					else {
						break;
					}
				}
			}
		}
	}
	
	public virtual void  SubtractAmmo (int amountToSubtract)
	{
		SetAmmo(ammo - amountToSubtract);
	}
	
	/// <summary>
	/// The one place ammo changes during play, keeping the belt helper and the ammo display in step
	/// with the static count.
	/// </summary>
	public virtual void  SetAmmo (int newAmmo)
	{
		ammo = newAmmo;
		if ((bool)controller_AmmoBelt) {
			controller_AmmoBelt.AdjustBeltAmmo(ammo);
		}
		rangeHandler.UpdateAmmoDisplayGUI(ammo);
	}
	
	/// <summary>
	/// Refills to capacity and resets the belt, without updating the ammo display.
	/// </summary>
	public virtual void  ResetAmmoBelt ()
	{
		ammo = maxMagCapacity;
		if ((bool)controller_AmmoBelt) {
			controller_AmmoBelt.AdjustBeltAmmo(maxMagCapacity, true);
		}
	}
	
	public virtual void  SetAmmoBeltHelper (AmmoBeltHelper helper)
	{
		controller_AmmoBelt = helper;
	}
	
	public virtual void  ImpactParticle (RaycastHit hit)
	{
		ImpactParticle(hit, false);
	}
	
	/// <summary>
	/// Creates a shot decal and plays a pooled impact effect at the hit. The slot is type + copy ×
	/// 12; a metal hit with caliberAdjustment 1 is type 5, and with its copy counter at 2 it uses
	/// slot 5 + 24 = 29. isSuper also plays the slot one below, the small variant of the same copy.
	/// </summary>
	public virtual void  ImpactParticle (RaycastHit hit, bool isSuper)
	{
		rangeHandler.CreateShotDecal(hit);
		if ((bool)particleSys) {
			int impactParticleType = 0;
			int particleSysToUse = 0;
			bool enforceTrack = false;
			switch (hit.collider.tag) {
					case "Impact_Metal":
					impactParticleType = 4 + caliberAdjustment;
					particleSysToUse = impactParticleType + impactParticleIndex[impactParticleType] * impactParticleAmount;
					break;
				
					case "Impact_Concrete":
					impactParticleType = 0 + caliberAdjustment;
					particleSysToUse = impactParticleType + impactParticleIndex[impactParticleType] * impactParticleAmount;
					break;
				
					case "Impact_Wood":
					impactParticleType = 6 + caliberAdjustment;
					particleSysToUse = impactParticleType + impactParticleIndex[impactParticleType] * impactParticleAmount;
					break;
				
					case "Impact_Dust":
					impactParticleType = 2 + caliberAdjustment;
					particleSysToUse = impactParticleType + impactParticleIndex[impactParticleType] * impactParticleAmount;
					break;
				
					// Paper targets keep the default slot here and return in the next switch
					// before any particle plays; only the decal is made for them.
					case "PaperTarget":
					break;
				
					default:
					// Unknown surfaces use the wood effect, and flames spawned on them follow the
					// hit collider.
					enforceTrack = true;
					impactParticleType = 6 + caliberAdjustment;
					particleSysToUse = impactParticleType + impactParticleIndex[impactParticleType] * impactParticleAmount;
					break;
			}
			switch (hit.collider.tag) {
					case "PaperTarget":
					return;
				
					case "PaperTarget2":
					return;
			}
			int impactFire = 0;
			if (explosiveRounds) {
				impactParticleType = 8;
				impactParticleType += caliberAdjustment;
				particleSysToUse = impactParticleType + impactParticleIndex[impactParticleType] * impactParticleAmount;
			}
			// Incendiary rounds are checked after explosive, so when both flags are set the
			// incendiary effect is used.
			if (incendiaryRounds) {
				impactParticleType = 10;
				impactParticleType += caliberAdjustment;
				particleSysToUse = impactParticleType + impactParticleIndex[impactParticleType] * impactParticleAmount;
			}
			if (explosiveRounds || incendiaryRounds) {
				// Special rounds also replay the pool entry at index impactFire at the hit point.
				impactParticlePos[impactFire].position = hit.point;
				impactParticlePos[impactFire].rotation = Quaternion.LookRotation(hit.normal);
				impactParticleSys[impactFire].Stop();
				impactParticleSys[impactFire].Clear();
				impactParticleSys[impactFire].Play();
				if (incendiaryRounds) {
					// Reseeding from fireRandomSeed plus a counter makes the flame rolls the same
					// on every run of the same weapon and event.
					UnityEngine.Random.seed = fireRandomSeed + fireRandomIndexAdjustment;
					int doEffect = UnityEngine.Random.Range(0, 1000 + fireRandomIndexAdjustment);
					fireRandomIndexAdjustment++;
					// With the counter at 1 and quality 2, the roll is 0–1000 and the threshold
					// 960 + 2 - 120 = 842, so about 16% of hits start a flame; higher quality
					// lowers the threshold.
					if (doEffect >= 960 + fireRandomIndexAdjustment - GlobalControl.RENDERQUALITY * 60) {
						fireParticlePos[fireParticleIndex].position = hit.point;
						fireParticlePos[fireParticleIndex].rotation = Quaternion.LookRotation(hit.normal);
						fireParticleSys[fireParticleIndex].Stop();
						fireParticleSys[fireParticleIndex].Clear();
						fireParticleSys[fireParticleIndex].Play();
						if (enforceTrack) {
							((TrackForSeconds)fireParticleSys[fireParticleIndex].gameObject.GetComponent(typeof(TrackForSeconds))).Init(hit.collider.transform);
						}
						fireParticleIndex = (fireParticleIndex + 1) % fireParticlesAvailable;
					}
				}
			}
			impactParticlePos[particleSysToUse].position = hit.point;
			impactParticlePos[particleSysToUse].rotation = Quaternion.LookRotation(hit.normal);
			impactParticleSys[particleSysToUse].Stop();
			impactParticleSys[particleSysToUse].Clear();
			impactParticleSys[particleSysToUse].Play();
			if (isSuper) {
				particleSysToUse--;
				impactParticlePos[particleSysToUse].position = hit.point;
				impactParticlePos[particleSysToUse].rotation = Quaternion.LookRotation(hit.normal);
				impactParticleSys[particleSysToUse].Stop();
				impactParticleSys[particleSysToUse].Clear();
				impactParticleSys[particleSysToUse].Play();
			}
			// Moves this type to its next copy, wrapping at maxImpactParticles so the oldest
			// effect is reused.
			impactParticleIndex[impactParticleType] = impactParticleIndex[impactParticleType] + 1;
			if (impactParticleIndex[impactParticleType] >= maxImpactParticles) {
				impactParticleIndex[impactParticleType] = 0;
			}
		}
	}
	
	/// <summary>
	/// Resets bulletDamage to the per-ray base, then beyond effective range multiplies it by 0.9
	/// for each started range-length of extra distance. Range 100 and distance 250 gives 150 / 100
	/// = 1.5, so the loop runs twice: 0.81 × base. The result is also left in bulletDamage.
	/// </summary>
	public virtual float CalcDamage (Vector3 originPoint, Vector3 hitPoint)
	{
		float theDistance = Vector3.Distance(originPoint, hitPoint);
		bulletDamage = GlobalControl.CURRENT_AMMO_DAMAGE / decalCount;
		if (!(theDistance <= GlobalControl.ACTIVEWEAPON.characteristics.effectiveRange)) {
			float distanceDifference = GlobalControl.ACTIVEWEAPON.characteristics.effectiveRange;
			float distanceOver = theDistance - GlobalControl.ACTIVEWEAPON.characteristics.effectiveRange;
			float divideAmount = distanceOver / distanceDifference;
			for (int i = 0; i < divideAmount; i++) {
				bulletDamage *= 0.9f;
			}
		}
		return bulletDamage;
	}
	
	/// <summary>
	/// Applies one ray or segment hit. Most tags get an impact effect (sideshow, fruit and misc do
	/// not), a tracer is started when tracer rounds are on, MarksmanRange damage falls off with
	/// distance, and the collider tag decides what is scored on the range handler.
	/// </summary>
	public virtual void  BulletImpact (RaycastHit hit)
	{
		switch (hit.collider.tag) {
				case "SideshowTarget":
				break;
			
				case "Fruit":
				break;
			
				case "Misc":
				break;
			
				default:
				ImpactParticle(hit);
				break;
		}
		if (!(bool)mainCamTrans) {
			mainCamTrans = Camera.main.transform;
		}
		if (tracerRounds) {
			StartCoroutine(FireTracer(mainCamTrans.position, hit.point));
		}
		if (!(bool)camTrans) {
			InitCams();
		}
		// Distance is measured from the cached camera, which InitCams refills if it was lost.
		if (GlobalControl.CURRENTGAMEMODE == GameMode.MarksmanRange) {
			bulletDamage = CalcDamage(camTrans.position, hit.point);
		}
		switch (hit.collider.tag) {
				case "Target":
				rangeHandler.shotsOnTargetFired = rangeHandler.shotsOnTargetFired + 1;
				rangeHandler.lastRay = hit;
				rangeHandler.lastRayKnown = true;
				// Fire has already taken the round, so ammo at zero here means this hit came from
				// the last round.
				if (ammo <= 0) {
					rangeHandler.usedLastAmmoOnLastRay = true;
				}
				else {
					rangeHandler.usedLastAmmoOnLastRay = false;
				}
				rangeHandler.HitTarget(hit.collider.GetInstanceID(), hit.point, (int)bulletDamage);
				// Counts scoring hits for the current shot; Fire resets it after the rays.
				hitATarget++;
				break;
			
				case "TargetHead":
				rangeHandler.shotsOnTargetFired = rangeHandler.shotsOnTargetFired + 1;
				rangeHandler.lastRay = hit;
				rangeHandler.lastRayKnown = true;
				if (ammo <= 0) {
					rangeHandler.usedLastAmmoOnLastRay = true;
				}
				else {
					rangeHandler.usedLastAmmoOnLastRay = false;
				}
				destructableHandler = (DestructableHandler)hit.collider.GetComponent("DestructableHandler");
				destructableHandler.Hit(hit.point);
				hitATarget++;
				break;
			
				case "Wall":
				rangeHandler.usedLastAmmoOnLastRay = false;
				break;
			
				case "DestructableChild":
				rangeHandler.shotsOnTargetFired = rangeHandler.shotsOnTargetFired + 1;
				childColliderHandler = (ChildCollider)hit.collider.GetComponent("ChildCollider");
				childColliderHandler.Hit(hit.point);
				rangeHandler.usedLastAmmoOnLastRay = false;
				break;
			
				case "Destructable":
				rangeHandler.shotsOnTargetFired = rangeHandler.shotsOnTargetFired + 1;
				destructableHandler = (DestructableHandler)hit.collider.GetComponent("DestructableHandler");
				destructableHandler.Hit(hit.point);
				rangeHandler.usedLastAmmoOnLastRay = false;
				break;
			
				case "PaperTarget":
				// Needs paperTarget set by Init or SetPaperTarget.
				paperTarget.AttachDecal(hit.point);
				rangeHandler.usedLastAmmoOnLastRay = false;
				break;
			
				case "RangeExtra":
				rangeHandler.shotsOnTargetFired = rangeHandler.shotsOnTargetFired + 1;
				rangeExtrasHandler = (RangeExtrasHandler)hit.collider.GetComponent("RangeExtrasHandler");
				rangeExtrasHandler.Hit(false);
				rangeHandler.usedLastAmmoOnLastRay = false;
				break;
			
				case "SideshowTarget":
				rangeHandler.shotsOnTargetFired = rangeHandler.shotsOnTargetFired + 1;
				rangeHandler.HitTarget(hit.collider.GetInstanceID(), hit.point, (int)bulletDamage, string.Empty, TypeOfTargetHit.SideShow);
				rangeHandler.usedLastAmmoOnLastRay = false;
				hitATarget++;
				break;
			
				case "Fruit":
				rangeHandler.shotsOnTargetFired = rangeHandler.shotsOnTargetFired + 1;
				rangeHandler.HitTarget(hit.collider.GetInstanceID(), (int)bulletDamage, hit.collider.tag, TypeOfTargetHit.Destructable);
				rangeHandler.usedLastAmmoOnLastRay = false;
				hitATarget++;
				break;
			
				case "Misc":
				rangeHandler.shotsOnTargetFired = rangeHandler.shotsOnTargetFired + 1;
				rangeHandler.HitTarget(hit.collider.GetInstanceID(), (int)bulletDamage, hit.collider.tag, TypeOfTargetHit.Destructable);
				rangeHandler.usedLastAmmoOnLastRay = false;
				hitATarget++;
				break;
			
				default:
				rangeHandler.usedLastAmmoOnLastRay = false;
				break;
		}
	}
	
	public virtual void  SetPaperTarget (PaperTargetHandler paper)
	{
		paperTarget = paper;
	}
	
	/// <summary>
	/// Simulates a MarksmanRange bullet as ten waypoints along the camera's view, each lowered by
	/// the drop table and pushed sideways by a growing deviation, then linecasts segment to segment
	/// with delays between steps. The walk continues after a hit, so later segments can add more
	/// impacts.
	/// </summary>
	public virtual IEnumerator FireBallisticRound ()
	{
		// Deviation grows with inaccuracy: accuracy 0.8 gives up to 1.0. With spread 0.01 the
		// variance is 1, so the x and y offsets fall within ±2 / 10 = ±0.2 per waypoint.
		ballisticDeviation = UnityEngine.Random.Range(0, 1 - GlobalControl.ACCURACY[GlobalControl.ACTIVEWEAPON.weaponID]) * 5;
		float bulletSpreadVariance = currentBallisticSpread * 100;
		Vector3 shotDeviation = new Vector3(UnityEngine.Random.Range(-ballisticDeviation - bulletSpreadVariance, ballisticDeviation + bulletSpreadVariance), UnityEngine.Random.Range(-ballisticDeviation - bulletSpreadVariance, ballisticDeviation + bulletSpreadVariance), UnityEngine.Random.Range(-ballisticDeviation - bulletSpreadVariance, ballisticDeviation - bulletSpreadVariance)) / 10;
		Transform[] waypoints = new Transform[10];
		float currentDistanceCheck = 0;
		float[] verticalDrop = new float[]{0, 0, -5.7f, -19.7f, -43.7f, -79.4f, -129.1f, -195.6f, -282.5f, -393.6f, -533.2f};
		float[] timeDelayPerStep = new float[]{0, 0.1f, 0.3f, 0.4f, 0.6f, 0.8f, 1f, 1.2f, 1.5f, 1.7f, 2f};
		// Effective range clamped to 100–10000, times 0.4: a range of 500 spaces waypoints 200
		// apart, putting the last at 1800.
		stepDistance = Mathf.Clamp(GlobalControl.ACTIVEWEAPON.characteristics.effectiveRange, 100, 10000) * 0.1f * 4;
		GameObject obj = null;
		int i = 0;
		while (i < waypoints.Length) {
			obj = new GameObject("BulletWaypoint_" + i);
			waypoints[i] = obj.transform;
			Vector3 waypointPosition = waypoints[i].position;
			waypointPosition.z = currentDistanceCheck;
			waypoints[i].position = waypointPosition;
			if (i > 0) {
				// Later waypoints are children of the first, so placing the first at the camera
				// carries the whole line with it.
				waypoints[i].parent = waypoints[0];
			}
			currentDistanceCheck += stepDistance;
			i++;
		}
		if (!(bool)mainCamTrans) {
			mainCamTrans = Camera.main.transform;
		}
		waypoints[0].transform.position = mainCamTrans.position;
		waypoints[0].transform.rotation = mainCamTrans.rotation;
		for (i = 0; i < waypoints.Length; i++) {
			// The drop table entry is divided by 39.37 before lowering the waypoint's height.
			float newTrajectoryHeight = waypoints[i].position.y + verticalDrop[i] / 39.37f;
			Vector3 droppedPosition = waypoints[i].position;
			droppedPosition.y = newTrajectoryHeight;
			waypoints[i].position = droppedPosition;
			// Offset scales with the step number, so the bullet drifts further from the aim line
			// the farther it travels.
			waypoints[i].position = waypoints[i].position + shotDeviation * i;
		}
		BallisticRecoil();
		for (i = 0; i < waypoints.Length - 1; i++) {
			RaycastHit hit = new RaycastHit();
			if (Physics.Linecast(waypoints[i].transform.position, waypoints[i + 1].transform.position, out hit)) {
				BulletImpact(hit);
			}
			// Waits the table's time difference between steps, e.g. step 2 waits 0.3 - 0.1 = 0.2
			// s; the first step waits nothing.
			yield return new WaitForSeconds((timeDelayPerStep[i] - timeDelayPerStep[Mathf.Clamp(i - 1, 0, 100)]) * delayMultiplier);
		}
		for (i = 0; i < waypoints.Length; i++) {
			UnityEngine.Object.Destroy(waypoints[i].gameObject);
		}
		yield break;
	}
	
	/// <summary>
	/// fsManager only exists when fire select was enabled in Init.
	/// </summary>
	public virtual void  ChangeFireMode ()
	{
		fsManager.ToggleFireMode();
		menuInterface.SetRangeFireModeText(fireSelectProps.GetFireModeName());
	}
	
	public virtual void  FireGrenade ()
	{
		FireLauncher();
	}
	
	public virtual void  ReloadPerfect ()
	{
		perfectReload = true;
	}
	
	/// <summary>
	/// A tap during a generic reload sets isGenReloadGame instead of starting another reload.
	/// </summary>
	public virtual void  ReloadButtonTap ()
	{
		if (!isGenReloading) {
			StartCoroutine(Reload());
		}
		else {
			isGenReloadGame = true;
		}
	}
	
	/// <summary>
	/// Runs a full reload. It unsights first and re-sights afterwards, detaches a MarksmanRange
	/// sniper reticle while the gun animates, then refills either by magazine or one round at a
	/// time. Afterwards it restores the slide and, for a partial reload with an alternate slide,
	/// poses the gun at the first frame of the fire clip.
	/// </summary>
	public virtual IEnumerator Reload ()
	{
		bool sightedBeforeReload = false;
		reloadAfterShot = false;
		bool resetSlidePosition = false;
		if (!useStripperClip && ammo > 0) {
			// A partial reload with an alternate slide shows the normal slide during the reload.
			if (weaponHasAlternateSlide) {
				resetSlidePosition = true;
				slideS.SetActive(true);
				slideR.SetActive(false);
			}
		}
		didSuggestReload = false;
		if (isReloading) {
			yield break;
		}
		bool detachSight = false;
		if (GlobalControl.CURRENTGAMEMODE == GameMode.MarksmanRange) {
			if (GlobalControl.ACTIVESCOPE != null && GlobalControl.ACTIVESCOPE.attachmentType == AttachmentType.SniperScope) {
				detachSight = true;
			}
			if (detachSight) {
				// The sniper reticle follows the gun during the reload animation and is put back
				// afterwards.
				reflexReticle.transform.parent = Gun.transform;
			}
		}
		if (isSighted && !PlaybackHandler.PLAYBACK_isPlayback) {
			// isReloading is set before the forced Sight call, which toggles the sighted gun back
			// out.
			isReloading = true;
			if (!detachSight) {
				sightedBeforeReload = true;
				StartCoroutine(Sight(true));
			}
		}
		switch (reloadStyle) {
				case ReloadStyle.Magazine:
				isReloading = true;
				yield return StartCoroutine(HandleGenericReload());
				// When an ammo belt helper is present the belt is left to manage the count.
				if (!(bool)controller_AmmoBelt) {
					SetAmmo(maxMagCapacity);
				}
				if (!PlaybackHandler.PLAYBACK_isPlayback) {
					rangeHandler.UpdateAmmoDisplayGUI(ammo);
				}
				isReloading = false;
				break;
			
				case ReloadStyle.Individual:
				isReloading = true;
				shellManager.ToggleShotgunLoading(isReloading);
				// Loads the missing rounds one clip at a time: a magazine of 8 holding 3 plays the
				// per-round clip five times.
				int timesToReload = maxMagCapacity - ammo;
				GunAnim.Play(animationReloading[0]);
				while (GunAnim.isPlaying) {
					yield return null;
				}
				bool doubleShot = false;
				int i;
				for (i = 0; i < timesToReload; i++) {
					// Each round is loaded unless an interrupt was requested; a full magazine also
					// keeps going.
					if (!isReloadInterrupted || ammo == maxMagCapacity) {
						isGenReloading = true;
						GunAnim.Play(animationReloading[1]);
						while (GunAnim.isPlaying) {
							yield return null;
						}
						GunAnim[animationReloading[1]].speed = reloadAdjust;
						isGenReloading = false;
						SetAmmo(ammo + 1);
						if (doubleShot) {
							doubleShot = false;
							if (ammo < maxMagCapacity) {
								SetAmmo(ammo + 1);
								i++;
							}
						}
						rangeHandler.UpdateAmmoDisplayGUI(ammo);
					}
					else {
						while (GunAnim.isPlaying) {
							yield return null;
						}
						break;
					}
				}
				GunAnim.Play(animationReloading[2]);
				while (GunAnim.isPlaying) {
					yield return null;
				}
				isReloadInterrupted = false;
				isReloading = false;
				shellManager.ToggleShotgunLoading(isReloading);
				break;
		}
		if (GlobalControl.CURRENTGAMEMODE == GameMode.MarksmanRange) {
			if (detachSight) {
				reflexReticle.transform.parent = reticleParent.transform;
				reflexReticle.transform.localPosition = reticleResetPos;
			}
		}
		if (sightedBeforeReload) {
			StartCoroutine(Sight(true));
		}
		if (!useStripperClip && weaponHasAlternateSlide) {
			slideS.SetActive(false);
			slideR.SetActive(true);
		}
		if (resetSlidePosition) {
			// Sampling the fire clip at time 0 with full weight poses the slide, and disabling the
			// clip again leaves that pose without playing it.
			GunAnim[animationFire].normalizedTime = 0;
			GunAnim[animationFire].enabled = true;
			GunAnim[animationFire].weight = 1;
			GunAnim.Sample();
			GunAnim[animationFire].weight = 0;
			GunAnim[animationFire].enabled = false;
		}
	}
	
	/// <summary>
	/// Plays one randomly chosen reload clip (the upper bound is exclusive, so any of them), waits
	/// for it, then charges the weapon if the magazine was empty at the start.
	/// </summary>
	public virtual IEnumerator HandleGenericReload ()
	{
		isGenReloading = true;
		isGenReloadGameOver = false;
		// Read before the clip plays, because the refill happens after this coroutine returns.
		bool chamberClear = RangeGunHandler.ammo == 0;
		int reloadIndex = 0;
		reloadIndex = UnityEngine.Random.Range(reloadIndex, animationReloading.Length);
		if (animationReloading[reloadIndex] != null) {
			GunAnim.Rewind(animationReloading[reloadIndex]);
			GunAnim.Play(animationReloading[reloadIndex]);
		}
		while (GunAnim.isPlaying) {
			yield return null;
		}
		GlobalControl.SNIPERROTMULT = 1f;
		bool chamberAfterReload = false;
		if (chamberClear && !string.IsNullOrEmpty(chargeAnim) && cycleAfterReload) {
			chamberAfterReload = true;
		}
		if (!string.IsNullOrEmpty(chargeAnim)) {
			if (chamberAfterReload) {
				GunAnim.Rewind(chargeAnim);
				GunAnim.Play(chargeAnim);
				while (GunAnim.isPlaying) {
					yield return null;
				}
			}
			// Restores the charge clip speed to the action multiplier.
			if ((bool)GunAnim[chargeAnim]) {
				GunAnim[chargeAnim].speed = cockAdjust;
			}
		}
		isGenReloading = false;
	}
	
	public virtual void  Sight ()
	{
		StartCoroutine(Sight(false));
	}
	
	public virtual void  ResetFOV ()
	{
		scopeCam.fieldOfView = defaultFOV;
		gunCam.fieldOfView = defaultFOV;
	}
	
	/// <summary>
	/// Sets the look sensitivity for a magnification: 1 for 1×, otherwise 1 / (log2 of
	/// magnification × 4); 4× gives 1 / 8 = 0.125 and 8× gives 1 / 12.
	/// </summary>
	public virtual void  SetMagnification (float newMagnification)
	{
		scopeMagnification = newMagnification;
		if (newMagnification == 1f) {
			GlobalControl.CONTROLMULTIPLIER = newMagnification;
		}
		else {
			GlobalControl.CONTROLMULTIPLIER = 1 / (Mathf.Log(scopeMagnification, 2) * 4);
		}
	}
	
	/// <summary>
	/// Toggles between sighted and unsighted by blending pivot pose, camera fields of view, reticle
	/// alpha and near clip, and flips isSighted at the end. A forced call skips the canSight,
	/// isSighting and isReloading checks, which Reload and CycleZoomLevel rely on.
	/// </summary>
	public virtual IEnumerator Sight (bool forced)
	{
		if (!forced) {
			if (!canSight || isSighting || isReloading) {
				yield break;
			}
		}
		if (useSimpleScopingMethod) {
			isSighting = true;
			Transform newUnsightedPivot = null;
			if (GlobalControl.RIGHTHANDED) {
				newUnsightedPivot = unsightedPivot;
			}
			else {
				newUnsightedPivot = leftPivot;
			}
			float lerpTime = 0;
			float lerpStartTime = 0;
			float finalTimeModifier = 0;
			lerpStartTime = Time.time;
			if (isSighted) {
				if (GlobalControl.CURRENTGAMEMODE == GameMode.MarksmanRange) {
					// MarksmanRange restores the camera bounds that sighting restricted.
					ClampCameraRotation.RestoreCameraBounds();
				}
				if (GlobalControl.CURRENTGAMEMODE == GameMode.MarksmanRange && GlobalControl.ACTIVESCOPE.attachmentType == AttachmentType.SniperScope) {
					gunCam.cullingMask = originalMask;
				}
				if (adjustClippingWhenSighting) {
					if ((bool)firstPersonThumbstickControls) {
						scopeCam.nearClipPlane = 1f;
					}
					SetMagnification(1f);
				}
				while (lerpTime < 1) {
					// Unsighting runs at twice the sighting rate: with a multiplier of 2 it takes
					// 0.25 s, sighting 0.5 s.
					lerpTime = (Time.time - lerpStartTime) * (sightingMultiplier * 2);
					sightLerping = true;
					if (zoomedFieldOfView == 0) {
						// Fields of view finish in the first third of the blend because the blend
						// factor is tripled.
						if ((bool)scopeCam) scopeCam.fieldOfView = Mathf.Lerp(defaultFOV * reflexSightMultiplier, defaultFOV, lerpTime * 3);
						if ((bool)gunCam) gunCam.fieldOfView = Mathf.Lerp(defaultGunFOV * reflexSightMultiplier, defaultGunFOV, lerpTime * 3);
					}
					else {
						if ((bool)scopeCam) scopeCam.fieldOfView = Mathf.Lerp(zoomedFieldOfView * reflexSightMultiplier, defaultFOV, lerpTime * 3);
						if ((bool)gunCam) gunCam.fieldOfView = Mathf.Lerp(zoomedFieldOfView * reflexSightMultiplier / 2, defaultGunFOV, lerpTime * 3);
					}
					// Each frame blends from the current pose toward the target, so the pivot
					// eases in before the final snap.
					weaponPivot.position = Vector3.Lerp(weaponPivot.position, newUnsightedPivot.position, lerpTime);
					weaponPivot.rotation = Quaternion.Slerp(weaponPivot.rotation, newUnsightedPivot.rotation, lerpTime);
					// The reticle fades out over the first half of the blend.
					SetReticleAlpha(Mathf.Clamp01(1 - 2 * lerpTime));
					if (adjustClippingWhenSighting) scopeCam.nearClipPlane = Mathf.Clamp(Mathf.Lerp(nearClippingAdjustment, 1f, lerpTime * 2), 1f, nearClippingAdjustment);
					yield return null;
					sightLerping = false;
				}
				SetReticleAlpha(0);
				weaponPivot.position = newUnsightedPivot.position;
				weaponPivot.rotation = newUnsightedPivot.rotation;
			}
			else {
				if (adjustClippingWhenSighting) {
					if (GlobalControl.ACTIVESCOPE.magnificationLevels != null) SetMagnification(GlobalControl.ACTIVESCOPE.magnificationLevels[zoomIndex]);
				}
				float scopeFOV = 0;
				if (GlobalControl.CURRENTGAMEMODE == GameMode.MarksmanRange && GlobalControl.ACTIVESCOPE.attachmentType == AttachmentType.SniperScope) {
					// A MarksmanRange sniper scope limits the gun camera to the GUI layer while
					// sighted; unsighting restores originalMask.
					this.gunCam.cullingMask = 1 << (LayerMask.NameToLayer("GUI") & 31);
				}
				if (!RuntimeServices.EqualityOperator(GlobalControl.ACTIVESCOPE, null)) {
					if (GlobalControl.CURRENTGAMEMODE == GameMode.MarksmanRange) {
						if (zoomedFieldOfView == 0) {
							scopeFOV = defaultFOV * reflexSightMultiplier;
						}
						else {
							scopeFOV = zoomedFieldOfView * reflexSightMultiplier;
						}
						// MarksmanRange limits camera rotation while sighted.
						ClampCameraRotation.RestrictMarksmanCamera();
					}
					if (GlobalControl.CURRENTGAMEMODE == GameMode.MarksmanRange) {
						if (GlobalControl.ACTIVESCOPE.attachmentType == AttachmentType.SniperScope || GlobalControl.ACTIVESCOPE.attachmentType == AttachmentType.Scope) {
							ScopedFieldCorrection(3.5f, scopeFOV);
						}
					}
				}
				while (lerpTime < 1) {
					sightLerping = true;
					lerpTime = (Time.time - lerpStartTime) * sightingMultiplier;
					if (!(bool)scopeCam || !(bool)gunCam) {
						InitCams();
					}
					if (zoomedFieldOfView == 0) {
						if ((bool)scopeCam) scopeCam.fieldOfView = Mathf.Lerp(defaultFOV, defaultFOV * reflexSightMultiplier, lerpTime * 3);
						if ((bool)gunCam) gunCam.fieldOfView = Mathf.Lerp(defaultGunFOV, defaultGunFOV * reflexSightMultiplier, lerpTime * 3);
					}
					else {
						if ((bool)scopeCam) scopeCam.fieldOfView = Mathf.Lerp(defaultFOV, zoomedFieldOfView * reflexSightMultiplier, lerpTime * 3);
						if ((bool)gunCam) gunCam.fieldOfView = Mathf.Lerp(defaultGunFOV, zoomedFieldOfView * reflexSightMultiplier / 2, lerpTime * 3);
					}
					weaponPivot.position = Vector3.Lerp(weaponPivot.position, sightedPivot.position, lerpTime);
					weaponPivot.rotation = Quaternion.Slerp(weaponPivot.rotation, sightedPivot.rotation, lerpTime);
					// The reticle starts appearing at a quarter of the blend and is fully visible
					// at three quarters.
					SetReticleAlpha(Mathf.Clamp01(lerpTime * 2 - 0.5f));
					yield return null;
					sightLerping = false;
					if (adjustClippingWhenSighting) scopeCam.nearClipPlane = Mathf.Clamp(Mathf.Lerp(1f, nearClippingAdjustment, lerpTime * 2), 1f, nearClippingAdjustment);
				}
				SetReticleAlpha(1f);
				weaponPivot.position = sightedPivot.position;
				weaponPivot.rotation = sightedPivot.rotation;
			}
			isSighted = !isSighted;
			isSighting = false;
		}
	}
	
	/// <summary>
	/// Scales a multi-level sniper reticle with the scope field of view: 16.4° / 3.5 gives a scale
	/// of about 4.7.
	/// </summary>
	public virtual void  ScopedFieldCorrection (float correction, float scopeFOV)
	{
		if (GlobalControl.ACTIVESCOPE.magnificationLevels.Length > 1 && GlobalControl.ACTIVESCOPE.attachmentType == AttachmentType.SniperScope) {
			reflexReticle.transform.localScale = new Vector3(scopeFOV / correction, scopeFOV / correction, scopeFOV / correction);
		}
	}
	
	/// <summary>
	/// For multi-level scopes sets both cameras to the zoomed field of view, then scales a sniper
	/// reticle from the resulting scope camera field of view.
	/// </summary>
	public virtual void  ScopedFieldCorrection (float correction)
	{
		if (GlobalControl.ACTIVESCOPE.magnificationLevels.Length > 1) {
			if (GlobalControl.ACTIVESCOPE.attachmentType == AttachmentType.SniperScope || GlobalControl.ACTIVESCOPE.attachmentType == AttachmentType.Scope) {
				scopeCam.fieldOfView = zoomedFieldOfView * reflexSightMultiplier;
				gunCam.fieldOfView = zoomedFieldOfView * reflexSightMultiplier;
			}
		}
		if (GlobalControl.ACTIVESCOPE.attachmentType == AttachmentType.SniperScope) {
			reflexReticle.transform.localScale = new Vector3(scopeCam.fieldOfView / correction, scopeCam.fieldOfView / correction, scopeCam.fieldOfView / correction);
		}
	}
	
	/// <summary>
	/// Advances the scope zoom and returns the new magnification as a float, or an empty string
	/// when there is no scope. When firing is blocked, a sight is blending or a reload is running,
	/// the current level is returned unchanged. An unsighted gun is sighted at the first level; a
	/// sighted one steps up, and stepping past the last level returns to the first and unsights.
	/// </summary>
	public virtual object CycleZoomLevel ()
	{
		if (GlobalControl.debugDisplay) {
			MonoBehaviour.print("Scope detected? iterating through!");
		}
		object toReturn;
		// TestIfCanFire is also false during the rate-of-fire cooldown, so zoom cannot change
		// straight after a shot.
		if (!TestIfCanFire()) {
			toReturn = GlobalControl.ACTIVESCOPE.magnificationLevels[zoomIndex];
		}
		else if (sightLerping || isReloading) {
			toReturn = GlobalControl.ACTIVESCOPE.magnificationLevels[zoomIndex];
		}
		else if (!isSighted) {
			StartCoroutine(Sight(true));
			if (GlobalControl.ACTIVESCOPE != null) {
				GlobalControl.magnificationLevel = (int) GlobalControl.ACTIVESCOPE.magnificationLevels[0];
				toReturn = GlobalControl.ACTIVESCOPE.magnificationLevels[0];
			}
			else {
				GlobalControl.magnificationLevel = 0;
				toReturn = string.Empty;
			}
		}
		else if (!RuntimeServices.EqualityOperator(GlobalControl.ACTIVESCOPE, null)) {
			if (zoomIndex >= GlobalControl.ACTIVESCOPE.magnificationLevels.Length - 1) {
				zoomIndex = 0;
				zoomedFieldOfView = 57.29578f * (2 * Mathf.Atan(defaultFOVRatio / GlobalControl.ACTIVESCOPE.magnificationLevels[zoomIndex]));
				StartCoroutine(Sight(false));
				GlobalControl.magnificationLevel = 0;
				menuInterface.OverrideZoomText(string.Empty);
			}
			else {
				zoomIndex++;
				// Same field of view formula as InitSightingPositions, using the new magnification
				// level.
				zoomedFieldOfView = 57.29578f * (2 * Mathf.Atan(defaultFOVRatio / GlobalControl.ACTIVESCOPE.magnificationLevels[zoomIndex]));
			}
			if (isSighted) {
				if (GlobalControl.ACTIVESCOPE.magnificationLevels != null) SetMagnification(GlobalControl.ACTIVESCOPE.magnificationLevels[zoomIndex]);
				ScopedFieldCorrection(1);
			}
			else {
				SetMagnification(1);
				ScopedFieldCorrection(1);
			}
			toReturn = GlobalControl.ACTIVESCOPE.magnificationLevels[zoomIndex];
		}
		else {
			StartCoroutine(Sight(false));
			GlobalControl.magnificationLevel = 0;
			toReturn = string.Empty;
		}
		return toReturn;
	}
	
	public virtual IEnumerator CheckFieldOfView ()
	{
		int i = 0;
		while (i < 10) {
			if (GlobalControl.debugDisplay) Debug.Log("FieldOFView is " + scopeCam.fieldOfView);
			yield return null;
			i++;
		}
	}
	
	/// <summary>
	/// Snaps the gun to the right- or left-handed unsighted pivot.
	/// </summary>
	public virtual void  SwitchUnsighted ()
	{
		if (GlobalControl.RIGHTHANDED) {
			weaponPivot.position = unsightedPivot.position;
			weaponPivot.rotation = unsightedPivot.rotation;
		}
		else {
			weaponPivot.position = leftPivot.position;
			weaponPivot.rotation = leftPivot.rotation;
		}
	}
	
	/// <summary>
	/// Plays the fire clip for the current mode and waits for it. A scoped MarksmanRange shot
	/// nudges the camera and detaches a sniper reticle until the clip ends. Priority: single for
	/// Semi, burst for Burst, start then loop for full auto, stabilised when sighted; the empty
	/// clip replaces any of these on the last round.
	/// </summary>
	public virtual IEnumerator HandleFireAnimation ()
	{
		if (GlobalControl.CURRENTGAMEMODE == GameMode.MarksmanRange && isSighted && GlobalControl.ACTIVESCOPE != null) {
			if (GlobalControl.ACTIVESCOPE.attachmentType == AttachmentType.Scope || GlobalControl.ACTIVESCOPE.attachmentType == AttachmentType.SniperScope) {
				StartCoroutine(NudgeRecoil());
			}
		}
		bool detachSight = false;
		if (GlobalControl.CURRENTGAMEMODE == GameMode.MarksmanRange) {
			if (GlobalControl.ACTIVESCOPE != null && GlobalControl.ACTIVESCOPE.attachmentType == AttachmentType.SniperScope) {
				detachSight = true;
			}
			if (detachSight) {
				reflexReticle.transform.parent = Gun.transform;
			}
		}
		string fireAnimationToPlay = animationFire;
		if (hasFireSingleAnim && fireMode == FireModes.Semi) {
			fireAnimationToPlay = animationFireSingle;
		}
		else if (hasBurstFireAnim && fireMode == FireModes.Burst) {
			fireAnimationToPlay = animationFireBurst;
		}
		else if (hasLoopAnim && fireMode == FireModes.Full) {
			if (loopStarted) {
				fireAnimationToPlay = animationFireLoop;
			}
			else {
				loopStarted = true;
				fireAnimationToPlay = animationFireStart;
			}
		}
		else if (isSighted && !string.IsNullOrEmpty(animationFireStabilised)) {
			fireAnimationToPlay = animationFireStabilised;
		}
		// Fire starts this coroutine before taking the round, so ammo of 1 here means this shot
		// empties the magazine.
		if (ammo == 1 && !string.IsNullOrEmpty(animationFireEmpty)) {
			fireAnimationToPlay = animationFireEmpty;
		}
		if (!string.IsNullOrEmpty(fireAnimationToPlay)) {
			GunAnim.Rewind(fireAnimationToPlay);
			GunAnim.Play(fireAnimationToPlay);
		}
		while (GunAnim.isPlaying) {
			yield return null;
		}
		if (detachSight) {
			reflexReticle.transform.parent = reticleParent.transform;
			reflexReticle.transform.localPosition = reticleResetPos;
		}
	}
	
	/// <summary>
	/// Plays the fire clip on the dedicated fire source, restarting it each shot; the range volume
	/// applies in every mode but Simulator.
	/// </summary>
	public virtual void  PlayFireSound ()
	{
		if ((bool)fireSounds.fire && !GlobalControl.AUDIO_DISABLE_SFX) {
			fireSource.clip = fireSounds.fire;
			if (GlobalControl.CURRENTGAMEMODE != GameMode.Simulator) {
				fireSource.volume = rangeGunVolume;
			}
			fireSource.Play();
		}
	}
	
	/// <summary>
	/// After a shot, waits for the fire animation, starts a pending reload, then plays the charge
	/// animation while isCharging blocks firing. A scoped MarksmanRange shot nudges the camera
	/// instead of playing the charge clip, and a stripper-clip reload after the shot also skips the
	/// charge clip.
	/// </summary>
	public virtual IEnumerator HandleChargedFire ()
	{
		bool chargeWeapon = true;
		if (GlobalControl.CURRENTGAMEMODE == GameMode.MarksmanRange && isSighted && GlobalControl.ACTIVESCOPE != null) {
			if (GlobalControl.ACTIVESCOPE.attachmentType == AttachmentType.Scope || GlobalControl.ACTIVESCOPE.attachmentType == AttachmentType.SniperScope) {
				chargeWeapon = false;
				StartCoroutine(NudgeRecoil());
			}
		}
		if (!string.IsNullOrEmpty(chargeAnim)) {
			isCharging = true;
			bool detachSight = false;
			if (GlobalControl.CURRENTGAMEMODE == GameMode.MarksmanRange) {
				if (GlobalControl.ACTIVESCOPE != null && GlobalControl.ACTIVESCOPE.attachmentType == AttachmentType.SniperScope) {
					detachSight = true;
				}
				if (detachSight) {
					reflexReticle.transform.parent = Gun.transform;
				}
			}
			bool reloadAfterCharge = false;
			// Takes over the reload request from Fire, clearing reloadAfterShot so it is only
			// acted on here.
			if ((ammo <= 0 && onEmptyReload) || reloadAfterShot) {
				reloadAfterShot = false;
				reloadAfterCharge = true;
			}
			while (GunAnim.isPlaying) {
				yield return null;
			}
			if (reloadAfterCharge && !isReloading) {
				StartCoroutine(Reload());
			}
			while (GunAnim.isPlaying) {
				yield return null;
			}
			bool playChargeAnimation = true;
			if (reloadAfterCharge && useStripperClip) {
				playChargeAnimation = false;
			}
			if (playChargeAnimation) {
				if ((bool)chargeWeapon) {
					GunAnim.Rewind(chargeAnim);
					GunAnim.Play(chargeAnim);
				}
			}
			while (GunAnim.isPlaying) {
				yield return null;
			}
			isCharging = false;
			if (detachSight) {
				reflexReticle.transform.parent = reticleParent.transform;
				reflexReticle.transform.localPosition = reticleResetPos;
			}
		}
	}
	
	/// <summary>
	/// Playback always fires. Otherwise a shot is blocked while locked, charging or reloading, or
	/// before the cooldown ends; one frame of deltaTime is allowed early, so with 0.1 s between
	/// shots at 0.016 s frames a shot may go after 0.084 s.
	/// </summary>
	public virtual bool TestIfCanFire ()
	{
		bool canFire = true;
		if (!PlaybackHandler.PLAYBACK_isPlayback) {
			if (lockUntilRelease || isCharging || Time.time - timeLastFired < rateOfFire - Time.deltaTime || isReloading) {
				canFire = false;
			}
		}
		return canFire;
	}
	
	/// <summary>
	/// Appends a launcher. With more than one, the index is set to -1 so the first FireLauncher
	/// advances it to 0; with one it stays 0.
	/// </summary>
	public virtual void  AddLauncher (Attachment_GrenadeLauncher thisLauncher)
	{
		UnityScript.Lang.Array tempList = null;
		if (launchers != null) {
			tempList = new UnityScript.Lang.Array((IEnumerable)launchers);
		}
		else {
			tempList = new UnityScript.Lang.Array();
		}
		tempList.Add(thisLauncher);
		launchers = (Attachment_GrenadeLauncher[])tempList.ToBuiltin(typeof(Attachment_GrenadeLauncher));
		if (launchers.Length > 1) {
			launchersIndex = -1;
		}
		else {
			launchersIndex = 0;
		}
	}
	
	/// <summary>
	/// Moves to the next launcher in turn, then fires it if loaded, using up a grenade and updating
	/// the menu, or starts its reload. Nothing happens with no grenades left or while a launcher
	/// reload is running.
	/// </summary>
	public virtual void  FireLauncher ()
	{
		if (grenadeCount <= 0) {
			return;
		}
		if (!attachmentBusy) {
			if (launchers.Length > 1) {
				if (launchersIndex + 1 >= launchers.Length) {
					launchersIndex = 0;
				}
				else {
					launchersIndex++;
				}
			}
			ChamberState chamberStatus = launchers[launchersIndex].GetChamberState();
			if (chamberStatus == ChamberState.Loaded) {
				launchers[Mathf.Abs(launchersIndex)].Fire(isSighted);
				grenadeCount--;
				grenadeIndex = grenadeCount;
				menuInterface.UpdateGrenadeCount(grenadeCount);
			}
			else {
				StartCoroutine(ReloadLauncher());
			}
		}
	}
	
	/// <summary>
	/// attachmentBusy blocks FireLauncher and further reloads until the launcher's reload coroutine
	/// ends.
	/// </summary>
	public virtual IEnumerator ReloadLauncher ()
	{
		if (!attachmentBusy) {
			attachmentBusy = true;
			yield return StartCoroutine(launchers[Mathf.Abs(launchersIndex)].HandleRangeReload());
			attachmentBusy = false;
		}
	}
	
	public virtual bool CheckIfLauncher ()
	{
		bool anyBeltLaunchers = false;
		if ((launchers != null) && (launchers.Length >= 1)) {
			anyBeltLaunchers = true;
		}
		return anyBeltLaunchers;
	}
	
	/// <summary>
	/// Slide and magazine sounds use the second source at full volume with PlayOneShot, so they can
	/// overlap each other and the fire sound.
	/// </summary>
	public virtual void  RequestSlideSound (SlidePosition soundToTrigger)
	{
		AudioClip temp = null;
		switch (soundToTrigger) {
				case SlidePosition.Returned:
				temp = soundSlideReturned;
				break;
			
				case SlidePosition.Extended:
				temp = soundSlideExtended;
				break;
		}
		if ((bool)temp && !GlobalControl.AUDIO_DISABLE_SFX) {
			audioSource.volume = 1;
			audioSource.PlayOneShot(temp);
		}
	}
	
	public virtual void  TriggerMagazineSound (MagazineSound soundToTrigger)
	{
		AudioClip temp = null;
		switch (soundToTrigger) {
				case MagazineSound.MagIn:
				temp = soundMagIn;
				break;
			
				case MagazineSound.MagOut:
				temp = soundMagOut;
				break;
			
				case MagazineSound.MagBump:
				temp = soundMagBump;
				break;
		}
		if ((bool)temp && !GlobalControl.AUDIO_DISABLE_SFX) {
			audioSource.volume = 1;
			audioSource.PlayOneShot(temp);
		}
	}
	
	public virtual void  RequestMuzzleFlash ()
	{
		if ((bool)psManager) {
			psManager.EmitMuzzle();
		}
	}
	
	public virtual void  RequestShellEjection ()
	{
		if ((bool)shellManager) {
			shellManager.EjectShell(ChamberState.Fired);
		}
	}
	
	/// <summary>
	/// Changes capacity and refills to it at once through SetAmmo.
	/// </summary>
	public virtual void  AlterMagazineCapacity (int newCapacity)
	{
		maxMagCapacity = newCapacity;
		SetAmmo(maxMagCapacity);
	}
	
	/// <summary>
	/// Chooses a suppressed fire clip by charge mass: 1.7 × 2 = 3.4 rounds to 3, loading
	/// Audio/Supressor_3, clamped between 0 and 10.
	/// </summary>
	public virtual void  AttachSuppresor ()
	{
		isSuppressed = true;
		int supressorStrength;
		supressorStrength = (int) Mathf.Clamp((Mathf.Round(GlobalControl.ACTIVEWEAPON.characteristics.ammunition.chargeMass * 2)), 0, 10);
		Debug.Log(" Suppressor Strength is " + supressorStrength);
		fireSounds.fire = (AudioClip)Resources.Load("Audio/Supressor_" + supressorStrength, typeof(AudioClip));
	}
	
	/// <summary>
	/// Runs once per trigger release: it unlocks Semi and Burst, resets the burst count, ends the
	/// full-auto loop sequence and switches to the faster recovery speed until the next shot.
	/// </summary>
	public virtual void  HandleRelease ()
	{
		if (!released) {
			released = true;
			recoilRecoverySpeed = adjustedRecoilRecoverySpeed;
			lockUntilRelease = false;
			burstCount = 0;
			if (hasLoopAnim && loopStarted) {
				loopStarted = false;
			}
		}
	}
}
