/*
 * Turns touch input into the movement of a firearm's slide, bolt lever, slide release and optional
 * detached charging handle, and drives the weapon's feed cycle. Start finds the moving parts by
 * their marker names under fixed scene roots, then reads shared state from the weapon manager's
 * slide and receiver objects. HandleDown is called with the name of the collider being touched and
 * routes to drag, lever, release or swipe handling. HandleRelease runs when the touch ends. Moving
 * the slide to full extension and back calls OnBoltExtend and then OnBoltReturn, which flag the
 * bolt as cycled and complete a feed. The static SimManager.OFFSETDONE flag is shared by every
 * drag method.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class LogicSlide : MonoBehaviour
{
    /// <summary>
    /// Shared with the weapon manager; changes to position, lock and spring flags here are visible
    /// to the rest of the weapon.
    /// </summary>
    private SlideSpecific _slide;
    private ReceiverProperties _receiver;

    private SimWeaponManager controllerWeaponManager;
    private SimManager controllerSimManager;

    private Transform slide;
    /// <summary>
    /// World z positions of the marker transforms, read once in Start; every drag, clamp and
    /// position test compares against them.
    /// </summary>
    private float slideReset;
    private float slideMax;
    private float slideMin;
    private float slideFeedThreshold;
    /// <summary>
    /// True when a feed-threshold marker exists or swipe cycling is on; the feed then starts as the
    /// slide passes slideFeedThreshold, not at full extension.
    /// </summary>
    private bool feedFromThreshold;

    private bool isBoltAction;
    private bool leverOffsetCached;
    private bool leverRequiresResistance;
    /// <summary>
    /// Vertical touch travel the lever must pass before it starts to turn, so a small finger wobble
    /// does not move it.
    /// </summary>
    private float leverResistance = 0.05f;
    private float leverAngleMultiplier = 300;
    private float leverPrevRot;
    /// <summary>
    /// Cleared while a bolt-action slide sits between slideMin and the reset position, so the lever
    /// cannot turn while the bolt is partly drawn.
    /// </summary>
    private bool leverCanRotate = true;

    private Transform lever;
    private float leverUpRot;
    private float leverDownRot;

    private bool hasSlideRelease;
    private Transform slideRelease;
    private Transform slideReleaseReset;
    private Transform slideReleaseUp;
    private GameObject slideReleaseTrigger;
    /// <summary>
    /// Time.time of the last transition to Extended; OnBoltExtend compares it with holdTime to
    /// engage the slide release after a long hold.
    /// </summary>
    private float inTime;
    private float holdTime = 1.5f;

    private bool hasDetachedHandle;
    private Transform detachedHandle;
    private Vector3 detachedHandleResetPosition;
    /// <summary>
    /// Constant z gap between slide and detached handle, measured in Start, so the handle's clamp
    /// range is the slide's range shifted by this amount.
    /// </summary>
    private float detachedOffsetFromSlide;
    /// <summary>
    /// Gives hysteresis to the detached handle's sounds so each pull and return plays only once.
    /// </summary>
    private bool detachedHandleReturned = true;

    private Transform slideHandle;
    private bool handleEngaged;

    private bool hasCompressingSpring;
    private float totalSlideRange;
    private Transform springShaft;
    private float springShaftCompressedX;
    private float springShaftExtendedX;

    /// <summary>
    /// x holds the slide or handle z minus the touch x at the first touch frame; y anchors vertical
    /// lever drags.
    /// </summary>
    private Vector2 touchOffset;
    private Vector2 touchPos;
    /// <summary>
    /// Speed of the spring-back lerp in HandleRelease; doubled in Start when a feed-threshold
    /// marker exists.
    /// </summary>
    private int slideReturnRate = 25;

    private bool slideVisibilityCheckDone;
    private bool didSwipe;
    /// <summary>
    /// Normalised 0 to 1 slide travel used when the slide is driven by animation instead of by
    /// moving its transform.
    /// </summary>
    private float animationLerpProgression;

    public Vector2 slideBoundsOffset = new Vector2(-0.1f, 0.01f);

	public LogicSlide()
    {
		
	}

    public virtual void Start()
    {
        // Both components must sit on the same GameObject; nothing else here guards against their
        // absence.
        controllerWeaponManager = (SimWeaponManager)gameObject.GetComponent(typeof(SimWeaponManager));
        controllerSimManager = (SimManager)gameObject.GetComponent(typeof(SimManager));

        _slide = controllerWeaponManager.slideClass;
        _receiver = controllerWeaponManager.receiverProperties;

        // Parse slide
        GameObject slideRoot = null;
        Transform slideChildren = null;
        Transform slideTransforms = null;
        // Children are told apart only by exact name, so a renamed marker is skipped without any
        // error.
        slideRoot = GameObject.Find("Z_SlideRoot");

        if (slideRoot)
        {
            slideChildren = slideRoot.transform;
            foreach (Transform slideTransforms_loopVariable in slideChildren)
            {
                slideTransforms = slideTransforms_loopVariable;
                string slideNameText = slideTransforms.name;

                if (slideNameText == "Z_Slide")
                {
                    slide = slideTransforms;
                    controllerWeaponManager.standardSlide = slide.gameObject;
                    slideReset = slideTransforms.position.z;
                    // Parents the slide collider to the slide so the touch target moves with it.
                    GameObject.Find("C_Slide").transform.parent = slideTransforms;

                    foreach (Transform child_loopVariable2 in slideTransforms)
                    {
                        Transform child = child_loopVariable2;
                        // The handle is only a child matched by a partial name; if the detached
                        // handle root has one too, the later parse overrides this.
                        if (child.name.Contains("Z_SlideHandle"))
                        {
                            slideHandle = child;
                        }
                    }
                }
                else if (slideNameText == "Z_SlideMax")
                {
                    slideMax = slideTransforms.position.z;
                }
                else if (slideNameText == "Z_SlideMin")
                {
                    slideMin = slideTransforms.position.z;
                }
                else if (slideNameText == "Z_SlideFeedThreshold")
                {
                    slideFeedThreshold = slideTransforms.position.z;
                    feedFromThreshold = true;
                    // A threshold-fed slide springs back twice as fast, so the return lerp takes
                    // about half as long.
                    slideReturnRate *= 2;

                    // One named weapon ignores its threshold marker and feeds at full extension
                    // instead.
                    if (GlobalControl.ACTIVEWEAPON.shortNameOfItem == "UMP45")
                    {
                        feedFromThreshold = false;
                    }
                    //The USP45 threshold needs to be manually adjusted
                    else if (GlobalControl.ACTIVEWEAPON.shortNameOfItem == "USP45")
                    {
                        // Manual shift of this weapon's threshold, as the comment above says; the
                        // value is used as is.
                        slideFeedThreshold -= 0.0807004f;
                    }
                }
                else if (slideNameText == "Z_SpringShaft")
                {
                    springShaft = slideTransforms;
                    springShaftExtendedX = slideTransforms.localScale.x;
                }
                else if (slideNameText == "Z_SpringShaftCompressed")
                {
                    springShaftCompressedX = slideTransforms.localScale.x;
                    hasCompressingSpring = true;
                }
            }
        }

        // Parse slide release
        GameObject slideReleaseRoot = null;
        Transform releaseChildren = null;
        Transform releaseTransforms = null;
        slideReleaseRoot = GameObject.Find("Z_SlideReleaseRoot");

        if (slideReleaseRoot)
        {
            releaseChildren = slideReleaseRoot.transform;
            // A release root alone marks the weapon as having a release, even if some markers are
            // absent.
            hasSlideRelease = true;

            foreach (Transform releaseTransforms_loopVariable in releaseChildren)
            {
                releaseTransforms = releaseTransforms_loopVariable;
                string releaseNameText = releaseTransforms.name;

                if (releaseNameText == "Z_SlideRelease")
                {
                    slideRelease = releaseTransforms;
                }
                else if (releaseNameText == "Z_SlideReleaseReset")
                {
                    slideReleaseReset = releaseTransforms;
                }
                else if (releaseNameText == "Z_SlideReleaseUp" || releaseNameText == "Z_SlideReleaseUpRot")
                {
                    slideReleaseUp = releaseTransforms;
                }
            }

            slideReleaseTrigger = GameObject.Find("C_SlideRelease");
            if (slideReleaseTrigger)
            {
                // The release collider is hidden until the release is engaged; HandleSlideRelease
                // shows and hides it.
                slideReleaseTrigger.SetActive(false);
            }
        }

        // Parse lever
        GameObject leverRoot = null;
        Transform leverChildren = null;
        Transform leverTransforms = null;
        leverRoot = GameObject.Find("Z_LeverRoot");

        if (leverRoot)
        {
            // A lever root switches the whole script into bolt-action mode.
            isBoltAction = true;
            leverChildren = leverRoot.transform;

            foreach (Transform leverTransforms_loopVariable in leverChildren)
            {
                leverTransforms = leverTransforms_loopVariable;
                string leverNameText = leverTransforms.name;

                if (leverNameText == "Z_Lever")
                {
                    lever = leverTransforms;
                    Vector3 leverEuler = lever.eulerAngles;
                    // Forcing z to 359 and reading it back makes the down angle exactly what the
                    // engine stores, so the later clamp and Mathf.Approximately checks can match
                    // it.
                    leverEuler.z = 359;
                    lever.eulerAngles = leverEuler;
                    leverDownRot = lever.eulerAngles.z;
                }
                else if (leverNameText == "Z_LeverUpRot")
                {
                    leverUpRot = leverTransforms.eulerAngles.z;
                }
            }
        }

        // Parse detached handle
        GameObject detachedRoot = GameObject.Find("Z_Detached_Handle");
        if (detachedRoot)
        {
            hasDetachedHandle = true;
            detachedHandle = detachedRoot.transform;
            detachedHandleResetPosition = detachedHandle.position;
            // Uses slide, so the slide root must be parsed before this block.
            detachedOffsetFromSlide = slide.position.z - detachedHandle.position.z;

            foreach (Transform detached_loopVariable in detachedHandle)
            {
                Transform detached = detached_loopVariable;
                if (detached.name.Contains("Z_SlideHandle"))
                {
                    slideHandle = detached;
                }
            }
        }
        //End parse

        if (!isBoltAction)
        {
            // Without a lever the slide acts as if the lever were always up, so it can move from
            // the start.
            _slide.leverState = HingeState.Up;
            _slide.canSlide = true;
        }

        if (_slide.cycleFromSwipe)
        {
            feedFromThreshold = true;
        }

        // Bolt-action receivers never spring back and open-bolt receivers always do and lock when
        // extended; other receivers follow the slide's own springs setting.
        switch (_receiver.receiverType)
        {
            case ReceiverType.BoltActionRifle:
                _slide.springs = false;
                _slide.lockOnExtension = false;
                break;
            case ReceiverType.OpenBolt:
                _slide.springs = true;
                _slide.lockOnExtension = true;
                break;
            default:
                _slide.canSpring = _slide.springs;
                break;
        }

        leverAngleMultiplier = _slide.leverAngleMultiplier;

        if (hasCompressingSpring)
        {
            // Signed travel between full extension and reset; AdjustSpring divides by it, so it is
            // set only when a compressing spring exists.
            totalSlideRange = slideReset - slideMax;
        }
    }

	/// <summary>
	/// Cycles the slide by one step per swipe, with input locked until the weapon animation ends.
	/// </summary>
	public virtual IEnumerator HandleSwipeCycle()
    {
        controllerSimManager.LockInput(true);
        controllerSimManager.RecacheInitialHitPoint();

        SlidePosition slidePosition = _slide.position;

        if (slidePosition == SlidePosition.Returned)
        {
            // Returned plays the extend animation and records the extension, which sets
            // boltCycled.
            controllerWeaponManager.PlayFeedAnimation(SlidePosition.Extended);
            OnBoltExtend();
        }
        else if (slidePosition == SlidePosition.Extended)
        {
            // At extension a new round is fed if none is feeding and ammo remains; otherwise the
            // slide just plays its return.
            if (!_receiver.isFeeding && controllerWeaponManager.GetAmmo() > 0)
            {
                StartCoroutine(HandleFeedThreshold());
            }
            else
            {
                controllerWeaponManager.PlayFeedAnimation(SlidePosition.Returned);
                OnBoltReturn();
            }
        }

        // Any other position skips both branches and only waits for the animation before
        // unlocking.
        yield return StartCoroutine(controllerSimManager.AnimationWait(SimWeaponManager.WEAPON));
        controllerSimManager.LockInput(false);
	}

    /// <summary>
    /// Called for each touch frame with the touched collider's name; names other than the two cases
    /// do nothing.
    /// </summary>
    public virtual void HandleDown(string objectHit)
    {
        switch (objectHit)
        {
            case "C_Slide":
                if (_slide.cycleFromSwipe)
                {
                    if (ListenForSwipe())
                        StartCoroutine(HandleSwipeCycle());
                }
                else
                {
                    // Drag mode: the hit point is stored first because every handler below reads
                    // touchPos.
                    touchPos = controllerSimManager.GetTriggerHitPoint();

                    // Lever rotation is checked before the slide, so a bolt-action lever can be
                    // raised and the slide drawn in the same gesture.
                    if (isBoltAction && leverCanRotate)
                    {
                        RotateLever();
                        EvaluateLeverRotation();
                    }

                    if (!handleEngaged)
                    {
                        // Swings the handle out once per touch; HandleRelease swings it back.
                        handleEngaged = true;
                        if (slideHandle)
                            ToggleSlideHandle(handleEngaged);
                    }

                    // Priority: an engaged release is toggled off first, a free slide is dragged
                    // next, and a locked slide with a detached handle drags only the handle.
                    if (_slide.releaseEngaged)
                        HandleSlideRelease();
                    else if (!_slide.slideLocked && !_slide.locked)
                        HandleSlide();
                    else if (hasDetachedHandle && _slide.slideLocked)
                        HandleDetachedHandle();
                }
                break;
            case "C_SlideRelease":
                // Toggles the release and then runs the release logic so the slide can spring back
                // at once.
                HandleSlideRelease();
                StartCoroutine(HandleRelease());
                break;
        }
    }

	/// <summary>
	/// Moves the slide for one touch frame, then updates its logical position and feed state.
	/// </summary>
	public virtual void HandleSlide()
    {
        // First touch frame only records the offset between slide and finger, so the slide does
        // not jump to the finger.
        if (!SimManager.OFFSETDONE)
        {
            SimManager.OFFSETDONE = true;
            touchOffset.x = slide.position.z - touchPos.x;
        }

        bool allowManip = false;
        if (feedFromThreshold)
            allowManip = true;

        if (_slide.canSlide)
        {
            if (allowManip)
            {
                if (_slide.position != SlidePosition.Extended)
                {
                    if (_slide.lerpAnimation)
                        LerpAnimationOnSlide();
                    else
                        UpdateSlidePosition();

                    DisplayLeverDebug();
                }
                else 
                {
                    // Once extended in threshold mode, the slide returns only after a swipe in the
                    // return direction, which starts HandleRelease.
                    if (ListenForSwipe())
                        StartCoroutine(HandleRelease());
                    
                    if (_slide.lerpAnimation)
                        LerpAnimationOnSlide();
                }
            }
            else
            {
                if (_slide.lerpAnimation)
                    LerpAnimationOnSlide();
                else
                    UpdateSlidePosition();

                DisplayLeverDebug();
            }
        }

        // Runs even when canSlide is false, so position state and feeding still update.
        EvaluatePosition();
    }

	/// <summary>
	/// Turns the handle to its engaged pose for the side it hinges on, or back to its rest pose.
	/// </summary>
	public virtual void ToggleSlideHandle(bool engage)
    {
        float yRot = 0;

        if (engage)
        {
            Direction handleDirection = _slide.hingeDirection;

            // Direction.None means the hinge side follows the side the player is viewing from.
            if (handleDirection == Direction.None)
                handleDirection = controllerSimManager.GetActiveViewSide();

            // Directions other than Left and Right leave the engaged angle at 0.
            switch (handleDirection)
            {
                case Direction.Left:
                    yRot = 180;
                    break;
                case Direction.Right:
                    yRot = 0;
                    break;
            }
        }
        else
        {
            yRot = 270;
        }

        Vector3 handleEuler = slideHandle.eulerAngles;
        handleEuler.y = yRot;
        slideHandle.eulerAngles = handleEuler;
    }

    public virtual void HandleSlideRelease()
    {
        // The lock sound plays even on weapons with no release part.
        controllerWeaponManager.PlaySlideLockSound();

        if (hasSlideRelease)
        {
            // Input stays blocked until the finger lifts, so one touch toggles the release only
            // once.
            controllerSimManager.LockInputUntilRelease();
            _slide.releaseEngaged = !_slide.releaseEngaged;

            Transform targetPosition = null;

            if (_slide.releaseEngaged)
                targetPosition = slideReleaseUp;
            else
                targetPosition = slideReleaseReset;

            if (slideReleaseTrigger)
            {
                slideReleaseTrigger.SetActive(_slide.releaseEngaged);
            }

            // Snaps the release to the marker's full pose instead of animating it.
            slideRelease.position = targetPosition.position;
            slideRelease.rotation = targetPosition.rotation;
        }
    }

	/// <summary>
	/// Runs when the touch ends: swings the handle back, then either springs the slide home, starts
	/// a feed at the threshold, or leaves it in place.
	/// </summary>
	public virtual IEnumerator HandleRelease()
    {
        // The next lever drag re-caches its start angle and resistance anchor.
        leverOffsetCached = false;

        // Move handle back
        if (handleEngaged)
        {
            handleEngaged = false;
            if (slideHandle)
                ToggleSlideHandle(false);
        }

        // Spring back
        bool lerpSlideReturn = true;
        bool springSlide = false;

        if (_slide.position != SlidePosition.Returned)
        {
            // An engaged release holds the slide back, so it does not spring.
            if (_slide.canSpring && !_slide.releaseEngaged)
                springSlide = true;

            // A cycled shotgun slide released before its threshold stays put unless this release
            // came from a swipe.
            if (GlobalControl.ACTIVEWEAPON.weaponType == WeaponType.Shotgun && feedFromThreshold && _slide.boltCycled)
            {
                if (slide.position.z > slideFeedThreshold)
                {
                    if (didSwipe)
                        springSlide = true;

                    lerpSlideReturn = false;
                }
            }
        }

        if (springSlide)
        {
            if (feedFromThreshold && _slide.boltCycled)
            {
                // Passing the threshold with ammo snaps the slide exactly onto it and starts the
                // feed instead of the plain return.
                if (slide.position.z <= slideFeedThreshold && controllerWeaponManager.GetAmmo() > 0)
                {
                    float tempThresh = slideFeedThreshold;
                    Vector3 tempPos = slide.position;
                    tempPos.z = tempThresh;
                    slide.position = tempPos;

                    if (_slide.lerpAnimation && !_slide.springs)
                        StartCoroutine(controllerWeaponManager.RequestFeedFromMag(SlidePosition.Returned, false));
                    else
                        StartCoroutine(HandleFeedThreshold());

                    lerpSlideReturn = false;
                }
            }

            if (lerpSlideReturn && !_slide.lerpAnimation)
            {
                float initialPosition = slide.position.z;
                float t = 0;
                float dest = slideReset;

                // Each frame adds deltaTime times slideReturnRate; at 60 fps and a rate of 25 that
                // is about 0.42 per frame, so the slide is home in 3 frames.
                while (t < 1f)
                {
                    t += Time.deltaTime * slideReturnRate;
                    float lerpVal = Mathf.Lerp(initialPosition, dest, t);
                    Vector3 tempPos = slide.position;
                    tempPos.z = lerpVal;
                    slide.position = tempPos;

                    yield return null;
                }

                // Only called after the loop, so the return sound and feed completion come when
                // the slide is home.
                OnBoltReturn();
            }
            else if (lerpSlideReturn)
            {
                // In animation mode the animation is asked to play back from the current progress
                // instead of moving the transform.
                controllerWeaponManager.AnimateLerpSlideReturn(animationLerpProgression);
                OnBoltReturn();
            }
        }

        // Keeps the spring scale in line with where the slide ended up.
        if (hasCompressingSpring)
            AdjustSpring(slide.position.z);

        // Cleared so the shotgun test above needs a fresh swipe on the next release.
        didSwipe = false;
    }

	/// <summary>
	/// Drags only the detached handle while the slide is locked, and plays pull and return sounds
	/// at its ends.
	/// </summary>
	public virtual void HandleDetachedHandle()
    {
        if (!SimManager.OFFSETDONE)
        {
            SimManager.OFFSETDONE = true;
            touchOffset.x = detachedHandle.position.z - touchPos.x;
        }
        else if (_slide.position == SlidePosition.Moving && _slide.leverState != HingeState.Up)
        {
            // The handle's range is the slide's reset-to-max range shifted by the measured offset.
            float zPos = Mathf.Clamp(touchOffset.x + touchPos.x, slideReset - detachedOffsetFromSlide, slideMax - detachedOffsetFromSlide);
            Vector3 tempPos = detachedHandle.position;
            tempPos.z = zPos;
            detachedHandle.position = tempPos;
        }
        else
        {
            float zPos = 0;

            zPos = Mathf.Clamp(touchOffset.x + touchPos.x, slideReset - detachedOffsetFromSlide, slideMax - detachedOffsetFromSlide);
            Vector3 tempPos = detachedHandle.position;
            tempPos.z = zPos;
            detachedHandle.position = tempPos;
        }

        if (!detachedHandleReturned)
        {
            // Return counts when the gap to the slide is within 0.05 of the full travel; pull
            // counts at a gap of 0.05 or more, so the two thresholds do not flicker.
            if (slide.position.z - detachedHandle.position.z <= (slideMax - slideReset) - 0.05f)
            {
                detachedHandleReturned = true;
                controllerWeaponManager.PlaySlideSound(SlidePosition.Returned);
            }
        }
        else if (slide.position.z - detachedHandle.position.z >= 0.05f)
        {
            detachedHandleReturned = false;
            controllerWeaponManager.PlaySlideSound(SlidePosition.Extended);
        }
    }

	/// <summary>
	/// Turns the slide's z position into a logical position, firing extend and return transitions,
	/// lever lock rules and threshold feeds.
	/// </summary>
	public virtual void EvaluatePosition()
    {
        // In animation mode the transform may not move, so the return is detected by the animation
        // progress reaching zero.
        if (slide.position.z < slideReset + 0.01f && !_slide.springs && animationLerpProgression <= 0 && _slide.lerpAnimation)
        {
            OnBoltReturn();

            if (isBoltAction)
            {
                // A bolt-action slide stays movable at home only while the lever is up.
                if (_slide.leverState != HingeState.Up)
                    _slide.canSlide = false;
                else
                    _slide.canSlide = true;

                if (!leverCanRotate)
                {
                    leverCanRotate = true;
                    leverOffsetCached = false;
                }
            }
        }
        else if (Mathf.Abs(slide.position.z - slideReset) <= 0.01f)
        {
            OnBoltReturn();

            if (isBoltAction)
            {
                if (_slide.leverState != HingeState.Up)
                    _slide.canSlide = false;
                else
                    _slide.canSlide = true;

                if (!leverCanRotate)
                {
                    leverCanRotate = true;
                    leverOffsetCached = false;
                }
            }
        }
        else if (Mathf.Abs(slide.position.z - slideMax) <= 0.001f)
        {
            OnBoltExtend();
        }

        if (isBoltAction)
        {
            // Between slideMin and reset the bolt is partly drawn: the lever locks and the
            // position becomes Void.
            if (slide.position.z >= slideMin && slide.position.z <= slideReset + 0.01f)
            {
                leverCanRotate = false;
                _slide.position = SlidePosition.Void;
            }
            else if (slide.position.z >= (slideMax - 0.001f) && slide.position.z <= slideMin && _slide.position != SlidePosition.Moving)
            {
                _slide.position = SlidePosition.Moving;

                if (!leverCanRotate)
                {
                    leverCanRotate = true;
                    leverOffsetCached = false;
                }
            }
        }
        else
        {
            // The weapon's bounds offset narrows the band that counts as Moving, away from both
            // ends.
            if (slide.position.z < (slideMax + _slide.slideBoundsOffset.x) && slide.position.z > (slideReset + _slide.slideBoundsOffset.y))
                _slide.position = SlidePosition.Moving;

            if (feedFromThreshold && _slide.boltCycled)
            {
                if (slide.position.z <= slideFeedThreshold && controllerWeaponManager.GetAmmo() > 0)
                {
                    if (_slide.lerpAnimation)
                    {
                        // The isFeeding check stops a new feed from starting on every frame the
                        // slide stays past the threshold.
                        if (!_receiver.isFeeding)
                            StartCoroutine(controllerWeaponManager.RequestFeedFromMag(SlidePosition.Returned, false));
                    }
                    else
                    {
                        StartCoroutine(HandleFeedThreshold());
                    }
                }
            }
        }
    }

	/// <summary>
	/// Records extension; the state change and its effects run only on the transition, but the
	/// release hold check and boltCycled run on every call.
	/// </summary>
	public virtual void OnBoltExtend()
    {
        if (_slide.position != SlidePosition.Extended)
        {
            _slide.position = SlidePosition.Extended;
            controllerWeaponManager.PlaySlideSound();
            inTime = Time.time;

            if (hasDetachedHandle)
                detachedHandleReturned = false;

            // An open bolt locks back when extended instead of feeding.
            if (_receiver.receiverType == ReceiverType.OpenBolt)
            {
                _slide.slideLocked = true;
            }
            else
            {
                // Feed logic runs once per cycle, since OnBoltReturn clears boltCycled.
                if (!_slide.boltCycled)
                {
                    if (isBoltAction && controllerWeaponManager.GetAmmo() <= 0)
                    {
                        gameObject.BroadcastMessage("DisplayStripper", SendMessageOptions.DontRequireReceiver);
                    }

                    // A round already feeding is ejected before the next feed starts.
                    if (_receiver.isFeeding == true)
                        controllerWeaponManager.EjectFromFeed();
                    
                    // Threshold-fed weapons feed later, in EvaluatePosition or HandleRelease, not
                    // here.
                    if (!feedFromThreshold)
                        StartCoroutine(controllerWeaponManager.RequestFeedFromMag(SlidePosition.Returned, true));
                    
                    // Check for shotgun reload with 0 ammo and initiate the reload
                    if (controllerWeaponManager.GetAmmo() == 0)
                        gameObject.BroadcastMessage("CheckForShotgunReload", SendMessageOptions.DontRequireReceiver);
                }
            }

            if (_slide.lockOnExtension)
                _slide.canSpring = false;
        }

        if (hasSlideRelease)
        {
            // inTime is set only on the transition, so holding the slide extended past holdTime
            // engages the release on a later call.
            if (Time.time - inTime > holdTime)
            {
                controllerSimManager.LockInputUntilRelease();
                HandleSlideRelease();
            }
        }

        // Marks that the slide reached extension; OnBoltReturn reads it to decide whether to
        // complete a feed.
        _slide.boltCycled = true;
    }

    /// <summary>
    /// Starts a feed, marks the slide as returned, and keeps input locked until the weapon
    /// animation ends.
    /// </summary>
    public virtual IEnumerator HandleFeedThreshold()
    {
        controllerSimManager.LockInput(true);
        StartCoroutine(controllerWeaponManager.RequestFeedFromMag(SlidePosition.Returned, true));
        OnBoltReturn();

        yield return StartCoroutine(controllerSimManager.AnimationWait(SimWeaponManager.WEAPON));
        controllerSimManager.LockInput(false);
        // Cleared so the next drag recomputes its touch offset against the new slide position.
        SimManager.OFFSETDONE = false;
    }

	/// <summary>
	/// Records the return; a return after a full extension with a round feeding chambers it.
	/// </summary>
	public virtual void OnBoltReturn()
    {
        if (_slide.position != SlidePosition.Returned)
        {
            _slide.position = SlidePosition.Returned;
            controllerWeaponManager.PlaySlideSound();

            if (_slide.boltCycled == true)
            {
                _slide.boltCycled = false;

                if (_receiver.isFeeding == true)
                {
                    _receiver.chamberState = ChamberState.Loaded;
                    controllerWeaponManager.CompleteFeed();
                }
            }

            if (_slide.lockOnExtension)
                _slide.canSpring = true;
        }
    }

	/// <summary>
	/// Drives the slide by scrubbing an animation instead of moving the transform.
	/// </summary>
	public virtual void LerpAnimationOnSlide()
    {
        if (!SimManager.OFFSETDONE)
        {
            SimManager.OFFSETDONE = true;
            touchOffset.x = slide.position.z - touchPos.x;

        }
        else
        {
            if (_receiver.isFeeding && _receiver.chamberState != ChamberState.Fired)
            {
                // Maps touch position to travel from 0 at reset to 1 at max; halfway between gives
                // 0.5. The flag differs only by whether a round is feeding and the chamber is not
                // fired.
                animationLerpProgression = (Mathf.Clamp(touchOffset.x + touchPos.x, slideReset, slideMax) - slideReset) / (slideMax - slideReset);
                controllerWeaponManager.PlaySlideAnimationAtPosition(animationLerpProgression, false);
            }
            else
            {
                animationLerpProgression = (Mathf.Clamp(touchOffset.x + touchPos.x, slideReset, slideMax) - slideReset) / (slideMax - slideReset);
                controllerWeaponManager.PlaySlideAnimationAtPosition(animationLerpProgression, true);
            }


            if (hasCompressingSpring)
                AdjustSpring(slide.position.z);
        }
    }

	/// <summary>
	/// Moves the slide transform to the offset touch position, clamped between reset and max, with
	/// the detached handle following at its fixed offset.
	/// </summary>
	public virtual void UpdateSlidePosition()
    {
        if (!SimManager.OFFSETDONE)
        {
            SimManager.OFFSETDONE = true;
            touchOffset.x = slide.position.z - touchPos.x;
        }
        else
        {
            // Both branches clamp and move the same way; only the state test differs.
            if (_slide.position == SlidePosition.Moving && _slide.leverState != HingeState.Up)
            {
                float zPos = Mathf.Clamp(touchOffset.x + touchPos.x, slideReset, slideMax);
                Vector3 tempPos = slide.position;
                tempPos.z = zPos;
                slide.position = tempPos;

                if (hasDetachedHandle)
                {
                    float zMoved = slide.position.z - detachedOffsetFromSlide;
                    Vector3 tempPosDetachedHandle = detachedHandle.position;
                    tempPosDetachedHandle.z = zMoved;
                    detachedHandle.position = tempPosDetachedHandle;
                }
            }
            else
            {
                float zPos = 0;

                zPos = Mathf.Clamp(touchOffset.x + touchPos.x, slideReset, slideMax);
                Vector3 tempPos = slide.position;
                tempPos.z = zPos;
                slide.position = tempPos;

                if (hasDetachedHandle)
                {
                    float zMoved = slide.position.z - detachedOffsetFromSlide;
                    Vector3 tempPosDetachedHandle = detachedHandle.position;
                    tempPosDetachedHandle.z = zMoved;
                    detachedHandle.position = tempPosDetachedHandle;
                }
            }

            if (hasCompressingSpring)
                AdjustSpring(slide.position.z);
        }
    }

	/// <summary>
	/// Snaps the slide to a position with no sounds or feed; Moving and Void change only the state
	/// and leave the transform.
	/// </summary>
	public virtual void ForceSlidePosition(SlidePosition newPosition)
    {
        _slide.position = newPosition;

        switch (_slide.position)
        {
            case SlidePosition.Returned:
                {
                    float zPos = slideReset;
                    Vector3 tempPos = slide.position;
                    tempPos.z = zPos;
                    slide.position = tempPos;

                    // An open bolt is unlocked at reset and locked at extension to match its
                    // normal cycle.
                    if (_receiver.receiverType == ReceiverType.OpenBolt)
                        _slide.slideLocked = false;

                    if (_slide.lockOnExtension)
                        _slide.canSpring = true;

                    break;
                }
            case SlidePosition.Extended:
                {
                    float zPos = slideMax;
                    Vector3 tempPos = slide.position;
                    tempPos.z = zPos;
                    slide.position = tempPos;

                    if (_receiver.receiverType == ReceiverType.OpenBolt)
                        _slide.slideLocked = true;

                    break;
                }
        }

        if (hasCompressingSpring)
            AdjustSpring(slide.position.z);
    }

	/// <summary>
	/// Scales the spring along x from compressed at slideMax to extended at reset. Example:
	/// slideMax 1.0, slideReset 1.2, slide at 1.1 gives (1.1 - 1.0) / 0.2 = 0.5, so the scale is
	/// halfway; Mathf.Lerp clamps values outside 0 to 1.
	/// </summary>
	public virtual void AdjustSpring(float slidePosition)
    {
        float lerpVar = (slidePosition - slideMax) / totalSlideRange;
        float scaleLerp = Mathf.Lerp(springShaftCompressedX, springShaftExtendedX, lerpVar);
        Vector3 tempScale = springShaft.localScale;
        tempScale.x = scaleLerp;
        springShaft.localScale = tempScale;
    }

	/// <summary>
	/// Turns the bolt lever by vertical touch travel, after a small dead zone, clamped between its
	/// up and down angles.
	/// </summary>
	public virtual void RotateLever()
    {
        // Stops any slide animation so it cannot override the manual lever pose.
        if (_slide.lerpAnimation)
            controllerWeaponManager.StopAnimation();

        //Cache pre-rotation euler
        if (!leverOffsetCached)
        {
            leverOffsetCached = true;
            leverPrevRot = lever.localEulerAngles.z;
            touchOffset.y = touchPos.y;
            leverRequiresResistance = true;
        }

        if (leverRequiresResistance)
        {
            // Movement within the resistance band is ignored; once past it the anchor is reset to
            // the current touch so the lever starts from its cached angle without a jump.
            if (Mathf.Abs(touchPos.y - touchOffset.y) <= leverResistance)
            {
                return;
            }
            else
            {
                leverRequiresResistance = false;
                touchOffset.y = touchPos.y;
            }
        }

        // Example: start angle 359, finger 0.1 past the anchor, multiplier 300 gives 359 - 30 =
        // 329 before the clamp.
        float zRot = leverPrevRot + (touchPos.y - touchOffset.y) * -leverAngleMultiplier;
        zRot = Mathf.Clamp(zRot, leverUpRot, leverDownRot);
        float targetAngle = zRot;
        Vector3 tempEuler = lever.localEulerAngles;
        tempEuler.z = targetAngle;
        lever.localEulerAngles = tempEuler;
    }

	/// <summary>
	/// Sets the lever state from its angle; the clamp in RotateLever lands exactly on the end
	/// angles, which lets Mathf.Approximately match them.
	/// </summary>
	public virtual void EvaluateLeverRotation()
    {
        if (Mathf.Approximately(lever.localEulerAngles.z, leverUpRot))
        {
            // The toggle sound plays only on a change into Up or Down, not on each frame held
            // there.
            if (_slide.leverState != HingeState.Up)
            {
                _slide.leverState = HingeState.Up;
                controllerSimManager.PlaySound(_slide.leverToggleSound);
            }
        }
        else if (Mathf.Approximately(lever.localEulerAngles.z, leverDownRot))
        {
            if (_slide.leverState != HingeState.Down)
            {
                _slide.leverState = HingeState.Down;
                controllerSimManager.PlaySound(_slide.leverToggleSound);
            }
        }
        else
            _slide.leverState = HingeState.Moving;
    }

    /// <summary>
    /// Feeds a round after a reload if the slide is already back and not threshold-fed, since the
    /// feed on extension had nothing to load.
    /// </summary>
    public virtual void OnReloadComplete()
    {
        if (_receiver.receiverType != ReceiverType.OpenBolt && !feedFromThreshold && _slide.position == SlidePosition.Extended && !_receiver.isFeeding)
            StartCoroutine(controllerWeaponManager.RequestFeedFromMag(SlidePosition.Returned, true));
    }

    /// <summary>
    /// Empty virtual hook called after each drag update.
    /// </summary>
    public virtual void DisplayLeverDebug()
    {
    }

    /// <summary>
    /// Tests for a swipe towards the slide's other end and stores the result for HandleRelease.
    /// </summary>
    public virtual bool ListenForSwipe()
    {
        // Positions other than Returned and Extended keep the enum's default value as the
        // direction.
        Direction swipeDir = new Direction();

        switch (_slide.position)
        {
            case SlidePosition.Returned:
                swipeDir = Direction.Left;
                break;
            case SlidePosition.Extended:
                swipeDir = Direction.Right;
                break;
        }

        didSwipe = controllerSimManager.TestForSwipe(_slide.swipeResistance, swipeDir);

        return didSwipe;
    }

    public virtual void Main()
    {
    }
}
