/*
 * Loads the prefab for an attachment, picking a weapon-specific variant of the model when one
 * applies. SubstituteMesh reads the model name from the Attachment_BaseLogic on this object and
 * the active weapon from GlobalControl. It builds a suffix from them and loads "pRail/" plus model
 * plus suffix from Resources, falling back to the bare model name if that variant is absent. The
 * clone is parented to this object and placed according to the connection type. The first attach
 * marker found under this object is then registered back on the base logic.
 */
using UnityEngine;

[System.Serializable]
public class Attachment_SubstituteMesh : MonoBehaviour
{	
	public Attachment_SubstituteMesh ()
	{
	}
	
	public virtual GameObject SubstituteMesh ()
	{
		Attachment_BaseLogic baseLogic = (Attachment_BaseLogic)gameObject.GetComponent(typeof(Attachment_BaseLogic));
		SimGUIFunctions manager;
		string model = baseLogic.attachmentToLoad;
		string suffix = null;
		// Alternate weapons are matched by their source weapon's short name, so an alternate gets
		// the same variants as its source.
		string weaponToMatch = GlobalControl.ACTIVEWEAPON.shortNameOfItem;
		if (GlobalControl.ACTIVEWEAPON.isAlternate)
			weaponToMatch = GlobalControl.ACTIVEWEAPON.sourceWeapon.shortNameOfItem;
		manager = GlobalControl.CURRENTSIMGUIFUNCTIONS;

		switch (model)
		{
		case "U_PistolMount" :
			if (weaponToMatch == "DESERTEAGLE")
				suffix = "Large";
			if (weaponToMatch == "MP445")
				suffix = "Large";
			break;
		case "U_ShotgunFlashlightMount" :
			if (weaponToMatch == "M1897")
				suffix = "Large";
			break;
		case "U_TacticalQuad" :
			if (weaponToMatch == "AN94")
				suffix = "_Large";
			break;
		case "S_PistolStock" :
			if (weaponToMatch == "M1911")
				suffix = "Small";
			break;
		case "S_PRO_Skeleton_Stock" :
		case "S_PRO_Hammer_Stock" :
		case "S_PRO_SOCOM_Stock" :
		case "S_ARStock" :
		case "S_BRStock" :
		case "M_Quad60" :
		case "M_Quad100" :
		case "M_Drum556" :
			// The three magazine models share this case only to reach the ammunition check below;
			// the weapon-name suffixes apply just to the stocks.
			if (model != "M_Quad60" && model != "M_Quad100" && model != "M_Drum556")
			{
				switch (weaponToMatch)
				{
				case "MP40" :
					suffix = "_AK47";
					break;
				case "PP19" :
					suffix = "_AK47";
					break;
				case "Saiga12" :
					suffix = "_AK47";
					break;
				case "AK47" :
					suffix = "_AK47";
					break;
				case "M870" :
					suffix = "_M870";
					break;
				case "STENMKIIS" :
					suffix = "_Sten";
					break;
				case "MP5A3" :
					suffix = "_MP5A3";
					break;
				case "STG44" :
					suffix = "_STG44";
					break;
				}
			}
			
			if(GlobalControl.debugDisplay)
			{
				Debug.Log(" Substitution commencing");
			}
			
			// The ammunition check runs after the weapon match and overwrites its suffix. For
			// example, an AK47 chambered for Ammo_762x54 with S_ARStock loads "S_ARStockLarge",
			// not "S_ARStock_AK47".
			var ammo = GlobalControl.ACTIVEWEAPON.characteristics.ammunition.ammoType;
			switch(ammo)
			{
				case AmmoTypes.Ammo_338LM :
				case AmmoTypes.Ammo_30_06 :
				case AmmoTypes.Ammo_762x54 :
					suffix = "Large";
					break;
				default :
					break;
			}
			break;
		case "M_PistolDrum" :
		case "M_Pistol50Drum" :
		case "M_Extended9mm" :
			if (weaponToMatch == "Delisle")
				suffix = "Small";
			break;
		default :
			break;
		}
		
		GameObject prefab;
		
		// A null suffix concatenates as empty, so with no match this loads the bare model path.
		prefab = (GameObject)Resources.Load("pRail/" + model + suffix);
		
		if (prefab == null)
		{
			prefab = (GameObject)Resources.Load("pRail/" + model);
			Debug.LogWarning("Mesh substitution error, " + model + suffix + " does not exist!");
		}
		GameObject clone;
		clone = Object.Instantiate(prefab);
		// The clone is named after the requested model, not after whichever variant was loaded.
		clone.name = baseLogic.attachmentToLoad;
		Transform copyTransform;
		copyTransform = clone.transform;
		copyTransform.parent = gameObject.transform;
		switch (baseLogic.attachmentConnectionType)
		{
		case AttachmentConnectionType.Picatinny :
			copyTransform.rotation = gameObject.transform.rotation;
			copyTransform.position = gameObject.transform.position;
			break;
		case AttachmentConnectionType.Magazine :
			int ceePeefoNumberTwo = 0;
			// Only the local Z Euler angle is cleared; the prefab's X and Y angles are kept.
			Vector3 staticMangler = copyTransform.localEulerAngles;
			staticMangler.z = ceePeefoNumberTwo;
			copyTransform.localEulerAngles = staticMangler;
			// The override rotates this parent object, not the clone.
			if (manager.rotationOverride)
				copyTransform.parent.localRotation = manager.rotationOverride.localRotation;
			copyTransform.localPosition = Vector3.zero;
			break;
		case AttachmentConnectionType.Upgrade :
			copyTransform.localRotation = Quaternion.identity;
			copyTransform.localPosition = Vector3.zero;
			break;
		case AttachmentConnectionType.Stock :
		case AttachmentConnectionType.Barrel :
			copyTransform.localPosition = Vector3.zero;
			break;
		}
		// GetComponentsInChildren includes this object and the newly parented clone, so the
		// clone's markers are searched too.
		Component[] ceePeefoNumberOne = gameObject.GetComponentsInChildren(typeof(Transform));
		
		for (int b = 0; b<ceePeefoNumberOne.Length; b+=1)
		{
			string objName = ceePeefoNumberOne[b].gameObject.name;
			if((objName == "Z_AttachEnd") || (objName == "Z_AttachStart"))
			{
				Attachment_BaseLogic base2 = (Attachment_BaseLogic)gameObject.GetComponent(typeof(Attachment_BaseLogic));
				base2.RegisterBoundary((Transform)ceePeefoNumberOne[b]);
				// Only the first marker found is registered; the loop stops there.
				break;
			}
		}
		
		return clone;
		
	}
}
