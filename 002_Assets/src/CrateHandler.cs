/*
 * Runs one delivered crate or weapon case in the simulator scene: it waits for simulator mode,
 * rises from below, opens on touch or on a timer, and finally slides away and destroys itself.
 * Awake tells the two kinds apart by object name. A spawned "Crate(Clone)" starts InitSim and gets
 * a delivery sound, while anything else is treated as a case that InitWithGun fills with the
 * weapon's foam prefab, pack badge and lid collider. BringInCrate, OpenCrate and DismissCrate run
 * as coroutines coordinated through shared flags: crateIsReady, bundleIsReady,
 * crateIsTransitioning, crateOpening and crateOpened.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections;
using Boo.Lang.Runtime;
using UnityScript.Lang;
using System;

[Serializable]
public class CrateHandler : MonoBehaviour
{
	/// <summary>
	/// Lerp factor for BringInCrate, scaled by Time.deltaTime; at 60 fps the crate covers about
	/// 8/60 ≈ 13% of the remaining gap each frame.
	/// </summary>
	private float movementMultiplier = 8f;
	/// <summary>
	/// Dismiss lerp factor; at 60 fps about 5/60 ≈ 8% of the remaining gap per frame.
	/// </summary>
	private float dismissMovementMultiplier = 5f;
	/// <summary>
	/// BringInCrate stops lerping once within 0.025 units of its target, then snaps exactly onto
	/// it.
	/// </summary>
	private float precision = 0.025f;
	/// <summary>
	/// DismissCrate stops within 0.25 units of its target without snapping, because the object is
	/// destroyed right after.
	/// </summary>
	private float loosePrecision = 0.25f;
	/// <summary>
	/// True when the object is not named "Crate(Clone)"; selects the case animation path instead of
	/// fireworks and the reward coroutine.
	/// </summary>
	private bool isCase;
	private GameObject foam;
	public GameObject simControl;
	public SimManager simManager;
	public Transform gun;
	public Transform triggers;
	public GameObject crate;
	public Animation anim;
	public AudioClip openSound;
	public bool crateOpened;
	public bool crateDismissed;
	public bool crateCollected;
	private bool crateOpening;
	/// <summary>
	/// Starts true, so CrateTouched cannot open anything until BringInCrate has finished its
	/// arrival.
	/// </summary>
	private bool crateIsTransitioning;
	private SimCameraControls simCameraControl;
	private Material simMaterial;
	private GameObject fireWorks;
	private bool crateIsReady;
	private bool bundleIsReady;
	private Vector3 startPos;
	private Vector3 endPos;
	private AudioClip deliverySound;
	private Weapon intendedWeapon;
	private string typeString;
	private BoxCollider lidCollider;
	private BoxCollider caseCollider;
	private bool controlledByTutorial;
	/// <summary>
	/// Local offset applied to the foam prefab inside the case.
	/// </summary>
	private Vector3 troysWackyOffset;

	public CrateHandler()
	{
		startPos = new Vector3(0f, -10.2f, 0f);
		endPos = new Vector3(0f, -0.75f, 0f);
		troysWackyOffset = new Vector3(0.0007637019f, -0.1941906f, 0f);
		// endPos here is the crate rest height; InitWithGun lowers the case rest height to -0.4.
		crateIsTransitioning = true;
	}

	public virtual void Awake()
	{
		// Cleared again in DismissCrate.
		GlobalControl.CRATEACTIVE = true;
		if (!crate)
		{
			crate = gameObject;
		}
		if (!anim)
		{
			anim = GetComponent<Animation>();
		}
		if (crate.name == "Crate(Clone)")
		{
			StartCoroutine(InitSim());
			deliverySound = (AudioClip)Resources.Load("Audio/Character_Helicopter");
		}
		else
		{
			isCase = true;
		}
	}

	/// <summary>
	/// Polls every 0.25 s until the game is in simulator mode. Several methods may start it, and it
	/// sets crateIsReady even when LocalControl is not found.
	/// </summary>
	public virtual IEnumerator InitSim()
	{
		while (GlobalControl.CURRENTGAMEMODE != GameMode.Simulator)
		{
			yield return new WaitForSeconds(0.25f);
		}
		simControl = GameObject.FindWithTag("LocalControl");
		if (simControl)
		{
			simManager = (SimManager)simControl.GetComponent(typeof(SimManager));
			// The gun child is looked up by the active weapon's short name.
			gun = simControl.transform.Find(GlobalControl.ACTIVEWEAPON.shortNameOfItem);
			triggers = simControl.transform.Find("Triggers");
			simCameraControl = (SimCameraControls)simControl.GetComponent(typeof(SimCameraControls));
		}
		else
		{
			Debug.Log(" couldn't find the localControl ");
		}
		crate.transform.localPosition = startPos;
		crateIsReady = true;
	}

	/// <summary>
	/// With a null weapon it only starts InitSim. If the foam cannot be loaded it exits before
	/// InitSim, so crateIsReady then depends on another InitSim start.
	/// </summary>
	public virtual IEnumerator InitWithGun(Weapon weapon)
	{

		if (weapon != null)
		{
			if (anim)
			{
				// Stops the animation so the case stays closed until OpenCrate plays "open".
				anim.playAutomatically = false;
				anim.Stop();
			}
			intendedWeapon = weapon;
			typeString = intendedWeapon.caseType.ToString();
			GameObject newObject = null;
			bool bundleOverride = GlobalControl.GetBundleOverrideSetting();
			if (bundleOverride)
			{
				string path = string.Concat(new string[]
				{
					"Assets/DevResources/StoreScene/Foam/",
					weapon.packPath,
					"/Case_",
					weapon.caseType.ToString(),
					"_Foam_",
					weapon.shortNameOfItem,
					".prefab"
				});
				Debug.Log(" Trying to find the prefab " + path);
				newObject = (GameObject)Resources.LoadAssetAtPath(path, typeof(GameObject));
			}
			else
			{
				AssetBundle bundleToLoad = null;
				// Reuses the store's bundle when the saved store weapon matches this weapon's
				// short name; otherwise it waits for the case bundle to load.
				if (ObscuredPrefs.GetString("StoreWeaponBundle") == weapon.shortNameOfItem)
				{
					Debug.Log("This bundle is already loaded as the main store weapon bundle");
					bundleToLoad = GlobalControl.weaponBundle;
				}
				else
				{
					yield return StartCoroutine(GlobalControl.SELFREFERENCE.LoadCaseWeaponBundle(weapon));
					bundleToLoad = GlobalControl.caseWeaponBundle;
				}
				// BringInCrate waits on this flag before raising a case.
				bundleIsReady = true;
				QualityHandler.GetInstance().QualityCheck(weapon);
				// The asset name follows "Case_<caseType>_Foam_<shortNameOfItem>".
				string path2 = "Case_" + weapon.caseType.ToString() + "_Foam_" + weapon.shortNameOfItem;
				newObject = bundleToLoad.LoadAsset<GameObject>(path2);
			}
			if (!newObject)
			{
				Debug.LogWarning("CRATEHANDLER -  No Foam Created");
				yield break;
			}
			else
			{
				foam = (GameObject)UnityEngine.Object.Instantiate(newObject);
				if (!bundleOverride)
				{
					QualityHandler.GetInstance().CheckFoamObject(foam);
					QualityHandler.GetInstance().CheckAdditionalMaterials(weapon, true);
				}
				foam.transform.parent = crate.transform;
				foam.transform.localPosition = troysWackyOffset;
				foam.transform.localEulerAngles = Vector3.zero;
				crate.transform.localEulerAngles = new Vector3(285f, 270f, 0f);
				// Walks the foam's direct children and hands each one whose name contains
				// "MeshLoader_" to LoadMeshLoader.
				IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(foam.transform);
				while (enumerator.MoveNext())
				{
					object obj = enumerator.Current;
					object obj2 = (!(obj is Transform)) ? RuntimeServices.Coerce(obj, typeof(Transform)) : obj;
					Transform thisChild = (Transform)obj2;
					if (thisChild.name.Contains("MeshLoader_"))
					{
						GlobalControl.SELFREFERENCE.LoadMeshLoader(thisChild);
						UnityRuntimeServices.Update(enumerator, thisChild);
					}
				}
				Transform logoParent = null;
				GameObject badge = (GameObject)Resources.Load("StoreScene/Case_PackLogo");
				// The badge anchor is "Z_Case_<caseType>_Foam_PackLogo"; collection weapons get no
				// badge.
				logoParent = crate.transform.Find("Z_" + "Case_" + intendedWeapon.caseType.ToString() + "_Foam_PackLogo");
				if (logoParent && !intendedWeapon.isCollection)
				{
					GameObject thisBadge = (GameObject)UnityEngine.Object.Instantiate(badge);
					thisBadge.transform.parent = logoParent;
					thisBadge.transform.localPosition = Vector3.zero;
					thisBadge.transform.localEulerAngles = Vector3.zero;
					Material material = (Material)PackHandler.GetLogoMaterial(intendedWeapon.packPath);
					if (material)
					{
						thisBadge.GetComponent<Renderer>().material = material;
					}
					else
					{
						Debug.LogWarning(" No Pack Logo Material Found for " + intendedWeapon.packPath);
					}
					IEnumerator enumerator2 = UnityRuntimeServices.GetEnumerator(thisBadge.transform);
					while (enumerator2.MoveNext())
					{
						object obj3 = enumerator2.Current;
						object obj4 = (!(obj3 is Transform)) ? RuntimeServices.Coerce(obj3, typeof(Transform)) : obj3;
						Transform child = (Transform)obj4;
						// Any badge child with a SpriteText shows the weapon's name and is moved
						// to layer 0.
						SpriteText spriteText = (SpriteText)child.gameObject.GetComponent(typeof(SpriteText));
						UnityRuntimeServices.Update(enumerator2, child);
						if (spriteText)
						{
							spriteText.Text = intendedWeapon.nameOfItem;
							spriteText.gameObject.layer = 0;
						}
					}

				}
				crate.transform.localPosition = new Vector3(0f, -12f, 0f);
				endPos = new Vector3(0f, -0.4f, 0f);
				AddLidCollider();
			}
		}
		StartCoroutine(InitSim());
	}

	/// <summary>
	/// Disables both colliders under tutorial control, so touches are ignored while the tutorial
	/// decides when collection happens.
	/// </summary>
	public virtual void SetTutorialControl(bool tutorialControl)
	{
		controlledByTutorial = tutorialControl;
		if (lidCollider)
		{
			lidCollider.enabled = !tutorialControl;
		}
		if (caseCollider)
		{
			caseCollider.enabled = !tutorialControl;
		}
	}

	public virtual void AddLidCollider()
	{
		// Lid path "Z_Case_<type>_Top/Case_<type>_Top" depends on typeString, which InitWithGun
		// sets.
		Transform transform = base.transform.Find("Z_Case_" + typeString + "_Top/Case_" + typeString + "_Top");
		if (transform)
		{
			lidCollider = (BoxCollider)transform.gameObject.AddComponent(typeof(BoxCollider));
			lidCollider.enabled = !controlledByTutorial;
			transform.tag = "WeaponCase";
		}
		else
		{
			Debug.LogWarning(" We didn't get to add a collider to the lid ");
		}
	}

	public virtual void AddCaseCollider()
	{
		// The bottom collider only exists after the case has opened; CrateTouched treats its
		// presence as "ready to collect".
		Transform transform = base.transform.Find("Case_" + typeString + "_Bottom");
		if (transform)
		{
			caseCollider = (BoxCollider)transform.gameObject.AddComponent(typeof(BoxCollider));
			transform.tag = "WeaponCase";
		}
		else
		{
			Debug.LogWarning(" We didn't get to add a collider to the case ");
		}
	}

	/// <summary>
	/// Under tutorial control a touch only marks the crate collected. Otherwise an opened case with
	/// its bottom collider is collected, and an idle, arrived crate starts opening.
	/// </summary>
	public virtual void CrateTouched()
	{
		if (controlledByTutorial)
		{
			crateCollected = true;
		}
		else
		{
			if (crateOpened && caseCollider)
			{
				CollectCrate();
			}
			else
			{
				if (!crateOpened && !crateOpening && !crateIsTransitioning)
				{
					StartCoroutine(OpenCrate());
				}
			}
		}
	}

	public virtual IEnumerator OpenCrate()
	{
		// Guards against a second open while one is running or done; StartAutoOpenTimer can call
		// this on several frames.
		if (crateOpened || crateOpening)
		{
			yield break;
		}
		else
		{
			crateOpening = true;
			if (lidCollider)
			{
				// Removing the lid collider first stops further lid touches while opening.
				UnityEngine.Object.Destroy(lidCollider);
			}
			MenuInterface.selfReference.HideTutorialPopups();
			// Waits until InitSim has finished and the arrival slide is over.
			while (!crateIsReady || crateIsTransitioning)
			{
				yield return null;
			}
			if (!isCase)
			{
				StartCoroutine(CreateFireworks());
				AudioHandler.PlaySound(openSound);
			}
			else
			{
				AudioHandler.PlayUISound(AudioHandler.aUIOpenCase);
				AudioHandler.PlaySound(AudioHandler.aUIChoirSound);
				anim["open"].speed = 2f;
				anim.Play("open");
				if (simCameraControl)
				{
					// Starts the tilt, waits one frame, then starts the zoom.
					StartCoroutine(simCameraControl.LerpCameraTilt(45f, 1.5f));
					
					yield return null;
					
					StartCoroutine(simCameraControl.LerpCameraZoomByMutliplier(1.65f, 0.2f));
					
				}
			}
			// One second after the open effects, a case gets its bottom collider and a crate hands
			// out its reward.
			yield return new WaitForSeconds(1f);
			if (isCase)
			{
				AddCaseCollider();
			}
			else
			{
				StartCoroutine(MenuInterface.selfReference.CollectCrateReward());
			}
			crateOpened = true;
			crateOpening = false;
			// Five seconds later it collects automatically unless already collected or under
			// tutorial control.
			yield return new WaitForSeconds(5f);
			if (!crateCollected && !controlledByTutorial)
			{
				CollectCrate();
			}
		}
	}

	public virtual IEnumerator CreateFireworks()
	{
		string qualitySuffix = string.Empty;
		// Render quality 1 or a low-memory device loads the "_LQ" particle prefab.
		if (GlobalControl.RENDERQUALITY == 1 || GlobalControl.LOWMEMORYDEVICE)
		{
			qualitySuffix = "_LQ";
		}
		fireWorks = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Particles/FireWorks_Crate" + qualitySuffix));
		// The fireworks remove themselves after 5.5 s; their sound follows 0.4 s after spawning.
		AutoDestroy lifeTime = (AutoDestroy)fireWorks.AddComponent(typeof(AutoDestroy));
		lifeTime.SetLife(5.5f);
		yield return new WaitForSeconds(0.4f);
		AudioHandler.PlaySound(AudioHandler.aUIFireWorks);
	}

	public virtual void CollectCrate()
	{
		// Destroying the case collider makes later touches fall through CrateTouched with no
		// effect.
		crateCollected = true;
		if (caseCollider)
		{
			UnityEngine.Object.Destroy(caseCollider);
		}
	}

	public virtual void DismissCrate()
	{
		StartCoroutine(DismissCrate(false));
	}

	public virtual IEnumerator DismissCrate(bool endTutorial)
	{
		// Clears the active flag before waiting, so it is already false during the slide-out.
		GlobalControl.CRATEACTIVE = false;
		crateDismissed = true;
		if (!simControl)
		{
			StartCoroutine(InitSim());
		}
		while (!crateIsReady)
		{
			yield return null;
		}
		float destPos = -15.2f;

		// Starting from -0.75, the gap to -15.2 is 14.45; the loop ends once it is under 0.25.
		while (Mathf.Abs(crate.transform.localPosition.y - destPos) >= loosePrecision)
		{
			float y = Mathf.Lerp(crate.transform.localPosition.y, destPos, Time.deltaTime * dismissMovementMultiplier);
			Vector3 vector = crate.transform.localPosition;
			vector.y = y;
			crate.transform.localPosition = vector;
			yield return null;
		}
		if (endTutorial)
		{
			MenuInterface.selfReference.TutorialEndFromDialogue();
		}
		UnityEngine.Object.Destroy(gameObject);
	}

	/// <summary>
	/// Removes the object at once, without the slide or the CRATEACTIVE reset.
	/// </summary>
	public virtual void Destroy()
	{
		UnityEngine.Object.Destroy(gameObject);
	}

	public virtual IEnumerator BringInCrate()
	{
		crateIsTransitioning = true;
		if (!simControl)
		{
			StartCoroutine(InitSim());
		}
		// Crates need no bundle, so only cases wait on bundleIsReady; with the bundle override on
		// there is no waiting at all.
		if (!isCase)
		{
			bundleIsReady = true;
		}
		if (!GlobalControl.GetBundleOverrideSetting())
		{
			while (!crateIsReady || !bundleIsReady)
			{
				yield return null;
			}
		}
		if (deliverySound)
		{
			AudioHandler.PlaySound(deliverySound);
		}
		// Darkens the simulator only if it is not already darkened.
		if (simManager && !simManager.simDarkened)
		{
			StartCoroutine(simManager.DarkenSim());
		}

		SimCameraControls cameraControl = MenuInterface.selfReference.GetSimCameraControls();

		if (cameraControl)
		{
			cameraControl.UpdateCameraForCrate(intendedWeapon);
		}
		else
		{
			Debug.LogWarning(" couldnt' find the camera Controls");
		}
		float destPos = endPos.y;
		Vector3 vector = this.crate.transform.localPosition;
		vector.y = startPos.y;
		this.crate.transform.localPosition = vector;
		AudioHandler.PlayUISound(AudioHandler.aUIWhoosh);
		// Places the crate at startPos before the slide, whatever position InitSim or InitWithGun
		// left.
		this.crate.transform.localPosition = startPos;

        // From -10.2 to -0.75 the gap is 9.45; at 60 fps the first frame leaves about 8.19, and
        // the loop ends under 0.025.
        while (Mathf.Abs(crate.transform.localPosition.y - destPos) >= precision)
		{
			float y = Mathf.Lerp(crate.transform.localPosition.y, destPos, Time.deltaTime * movementMultiplier);
			Vector3 vector3 = crate.transform.localPosition;
			vector3.y = y;
			crate.transform.localPosition = vector3;
			yield return null;
		}
		Vector3 vector5 = crate.transform.localPosition;
		vector5.y = destPos;
		crate.transform.localPosition = vector5;
		// Crates open by themselves after a delay, while cases wait for a touch.
		if (!isCase)
		{
			StartCoroutine(StartAutoOpenTimer());
		}
		// Clearing this lets CrateTouched and OpenCrate proceed.
		crateIsTransitioning = false;
	} 
		
	/// <summary>
	/// Checks every frame and starts OpenCrate once 8 s have passed since arrival; it ends as soon
	/// as opening begins.
	/// </summary>
	public virtual IEnumerator StartAutoOpenTimer()
	{
		float timeOfArrival = Time.time;
		float autoOpenInterval = 8f;
		while (!crateOpened && !crateOpening)
		{
			if (Time.time - timeOfArrival > autoOpenInterval)
			{
				StartCoroutine(OpenCrate());
			}
			yield return null;
		}
	}

	public virtual void LoadCases(string prefabName)
	{	
		QualityHandler.GetInstance().CheckCaseMaterials();
		GameObject original = (GameObject)Resources.Load("StoreScene/" + prefabName);
		if (original)
		{
			GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(original);
			gameObject.transform.parent = base.transform;
			gameObject.transform.localPosition = Vector3.zero;
			// Divides by the parent's x scale so the child keeps its prefab size in the world;
			// with a parent scale of 2, a child scale of 1 becomes 0.5.
			gameObject.transform.localScale /= base.transform.localScale.x;
		}
	}

} 
