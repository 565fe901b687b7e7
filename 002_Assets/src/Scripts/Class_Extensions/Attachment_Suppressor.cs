/*
 * Switches weapon suppression when a suppressor attachment is initialised and again when it is
 * removed. In menu, simulator and upgrade modes this goes through the weapon manager, and in any
 * mode through the range gun handler if one exists. Preview-only attachments change nothing.
 */
using UnityEngine;

[System.Serializable]
public class Attachment_Suppressor : MonoBehaviour
{

	public virtual void InitAttachment ()
	{
		Attachment_BaseLogic baseLogic = (Attachment_BaseLogic)gameObject.GetComponent(typeof(Attachment_BaseLogic));
		
		if (!baseLogic.previewOnly)
		{
			switch (GlobalControl.CURRENTGAMEMODE)
			{
			case GameMode.Menu :
			case GameMode.Simulator :
			case GameMode.Upgrades :
				SimWeaponManager manager = (SimWeaponManager)GameObject.FindWithTag("LocalControl").GetComponent(typeof(SimWeaponManager));
				// ToggleWeaponSuppression flips the state, so this call and the one in
				// KillAttachment have to stay paired.
				manager.ToggleWeaponSuppression();
				break;
			}
			
			// This runs in every game mode, but only when an object tagged "Gun" carrying a
			// RangeGunHandler exists.
			GameObject gun = GameObject.FindWithTag("Gun");
			if (gun)
			{
				RangeGunHandler root = (RangeGunHandler)gun.GetComponent(typeof(RangeGunHandler));
				if (root)
				{
					RangeGunHandler weapon = (RangeGunHandler)root.GetComponent(typeof(RangeGunHandler));
					weapon.AttachSuppresor();
				}
			}
		}
	}

	public virtual void KillAttachment ()
	{
		switch (GlobalControl.CURRENTGAMEMODE)
		{
		case GameMode.Menu :
		case GameMode.Simulator :
		case GameMode.Upgrades :
			Attachment_BaseLogic baseLogic = (Attachment_BaseLogic)gameObject.GetComponent(typeof(Attachment_BaseLogic));
			
			if (!baseLogic.previewOnly)
			{
				SimWeaponManager manager = (SimWeaponManager)GameObject.FindWithTag("LocalControl").GetComponent(typeof(SimWeaponManager));
				manager.ToggleWeaponSuppression();
			}
			break;
		}
	}
}
