/*
 * Controls a bipod with two independent motions, fold and extend, each a clip on the loaded model
 * played forward or backward. InitAttachment caches the base logic, sim manager and animation,
 * takes the rail direction and moves this collider under a hinge. HandleDown asks the two
 * direction methods which swipe would toggle each motion and starts the matching coroutine. That
 * coroutine flips its flag, plays its clip, waits, then notifies the base logic.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Attachment_TacticalBipod : MonoBehaviour
{

	private Attachment_BaseLogic baseLogic;
	private SimManager simManager;
	public string extendAnimation;
	public string foldAnimation;
	public float swipeResistance;
	public bool reverseSwipeDirection;
	public bool foldsTowardsWeapon = false;
	/// <summary>
	/// deployedA tracks the fold clip and deployedB the extend clip; true means that clip was last
	/// played forward.
	/// </summary>
	private bool deployedA = false;
	private bool deployedB = false;
	private Direction railDirection;
	private Animation myAnimation;
	private GameObject attachmentObject;
	public string parentObj;
	private bool isInitDone;

	public Attachment_TacticalBipod ()
	{
	}
	
	public virtual void InitAttachment ()
	{
		if(isInitDone)
			return;
		
		baseLogic = (Attachment_BaseLogic)transform.parent.GetComponent(typeof(Attachment_BaseLogic));
		
		if (baseLogic.useSimControls)
		{
			simManager = (SimManager)GameObject.FindWithTag("LocalControl").GetComponent(typeof(SimManager));
			attachmentObject = transform.parent.transform.Find(baseLogic.attachmentToLoad).gameObject;
			myAnimation = attachmentObject.GetComponent<Animation>();
			railDirection = baseLogic.GetRailDirection();
			// The rail direction is reversed once here, so every later direction lookup uses the
			// reversed value.
			if (reverseSwipeDirection)
				railDirection = ReverseSwipeDirection(railDirection);
				
			Debug.Log(" RailDirection is NOw " + railDirection);
			
			Transform parentTransform = null;
			
			// An empty name falls back to "Z_LHinge"; if the named child is missing, the collider
			// keeps its current parent.
			if(parentObj == string.Empty)
				parentObj = "Z_LHinge";
	
			parentTransform = attachmentObject.transform.Find(parentObj);
			if(parentTransform)
				gameObject.transform.parent = parentTransform;
		}
		gameObject.name = "C_Attachment";
		isInitDone =true;
	}

	public virtual void HandleDown ()
	{
		Direction swipeDirectionA = GetSwipeDirectionA();
		Direction swipeDirectionB = GetSwipeDirectionB();
		
		// Fold is tested first, so when both methods return the same direction only the fold runs.
		// For example, on a Left rail with both flags false, both return Right.
		if (simManager.TestForSwipe(swipeResistance, swipeDirectionA))
		{
			// The coroutine is not awaited, so HandleDown returns while the animation is still
			// playing.
			simManager.LockInputUntilRelease();
			StartCoroutine(HandleFold());
		}
		else if (simManager.TestForSwipe(swipeResistance, swipeDirectionB))
		{
			simManager.LockInputUntilRelease();
			StartCoroutine(HandleExtend());
		}
	}

	public virtual IEnumerator HandleFold ()
	{
		simManager.LockInput(true);
		// The flag flips before playing: true plays from the start at speed 1, false starts at the
		// clip's end at speed -1.
		deployedA = !deployedA;
		if (deployedA) {
			myAnimation.Rewind(foldAnimation);
			myAnimation[foldAnimation].speed = 1.0f;
		}
		else {
			myAnimation[foldAnimation].time = myAnimation[foldAnimation].length;
			myAnimation[foldAnimation].speed = -1.0f;
		}
		myAnimation.Play(foldAnimation);
		yield return StartCoroutine(simManager.AnimationWait(attachmentObject));
		baseLogic.OnPositionChange();
		simManager.LockInput(false);
		
	}

	public virtual IEnumerator HandleExtend ()
	{
		simManager.LockInput(true);
		deployedB = !deployedB;
		
		if (deployedB)
		{
			myAnimation.Rewind(extendAnimation);
			myAnimation[extendAnimation].speed = 1.0f;
		}
		else
		{
			myAnimation[extendAnimation].time = myAnimation[extendAnimation].length;
			myAnimation[extendAnimation].speed = -1.0f;
		}
		myAnimation.Play(extendAnimation);
		yield return StartCoroutine(simManager.AnimationWait(attachmentObject));
		baseLogic.OnPositionChange();
		simManager.LockInput(false);
	}

	public virtual Direction GetSwipeDirectionA ()
	{
		Direction result = default(Direction);
		switch (railDirection)
		{
		case Direction.Up :
			// On an Up rail, the swipe is Up while deployedA is false. Once deployedA is true it
			// becomes Left, or Right if foldsTowardsWeapon is set.
			if (deployedA) {
				if (foldsTowardsWeapon)
					result = Direction.Right;
				else
					result = Direction.Left;
			} else {
				result = Direction.Up;
			}
			break;
			
		case Direction.Down :
			if (deployedA) {
				if(foldsTowardsWeapon)
					result = Direction.Left;
				else
					result = Direction.Right;
			} else {
				result = Direction.Down;
			}
			break;
			
		case Direction.Left :
			// On Left and Right rails, foldsTowardsWeapon is ignored: the swipe is Left when
			// deployedA is set, else Right.
			result = (deployedA) ? Direction.Left : Direction.Right;
			break;
		case Direction.Right :
			result = (deployedA) ? Direction.Left : Direction.Right;
			break;
		}
		return result;
	}

	public virtual Direction GetSwipeDirectionB ()
	{
		Direction result = default(Direction);
		switch (railDirection)
		{
		case Direction.Up :
			// With deployedA set, extending follows the rail axis: Up while deployedB is false,
			// Down while it is true. Otherwise the swipe is sideways; for example, with every flag
			// false it is Left.
			if (deployedA) {
				result = (deployedB) ? Direction.Down : Direction.Up;
			} else {
				if (deployedB) {
					if (foldsTowardsWeapon)
						result = Direction.Left;
					else
						result = Direction.Right;
				} else {
					if (foldsTowardsWeapon)
						result = Direction.Right;
					else
						result = Direction.Left;
				}
			}
			break;
		case Direction.Down :
			if (deployedA) {
				result = (deployedB) ? Direction.Up : Direction.Down;
			} else {
				if (deployedB) {
					if (foldsTowardsWeapon)
						result = Direction.Right;
					else
						result = Direction.Left;
				} else {
					if (foldsTowardsWeapon)
						result = Direction.Left;
					else
						result = Direction.Right;
				}
			}
			break;
		case Direction.Left :
			if (deployedA) {
				// Both branches match, so on side rails only deployedB matters: Left when set,
				// else Right.
				result = (deployedB) ? Direction.Left : Direction.Right;
			} else {
				result = (deployedB) ? Direction.Left : Direction.Right;
			}
			break;
		case Direction.Right :
			if (deployedA) {
				result = (deployedB) ? Direction.Left : Direction.Right;
			} else {
				result = (deployedB) ? Direction.Left : Direction.Right;
			}
			break;
		}
		return result;
	}

	public virtual Direction ReverseSwipeDirection (Direction result)
	{
		// Opposite directions are swapped in pairs; any other value yields default(Direction), as
		// unhandled rails also do in the two lookups above.
		Direction newValue = default(Direction);
		
		switch (result)
		{
			case Direction.Left:
				newValue = Direction.Right;
				break;
			case Direction.Right:
				newValue = Direction.Left;
				break;
			case Direction.Up:
				newValue = Direction.Down;
				break;
			case Direction.Down:
				newValue = Direction.Up;
				break;
		}
		return newValue;
	}
}
