/*
 * Runs an under-barrel grenade launcher attachment in two modes. One is a simulator/menu/upgrades
 * mode driven by SimManager input; the other is a range mode where a RangeGunHandler calls in.
 * InitAttachment must run first, because it finds the launcher model and builds every grenade
 * object that the later methods use. Swipes on the barrel instance open or close the slide through
 * coroutines that play animations, eject whatever was chambered, and reload the chamber. A trigger
 * instance forwards to its barrel's HandleTrigger, which fires by cloning an inactive projectile
 * template and pushing it out.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class Attachment_GrenadeLauncher : MonoBehaviour
{
	/// <summary>
	/// Set in Awake for Simulator, Menu and Upgrades modes; it picks the input, audio and
	/// launch-point path in every later method.
	/// </summary>
	private bool useSimControls;

	/// <summary>
	/// Barrel handles swipes and owns the grenade objects; Trigger forwards presses to
	/// controllerBarrel, so a Trigger instance needs that field assigned.
	/// </summary>
	public WeaponComponent launcherComponent = WeaponComponent.Barrel;

	public AudioClip soundOpen;

	public AudioClip soundClosed;

	public AudioClip soundFire;

	private GameObject grenadeLauncher;

	private Attachment_BaseLogic attachmentController;

	private SimManager simController;

	private SimWeaponManager weaponController;

	public Attachment_GrenadeLauncher controllerBarrel;

	/// <summary>
	/// Loaded after InitAttachment and after each slide open, Fired after Fire; an Empty chamber
	/// shows no drop grenade when the slide opens.
	/// </summary>
	private ChamberState chamberState;

	private bool barrelOpen;

	private ParticleSystem barrelParticles;

	private string loadAnimation = "GrenadeLoad";

	private string returnAnimation = "GrenadeReturn";

	private Rigidbody grenadeSlugProjectile;

	private Transform projectileLaunchPoint;

	/// <summary>
	/// Applied in the drop grenade's local space, 0.3 seconds into the slide-open animation.
	/// </summary>
	private Vector3 emptyEjectVelocity = new Vector3(250f, 50f, 50f);

	private Vector3 emptyEjectTorque = new Vector3(100f, 150f, 75f);

	/// <summary>
	/// Used only in the sim-mode launch path, scaled by the projectile's forward direction.
	/// </summary>
	private int ejectForce = 3000;

	private AudioSource myAudioSource;

	private GameObject grenadeAnimation;

	private Vector3 dropResetPos;

	/// <summary>
	/// The Z_Grenade slot transform; ResetDropGrenade moves the drop grenade back to its position.
	/// </summary>
	private Transform dropReset;

	private Rigidbody grenadeDrop;

	private GameObject grenadeDropSlug;

	public virtual void Awake()
	{
		if (GlobalControl.CURRENTGAMEMODE == GameMode.Simulator || GlobalControl.CURRENTGAMEMODE == GameMode.Menu || GlobalControl.CURRENTGAMEMODE == GameMode.Upgrades)
		{
			useSimControls = true;
		}
		// In range mode InitAttachment reads Attachment_BaseLogic from this same object, so
		// without it the component is switched off.
		if (gameObject.GetComponent(typeof(Attachment_BaseLogic)) == null && !useSimControls)
		{
			enabled = false;
		}
	}

	public virtual void InitAttachment()
	{
		if (useSimControls)
		{
			// In sim mode the logic sits on the parent, and the launcher model is the parent's
			// child named by attachmentToLoad.
			attachmentController = (Attachment_BaseLogic)gameObject.transform.parent.gameObject.GetComponent(typeof(Attachment_BaseLogic));
			simController = (SimManager)GameObject.FindWithTag("LocalControl").GetComponent(typeof(SimManager));
			grenadeLauncher = gameObject.transform.parent.transform.Find(attachmentController.attachmentToLoad).gameObject;
			gameObject.name = "C_Attachment";
		}
		else
		{
			attachmentController = (Attachment_BaseLogic)gameObject.GetComponent(typeof(Attachment_BaseLogic));
			grenadeLauncher = gameObject.transform.Find(attachmentController.attachmentToLoad).gameObject;
			// Range mode plays sounds through its own AudioSource; sim mode routes them through
			// simController instead.
			myAudioSource = (AudioSource)gameObject.AddComponent(typeof(AudioSource));
			GameObject gunObject = GameObject.FindWithTag("Gun");
			if ((bool)gunObject)
			{
				((RangeGunHandler)gunObject.GetComponent(typeof(RangeGunHandler))).AddLauncher(this);
			}
			else
			{
				Debug.LogError("Did not find a range handler!");
			}
		}
		// Sim-mode Trigger instances stop here, because all grenade objects belong to the barrel
		// instance they forward to.
		if (launcherComponent != WeaponComponent.Barrel && useSimControls)
		{
			return;
		}
		Transform transform = grenadeLauncher.transform.Find("Z_Slide/Z_Grenade");
		string grenadeName = "Ammo_40MMGrenade";
		// The loading-animation grenade sits under the slide and stays hidden until the slide
		// opens.
		grenadeAnimation = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Ammunition/" + grenadeName));
		grenadeAnimation.transform.parent = transform;
		grenadeAnimation.transform.localPosition = Vector3.zero;
		grenadeAnimation.SetActive(false);
		// The drop grenade is a copy turned 180 degrees about Y; its first child is the slug,
		// which is shown for a live round and hidden for a spent casing.
		GameObject dropObject = (GameObject)UnityEngine.Object.Instantiate(grenadeAnimation);
		dropObject.transform.parent = grenadeLauncher.transform;
		dropObject.transform.position = transform.position;
		dropObject.transform.localScale = grenadeAnimation.transform.localScale;
		dropObject.transform.localRotation = Quaternion.Euler(new Vector3(0f, 180f, 0f));
		dropResetPos = dropObject.transform.position;
		dropReset = transform;
		grenadeDrop = (Rigidbody)dropObject.AddComponent(typeof(Rigidbody));
		grenadeDropSlug = dropObject.transform.GetChild(0).gameObject;
		// The same variable is reused for the ejection point, which later places the barrel smoke.
		transform = grenadeLauncher.transform.Find("Z_EjectionPoint");
		if (useSimControls)
		{
			projectileLaunchPoint = transform;
		}
		else
		{
			// In range mode shots start from the Player object instead of the barrel.
			projectileLaunchPoint = GameObject.Find("Player").transform;
		}
		// This is the per-shot template: a slug clone on layer 10 with GrenadeLogic, continuous
		// collision and a box collider, kept inactive and cloned in LaunchProjectile.
		GameObject projectileObject = (GameObject)UnityEngine.Object.Instantiate(grenadeDropSlug);
		grenadeSlugProjectile = (Rigidbody)projectileObject.AddComponent(typeof(Rigidbody));
		grenadeSlugProjectile.collisionDetectionMode = CollisionDetectionMode.ContinuousDynamic;
		grenadeSlugProjectile.gameObject.layer = 10;
		grenadeSlugProjectile.transform.parent = projectileLaunchPoint;
		grenadeSlugProjectile.transform.position = projectileLaunchPoint.position;
		grenadeSlugProjectile.transform.localScale = grenadeAnimation.transform.localScale;
		projectileObject.AddComponent(typeof(GrenadeLogic));
		BoxCollider boxCollider = (BoxCollider)projectileObject.AddComponent(typeof(BoxCollider));
		boxCollider.center = Vector3.zero;
		boxCollider.size = new Vector3(0.75f, 0.75f, 1.2f);
		projectileObject.SetActive(false);
		string smokePath = "Particles/PS_Muzzle_Suppressed";
		GameObject smokeObject = (GameObject)UnityEngine.Object.Instantiate(Resources.Load(smokePath), transform.position, Quaternion.identity);
		smokeObject.name = "M203_BarrelSmoke";
		if (useSimControls)
		{
			smokeObject.transform.parent = projectileLaunchPoint;
		}
		else
		{
			smokeObject.transform.parent = transform;
		}
		// Pitches the smoke 90 degrees about X.
		int smokePitch = 90;
		Vector3 eulerAngles = smokeObject.transform.eulerAngles;
		eulerAngles.x = smokePitch;
		smokeObject.transform.eulerAngles = eulerAngles;
		barrelParticles = (ParticleSystem)smokeObject.GetComponent(typeof(ParticleSystem));
		// Starts loaded, with the drop grenade parked at the slot and gravity off before it is
		// shown.
		chamberState = ChamberState.Loaded;
		ResetDropGrenade();
		dropObject.SetActive(true);
	}

	public virtual void HandleDown()
	{
		switch (launcherComponent)
		{
		case WeaponComponent.Barrel:
			ListenForSwipe();
			break;
		case WeaponComponent.Trigger:
			controllerBarrel.HandleTrigger();
			break;
		}
	}

	public virtual void ListenForSwipe()
	{
		// When closed, a right swipe opens the slide; when open, a left swipe closes it, using a
		// 0.25 threshold.
		Direction direction = Direction.Right;
		if (barrelOpen)
		{
			direction = Direction.Left;
		}
		if (simController.TestForSwipe(0.25f, direction))
		{
			// Locks input until release so one held swipe cannot start the opposite coroutine as
			// well.
			simController.LockInputUntilRelease();
			if (barrelOpen)
			{
				StartCoroutine(OnSlideReturn());
			}
			else
			{
				StartCoroutine(OnSlideExtend());
			}
		}
	}

	/// <summary>
	/// Closes the slide with input locked in sim mode; after the animation it re-parks the drop
	/// grenade visible with its slug shown and hides the loading grenade.
	/// </summary>
	public virtual IEnumerator OnSlideReturn()
	{
		if (useSimControls)
		{
			simController.LockInput(true);
		}
		barrelOpen = false;
		PlaySound(soundClosed);
		grenadeLauncher.GetComponent<Animation>().Play(returnAnimation);
		if (useSimControls)
		{
			yield return StartCoroutine(simController.AnimationWait(grenadeLauncher));
		}
		else
		{
			while (grenadeLauncher.GetComponent<Animation>().isPlaying)
			{
				yield return null;
			}
		}
		ResetDropGrenade();
		grenadeAnimation.SetActive(false);
		grenadeDrop.gameObject.SetActive(true);
		grenadeDropSlug.gameObject.SetActive(true);
		if (useSimControls)
		{
			simController.LockInput(false);
		}
	}

	/// <summary>
	/// Opens the slide and ejects the chambered round or casing; ResetDropGrenade runs first so the
	/// throw always starts from the slot at rest.
	/// </summary>
	public virtual IEnumerator OnSlideExtend()
	{
		if (useSimControls)
		{
			simController.LockInput(true);
		}
		barrelOpen = true;
		PlaySound(soundOpen);
		grenadeAnimation.SetActive(true);
		grenadeLauncher.GetComponent<Animation>().Play(loadAnimation);
		ResetDropGrenade();
		bool dropGrenade = false;
		if (chamberState != ChamberState.Empty)
		{
			dropGrenade = true;
			grenadeDrop.gameObject.SetActive(true);
			// Fired shows only the casing, with the slug hidden; Loaded shows a full round.
			if (chamberState == ChamberState.Fired)
			{
				grenadeDropSlug.SetActive(false);
			}
			else
			{
				grenadeDropSlug.SetActive(true);
			}
		}
		if (dropGrenade)
		{
			yield return new WaitForSeconds(0.3f);
			grenadeDrop.useGravity = true;
			grenadeDrop.AddRelativeForce(emptyEjectVelocity);
			grenadeDrop.AddRelativeTorque(emptyEjectTorque);
		}
		if (useSimControls)
		{
			yield return StartCoroutine(simController.AnimationWait(grenadeLauncher));
		}
		else
		{
			while (grenadeLauncher.GetComponent<Animation>().isPlaying)
			{
				yield return null;
			}
		}
		// The chamber becomes Loaded after every open, whatever it held before, so each open-close
		// cycle reloads.
		chamberState = ChamberState.Loaded;
		if (useSimControls)
		{
			simController.LockInput(false);
		}
	}

	/// <summary>
	/// Turns gravity off and zeroes both velocities so the drop grenade hangs still at the slot,
	/// matching the loading grenade's rotation.
	/// </summary>
	public virtual void ResetDropGrenade()
	{
		grenadeDrop.useGravity = false;
		grenadeDrop.velocity = Vector3.zero;
		grenadeDrop.angularVelocity = Vector3.zero;
		Transform transform = grenadeDrop.gameObject.transform;
		transform.position = dropReset.position;
		transform.rotation = grenadeAnimation.transform.rotation;
	}

	public virtual void HandleTrigger()
	{
		// After one shot the state is Fired, so further pulls do nothing until the slide is
		// cycled.
		if (chamberState == ChamberState.Loaded && !barrelOpen)
		{
			Fire(false);
		}
	}

	public virtual void Fire(bool isSighted)
	{
		// Only Simulator mode locks input here, not Menu or Upgrades.
		if (GlobalControl.CURRENTGAMEMODE == GameMode.Simulator)
		{
			simController.LockInputUntilRelease();
		}
		PlaySound(soundFire);
		chamberState = ChamberState.Fired;
		// Hiding the slug makes the next slide open eject an empty casing.
		grenadeDropSlug.SetActive(false);
		barrelParticles.Play(true);
		LaunchProjectile(isSighted);
	}

	public virtual ChamberState GetChamberState()
	{
		return chamberState;
	}

	public virtual void LaunchProjectile(bool isSighted)
	{
		Vector3 launchForce = default(Vector3);
		Rigidbody rigidbody = null;
		Transform transform = null;
		// In sim mode this object's collider is switched off, and the clone spawns at the launch
		// point with a force of forward times 3000; a forward of (0,0,1) gives (0,0,3000).
		if (useSimControls)
		{
			((BoxCollider)gameObject.GetComponent(typeof(BoxCollider))).enabled = false;
			rigidbody = UnityEngine.Object.Instantiate(grenadeSlugProjectile, projectileLaunchPoint.position, grenadeAnimation.transform.rotation).GetComponent<Rigidbody>();
			transform = rigidbody.transform;
			transform.localScale = Vector3.one;
			launchForce = transform.forward * ejectForce;
		}
		else
		{
			// In range mode the clone spawns at the main camera's pose, and launchForce stays zero
			// here.
			rigidbody = UnityEngine.Object.Instantiate(grenadeSlugProjectile, Camera.main.transform.position, Camera.main.transform.rotation).GetComponent<Rigidbody>();
			transform = rigidbody.transform;
		}
		rigidbody.gameObject.SetActive(true);
		rigidbody.AddForce(launchForce);
		if (useSimControls)
		{
			// This object's collider is turned back on two frames after the projectile spawns.
			StartCoroutine(DelayGrenadeColliderActivation());
		}
	}

	public virtual IEnumerator DelayGrenadeColliderActivation()
	{
		yield return null;
		yield return null;
		((BoxCollider)gameObject.GetComponent(typeof(BoxCollider))).enabled = true;
	}

	/// <summary>
	/// A range reload runs a full open, then a full close, each waiting for its animation.
	/// </summary>
	public virtual IEnumerator HandleRangeReload()
	{
		yield return StartCoroutine(OnSlideExtend());
		yield return StartCoroutine(OnSlideReturn());
	}

	public virtual void PlaySound(AudioClip soundToPlay)
	{
		// A global SFX switch mutes everything, and a null clip is ignored.
		if (GlobalControl.AUDIO_DISABLE_SFX)
		{
			return;
		}
		if ((bool)soundToPlay)
		{
			if (useSimControls)
			{
				simController.PlaySound(soundToPlay);
				return;
			}
			myAudioSource.clip = soundToPlay;
			myAudioSource.Play();
		}
	}
}
