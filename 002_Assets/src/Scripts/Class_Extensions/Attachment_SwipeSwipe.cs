/*
 * Drives a two-state swipe toggle on an animated object assigned in the inspector and keeps its
 * own deployed flag. InitAttachment runs only in menu and simulator modes. It caches the sim
 * manager and clip name, reparents this collider and, if deployed is already set, poses the object
 * at the clip's last frame. HandleDown tests for a swipe in the direction that fits the current
 * state. ToggleAnimation plays the clip forward or backward, flips the flag and reports the new
 * state to this object's components.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Attachment_SwipeSwipe : MonoBehaviour
{
	public GameObject @object;
	public float swipeResistance = 0.025f;
	public AudioClip toggleSound;
	public bool nativeAttachment = false;
	public Direction deployDirection = Direction.Right;
	public Direction resetDirection = Direction.Left;
	public bool deployed;
	public Transform colliderParent;
	private string toggleAnimation;
	private SimManager simManager;

	public Attachment_SwipeSwipe ()
	{
	}
	
	public virtual void InitAttachment ()
	{
		switch (GlobalControl.CURRENTGAMEMODE)
		{
		case GameMode.Menu :
		case GameMode.Simulator :
			GameObject LocalControl = GameObject.FindWithTag("LocalControl");
			simManager = (SimManager)LocalControl.GetComponent(typeof(SimManager));
			toggleAnimation = @object.GetComponent<Animation>().clip.name;
			// Without a colliderParent, the collider follows the animated object itself.
			if (!colliderParent)
				gameObject.transform.parent = @object.transform;
			else
				gameObject.transform.parent = colliderParent;
			gameObject.name = "C_Attachment";
			if (deployed)
			{
				// Setting the time to the clip length, enabling the state, sampling, then
				// disabling it applies the final frame at once without playing the clip.
				@object.GetComponent<Animation>()[toggleAnimation].time = @object.GetComponent<Animation>()[toggleAnimation].length;
				@object.GetComponent<Animation>()[toggleAnimation].enabled = true;
				@object.GetComponent<Animation>().Sample();
				@object.GetComponent<Animation>()[toggleAnimation].enabled = false;
			}
			break;
		}
	}

	public virtual IEnumerator HandleDown ()
	{
		Direction swipeDirectionToTest;
		if (deployed)
			swipeDirectionToTest = resetDirection;
		else
			swipeDirectionToTest = deployDirection;
			
		if (simManager.TestForSwipe(swipeResistance, swipeDirectionToTest))
			yield return StartCoroutine(ToggleAnimation());
	}

	public virtual IEnumerator ToggleAnimation ()
	{
		simManager.LockInput(true);
		Attachment_BaseLogic baseLogic = (Attachment_BaseLogic)gameObject.GetComponent(typeof(Attachment_BaseLogic));
		if (deployed == false)
		{
			@object.GetComponent<Animation>().Rewind(toggleAnimation);
			@object.GetComponent<Animation>()[toggleAnimation].speed = 1.0f;
		}
		else
		{
			@object.GetComponent<Animation>()[toggleAnimation].time = @object.GetComponent<Animation>()[toggleAnimation].length;
			@object.GetComponent<Animation>()[toggleAnimation].speed = -1.0f;
		}
		// The flag flips before the clip plays, so it already holds the target state while the
		// animation runs.
		deployed = !deployed;
		simManager.PlaySound(toggleSound);
		@object.GetComponent<Animation>().Play(toggleAnimation);
		yield return StartCoroutine(simManager.AnimationWait(@object));
		// Sent only after the wait, so receivers learn the new state once the animation has
		// finished.
		gameObject.SendMessage("OnAttachmentStateChange", deployed);
		simManager.LockInput(false);
	}
}
