/*
 * Drives a simulated firearm: it finds the weapon model in the scene, attaches logic components
 * for each part the model has, and sorts the model's animation clips into fire, reload, feed,
 * charge and magazine roles by name. Part controllers and the SimManager call back into it to play
 * sounds and clips, move rounds between magazine, chamber and shell manager, and read ammo and
 * fire mode. Pointer presses arrive through HandleDown and HandleRelease, which either send the
 * hit trigger name to the matching part or forward the press to an attachment object. Nothing else
 * works until the GetWeapon coroutine has finished and set weaponManagerIsSetup.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class SimWeaponManager : MonoBehaviour {
    [System.NonSerialized]
    public static GameObject WEAPON;
    /// <summary>
    /// Rounds one full load holds now; it can differ from defaultMagazineCapacity after
    /// SetMagCapacity or AlterMagazineCapacity.
    /// </summary>
    public int magazineCapacity;
    /// <summary>
    /// Capacity read from the active weapon's characteristics at setup; AlterMagazineCapacity(0)
    /// and GetNativeMagazineCapacity fall back to it.
    /// </summary>
    private int defaultMagazineCapacity = default(int);
    /// <summary>
    /// Rounds left in the magazine. Feeding and chambering lower it, and only through SetAmmo,
    /// except where unlimited ammo skips the decrement.
    /// </summary>
    private int ammoCurrent = default(int);
    public bool useUnlimitedAmmo = false;
    private int initialShotsFired = default(int);
    /// <summary>
    /// Counted in PlayFireSound, so every fire sound request counts as one shot.
    /// </summary>
    public int shotsFired = default(int);
    /// <summary>
    /// Raised by SetAmmoFromCurrentMag(true); the setup fill passes false so it is not counted.
    /// </summary>
    public int reloadsPerformed = default(int);
    public float timeBegan = default(float);
    public float timeEnded = default(float);
    public ReceiverProperties receiverProperties;
    public SlideSpecific slideClass;
    public HammerSpecific hammerClass;
    public SafetyProperties safetyProperties;
    public AmmoProperties ammoProperties;
    public FireSelectProperties fireSelectProps;
    public ReloadProperties reloadProperties;
    public CylinderProperties cylinderProperties;
    public CylinderLogic cylinderLogic;
    private SimShellManager shellManager;
    private SimManager controller_simManager;
    private LogicMagazine controller_magazine;
    private SimPSManager controllerPS;
    private LogicVerticalIronSights controller_VerticalIronSights;
    private LogicSlidingTrigger controller_SlidingTrigger;
    private LogicLidAccessMagazine controller_Lid;
    private AmmoBeltHelper controller_AmmoBelt;
    /// <summary>
    /// Set by CheckForAttachment when the pressed collider is tagged AttachmentCollider; cleared on
    /// every release.
    /// </summary>
    private bool hitAttachment = false;
    /// <summary>
    /// When true, presses and releases go to attachmentObject by SendMessage instead of to the
    /// weapon's own part logic.
    /// </summary>
    private bool hitCustomController = default(bool);
    private bool attachmentsInteractive = true;
    private GameObject attachmentObject = default(GameObject);
    /// <summary>
    /// False until the first HandleDown after a release, which only classifies the hit; later
    /// HandleDown calls before release do the dispatch.
    /// </summary>
    private bool attachmentCheckDone = default(bool);
    private bool weaponIsSuppressed = default(bool);
    private bool weaponShellEjectionToggled = default(bool);
    private bool weaponHasShells = default(bool);
    public bool weaponIsOpen = default(bool);
    /// <summary>
    /// Pool of plain reload clips, filled in GetWeapon; PlayReloadAnimation picks from it at
    /// random.
    /// </summary>
    private string[] animationReloading;
    private string animationStripLoad;
    private string animationFire;
    private string animationFireEmpty;
    private string animationFireDry;
    private string animationFireStabilised;
    private string animationFeedBack;
    private string animationFeedForward;
    private string animationCharge;
    private string animationChargeLocked;
    private string animationMagEject;
    private string animationMagTilt;
    private string animationMagDetach;
    private string animationSimCharge;
    private string animationLidOpen;
    private string animationLidClose;
    private bool isStabilised = default(bool);
    private bool hasStableFire = default(bool);
    private string inputRestrictedTo;
    private bool isInputRestricted = default(bool);
    private string animationFireLoop;
    private string animationFireStart;
    private string animationFireEnd;
    private bool hasLoopAnim;
    private bool loopStarted = default(bool);
    private string animationFireSingle;
    private bool hasFireSingleAnim = default(bool);
    private string animationFireBurst;
    private bool hasBurstFireAnim = default(bool);
    private bool hasMovingBarrel = default(bool);
    private Transform barrelTransform;
    private Transform barrelResetTransform;
    public FireSoundsGroup fireSounds;
    public AudioClip soundMagOut;
    public AudioClip soundMagIn;
    public AudioClip soundMagBump;
    public AudioClip soundLidOpen;
    public AudioClip soundLidClose;
    public AudioClip magazineAutoEject;
    /// <summary>
    /// Count of active stabilisers, not a flag, so overlapping on and off requests balance out; see
    /// ToggleStabilised.
    /// </summary>
    private int stabilisersActive = default(int);
    public TutorialStep[] tutorialSteps;
    public GameObject tutorialSlide;
    public GameObject standardSlide;
    public GameObject slidingTrigger;
    public bool isFiring = default(bool);
    public bool weaponManagerIsSetup = default(bool);
    /// <summary>
    /// Delay in seconds before the fire sound plays; stays 0 unless a hammer root exists, then it
    /// is set to 0.042.
    /// </summary>
    private float hammerFireSoundDelay = default(float);
    /// <summary>
    /// Highest tutorial step seen by GetShotsFiredThisStep; shotsFiredLastStep is the shot count
    /// captured when that step was first asked about.
    /// </summary>
    private int highestStep = default(int);
    private int shotsFiredLastStep = default(int);
    private int reloadsPerformedLastStep = default(int);
    private int highestReloadStep = default(int);
    public void Awake() {
        // Start time for the session; timeEnded is never set in the code shown here.
        this.timeBegan = Time.time;
    }
    public void Start() {
        this.StartCoroutine(this.GetWeapon());
    }
    /// <summary>
    /// Waits for the weapon model, then builds the rig. It polls every 0.25 s until an object named
    /// Z_Weapon exists and takes that object's parent as WEAPON. Each optional part is detected by
    /// a marker object's name, and its logic component is added to this GameObject only if the
    /// marker is present. Afterwards it files the clip names, sets up ammo mode and audio, and sets
    /// weaponManagerIsSetup last.
    /// </summary>
    public virtual  System.Collections.IEnumerator GetWeapon() {
        while (!GameObject.Find("Z_Weapon"))
            yield return new WaitForSeconds(0.25f);
        GameObject zWeapon = GameObject.Find("Z_Weapon");
        if (zWeapon) {
            SimWeaponManager.WEAPON = zWeapon.transform.parent.gameObject;
            this.defaultMagazineCapacity = (int)GlobalControl.ACTIVEWEAPON.characteristics.capacity;
            this.magazineCapacity = this.defaultMagazineCapacity;
            // Fills the magazine without counting a reload, so the reload counter starts at zero.
            this.SetAmmoFromCurrentMag(false);
            this.receiverProperties.logicController = (GunSimReceiverLogic)gameObject.AddComponent(typeof(GunSimReceiverLogic));
            if (GameObject.Find("Z_FMRoot"))
                this.fireSelectProps.logicController = (FireSelectLogic)gameObject.AddComponent(typeof(FireSelectLogic));
            GameObject cylinder = GameObject.Find("Z_Cylinder");
            if (cylinder) {
                // The cylinder gets the weapon's default capacity as its round count and the shell
                // type chosen for the active ammunition type.
                this.cylinderProperties = new CylinderProperties(cylinder.transform, this.defaultMagazineCapacity, GlobalControl.GetShellToUse(GlobalControl.ACTIVEWEAPON.characteristics.ammunition.ammoType));
                this.cylinderLogic = (CylinderLogic)gameObject.AddComponent(typeof(CylinderLogic));
            }
            if (GameObject.Find("Z_SlidingTriggerRoot"))
                this.controller_SlidingTrigger = (LogicSlidingTrigger)gameObject.AddComponent(typeof(LogicSlidingTrigger));
            if (GameObject.Find("Z_SlideRoot"))
                this.slideClass.logicController = (LogicSlide)gameObject.AddComponent(typeof(LogicSlide));
            if (GameObject.Find("Z_HammerRoot")) {
                this.hammerClass.logicController = (LogicHammer)gameObject.AddComponent(typeof(LogicHammer));
                // Hammer-fired weapons delay the shot sound slightly after the fire request;
                // PlayFireSound waits this long.
                this.hammerFireSoundDelay = 0.042f;
            }
            if (GameObject.Find("Z_MagazineRoot"))
                this.controller_magazine = (LogicMagazine)gameObject.AddComponent(typeof(LogicMagazine));
            if (GameObject.Find("Z_SafetyRoot"))
                this.safetyProperties.logicController = (LogicSafety)gameObject.AddComponent(typeof(LogicSafety));
            if (GameObject.Find("Z_VerticalIronSightRoot"))
                this.controller_VerticalIronSights = (LogicVerticalIronSights)gameObject.AddComponent(typeof(LogicVerticalIronSights));
            if (GameObject.Find("Z_TopLidRoot"))
                this.controller_Lid = (LogicLidAccessMagazine)gameObject.AddComponent(typeof(LogicLidAccessMagazine));
            if (GameObject.Find("Z_AmmoEjection") || GameObject.Find("Z_AmmoFeed"))
                this.shellManager = (SimShellManager)gameObject.AddComponent(typeof(SimShellManager));
            GameObject movingBarrel = GameObject.Find("Z_Barrel");
            // A barrel counts as moving only if a reset marker also exists, because
            // ResetMovingBarrel copies that marker's local position onto the barrel.
            if (movingBarrel) {
                this.barrelTransform = movingBarrel.transform;
                GameObject barrelReset = GameObject.Find("Z_BarrelResetPosition");
                if (barrelReset) {
                    this.barrelResetTransform = barrelReset.transform;
                    Debug.Log("Moving Barrel detected");
                    this.hasMovingBarrel = true;
                }
            }
            if (GameObject.Find("PS_Root"))
                this.controllerPS = (SimPSManager)gameObject.AddComponent(typeof(SimPSManager));
            // Clip names are sorted by keyword in a fixed order: Fire, MagTilt, MagEject, Reload,
            // AmmoFeed, StripLoad, Charge. The first keyword found decides the role, so a clip
            // whose name holds both MagEject and Reload counts only as MagEject. If two clips
            // match the same role, the one enumerated last is kept.
            if (SimWeaponManager.WEAPON && SimWeaponManager.WEAPON.GetComponent(typeof(Animation)) != null) {
                UnityScript.Lang.Array Anims = new UnityScript.Lang.Array();
                System.Collections.IEnumerator animationEnumerator = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(SimWeaponManager.WEAPON.GetComponent<Animation>());
                while (animationEnumerator.MoveNext()) {
                    object current = ((object)(animationEnumerator.Current));
                    // Turns each enumerated item into an AnimationState before its clip name is
                    // read.
                    if (!(current is AnimationState))
                        current = ((AnimationState)(Boo.Lang.Runtime.RuntimeServices.Coerce(current, typeof(AnimationState))));
                    AnimationState anim = (AnimationState)current;
                    string animationName = anim.clip.name;
                    UnityScript.Lang.UnityRuntimeServices.Update(animationEnumerator, ((object)(anim)));
                    bool tempBool = true;
                    // Inside the Fire group the subkeywords are also checked in order, so a name
                    // holding both Empty and Stabilised counts as the empty-fire clip. A Fire clip
                    // with none of the subkeywords becomes the default fire clip.
                    if (tempBool == animationName.Contains("Fire")) {
                        if (animationName.Contains("Empty")) {
                            this.animationFireEmpty = animationName;
                            // Tells the receiver logic that a separate last-round fire clip
                            // exists.
                            this.receiverProperties.hasEmptyFire = true;
                        }
                        else if (animationName.Contains("Stabilised")) {
                            this.hasStableFire = true;
                            this.animationFireStabilised = animationName;
                        }
                        else if (animationName.Contains("Dry"))
                            this.animationFireDry = animationName;
                        else if (animationName.Contains("Start"))
                            this.animationFireStart = animationName;
                        else if (animationName.Contains("Loop"))
                            this.animationFireLoop = animationName;
                        else if (animationName.Contains("End"))
                            this.animationFireEnd = animationName;
                        else if (animationName.Contains("Single")) {
                            this.animationFireSingle = animationName;
                            this.hasFireSingleAnim = true;
                        }
                        else if (animationName.Contains("Burst")) {
                            this.animationFireBurst = animationName;
                            this.hasBurstFireAnim = true;
                        }
                        else
                            this.animationFire = animationName;
                    }
                    else if (tempBool == animationName.Contains("MagTilt"))
                        this.animationMagTilt = animationName;
                    else if (tempBool == animationName.Contains("MagEject"))
                        this.animationMagEject = animationName;
                    else if (tempBool == animationName.Contains("Reload")) {
                        if (animationName.Contains("Open"))
                            this.animationLidOpen = animationName;
                        else if (animationName.Contains("Detach")) {
                            this.animationMagDetach = animationName;
                            // Needs controller_magazine, which is added above only when
                            // Z_MagazineRoot exists.
                            this.controller_magazine.SetMagDetachState(true);
                        }
                        else if (animationName.Contains("Close"))
                            this.animationLidClose = animationName;
                        else if (!animationName.Contains("Range"))
                            Anims.Add(animationName);
                    }
                    else if (tempBool == animationName.Contains("AmmoFeed")) {
                        if (!animationName.Contains("Back"))
                            this.animationFeedForward = animationName;
                        else
                            this.animationFeedBack = animationName;
                    }
                    else if (tempBool == animationName.Contains("StripLoad"))
                        this.animationStripLoad = animationName;
                    else if (tempBool == animationName.Contains("Charge")) {
                        // A Sim charge clip is stored as animationSimCharge, and unless its name
                        // also holds Locked it is stored as animationCharge too. The two ifs are
                        // separate, not an else chain.
                        if (animationName.Contains("Sim"))
                            this.animationSimCharge = animationName;
                        if (!animationName.Contains("Locked"))
                            this.animationCharge = animationName;
                        else
                            this.animationChargeLocked = animationName;
                    }
                }
                // Converts the collected names to a string array; if WEAPON has no Animation
                // component, this line never runs and the pool stays null.
                this.animationReloading = ((string[])(new UnityScript.Lang.Array(Anims).ToBuiltin(typeof(string))));
                // Looping automatic fire is enabled only when start, loop and end clips were all
                // found; PlayFireAnimation checks hasLoopAnim.
                if (!string.IsNullOrEmpty(this.animationFireStart) && !string.IsNullOrEmpty(this.animationFireLoop) && !string.IsNullOrEmpty(this.animationFireEnd)) {
                    Debug.Log(" =--------------------------=-========================== Special Looping animation Registered ");
                    this.hasLoopAnim = true;
                }
            }
        }
        // When the global setting turns limited ammo off, unlimited ammo is switched on here,
        // which also refills the magazine. It is not toggled if it is already on.
        if (!GlobalControl.SIMULATOR_LIMITEDAMMO && !this.useUnlimitedAmmo)
            this.ToggleUnlimitedAmmo();
        this.controller_simManager = (SimManager)gameObject.GetComponent(typeof(SimManager));
        // Setup flag is set only after audio has been generated, as the last step.
        this.controller_simManager.GenerateAudio();
        this.weaponManagerIsSetup = true;
    }
    /// <summary>
    /// Entry point for a press on the weapon. It is ignored while input is restricted to a
    /// different trigger name. The first call after a release only runs CheckForAttachment. Later
    /// calls start HandleWeaponInteraction for weapon parts, or send HandleDown to the attachment
    /// object. A press on an attachment is dropped while attachments are set non-interactive.
    /// </summary>
    public virtual  void HandleDown() {
        bool tempBool = true;
        string triggerHit = this.controller_simManager.GetTriggerHit();
        if (this.isInputRestricted == tempBool && this.inputRestrictedTo != triggerHit) {
            Debug.Log(" returning due to restriction");
            return;
        }
        if (!this.attachmentCheckDone) {
            this.attachmentCheckDone = true;
            this.CheckForAttachment();
        }
        else if (!this.hitCustomController)
            this.StartCoroutine(this.HandleWeaponInteraction(triggerHit));
        else {
            if (this.hitAttachment && !this.attachmentsInteractive)
                return;
            this.attachmentObject.SendMessage("HandleDown", SendMessageOptions.DontRequireReceiver);
        }
    }
    /// <summary>
    /// Ends a press. Weapon parts get their release handlers by trigger name, and attachment
    /// presses forward HandleRelease to the attachment object. The three press flags are cleared
    /// afterwards whichever branch ran, so the next HandleDown classifies the hit again.
    /// </summary>
    public virtual  void HandleRelease() {
        if (!this.hitCustomController) {
            string triggerHit = this.controller_simManager.GetTriggerHit();
            if (triggerHit == "C_Magazine")
                this.StartCoroutine(this.controller_magazine.HandleRelease());
            else if (triggerHit == "C_Trigger" || triggerHit == "C_SlidingTrigger") {
                // With sliding triggers enabled, the sliding trigger is released before the
                // receiver so both stop together.
                if (GlobalControl.USESLIDINGTRIGGERS && this.controller_SlidingTrigger)
                    this.controller_SlidingTrigger.HandleRelease();
                this.receiverProperties.logicController.HandleRelease();
                // Releasing the trigger ends a running fire loop, which clears loopStarted and may
                // reset the barrel.
                if (this.hasLoopAnim && this.loopStarted)
                    this.PlayFireAnimation(FireAnimation.EndFire);
            }
          else if (triggerHit == "C_Slide") {
                this.StartCoroutine(this.slideClass.logicController.HandleRelease());
                // A slide release also releases the hammer when one exists, matching the hammer
                // press done in HandleWeaponInteraction.
                if (this.hammerClass.logicController)
                    this.StartCoroutine(this.hammerClass.logicController.HandleRelease());
            }
          else if (triggerHit == "C_Hammer")
                this.StartCoroutine(this.hammerClass.logicController.HandleRelease());
          else if (triggerHit == "C_Lid")
                this.controller_Lid.HandleRelease();
        }
        else
            this.attachmentObject.SendMessage("HandleRelease", SendMessageOptions.DontRequireReceiver);
        this.hitAttachment = false;
        this.hitCustomController = false;
        this.attachmentCheckDone = false;
    }
    /// <summary>
    /// Flips suppression. When turning it on, it loads a suppressor fire clip picked by charge
    /// mass. Example: a charge mass of 3.2 gives 6.4, which rounds to 6 and loads
    /// Audio/Supressor_6; masses of 5 and over clamp to 10. Turning it off keeps the loaded clip,
    /// because PlayFireSound only switches on the flag.
    /// </summary>
    public virtual  void ToggleWeaponSuppression() {
        this.weaponIsSuppressed = !this.weaponIsSuppressed;
        if (this.weaponIsSuppressed) {
            int suppressionIndex = default(int);
            suppressionIndex = ((int)(Mathf.Clamp(Mathf.Round(GlobalControl.ACTIVEWEAPON.characteristics.ammunition.chargeMass * 2), 0f, 10f)));
            MonoBehaviour.print("-= -= -= =- =- =- =- =- =-= - Supressor strength " + suppressionIndex);
            this.fireSounds.suppressed = ((AudioClip)(Resources.Load("Audio/Supressor_" + suppressionIndex, typeof(AudioClip))));
        }
        if (this.controllerPS)
            this.controllerPS.UpdateSuppressor(this.weaponIsSuppressed);
        Debug.Log("Weapon suppressed, " + this.weaponIsSuppressed);
    }
    /// <summary>
    /// MuzzleFlash and RequestMuzzleFlash do the same thing: emit a muzzle flash when a particle
    /// manager was found at setup.
    /// </summary>
    public virtual  void MuzzleFlash() {
        if (this.controllerPS)
            this.controllerPS.EmitMuzzle();
    }
    public virtual  void RequestMuzzleFlash() {
        if (this.controllerPS)
            this.controllerPS.EmitMuzzle();
    }
    public virtual  void RequestShellEjection() {
        this.HandleShellEjection();
    }
    /// <summary>
    /// Changes capacity only; current ammo stays as it is until a refill such as
    /// SetAmmoFromCurrentMag.
    /// </summary>
    public virtual  void SetMagCapacity(int newCapacity) {
        this.magazineCapacity = newCapacity;
    }
    public virtual  void SetAmmoFromCurrentMag() {
        this.SetAmmoFromCurrentMag(true);
    }
    /// <summary>
    /// Refills the magazine to the current capacity; the bool decides whether this counts as a
    /// reload.
    /// </summary>
    public virtual  void SetAmmoFromCurrentMag(bool updateReloadCounter) {
        if (updateReloadCounter)
            this.reloadsPerformed++;
        this.ammoCurrent = this.magazineCapacity;
    }
    /// <summary>
    /// Sets the round count and tells the shell manager when the magazine is empty (zero or below);
    /// an attached ammo belt is given the new count.
    /// </summary>
    public virtual  void SetAmmo(int x) {
        this.ammoCurrent = x;
        if (this.ammoCurrent <= 0 && this.shellManager)
            this.shellManager.OnMagEmpty();
        if (this.controller_AmmoBelt)
            this.controller_AmmoBelt.AdjustBeltAmmo(this.ammoCurrent);
    }
    /// <summary>
    /// Zero means go back to the native capacity; any other value becomes the new capacity. The
    /// magazine is refilled either way.
    /// </summary>
    public virtual  void AlterMagazineCapacity(int newCapacity) {
        if (newCapacity == 0)
            this.magazineCapacity = this.defaultMagazineCapacity;
        else
            this.magazineCapacity = newCapacity;
        this.ammoCurrent = this.magazineCapacity;
    }
    public virtual  int GetNativeMagazineCapacity() {
        return this.defaultMagazineCapacity;
    }
    public virtual  int GetAmmo() {
        // With unlimited ammo on, the full capacity is reported whatever ammoCurrent holds.
        return !this.useUnlimitedAmmo ? this.ammoCurrent : this.magazineCapacity;
    }
    /// <summary>
    /// Shots since the given tutorial step was first asked about. The first call with a higher step
    /// stores the current count as the baseline. Example: at 5 shots, step 2 sets the baseline to
    /// 5, and after three more shots step 2 returns 3. Asking with a lower or equal step never
    /// moves the baseline.
    /// </summary>
    public virtual  int GetShotsFiredThisStep(int step) {
        if (this.highestStep < step) {
            this.highestStep = step;
            this.shotsFiredLastStep = this.shotsFired;
        }
        return this.shotsFired - this.shotsFiredLastStep;
    }
    /// <summary>
    /// Same baseline scheme as GetShotsFiredThisStep, applied to reloads.
    /// </summary>
    public virtual  int GetReloadsPerformedThisStep(int step) {
        if (this.highestReloadStep < step) {
            this.highestReloadStep = step;
            this.reloadsPerformedLastStep = this.reloadsPerformed;
        }
        return this.reloadsPerformed - this.reloadsPerformedLastStep;
    }
    /// <summary>
    /// Counts the shot at once, waits hammerFireSoundDelay, then plays the plain or suppressed
    /// clip. The suppressed clip uses half the pitch variation.
    /// </summary>
    public virtual  System.Collections.IEnumerator PlayFireSound() {
        this.shotsFired++;
        yield return new WaitForSeconds(this.hammerFireSoundDelay);
        if (!this.weaponIsSuppressed)
            this.controller_simManager.PlaySoundWithPitchShift(this.fireSounds.fire, this.fireSounds.pitchVariation);
        else
            this.controller_simManager.PlaySoundWithPitchShift(this.fireSounds.suppressed, this.fireSounds.pitchVariation * 0.5f);
    }
    /// <summary>
    /// Matches the enum value to its clip; a value not listed leaves the clip null, and that null
    /// is still passed on to PlaySound.
    /// </summary>
    public virtual  void TriggerMagazineSound(MagazineSound soundToTrigger) {
        AudioClip source = null;
        if (soundToTrigger == MagazineSound.MagIn)
            source = this.soundMagIn;
        else if (soundToTrigger == MagazineSound.MagOut)
            source = this.soundMagOut;
        else if (soundToTrigger == MagazineSound.MagBump)
            source = this.soundMagBump;
        else if (soundToTrigger == MagazineSound.LidOpen)
            source = this.soundLidOpen;
        else if (soundToTrigger == MagazineSound.LidClose)
            source = this.soundLidClose;
        this.controller_simManager.PlaySound(source);
    }
    public virtual  void PlaySlideSound() {
        this.PlaySlideSound(this.slideClass.position);
    }
    /// <summary>
    /// Only Extended and Returned have sounds; any other slide position passes a null clip.
    /// </summary>
    public virtual  void PlaySlideSound(SlidePosition state) {
        AudioClip source = null;
        if (state == SlidePosition.Extended)
            source = this.slideClass.soundExtended;
        else if (state == SlidePosition.Returned)
            source = this.slideClass.soundReturned;
        this.controller_simManager.PlaySound(source);
    }
    public virtual  void PlaySlideLockSound() {
        this.controller_simManager.PlaySound(this.slideClass.soundLocked);
    }
    /// <summary>
    /// Picks a clip for a fire event. For normal fire the order is: the single clip in semi, the
    /// burst clip in burst, the loop pair in full auto, then the stabilised clip, then the default.
    /// In looping full auto the first shot plays the start clip and sets loopStarted, and later
    /// shots play the loop clip. EndFire selects no clip; it only clears loopStarted and schedules
    /// the barrel reset.
    /// </summary>
    public virtual  void PlayFireAnimation(FireAnimation animationToTrigger) {
        string animationName = null;
        if (animationToTrigger == FireAnimation.Fire) {
            if (this.hasFireSingleAnim && this.GetFireMode() == FireModes.Semi)
                animationName = this.animationFireSingle;
            else if (this.hasBurstFireAnim && this.GetFireMode() == FireModes.Burst)
                animationName = this.animationFireBurst;
            else if (this.hasLoopAnim && this.GetFireMode() == FireModes.Full) {
                if (this.loopStarted)
                    animationName = this.animationFireLoop;
                else {
                    this.loopStarted = true;
                    animationName = this.animationFireStart;
                }
            }
            else if (this.isStabilised && this.hasStableFire)
                animationName = this.animationFireStabilised;
            else
                animationName = this.animationFire;
        }
    else if (animationToTrigger == FireAnimation.DryFire)
            animationName = this.animationFireDry;
      else if (animationToTrigger == FireAnimation.EmptyFire)
            animationName = this.animationFireEmpty;
      else if (animationToTrigger == FireAnimation.EndFire) {
            if (this.hasMovingBarrel)
                this.StartCoroutine(this.ResetMovingBarrel());
            this.loopStarted = false;
        }
        // Rewind before Play restarts the clip from its first frame even while it is still
        // playing, so each rapid shot shows its full motion.
        if (!string.IsNullOrEmpty(animationName)) {
            SimWeaponManager.WEAPON.GetComponent<Animation>().Rewind(animationName);
            SimWeaponManager.WEAPON.GetComponent<Animation>().Play(animationName);
        }
    }
    /// <summary>
    /// Waits until no clip on the weapon is playing, then snaps the barrel to the reset marker so
    /// it does not stay where the fire animation left it.
    /// </summary>
    public virtual  System.Collections.IEnumerator ResetMovingBarrel() {
        while (SimWeaponManager.WEAPON.GetComponent<Animation>().isPlaying)
              yield return null;
        this.barrelTransform.localPosition = this.barrelResetTransform.localPosition;
    }
    /// <summary>
    /// Moves one round from the magazine toward the chamber. It does nothing while a feed is in
    /// progress or when the magazine is empty. isFeeding stays true after this; EjectFromFeed
    /// clears it. When a feed clip exists and animate is set, input is locked for 0.16 s while it
    /// plays.
    /// </summary>
    public virtual  System.Collections.IEnumerator RequestFeedFromMag(SlidePosition destination, bool animate) {
        if (!this.receiverProperties.isFeeding && this.ammoCurrent > 0) {
            if (!this.useUnlimitedAmmo)
                this.SetAmmo(this.ammoCurrent - 1);
            this.receiverProperties.isFeeding = true;
            if (!string.IsNullOrEmpty(this.animationFeedForward) && animate) {
                this.controller_simManager.LockInput(true);
                this.PlayFeedAnimation(destination);
                yield return new WaitForSeconds(0.16f);
                this.controller_simManager.LockInput(false);
            }
            this.shellManager.OnFeedComplete();
            if (this.ammoCurrent <= 0)
                this.shellManager.OnMagEmpty();
        }
    else
            Debug.Log("Could not feed");
    }
    /// <summary>
    /// In menu and simulator modes the receiver's own selector setting counts; in any other mode
    /// the global gun handler's fire mode is used.
    /// </summary>
    public virtual  FireModes GetFireMode() {
        FireModes tFM = default(FireModes);
        GameMode tempMode = GlobalControl.CURRENTGAMEMODE;
        if (tempMode == GameMode.Menu || tempMode == GameMode.Simulator)
            tFM = this.receiverProperties.fireMode;
      else
            tFM = GlobalControl.CURRENTGUNHANDLER.fireMode;
        return tFM;
    }
    /// <summary>
    /// Shows the charge clip at a pose instead of playing it: the first half of the clip is the
    /// slide going back and the second half is the return. Example with position 0.4: sliding left
    /// gives 0.2 of the clip, otherwise 1 − 0.2 = 0.8. The fraction is scaled by the clip length
    /// into seconds and sampled directly.
    /// </summary>
    public virtual  void PlaySlideAnimationAtPosition(float position, bool slidingLeft) {
        if (slidingLeft)
            position /= 2;
        else
            position = 1 - position / 2;
        position *= SimWeaponManager.WEAPON.GetComponent<Animation>()[this.animationSimCharge].length;
        SimWeaponManager.WEAPON.GetComponent<Animation>()[this.animationSimCharge].clip.SampleAnimation(SimWeaponManager.WEAPON, position);
    }
    /// <summary>
    /// Checks whether any clip is playing, not only the charge clip, before disabling the charge
    /// clip's state.
    /// </summary>
    public virtual  void StopAnimation() {
        if (SimWeaponManager.WEAPON.GetComponent<Animation>().isPlaying)
            SimWeaponManager.WEAPON.GetComponent<Animation>()[this.animationSimCharge].enabled = false;
    }
    /// <summary>
    /// Uses the same return-half mapping as PlaySlideAnimationAtPosition, then plays the rest of
    /// the clip at double speed so the slide springs home.
    /// </summary>
    public virtual  void AnimateLerpSlideReturn(float position) {
        position = 1 - position / 2;
        SimWeaponManager.WEAPON.GetComponent<Animation>()[this.animationSimCharge].speed = 2;
        SimWeaponManager.WEAPON.GetComponent<Animation>()[this.animationSimCharge].time = SimWeaponManager.WEAPON.GetComponent<Animation>()[this.animationSimCharge].length * position;
        SimWeaponManager.WEAPON.GetComponent<Animation>().Play(this.animationSimCharge);
    }
    /// <summary>
    /// Backward play starts from the clip's end when its time is 0, so reversing has frames to run
    /// through; both directions run at 1.5× speed.
    /// </summary>
    public virtual  void PlayMagDetachAnimation(bool playForward) {
        if (playForward)
            SimWeaponManager.WEAPON.GetComponent<Animation>()[this.animationMagDetach].speed = 1.5f;
        else {
            if (SimWeaponManager.WEAPON.GetComponent<Animation>()[this.animationMagDetach].time == 0)
                SimWeaponManager.WEAPON.GetComponent<Animation>()[this.animationMagDetach].time = SimWeaponManager.WEAPON.GetComponent<Animation>()[this.animationMagDetach].length;
            SimWeaponManager.WEAPON.GetComponent<Animation>()[this.animationMagDetach].speed = -1.5f;
        }
        SimWeaponManager.WEAPON.GetComponent<Animation>().Play(this.animationMagDetach);
    }
    public virtual  void PlayStripReload() {
        SimWeaponManager.WEAPON.GetComponent<Animation>().Rewind(this.animationStripLoad);
        SimWeaponManager.WEAPON.GetComponent<Animation>().Play(this.animationStripLoad);
    }
    public virtual  void PlayFeedAnimation(SlidePosition destination) {
        string animationName = null;
        if (destination == SlidePosition.Returned)
            animationName = this.animationFeedForward;
        else
            animationName = this.animationFeedBack;
        SimWeaponManager.WEAPON.GetComponent<Animation>().Rewind(animationName);
        SimWeaponManager.WEAPON.GetComponent<Animation>().Play(animationName);
    }
    /// <summary>
    /// Gives magazine access only once no clip on the weapon is playing, so the magazine cannot be
    /// handled while the lid is still moving.
    /// </summary>
    public virtual  System.Collections.IEnumerator PlayLidOpenAnimation() {
        SimWeaponManager.WEAPON.GetComponent<Animation>().Rewind(this.animationLidOpen);
        SimWeaponManager.WEAPON.GetComponent<Animation>().Play(this.animationLidOpen);
        while (SimWeaponManager.WEAPON.GetComponent<Animation>().isPlaying)
              yield return null;
        this.controller_magazine.SetMagazineAccess(true);
    }
    /// <summary>
    /// Removes magazine access after the close clip and any other playing clip have finished.
    /// </summary>
    public virtual  System.Collections.IEnumerator PlayLidCloseAnimation() {
        SimWeaponManager.WEAPON.GetComponent<Animation>().Rewind(this.animationLidClose);
        SimWeaponManager.WEAPON.GetComponent<Animation>().Play(this.animationLidClose);
        while (SimWeaponManager.WEAPON.GetComponent<Animation>().isPlaying)
              yield return null;
        this.controller_magazine.SetMagazineAccess(false);
    }
    public virtual  System.Collections.IEnumerator TutorialCharge(bool fullCharge) {
        if (this.standardSlide)
            this.standardSlide.SetActive(false);
        if (this.tutorialSlide)
            this.tutorialSlide.SetActive(true);
        if (this.slideClass.releaseEngaged && !string.IsNullOrEmpty(this.animationChargeLocked)) {
            SimWeaponManager.WEAPON.GetComponent<Animation>().Rewind(this.animationChargeLocked);
            SimWeaponManager.WEAPON.GetComponent<Animation>().Play(this.animationChargeLocked);
        }
      else if (!string.IsNullOrEmpty(this.animationCharge)) {
            SimWeaponManager.WEAPON.GetComponent<Animation>().Rewind(this.animationCharge);
            SimWeaponManager.WEAPON.GetComponent<Animation>().Play(this.animationCharge);
        }
        yield return this.StartCoroutine(this.controller_simManager.AnimationWait(SimWeaponManager.WEAPON));
        if (this.slideClass.logicController)
            this.slideClass.logicController.OnBoltExtend();
        if (fullCharge)
            this.slideClass.logicController.OnBoltReturn();
        if (this.standardSlide)
            this.standardSlide.SetActive(true);
        if (!fullCharge)
            this.standardSlide.transform.position = this.tutorialSlide.transform.position;
        if (this.tutorialSlide)
            this.tutorialSlide.SetActive(false);
    }
    /// <summary>
    /// Tutorial reload: the magazine logic removes the magazine and then runs its release handling,
    /// only when a magazine part exists.
    /// </summary>
    public virtual  void TutorialReload() {
        Debug.Log(" TUTORIAL RELOAD T TUTORIAL RELOAD T TUTORIAL RELOAD TTUTORIAL RELOAD TUTORIAL TUTORIAL RELOAD T TUTORIAL RELOAD T TUTORIAL RELOAD TTUTORIAL RELOAD TUTORIAL ");
        if (this.controller_magazine) {
            this.controller_magazine.OnMagRemove();
            this.StartCoroutine(this.controller_magazine.HandleRelease());
        }
    }
    /// <summary>
    /// Clearing isFeeding after the eject ends the feed started by RequestFeedFromMag.
    /// </summary>
    public virtual  void EjectFromFeed() {
        this.EjectRound();
        this.receiverProperties.isFeeding = false;
    }
    /// <summary>
    /// Decides what leaves the chamber: a fired case if the chamber state is Fired. A live round
    /// goes out if the chamber is Loaded, or if it is Empty while a feed is in progress. Any other
    /// case ejects nothing and leaves the chamber state unchanged; otherwise the chamber becomes
    /// Empty.
    /// </summary>
    public virtual  void EjectRound() {
        bool tempBool = true;
        ChamberState eState = ChamberState.Empty;
        ChamberState tempChamber = this.receiverProperties.chamberState;
        if (tempChamber == ChamberState.Fired)
            eState = ChamberState.Fired;
      else if ((tempChamber == ChamberState.Empty && this.receiverProperties.isFeeding == tempBool) || tempChamber == ChamberState.Loaded)
            eState = ChamberState.Loaded;
        if (eState != ChamberState.Empty) {
            this.shellManager.EjectShell(eState);
            this.receiverProperties.chamberState = ChamberState.Empty;
        }
    }
    /// <summary>
    /// Tells the shell manager about the reload, plays a random clip from the reload pool, and
    /// refills an attached belt to native capacity. Random.Range with ints excludes the upper
    /// bound, so the index stays inside the pool.
    /// </summary>
    public virtual  void PlayReloadAnimation() {
        if (this.shellManager)
            this.shellManager.OnMagReload();
        string animationArrayEntry = this.animationReloading[Random.Range(0, this.animationReloading.Length)];
        SimWeaponManager.WEAPON.GetComponent<Animation>().Rewind(animationArrayEntry);
        SimWeaponManager.WEAPON.GetComponent<Animation>().Play(animationArrayEntry);
        if (this.controller_AmmoBelt)
            this.controller_AmmoBelt.AdjustBeltAmmo(this.defaultMagazineCapacity, true);
    }
    /// <summary>
    /// Plays a chosen reload clip by index; an index past the end is logged and nothing plays.
    /// </summary>
    public virtual  void RequestReloadAnimation(int index) {
        if (index < this.animationReloading.Length) {
            string animationName = this.animationReloading[index];
            SimWeaponManager.WEAPON.GetComponent<Animation>().Rewind(animationName);
            SimWeaponManager.WEAPON.GetComponent<Animation>().Play(animationName);
        }
      else
            Debug.Log("Animation outside range");
    }
    /// <summary>
    /// Puts the magazine-tilt pose back to its first frame. It samples the state at time 0 with
    /// full weight, then turns weight and state off, so the pose is applied without the clip
    /// continuing to blend in.
    /// </summary>
    public virtual  void ResetEjectAnimation() {
        SimWeaponManager.WEAPON.GetComponent<Animation>()[this.animationMagTilt].normalizedTime = 0;
        SimWeaponManager.WEAPON.GetComponent<Animation>()[this.animationMagTilt].enabled = true;
        SimWeaponManager.WEAPON.GetComponent<Animation>()[this.animationMagTilt].weight = 1;
        SimWeaponManager.WEAPON.GetComponent<Animation>().Sample();
        SimWeaponManager.WEAPON.GetComponent<Animation>()[this.animationMagTilt].weight = 0;
        SimWeaponManager.WEAPON.GetComponent<Animation>()[this.animationMagTilt].enabled = false;
    }
    public virtual  void PlayMagEjectAnimation() {
        SimWeaponManager.WEAPON.GetComponent<Animation>().Rewind(this.animationMagEject);
        SimWeaponManager.WEAPON.GetComponent<Animation>().Play(this.animationMagEject);
    }
    /// <summary>
    /// Forward plays the tilt from the start at normal speed; backward starts at the clip's end
    /// with negative speed so the magazine tilts back.
    /// </summary>
    public virtual  void PlayMagTiltAnimation(bool playForward) {
        if (playForward) {
            SimWeaponManager.WEAPON.GetComponent<Animation>().Rewind(this.animationMagTilt);
            SimWeaponManager.WEAPON.GetComponent<Animation>()[this.animationMagTilt].speed = 1f;
        }
        else {
            SimWeaponManager.WEAPON.GetComponent<Animation>()[this.animationMagTilt].time = SimWeaponManager.WEAPON.GetComponent<Animation>()[this.animationMagTilt].length;
            SimWeaponManager.WEAPON.GetComponent<Animation>()[this.animationMagTilt].speed = -1f;
        }
        SimWeaponManager.WEAPON.GetComponent<Animation>().Play(this.animationMagTilt);
    }
    /// <summary>
    /// Turning unlimited ammo on refills the magazine; turning it off keeps whatever count is
    /// current.
    /// </summary>
    public virtual  void ToggleUnlimitedAmmo() {
        this.useUnlimitedAmmo = !this.useUnlimitedAmmo;
        if (this.useUnlimitedAmmo)
            this.ammoCurrent = this.magazineCapacity;
    }
    public virtual  void HandleShellEjection() {
        this.HandleShellEjection(this.receiverProperties.chamberState, false);
    }
    public virtual  void HandleShellEjection(ChamberState chamberState) {
        this.HandleShellEjection(chamberState, false);
    }
    /// <summary>
    /// Handles a spent or live round leaving the chamber; an Empty chamber does nothing. The shell
    /// is shown and ejection particles are emitted when those managers exist. With chamberImmediate
    /// and rounds left, the next round is chambered and taken from the magazine. Otherwise the
    /// chamber is left Empty.
    /// </summary>
    public virtual  void HandleShellEjection(ChamberState chamberState, bool chamberImmediate) {
        if (chamberState != ChamberState.Empty) {
            if (this.shellManager) {
                this.shellManager.EjectShell(chamberState);
                if (this.controllerPS)
                    this.controllerPS.EmitEjection();
            }
            if (chamberImmediate && this.ammoCurrent > 0) {
                this.receiverProperties.chamberState = ChamberState.Loaded;
                if (!this.useUnlimitedAmmo)
                    this.SetAmmo(this.ammoCurrent - 1);
            }
          else
                this.receiverProperties.chamberState = ChamberState.Empty;
        }
    }
    /// <summary>
    /// One automatic cycle: the chamber is treated as fired, the case is ejected, and the next
    /// round is chambered at once.
    /// </summary>
    public virtual  void HandleShellEjectionThenChamber() {
        this.HandleShellEjection(ChamberState.Fired, true);
    }
    public virtual  void HideShells() {
        if (this.shellManager)
            this.shellManager.HideAllShells();
    }
    /// <summary>
    /// Chambers a round only when the magazine has one; with an empty magazine the chamber state
    /// stays as it was.
    /// </summary>
    public virtual  void ChamberRound() {
        if (this.ammoCurrent > 0) {
            this.receiverProperties.chamberState = ChamberState.Loaded;
            this.shellManager.OnFeedComplete();
            if (!this.useUnlimitedAmmo)
                this.SetAmmo(this.ammoCurrent - 1);
        }
    }
    public virtual  void ToggleShellEjection() {
        this.weaponShellEjectionToggled = !this.weaponShellEjectionToggled;
    }
    public virtual  void CompleteFeed() {
        this.receiverProperties.roundFed = true;
    }
    public virtual  void SetAmmoBeltHelper(AmmoBeltHelper helper) {
        this.controller_AmmoBelt = helper;
    }
    /// <summary>
    /// Tracks overlapping stabilisers by count. Example: two on calls then one off call leave 1, so
    /// fire stays stabilised. Extra off calls stop at 0 instead of going negative, so a later on
    /// call enables it again.
    /// </summary>
    public virtual  void ToggleStabilised(bool stabilised) {
        if (stabilised)
            this.stabilisersActive++;
        else {
            this.stabilisersActive--;
            if (this.stabilisersActive < 0)
                this.stabilisersActive = ((int)0);
        }
        if (this.stabilisersActive > 0)
            this.isStabilised = true;
        else
            this.isStabilised = false;
    }
    public virtual  void SetAttachmentInteraction(bool enableAttachments) {
        this.attachmentsInteractive = enableAttachments;
    }
    /// <summary>
    /// Classifies what the press hit. AttachmentCollider marks an attachment hit; a tag that is
    /// neither that nor WeaponCollider stops here. Only an object whose name holds Attachment
    /// becomes the target for forwarded messages. An attachment-tagged collider without that name
    /// still goes to normal weapon handling.
    /// </summary>
    public virtual  void CheckForAttachment() {
        GameObject hitObject = this.controller_simManager.GetTriggerObjectHit();
        string tag = hitObject.tag;
        if (tag == "AttachmentCollider")
            this.hitAttachment = true;
      else if (!(tag == "WeaponCollider"))
            return;
        if (hitObject.name.Contains("Attachment")) {
            this.attachmentObject = hitObject;
            this.hitCustomController = true;
        }
    }
    /// <summary>
    /// While set, HandleDown ignores any trigger whose name differs from this one.
    /// </summary>
    public virtual  void RestrictInput(string triggerName) {
        this.isInputRestricted = true;
        this.inputRestrictedTo = triggerName;
    }
    /// <summary>
    /// Only the flag is cleared; the stored name is ignored until RestrictInput is called again.
    /// </summary>
    public virtual  void ReleaseInputRestrict() {
        this.isInputRestricted = false;
    }
    /// <summary>
    /// Routes a press by the hit trigger's name to its part logic. Trigger presses wait for the
    /// firing coroutine to end, while the iron sights and cylinder latch run as separate
    /// coroutines. Names with no match do nothing.
    /// </summary>
    public virtual  System.Collections.IEnumerator HandleWeaponInteraction(string objectHit) {
        string tempString = objectHit;
        if (tempString == "C_FMSwitch")
            this.fireSelectProps.logicController.ToggleFireMode();
        else if (tempString == "C_Trigger")
            yield return this.StartCoroutine(this.receiverProperties.logicController.HandleFiring(true));
        else if (tempString == "C_Magazine")
            this.controller_magazine.HandleDown();
        else if (tempString == "C_Hammer")
            this.hammerClass.logicController.HandleDown();
        else if (tempString == "C_Safety")
            this.safetyProperties.logicController.HandleDown();
        else if (tempString == "C_VerticalIronSights")
            this.StartCoroutine(this.controller_VerticalIronSights.HandleDown());
        else if (tempString == "C_Slide" || tempString == "C_SlideRelease") {
            // Grabbing the slide also presses the hammer when one exists; the slide release
            // control does not.
            if (tempString == "C_Slide" && this.hammerClass.logicController)
                this.hammerClass.logicController.HandleDown();
            this.slideClass.logicController.HandleDown(objectHit);
        }
        else if (tempString == "C_CylinderLatch")
            this.StartCoroutine(this.cylinderLogic.HandleLatch());
        else if (tempString == "C_Cylinder")
            this.cylinderLogic.HandleCylinder();
        else if (tempString == "C_SlidingTrigger") {
            // With sliding triggers off globally, this collider fires just like C_Trigger.
            if (GlobalControl.USESLIDINGTRIGGERS)
                this.controller_SlidingTrigger.HandleDown();
            else
                yield return this.StartCoroutine(this.receiverProperties.logicController.HandleFiring(true));
        }
        else if (tempString == "C_Lid")
            this.controller_Lid.HandleDown();
    }
    public virtual  void Main() {
    }
}
