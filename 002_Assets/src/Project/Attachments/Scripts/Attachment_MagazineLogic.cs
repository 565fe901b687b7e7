/*
 * Changes a weapon's magazine capacity when this attachment is initialized. It uses
 * SimWeaponManager on the object tagged "LocalControl" when the sibling Attachment_BaseLogic has
 * useSimControls set, and RangeGunHandler on the object tagged "Gun" otherwise. A native magazine
 * adds its capacity to the existing value, and any other magazine replaces it.
 */
using System;
using UnityEngine;

[Serializable]
public class Attachment_MagazineLogic : MonoBehaviour
{
	public int myMagazineCapacity;

	public bool isNativeMag;

	private bool isInitDone;

	public virtual void InitAttachment()
	{
		if (isInitDone)
		{
			return;
		}
		Attachment_BaseLogic attachment_BaseLogic = (Attachment_BaseLogic)gameObject.GetComponent(typeof(Attachment_BaseLogic));
		if (!attachment_BaseLogic.previewOnly)
		{
			if (attachment_BaseLogic.useSimControls)
			{
				SimWeaponManager simWeaponManager = (SimWeaponManager)GameObject.FindWithTag("LocalControl").GetComponent(typeof(SimWeaponManager));
				if (isNativeMag)
				{
					// Capacity is zeroed first, then set to whatever GetAmmo reports after that
					// reset plus myMagazineCapacity.
					simWeaponManager.AlterMagazineCapacity(0);
					simWeaponManager.AlterMagazineCapacity(simWeaponManager.GetAmmo() + myMagazineCapacity);
				}
				else
				{
					simWeaponManager.AlterMagazineCapacity(myMagazineCapacity);
				}
			}
			else
			{
				GameObject gunObject = GameObject.FindWithTag("Gun");
				if ((bool)gunObject)
				{
					RangeGunHandler rangeGunHandler = (RangeGunHandler)gunObject.GetComponent(typeof(RangeGunHandler));
					if ((bool)rangeGunHandler)
					{
						if (isNativeMag)
						{
							// The native magazine adds to the current maximum (20 + 10 gives 30);
							// the else branch overwrites it.
							rangeGunHandler.AlterMagazineCapacity(rangeGunHandler.maxMagCapacity + myMagazineCapacity);
						}
						else
						{
							rangeGunHandler.AlterMagazineCapacity(myMagazineCapacity);
						}
					}
				}
			}
		}
		// This is set even for preview-only attachments, so a later call never applies the
		// capacity.
		isInitDone = true;
	}

	public virtual void KillAttachment()
	{
		// Only the sim-controls path is reset; capacity changed through RangeGunHandler is left as
		// is.
		if (((Attachment_BaseLogic)gameObject.GetComponent(typeof(Attachment_BaseLogic))).useSimControls)
		{
			((SimWeaponManager)GameObject.FindWithTag("LocalControl").GetComponent(typeof(SimWeaponManager))).AlterMagazineCapacity(0);
		}
	}
}
