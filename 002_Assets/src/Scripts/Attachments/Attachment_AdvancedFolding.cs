using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using JsonFx.Json;

//Implimentation of the fold-out-and-then-rotate grip on the IMWS

[System.Serializable]
public class Attachment_AdvancedFolding : MonoBehaviour
{
	//---- Initial values ----//
	public string animationA; //The first (primary) animation (always tested, acts as main deployment animation if the second is not specified).
	public string animationExtend; //For certain IMWS Schematics, the second animation slides the deploy pin outwards before folding.

	public float swipeResistanceA = 0.025f; //How easily the user can swipe (if at all).

	public Direction swipeDeploy = Direction.Right; //Directional settings for swiping; certain folders with slide deploy points out and open first.
	public Direction swipeReset = Direction.Left;

	public AudioClip soundSwipe; //Sound played when we swipe.

	//---- Private class variables ----//
	private bool deployedA;

	//---- 'B' Values ----//
	public string animationB; //The second (set of optional) animation. Scrubbed through, forwards and backwards by the user, once the first (primary) animation has been deployed.
	public float swipeResistanceB = 0.025f;
	
	public int frameCount; //How many frames up until the animation hits it's target. These are usually notch/gradiated actions, which the user can scrub through.

	public Direction swipeAdvance;
	public Direction swipeRewind;

	public AudioClip soundScrub;
	
	private float frameGradiation; //Step-point between frames on the secondary animation (if applicable).
	private float pastTime; //Point in time on the animation file.
	
	private int currentIndex; //What animation frame are we currently up to?
	
	//---- Private class variables ----//
	private Animation myAnimation;
	private Attachment_BaseLogic baseLogic;

	private SimManager simManager;
	
	private int inputRestrictedTo;
	
	private bool isInitDone;
	
	//----------------//
	// INIT FUNCTIONS //
	//----------------//

	public virtual void InitAttachment() 
	{
		if (isInitDone == true) return; //Stop spamming the init function from being called, especially from substitute mesh.

		baseLogic = (Attachment_BaseLogic)transform.parent.GetComponent(typeof(Attachment_BaseLogic));
		
		if (baseLogic.useSimControls == true)
		{
			GameObject localWrapper = GameObject.FindWithTag("LocalControl");
			
			simManager = (SimManager)localWrapper.GetComponent(typeof(SimManager));
			
			Transform myAttachment = transform.parent.transform.Find(baseLogic.attachmentToLoad); //So that we can glean, both the hinge and scrub animation component.
			myAnimation = myAttachment.GetComponent<Animation>() as Animation;

			Transform zHinge = myAttachment.Find("Z_Hinge");
			
			if (zHinge != null) transform.parent = zHinge; //Move the scrub over, to be a child of the base a3hinge.

			frameGradiation = (myAnimation[animationB].length / frameCount); //What distance is each frame?
			myAnimation[animationB].speed = 0.0f;
		}

		gameObject.name = "C_Attachment"; //make sure client always sees the same thing, regardless of what the user has named the mesh.

		isInitDone = true;
	}

	public virtual void HandleDown()
	{
		switch(inputRestrictedTo)
		{
			case 0:
				TestForSwipe ();
				TestForScrub();
			break;

			case 1: //Only test for the deployment scrub.
				TestForSwipe ();
			break;

			case 2: //Only test for the magnification scrub.
				TestForScrub();
			break;
		}
	}

	public virtual void HandleRelease()
	{
		inputRestrictedTo = 0; //Unpack our internal restriction.
	}
	
	//--------------------------------//
	//General swipe-handling functions//
	//--------------------------------//
	
	public virtual void TestForSwipe()
	{
		//For those just using animation A (primary) only - first testing if it's been deployed.
		bool testCondA = true;
		Direction directionToTestFor = Direction.Right;

		if (testCondA == (deployedA == true))
		{
			directionToTestFor = swipeReset;
			if (simManager.TestForSwipe(swipeResistanceA/2.0f, directionToTestFor) == true) inputRestrictedTo = 1;
			if (simManager.TestForSwipe(swipeResistanceA, directionToTestFor) == true) StartCoroutine(ToggleExtendAnimation());
		}
		else if (testCondA == (baseLogic.isDeployed == true)) //We're folded down, but not extended out yet.
		{
			if (simManager.TestForSwipe(swipeResistanceA/2.0f, swipeReset) == true || simManager.TestForSwipe(swipeResistanceA/2.0f, swipeDeploy) == true) inputRestrictedTo = 1;
			if (simManager.TestForSwipe(swipeResistanceA, swipeReset) == true) StartCoroutine(ToggleFoldAnimation());
			if (simManager.TestForSwipe(swipeResistanceA, swipeDeploy) == true) StartCoroutine(ToggleExtendAnimation());
		}
		else if (testCondA == !baseLogic.isDeployed) //Entirely stowed away.
		{
			directionToTestFor = swipeDeploy;
			if (simManager.TestForSwipe(swipeResistanceA/2.0f, directionToTestFor) == true) inputRestrictedTo = 1;
			if (simManager.TestForSwipe(swipeResistanceA, directionToTestFor) == true) StartCoroutine(ToggleFoldAnimation());
		}
	}
	
	public virtual void TestForScrub()
	{
		Direction directionToTestFor = Direction.None;
		
		bool isTouching = false;

		//If we're flinging all the way past the drag anyway, let's just make that our intended animation.
		if (simManager.TestForSwipe(swipeResistanceA/2.0f, swipeAdvance) == true || simManager.TestForSwipe(swipeResistanceB/2.0f, swipeRewind) == true) inputRestrictedTo = 2;

		if (simManager.TestForSwipe(swipeResistanceB, swipeAdvance) == true)
		{
			isTouching = true;
			directionToTestFor = swipeAdvance;
		}
		else if (simManager.TestForSwipe(swipeResistanceB, swipeRewind) == true)
		{
			isTouching = true;
			directionToTestFor = swipeRewind;
		}

		if (isTouching == true)
		{
			simManager.LockInput(true);
			
			isTouching = false;
			
			ScrubAnimation(directionToTestFor);
			
			simManager.LockInput(false);
			simManager.RecacheInitialHitPoint();
		}
	}
	
	public virtual void ScrubAnimation(Direction directionSwiped)
	{
		bool animateAtBounds = false;
		
		myAnimation[animationB].time = pastTime;
		
		if (directionSwiped == swipeRewind)
		{
			if (currentIndex - 1 >= 0) //Limit animation to bounds
			{
				myAnimation[animationB].time = (myAnimation[animationB].time - frameGradiation);
				--currentIndex;
			}
			else animateAtBounds = true;
		}
		else if (directionSwiped == swipeAdvance)
		{
			if (currentIndex + 1 <= frameCount) //Limit animation to bounds
			{
				myAnimation[animationB].time = (myAnimation[animationB].time + frameGradiation);
				++currentIndex;
			}
			else animateAtBounds = true;
		}
		
		if (animateAtBounds == false)
		{
			pastTime = myAnimation[animationB].time;
			myAnimation.Play();
			myAnimation.Sample();
			if (currentIndex % 2 != 0 || currentIndex == 0 || currentIndex == frameCount) simManager.PlaySound(soundScrub);
			myAnimation.Stop();
		}
	}

	//--------------------------------------//
	//---- Toggle weapon hinge animation ---//
	//--------------------------------------//
	
	public virtual IEnumerator ToggleFoldAnimation()
	{
		simManager.LockInput(true);
		
		baseLogic.OnDeploy();

		//Reset whatever animation we're running so that stopping the backwards animation clip doesn't break...
		//...the forwards animation clip (and vice-versa).
		
		if (baseLogic.isDeployed == false)
		{
			myAnimation.Rewind(animationA);
			myAnimation[animationA].speed = 1.0f; 
		}
		else
		{
			myAnimation[animationA].time = myAnimation[animationA].length; 
			myAnimation[animationA].speed = -1.0f; 
		}
		
		simManager.PlaySound(soundSwipe);

		myAnimation.Play(animationA);

		yield return StartCoroutine(simManager.AnimationWait(myAnimation.gameObject));
		
		baseLogic.OnPositionChange();
		
		simManager.RecacheInitialHitPoint();
		
		simManager.LockInput(false);
	}

	public virtual IEnumerator ToggleExtendAnimation()
	{
		simManager.LockInput(true);

		deployedA = !deployedA;

		//Reset whatever animation we're running so that stopping the backwards animation clip doesn't break...
		//...the forwards animation clip (and vice-versa).
		
		if (deployedA == true)
		{
			myAnimation.Rewind(animationExtend);
			myAnimation[animationExtend].speed = 1.0f; 
		}
		else
		{
			myAnimation[animationExtend].time = myAnimation[animationExtend].length; 
			myAnimation[animationExtend].speed = -1.0f; 
		}
		
		simManager.PlaySound(soundSwipe);

		myAnimation.Play(animationExtend);

		yield return StartCoroutine(simManager.AnimationWait(myAnimation.gameObject));
		
		baseLogic.OnPositionChange();
		
		simManager.RecacheInitialHitPoint();
		
		simManager.LockInput(false);
	}
}
