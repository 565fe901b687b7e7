using UnityEngine;
using System.Collections;

[System.Serializable]
public class SimShellManager : MonoBehaviour
{

// These should not be publicly accessible
	public EjectionProperty _ejection;

	public int shellsToCreate = 0;
	private bool simMode = false;	// Whether the shell manager instance has been enabled by the simulator or by the Range menu.
	private int currentIndex;
	private Rigidbody[] ammoCase;
	private GameObject[] ammoSlug;
	private GameObject feedShell;
	private GameObject secondaryFeedShell;	// Used by weapons with dual ejection ports that both lie on the magazine, such as the ACR.
	private GameObject feedSlug;
	private GameObject slideShell;
	private GameObject slideSlug;
	public Vector3 emptyShellVelocity;
	private Transform resetTransform;
	private bool roundFed = false;
	private bool isShotgun = false;		// This is used when determining the slug position in AmmoFeed. Shotguns use a single shell model that we know will have a child.
	public bool isCylinder = false;
	private GameObject[] displayRounds;	// Used by shotguns to display rounds.

	private AudioSource[] shellAudioSources;	// Used to play rolling sounds on a per-frame basis
	private int audioCurrentSource;
	private AudioClip soundDrop;
	
	public float slowMotionModifier = 0.7f;
	
	public virtual void Awake ()
	{
		// Only run generation if in simulator or menu mode. Range handles its own shell ejection.
		if (GlobalControl.CURRENTGAMEMODE == GameMode.Simulator || GlobalControl.CURRENTGAMEMODE == GameMode.Menu)
			simMode = true;
	}

	public virtual void  Start ()
	{
		GlobalControl myGlobal = GlobalControl.SELFREFERENCE;
		_ejection = GlobalControl.ACTIVEWEAPON.ejectionProperty;

		// Any shell name containing "RED" is treated as a shotgun shell.
		string shellToUse = GlobalControl.GetShellToUse (GlobalControl.ACTIVEWEAPON.characteristics.ammunition.ammoType);

		// If it's a shotgun, set everything up accordingly.
		if (shellToUse.Contains ("RED")) 
			isShotgun = true;

		// If gun has a cylinder instead of a magazine.
		if (GameObject.Find ("Z_Cylinder"))
			isCylinder = true;
		
		// In simulator mode, a pool somewhat larger than the capacity is created.
		// Otherwise, useful only as a pickup, we define an arbitrary amount of shells to create.
		if (isCylinder) {
			// A cylinder pool matches capacity exactly, and displayRounds is sized to it, so the
			// cylinder must not hold more "Bullet" children than that.
			shellsToCreate = (int) GlobalControl.ACTIVEWEAPON.characteristics.capacity;
			displayRounds = new GameObject[shellsToCreate];
		}
		else if (simMode) 
			shellsToCreate = (int) Mathf.Clamp (GlobalControl.ACTIVEWEAPON.characteristics.capacity * 1.5f, 0, 25);
		else shellsToCreate = 8;
		

		bool ejectionLoaded = false;
		GameObject resultObject = GameObject.Find("Z_AmmoEjection");
		Transform t = null;
		
		if (resultObject) {
			ejectionLoaded = true;
			resetTransform = resultObject.transform;
			GenerateRigidbodies (shellToUse);
		}

		if (isCylinder) {
			Transform cTransform = GameObject.Find ("Z_Cylinder").transform;
			int index = 0;

			foreach (Transform c in cTransform) {
				if (c.name.Contains ("Bullet")) {
					GameObject obj = Instantiate (Resources.Load ("Ammunition/" + shellToUse)) as GameObject;
					Transform objTransform = obj.transform;
					objTransform.parent = c;
					objTransform.localPosition = Vector3.zero;
					displayRounds[index] = obj;
					index++;
				}
			}
		}
		
		// Handle the case statement for the feed. Note that we create a single round if no ejection object is found.
		resultObject = GameObject.Find("Z_AmmoFeed");

		if (resultObject) {
			t = resultObject.transform;
			feedShell = Instantiate (Resources.Load ("Ammunition/" + shellToUse), t.position, t.rotation) as GameObject;
			feedShell.name += "_Feed";
			feedShell.transform.parent = t;
			feedSlug = feedShell.transform.GetChild (0).gameObject;

			// The secondary feed point is looked up only among the siblings of Z_AmmoFeed.
			Transform secondaryTransform = t.parent.Find ("Z_AmmoFeed001");

			if (secondaryTransform) {
				secondaryFeedShell = Instantiate (Resources.Load ("Ammunition/" + shellToUse), secondaryTransform.position, secondaryTransform.rotation) as GameObject;
				secondaryFeedShell.name = feedShell.name + "_Feed_Secondary";
				secondaryFeedShell.transform.parent = secondaryTransform;

				// Hide the slug of the primary feed shell only if there is a secondary ammo feed shell.
				if (isShotgun) {
					GameObject tShell = feedShell.transform.GetChild (0).gameObject;
					tShell.SetActive (false);
				}
			}

			if (isShotgun)
				feedSlug.SetActive (false);

			// Manual adjustment is often needed when complete model overhauls are required.
			if (GlobalControl.ACTIVEWEAPON.shortNameOfItem == "UMP45") {
				if (feedShell) feedShell.transform.localEulerAngles = new Vector3 (0, 0, -90);
				if (secondaryFeedShell) secondaryFeedShell.transform.localEulerAngles = new Vector3 (0, 0, -90);
			} else if (GlobalControl.ACTIVEWEAPON.shortNameOfItem == "SCARH") {
				if (feedShell) feedShell.transform.localEulerAngles = new Vector3 (0, -90, 0);
				if (secondaryFeedShell) secondaryFeedShell.transform.localEulerAngles = new Vector3 (0, -90, 0);
			}
		}

		resultObject = GameObject.Find("Z_LoadingShell");

		// Generate displayRounds deactivated shells initially, and display with toggle.
		if (resultObject) {
			// This replaces any cylinder array. Slot 1 stays null without Z_LoadingShell2, which
			// ToggleShotgunLoading tolerates.
			displayRounds = new GameObject[2];
			GameObject displayObject = null;
			t = resultObject.transform;
			displayObject = Instantiate (Resources.Load ("Ammunition/" + shellToUse), t.position, t.rotation) as GameObject;
			displayObject.transform.parent = t;
			// Loading shells are shown without their slug child.
			Destroy (displayObject.transform.GetChild (0).gameObject);
			displayRounds[0] = displayObject;

			// Can instantiate multiple shells for shotguns.
			resultObject = GameObject.Find("Z_LoadingShell2");
			if (resultObject) { 
				t = resultObject.transform;
				displayObject = Instantiate (Resources.Load ("Ammunition/" + shellToUse), t.position, t.rotation) as GameObject;
				displayObject.transform.parent = t;
				Destroy (displayObject.transform.GetChild (0).gameObject);
				displayRounds[1] = displayObject;
			}

			ToggleShotgunLoading (false);
		}

		resultObject = GameObject.Find ("Z_AmmoSlide");
		if (!resultObject) 
			resultObject = GameObject.Find ("Z_AmmoSlide_Range");

		// Create a shell to replace an ejection upon slide locking.
		if (resultObject) {
			t = resultObject.transform;
			slideShell = (GameObject) Instantiate (Resources.Load ("Ammunition/" + shellToUse), t.position, t.rotation);
			slideShell.name = slideShell.name + "_Slide";
			slideShell.transform.parent = t;
			slideShell.transform.localPosition = Vector3.zero;
			slideSlug = slideShell.transform.GetChild (0).gameObject;
			slideShell.SetActive (false);
			
			if (isShotgun)
				slideSlug.SetActive (false);
			
			// If we didn't generate a rigidbody with an empty object, proceed to generate an empty using slideShell.
			if (!ejectionLoaded) {
				Debug.Log ("__________________________________________Creating new ejection Object");
				ejectionLoaded = true;
				resultObject = new GameObject ("Z_AmmoEjection");
				resetTransform = resultObject.transform;
				resetTransform.position = t.position;
				resetTransform.rotation = t.rotation;
				resetTransform.parent = gameObject.transform;
				GenerateRigidbodies (shellToUse);
				// Shells stay parented to the new Z_AmmoEjection, but from here on ReinitAmmo
				// launches them from the slide anchor.
				resetTransform = t;
			}

			// Manual adjustment is often needed when complete model overhauls are required.
			if (GlobalControl.ACTIVEWEAPON.shortNameOfItem == "UMP45") {
				if (slideShell)
					slideShell.transform.localPosition = new Vector3 (0, 0, -.166f);
			} else if (GlobalControl.ACTIVEWEAPON.shortNameOfItem == "SCARH") {
				if (slideShell)
					slideShell.transform.localEulerAngles = new Vector3 (0, -90, 0);
			}
		}
		
		

		// Generate dummy rounds in the stripper clips in the hands.
		if (GameObject.Find ("Z_AmmoMag")) {
			UnityScript.Lang.Array dummyShells = new UnityScript.Lang.Array();
			Transform cTransform = GameObject.Find ("Z_Magazine").transform;
			// One template is cloned at each stripper point and then destroyed.
			GameObject cObject = (GameObject) Instantiate (Resources.Load ("Ammunition/" + shellToUse));

			foreach (Transform t2 in cTransform) {
				if (t2.name.Contains ("Z_AmmoMag")) {
					GameObject tResult = (GameObject) Instantiate (cObject, t2.position, t2.rotation);
					tResult.transform.parent = t2;
					dummyShells.Add (tResult);
					tResult.name = tResult + "_Stripper";
				}
			}
			
			Destroy (cObject);
			
			if (dummyShells.length > 0) {
				// Stripper rounds replace displayRounds only if at least one was created.
				displayRounds = (GameObject[]) dummyShells.ToBuiltin (typeof(GameObject));
			}
		}

		// Standard sound for shells
		soundDrop = Resources.Load("Audio/Shell_Bounce_01") as AudioClip;

		// Ejection velocity.
		emptyShellVelocity = new Vector3(_ejection.shellVelocity.x + Random.Range(-_ejection.emptyShellDeviation, _ejection.emptyShellDeviation), _ejection.shellVelocity.y + Random.Range(-_ejection.emptyShellDeviation, _ejection.emptyShellDeviation), 
			_ejection.shellVelocity.z + Random.Range(-_ejection.emptyShellDeviation, _ejection.emptyShellDeviation));
		
		// Create child and instantiate AudioSources for a subset of the shells.
		resultObject = new GameObject ("ShellSoundSource");
		resultObject.transform.parent = gameObject.transform;
		// Half as many sources as shells, at least one: 25 shells give 12 sources, 1 shell gives
		// 1.
		shellAudioSources = new AudioSource[Mathf.Max (1, (int) (shellsToCreate * .5))];
		for (int i = 0; i < shellAudioSources.Length; i++) {
			shellAudioSources[i] = (AudioSource) resultObject.AddComponent (typeof(AudioSource));
			shellAudioSources[i].volume = GlobalControl.VOLUMESOUND;
		}
	}

	public virtual void  GenerateRigidbodies (string ammoToLoad)
	{
		// In simulator mode the spawn point follows this object. Otherwise it must find
		// Unsighted_Pivot.
		if (simMode)
			resetTransform.parent = gameObject.transform;
		else resetTransform.parent = GameObject.Find ("Unsighted_Pivot").transform;
		
		GameObject loaded = (GameObject)Instantiate (Resources.Load ("Ammunition/" + ammoToLoad), resetTransform.position, resetTransform.rotation);

		// The extra BoxCollider and layer 16 apply only in simulator mode at render quality 3. All
		// other cases use layer 10.
		if (simMode && GlobalControl.RENDERQUALITY == 3) {
			loaded.AddComponent (typeof(BoxCollider));
			loaded.layer = 16;
		} else loaded.layer = 10;

		loaded.name += "_Ejection";
		loaded.AddComponent (typeof(Rigidbody));
		// Set on the template so every pooled copy inherits it.
		loaded.GetComponent<Rigidbody>().interpolation = RigidbodyInterpolation.Extrapolate;
		ammoCase = new Rigidbody[shellsToCreate];
		ammoSlug = new GameObject[shellsToCreate];
		
		// Generate a full set of shell-cases.
		currentIndex = 0;
		while (currentIndex < shellsToCreate) {
			Rigidbody r = Instantiate(loaded, resetTransform.position, resetTransform.rotation).GetComponent<Rigidbody>();
	   		r.name = ammoToLoad;
			ammoCase[currentIndex] = r;
			r.transform.parent = resetTransform;

			// Find children
			foreach (Transform t in r.transform) {
				// Every child is assigned in turn, so with several children the last one is taken
				// as the slug, and with none the slot stays null.
				ammoSlug[currentIndex] = t.gameObject;				// The child is the slug in the casing model.
			}

			r.gameObject.SetActive (false);
			currentIndex++;
		}
		
		// The template is destroyed once copied. Index -1 makes the first EjectShell advance to
		// slot 0.
		Destroy (loaded);
		currentIndex = -1;
	}

	public virtual void  EjectShell (ChamberState shellState)
	{
		// Ring buffer over the pool: with 12 shells, the eject after slot 11 reuses slot 0,
		// pulling the oldest case back even if it is still in flight. Requires GenerateRigidbodies
		// to have run with shellsToCreate above 0.
		if (currentIndex + 1 >= shellsToCreate)
			currentIndex = 0;
		else currentIndex++;
		
		ReinitAmmo();
		Vector3 scaledVelocity;
		
		// Eject shell but also hide the slug if this is a shell that will be fired.
		if (shellState == ChamberState.Fired) {
			// emptyShellVelocity gets its random deviation once in Start, so every fired case
			// shares that base and only velocityDeviation varies per shot.
			scaledVelocity = emptyShellVelocity;
			// Fired cases hide the slug, except shotgun shells, which keep their child visible.
			// For an unfired round, ReinitAmmo has already shown the slug, and only shotguns hide
			// it.
			ammoSlug[currentIndex].SetActive (isShotgun);
		} else {
			scaledVelocity = _ejection.shellVelocity;
			
			if (isShotgun)
				ammoSlug[currentIndex].SetActive (false);
		}

		if (slideShell)
			slideShell.SetActive (false);

		ammoCase[currentIndex].AddRelativeForce(new Vector3(Random.Range(scaledVelocity.x - _ejection.velocityDeviation, scaledVelocity.x + _ejection.velocityDeviation), Random.Range(scaledVelocity.y - _ejection.velocityDeviation, scaledVelocity.y + _ejection.velocityDeviation), 
		                                                    Random.Range(scaledVelocity.z - _ejection.velocityDeviation, scaledVelocity.z + _ejection.velocityDeviation)));
		// Each spin component lies between 0 and randomRotSpeed, so the case never spins in the
		// negative direction on any axis.
		ammoCase[currentIndex].AddRelativeTorque(Random.Range(0f, _ejection.randomRotSpeed.x), Random.Range(0f, _ejection.randomRotSpeed.y), Random.Range(0f, _ejection.randomRotSpeed.z), ForceMode.VelocityChange);
		
		// Play the drop sound once the shell has had time to land.
		StartCoroutine (PlayShellDropSound ());

	}

	// Hides every pooled shell.
	public virtual void  HideAllShells ()
	{
		for (int i = 0; i < shellsToCreate; i++) {
			ammoCase[i].gameObject.SetActive (false);
			ammoSlug[i].gameObject.SetActive (false);
		}
	}

	public virtual void  ReinitAmmo ()
	{
		// Velocities are cleared before reactivation so a reused case does not carry motion from
		// its previous ejection.
		ammoCase[currentIndex].velocity = Vector3.zero;
		ammoCase[currentIndex].angularVelocity = Vector3.zero;
		ammoCase[currentIndex].transform.position = resetTransform.position;
		ammoCase[currentIndex].transform.rotation = resetTransform.rotation;
		// Apparently deactivating the gameobject anywhere else than Awake will kill the rigidbody too. But it's a place to re-enable things.
		ammoCase[currentIndex].gameObject.SetActive (true);
		ammoSlug[currentIndex].gameObject.SetActive (true);
	}

	/// <summary>
	/// Plays the drop sound of an ejected shell after a delay.
	/// </summary>
	public virtual IEnumerator  PlayShellDropSound ()
	{
		// WaitForSeconds runs on scaled time, so at timeScale 0.5 the 3.2 s wait lasts 6.4 real
		// seconds.
		if (Time.timeScale < 1f)
			yield return new WaitForSeconds (3.2f);
		else yield return new WaitForSeconds (1.4f);

		AudioSource audioSource = GetNextAudioSource ();
		
		// Bit hackish but reliable.
		if (Time.timeScale < 1)
			audioSource.pitch *= slowMotionModifier;
		
		audioSource.clip = soundDrop;
		if (!GlobalControl.AUDIO_DISABLE_SFX)
			audioSource.Play ();
	}

	public virtual AudioSource GetNextAudioSource ()
	{
		// The sources rotate like the shell pool, so with fewer sources than shells a source is
		// reused.
		if (audioCurrentSource + 1 >= shellAudioSources.Length)
			audioCurrentSource = 0;
		else audioCurrentSource++;

		// Pitch is reset on every reuse so a slow-motion change does not persist.
		shellAudioSources[audioCurrentSource].pitch = 1;

		// Play this for time scale purposes, see PlayShellDropSound()
		return shellAudioSources[audioCurrentSource];
	}

	// Simulator methods
	// Called by sim events to update visual representation of the magazine.
	public virtual void  OnMagEmpty ()
	{
		if (feedShell)
			feedShell.SetActive (false);

		if (secondaryFeedShell)
			secondaryFeedShell.SetActive (false);
	}

	public virtual void  OnMagReload ()
	{
		if (feedShell)
			feedShell.SetActive (true);

		if (secondaryFeedShell)
			secondaryFeedShell.SetActive (true);
	}

	public virtual void  OnLastRound ()
	{

	}

	public virtual void  OnFeedComplete ()
	{
		// Slide removed with the EJ_SlideBack event.
		if (slideShell) {
			slideShell.SetActive (true);

			if (isShotgun)
				slideSlug.SetActive (false);
		}
	}

	// We need this for loading individual rounds for shotguns:
	public virtual void  ToggleShotgunLoading (bool enable)
	{
		for (int i = 0; i < displayRounds.Length; i++) {
			// Null slots are skipped because the loading array may be only partly filled.
			if (displayRounds[i])
				displayRounds[i].SetActive (enable);
		}
	}
}
