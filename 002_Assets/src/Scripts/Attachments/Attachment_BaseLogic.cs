using UnityEngine;
using UnityScript;
using JsonFx.Json;

//Class used on nearly every (non enviro) stand-alone asset, such as mounts, grips, stocks and the like.
//Should be kept nice and generic, and inherited for more specialised classes - for example, an AGM-32 grenade launcher mount.

[System.Serializable]
public class Attachment_BaseLogic : MonoBehaviour
{
	//---- Initial values ----//
	public AttachmentConnectionType attachmentConnectionType = AttachmentConnectionType.Picatinny; //How does this attachment connect?

	public bool isDeployed; //Is the bipod extended (or stock collapsed, or laser activated)?
	public bool isStabiliser; //Is this a bipod (i.e. does it add an overlay to the shaking node)?
	
	public bool stabiliseOnDeploy; //Does it cut the shaking timer short, and make the weapon very stable?
	
	public string attachmentToLoad; //What are we looking for in the pRail folder?

	public bool deployInRange = false; //Do we play the animation upon ready, and keep it in the deployed state?
	public bool loadMesh = true; //Do we actually load anything, at all?

	public bool useSimControls = false; //Should any manager scripts we attach be activated?

	public bool previewOnly = false; //arsenal-only. Deactivate LaserV component.

	public StoreItem attachedItem; //Reference to appropriate StoreItem, so we can print the wiki URL data.

	public bool isWarsaw; //Broken out of UpgradeAttachment as inheriting from it breaks the JSON service.
	public bool requiresResourceLoading;

	//---- Private class variables ----//
	private SimWeaponManager weaponManager;
	
	private SimManager simManager;

	public SimGUIFunctions guiFunctions;

	private SimCameraControls cameraManager;

	private Transform myAttachmentPoint;
	
	private Direction railDirection; //Direction to slide this item across a rail, such as ArmaLite's optic.

	private Transform attachmentMarker;

	private BoxCollider[] triggerColliders;

	//----------------//
	// INIT FUNCTIONS //
	//----------------//

	public virtual void Init()
	{
		//Adjust data to account for attachment context.

		triggerColliders =	GetComponentsInChildren<BoxCollider>();
		
		switch(GlobalControl.CURRENTGAMEMODE)
		{
			case GameMode.Upgrades: case GameMode.Menu:
				EnableSimTriggers(false);
			break;
			
			case GameMode.Simulator:
				useSimControls = true;
				
				GameObject localWrapper = GameObject.FindWithTag("LocalControl");
				
				weaponManager = (SimWeaponManager)localWrapper.GetComponent(typeof(SimWeaponManager));
				simManager	=	(SimManager)localWrapper.GetComponent(typeof(SimManager));	
				guiFunctions	=	(SimGUIFunctions)localWrapper.GetComponent(typeof(SimGUIFunctions));
				
				cameraManager	=	(SimCameraControls)localWrapper.GetComponent(typeof(SimCameraControls));
			break;

			default:
				useSimControls = false;

				GameObject gun = GameObject.FindWithTag("Gun");
				if (gun) guiFunctions = (SimGUIFunctions)gun.GetComponent(typeof(SimGUIFunctions));
				
				CacheGrenadeLaunchers();
			break;
		}
		
		if (useSimControls == false || previewOnly == true) DeactiveChildColliders();
		
		//Start establishing where the attachment is matching up.
		string myPath = null;

		bool loadAsResource = false;

		bool shouldOverride = GlobalControl.GetBundleOverrideSetting();

		switch(attachmentConnectionType)
		{
			case AttachmentConnectionType.Native:
				loadAsResource = true;
				myPath = ("Guns/" + GlobalControl.ACTIVEWEAPON.packPath + "/" + attachmentToLoad);
			break;
			
			case AttachmentConnectionType.Picatinny:
			case AttachmentConnectionType.Stock:
			case AttachmentConnectionType.Barrel:
			case AttachmentConnectionType.Magazine:
			case AttachmentConnectionType.Upgrade:
				myPath = ("pRail/" + attachmentToLoad);
			break;
		}
		
		GameObject instantiatedAttachment = null;

		if (loadMesh == true)
		{
			if (loadAsResource == true && requiresResourceLoading == false) //i.e. simulator mode only.
			{
				if (shouldOverride) instantiatedAttachment = (GameObject)Instantiate(Resources.LoadAssetAtPath("Assets/DevResources/" + GlobalControl.ACTIVEWEAPON.packPath + "/" + attachmentToLoad + ".fbx", typeof(GameObject)));
				else instantiatedAttachment = Instantiate(GlobalControl.weaponBundle.LoadAsset<GameObject>(attachmentToLoad));
			}
			else instantiatedAttachment = (GameObject)Instantiate(Resources.Load(myPath));
			
			instantiatedAttachment.name = attachmentToLoad; //Take out the "(clone)" that Instantiate() tacks on.

			if (instantiatedAttachment.GetComponent<Animation>())
			{
				instantiatedAttachment.GetComponent<Animation>().Stop (); //No other clips prevent attachments from adjusting to the right place.
				instantiatedAttachment.GetComponent<Animation>().playAutomatically = false;
			}

			//Then started ensuring that it snaps to the right position.
			Transform newPart = instantiatedAttachment.transform;
			newPart.parent = gameObject.transform;
			
			switch(attachmentConnectionType)
			{
				case AttachmentConnectionType.Picatinny:
					newPart.rotation = gameObject.transform.rotation;
					newPart.position = gameObject.transform.position;
				break;
				
				case AttachmentConnectionType.Magazine:
				int rotation = 0;
				
					newPart.localEulerAngles = newPart.localEulerAngles = new Vector3((newPart.localEulerAngles.x), (newPart.localEulerAngles.y), rotation); //Regularise the mag rotation.
					
					if (guiFunctions.rotationOverride) newPart.parent.localRotation = guiFunctions.rotationOverride.localRotation; //Match the magwell rotation
					newPart.localPosition = Vector3.zero;
				break;
				
				case AttachmentConnectionType.Upgrade:
					if (isWarsaw == true) newPart.position = gameObject.transform.position;
					else
					{
						newPart.localRotation = Quaternion.identity;
						newPart.localPosition = Vector3.zero;
					}
				break;
				
				case AttachmentConnectionType.Stock: case AttachmentConnectionType.Barrel:
					newPart.localPosition = Vector3.zero;
				break;
			}
			
			GetAttachmentMarker();
			
			if (useSimControls == true)
			{
				if (attachedItem.typeOfItem == TypeOfItem.Attachment || isWarsaw == true)
				{
					Attachment newAtt = null;

					if (isWarsaw == true)
					{
						UpgradeAttachment upgAtt = attachedItem as UpgradeAttachment;
						newAtt = upgAtt.embeddedAttachment;
					}
					else	newAtt = attachedItem as Attachment;

					if (newAtt.attachmentType == AttachmentType.ReflexScope)
					{
						Transform reticlePosition = gameObject.transform.Find("Sight_Reticle");
					
						if (reticlePosition)
						{
							GameObject instReticleObj = (GameObject)Instantiate(Resources.Load("ScopeHuds/ReflexReticle"), reticlePosition.position, Quaternion.identity);
							
							instReticleObj.transform.parent = reticlePosition;
							instReticleObj.AddComponent(typeof(ReticleHandler));
							
							Material reticleMaterial = instReticleObj.gameObject.GetComponent<Renderer>().material;
							reticleMaterial.color = GlobalControl.RETICLECOLOUR;
							reticleMaterial.mainTexture = (Texture)(Resources.Load("ScopeHuds/ReflexReticle_1") as Texture2D);	
						}
					}
				}
			}
			else if (deployInRange == true)
			{
				if (instantiatedAttachment.GetComponent<Animation>()) instantiatedAttachment.GetComponent<Animation>().Play(); //i.e. just the railed top-strap...
			}
			
			if (attachmentConnectionType == AttachmentConnectionType.Native && GlobalControl.ACTIVEWEAPON.isAlternate == true)
			{
				string materialPath = "Guns/" + GlobalControl.ACTIVEWEAPON.packPath + "/Materials/" + GlobalControl.ACTIVEWEAPON.altMaterialname;
				
				GlobalControl.SELFREFERENCE.SubstituteWeaponMaterial(instantiatedAttachment, materialPath);
			}
		}
		else
		{
			//If we're not loading a new mesh, we might still need to do something with a specified child mesh; this is to expediate the prefab-based sight swaps.
			
			Attachment_SubstituteMesh checkForSubstitute = (Attachment_SubstituteMesh)GetComponent(typeof(Attachment_SubstituteMesh));
			
			if (checkForSubstitute != null)
			{
				instantiatedAttachment = checkForSubstitute.SubstituteMesh();
				GetAttachmentMarker();
			}
		}
		
		//Should make sure future editing tools can snap the shaders to whatever they need to be when one changes.

		if (instantiatedAttachment != null)
		{
			foreach(Transform child in instantiatedAttachment.transform)
			{
				if (child.GetComponent<Renderer>())
				{
					QualityHandler.GetInstance().QualityCheck(child.GetComponent<Renderer>().sharedMaterial, true);
				}
			}
		}

		if (useSimControls == true)
		{
			//Initalise attachment-sepecfic parameters that the code just can't predict.
			myAttachmentPoint = gameObject.transform.parent; //Set this here, as we know the 'innocent' bounds won't be thrown into confusion...

			if (attachmentConnectionType == AttachmentConnectionType.Picatinny)
			{
				railDirection = guiFunctions.GetRailDirection(myAttachmentPoint);

				gameObject.name += gameObject.transform.parent.name;
			}			
		
			if (isDeployed == true && stabiliseOnDeploy == true) weaponManager.ToggleStabilised(true);
			
			if (attachmentMarker) cameraManager.UpdateMarkerListing(attachmentMarker, true);

        }

        gameObject.BroadcastMessage("InitAttachment", SendMessageOptions.DontRequireReceiver);
	}

	//----------------------//
	//Force Reboot Functions//
	//----------------------//
	
	public virtual void RebootAttachment()
	{
		if (useSimControls == true)
		{
			if (isDeployed == true && stabiliseOnDeploy == true) weaponManager.ToggleStabilised(true);
			
			if (attachmentMarker) cameraManager.UpdateMarkerListing(attachmentMarker, true);

           
		}
	}
	
	public virtual void GetAttachmentMarker()
	{
		Component[] children =	(Component[])gameObject.GetComponentsInChildren(typeof(Transform));
		
		int i = 0;
		
		while (i < children.Length)
		{
			string searchableName;
			
			searchableName = children[i].gameObject.name;
			
			switch(searchableName)
			{
				case "Z_AttachEnd":		attachmentMarker = (Transform)children[i]; break;
				case "Z_AttachStart":	attachmentMarker = (Transform)children[i]; break;
				case "Z_UpgradeEnd":	attachmentMarker = (Transform)children[i]; break;
			}
			
			++i;
		}
	}

	public virtual void KillAttachment()
	{
		if (useSimControls == true)
		{
			if (isDeployed == true && stabiliseOnDeploy == true) weaponManager.ToggleStabilised(false);
			
			if (attachmentMarker) cameraManager.UpdateMarkerListing(attachmentMarker, false);
		}
	}
	
	//------------------------//
	//Retrieval Function Block//
	//------------------------//
	
	public virtual string GetUniqueName() { return gameObject.name; }
	public virtual Direction GetRailDirection() { return railDirection; }
	
	//---------------//
	//Utility Functs //
	//---------------//
	
	//These are essentially catch-all functions that any attachment signals when it's deployed, in appropriate contexts.
	
	public virtual void OnPositionChange()
	{
		if (attachmentMarker) cameraManager.UpdateMarkerPosition(attachmentMarker);
	}

	public virtual void OnDeploy()
	{
		isDeployed = !isDeployed;
		
		if (attachmentConnectionType != AttachmentConnectionType.Native)
		{
			guiFunctions.SetAttachmentIndex(myAttachmentPoint.gameObject); //Increment the deployed counter.
			guiFunctions.SetAttachmentState(isDeployed);
		}
		
		if (isStabiliser == true)	weaponManager.ToggleStabilised(isDeployed);
	}

	public virtual void CompareAttachmentState(bool wasDeployed)
	{
		bool forceOp = false;
	
		if (isDeployed == true && wasDeployed == false)
		{
			if (useSimControls == true && stabiliseOnDeploy == true) weaponManager.ToggleStabilised(false);
			
			isDeployed = false;
			forceOp = true;
		}
		else if (isDeployed == false && wasDeployed == true)
		{
			if (useSimControls == true && stabiliseOnDeploy == true) weaponManager.ToggleStabilised(true);
			
			isDeployed = true;
			forceOp = true;
		}

		if (forceOp == true) gameObject.BroadcastMessage("ForceState", SendMessageOptions.DontRequireReceiver);
	}
	
	public virtual void CacheGrenadeLaunchers()
	{
		Attachment_GrenadeLauncher[] components = null;
		components = gameObject.GetComponentsInChildren<Attachment_GrenadeLauncher>() as Attachment_GrenadeLauncher[];
		if (components.Length > 0)
		{
			Attachment_GrenadeLauncher glComponent = (Attachment_GrenadeLauncher)gameObject.AddComponent(typeof(Attachment_GrenadeLauncher));
			
			Transform glTransform = gameObject.transform.Find ("C_GrenadeBarrel");
			
			Attachment_GrenadeLauncher origin = (Attachment_GrenadeLauncher)glTransform.gameObject.GetComponent(typeof(Attachment_GrenadeLauncher));

			glComponent.soundOpen = origin.soundOpen;
			glComponent.soundClosed = origin.soundClosed;
			glComponent.soundFire = origin.soundFire;
		}
	}
	
	public virtual void DeactiveChildColliders()
	{
		foreach(BoxCollider collider in triggerColliders)
		{
			//Will not deactivate stocks that need to serve their weapon attachment function.
			//Redundancy to retain sanity as Arsenal won't initalise a braceManager we can just pass false to.
			if	(collider.gameObject.name.Contains("Stock") == true) collider.enabled =	false;
			else
			{
				Attachment_TorchControl tch = (Attachment_TorchControl)collider.gameObject.GetComponent(typeof(Attachment_TorchControl));
				
				if (previewOnly == true && tch != null) continue;
				else collider.gameObject.SetActive(false);
			}
		}
	}
	
	public virtual void EnableSimTriggers(bool enableColldiers)
	{
		if (triggerColliders != null)	
		{
			foreach(BoxCollider collider in triggerColliders)
			{
				if (collider) collider.enabled = enableColldiers;
			}
		}
	}
	
	public virtual void RegisterBoundary(Transform boundary)
	{
		attachmentMarker = boundary;
	}
	
	public virtual void FindMeshPosition(string searchName, Transform attachmentTransform)
	{
		Transform mesh = transform.parent.Find(searchName); //Our partner node to get the employ from.
		
		if (mesh) //But don't blow up if we don't find anything because the weapon mesh doesn't use these.
		{
			attachmentTransform.localPosition = mesh.localPosition;
			attachmentTransform.localRotation = mesh.localRotation;
		}
		else
		{
			attachmentTransform.localPosition = Vector3.zero;
			attachmentTransform.localRotation = Quaternion.identity;
		}
	}
	
	public virtual void DegradeShader(GameObject obj, bool degrade)
	{
		Renderer renderObj = null;
		renderObj = (Renderer)obj.GetComponentInChildren(typeof(Renderer));
		
		if (renderObj)
		{
			if (degrade == true)
			{
				if (renderObj.sharedMaterial.shader.name != "Custom/WeaponShader_Normal_ExtSpec")	{ if (GlobalControl.debugDisplay == true) print ("DegradeShader() : " + obj.name + " did not use the Custom/WeaponShader_Normal_ExtSpec shader"); }
				else renderObj.sharedMaterial.shader = Shader.Find("Custom/WeaponVertexLit");
			}
			else
			{
				if (renderObj.sharedMaterial.shader.name != "Custom/WeaponVertexLit")	{ if (GlobalControl.debugDisplay == true) print ("DegradeShader() : " + obj.name + " Degrade shader won't un-degrade a shader that isn't VertexLit"); }
				else renderObj.sharedMaterial.shader = Shader.Find("Custom/WeaponShader_Normal_ExtSpec");
			}
		}
		else if (GlobalControl.debugDisplay == true) print ("DegradeShader(): Failed - no renderer");
	}
}
