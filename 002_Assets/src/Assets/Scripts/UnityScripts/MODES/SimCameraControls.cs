/*
 * Drives an orbiting camera rig around a displayed weapon: a centre pivot that yaws and moves
 * along z and y, a child tilt pivot, and a camera whose local y position acts as its distance from
 * that pivot. Marker transforms registered through AddMarker and RemoveMarker widen the weapon's z
 * and y bounds in RecomputeBounds. Those bounds feed the pivot centre, pivot height and camera
 * depth that ApplyNewCentre, UpdateCameraDepth and InitSimView apply. Touch handlers write
 * inertia, pivot position and field of view, and the main and GUI cameras are moved to the same
 * field of view together. Coroutine lerps share the stopCameraLerp flag so that a new lerp can end
 * older ones, and UpdateCameraForMode records prevMode, which RecomputeBounds reads later.
 */
using UnityEngine;

using System;

using System.Collections;

using Array = UnityScript.Lang.Array;



[Serializable]

public class SimCameraControls : MonoBehaviour
{

    /// <summary>
    /// Resolved from Camera.main in Awake. Its field of view is the zoom value that every zoom
    /// method reads and writes.
    /// </summary>
    private Camera mainCamera;

    /// <summary>
    /// The main camera's transform. Its local y position is used as the camera's distance from the
    /// tilt pivot, so every depth calculation in this class writes localPosition.y.
    /// </summary>
    private Transform cameraTransform;

    /// <summary>
    /// Base z and y bounds read once in Awake from the Z_WeaponEnd and Z_WeaponStart markers. Each
    /// RecomputeBounds call starts again from these values, so markers that have been removed stop
    /// affecting the bounds.
    /// </summary>
    private float weaponEnd;

    private float weaponStart;

    private float weaponTop;

    private float weaponBottom;

    /// <summary>
    /// World position of the weapon's parent transform, captured in Awake.
    /// </summary>
    private Vector3 referenceCenter;

    /// <summary>
    /// Refers to the same CenterPivot transform as pivotRotation. Centre-moving code uses this name
    /// and orbit and pan code uses the other.
    /// </summary>
    private Transform centrePivot;

    /// <summary>
    /// Margin added on each side of the computed bounds, so the framed area is 0.5 units larger
    /// than the markers in both z and y.
    /// </summary>
    private float padAmount;

    /// <summary>
    /// Lower limit for the camera depth. Awake sets it from the weapon type and the starting camera
    /// height, and GetNewDepth never returns less than it.
    /// </summary>
    private float smallestDepth;

    /// <summary>
    /// Markers whose name contains "Start". RecomputeBounds takes the largest z among them.
    /// </summary>
    private Array markersStart;

    /// <summary>
    /// Every other marker. RecomputeBounds takes the smallest z and the largest y among them.
    /// </summary>
    private Array markersEnd;

    /// <summary>
    /// Padded bounds produced by RecomputeBounds. The pivot centre is the midpoint of start and
    /// end, and the pivot height is the midpoint of top and bottom.
    /// </summary>
    private float currentEnd;

    private float currentStart;

    private float currentTop;

    private float currentBottom;

    private float prevCentre;

    private Camera guiCamera;

    /// <summary>
    /// Yaw pivot. It is rotated about its up axis by inertia and moved in world z and y when the
    /// user pans.
    /// </summary>
    private Transform pivotRotation;

    /// <summary>
    /// Child of the yaw pivot. Its local z Euler angle is the camera tilt, which is clamped between
    /// pivotMaxDownAngle and pivotMaxUpAngle while orbiting.
    /// </summary>
    private Transform pivotTilt;

    /// <summary>
    /// Set by RotatePivot from the current yaw. HandleCameraPan reverses horizontal panning when
    /// this is Left, so a drag follows the finger whichever side of the weapon is facing the
    /// camera.
    /// </summary>
    private Direction activeSide;

    /// <summary>
    /// Touch position and pivot (z, y) saved when a pan begins. Later pan frames measure the total
    /// offset from these values instead of adding up per-frame deltas.
    /// </summary>
    private Vector2 initialTouchPos;

    private Vector2 initialPivotPos;

    /// <summary>
    /// Last pan offset, in world units, from the pan start. TrackPan reads it to decide whether the
    /// pan tutorial step has been completed.
    /// </summary>
    private Vector2 panDist;

    /// <summary>
    /// Converts pixels of finger travel into world units. The y factor is negated when used, so
    /// dragging upward lowers the pivot.
    /// </summary>
    private Vector2 panMultiplier;

    /// <summary>
    /// Panning is only allowed below this field of view. Awake sets it to zoomMax / 1.1, which is
    /// about 45.45 degrees.
    /// </summary>
    private float panZoomThreshold;

    /// <summary>
    /// Field-of-view limits in degrees. Pinch zoom may go down to hyperZoomMin (16), while tap and
    /// automatic zoom switch between zoomMin (30) and zoomMax (50).
    /// </summary>
    private int hyperZoomMin;

    private int zoomMin;

    private int zoomMax;

    /// <summary>
    /// Speed factor for FOV and reset lerps. progress grows by deltaTime * 4 per frame, so these
    /// lerps take about 0.25 seconds.
    /// </summary>
    private int zoomRate;

    /// <summary>
    /// A touch delta with an absolute value above this (10) counts as a pinch in CheckForPinch.
    /// </summary>
    private int zoomSensitivity;

    private float pinchZoomMultiplier;

    /// <summary>
    /// LimitTilt switches pivotMaxUpAngle between this default and 60 degrees less than it.
    /// </summary>
    private int defaultPivotMaxUpAngle;

    private int pivotMaxUpAngle;

    private int pivotMaxDownAngle;

    /// <summary>
    /// Degrees of yaw applied each frame by RotatePivot. OrbitView sets it, SlowPivotRotation
    /// decays it, and KillInertia zeroes it.
    /// </summary>
    private float pivotInertia;

    private float inertiaOnRelease;

    /// <summary>
    /// Sign (+1 or -1) of the previous horizontal orbit delta, used to detect a change in drag
    /// direction.
    /// </summary>
    private int prevDelta;

    /// <summary>
    /// Set to 1.25 in Awake when the aspect ratio is above 1.34. It is subtracted from every
    /// computed camera depth.
    /// </summary>
    public float wideScreenAdjustment;

    /// <summary>
    /// Mode passed to the most recent UpdateCameraForMode call. When it is Attach, RecomputeBounds
    /// lowers the measured top bound by the gun offset.
    /// </summary>
    private ModMode prevMode;

    public bool adjustWeaponLength;

    public bool adjustWeaponHeight;

    /// <summary>
    /// Decay rate for orbit inertia, used in all three SlowPivotRotation methods.
    /// </summary>
    public float simCoastDimish;

    /// <summary>
    /// Scale for touch input that grows as the screen gets narrower than 1920 pixels. Awake
    /// computes it, and both orbit speed and pinch speed are multiplied by it.
    /// </summary>
    public float touchScreenMultiplier;

    private SimGUIFunctions guiFunctions;

    /// <summary>
    /// Speed of the pivot-centre lerp in ApplyNewCentre. The default of 8 gives about 0.125
    /// seconds. Auto-attach lowers it to 1, and the lowered value stays in the field for later
    /// calls.
    /// </summary>
    public float cameraPositionAdjustmentSpeed;

    /// <summary>
    /// Cleared for one frame by ApplyNewCentre during auto-attach. A centre lerp that is already
    /// running sees the flag false and leaves its loop.
    /// </summary>
    public bool allowCameraPanLerp;

    /// <summary>
    /// Selects the inertia decay curve: 0 is Lerp, 1 is MoveTowards, and any other value is
    /// SmoothStep.
    /// </summary>
    public int coastMethod;

    /// <summary>
    /// Speed and frame-gate flag for UpdateCameraDepth. They work the same way as
    /// cameraPositionAdjustmentSpeed and allowCameraPanLerp, and auto-attach lowers the speed to
    /// 0.5.
    /// </summary>
    public float cameraAdjustSpeed;

    public bool allowCameraLerp;

    /// <summary>
    /// Field of view recorded when zoom-tutorial tracking starts. TrackZoom ends the tutorial step
    /// once the camera has moved 10 degrees away from it.
    /// </summary>
    private float tutorialZoomAmount;

    /// <summary>
    /// Make sure each tutorial direction records its baseline only once.
    /// </summary>
    private bool startedZoomInTracking;

    private bool startedZoomOutTracking;

    /// <summary>
    /// Zoom fraction from 0 at zoomMax to 1 at hyperZoomMin. UpdateCameraForPan scales the allowed
    /// pan range by it.
    /// </summary>
    public float ratio;

    /// <summary>
    /// Units per second by which CameraCollision pushes the camera back out toward its full depth.
    /// </summary>
    public float cameraSmoothTime;

    /// <summary>
    /// Physics layer index tested by HandleCollisionZoom. It becomes the mask 1 &lt;&lt; 14.
    /// </summary>
    private int colliderLayer;

    /// <summary>
    /// Crate views packed as (yaw, tilt, pivot z, camera depth), which is the layout
    /// LerpCameraTo(Vector4) unpacks. Each case type differs only in depth.
    /// </summary>
    private Vector4 smgCrateCameraValues;

    private Vector4 pistolCrateCameraValues;

    private Vector4 rifleCrateCameraValues;

    private Vector4 sniperCrateCameraValues;

    /// <summary>
    /// Crate view chosen by UpdateCameraForCrate and applied when UpdateCameraForMode runs in Crate
    /// mode.
    /// </summary>
    private Vector4 cameraOffsetValues;

    /// <summary>
    /// Per-frame lerp factors in LerpCameraTo: one for the angles and pivot offset, one for the
    /// camera depth.
    /// </summary>
    private float lerpAngleSpeed;

    private float lerpDepthSpeed;

    /// <summary>
    /// Pose saved by CacheReturnValues, in the same (yaw, tilt, pivot z, depth) layout. A zero
    /// vector is treated as "nothing saved".
    /// </summary>
    private Vector4 cachedReturnValues;

    /// <summary>
    /// LerpCameraTo and LerpCameraTilt stop once every tracked value is within 0.025 of its target.
    /// </summary>
    private float precision;

    /// <summary>
    /// Raised for one frame by StartNewCameraLerp. Every lerp loop that checks it breaks out, so
    /// only the newest lerp keeps going.
    /// </summary>
    private bool stopCameraLerp;

    /// <summary>
    /// Sets the serialized defaults. Public fields may be overwritten afterwards by values
    /// serialized on the component.
    /// </summary>
    public SimCameraControls()
    {

        this.padAmount = 0.25f;

        this.panMultiplier = new Vector2(0.0025f, 0.0022f);

        this.hyperZoomMin = 16;

        this.zoomMin = 30;

        this.zoomMax = 50;

        this.zoomRate = 4;

        this.zoomSensitivity = 10;

        this.pinchZoomMultiplier = 0.1f;

        this.defaultPivotMaxUpAngle = 140;

        this.pivotMaxUpAngle = 140;

        this.pivotMaxDownAngle = 40;

        this.prevMode = ModMode.None;

        this.adjustWeaponLength = true;

        this.adjustWeaponHeight = true;

        this.simCoastDimish = 2.5f;

        this.touchScreenMultiplier = 1f;

        this.cameraPositionAdjustmentSpeed = 8f;

        this.allowCameraPanLerp = true;

        this.cameraAdjustSpeed = 8f;

        this.allowCameraLerp = true;

        this.cameraSmoothTime = 26;

        this.colliderLayer = 14;

        this.smgCrateCameraValues = new Vector4(0f, 65f, 0f, 4f);

        this.pistolCrateCameraValues = new Vector4(0f, 65f, 0f, 3.4f);

        this.rifleCrateCameraValues = new Vector4(0f, 65f, 0f, 4.65f);

        this.sniperCrateCameraValues = new Vector4(0f, 65f, 0f, 5.4f);

        this.lerpAngleSpeed = 6f;

        this.lerpDepthSpeed = 9f;

        this.precision = 0.025f;

        return;

    }

    public virtual void Awake()
    {

        // Widths per height above 1.34 count as widescreen. For example, 1920x1080 gives 1.78 and
        // gets the 1.25 adjustment, while 1024x768 gives 1.33 and keeps the current value.
        if (!(((float)UnityEngine.Screen.width * 1f / (float)UnityEngine.Screen.height) <= 1.34f))
        {

            this.wideScreenAdjustment = 1.25f;

        }

        // Needs Camera.main, objects named GUICamera and CenterPivot, a child UpDownPivot under
        // CenterPivot, and a Z_Weapon object. If any is missing, a null reference is thrown here.
        this.mainCamera = Camera.main;

        this.cameraTransform = this.mainCamera.gameObject.transform;

        this.guiCamera = (Camera)GameObject.Find("GUICamera").GetComponent(typeof(Camera));

        this.centrePivot = GameObject.Find("CenterPivot").transform;

        this.pivotRotation = GameObject.Find("CenterPivot").transform;

        this.pivotTilt = GameObject.Find(this.pivotRotation.name + "/UpDownPivot").transform;

        // Both cameras start fully zoomed out, so zoom comparisons against zoomMax begin from a
        // known state.
        this.mainCamera.fieldOfView = (float)this.zoomMax;

        this.guiCamera.fieldOfView = (float)this.zoomMax;

        this.markersStart = new Array();

        this.markersEnd = new Array();

        // Markers are searched for as siblings of Z_Weapon, under its parent. A missing marker
        // leaves its bounds at 0.
        Transform tempFinder = GameObject.Find("Z_Weapon").transform.parent;

        Transform markerCheck = null;

        markerCheck = tempFinder.Find("Z_WeaponEnd");

        if ((bool)markerCheck)
        {

            // The end marker gives the top y and the end z. The start marker below gives the
            // bottom y and the start z.
            this.weaponTop = markerCheck.transform.position.y;

            this.weaponEnd = markerCheck.transform.position.z;

            this.currentEnd = this.weaponEnd;

        }

        markerCheck = tempFinder.Find("Z_WeaponStart");

        if ((bool)markerCheck)
        {

            this.weaponBottom = markerCheck.transform.position.y;

            this.weaponStart = markerCheck.transform.position.z;

            this.currentStart = this.weaponStart;

        }

        this.referenceCenter = tempFinder.position;

        // Requires GlobalControl.ACTIVEWEAPON to be set before Awake. PDW and SMG weapons get a
        // larger minimum depth (4.2) than the others (3).
        WeaponType type = GlobalControl.ACTIVEWEAPON.weaponType;

        if (type == WeaponType.PDW || type == WeaponType.SMG)
        {

            this.smallestDepth = 4.2f;

        }
        else
        {

            this.smallestDepth = 3;

        }

        // Same as taking the maximum of the two values. For example, a camera local y of 5 with a
        // 1.25 adjustment gives 3.75, which beats the minimum of 3, so smallestDepth becomes 3.75
        // and the camera is moved to it.
        this.smallestDepth = Mathf.Clamp(this.cameraTransform.localPosition.y - this.wideScreenAdjustment, this.smallestDepth, float.PositiveInfinity);

        this.cameraTransform.localPosition = new Vector3(this.cameraTransform.localPosition.x, this.smallestDepth, this.cameraTransform.localPosition.z);

        this.panZoomThreshold = this.zoomMax / 1.1f;

        // Runs after the depth change, so the cached return pose includes the adjusted starting
        // depth.
        this.CacheReturnValues();

        float screenWidth = (float)UnityEngine.Screen.width;

        // For example, a 1280-pixel-wide screen gives 1920 / 1280 = 1.5, so the pinch multiplier
        // becomes 0.15. Screens 1920 pixels or wider clamp to 1, and very narrow screens cap at
        // 3.5.
        this.touchScreenMultiplier = Mathf.Clamp(1920 / screenWidth, 1f, 3.5f);

        this.pinchZoomMultiplier *= this.touchScreenMultiplier;

        return;

    }

    public virtual void Start()
    {

        // Fetched in Start rather than Awake so that every component's Awake has already run.
        this.guiFunctions = (SimGUIFunctions)this.gameObject.GetComponent(typeof(SimGUIFunctions));

        return;

    }

    /// <summary>
    /// Sorting is by case-sensitive name only. A name without "Start" goes to the end list, and
    /// adding the same transform twice stores it twice. Bounds are not recomputed here.
    /// </summary>
    public virtual void AddMarker(Transform marker)
    {

        if (marker.name.Contains("Start"))
        {

            this.markersStart.Add(marker);

        }
        else
        {

            this.markersEnd.Add(marker);

        }

        return;

    }

    /// <summary>
    /// Rebuilds the padded bounds from the base weapon markers plus the registered markers. The
    /// start z can only grow and the end z can only shrink, so the bounds include every marker. The
    /// bottom is never moved by markers.
    /// </summary>
    public virtual void RecomputeBounds()
    {

        int iterationVal = 0;

        Transform[] tempMarkers = new Transform[] {  };

        Vector3 currentPos = default(Vector3);

        this.currentStart = this.weaponStart;

        this.currentEnd = this.weaponEnd;

        this.currentTop = this.weaponTop;

        this.currentBottom = this.weaponBottom;

        float gunOffset = 0;

        // In Attach mode the gun has been raised by its offset, so marker heights are lowered by
        // the same amount before they are compared.
        if (this.prevMode == ModMode.Attach)
        {

            gunOffset = this.GetGunOffset();

        }

        tempMarkers = (Transform[])this.markersStart.ToBuiltin(typeof(Transform));

        iterationVal = 0;

        while (iterationVal < tempMarkers.Length)
        {

            currentPos = tempMarkers[iterationVal].position;

            // Start markers push currentStart up to the largest z found. For example, a base of 2
            // with a marker at 2.5 gives 2.5.
            if (!(currentPos.z <= this.currentStart))
            {

                this.currentStart = currentPos.z;

            }

            iterationVal++;

        }

        tempMarkers = (Transform[])this.markersEnd.ToBuiltin(typeof(Transform));

        iterationVal = 0;

        while (iterationVal < tempMarkers.Length)
        {

            currentPos = tempMarkers[iterationVal].position;

            // End markers push currentEnd down to the smallest z, and currentTop up to the highest
            // offset y.
            if (!(currentPos.z >= this.currentEnd))
            {

                this.currentEnd = currentPos.z;

            }

            if (!(currentPos.y - gunOffset <= this.currentTop))
            {

                this.currentTop = currentPos.y - gunOffset;

            }

            iterationVal++;

        }

        // Padding widens the range. For example, start 2.5 and end -3 become 2.75 and -3.25, which
        // puts the centre at -0.25.
        this.currentEnd += -this.padAmount;

        this.currentStart += this.padAmount;

        this.currentTop += this.padAmount;

        this.currentBottom += -this.padAmount;

        return;

    }

    /// <summary>
    /// Finds the first list entry that is the same Unity object as marker and removes only that
    /// entry. When nothing matches, the lists are left unchanged. The list is chosen by the same
    /// "Start" name test used in AddMarker.
    /// </summary>
    public virtual void RemoveMarker(Transform marker)
    {

        Transform[] markArr = null;

        bool isStart = false;

        int removeIndex = -1;

        if (marker.name.Contains("Start"))
        {

            isStart = true;

            markArr = (Transform[])this.markersStart.ToBuiltin(typeof(Transform));

        }
        else
        {

            isStart = false;

            markArr = (Transform[])this.markersEnd.ToBuiltin(typeof(Transform));

        }

        for (int i = 0; i < markArr.Length; i++)
        {

            // The comparison uses UnityEngine.Object equality, so a destroyed marker still matches
            // its own stored reference, but any other entry does not.
            if ((UnityEngine.Object)markArr[i] == (UnityEngine.Object)marker)
            {

                removeIndex = i;

                break;

            }

        }

        if (removeIndex > -1)
        {

            if (isStart)
            {

                ((System.Collections.CollectionBase)this.markersStart).RemoveAt(removeIndex);

            }
            else
            {

                ((System.Collections.CollectionBase)this.markersEnd).RemoveAt(removeIndex);

            }

        }

        return;

    }

    /// <summary>
    /// Midpoint of the padded z bounds. For example, 2.75 and -3.25 give -0.25.
    /// </summary>
    public virtual float RecomputePivotCentre()
    {

        return (this.currentStart + this.currentEnd) * 0.5f;

    }

    /// <summary>
    /// Midpoint of the padded y bounds. For example, a top of 1.25 and a bottom of -0.25 give 0.5.
    /// </summary>
    public virtual float RecomputePivotHeight()
    {

        return (this.currentTop + this.currentBottom) * 0.5f;

    }

    /// <summary>
    /// Moves the centre pivot to the recomputed centre over several frames, then lerps the camera
    /// depth. newPos starts at zero, so x always ends at 0, and y or z also end at 0 when their
    /// adjust flag is off.
    /// </summary>
    public virtual IEnumerator ApplyNewCentre()
    {

        Vector3 prevPos = this.centrePivot.position;

        Vector3 newPos = default(Vector3);

        if (this.adjustWeaponLength)
        {

            newPos.z = this.RecomputePivotCentre();

        }

        if (this.adjustWeaponHeight)
        {

            newPos.y = this.RecomputePivotHeight();

        }

        float progress = 0;

        // During auto-attach the flag drops for one frame, so a centre lerp that is already
        // running sees it false and exits. This lerp then runs at speed 1, taking about one
        // second.
        if (GlobalControl.AUTOATTACHACTIVE)
        {

            this.cameraPositionAdjustmentSpeed = 1;

            this.allowCameraPanLerp = false;

            yield return null;

            this.allowCameraPanLerp = true;

        }

        // The loop also ends early if allowCameraPanLerp is cleared by a later call.
        while (!(progress >= 1f) && this.allowCameraPanLerp)
        {

            progress += Time.deltaTime * this.cameraPositionAdjustmentSpeed;

            this.centrePivot.position = Vector3.Lerp(prevPos, newPos, progress);

            yield return null;

        }

        if (this.adjustWeaponLength)
        {

            // Depth depends on the weapon length, so it is only refreshed after the centre has
            // finished moving.
            this.StartCoroutine(this.UpdateCameraDepth());

        }

    }

    public virtual void KillInertia()
    {

        this.pivotInertia = 0;

        return;

    }

    /// <summary>
    /// Called once per frame to let orbit inertia coast to zero. For example, starting from an
    /// inertia of 10 with deltaTime 0.02, Lerp gives 9.5 and MoveTowards gives 9.95. The result is
    /// then capped at ±15 degrees per frame.
    /// </summary>
    public virtual void SlowPivotRotation()
    {

        int num = this.coastMethod;

        if (num == 0)
        {

            this.pivotInertia = Mathf.Lerp(this.pivotInertia, 0f, Time.deltaTime * this.simCoastDimish);

        }
        else
        {

            if (num == 1)
            {

                this.pivotInertia = Mathf.MoveTowards(this.pivotInertia, 0f, Time.deltaTime * this.simCoastDimish);

            }
            else
            {

                this.pivotInertia = Mathf.SmoothStep(this.pivotInertia, 0f, Time.deltaTime * this.simCoastDimish);

            }

        }

        this.pivotInertia = Mathf.Clamp(this.pivotInertia, -15f, 15f);

        return;

    }

    /// <summary>
    /// Moves the camera's local y from its current value to GetNewDepth. It reads the target once,
    /// at the start, and uses the same one-frame gate for auto-attach as ApplyNewCentre.
    /// </summary>
    public virtual IEnumerator UpdateCameraDepth()
    {

        float newDepth = this.GetNewDepth();

        float initDepth = this.cameraTransform.localPosition.y;

        float progress = 0;

        if (GlobalControl.AUTOATTACHACTIVE)
        {

            this.cameraAdjustSpeed = 0.5f;

            this.allowCameraLerp = false;

            yield return null;

            this.allowCameraLerp = true;

        }

        while (!(progress >= 1f) && this.allowCameraLerp)
        {

            progress += Time.deltaTime * this.cameraAdjustSpeed;

            float depth = Mathf.Lerp(initDepth, newDepth, progress);

            this.cameraTransform.localPosition = new Vector3(this.cameraTransform.localPosition.x, depth, this.cameraTransform.localPosition.z);

            yield return null;

        }

    }

    /// <summary>
    /// Snaps the view to the current bounds without lerping. It should run after the markers are
    /// registered. Depth is applied only when adjustWeaponHeight is set, because that flag controls
    /// whether height is part of GetNewDepth.
    /// </summary>
    public virtual void InitSimView()
    {

        this.RecomputeBounds();

        if (this.adjustWeaponLength)
        {

            float centre = this.RecomputePivotCentre();

            this.centrePivot.position = new Vector3(this.centrePivot.position.x, this.centrePivot.position.y, centre);

        }

        if (this.adjustWeaponHeight)
        {

            float depth = this.GetNewDepth();

            this.cameraTransform.localPosition = new Vector3(this.cameraTransform.localPosition.x, depth, this.cameraTransform.localPosition.z);

        }

        return;

    }

    /// <summary>
    /// Absolute z span of the padded bounds, written to the debug log. For example, 2.75 and -3.25
    /// give 6.
    /// </summary>
    public virtual float GetWeaponLength()
    {

        float weaponLength = Mathf.Abs(this.currentStart - this.currentEnd);

        Debug.Log("Weapon length is: " + weaponLength);

        return weaponLength;

    }

    /// <summary>
    /// Depth is the weapon length, minus the widescreen adjustment, plus twice the pivot height,
    /// with smallestDepth as the floor. For example, a length of 6, an adjustment of 1.25 and a
    /// height of 0.5 give 6 - 1.25 + 1 = 5.75.
    /// </summary>
    public virtual float GetNewDepth()
    {

        float depth = this.currentStart - this.currentEnd;

        depth -= this.wideScreenAdjustment;

        if (this.adjustWeaponHeight)
        {

            depth += this.RecomputePivotHeight() * 2;

        }

        if (!(depth >= this.smallestDepth))
        {

            depth = this.smallestDepth;

        }

        return depth;

    }

    public virtual bool CheckForPinch(float touchDelta)
    {

        bool isPinch = false;

        if (!(Mathf.Abs(touchDelta) <= this.zoomSensitivity))
        {

            isPinch = true;

        }

        return isPinch;

    }

    /// <summary>
    /// Lowers the field of view by touchDelta * pinchZoomMultiplier, kept between 16 and 50. For
    /// example, a delta of 20 with a multiplier of 0.15 moves 50 to 47. The pan range is then
    /// re-clamped for the new zoom level.
    /// </summary>
    public virtual void PinchZoom(float touchDelta)
    {

        float currentFov = this.mainCamera.fieldOfView;

        this.mainCamera.fieldOfView = Mathf.Lerp(currentFov, Mathf.Clamp(currentFov - touchDelta * this.pinchZoomMultiplier, (float)this.hyperZoomMin, (float)this.zoomMax), Time.time);

        this.guiCamera.fieldOfView = Mathf.Lerp(currentFov, Mathf.Clamp(currentFov - touchDelta * this.pinchZoomMultiplier, (float)this.hyperZoomMin, (float)this.zoomMax), Time.time);

        this.UpdateCameraForPan(true);

        if (GlobalControl.SIMTUTORIALZOOM || GlobalControl.SIMTUTORIALZOOMOUT)
        {

            this.TrackZoom();

        }

        return;

    }

    /// <summary>
    /// The first call after a zoom tutorial flag is raised records the current field of view. Once
    /// the camera has moved 10 degrees or more from that baseline, both tutorial flags are cleared.
    /// For example, a baseline of 50 pinched down to 39 completes the step.
    /// </summary>
    public virtual void TrackZoom()
    {

        if (GlobalControl.SIMTUTORIALZOOM && !this.startedZoomInTracking)
        {

            this.startedZoomInTracking = true;

            this.tutorialZoomAmount = this.mainCamera.fieldOfView;

        }
        else
        {

            if (GlobalControl.SIMTUTORIALZOOMOUT && !this.startedZoomOutTracking)
            {

                this.startedZoomOutTracking = true;

                this.tutorialZoomAmount = this.mainCamera.fieldOfView;

            }

        }

        if (!(Mathf.Abs(this.tutorialZoomAmount - this.mainCamera.fieldOfView) < 10))
        {

            if (GlobalControl.SIMTUTORIALZOOM)
            {

                GlobalControl.SIMTUTORIALZOOM = false;

            }

            if (GlobalControl.SIMTUTORIALZOOMOUT)
            {

                GlobalControl.SIMTUTORIALZOOMOUT = false;

            }

        }

        return;

    }

    /// <summary>
    /// Toggles between the two tap zoom levels. Above the midpoint of 40 degrees (30 + 20 / 2) it
    /// zooms in to 30, otherwise it zooms out to 50. Inertia is stopped first so the view is not
    /// spinning during the zoom. The tutorial flag is cleared only after the lerp finishes.
    /// </summary>
    public virtual IEnumerator TapZoom()
    {

        this.KillInertia();

        float target = default(float);

        if (!((this.mainCamera.fieldOfView - (float)this.zoomMin) <= (((float)this.zoomMax - (float)this.zoomMin) * 0.5f)))
        {

            target = (float)this.zoomMin;

        }
        else
        {

            target = (float)this.zoomMax;

        }

        yield return this.StartCoroutine(this.LerpCameraFOV(target, false));

        if (GlobalControl.SIMTUTORIALZOOMOUT)
        {

            GlobalControl.SIMTUTORIALZOOMOUT = false;

        }
        else
        {

            if (GlobalControl.SIMTUTORIALZOOM)
            {

                GlobalControl.SIMTUTORIALZOOM = false;

            }

        }

    }

    public virtual void AutoZoomIn()
    {

        this.StartCoroutine(this.LerpCameraFOV((float)this.zoomMin, true));

        return;

    }

    public virtual void AutoZoomOut()
    {

        this.StartCoroutine(this.LerpCameraFOV((float)this.zoomMax, true));

        return;

    }

    /// <summary>
    /// Linear FOV lerp for both cameras that takes about 0.25 seconds. When updateCenter is set,
    /// the pan clamp is applied every frame so the pivot stays inside the range allowed at each
    /// zoom level.
    /// </summary>
    public virtual IEnumerator LerpCameraFOV(float target, bool updateCenter)
    {

        float startFov = this.mainCamera.fieldOfView;

        float progress = 0;

        while (progress < 1f)
        {

            progress += Time.deltaTime * (float)this.zoomRate;

            this.mainCamera.fieldOfView = Mathf.Lerp(startFov, target, progress);

            this.guiCamera.fieldOfView = Mathf.Lerp(startFov, target, progress);

            if (updateCenter)
            {

                this.UpdateCameraForPan(true);

            }

            yield return null;

        }

    }

    /// <summary>
    /// Pans only while zoomed in past panZoomThreshold. The first call after SimManager.OFFSETDONE
    /// is cleared records the touch and pivot anchors. Later calls place the pivot at the anchor
    /// plus the scaled total finger travel, and then clamp it.
    /// </summary>
    public virtual void HandleCameraPan(Vector2 touchPos, Vector2 touchDelta)
    {

        if (!(this.mainCamera.fieldOfView >= this.panZoomThreshold))
        {

            if (!SimManager.OFFSETDONE)
            {

                SimManager.OFFSETDONE = true;

                this.initialTouchPos = touchPos;

                this.initialPivotPos = new Vector2(this.pivotRotation.transform.position.z, this.pivotRotation.transform.position.y);

            }
            else
            {

                // Horizontal pan is reversed when the rig faces the Left side, so the drag
                // direction matches the screen. For example, 100 pixels to the right moves z by
                // +0.25, or by -0.25 on the left side.
                float updatedPan = this.panMultiplier.x;

                if (this.activeSide == Direction.Left)
                {

                    updatedPan *= -1;

                }

                this.panDist = new Vector2((touchPos.x - this.initialTouchPos.x) * updatedPan, (touchPos.y - this.initialTouchPos.y) * (this.panMultiplier.y * -1));

                float calculatedDepth = this.initialPivotPos.x + this.panDist.x;

                this.pivotRotation.transform.position = new Vector3(this.pivotRotation.transform.position.x, this.pivotRotation.transform.position.y, calculatedDepth);

                bool updateY = false;

                // Height is only changed when vertical motion this frame is above 2.5 pixels, so a
                // mostly horizontal drag does not drift up or down.
                if (!(Mathf.Abs(touchDelta.y) <= 2.5f))
                {

                    updateY = true;

                    float calculatedHeight = this.initialPivotPos.y + this.panDist.y;

                    this.pivotRotation.transform.position = new Vector3(this.pivotRotation.transform.position.x, calculatedHeight, this.pivotRotation.transform.position.z);

                }

                this.UpdateCameraForPan(updateY);

            }

            if (GlobalControl.SIMTUTORIALPAN)
            {

                this.TrackPan(this.panDist);

            }

        }

        return;

    }

    /// <summary>
    /// The pan tutorial step is complete once the total pan offset reaches 0.2 world units.
    /// </summary>
    public virtual void TrackPan(Vector2 distancePanned)
    {

        if (!(distancePanned.magnitude < 0.2f))
        {

            GlobalControl.SIMTUTORIALPAN = false;

        }

        return;

    }

    /// <summary>
    /// Keeps the pivot within the padded z bounds and within ±1 in y, scaled by how far the camera
    /// is zoomed in. For example, a field of view of 33 gives a ratio of 0.5, so z must lie between
    /// currentEnd*0.5 and currentStart*0.5. At 50 degrees the ratio is 0, which pins the pivot to
    /// 0.
    /// </summary>
    public virtual void UpdateCameraForPan(bool updateYPos)
    {

        this.ratio = (this.mainCamera.fieldOfView - this.zoomMax) / (this.hyperZoomMin - this.zoomMax);

        float clampedDepth = Mathf.Clamp(this.pivotRotation.transform.position.z, currentEnd * this.ratio, currentStart * this.ratio);

        this.pivotRotation.transform.position = new Vector3(this.pivotRotation.transform.position.x, this.pivotRotation.transform.position.y, clampedDepth);

        if (updateYPos)
        {

            float clampedHeight = Mathf.Clamp(this.pivotRotation.transform.position.y, -1 * this.ratio, 1 * this.ratio);

            this.pivotRotation.transform.position = new Vector3(this.pivotRotation.transform.position.x, clampedHeight, this.pivotRotation.transform.position.z);

        }

        return;

    }

    /// <summary>
    /// Applies one frame of inertia as yaw, then sets activeSide to Left when the yaw lies strictly
    /// between 90 and 270 degrees, and to Right otherwise.
    /// </summary>
    public virtual void RotatePivot()
    {

        this.pivotRotation.Rotate(Vector3.up * this.pivotInertia);

        float rot = this.pivotRotation.eulerAngles.y;

        if (!(rot >= 270) && !(rot <= 90))
        {

            this.activeSide = Direction.Left;

        }
        else
        {

            this.activeSide = Direction.Right;

        }

        return;

    }

    /// <summary>
    /// Each frame, moves the camera out by cameraSmoothTime * deltaTime, up to GetNewDepth, then
    /// scales that depth by the collision factor. For example, 4 + 26 * 0.02 = 4.52, and a factor
    /// of 0.5 gives 2.26. Once the view is clear, depth grows back toward full at about 26 units
    /// per second.
    /// </summary>
    public virtual void CameraCollision()
    {

        float nextDepth = this.cameraTransform.localPosition.y + (Time.deltaTime * this.cameraSmoothTime);

        float checkedDepth = Mathf.Clamp(nextDepth, 0f, this.GetNewDepth());

        this.cameraTransform.localPosition = new Vector3(this.cameraTransform.localPosition.x, checkedDepth, this.cameraTransform.localPosition.z);

        float collisionDepth = this.HandleCollisionZoom(this.mainCamera, this.pivotRotation.position);

        float finalDepth = collisionDepth * checkedDepth;

        this.cameraTransform.localPosition = new Vector3(this.cameraTransform.localPosition.x, finalDepth, this.cameraTransform.localPosition.z);

        return;

    }

    public virtual float HandleCollisionZoom(Camera originCamera, Vector3 targetPos)
    {

        return this.HandleCollisionZoom(originCamera, targetPos, this.colliderLayer);

    }

    /// <summary>
    /// Casts a line for each of the four near-plane corners, from the target shifted by that
    /// corner's offset to the corner itself, against layerInt only. It returns the smallest
    /// fraction of the line that is unobstructed, at most 1. For example, a hit 3 units along a
    /// 6-unit line gives 0.5.
    /// </summary>
    public virtual float HandleCollisionZoom(Camera originCamera, Vector3 targetPos, int layerInt)
    {

        Vector3 currentPos = originCamera.transform.position;

        Vector3[] frustrumPoints = new Vector3[4];

        float clipDepth = 0;

        frustrumPoints[0] = originCamera.ViewportToWorldPoint(new Vector3(0f, 0f, originCamera.nearClipPlane));

        frustrumPoints[1] = originCamera.ViewportToWorldPoint(new Vector3(1f, 0f, originCamera.nearClipPlane));

        frustrumPoints[2] = originCamera.ViewportToWorldPoint(new Vector3(1f, 1f, originCamera.nearClipPlane));

        frustrumPoints[3] = originCamera.ViewportToWorldPoint(new Vector3(0f, 1f, originCamera.nearClipPlane));

        float fullDepth = Vector3.Distance(targetPos, currentPos);

        float clippableDepth = fullDepth - clipDepth;

        if (!(clippableDepth >= 0))
        {

            return 1;

        }

        Vector3 newDepth = Vector3.Normalize(targetPos - currentPos);

        Vector3 newTargetPos = targetPos - (newDepth * clipDepth);

        float zoomAmount = 1;

        for (int i = 0; i < 4; i++)
        {

            Vector3 currentFrustrum = frustrumPoints[i];

            Vector3 frustrumOffset = currentFrustrum - currentPos;

            Vector3 start = newTargetPos + frustrumOffset;

            Vector3 end = currentFrustrum;

            RaycastHit hit = default(RaycastHit);

            if (Physics.Linecast(start, end, out hit, 1 << layerInt))
            {

                float currentDistance = Vector3.Distance(start, hit.point) / Vector3.Distance(start, end);

                zoomAmount = Mathf.Min(currentDistance, zoomAmount);

                Debug.DrawLine(start, hit.point, Color.red);

            }
            else
            {

                Debug.DrawLine(start, end, Color.green);

            }

        }

        // A return value of 1 means no corner line was blocked, so CameraCollision keeps the full
        // depth.
        return zoomAmount >= 1 ? 1 : zoomAmount;

    }

    /// <summary>
    /// Turns horizontal drag into yaw inertia for RotatePivot, and applies vertical drag directly
    /// as tilt. Frame time is divided by timeScale and capped at 0.033 seconds, so orbit speed does
    /// not depend on time scale and does not jump on slow frames.
    /// </summary>
    public virtual void OrbitView(Vector2 touchDelta)
    {

        int direction = 1;

        if (!(((float)touchDelta.x) >= 0))
        {

            direction = -1;

        }

        if (direction != this.prevDelta)
        {

            this.pivotInertia = 0;

        }

        this.prevDelta = direction;

        float currentThreshold = GlobalControl.CAMERATOUCHRATIO * this.touchScreenMultiplier;

        float clampedTime = Mathf.Clamp(Time.deltaTime / Time.timeScale, 0f, 0.033f);

        this.pivotInertia = touchDelta.x * currentThreshold * clampedTime;

        // Tilt changes only when vertical motion this frame is above 1.5 pixels. The result is
        // clamped between 40 and the current up limit, which is 140, or 80 while LimitTilt(true)
        // is in effect.
        if (!(Mathf.Abs(touchDelta.y) <= 1.5f))
        {

            float addedTilt = Mathf.Clamp(this.pivotTilt.localEulerAngles.z + (touchDelta.y * currentThreshold * clampedTime), (float)this.pivotMaxDownAngle, (float)this.pivotMaxUpAngle);

            this.pivotTilt.localEulerAngles = new Vector3(this.pivotTilt.localEulerAngles.x, this.pivotTilt.localEulerAngles.y, addedTilt);

        }

        if (GlobalControl.SIMTUTORIALORBIT)
        {

            GlobalControl.SIMTUTORIALORBIT = false;

        }

        return;

    }

    /// <summary>
    /// True once the field of view is above zoomMax - 5, which is 45 degrees.
    /// </summary>
    public virtual bool CheckIfZoomedOut()
    {

        bool hasZoomed = false;

        if (!(this.mainCamera.fieldOfView <= (this.zoomMax - 5)))
        {

            hasZoomed = true;

        }

        return hasZoomed;

    }

    /// <summary>
    /// Runs only when the field of view is exactly zoomMax. It then recentres the pivot on the
    /// bounds at twice the zoom rate, taking about 0.125 seconds. The height is kept when
    /// adjustWeaponHeight is off.
    /// </summary>
    public virtual IEnumerator OnZoomComplete()
    {

        if (this.mainCamera.fieldOfView == this.zoomMax)
        {

            float progress = 0;

            Vector3 startPos = this.pivotRotation.position;

            Vector3 endPos = new Vector3(startPos.x, this.RecomputePivotHeight(), this.RecomputePivotCentre());

            if (!this.adjustWeaponHeight)
            {

                endPos.y = startPos.y;

            }

            while (progress < 1f)
            {

                progress += Time.deltaTime * (float)(this.zoomRate * 2);

                this.pivotRotation.position = Vector3.Lerp(startPos, endPos, progress);

                yield return null;

            }

        }

    }

    public virtual Direction GetActiveSide()
    {

        return this.activeSide;

    }

    /// <summary>
    /// Brings the yaw back to 0 or 360, whichever needs the smaller turn (a yaw above 179 goes to
    /// 360), and the tilt back to 90, over about 0.25 seconds.
    /// </summary>
    public virtual IEnumerator ResetCameraRig()
    {

        Vector2 startAngles = new Vector2(this.pivotRotation.eulerAngles.y, this.pivotTilt.localEulerAngles.z);

        float progress = 0;

        int destination = default(int);

        if (!(this.pivotRotation.eulerAngles.y <= 179))
        {

            destination = 360;

        }
        else
        {

            destination = 0;

        }

        while (progress < 1f)
        {

            progress += Time.deltaTime * (float)this.zoomRate;

            float rotation = Mathf.Lerp(startAngles.x, (float)destination, progress);

            this.pivotRotation.eulerAngles = new Vector3(this.pivotRotation.eulerAngles.x, rotation, this.pivotRotation.eulerAngles.z);

            float tilt = Mathf.Lerp(startAngles.y, 90f, progress);

            this.pivotTilt.localEulerAngles = new Vector3(this.pivotTilt.localEulerAngles.x, this.pivotTilt.localEulerAngles.y, tilt);

            yield return null;

        }

    }

    /// <summary>
    /// Eases the field of view toward startFov / zoomIncrease. For example, 50 with a multiplier of
    /// 2 aims at 25. It stops within 0.01 of the target, after 5 seconds, or when a newer lerp
    /// raises stopCameraLerp, and it does not snap to the target afterwards.
    /// </summary>
    public virtual IEnumerator LerpCameraZoomByMutliplier(float zoomIncrease, float speed)
    {

        float startFov = this.mainCamera.fieldOfView;

        float target = startFov / zoomIncrease;

        float startTime = Time.time;

        while (Mathf.Abs(this.mainCamera.fieldOfView - target) > 0.01f)
        {

            this.mainCamera.fieldOfView = Mathf.Lerp(this.mainCamera.fieldOfView, target, Time.deltaTime * speed);

            this.guiCamera.fieldOfView = Mathf.Lerp(this.guiCamera.fieldOfView, target, Time.deltaTime * speed);

            if (Time.time - startTime > 5f || this.stopCameraLerp)
            {

                break;

            }

            yield return null;

        }

    }

    /// <summary>
    /// Returns to the pose saved by CacheReturnValues. It starts the pose lerp, waits one frame,
    /// and then zooms out to zoomMax while the pose lerp continues.
    /// </summary>
    public virtual IEnumerator LerpCameraToReturnPosition()
    {

        if (this.cachedReturnValues == Vector4.zero)
        {

            Debug.Log(" not returning to zero values");

            yield break;

        }

        this.LerpCameraTo(this.cachedReturnValues);

        yield return null;

        this.StartCoroutine(this.LerpCameraFOV((float)this.zoomMax, false));

    }

    public virtual void CacheReturnValues()
    {

        // Packs the pose as (yaw, tilt, pivot world z, camera depth), the layout LerpCameraTo
        // expects.
        this.cachedReturnValues = new Vector4(this.pivotRotation.localEulerAngles.y, this.pivotTilt.localEulerAngles.z, this.pivotRotation.transform.position.z, this.cameraTransform.localPosition.y);

        return;

    }

    public virtual void LerpCameraTo(Vector4 values)
    {

        this.StartCoroutine(this.LerpCameraTo(values.x, values.y, values.z, values.w));

        return;

    }

    /// <summary>
    /// StartNewCameraLerp runs first so any older lerp stops. Yaw, tilt, pivot z and depth then
    /// ease toward their targets each frame until all are within precision. After 2 seconds or an
    /// interrupt the loop breaks and the angles and offset are not snapped, but the depth is
    /// snapped either way.
    /// </summary>
    public virtual IEnumerator LerpCameraTo(float destinationRoatation, float destinationTilt, float offset, float depth)
    {

        float startTime = Time.time;

        bool autoBreak = false;

        yield return this.StartCoroutine(this.StartNewCameraLerp());

        while (Mathf.Abs(this.pivotTilt.localEulerAngles.z - destinationTilt) >= this.precision || Mathf.Abs(this.pivotRotation.localEulerAngles.y - destinationRoatation) >= this.precision || Mathf.Abs(this.pivotRotation.transform.position.z - offset) >= this.precision || Mathf.Abs(this.cameraTransform.localPosition.y - depth) >= this.precision)
        {

            float rotation = Mathf.LerpAngle(this.pivotRotation.localEulerAngles.y, destinationRoatation, Time.deltaTime * this.lerpAngleSpeed);

            this.pivotRotation.localEulerAngles = new Vector3(this.pivotRotation.localEulerAngles.x, rotation, this.pivotRotation.localEulerAngles.z);

            float tilt = Mathf.LerpAngle(this.pivotTilt.localEulerAngles.z, destinationTilt, Time.deltaTime * this.lerpAngleSpeed);

            this.pivotTilt.localEulerAngles = new Vector3(this.pivotTilt.localEulerAngles.x, this.pivotTilt.localEulerAngles.y, tilt);

            float centre = Mathf.LerpAngle(this.pivotRotation.transform.position.z, offset, Time.deltaTime * this.lerpAngleSpeed);

            this.pivotRotation.transform.position = new Vector3(this.pivotRotation.transform.position.x, this.pivotRotation.transform.position.y, centre);

            float cameraDepth = Mathf.Lerp(this.cameraTransform.localPosition.y, depth, Time.deltaTime * this.lerpDepthSpeed);

            this.cameraTransform.localPosition = new Vector3(this.cameraTransform.localPosition.x, cameraDepth, this.cameraTransform.localPosition.z);

            if (Time.time - startTime > 2f || this.stopCameraLerp)
            {

                autoBreak = true;

                break;

            }

            yield return null;

        }

        if (!autoBreak)
        {

            this.pivotRotation.localEulerAngles = new Vector3(this.pivotRotation.localEulerAngles.x, destinationRoatation, this.pivotRotation.localEulerAngles.z);

            this.pivotTilt.localEulerAngles = new Vector3(this.pivotTilt.localEulerAngles.x, this.pivotTilt.localEulerAngles.y, destinationTilt);

            this.pivotRotation.transform.position = new Vector3(this.pivotRotation.transform.position.x, this.pivotRotation.transform.position.y, offset);

        }

        this.cameraTransform.localPosition = new Vector3(this.cameraTransform.localPosition.x, depth, this.cameraTransform.localPosition.z);

    }

    /// <summary>
    /// Eases only the tilt toward tiltAmount, with a 3-second limit. Unlike LerpCameraTo, it snaps
    /// the tilt to the target even when it is interrupted.
    /// </summary>
    public virtual IEnumerator LerpCameraTilt(float tiltAmount, float speed)
    {

        float startTime = Time.time;

        yield return this.StartCoroutine(this.StartNewCameraLerp());

        while (Mathf.Abs(this.pivotTilt.localEulerAngles.z - tiltAmount) >= this.precision)
        {

            float tilt = Mathf.LerpAngle(this.pivotTilt.localEulerAngles.z, tiltAmount, Time.deltaTime * speed);

            this.pivotTilt.localEulerAngles = new Vector3(this.pivotTilt.localEulerAngles.x, this.pivotTilt.localEulerAngles.y, tilt);

            if (Time.time - startTime > 3f || this.stopCameraLerp)
            {

                break;

            }

            yield return null;

        }

        this.pivotTilt.localEulerAngles = new Vector3(this.pivotTilt.localEulerAngles.x, this.pivotTilt.localEulerAngles.y, tiltAmount);

    }

    /// <summary>
    /// With the limit on, the upward tilt is capped at 80 degrees instead of 140. The current tilt
    /// is not changed until the next OrbitView call clamps it.
    /// </summary>
    public virtual void LimitTilt(bool limit)
    {

        if (limit)
        {

            this.pivotMaxUpAngle = this.defaultPivotMaxUpAngle - 60;

        }
        else
        {

            this.pivotMaxUpAngle = this.defaultPivotMaxUpAngle;

        }

        return;

    }

    /// <summary>
    /// Holds stopCameraLerp high for exactly one frame. Callers yield on this coroutine, so the
    /// lerps they start only begin after the flag has been cleared and are not stopped by their own
    /// signal.
    /// </summary>
    public virtual IEnumerator StartNewCameraLerp()
    {

        this.stopCameraLerp = true;

        yield return (object)null;

        this.stopCameraLerp = false;

        yield break;

    }

    /// <summary>
    /// Moves the parent of Z_Weapon, which is the same transform Awake searches for markers,
    /// straight to destination. If Z_Weapon is not present, nothing happens.
    /// </summary>
    public virtual void SetGunPosition(Vector3 destination)
    {

        GameObject gun = GameObject.Find("Z_Weapon");

        if ((bool)gun)
        {

            Transform closestWeapon = gun.transform.parent;

            closestWeapon.position = destination;

        }

        return;

    }

    /// <summary>
    /// Glides the gun's parent, or the object itself when it has no parent, to destination in about
    /// 0.1 seconds. When the gun is hidden, the case object is moved to a fixed position instead,
    /// and its close animation is played at 1.5 speed with a sound.
    /// </summary>
    public virtual IEnumerator LerpGunPosition(Vector3 destination)
    {

        yield return this.StartCoroutine(this.StartNewCameraLerp());

        GameObject gun = null;

        Vector3 newDestination = destination;

        if (MenuInterface.selfReference.gunIsHidden)
        {

            gun = GameObject.Find("Case_SMG_Sim(Clone)");

            if ((bool)gun)
            {

                newDestination = new Vector3(2.48f, 1.11f, 1.82f);

                AnimationState closeAnimation = gun.GetComponent<Animation>()["close"];

                if ((bool)closeAnimation)
                {

                    closeAnimation.speed = 1.5f;

                    gun.GetComponent<Animation>().Rewind("close");

                    gun.GetComponent<Animation>().Play("close");

                }

                AudioHandler.PlaySound(AudioHandler.aUICloseCase);

            }

        }
        else
        {

            gun = GameObject.Find("Z_Weapon");

        }

        if ((bool)gun)
        {

            Transform gunTransform = gun.transform.parent;

            if (!(bool)gunTransform)
            {

                gunTransform = gun.transform;

            }

            Vector3 initial = gunTransform.position;

            float progress = 0;

            while (progress < 1f)
            {

                progress += Time.deltaTime * 10;

                gunTransform.position = Vector3.Lerp(initial, newDestination, progress);

                yield return null;

            }

        }

    }

    /// <summary>
    /// Vertical lift for the active weapon, looked up by short name. An alternate weapon uses the
    /// name of its source weapon, and names with no entry fall back to 0.35. It is used for Skin
    /// and Attach modes, scaled in the Lobby showcase, and subtracted in RecomputeBounds.
    /// </summary>
    public virtual float GetGunOffset()
    {

        float offsetDepth;

        offsetDepth = default(float);

        string name = GlobalControl.ACTIVEWEAPON.shortNameOfItem;

        if (GlobalControl.ACTIVEWEAPON.isAlternate)
        {

            name = GlobalControl.ACTIVEWEAPON.sourceWeapon.shortNameOfItem;

        }

        string switchArg = name;

        if (switchArg == "AWSM")
        {

            offsetDepth = 1;

        }
        else
        {

            if (switchArg == "MP5A3")
            {

                offsetDepth = 0.35f;

            }
            else
            {

                if (switchArg == "P90" || switchArg == "G36K")
                {

                    offsetDepth = 0.7f;

                }
                else
                {

                    if (switchArg == "TMP")
                    {

                        offsetDepth = 0.3f;

                    }
                    else
                    {

                        if (switchArg == "DESERTEAGLE")
                        {

                            offsetDepth = 0.125f;

                        }
                        else
                        {

                            if (switchArg == "G17" || switchArg == "G18")
                            {

                                offsetDepth = 0.2f;

                            }
                            else
                            {

                                if (switchArg == "M9" || switchArg == "M1911")
                                {

                                    offsetDepth = 0.25f;

                                }
                                else
                                {

                                    offsetDepth = 0.35f;

                                }

                            }

                        }

                    }

                }

            }

        }

        return (float)offsetDepth;

    }

    /// <summary>
    /// World position of the gun in Gun mode, looked up by short name, with alternates resolved to
    /// their source weapon. Several names share the same vector. A name that matches no branch
    /// leaves the zero vector, so the gun is lerped to the world origin.
    /// </summary>
    public virtual Vector3 GetGunModeOffset()
    {

        Vector3 gunOffset;

        gunOffset = default(Vector3);

        string name = GlobalControl.ACTIVEWEAPON.shortNameOfItem;

        if (GlobalControl.ACTIVEWEAPON.isAlternate)
        {

            name = GlobalControl.ACTIVEWEAPON.sourceWeapon.shortNameOfItem;

        }

        string switchArg = name;

        if (switchArg == "PP2000")
        {

            gunOffset = new Vector3(3f, 1.3f, 2.8f);

        }
        else
        {

            if (switchArg == "460XVR")
            {

                gunOffset = new Vector3(2f, 1f, 1.5f);

            }
            else
            {

                if (switchArg == "Vector")
                {

                    gunOffset = new Vector3(4f, 2f, 3f);

                }
                else
                {

                    if (switchArg == "PP19")
                    {

                        gunOffset = new Vector3(5.3f, 2.4f, 3.7f);

                    }
                    else
                    {

                        if (switchArg == "Vintorez")
                        {

                            gunOffset = new Vector3(5f, 2.5f, 4.05f);

                        }
                        else
                        {

                            if (switchArg == "AWSM")
                            {

                                gunOffset = new Vector3(8f, 3.5f, 6.5f);

                            }
                            else
                            {

                                if (switchArg == "FAMASG2")
                                {

                                    gunOffset = new Vector3(4.4f, 2.25f, 3.6f);

                                }
                                else
                                {

                                    if (switchArg == "MP5A3")
                                    {

                                        gunOffset = new Vector3(5f, 2f, 3.2f);

                                    }
                                    else
                                    {

                                        if (switchArg == "TMP")
                                        {

                                            gunOffset = new Vector3(4f, 1.75f, 3f);

                                        }
                                        else
                                        {

                                            if (switchArg == "M870")
                                            {

                                                gunOffset = new Vector3(6.5f, 2.7f, 5f);

                                            }
                                            else
                                            {

                                                if (switchArg == "P90")
                                                {

                                                    gunOffset = new Vector3(4f, 1.75f, 2.9f);

                                                }
                                                else
                                                {

                                                    if (switchArg == "DESERTEAGLE")
                                                    {

                                                        gunOffset = new Vector3(2f, 1f, 1.75f);

                                                    }
                                                    else
                                                    {

                                                        if (switchArg == "Striker")
                                                        {

                                                            gunOffset = new Vector3(5f, 2f, 3.1f);

                                                        }
                                                        else
                                                        {

                                                            if (switchArg == "MP7A1")
                                                            {

                                                                gunOffset = new Vector3(3f, 1.5f, 2.5f);

                                                            }
                                                            else
                                                            {

                                                                if (switchArg == "M3")
                                                                {

                                                                    gunOffset = new Vector3(2.17f, 1.05f, 3.01f);

                                                                }
                                                                else
                                                                {

                                                                    if (switchArg == "M1GARAND")
                                                                    {

                                                                        gunOffset = new Vector3(4.57f, 2.65f, 5.14f);

                                                                    }
                                                                    else
                                                                    {

                                                                        if (switchArg == "M1891")
                                                                        {

                                                                            gunOffset = new Vector3(4.84f, 2.84f, 6.31f);

                                                                        }
                                                                        else
                                                                        {

                                                                            if (switchArg == "M1918A2")
                                                                            {

                                                                                gunOffset = new Vector3(5.66f, 3.05f, 6.25f);

                                                                            }
                                                                            else
                                                                            {

                                                                                if (switchArg == "M1928A1" || switchArg == "STENMKIIS" || switchArg == "PPSH41")
                                                                                {

                                                                                    gunOffset = new Vector3(3.92f, 2.14f, 4.5f);

                                                                                }
                                                                                else
                                                                                {

                                                                                    if (switchArg == "M1897")
                                                                                    {

                                                                                        gunOffset = new Vector3(4.67f, 1.9f, 5.51f);

                                                                                    }
                                                                                    else
                                                                                    {

                                                                                        if (switchArg == "STG44")
                                                                                        {

                                                                                            gunOffset = new Vector3(8.48f, 2.68f, 5.49f);

                                                                                        }
                                                                                        else
                                                                                        {

                                                                                            if (switchArg == "MP40")
                                                                                            {

                                                                                                gunOffset = new Vector3(5.79f, 2.2f, 4.41f);

                                                                                            }
                                                                                            else
                                                                                            {

                                                                                                if (switchArg == "Luger")
                                                                                                {

                                                                                                    gunOffset = new Vector3(2.14f, 0.88f, 1.57f);

                                                                                                }
                                                                                                else
                                                                                                {

                                                                                                    if (switchArg == "P38")
                                                                                                    {

                                                                                                        gunOffset = new Vector3(1.75f, 0.85f, 1.37f);

                                                                                                    }
                                                                                                    else
                                                                                                    {

                                                                                                        if (switchArg == "FG42")
                                                                                                        {

                                                                                                            gunOffset = new Vector3(7.68f, 3.01f, 4.95f);

                                                                                                        }
                                                                                                        else
                                                                                                        {

                                                                                                            if (switchArg == "KAR98K")
                                                                                                            {

                                                                                                                gunOffset = new Vector3(7.87f, 3.4f, 5.78f);

                                                                                                            }
                                                                                                            else
                                                                                                            {

                                                                                                                if (switchArg == "MG42")
                                                                                                                {

                                                                                                                    gunOffset = new Vector3(7.55f, 3.32f, 5.67f);

                                                                                                                }
                                                                                                                else
                                                                                                                {

                                                                                                                    if (switchArg == "SR2M")
                                                                                                                    {

                                                                                                                        gunOffset = new Vector3(4.27f, 1.41f, 2.41f);

                                                                                                                    }
                                                                                                                    else
                                                                                                                    {

                                                                                                                        if (switchArg == "MP445")
                                                                                                                        {

                                                                                                                            gunOffset = new Vector3(1.56f, 0.94f, 1.33f);

                                                                                                                        }
                                                                                                                        else
                                                                                                                        {

                                                                                                                            if (switchArg == "Saiga12")
                                                                                                                            {

                                                                                                                                gunOffset = new Vector3(8.82f, 3.84f, 5.57f);

                                                                                                                            }
                                                                                                                            else
                                                                                                                            {

                                                                                                                                if (switchArg == "AN94")
                                                                                                                                {

                                                                                                                                    gunOffset = new Vector3(6.31f, 3.01f, 4.52f);

                                                                                                                                }
                                                                                                                                else
                                                                                                                                {

                                                                                                                                    if (switchArg == "SVUAS")
                                                                                                                                    {

                                                                                                                                        gunOffset = new Vector3(6.94f, 2.98f, 4.67f);

                                                                                                                                    }
                                                                                                                                    else
                                                                                                                                    {

                                                                                                                                        if (switchArg == "P556")
                                                                                                                                        {

                                                                                                                                            gunOffset = new Vector3(4.32f, 1.65f, 3.11f);

                                                                                                                                        }
                                                                                                                                        else
                                                                                                                                        {

                                                                                                                                            if (switchArg == "GalilAce")
                                                                                                                                            {

                                                                                                                                                gunOffset = new Vector3(4.95f, 2.23f, 3.86f);

                                                                                                                                            }
                                                                                                                                            else
                                                                                                                                            {

                                                                                                                                                if (switchArg == "FRF2")
                                                                                                                                                {

                                                                                                                                                    gunOffset = new Vector3(8.48f, 3.4f, 6.41f);

                                                                                                                                                }
                                                                                                                                                else
                                                                                                                                                {

                                                                                                                                                    if (switchArg == "KSG")
                                                                                                                                                    {

                                                                                                                                                        gunOffset = new Vector3(6.1f, 2.19f, 3.97f);

                                                                                                                                                    }
                                                                                                                                                    else
                                                                                                                                                    {

                                                                                                                                                        if (switchArg == "M249")
                                                                                                                                                        {

                                                                                                                                                            gunOffset = new Vector3(6.64f, 2.67f, 4.83f);

                                                                                                                                                        }
                                                                                                                                                        else
                                                                                                                                                        {

                                                                                                                                                            if (switchArg == "G36K" || switchArg == "AK47")
                                                                                                                                                            {

                                                                                                                                                                gunOffset = new Vector3(6f, 2.8f, 4.5f);

                                                                                                                                                            }
                                                                                                                                                            else
                                                                                                                                                            {

                                                                                                                                                                if (switchArg == "M9" || switchArg == "G17" || switchArg == "G18" || switchArg == "M1911")
                                                                                                                                                                {

                                                                                                                                                                    gunOffset = new Vector3(2f, 1f, 1.7f);

                                                                                                                                                                }
                                                                                                                                                                else
                                                                                                                                                                {

                                                                                                                                                                    if (switchArg == "M4A1")
                                                                                                                                                                    {

                                                                                                                                                                        gunOffset = new Vector3(6f, 2.8f, 4.5f);

                                                                                                                                                                    }
                                                                                                                                                                    else
                                                                                                                                                                    {

                                                                                                                                                                        if (switchArg == "CZSkorpion")
                                                                                                                                                                        {

                                                                                                                                                                            gunOffset = new Vector3(8.48f, 2.68f, 5.49f);

                                                                                                                                                                        }
                                                                                                                                                                        else
                                                                                                                                                                        {

                                                                                                                                                                            if (switchArg == "SCARH")
                                                                                                                                                                            {

                                                                                                                                                                                gunOffset = new Vector3(4.95f, 2.23f, 3.86f);

                                                                                                                                                                            }
                                                                                                                                                                            else
                                                                                                                                                                            {

                                                                                                                                                                                if (switchArg == "USP45")
                                                                                                                                                                                {

                                                                                                                                                                                    gunOffset = new Vector3(5f, 2.5f, 4.05f);

                                                                                                                                                                                }
                                                                                                                                                                                else
                                                                                                                                                                                {

                                                                                                                                                                                    if (switchArg == "UMP45")
                                                                                                                                                                                    {

                                                                                                                                                                                        gunOffset = new Vector3(5f, 2.5f, 4.05f);

                                                                                                                                                                                    }
                                                                                                                                                                                    else
                                                                                                                                                                                    {

                                                                                                                                                                                        if (switchArg == "FiveSeveN")
                                                                                                                                                                                        {

                                                                                                                                                                                            gunOffset = new Vector3(2.17f, 1.05f, 3.01f);

                                                                                                                                                                                        }

                                                                                                                                                                                    }

                                                                                                                                                                                }

                                                                                                                                                                            }

                                                                                                                                                                        }

                                                                                                                                                                    }

                                                                                                                                                                }

                                                                                                                                                            }

                                                                                                                                                        }

                                                                                                                                                    }

                                                                                                                                                }

                                                                                                                                            }

                                                                                                                                        }

                                                                                                                                    }

                                                                                                                                }

                                                                                                                            }

                                                                                                                        }

                                                                                                                    }

                                                                                                                }

                                                                                                            }

                                                                                                        }

                                                                                                    }

                                                                                                }

                                                                                            }

                                                                                        }

                                                                                    }

                                                                                }

                                                                            }

                                                                        }

                                                                    }

                                                                }

                                                            }

                                                        }

                                                    }

                                                }

                                            }

                                        }

                                    }

                                }

                            }

                        }

                    }

                }

            }

        }

        return (Vector3)gunOffset;

    }

    /// <summary>
    /// Moves the centre pivot to the node's y and z, keeping x, with no lerp and no change to the
    /// bounds.
    /// </summary>
    public virtual void ModeCameraToNode(Transform node)
    {

        this.centrePivot.position = new Vector3(this.centrePivot.position.x, node.position.y, node.position.z);

        return;

    }

    /// <summary>
    /// The Lobby showcase lifts the gun by 35% of its offset, for example 1 * 0.35 = 0.35. Any
    /// other showcase mode lerps the gun back to the origin.
    /// </summary>
    public virtual void UpdateCameraForShowcaseMode(ShowcaseMode showcaseMode)
    {

        float gunOffset = 0;

        ShowcaseMode switchArg = showcaseMode;

        if (switchArg == ShowcaseMode.Lobby)
        {

            gunOffset = this.GetGunOffset() * 0.35f;

        }

        this.StartCoroutine(this.LerpGunPosition(new Vector3(0f, gunOffset, 0f)));

        return;

    }

    /// <summary>
    /// After the marker list changes, the bounds and centre are refreshed only when the
    /// SimGUIFunctions on the LocalControl object reports false from CheckForSwap. Otherwise the
    /// list is changed without the camera moving.
    /// </summary>
    public virtual void UpdateMarkerListing(Transform markerToUpdate, bool addMarker)
    {

        if (addMarker)
        {

            this.AddMarker(markerToUpdate);

        }
        else
        {

            this.RemoveMarker(markerToUpdate);

        }

        SimGUIFunctions tempFunctions = (SimGUIFunctions)GameObject.FindWithTag("LocalControl").GetComponent(typeof(SimGUIFunctions));

        if (!tempFunctions.CheckForSwap())
        {

            this.RecomputeBounds();

            this.StartCoroutine(this.ApplyNewCentre());

        }

        return;

    }

    /// <summary>
    /// Recomputes the bounds from the markers' current positions and lerps the centre to match.
    /// Call it after moving a registered marker.
    /// </summary>
    public virtual void UpdateMarkerPosition(Transform updatedMarker)
    {

        this.RecomputeBounds();

        this.StartCoroutine(this.ApplyNewCentre());

        return;

    }

    /// <summary>
    /// Puts the rig back at once, with no lerp: inertia stops, yaw is 0, tilt is 90, pivot y is 0,
    /// pivot z is the bounds centre, and both cameras are at zoomMax.
    /// </summary>
    public virtual void ForceResetCameraRig()
    {

        this.KillInertia();

        int yRot = 0;

        this.pivotRotation.eulerAngles = new Vector3(this.pivotRotation.eulerAngles.x, yRot, this.pivotRotation.eulerAngles.z);

        int tilt = 90;

        this.pivotTilt.localEulerAngles = new Vector3(this.pivotTilt.localEulerAngles.x, this.pivotTilt.localEulerAngles.y, tilt);

        int center = 0;

        this.pivotRotation.transform.position = new Vector3(this.pivotRotation.transform.position.x, center, this.pivotRotation.transform.position.z);

        float depth = this.RecomputePivotCentre();

        this.pivotRotation.transform.position = new Vector3(this.pivotRotation.transform.position.x, this.pivotRotation.transform.position.y, depth);

        this.mainCamera.fieldOfView = (float)this.zoomMax;

        this.guiCamera.fieldOfView = (float)this.zoomMax;

        return;

    }

    /// <summary>
    /// A null weapon falls back to GlobalControl.weapon_MP5A3. The case type chooses the crate
    /// view, and any type not listed uses the SMG values. The view is applied by
    /// UpdateCameraForMode in Crate mode.
    /// </summary>
    public virtual void UpdateCameraForCrate(Weapon weapon)
    {

        CaseType type;

        type = default(CaseType);

        if (weapon == null)
        {

            weapon = GlobalControl.weapon_MP5A3;

        }

        type = weapon.caseType;

        if (type == CaseType.Pistol)
        {

            this.cameraOffsetValues = this.pistolCrateCameraValues;

        }
        else
        {

            if (type == CaseType.SMG)
            {

                this.cameraOffsetValues = this.smgCrateCameraValues;

            }
            else
            {

                if (type == CaseType.Rifle)
                {

                    this.cameraOffsetValues = this.rifleCrateCameraValues;

                }
                else
                {

                    if (type == CaseType.Sniper)
                    {

                        this.cameraOffsetValues = this.sniperCrateCameraValues;

                    }
                    else
                    {

                        this.cameraOffsetValues = this.smgCrateCameraValues;

                    }

                }

            }

        }

        this.UpdateCameraForMode(ModMode.Crate);

        return;

    }

    /// <summary>
    /// The snap block runs only when modMode is not Attach, and not None straight after Attach.
    /// Inside it, only Gun mode resets a rig that has been moved. Each mode then positions the gun
    /// or camera, and prevMode is stored last, so RecomputeBounds sees this mode afterwards.
    /// </summary>
    public virtual void UpdateCameraForMode(ModMode modMode)
    {

        bool defValue = true;

        if (defValue != (modMode == ModMode.Attach) && defValue != (modMode == ModMode.None ? this.prevMode == ModMode.Attach : modMode == ModMode.None))
        {

            // The rig counts as moved when any of yaw 0, tilt 90, pivot y 0, pivot z 0 or field of
            // view zoomMax does not hold exactly.
            if (defValue == !(this.pivotRotation.eulerAngles.y == 0) || defValue == !(this.pivotTilt.localEulerAngles.z == 90) || defValue == !(this.pivotRotation.transform.position.y == 0) || defValue == !(this.pivotRotation.transform.position.z == 0) || defValue == !((float)this.mainCamera.fieldOfView == this.zoomMax))
            {

                if (modMode == ModMode.Gun)
                {

                    int yAngle = 0;

                    this.pivotRotation.eulerAngles = new Vector3(this.pivotRotation.eulerAngles.x, yAngle, this.pivotRotation.eulerAngles.z);

                    int tiltAngle = 90;

                    this.pivotTilt.localEulerAngles = new Vector3(this.pivotTilt.localEulerAngles.x, this.pivotTilt.localEulerAngles.y, tiltAngle);

                    int yHeight = 0;

                    this.pivotRotation.transform.position = new Vector3(this.pivotRotation.transform.position.x, yHeight, this.pivotRotation.transform.position.z);

                    float depth = this.RecomputePivotCentre();

                    this.pivotRotation.transform.position = new Vector3(this.pivotRotation.transform.position.x, this.pivotRotation.transform.position.y, depth);

                    this.mainCamera.fieldOfView = (float)this.zoomMax;

                    this.guiCamera.fieldOfView = (float)this.zoomMax;

                }

            }

        }

        ModMode switchArg = modMode;

        if (switchArg == ModMode.Skin || switchArg == ModMode.Attach)
        {

            float offsetDepth = this.GetGunOffset();

            this.StartCoroutine(this.LerpGunPosition(new Vector3(0f, offsetDepth, 0f)));

        }
        else
        {

            if (switchArg == ModMode.Gun)
            {

                this.StartCoroutine(this.LerpGunPosition(this.GetGunModeOffset()));

            }
            else
            {

                if (switchArg == ModMode.Crate)
                {

                    // Crate mode raises the global crate flag, lerps to the view chosen by
                    // UpdateCameraForCrate, and zooms out in parallel.
                    GlobalControl.CRATEACTIVE = true;

                    this.LerpCameraTo(this.cameraOffsetValues);

                    this.StartCoroutine(this.LerpCameraFOV((float)this.zoomMax, false));

                }
                else
                {

                    // Every mode not listed above, including None, falls through to the current
                    // showcase mode's gun placement.
                    this.UpdateCameraForShowcaseMode(GlobalControl.SHOWCASEMODE);

                }

            }

        }

        this.prevMode = modMode;

        return;

    }

}
