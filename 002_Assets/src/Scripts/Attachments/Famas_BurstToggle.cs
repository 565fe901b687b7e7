[System.Serializable]
public class Famas_BurstToggle : UnityEngine.MonoBehaviour
{
	SimManager simManager;
	GunSimReceiverLogic receiverController;
	public UnityEngine.AudioClip toggleSound;

	UnityEngine.Transform togglePosA;
	UnityEngine.Transform togglePosB;
	UnityEngine.Transform toggleObj;

	public virtual void Awake()
	{
		gameObject.name = "C_Attachment";
	}

	public virtual void Start()
	{
		// The LocalControl-tagged object must carry both SimManager and SimWeaponManager.
		var g = UnityEngine.GameObject.FindWithTag("LocalControl");
		simManager = (SimManager)g.GetComponent(typeof(SimManager));
		receiverController = ((SimWeaponManager)g.GetComponent(typeof(SimWeaponManager))).receiverProperties.logicController;
		
		// Start needs an active Z_BurstToggleRoot in the scene, because GameObject.Find skips
		// inactive objects and returns null.
		var root = UnityEngine.GameObject.Find("Z_BurstToggleRoot").transform;
		toggleObj = root.Find("Z_BurstToggle");
		togglePosA = root.Find("Z_ToggleOn");
		togglePosB = root.Find("Z_ToggleOff");
	}

	//run when the user presses your key
	public virtual void HandleDown()
	{
		//prevent the user from firing the gun until they let go of the trigger. This is useful in cases where we change the firemode via input
		simManager.LockInputUntilRelease();
		receiverController.burstToggleEnabled = !receiverController.burstToggleEnabled;
		simManager.PlaySound(toggleSound);
		
		// Burst on moves the toggle to the Z_ToggleOn marker and off to Z_ToggleOff, so the model
		// always matches the flag just flipped.
		if(receiverController.burstToggleEnabled)
		{
			toggleObj.position = togglePosA.position;
			toggleObj.rotation = togglePosA.rotation;
		}
		else
		{
			toggleObj.position = togglePosB.position;
			toggleObj.rotation = togglePosB.rotation;
		}
	}
}
