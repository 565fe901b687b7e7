/*
 * Moves a sliding trigger along world z between two bound transforms and starts the firing
 * sequence once it reaches the max bound. Start finds the trigger, min and max transforms among
 * the children of Z_SlidingTriggerRoot and puts the C_SlidingTrigger collider under the trigger.
 * Each HandleDown call places the trigger from the current hit point plus an offset taken on the
 * first call. HandleRelease snaps the trigger back to the min bound and clears the static
 * SimManager.OFFSETDONE flag, so the next press takes a new offset.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class LogicSlidingTrigger : MonoBehaviour
{
	
	SimWeaponManager controllerWeaponManager;
	SimManager controllerSimManager;
	GunSimReceiverLogic logicController;

	Transform trigger;
	Transform triggerReset;
	Transform triggerMax;
	Transform triggerMin;
	
	float touchOffset;
	
	public virtual void Start()
	{
		controllerWeaponManager = (SimWeaponManager) gameObject.GetComponent(typeof(SimWeaponManager));
		controllerSimManager = (SimManager) gameObject.GetComponent(typeof(SimManager));
		
		// Start needs a SimWeaponManager on the same GameObject, because its receiver logic
		// controller runs the firing.
		logicController = controllerWeaponManager.receiverProperties.logicController;
		
		GameObject triggerRoot = null;
		Transform triggerRootTransform = null;
		Transform slidingTriggerParent = null;
		triggerRoot = GameObject.Find("Z_SlidingTriggerRoot");
		if(triggerRoot)
		{
			triggerRootTransform = triggerRoot.transform;
			
			foreach (Transform slidingTriggerParentTransform in triggerRootTransform)
			{
				string name = slidingTriggerParentTransform.name;
				
				slidingTriggerParent = slidingTriggerParentTransform;
				
				if(name == "Z_SlidingTrigger")
				{
					GameObject slidingTriggerCollider = GameObject.Find("C_SlidingTrigger");
					if(!slidingTriggerCollider)
					{
						// If neither C_SlidingTrigger nor C_Trigger exists, the component destroys
						// itself and stops the scan, and the trigger bounds stay unset.
						if(!RenameSlidingCollider())
						{
							Debug.Log(" couldn't rename/find the object");
							Destroy(this);
							break;
						}
					}
					/* 
					sets trigger variable to Z_SlidingTrigger, so we can move it around
					*/
					trigger = slidingTriggerParent;
					controllerWeaponManager.slidingTrigger = trigger.gameObject;
					
					/* triggerReset variable is unused */
					triggerReset = slidingTriggerParent;
					
					/* Set the parent of C_SlidingTrigger to Z_SlidingTrigger */
					GameObject.Find("C_SlidingTrigger").transform.parent = slidingTriggerParent;
				}
				else if(name == "Z_SlidingTriggerMax")
				{
					triggerMax = slidingTriggerParent;
				}
				else if(name == "Z_SlidingTriggerMin")
				{
					triggerMin = slidingTriggerParent;
				}
			}
		}
	}
	
	public virtual void HandleDown()
	{
		StartCoroutine(HandleSlidingTrigger());
	}
	
	/* Main method that calls the trigger firing sequence once trigger is pulled rear */
	public virtual IEnumerator HandleSlidingTrigger()
	{
		if(!SimManager.OFFSETDONE)
		{
			SimManager.OFFSETDONE = true;
			// The offset maps touch x onto trigger z. For example, a trigger at z 2 and an initial
			// hit x of 0.5 give an offset of 1.5, so a later hit x of 1 targets z 2.5 before
			// clamping.
			touchOffset = trigger.position.z - controllerSimManager.GetInitialHitPoint().x;
		}
		
		float zPos = Mathf.Clamp(touchOffset + controllerSimManager.GetTriggerHitPoint().x, triggerMin.position.z, triggerMax.position.z);
		Vector3 pos = trigger.position;
		pos.z = zPos;
		trigger.position = pos;
		// Clamping sets z exactly to the max bound whenever the target meets or passes it, which
		// starts the firing.
		if(Mathf.Approximately(trigger.position.z, triggerMax.position.z))
			yield return StartCoroutine(logicController.HandleFiring(true));
	}
	
	public virtual void HandleRelease()
	{
		/* Once trigger is released, return it to default z position, ready to preform another rear trigger pull */
		trigger.localPosition = triggerMin.localPosition;
		
		SimManager.OFFSETDONE = false;
	}
	
	
	/// <summary>
	/// Renames C_Trigger so that the later Find call for C_SlidingTrigger locates it, and returns
	/// false when C_Trigger does not exist.
	/// </summary>
	public virtual bool RenameSlidingCollider()
	{
		GameObject collider = GameObject.Find("C_Trigger");
		if(collider)
		{
			collider.name = "C_SlidingTrigger";
			return true;
		}
		else
		{
			Debug.LogWarning("SlidingCollider not set up properly");
			return false;
		}
	}
	
	public virtual void Main() {}
}
