using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections;
using Boo.Lang.Runtime;
using UnityScript.Lang;
using System;

[Serializable]
public class CrateHandler : MonoBehaviour
{
	private float movementMultiplier = 8f;
	private float dismissMovementMultiplier = 5f;
	private float precision = 0.025f;
	private float loosePrecision = 0.25f;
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
	private Vector3 troysWackyOffset;

	public CrateHandler()
	{
		startPos = new Vector3(0f, -10.2f, 0f);
		endPos = new Vector3(0f, -0.75f, 0f);
		troysWackyOffset = new Vector3(0.0007637019f, -0.1941906f, 0f);
		crateIsTransitioning = true;
	}

	public virtual void Awake()
	{
		GlobalControl.CRATEACTIVE = true;
		bool flag = !(bool)(UnityEngine.Object)crate;
		if (flag)
		{
			crate = gameObject;
		}
		bool flag2 = !(bool)(UnityEngine.Object)anim;
		if (flag2)
		{
			anim = GetComponent<Animation>();
		}
		bool flag3 = !(crate.name == "Crate(Clone)");
        int num = !flag3 ? 1 : 0;
        if (num != 0)
		{
			StartCoroutine(InitSim());
			deliverySound = (AudioClip)Resources.Load("Audio/Character_Helicopter");
		}
		else
		{
			isCase = true;
		}
	}

	public virtual IEnumerator InitSim()
	{
		while (GlobalControl.CURRENTGAMEMODE != GameMode.Simulator)
		{
			yield return new WaitForSeconds(0.25f);
		}
		simControl = GameObject.FindWithTag("LocalControl");
		bool flag = (bool)(UnityEngine.Object)simControl;
		if (flag)
		{
			simManager = (SimManager)simControl.GetComponent(typeof(SimManager));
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

	public virtual IEnumerator InitWithGun(Weapon weapon)
	{

		bool flag = weapon == null;
		int num = !flag ? 1 : 0;
		if (num != 0)
		{
			bool flag2 = (bool)(UnityEngine.Object)anim;
			if (flag2)
			{
				anim.playAutomatically = false;
				anim.Stop();
			}
			intendedWeapon = weapon;
			typeString = intendedWeapon.caseType.ToString();
			GameObject newObject = null;
			bool bundleOverride = GlobalControl.GetBundleOverrideSetting();
			bool flag3 = bundleOverride;
			int num2 = flag3 ? 1 : 0;
			if (num2 != 0)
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
				Debug.Log(RuntimeServices.op_Addition(" Trying to find the prefab ", path));
				newObject = (GameObject)EditorLoad.LoadAssetAtPath(path, typeof(GameObject));
			}
			else
			{
				AssetBundle bundleToLoad = null;
				bool flag4 = ObscuredPrefs.GetString("StoreWeaponBundle") == weapon.shortNameOfItem;
				if (flag4)
				{
					Debug.Log("This bundle is already loaded as the main store weapon bundle");
					bundleToLoad = GlobalControl.weaponBundle;
				}
				else
				{
					yield return StartCoroutine(GlobalControl.SELFREFERENCE.LoadCaseWeaponBundle(weapon));
					bundleToLoad = GlobalControl.caseWeaponBundle;
				}
				bundleIsReady = true;
				QualityHandler.GetInstance().QualityCheck(weapon);
				string path2 = "Case_" + weapon.caseType.ToString() + "_Foam_" + weapon.shortNameOfItem;
				newObject = bundleToLoad.LoadAsset<GameObject>(path2);
			}
			bool flag5 = !(bool)(UnityEngine.Object)newObject;
			if (flag5)
			{
				Debug.LogWarning("CRATEHANDLER -  No Foam Created");
				yield break;
			}
			else
			{
				foam = (GameObject)UnityEngine.Object.Instantiate(newObject);
				bool flag6 = !bundleOverride;
				if (flag6)
				{
					QualityHandler.GetInstance().CheckFoamObject(foam);
					QualityHandler.GetInstance().CheckAdditionalMaterials(weapon, true);
				}
				foam.transform.parent = crate.transform;
				foam.transform.localPosition = troysWackyOffset;
				foam.transform.localEulerAngles = Vector3.zero;
				crate.transform.localEulerAngles = new Vector3(285f, 270f, 0f);
				IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(foam.transform);
				while (enumerator.MoveNext())
				{
					object obj = enumerator.Current;
					object obj2 = (!(obj is Transform)) ? RuntimeServices.Coerce(obj, typeof(Transform)) : obj;
					Transform thisChild = (Transform)obj2;
					bool flag7 = thisChild.name.Contains("MeshLoader_");
					if (flag7)
					{
						GlobalControl.SELFREFERENCE.LoadMeshLoader(thisChild);
						UnityRuntimeServices.Update(enumerator, thisChild);
					}
				}
				Transform logoParent = null;
				GameObject badge = (GameObject)(UnityEngine.Object)Resources.Load("StoreScene/Case_PackLogo");
				logoParent = crate.transform.Find("Z_" + "Case_" + intendedWeapon.caseType.ToString() + "_Foam_PackLogo");
				bool flag8 = (bool)(UnityEngine.Object)logoParent && !intendedWeapon.isCollection;

				if (flag8)
				{
					GameObject thisBadge = (GameObject)UnityEngine.Object.Instantiate(badge);
					thisBadge.transform.parent = logoParent;
					thisBadge.transform.localPosition = Vector3.zero;
					thisBadge.transform.localEulerAngles = Vector3.zero;
					Material material = (Material)(UnityEngine.Object)PackHandler.GetLogoMaterial(intendedWeapon.packPath);
					bool flag10 = (bool)(UnityEngine.Object)material;
					if (flag10)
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
						SpriteText spriteText = (SpriteText)child.gameObject.GetComponent(typeof(SpriteText));
						UnityRuntimeServices.Update(enumerator2, child);
						bool flag11 = (bool)(UnityEngine.Object)spriteText;
						if (flag11)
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

	public virtual void SetTutorialControl(bool tutorialControl)
	{
		controlledByTutorial = tutorialControl;
		bool flag = (bool)(UnityEngine.Object)lidCollider;
		int num = flag ? 1 : 0;
		if (num != 0)
		{
			bool flag2 = !tutorialControl;
			int arg_34_0 = flag2 ? 1 : 0;
			lidCollider.enabled = (arg_34_0 != 0);
		}
		bool flag3 = (bool)(UnityEngine.Object)caseCollider;
        int num2 = flag3 ? 1: 0;
		bool flag4 = num2 != 0;
		if (flag4)
		{
			bool flag5 = !tutorialControl;
			int arg_56_0 = flag5 ? 1 : 0;
			caseCollider.enabled = (arg_56_0 != 0);
		}
	}

	public virtual void AddLidCollider()
	{
		Transform transform = base.transform.Find("Z_Case_" + typeString + "_Top/Case_" + typeString + "_Top");
		bool flag = (bool)(UnityEngine.Object)transform;
		if (flag)
		{
			lidCollider = (BoxCollider)transform.gameObject.AddComponent(typeof(BoxCollider));
			bool flag2 = !controlledByTutorial;
			int arg_74_0 = flag2 ? 1 : 0;
			lidCollider.enabled = (arg_74_0 != 0);
			transform.tag = "WeaponCase";
		}
		else
		{
			Debug.LogWarning(" We didn't get to add a collider to the lid ");
		}
	}

	public virtual void AddCaseCollider()
	{
		Transform transform = base.transform.Find("Case_" + typeString + "_Bottom");
		bool flag = (bool)(UnityEngine.Object)transform;
		if (flag)
		{
			caseCollider = (BoxCollider)transform.gameObject.AddComponent(typeof(BoxCollider));
			transform.tag = "WeaponCase";
		}
		else
		{
			Debug.LogWarning(" We didn't get to add a collider to the case ");
		}
	}

	public virtual void CrateTouched()
	{
		bool flag = controlledByTutorial;
		if (flag)
		{
			crateCollected = true;
		}
		else
		{
			bool flag2 = crateOpened && (bool)(UnityEngine.Object)caseCollider;
			bool flag3 = flag2;
			if (flag3)
			{
				CollectCrate();
			}
			else
			{
				bool flag4 = !crateOpened && !crateOpening && !crateIsTransitioning;
				bool flag5 = flag4;
				if (flag5)
				{
					StartCoroutine(OpenCrate());
				}
			}
		}
	}

	public virtual IEnumerator OpenCrate()
	{
		bool flag = crateOpened || crateOpening;
		int num = !flag ? 1 : 0;

		if (num == 0)
		{
			yield break;
		}
		else
		{
			crateOpening = true;
			bool flag2 = (bool)(UnityEngine.Object)lidCollider;

			if (flag2)
			{
				UnityEngine.Object.Destroy(lidCollider);
			}
			MenuInterface.selfReference.HideTutorialPopups();
			while (!crateIsReady || crateIsTransitioning)
			{
				yield return null;
			}
			bool flag3 = !isCase;
			if (flag3)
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
				bool flag4 = (bool)(UnityEngine.Object)simCameraControl;
				if (flag4)
				{
					StartCoroutine(simCameraControl.LerpCameraTilt(45f, 1.5f));
					
					yield return null;
					
					StartCoroutine(simCameraControl.LerpCameraZoomByMutliplier(1.65f, 0.2f));
					
				}
			}
			yield return new WaitForSeconds(1f);
			bool flag5 = isCase;
			if (flag5)
			{
				AddCaseCollider();
			}
			else
			{
				StartCoroutine(MenuInterface.selfReference.CollectCrateReward());
			}
			crateOpened = true;
			crateOpening = false;
			yield return new WaitForSeconds(5f);
			bool flag6 = !crateCollected && !controlledByTutorial;

			if (flag6)
			{
				CollectCrate();
			}
		}
	}

	public virtual IEnumerator CreateFireworks()
	{
		string qualitySuffix = string.Empty;
		bool flag = GlobalControl.RENDERQUALITY == 1 || GlobalControl.LOWMEMORYDEVICE;
		if (flag)
		{
			qualitySuffix = "_LQ";
		}
		fireWorks = (GameObject)UnityEngine.Object.Instantiate(Resources.Load(RuntimeServices.op_Addition("Particles/FireWorks_Crate", qualitySuffix)));
		AutoDestroy lifeTime = (AutoDestroy)fireWorks.AddComponent(typeof(AutoDestroy));
		lifeTime.SetLife(5.5f);
		yield return new WaitForSeconds(0.4f);
		AudioHandler.PlaySound(AudioHandler.aUIFireWorks);
	}

	public virtual void CollectCrate()
	{
		crateCollected = true;
		bool flag = (bool)(UnityEngine.Object)caseCollider;

		if (flag)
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
		GlobalControl.CRATEACTIVE = false;
		crateDismissed = true;
		bool flag = !(bool)simControl;

		if (flag)
		{
			StartCoroutine(InitSim());
		}
		while (!crateIsReady)
		{
			yield return null;
		}
		float destPos = -15.2f;

		while (Mathf.Abs(crate.transform.localPosition.y - destPos) >= loosePrecision)
		{
			float y = Mathf.Lerp(crate.transform.localPosition.y, destPos, Time.deltaTime * dismissMovementMultiplier);
			Vector3 vector = crate.transform.localPosition;
			vector.y = y;
			crate.transform.localPosition = vector;
			yield return null;
		}
		bool flag2 = endTutorial;
		bool arg_11B_0 = flag2;
		if (arg_11B_0)
		{
			MenuInterface.selfReference.TutorialEndFromDialogue();
		}
		UnityEngine.Object.Destroy(gameObject);
	}

	public virtual void Destroy()
	{
		UnityEngine.Object.Destroy(gameObject);
	}

	public virtual IEnumerator BringInCrate()
	{
		crateIsTransitioning = true;
		bool flag = !simControl;
		if (flag)
		{
			StartCoroutine(InitSim());
		}
		bool flag2 = !isCase;
		if (flag2)
		{
			bundleIsReady = true;
		}
		bool flag3 = !GlobalControl.GetBundleOverrideSetting();
		if (flag3)
		{
			while (!crateIsReady || !bundleIsReady)
			{
				yield return null;
			}
		}
		bool flag4 = (bool)deliverySound;
		if (flag4)
		{
			AudioHandler.PlaySound(deliverySound);
		}
		bool flag5 = (bool)(UnityEngine.Object)simManager && !simManager.simDarkened;

		if (flag5)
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
		this.crate.transform.localPosition = startPos;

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
		bool flag6 = !isCase;
		if (flag6)
		{
			StartCoroutine(StartAutoOpenTimer());
		}
		crateIsTransitioning = false;
	} 
		
	public virtual IEnumerator StartAutoOpenTimer()
	{
		float timeOfArrival = Time.time;
		float autoOpenInterval = 8f;
		while (!crateOpened && !crateOpening)
		{
			bool flag = Time.time - timeOfArrival > autoOpenInterval;
			if (flag)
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
		bool flag = (bool)(UnityEngine.Object)original;
		if (flag)
		{
			GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(original);
			gameObject.transform.parent = base.transform;
			gameObject.transform.localPosition = Vector3.zero;
			gameObject.transform.localScale /= base.transform.localScale.x;
		}
	}

} 
