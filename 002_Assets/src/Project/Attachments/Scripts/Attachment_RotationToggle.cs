/*
 * Folds or unfolds an attachment by rotating a hinge when the user swipes. InitAttachment must run
 * first, because it sets simManager and the hinge only on the sim-controls path. It finds the
 * rotation object under the parent, reparents this object onto its hinge child, and records the
 * hinge's rest rotation and the "Rot" child's rotation as the two end poses. HandleDown chooses
 * the swipe direction to test from the hinge's current pose and starts RotateHinge on a swipe,
 * which locks input while it animates.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class Attachment_RotationToggle : MonoBehaviour
{
	public string rotationObjectname;

	private GameObject rotationObject;

	public float swipeResistance = 0.25f;

	public AudioClip foldSound;

	public bool getSwipeFromRailDirection = true;

	public Direction upSwipeDirection;

	public Direction downSwipeDirection;

	/// <summary>
	/// The interpolation factor grows by 5 per second, so a fold takes about 0.2 s.
	/// </summary>
	private int rotateRate = 5;

	private bool userSwiped;

	private Transform hinge;

	private bool isAttachmentCollapsed = true;

	private Direction swipeDirectionToTest;

	private SimManager simManager;

	private Quaternion resetRotation;

	private Quaternion toggleRotation;

	private Attachment_BaseLogic baseAttachmentLogic;

	private SimWeaponManager weaponManager;

	private bool isInitDone;

	public virtual void InitAttachment()
	{
		if (isInitDone)
		{
			return;
		}
		baseAttachmentLogic = (Attachment_BaseLogic)gameObject.transform.parent.GetComponent(typeof(Attachment_BaseLogic));
		if (baseAttachmentLogic.useSimControls)
		{
			simManager = (SimManager)GameObject.FindWithTag("LocalControl").GetComponent(typeof(SimManager));
			// The rotation object is looked up by path: parent name, then "/", then
			// rotationObjectname.
			rotationObject = GameObject.Find(gameObject.transform.parent.name + "/" + rotationObjectname);
			if (getSwipeFromRailDirection)
			{
				// The down swipe is Right for every rail direction, and a Right rail uses Left for
				// up; any other rail value keeps the inspector directions.
				Direction railDirection = baseAttachmentLogic.GetRailDirection();
				if (railDirection == Direction.Up)
				{
					upSwipeDirection = Direction.Up;
					downSwipeDirection = Direction.Right;
				}
				else if (railDirection == Direction.Down)
				{
					upSwipeDirection = Direction.Down;
					downSwipeDirection = Direction.Right;
				}
				else if (railDirection == Direction.Left)
				{
					upSwipeDirection = Direction.Left;
					downSwipeDirection = Direction.Right;
				}
				else if (railDirection == Direction.Right)
				{
					upSwipeDirection = Direction.Left;
					downSwipeDirection = Direction.Right;
				}
			}
			if ((bool)baseAttachmentLogic)
			{
				weaponManager = (SimWeaponManager)GameObject.FindWithTag("LocalControl").GetComponent(typeof(SimWeaponManager));
			}
			// The "Rot" child supplies the unfolded pose. Any other child becomes the hinge, and
			// if there are several, the last one wins.
			foreach (Transform child in rotationObject.transform)
			{
				if (child.name.Contains("Rot"))
				{
					toggleRotation = child.rotation;
					continue;
				}
				gameObject.transform.parent = child;
				hinge = child;
				resetRotation = hinge.rotation;
			}
		}
		gameObject.name = "C_Attachment";
		isInitDone = true;
	}

	public virtual IEnumerator HandleDown()
	{
		// The direction is picked only while the shared static flag is false, then kept until
		// something clears it.
		if (!SimManager.OFFSETDONE)
		{
			SimManager.OFFSETDONE = true;
			// Exact quaternion equality: only the untouched rest pose counts as collapsed here.
			if (hinge.rotation == resetRotation)
			{
				swipeDirectionToTest = upSwipeDirection;
			}
			else
			{
				swipeDirectionToTest = downSwipeDirection;
			}
		}
		if (simManager.TestForSwipe(swipeResistance, swipeDirectionToTest))
		{
			yield return StartCoroutine(RotateHinge());
		}
	}

	public virtual IEnumerator RotateHinge()
	{
		simManager.LockInput(true);
		simManager.RecacheInitialHitPoint();
		if ((bool)baseAttachmentLogic)
		{
			baseAttachmentLogic.OnDeploy();
		}
		// The state starts true, so the first swipe moves the hinge to toggleRotation.
		isAttachmentCollapsed = !isAttachmentCollapsed;
		Quaternion dest = default(Quaternion);
		if (isAttachmentCollapsed)
		{
			dest = resetRotation;
		}
		else
		{
			dest = toggleRotation;
		}
		Quaternion src = hinge.rotation;
		float i = 0f;
		simManager.PlaySound(foldSound);
		while (i < 1f)
		{
			// i can pass 1, but Quaternion.Slerp clamps t, so the last frame lands exactly on
			// dest.
			i += Time.deltaTime * (float)rotateRate;
			hinge.rotation = Quaternion.Slerp(src, dest, i);
			yield return null;
		}
		simManager.LockInput(false);
	}
}
