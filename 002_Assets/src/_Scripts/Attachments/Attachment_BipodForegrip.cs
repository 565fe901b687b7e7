/*
 * Drives an attachment with two independent animated states: a single tap toggles deployedA
 * through tapAnimation, and a swipe toggles deployedB through swipeAnimation. InitAttachment must
 * run first to find the sim manager and the Animation on the loaded attachment. Each toggle plays
 * its clip forward to deploy or backward from the end to retract, and keeps input locked until the
 * clip finishes.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Attachment_BipodForegrip : MonoBehaviour {
	
	private Attachment_BaseLogic baseLogic;
	private SimManager simManager;
	
	public string tapAnimation;
	public string swipeAnimation;
	public float swipeResistance;
	
	/// <summary>
	/// Only deployedB changes which swipe direction HandleDown expects.
	/// </summary>
	private bool deployedA;
	private bool deployedB;
	private Direction railDirection;
	
	private Animation myAnimation;
	
	private GameObject attachmentObject;
	
	private bool didSwipe;
	
	private bool isInitDone;
	
	public virtual void InitAttachment(){
		
		if (isInitDone) return;
		
		baseLogic = (Attachment_BaseLogic)gameObject.transform.parent.GetComponent(typeof(Attachment_BaseLogic));
		if (baseLogic.useSimControls){
			simManager = (SimManager)GameObject.FindWithTag("LocalControl").GetComponent(typeof(SimManager));
			// The animated object is the child of this object's parent whose name is
			// baseLogic.attachmentToLoad.
			attachmentObject = (GameObject)gameObject.transform.parent.transform.Find(baseLogic.attachmentToLoad).gameObject;
			myAnimation = attachmentObject.GetComponent<Animation>();
			railDirection = baseLogic.GetRailDirection();
		}
		
		isInitDone = true;
		
	}
	
	public virtual void HandleDown(){
		
		Direction direction;
		
		direction = GetSwipeDirection();
		
		if(simManager.TestForSwipe(swipeResistance, direction)){
			// Marks the gesture so the release that follows is not also read as a tap.
			didSwipe = true;
			StartCoroutine(HandleSwipe());
		}
		
	}
	
	public virtual void HandleRelease(){
		if(didSwipe){
			didSwipe = false;
		}else if(simManager.GetTapCount() == 1){
			StartCoroutine(HandleTap());
		}
		
		// Both branches call OnDeploy, so it runs on every release, whether it was a swipe or a
		// tap.
		if (deployedB){
			baseLogic.OnDeploy();
		}else{ 
			baseLogic.OnDeploy();
		}
		
	}
	
	public virtual IEnumerator HandleTap(){
		
		simManager.LockInput(true);
		
		deployedA = !deployedA;
		
		if(deployedA){
			myAnimation.Rewind(tapAnimation);
			myAnimation[tapAnimation].speed = 1;
		}else{
			// Retracting plays the same clip backward from its end.
			myAnimation[tapAnimation].time = myAnimation[tapAnimation].length;
			myAnimation[tapAnimation].speed = -1;
		}
		
		myAnimation.Play(tapAnimation);
		
		yield return StartCoroutine(simManager.AnimationWait(attachmentObject));

		simManager.LockInput(false);
		
		
	}
	
	public virtual IEnumerator HandleSwipe(){
		
		simManager.LockInput(true);
		
		deployedB = !deployedB;
		
		if(deployedB){
			myAnimation.Rewind(swipeAnimation);
			myAnimation[swipeAnimation].speed = 1;
		}else{
			myAnimation[swipeAnimation].time = myAnimation[swipeAnimation].length;
			myAnimation[swipeAnimation].speed = -1;
		}
		
		myAnimation.Play(swipeAnimation);
		
		yield return StartCoroutine(simManager.AnimationWait(attachmentObject));

		simManager.LockInput(false);
		
		
	}
	
	/// <summary>
	/// On vertical rails, Down deploys and Up retracts; on horizontal rails, Right deploys and Left
	/// retracts. For example, a Left rail that is not yet deployed expects Right.
	/// </summary>
	public virtual Direction GetSwipeDirection(){
		Direction direction = default(Direction);
		
		if(railDirection == Direction.Up){
			if(deployedB) direction = Direction.Up;else direction = Direction.Down;
		}else if (railDirection == Direction.Down){
			if(deployedB) direction = Direction.Up;else direction = Direction.Down;
		}else if (railDirection == Direction.Left){
			if(deployedB) direction = Direction.Left;else direction = Direction.Right;
		}else if (railDirection == Direction.Right){
			if(deployedB) direction = Direction.Left;else direction = Direction.Right;
		}
		
		
		return direction;
		
	}
	
}
