/*
 * Toggles a hinged attachment between two positions with a swipe. InitAttachment caches the
 * managers and the loaded model, found by name under the base logic's object, and moves this
 * collider under the model's hinge. HandleDown checks for a swipe in the direction that fits the
 * current state and runs ToggleAnimation. ToggleAnimation plays the model's clip forward or
 * backward while input is locked.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Attachment_SwipeAnimationToggle : MonoBehaviour
{
	public float swipeResistance = 0.025f;
	public AudioClip toggleSound;
	public Direction deployDirection = Direction.Right;
	public Direction resetDirection = Direction.Left;
	private SimManager simManager;
	private SimWeaponManager weaponManager;
	private Attachment_BaseLogic baseLogic;
	private GameObject @object;
	private string toggleAnimation;
	public string animatedObjectName = "Z_Hinge";
	public bool isInitialised = false;

	public Attachment_SwipeAnimationToggle ()
	{
	}
	
	public virtual void InitAttachment ()
	{
		// Later calls return at once; after the first call this object's parent may be the hinge
		// rather than the base logic's object.
		if(isInitialised)
			return;
		
		baseLogic = (Attachment_BaseLogic)transform.parent.GetComponent(typeof(Attachment_BaseLogic));
		
		Transform animatedObject;
		
		animatedObject = baseLogic.gameObject.transform.Find(baseLogic.attachmentToLoad);
		
		@object = animatedObject.gameObject;
		// simManager and toggleAnimation are assigned only on this path, and both HandleDown and
		// ToggleAnimation read them.
		if (baseLogic.useSimControls)
		{
			GameObject LocalControl = GameObject.FindWithTag("LocalControl");
			simManager = (SimManager)LocalControl.GetComponent(typeof(SimManager));
			weaponManager = (SimWeaponManager)LocalControl.GetComponent(typeof(SimWeaponManager));
			toggleAnimation = @object.GetComponent<Animation>().clip.name;
			gameObject.transform.parent = animatedObject.Find(animatedObjectName);
		}
		
		gameObject.name = "C_Attachment";
		
		isInitialised = true;
	}

	public virtual IEnumerator HandleDown ()
	{
		Direction swipeDirectionToTest;
		if (baseLogic.isDeployed)
			swipeDirectionToTest = resetDirection;
		else
			swipeDirectionToTest = deployDirection;
		
		if (simManager.TestForSwipe(swipeResistance, swipeDirectionToTest))
			yield return StartCoroutine(ToggleAnimation());
	}

	public virtual IEnumerator ToggleAnimation ()
	{
		simManager.LockInput(true);
		if (baseLogic.isDeployed == false)
		{
			@object.GetComponent<Animation>().Rewind(toggleAnimation);
			@object.GetComponent<Animation>()[toggleAnimation].speed = 1.0f;
		}
		else
		{
			// When deployed, the clip starts at its end and plays at speed -1, so it runs back to
			// the first frame.
			@object.GetComponent<Animation>()[toggleAnimation].time = @object.GetComponent<Animation>()[toggleAnimation].length;
			@object.GetComponent<Animation>()[toggleAnimation].speed = -1.0f;
		}
		
		// This class never changes isDeployed itself; the next HandleDown reads it from the base
		// logic after OnDeploy.
		baseLogic.OnDeploy();
		simManager.PlaySound(toggleSound);
		@object.GetComponent<Animation>().Play(toggleAnimation);
		yield return StartCoroutine(simManager.AnimationWait(@object));
		simManager.LockInput(false);
	}
}
