/*
 * Turns mouse or touch input into weapon interaction and camera control for the simulator. Each
 * Update starts an input coroutine that opens a press and casts a ray at tagged colliders. A press
 * on one of them goes to HandleContact every frame, which dispatches to the weapon manager, GUI or
 * menu; any other press orbits, pinch zooms, pans or tap zooms within the camera lock flags.
 * HandleRelease resets the shared press flags and cached hit points once per release. The class
 * also steps a tutorial against weapon state, rotates sound effects over the weapon's audio
 * sources, toggles slow motion and fades the background.
 */
using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// Handles a single pointer's press state at a time. Awake and Start must run before Update,
/// because Update, CastRay and HandleContact use the trigger colliders, simCamera and the
/// controller references they fill.
/// </summary>
[Serializable]
public class SimManager : MonoBehaviour
{

    /// <summary>
    /// Decides the input path: when true, Update reads the mouse through HandleMouse and
    /// HandleContact reads the mouse position; otherwise both use touch input.
    /// </summary>
    [NonSerialized]
    public static bool USEMOUSECONTROLS;

    private MenuInterface menuInterface;

    /// <summary>
    /// Hard lock set and cleared by LockInput, for example around EnableSimTriggers and for the
    /// length of a tap zoom. While it is set, Update skips HandleContact and HandleRelease waits
    /// before releasing the weapon.
    /// </summary>
    private bool inputLocked;

    /// <summary>
    /// Soft lock that lasts only until the current press ends, because HandleRelease clears it. A
    /// GUI hit or a showcase exit uses it to consume the rest of that press.
    /// </summary>
    private bool inputLockedUntilRelease;

    private bool weaponInteractionLocked;

    /// <summary>
    /// True when the press started on a tagged collider, as set by CastRay. It decides whether
    /// Update sends the press to HandleContact or to ProcessInput, and is cleared at press start
    /// and in HandleWeaponRelease.
    /// </summary>
    private bool hitCollider;

    /// <summary>
    /// Makes HandleContact record the hit object and its category only on the first contact frame
    /// of a press; HandleWeaponRelease clears it.
    /// </summary>
    private bool hitColliderCached;

    private GameObject triggerHit;

    /// <summary>
    /// Latest contact point with world x and z swapped, so its x holds world z and its z holds
    /// world x. The swipe tests and the hit point getters read it in this layout.
    /// </summary>
    private UnityEngine.Vector3 triggerHitPoint;

    /// <summary>
    /// Copy of triggerHitPoint from the first contact frame, used as the origin the swipe tests
    /// measure from. It is taken again after a mismatch or after RecacheInitialHitPoint.
    /// </summary>
    private UnityEngine.Vector3 initialHitPoint;

    /// <summary>
    /// Set during a two-finger pinch and cleared on release. ProcessInput reads it to switch Lobby
    /// to Photo when the camera is already zoomed out.
    /// </summary>
    private bool pinchWasDetected;

    /// <summary>
    /// Marks that a pinch or tap zoom happened during the press, so HandleRelease runs the camera's
    /// OnZoomComplete once afterwards.
    /// </summary>
    public bool didZoom;

    /// <summary>
    /// True while no pointer is down; Update then runs the release path every frame instead of
    /// contact or camera input.
    /// </summary>
    private bool released;

    private UnityEngine.Vector2 touchPosition;

    /// <summary>
    /// Tap count of the last ended touch, or 1 while the q key is held in mouse mode; other code
    /// reads it through GetTapCount.
    /// </summary>
    private int singleFingerTaps;

    private bool initialHitPointCached;

    /// <summary>
    /// Guards HandleRelease so its body runs once per release, even though Update starts it every
    /// frame while released. Any new press clears it.
    /// </summary>
    private bool releaseLocked;

    /// <summary>
    /// When true, multi-touch gestures are ignored and weapon contact does not reach the weapon
    /// manager; GUI and case contacts still work.
    /// </summary>
    public bool menuInputOnly;

    private bool trackTime;

    private BoxCollider[] triggerColliders;

    /// <summary>
    /// Time.time of the last release, or of the moment the tracker was enabled; TrackTime measures
    /// idle time from it.
    /// </summary>
    private float timeSinceLastTouch;

    private bool isMultiTouchActive;

    private bool isBusy;

    /// <summary>
    /// Largest finger spacing in pixels that still counts as a two-finger pan; Awake recomputes it
    /// from the screen width.
    /// </summary>
    private float maxPanDistance = 125f;

    private SimGUIFunctions controller_gui;

    private SimWeaponManager controller_simWeaponManager;

    private GunSimReceiverLogic controller_receiver;

    private SimCameraControls controllerCameraControls;

    private ShowcaseHandler controllerShowcase;

    /// <summary>
    /// Camera used for every ray cast from a screen point; Start assigns Camera.main to it.
    /// </summary>
    [NonSerialized]
    public static Camera simCamera;

    private bool pivotLocked;

    private bool zoomLocked;

    private bool panLocked;

    /// <summary>
    /// Static flag that this class only ever clears, on each contact mismatch and at the start of
    /// each release.
    /// </summary>
    [NonSerialized]
    public static bool OFFSETDONE;

    private bool isTutorialActive;

    private AudioSource[] audioSources;

    /// <summary>
    /// Index of the source GetAudioSource handed out last. It starts at 0, so with more than one
    /// source the first sound uses index 1.
    /// </summary>
    private int audioCurrentSource;

    /// <summary>
    /// Seconds without a touch, counted while released in Menu mode, before TrackTime starts the
    /// animated showcase.
    /// </summary>
    private int timeToTriggerShowcase = 10;

    private UIManager uiManager;

    private bool simTriggersTriggered;

    private InputAction activeInputAction = InputAction.Released;

    private InputAction inputActionPerformed;

    private bool prevPositionRegistered;

    private UnityEngine.Vector2 previousMousePosition;

    /// <summary>
    /// Scales the per-frame mouse movement in pixels before it goes to OrbitView: a 50 pixel drag
    /// becomes an orbit delta of 14.
    /// </summary>
    private float mouseMultiplier = 0.28f;

    /// <summary>
    /// Layer left out of both ray casts; the mask ~(1 &lt;&lt; 18) keeps every other layer.
    /// </summary>
    private int weaponBoundsLayer = 18;

    /// <summary>
    /// Category chosen from the tag of the first object hit in a press; HandleContact dispatches on
    /// it for the rest of that press.
    /// </summary>
    private TouchHit inputToHandle;

    public int debugIndex;

    private float animationWaitTime = 0.2f;

    private Transform slidePosA;

    private Transform slidePosB;

    private Transform tapPos;

    private GameObject slideObj;

    private GameObject tapObj;

    private Transform triggerPosA;

    private Transform triggerPosB;

    /// <summary>
    /// Step type shown on the previous tutorial frame; when the type changes, RunTutorial rebuilds
    /// the marker.
    /// </summary>
    private TutorialStepType previousTutorialStepType;

    private UpgradeModeManager upgradeModeHandler;

    private bool modModeActive;

    /// <summary>
    /// Pitch factor applied to sound effects whenever Time.timeScale is below 1.
    /// </summary>
    private float slowMotionModifier = 0.7f;

    /// <summary>
    /// DarkenSim and LightenSim set this once a fade completes, and simLightChanging is true while
    /// a fade runs. Each coroutine starts only when these two flags allow it.
    /// </summary>
    public bool simDarkened;

    public bool simLightChanging;

    public virtual void Awake()
    {
        // Screen.width / 7 is integer division, done before the float multiply: a 1920 pixel wide
        // screen gives 274 * 2.5 = 685 pixels.
        maxPanDistance = UnityEngine.Screen.width / 7 * 2.5f;
        uiManager = (UIManager)GameObject.Find("UIManager").GetComponent(typeof(UIManager));
        // Finds the child named Triggers by a path built from this object's name and collects its
        // box colliders, which EnableSimTriggers switches on and off.
        GameObject gameObject = GameObject.Find(this.gameObject.name + "/Triggers");
        // Goes through the UnityScript Array type to get a typed BoxCollider array.
        global::UnityScript.Lang.Array componentsInChildren = (global::UnityScript.Lang.Array)(System.Array)gameObject.GetComponentsInChildren(typeof(BoxCollider));
        triggerColliders = (BoxCollider[])(object)componentsInChildren.ToBuiltin(typeof(BoxCollider));
    }

    public virtual void Start()
    {
        simCamera = Camera.main;
        // Most controllers sit on this same object. The showcase handler and the menu interface
        // are found by scene object name, and the showcase handler gets a reference back to this
        // manager.
        controller_gui = (SimGUIFunctions)this.gameObject.GetComponent(typeof(SimGUIFunctions));
        controller_simWeaponManager = (SimWeaponManager)this.gameObject.GetComponent(typeof(SimWeaponManager));
        controller_receiver = (GunSimReceiverLogic)this.gameObject.GetComponent(typeof(GunSimReceiverLogic));
        controllerShowcase = (ShowcaseHandler)GameObject.Find("SimulatorHandler(Clone)").GetComponent(typeof(ShowcaseHandler));
        controllerShowcase.LinkSimHandler(this);
        controllerCameraControls = (SimCameraControls)this.gameObject.GetComponent(typeof(SimCameraControls));
        menuInterface = (MenuInterface)GameObject.Find("UI-Master").GetComponent(typeof(MenuInterface));
        // In Menu mode the trigger colliders are switched off once, which also locks panning.
        if (!simTriggersTriggered && GlobalControl.CURRENTGAMEMODE == GameMode.Menu)
        {
            simTriggersTriggered = true;
            EnableSimTriggers(false);
        }
        // Sets the background material back to full brightness, undoing any earlier DarkenSim on
        // it.
        Material simMaterial = GetSimMaterial();
        if ((bool)simMaterial)
        {
            simMaterial.color = (UnityEngine.Color)UnityEngine.Color.white;
        }
        // Matches the time scale to the setting. With normal motion requested, any scale other
        // than 1 is toggled back to 1; without it, a scale of exactly 1 is toggled to 0.33.
        if (GlobalControl.SIMULATOR_NORMALMOTION ? (Time.timeScale != 1f) : (Time.timeScale == 1f))
        {
            ToggleSlowMo();
        }
    }

    /// <summary>
    /// Allows orbiting only; pan and zoom stay locked.
    /// </summary>
    public virtual void UnlockCamera()
    {
        pivotLocked = false;
        panLocked = true;
        zoomLocked = true;
    }

    public virtual void LockCameraForMapView()
    {
        pivotLocked = true;
        panLocked = true;
        zoomLocked = true;
    }

    public virtual void SetCameraLocks(bool pivot, bool pan, bool zoom)
    {
        pivotLocked = pivot;
        panLocked = pan;
        zoomLocked = zoom;
    }

    /// <summary>
    /// Sets the three lock flags from the game and showcase modes. Upgrades mode locks everything,
    /// Lobby allows orbit and zoom, Simulator and Photo allow all three, and Animated locks all
    /// three. Any other showcase mode leaves the flags unchanged.
    /// </summary>
    public virtual void SetCameraLocks()
    {
        if (GlobalControl.CURRENTGAMEMODE == GameMode.Upgrades)
        {
            pivotLocked = true;
            panLocked = true;
            zoomLocked = true;
            return;
        }
        switch (GlobalControl.SHOWCASEMODE)
        {
            case ShowcaseMode.Lobby:
                pivotLocked = false;
                panLocked = true;
                zoomLocked = false;
                break;
            case ShowcaseMode.Simulator:
            case ShowcaseMode.Photo:
                pivotLocked = false;
                panLocked = false;
                zoomLocked = false;
                break;
            case ShowcaseMode.Animated:
                pivotLocked = true;
                panLocked = true;
                zoomLocked = true;
                break;
        }
    }

    /// <summary>
    /// Input is hard-locked while the colliders change. Enabling the colliders allows panning and
    /// disabling them locks it; zoom is unlocked in both cases.
    /// </summary>
    public virtual void EnableSimTriggers(bool enableColldiers)
    {
        LockInput(true);
        BoxCollider[] array = triggerColliders;
        for (int i = 0; i < array.Length; i++)
        {
            BoxCollider boxCollider = array[i];
            ((Collider)boxCollider).enabled = enableColldiers;
        }
        panLocked = !enableColldiers;
        zoomLocked = false;
        LockInput(false);
    }

    /// <summary>
    /// Collects every AudioSource on the current weapon. It must run before PlaySound or
    /// PlaySoundWithPitchShift, because GetAudioSource indexes this array.
    /// </summary>
    public virtual void GenerateAudio()
    {
        global::UnityScript.Lang.Array array = new global::UnityScript.Lang.Array();
        array = (global::UnityScript.Lang.Array)(System.Array)SimWeaponManager.WEAPON.GetComponents(typeof(AudioSource));
        audioSources = (AudioSource[])(object)array.ToBuiltin(typeof(AudioSource));
    }

    public virtual void Update()
    {
        // A new input coroutine starts every frame. It finishes within that frame unless it
        // reaches a tap zoom, which it waits on.
        if (USEMOUSECONTROLS)
        {
            StartCoroutine(HandleMouse());
        }
        else
        {
            StartCoroutine(HandleTouch());
        }
        if (released)
        {
            // While released, the pivot keeps turning and slowing after a drag, and in Menu mode
            // idle time counts toward the showcase.
            StartCoroutine(HandleRelease());
            controllerCameraControls.RotatePivot();
            controllerCameraControls.SlowPivotRotation();
            if (GlobalControl.CURRENTGAMEMODE == GameMode.Menu && trackTime)
            {
                TrackTime();
            }
        }
        else if (!isBusy)
        {
            // A press that began on a tagged collider goes to HandleContact each frame unless
            // either input lock holds. Any other press drives camera input.
            if (hitCollider)
            {
                if (!inputLockedUntilRelease && !inputLocked)
                {
                    HandleContact();
                }
            }
            else
            {
                ProcessInput();
            }
        }
        if (GlobalControl.USECAMERACOLLISION)
        {
            controllerCameraControls.CameraCollision();
        }
    }

    public virtual void ProcessInput()
    {
        ShowcaseMode showcaseMode = GlobalControl.SHOWCASEMODE;
        bool zoomedOut = controllerCameraControls.CheckIfZoomedOut();
        // Two fingers down stop any orbit inertia still running.
        if (isMultiTouchActive)
        {
            controllerCameraControls.KillInertia();
        }
        // No camera input is taken while a screenshot is being captured.
        if (controllerShowcase.isTakingScreenShot)
        {
            return;
        }
        switch (showcaseMode)
        {
            case ShowcaseMode.Photo:
                if (!pivotLocked)
                {
                    controllerCameraControls.RotatePivot();
                    break;
                }
                break;
            case ShowcaseMode.Animated:
                // Any press that is not on the UI leaves the animated showcase, and the soft lock
                // stops that same press from doing anything else.
                if (!uiManager.DidAnyPointerHitUI() && controllerShowcase.IsShowcaseTrackingTime())
                {
                    LockInputUntilRelease();
                    controllerShowcase.ReturnToPreviousMode();
                    break;
                }
                break;
            case ShowcaseMode.Simulator:
            case ShowcaseMode.Lobby:
                // A pinch in Lobby mode while the camera is already fully zoomed out switches to
                // Photo mode.
                if (!inputLocked && !inputLockedUntilRelease && showcaseMode == ShowcaseMode.Lobby && isMultiTouchActive && pinchWasDetected && zoomedOut)
                {
                    controllerShowcase.ChangeShowcaseMode(ShowcaseMode.Photo);
                }
                if (!pivotLocked)
                {
                    controllerCameraControls.RotatePivot();
                    break;
                }
                break;
        }
    }

    public virtual void SetTimeTracker(bool trackSimTime)
    {
        trackTime = trackSimTime;
        // Enabling the tracker restarts the idle clock from now, so the showcase cannot trigger at
        // once from an old release time.
        if (trackSimTime)
        {
            timeSinceLastTouch = Time.time;
        }
    }

    public virtual void TrackTime()
    {
        // Triggers once idle time passes the limit: after a release at 50 s, with the 10 s limit,
        // it fires on the first released frame after 60 s.
        if (!(Time.time <= timeSinceLastTouch + (float)timeToTriggerShowcase))
        {
            controllerShowcase.ChangeShowcaseMode(ShowcaseMode.Animated);
        }
    }

    public virtual IEnumerator HandleTouch()
    {
        int touchCount = UnityEngine.Input.touchCount;
        // No touches means the pointer is released, and the receiver is told the trigger is no
        // longer held.
        if (touchCount == 0)
        {
            isMultiTouchActive = false;
            released = true;
            controller_receiver.SetTriggerHeldDown(false);
        }
        else if (touchCount == 1)
        {
            isMultiTouchActive = false;
            UnityEngine.Touch touch = UnityEngine.Input.GetTouch(0);
            UnityEngine.TouchPhase phase = touch.phase;
            // A new touch starts a press. The release state and the collider flag are reset before
            // the ray decides whether the press is on a tagged collider.
            if (phase == UnityEngine.TouchPhase.Began)
            {
                released = false;
                releaseLocked = false;
                hitCollider = false;
                CastRay(touch.position);
            }
            else if (phase == UnityEngine.TouchPhase.Stationary)
            {
                // A finger held still stops orbit inertia, unless the press is on a collider or is
                // on the UI while sim controls are not allowed.
                if ((!uiManager.DidAnyPointerHitUI() || GlobalControl.SIMCONTROLSALLOWED) && !hitCollider)
                {
                    controllerCameraControls.KillInertia();
                }
            }
            else if (phase == UnityEngine.TouchPhase.Moved)
            {
                if ((!uiManager.DidAnyPointerHitUI() || GlobalControl.SIMCONTROLSALLOWED) && !hitCollider && !pivotLocked)
                {
                    controllerCameraControls.OrbitView(touch.deltaPosition);
                }
            }
            else if (phase == UnityEngine.TouchPhase.Ended || phase == UnityEngine.TouchPhase.Canceled)
            {
                // A double tap away from colliders zooms, switching Lobby to Photo first. It does
                // nothing in Upgrades mode or over the UI.
                if (GlobalControl.CURRENTGAMEMODE != GameMode.Upgrades && !uiManager.DidAnyPointerHitUI())
                {
                    singleFingerTaps = touch.tapCount;
                    if (!hitCollider && singleFingerTaps == 2)
                    {
                        if (GlobalControl.SHOWCASEMODE == ShowcaseMode.Lobby)
                        {
                            controllerShowcase.ChangeShowcaseMode(ShowcaseMode.Photo);
                        }
                        yield return StartCoroutine(TriggerTapZoom());
                    }
                }
            }
        }
        else
        {
            // Two or more fingers count as a held press, so the release path does not run.
            // HandleMultiTouch reads only the first two touches.
            releaseLocked = false;
            released = false;
            controllerCameraControls.KillInertia();
            if (!menuInputOnly)
            {
                isMultiTouchActive = true;
                HandleMultiTouch();
            }
        }
    }

    public virtual IEnumerator HandleMouse()
    {
        touchPosition = new UnityEngine.Vector2(UnityEngine.Input.mousePosition.x, UnityEngine.Input.mousePosition.y);
        // On the first frame after a release the previous position equals the current one, so the
        // drag delta starts at zero instead of jumping from the old cursor position.
        if (!prevPositionRegistered)
        {
            previousMousePosition = touchPosition;
        }
        prevPositionRegistered = true;
        UnityEngine.Vector2 touchPos = (touchPosition - previousMousePosition) * mouseMultiplier;
        // A left-button press works like a touch Began. Letting go of the button only sets
        // released; HandleRelease clears the rest.
        if (UnityEngine.Input.GetMouseButtonDown(0))
        {
            releaseLocked = false;
            released = false;
            hitCollider = false;
            CastRay(touchPosition);
        }
        if (UnityEngine.Input.GetMouseButtonUp(0))
        {
            released = true;
        }
        if (!uiManager.DidAnyPointerHitUI() || GlobalControl.SIMCONTROLSALLOWED)
        {
            // Right-click is the mouse form of the double-tap zoom.
            if (UnityEngine.Input.GetMouseButtonDown(1) && GlobalControl.CURRENTGAMEMODE != GameMode.Upgrades)
            {
                if (GlobalControl.SHOWCASEMODE == ShowcaseMode.Lobby)
                {
                    controllerShowcase.ChangeShowcaseMode(ShowcaseMode.Photo);
                }
                yield return StartCoroutine(TriggerTapZoom());
            }
            // Holding q sets the tap count to 1 for GetTapCount readers and calls the menu
            // interface's SetPanFalse.
            if (UnityEngine.Input.GetKeyDown("q"))
            {
                singleFingerTaps = 1;
                menuInterface.SetPanFalse();
            }
            if (UnityEngine.Input.GetKeyUp("q"))
            {
                singleFingerTaps = 0;
            }
            if (UnityEngine.Input.GetMouseButton(0) && !hitCollider && !pivotLocked)
            {
                controllerCameraControls.OrbitView(new UnityEngine.Vector2(touchPos.x, touchPos.y));
            }
        }
        // Stored every frame, so the next frame's delta is just that frame's movement.
        previousMousePosition = touchPosition;
    }

    /// <summary>
    /// Only marks the press as a collider hit; HandleContact works out the hit object again each
    /// frame. Rays reach 200 units and skip the weapon bounds layer.
    /// </summary>
    public virtual void CastRay(UnityEngine.Vector2 touchPos)
    {
        RaycastHit raycastHit = default(RaycastHit);
        if (UnityEngine.Physics.Raycast(simCamera.ScreenPointToRay(touchPos), out raycastHit, 200f, ~(1 << weaponBoundsLayer)))
        {
            GameObject gameObject = raycastHit.collider.gameObject;
            string tag = gameObject.tag;
            if (tag == "WeaponCollider" || tag == "AttachmentCollider" || tag == "UpgradePoint" || tag == "PRail" || tag == "WeaponCase")
            {
                hitCollider = true;
            }
        }
    }

    /// <summary>
    /// Runs every frame of a collider press. It casts again from the current pointer position and
    /// stores the hit point; on the first frame it also caches the initial point and the hit
    /// object's category. If the ray leaves that object or hits nothing, HandleMismatch makes the
    /// next matching frame take the initial point again, so swipes are only measured while the
    /// pointer is over the same object.
    /// </summary>
    public virtual void HandleContact()
    {
        releaseLocked = false;
        debugIndex++;
        if (USEMOUSECONTROLS)
        {
            touchPosition = (UnityEngine.Vector2)UnityEngine.Input.mousePosition;
        }
        else
        {
            touchPosition = UnityEngine.Input.GetTouch(0).position;
        }
        RaycastHit raycastHit = default(RaycastHit);
        if (UnityEngine.Physics.Raycast(simCamera.ScreenPointToRay(touchPosition), out raycastHit, 200f, ~(1 << weaponBoundsLayer)))
        {
            // Swaps x and z: a hit at (1, 2, 3) is stored as (3, 2, 1).
            triggerHitPoint = new UnityEngine.Vector3(raycastHit.point.z, raycastHit.point.y, raycastHit.point.x);
            if (!initialHitPointCached)
            {
                initialHitPointCached = true;
                initialHitPoint = triggerHitPoint;
                // Stops any camera spin left over when the contact begins.
                controllerCameraControls.KillInertia();
            }
            if (!hitColliderCached)
            {
                hitColliderCached = true;
                triggerHit = raycastHit.collider.gameObject;
                string tag = triggerHit.tag;
                if (tag == "WeaponCollider" || tag == "AttachmentCollider")
                {
                    inputToHandle = TouchHit.Weapon;
                }
                else if (tag == "UpgradePoint" || tag == "PRail")
                {
                    inputToHandle = TouchHit.GUI;
                }
                else if (tag == "WeaponCase")
                {
                    inputToHandle = TouchHit.WeaponCase;
                }
            }
            if ((bool)triggerHit)
            {
                // Objects are compared by name, so a different object with the same name counts as
                // the same hit.
                if (triggerHit.name != raycastHit.collider.gameObject.name)
                {
                    HandleMismatch();
                }
                else
                {
                    switch (inputToHandle)
                    {
                        case TouchHit.Weapon:
                            // Weapon presses reach the weapon manager on every contact frame,
                            // unless menu-only input, the hard lock or the weapon interaction lock
                            // applies.
                            if (!menuInputOnly && !inputLocked && !weaponInteractionLocked)
                            {
                                controller_simWeaponManager.HandleDown();
                            }
                            break;
                        case TouchHit.GUI:
                            if (!inputLocked)
                            {
                                // The soft lock makes a GUI hit act once per press, because Update
                                // stops calling HandleContact until the release.
                                LockInputUntilRelease();
                                HandleGUIContact();
                            }
                            break;
                        case TouchHit.WeaponCase:
                            if (!inputLocked)
                            {
                                menuInterface.CrateTouched();
                            }
                            break;
                    }
                }
            }
            else
            {
                HandleMismatch();
            }
        }
        else
        {
            HandleMismatch();
        }
    }

    /// <summary>
    /// Turns a rail or upgrade-point hit into a category name for the upgrade mode handler, which
    /// RegisterModModeHandler must have set beforehand. Detachable items on rails are toggled
    /// instead.
    /// </summary>
    public virtual void HandleGUIContact()
    {
        bool isSimTutorialActive = GlobalControl.SIMTUTORIALCATEGORYSELECTION;
        if (isSimTutorialActive)
        {
            Debug.LogWarning(" Disabled due to simulator ");
            return;
        }
        string value = null;
        if (!uiManager.DidAnyPointerHitUI())
        {
            GameObject triggerObjectHit = GetTriggerObjectHit();
            // An object whose name contains DetachableItem_ and whose tag is PRail takes this
            // path, and no category is sent.
            if (triggerObjectHit.name.Contains("DetachableItem_") && triggerObjectHit.tag == "PRail")
            {
                controller_gui.ToggleDetachableItem(triggerObjectHit);
            }
            else
            {
                // UpgradePoint gives Warsaw or Modpoint, depending on the object's name. PRail
                // gives Barrel, Stocks or Magazines; for Picatinny rails it gives Scopes when the
                // active rail faces up and Accessories otherwise.
                string tag = triggerObjectHit.tag;
                if (!(tag == "PRail"))
                {
                    if (tag == "UpgradePoint")
                    {
                        controller_gui.SetUpgradeAttachmentIndex(triggerObjectHit);
                        if (triggerObjectHit.name.Contains("Warsaw"))
                        {
                            value = "Warsaw";
                        }
                        else
                        {
                            value = "Modpoint";
                        }
                    }
                }
                else
                {
                    controller_gui.SetAttachmentIndex(triggerObjectHit);
                    AttachmentConnectionType activeConnectionType = controller_gui.GetActiveConnectionType();
                    if (activeConnectionType == AttachmentConnectionType.Barrel)
                    {
                        value = "Barrel";
                    }
                    else
                    {
                        if (activeConnectionType == AttachmentConnectionType.Stock)
                        {
                            value = "Stocks";
                        }
                        else
                        {
                            if (activeConnectionType == AttachmentConnectionType.Magazine)
                            {
                                value = "Magazines";
                            }
                            else
                            {
                                if (activeConnectionType == AttachmentConnectionType.Picatinny)
                                {
                                    if (controller_gui.GetActiveRailDirection() == Direction.Up)
                                    {
                                        value = "Scopes";
                                    }
                                    else
                                    {
                                        value = "Accessories";
                                    }
                                }
                            }
                        }
                    }
                }
                // Any other tag or connection type sends a null category.
                upgradeModeHandler.TouchCategorySelected(value);
            }
        }
    }

    public virtual void HandleMismatch()
    {
        // The next contact frame that hits the cached object takes a new initial point.
        OFFSETDONE = false;
        initialHitPointCached = false;
    }

    /// <summary>
    /// Update starts this every frame while released, but the guard lets the reset run only once
    /// per release. It clears gesture state and both soft flags, restarts the idle clock, and, for
    /// a collider press, waits until the hard lock is lifted before releasing the weapon. A zoom
    /// during the press triggers OnZoomComplete once.
    /// </summary>
    public virtual IEnumerator HandleRelease()
    {
        if (!releaseLocked)
        {
            releaseLocked = true;
            OFFSETDONE = false;
            pinchWasDetected = false;
            isMultiTouchActive = false;
            inputLockedUntilRelease = false;
            controller_receiver.SetTriggerHeldDown(false);
            timeSinceLastTouch = Time.time;
            if (hitCollider)
            {
                while (inputLocked)
                {
                    yield return null;
                }
                HandleWeaponRelease();
            }
            if (didZoom)
            {
                didZoom = false;
                StartCoroutine(controllerCameraControls.OnZoomComplete());
            }
        }
        // Cleared on every released frame, so HandleMouse sets its previous position again on the
        // next press.
        prevPositionRegistered = false;
    }

    /// <summary>
    /// Clears the per-press caches so the next press detects its target and initial point again.
    /// </summary>
    public virtual void HandleWeaponRelease()
    {
        initialHitPointCached = false;
        hitCollider = false;
        hitColliderCached = false;
        controller_simWeaponManager.HandleRelease();
    }

    public virtual void LockWeaponInteraction(bool lockInteraction)
    {
        weaponInteractionLocked = lockInteraction;
    }

    public virtual string GetTriggerHit()
    {
        // Returns an empty string when nothing has been hit yet.
        return triggerHit != null ? triggerHit.name : string.Empty;
    }

    public virtual GameObject GetTriggerObjectHit()
    {
        return !(triggerHit != null) ? null : triggerHit;
    }

    public virtual UnityEngine.Vector2 GetTriggerHitPoint()
    {
        // Drops z; because of the swap the result is (world z, world y). A hit at world (1, 2, 3)
        // returns (3, 2).
        return (UnityEngine.Vector2)triggerHitPoint;
    }

    public virtual UnityEngine.Vector2 GetTriggerHitLocalPoint()
    {
        // Treats the swapped point as a world position, converts it into this object's local space
        // and drops the local z.
        return (UnityEngine.Vector2)this.transform.InverseTransformPoint(triggerHitPoint);
    }

    public virtual float GetTriggerHitPointZ()
    {
        // Returns the world x of the hit, because of the swap.
        return triggerHitPoint.z;
    }

    public virtual void LockInput(bool @lock)
    {
        inputLocked = @lock;
    }

    public virtual void LockInputUntilRelease()
    {
        inputLockedUntilRelease = true;
    }

    /// <summary>
    /// Waits until the object's Animation stops, if it has one, and then waits another 0.2 seconds.
    /// </summary>
    public virtual IEnumerator AnimationWait(GameObject animatedObject)
    {
        if ((bool)animatedObject.GetComponent<Animation>())
        {
            while (animatedObject.GetComponent<Animation>().isPlaying)
            {
                yield return null;
            }
        }
        yield return (object)new WaitForSeconds(animationWaitTime);
    }

    public virtual Direction GetActiveViewSide()
    {
        return controllerCameraControls.GetActiveSide();
    }

    public virtual int GetTapCount()
    {
        return singleFingerTaps;
    }

    /// <summary>
    /// Holds the hard lock while the camera's TapZoom runs, so weapon contact is not dispatched
    /// during the zoom. It does nothing when zoom is locked.
    /// </summary>
    public virtual IEnumerator TriggerTapZoom()
    {
        if (!zoomLocked)
        {
            LockInput(true);
            yield return StartCoroutine(controllerCameraControls.TapZoom());
            if (!didZoom)
            {
                didZoom = true;
            }
            LockInput(false);
        }
    }

    public virtual UnityEngine.Vector3 GetInitialHitPoint()
    {
        return initialHitPoint;
    }

    public virtual void RecacheInitialHitPoint()
    {
        // Makes the next contact frame take a new origin for the swipe tests.
        initialHitPointCached = false;
    }

    public virtual void ToggleSlowMo()
    {
        // Switches between normal speed and 0.33; any scale other than 1 counts as slow and goes
        // back to 1.
        if (Time.timeScale != 1f)
        {
            Time.timeScale = 1f;
        }
        else
        {
            Time.timeScale = 0.33f;
        }
    }

    /// <summary>
    /// Needs at least two touches, and HandleTouch calls it only then. Only frames where both
    /// fingers move count. A pinch zooms in Photo and Simulator modes when zoom is unlocked;
    /// otherwise the fingers pan around their midpoint, if pan is unlocked and they are closer than
    /// maxPanDistance.
    /// </summary>
    public virtual void HandleMultiTouch()
    {
        UnityEngine.Touch touch = UnityEngine.Input.GetTouch(0);
        UnityEngine.Touch touch2 = UnityEngine.Input.GetTouch(1);
        bool bothMoving = false;
        bool isPinching = false;
        bool isPanning = false;
        if (touch.phase == UnityEngine.TouchPhase.Moved && touch2.phase == UnityEngine.TouchPhase.Moved)
        {
            bothMoving = true;
        }
        if (bothMoving)
        {
            float touchDelta = GetTouchDelta(touch, touch2);
            isPinching = controllerCameraControls.CheckForPinch(touchDelta);
            // isPanning is still false here, so a detected pinch always takes this branch.
            if (isPinching && !isPanning)
            {
                pinchWasDetected = true;
                switch (GlobalControl.SHOWCASEMODE)
                {
                    case ShowcaseMode.Photo:
                    case ShowcaseMode.Simulator:
                        if (!zoomLocked)
                        {
                            didZoom = true;
                            controllerCameraControls.PinchZoom(touchDelta);
                        }
                        break;
                }
            }
            if (!isPinching && !panLocked && !(UnityEngine.Vector2.Distance(touch.position, touch2.position) >= maxPanDistance))
            {
                isPanning = true;
                // The pan uses only the first finger's movement as its delta.
                controllerCameraControls.HandleCameraPan((touch.position + touch2.position) * 0.5f, touch.deltaPosition);
            }
        }
        else
        {
            isPanning = false;
            isPinching = false;
        }
    }

    public virtual float GetTouchDelta(UnityEngine.Touch touch1, UnityEngine.Touch touch2)
    {
        // Current finger distance minus last frame's distance, positive when the fingers spread.
        // Fingers at (0,0) and (100,0) that moved by (-10,0) and (10,0) were 80 apart, so the
        // result is 100 - 80 = 20.
        return ((UnityEngine.Vector2)(touch1.position - touch2.position)).magnitude - ((UnityEngine.Vector2)(touch1.position - touch1.deltaPosition - (touch2.position - touch2.deltaPosition))).magnitude;
    }

    public virtual void ToggleCameraInput()
    {
        // Flips the zoom and pivot locks separately, so if they were out of step they stay out of
        // step.
        zoomLocked = !zoomLocked;
        pivotLocked = !pivotLocked;
        if (pivotLocked)
        {
            controllerCameraControls.KillInertia();
        }
    }

    /// <summary>
    /// Compares the current contact point with the initial one on one axis of the swapped layout:
    /// Up and Down use y, and Left and Right use x, which holds world z. Up and Left pass when the
    /// value rises by more than swipeResistance, Down and Right when it falls by more. With initial
    /// y 1.0 and resistance 0.2, a current y of 1.3 passes Up. Any other direction returns false.
    /// </summary>
    public virtual bool TestForSwipe(float swipeResistance, Direction directionToTest)
    {
        float currentValue = default(float);
        bool result = false;
        float initialValue = default(float);
        switch (directionToTest)
        {
            case Direction.Up:
            case Direction.Down:
                currentValue = GetTriggerHitPoint().y;
                initialValue = initialHitPoint.y;
                break;
            case Direction.Left:
            case Direction.Right:
                currentValue = GetTriggerHitPoint().x;
                initialValue = initialHitPoint.x;
                break;
        }
        switch (directionToTest)
        {
            case Direction.Up:
            case Direction.Left:
                if (!(currentValue <= initialValue + swipeResistance))
                {
                    result = true;
                }
                break;
            case Direction.Down:
            case Direction.Right:
                if (!(currentValue >= initialValue - swipeResistance))
                {
                    result = true;
                }
                break;
        }
        return result;
    }

    /// <summary>
    /// Runs the same test on the stored z, which holds world x. Only Left (a rise) and Right (a
    /// fall) can pass, and a pass is logged.
    /// </summary>
    public virtual bool TestForSwipeZ(float swipeResistance, Direction directionToTest)
    {
        float currentValue = default(float);
        bool result = false;
        float initialValue = default(float);
        switch (directionToTest)
        {
            case Direction.Left:
            case Direction.Right:
                currentValue = GetTriggerHitPointZ();
                initialValue = initialHitPoint.z;
                break;
        }
        switch (directionToTest)
        {
            case Direction.Left:
                if (!(currentValue <= initialValue + swipeResistance))
                {
                    result = true;
                }
                break;
            case Direction.Right:
                if (!(currentValue >= initialValue - swipeResistance))
                {
                    result = true;
                }
                break;
        }
        if (result)
        {
            Debug.Log("Swipe " + directionToTest + " detected along Z");
        }
        return result;
    }

    public virtual void ToggleTutorial()
    {
        // Turning the tutorial on starts the endless variant.
        isTutorialActive = !isTutorialActive;
        if (isTutorialActive)
        {
            RunEndlessTutorial();
        }
        else
        {
            EndTutorial();
        }
    }

    /// <summary>
    /// Returns the first step from minStep upward whose criteria all hold, or -1 if none does. With
    /// steps 0 to 4 where only step 3 passes, GetTutorialStep(0) returns 3.
    /// </summary>
    public virtual int GetTutorialStep(int minStep)
    {
        for (int step = minStep; step < controller_simWeaponManager.tutorialSteps.Length; step++)
        {
            if (CheckTutorialCriteria(step))
            {
                return step;
            }
        }
        return -1;
    }

    /// <summary>
    /// Each enabled requirement can only rule the step out, so a step with no requirements set
    /// always qualifies.
    /// </summary>
    public virtual bool CheckTutorialCriteria(int step)
    {
        var tutorialStep = controller_simWeaponManager.tutorialSteps[step];
        // A round count rules the step out once more shots than that count have been fired in this
        // step: with a count of 2, three shots fail it.
        if (tutorialStep.requiresAtLeastRoundsFired > 0 && controller_simWeaponManager.GetShotsFiredThisStep(step) > tutorialStep.requiresAtLeastRoundsFired)
        {
            return false;
        }
        if (tutorialStep.requiresAmmo && controller_simWeaponManager.GetAmmo() <= 0)
        {
            return false;
        }
        if (tutorialStep.requiresAntiAmmo && controller_simWeaponManager.GetAmmo() > 0)
        {
            return false;
        }
        if (tutorialStep.requireNotFireTap && controller_simWeaponManager.isFiring)
        {
            return false;
        }
        if (tutorialStep.requireRelease && !controller_simWeaponManager.slideClass.releaseEngaged)
        {
            return false;
        }
        if (tutorialStep.requireAntiRelease && controller_simWeaponManager.slideClass.releaseEngaged)
        {
            return false;
        }
        if (tutorialStep.requiresChamberState && !CompareTutorialChamber(step))
        {
            return false;
        }
        if (tutorialStep.requiresSlideState && !CompareTutorialSlide(step))
        {
            return false;
        }
        if (tutorialStep.requiresHammerState && !CompareTutorialHammer(step))
        {
            return false;
        }
        if (tutorialStep.requiresNewMagazine && controller_simWeaponManager.GetReloadsPerformedThisStep(step) > 0)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// True when the current chamber state matches any listed state. An empty list never matches,
    /// so a step that requires a chamber state but lists none never qualifies.
    /// </summary>
    public virtual bool CompareTutorialChamber(int step)
    {
        for (int i = 0; i < controller_simWeaponManager.tutorialSteps[step].requiredChamberStates.Length; i++)
        {
            if (controller_simWeaponManager.receiverProperties.chamberState == controller_simWeaponManager.tutorialSteps[step].requiredChamberStates[i])
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Same matching rule for the slide position.
    /// </summary>
    public virtual bool CompareTutorialSlide(int step)
    {
        for (int i = 0; i < controller_simWeaponManager.tutorialSteps[step].requiredSlideStates.Length; i++)
        {
            if (controller_simWeaponManager.slideClass.position == controller_simWeaponManager.tutorialSteps[step].requiredSlideStates[i])
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Same matching rule for the hammer state.
    /// </summary>
    public virtual bool CompareTutorialHammer(int step)
    {
        for (int i = 0; i < controller_simWeaponManager.tutorialSteps[step].requiredHammerStates.Length; i++)
        {
            if (controller_simWeaponManager.hammerClass.hammerState == controller_simWeaponManager.tutorialSteps[step].requiredHammerStates[i])
            {
                return true;
            }
        }
        return false;
    }

    public virtual void UpdateTutorialText(int step)
    {
        // Any exception from the lookup, such as a step index out of range, shows an error line
        // instead of escaping.
        try
        {
            controller_gui.SetTutorialText(controller_simWeaponManager.tutorialSteps[step].stepText);
        }
        catch (Exception )
        {
            controller_gui.SetTutorialText("Tutorial Error");
        }
    }

    /// <summary>
    /// Starts the one-pass variant, which stops moving back to earlier steps once a reload or slide
    /// release step is reached.
    /// </summary>
    public virtual void RunTutorial()
    {
        isTutorialActive = true;
        controller_gui.ShowTutorialText(true);
        StartCoroutine(RunTutorial(false));
    }

    public virtual void RunEndlessTutorial()
    {
        isTutorialActive = true;
        controller_gui.ShowTutorialText(true);
        StartCoroutine(RunTutorial(true));
    }

    /// <summary>
    /// Runs once per frame until no step qualifies or the tutorial is turned off. Each frame it
    /// picks the step and shows its text, which a safety prompt replaces while the safety is on; it
    /// also places an arrow or tap marker for the step type. The endless variant searches from step
    /// 0 every frame, so undoing progress moves the tutorial back. In the other variant, the first
    /// Reload or SlideRelease step makes later searches start at the current step.
    /// </summary>
    public virtual IEnumerator RunTutorial(bool isEndless)
    {
        int step = GetTutorialStep(0);
        if (step < 0)
        {
            yield break;
        }
        bool isReversable = true;
        while (step >= 0)
        {
            UpdateTutorialText(step);
            if (controller_simWeaponManager.safetyProperties.safetyEngaged)
            {
                controller_gui.SetTutorialText("Turn safety off.");
                SetTutorialModel(SimTutModel.None);
            }
            else
            {
                TutorialStepType currentTutorialStepType = controller_simWeaponManager.tutorialSteps[step].stepType;
                switch (currentTutorialStepType)
                {
                    case TutorialStepType.SlidingFire:
                        // The marker is rebuilt when it is missing or the step type changed.
                        // Rebuilding clears the cached anchor transforms, which are then found
                        // again by name.
                        if (!(bool)slideObj || previousTutorialStepType != currentTutorialStepType)
                        {
                            SetTutorialModel(SimTutModel.Arrow);
                        }
                        if (!(bool)triggerPosA)
                        {
                            triggerPosA = GameObject.Find("TTriggerPosA").transform;
                        }
                        if (!(bool)triggerPosB)
                        {
                            triggerPosB = GameObject.Find("TTriggerPosB").transform;
                        }
                        if ((bool)triggerPosA && (bool)triggerPosB && (bool)slideObj)
                        {
                            // progress falls from 1 to 0 every two seconds of real time, and the
                            // lerp factor 1 - progress³ - 0.002 eases the arrow from A toward B.
                            // One second into a cycle, progress is 0.5 and the factor is 1 - 0.125
                            // - 0.002 = 0.873. Real time keeps the arrow moving at the same pace
                            // in slow motion.
                            float progress = 1f - Time.realtimeSinceStartup * 0.5f % 1f;
                            // The lerped world position goes through the menu interface's
                            // WorldToEZGUI before being used as a local position, and the arrow
                            // turns toward the converted end point.
                            slideObj.transform.localPosition = menuInterface.WorldToEZGUI(UnityEngine.Vector3.Lerp(triggerPosA.position, triggerPosB.position, 1f - progress * progress * progress - 0.002f), true);
                            slideObj.transform.LookAt(menuInterface.WorldToEZGUI(triggerPosB.position, true));
                        }
                        break;
                    case TutorialStepType.Fire:
                        if (!(bool)tapObj || previousTutorialStepType != currentTutorialStepType)
                        {
                            SetTutorialModel(SimTutModel.Tap);
                        }
                        if (!(bool)tapPos)
                        {
                            tapPos = GameObject.Find("TTriggerPos").transform;
                        }
                        if ((bool)tapObj && (bool)tapPos)
                        {
                            tapObj.transform.position = tapPos.position;
                        }
                        break;
                    case TutorialStepType.Slide:
                    case TutorialStepType.SlideBack:
                    case TutorialStepType.SlideForward:
                        {
                            if (!(bool)slideObj || previousTutorialStepType != currentTutorialStepType)
                            {
                                SetTutorialModel(SimTutModel.Arrow);
                            }
                            if (!(bool)slidePosA)
                            {
                                slidePosA = GameObject.Find("TSlidePosA").transform;
                            }
                            if (!(bool)slidePosB)
                            {
                                slidePosB = GameObject.Find("TSlidePosB").transform;
                            }
                            if ((bool)slidePosA && (bool)slidePosB && (bool)slideObj)
                            {
                                float progress = 1f - Time.realtimeSinceStartup * 0.5f % 1f;
                                slideObj.transform.localPosition = menuInterface.WorldToEZGUI(UnityEngine.Vector3.Lerp(slidePosA.position, slidePosB.position, 1f - progress * progress * progress - 0.002f), true);
                                slideObj.transform.LookAt(menuInterface.WorldToEZGUI(slidePosB.position, true));
                            }
                            break;
                        }
                    case TutorialStepType.HandleUp:
                        // Handle steps show no marker.
                        SetTutorialModel(SimTutModel.None);
                        break;
                    case TutorialStepType.HandleDown:
                        SetTutorialModel(SimTutModel.None);
                        break;
                    case TutorialStepType.Reload:
                        if (isReversable && !isEndless)
                        {
                            // From here on, a non-endless run no longer searches from step 0.
                            isReversable = false;
                        }
                        if (!(bool)slideObj || previousTutorialStepType != currentTutorialStepType)
                        {
                            SetTutorialModel(SimTutModel.Arrow);
                        }
                        if (!(bool)slidePosA)
                        {
                            // Reload reuses the slide anchor fields. The change of step type
                            // rebuilds the marker and clears those fields, so the reload anchors
                            // are found here.
                            slidePosA = GameObject.Find("TReloadPosA").transform;
                        }
                        if (!(bool)slidePosB)
                        {
                            slidePosB = GameObject.Find("TReloadPosB").transform;
                        }
                        if ((bool)slidePosA && (bool)slidePosB && (bool)slideObj)
                        {
                            float progress = 1f - Time.realtimeSinceStartup * 0.5f % 1f;
                            slideObj.transform.localPosition = menuInterface.WorldToEZGUI(UnityEngine.Vector3.Lerp(slidePosA.position, slidePosB.position, 1f - progress * progress * progress - 0.002f), true);
                            slideObj.transform.LookAt(menuInterface.WorldToEZGUI(slidePosB.position, true));
                        }
                        break;
                    case TutorialStepType.SlideRelease:
                        if (isReversable && !isEndless)
                        {
                            isReversable = false;
                        }
                        if (!(bool)tapObj || previousTutorialStepType != currentTutorialStepType)
                        {
                            SetTutorialModel(SimTutModel.Tap);
                        }
                        if (!(bool)tapPos)
                        {
                            tapPos = GameObject.Find("TReleasePos").transform;
                        }
                        if ((bool)tapObj && (bool)tapPos)
                        {
                            tapObj.transform.position = tapPos.position;
                        }
                        break;
                }
                // Not updated while the safety prompt shows; the marker is rebuilt afterwards
                // anyway, because the prompt destroyed it.
                previousTutorialStepType = controller_simWeaponManager.tutorialSteps[step].stepType;
            }
            yield return null;
            // One step check runs per frame.
            if (isReversable)
            {
                step = GetTutorialStep(0);
            }
            else
            {
                step = GetTutorialStep(step);
            }
            if (!isTutorialActive)
            {
                break;
            }
        }
        // A run that ends because no step qualifies turns the tutorial off through ToggleTutorial,
        // which also removes the marker and the text.
        if (isTutorialActive)
        {
            ToggleTutorial();
        }
        controller_gui.ShowTutorialText(false);
    }

    public virtual void SetTutorialModel(SimTutModel newModel)
    {
        // Destroys both marker objects and clears their cached anchors, then creates the requested
        // marker from Resources. None leaves no marker.
        if ((bool)slideObj)
        {
            UnityEngine.Object.Destroy(slideObj);
            slidePosA = null;
            slidePosB = null;
            triggerPosA = null;
            triggerPosB = null;
        }
        if ((bool)tapObj)
        {
            UnityEngine.Object.Destroy(tapObj);
            tapPos = null;
        }
        SimTutModel simTutModel = newModel;
        if (simTutModel == SimTutModel.Arrow)
        {
            slideObj = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Tutorial/Prefabs/TutorialArrow"));
        }
        else if (simTutModel == SimTutModel.Tap)
        {
            tapObj = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Particles/PS_Tutorial_Tap"));
        }
    }

    public virtual void EndTutorial()
    {
        isTutorialActive = false;
        SetTutorialModel(SimTutModel.None);
        controller_gui.ShowTutorialText(false);
    }

    public virtual bool GetTutorialActive()
    {
        return isTutorialActive;
    }

    public virtual void ToggleModMode()
    {
        // Mod mode hides the sim triggers through the GUI, shows the indicators and locks menu
        // input behind the ribbon; turning it off reverses all three.
        modModeActive = !modModeActive;
        controller_gui.ToggleSimTriggers(!modModeActive);
        controller_gui.SetIndicatorDisplay(modModeActive);
        menuInterface.LockInputBehindRibbon(modModeActive);
    }

    public virtual void RegisterModModeHandler(UpgradeModeManager newHandler)
    {
        upgradeModeHandler = newHandler;
    }

    public virtual void PlaySound(AudioClip clipToPlay)
    {
        // Takes the next source in rotation at pitch 1 and multiplies the pitch by 0.7 in slow
        // motion. A null clip still takes a source and changes its pitch, but plays nothing.
        if (!GlobalControl.AUDIO_DISABLE_SFX)
        {
            AudioSource audioSource = GetAudioSource();
            if (!(Time.timeScale >= 1f))
            {
                audioSource.pitch *= slowMotionModifier;
            }
            if (clipToPlay != null)
            {
                audioSource.clip = clipToPlay;
                audioSource.Play();
            }
        }
    }

    public virtual void PlaySoundWithPitchShift(AudioClip clipToPlay, float pitchDeviation)
    {
        if (!GlobalControl.AUDIO_DISABLE_SFX)
        {
            AudioSource audioSource = GetAudioSource();
            // Picks a random pitch within pitchDeviation of 1: with 0.1 the pitch lies between 0.9
            // and 1.1, or between 0.63 and 0.77 in slow motion.
            audioSource.pitch = UnityEngine.Random.Range(1f - pitchDeviation, 1f + pitchDeviation);
            if (!(Time.timeScale >= 1f))
            {
                audioSource.pitch *= slowMotionModifier;
            }
            audioSource.clip = clipToPlay;
            audioSource.Play();
        }
    }

    public virtual AudioSource GetAudioSource()
    {
        // Cycles through the weapon's sources, so a new sound goes to a different source from the
        // one before it: with three sources the index goes 1, 2, 0, 1. A single source is always
        // reused. The pitch is reset to 1 each time.
        if (audioCurrentSource + 1 >= audioSources.Length)
        {
            audioCurrentSource = 0;
        }
        else
        {
            audioCurrentSource++;
        }
        audioSources[audioCurrentSource].pitch = 1f;
        return audioSources[audioCurrentSource];
    }

    public virtual Material GetSimMaterial()
    {
        Material result = null;
        // 0 gives SphereBackground, and GetInt also returns 0 when the key is unset. 1 gives
        // Sim_TestChamber, and any other value gives null.
        int backgroundSetting = PlayerPrefs.GetInt("SIMULATOR_LIVEFIREBACKGROUND");
        if (backgroundSetting != 0)
        {
            if (backgroundSetting != 1)
            {
                return result;
            }
            result = (Material)Resources.Load("RangePrefabs/Materials/Sim_TestChamber", typeof(Material));
            return result;
        }
        result = (Material)Resources.Load("RangePrefabs/Materials/SphereBackground", typeof(Material));
        return result;
    }

    /// <summary>
    /// Fades the material colour from 1 down toward 0.25, lowering it by Time.deltaTime each frame.
    /// That takes about 0.75 seconds at normal speed and about 2.3 seconds at a 0.33 time scale.
    /// While it runs, simLightChanging stops a second fade from starting.
    /// </summary>
    public virtual IEnumerator DarkenSim()
    {
        if (!simDarkened && !simLightChanging)
        {
            Material simMaterial = GetSimMaterial();
            if ((bool)simMaterial)
            {
                simLightChanging = true;
                float i;
                // The last colour set stays just above 0.25, because the loop stops once the value
                // passes it.
                for (i = 1f; i > 0.25f; i -= Time.deltaTime)
                {
                    simMaterial.color = new UnityEngine.Vector4(i, i, i, 1f);
                    yield return null;
                }
                simDarkened = true;
                simLightChanging = false;
                yield break;
            }
            Debug.LogWarning(" No Sim Material Found");
            yield break;
        }
        Debug.Log(" Sim already Darkened or lerping, returning ");
    }

    /// <summary>
    /// Reverses DarkenSim, from 0.25 up to at most 1; the final colour can end slightly below full
    /// white.
    /// </summary>
    public virtual IEnumerator LightenSim()
    {
        if (simDarkened && !simLightChanging)
        {
            Material simMaterial = GetSimMaterial();
            if ((bool)simMaterial)
            {
                simLightChanging = true;
                for (float i = 0.25f; i <= 1f; i += Time.deltaTime)
                {
                    simMaterial.color = new UnityEngine.Vector4(i, i, i, 1f);
                    yield return null;
                }
                simDarkened = false;
                simLightChanging = false;
                yield break;
            }
            Debug.LogWarning(" No Sim Material Found");
            yield break;
        }
        Debug.Log(" Sim already Lightened, returning ");
    }
}
