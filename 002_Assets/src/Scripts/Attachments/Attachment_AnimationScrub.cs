using UnityEngine;
using JsonFx.Json;

// Attachment class to handle the IMWS front grip toggle animation.

[System.Serializable]
public class Attachment_AnimationScrub : MonoBehaviour
{
	private SimManager simManager; //Manager to reference when dispatching, for example, player sound effects.

	public string animatedObjectName; //The widget we're trying to turn.
	
	private GameObject animatedObject; //...which we will find at init, to increase code safety.
	
	public int frameCount; //How many frames up until the animation hits it's target. These are usually gradiated actions, which the user can scrub through.
	
	public float swipeResistance = 0.1f; //How easily the user can scrub the animation.
	
	public Direction forwardDirection = Direction.Right;
	public Direction backwardsDirection = Direction.Left;

	public AudioClip clickSound; //What noise do we make when this animation is played?
	
	public Transform colliderParent; //This is where we will be 'parented to' when working in-scene.
	
	//---- Private variables ----//
	
	private string animationName;
	
	private float frameGradiation; //Step-point between frames.
	private float pastTime; //Point in time on the animation file.
	
	private int currentIndex; //What animation frame are we currently up to?
	
	//-------------------------------//
	//---- Unity-initiated Funcs ----//
	//-------------------------------//
	
	public virtual void InitAttachment()
	{
		if (GlobalControl.CURRENTGAMEMODE == GameMode.Simulator || GlobalControl.CURRENTGAMEMODE == GameMode.Menu)
		{
			animatedObject = GameObject.Find(animatedObjectName);
			
			//As this is a cast-off component, we need to find the mesh we're actually manipulating! Even if it's a child.
			
			if (colliderParent != null) gameObject.transform.parent = colliderParent;
			
			animationName = animatedObject.GetComponent<Animation>().clip.name;
			
			frameGradiation = animatedObject.GetComponent<Animation>()[animationName].length / frameCount; //What distance is each frame?
			animatedObject.GetComponent<Animation>()[animationName].speed = 0.0f; //Our current time setting will choose which frame to render.
			
			gameObject.name = "C_Attachment";
			simManager = (SimManager)GameObject.FindWithTag("LocalControl").GetComponent(typeof(SimManager));
		}
	}
	
	public virtual void HandleDown()
	{
		Direction directionToPass = Direction.None;
		
		bool isTouching = false;
		
		if (simManager.TestForSwipe(swipeResistance, forwardDirection) == true)
		{
			isTouching = true;
			directionToPass = forwardDirection;
		}
		else if (simManager.TestForSwipe(swipeResistance, backwardsDirection) == true)
		{
			isTouching = true;
			directionToPass = backwardsDirection;
		}
		
		if (isTouching == true)
		{
			isTouching = false;

			simManager.LockInput(true);
			AdjustAnimation(directionToPass);
			simManager.LockInput(false);

			simManager.RecacheInitialHitPoint();
		}
	}

	public virtual void AdjustAnimation(Direction directionSwiped)
	{
		bool animateAtBounds = false;

		animatedObject.GetComponent<Animation>()[animationName].time = pastTime;

		if (directionSwiped == backwardsDirection)
		{
			if (currentIndex - 1 >= 0)
			{
				animatedObject.GetComponent<Animation>()[animationName].time = (animatedObject.GetComponent<Animation>()[animationName].time - frameGradiation);
				--currentIndex;
			}
			else animateAtBounds = true;
		}
		else if (directionSwiped == forwardDirection)
		{
			if (currentIndex + 1 <= frameCount)
			{
				animatedObject.GetComponent<Animation>()[animationName].time = (animatedObject.GetComponent<Animation>()[animationName].time + frameGradiation);
				++currentIndex;
			}
			else animateAtBounds = true;
		}

		if (animateAtBounds == false)
		{
			pastTime = animatedObject.GetComponent<Animation>()[animationName].time;
			animatedObject.GetComponent<Animation>().Play();
			animatedObject.GetComponent<Animation>().Sample();
			if (currentIndex % 2 != 0 || currentIndex == 0 || currentIndex == frameCount) simManager.PlaySound(clickSound);
			animatedObject.GetComponent<Animation>().Stop();
		}
	}
}
