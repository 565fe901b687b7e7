/// <summary>
/// Drives a stock attachment in one of three ways chosen by stockType. The InitAttachment coroutine
/// finds the Attachment_BaseLogic on the parent and the stock rig under the object named by its
/// attachmentToLoad, then re-parents this object onto the moving part; the Rotating type only logs
/// an error. For Sliding, HandleDown drags the stock along world z and calls OnDeploy at an end;
/// for Animated, a swipe plays the toggle clip. ForceState waits for init, then snaps the stock to
/// match baseLogic.isDeployed.
/// </summary>
[System.Serializable]
public class Attachment_StockLogic : UnityEngine.MonoBehaviour
{
	public StockType stockType;
	public Direction foldDirection;
	public bool foldDirectionSwitchesOnDeploy;
	public float swipeResistance;
	public UnityEngine.AudioClip toggleSound;

	private SimManager simManager;
	private SimWeaponManager weaponManager;
	private Attachment_BaseLogic baseLogic;
	private UnityEngine.Animation myAnimation;
	public bool swapDeploy;
	public string toggleAnimation;
	private UnityEngine.Transform stock;
	private float stockResetZ;
	private float stockMinZ;
	private float stockMaxZ;
	private SlidePosition stockPosition;
	private float offset;
	private bool extended;
	private bool isInitDone;

	private bool positionChanged;

	public Attachment_StockLogic(): base()
	{
		foldDirection = Direction.Left;
		swipeResistance = 0.25f;
		toggleAnimation = string.Empty;
		stockPosition = SlidePosition.Returned;
		return;
	}

	public virtual System.Collections.IEnumerator InitAttachment()
	{
		if (isInitDone)
			yield break;
		// Setup moves this object under the stock, so the base logic is only found in the parent
		// on the first pass; the isInitDone guard returns before this on later calls.
		baseLogic = (Attachment_BaseLogic)this.gameObject.transform.parent.gameObject.GetComponent(typeof(Attachment_BaseLogic));
		if (!baseLogic)
		{
			UnityEngine.Debug.LogWarning(" Base Logic not in parent, has this already been moved?");
			yield break;
		}
		if (baseLogic.useSimControls)
		{
			UnityEngine.GameObject localControl = UnityEngine.GameObject.FindWithTag("LocalControl");
			weaponManager = (SimWeaponManager)localControl.GetComponent(typeof(SimWeaponManager));
			simManager = (SimManager)localControl.GetComponent(typeof(SimManager));
		}
		UnityEngine.Transform stockRoot = baseLogic.gameObject.transform.Find(baseLogic.attachmentToLoad);
		if (stockRoot.Find("Z_StockRoot"))
			stockRoot = stockRoot.Find("Z_StockRoot");
		switch (stockType)
		{
		case StockType.Sliding:
		{
			foreach (UnityEngine.Transform stockComponent in stockRoot.transform)
			{
				string text = stockComponent.gameObject.name;
				if (text == "Z_Stock")
				{
					stock = stockComponent;
					stockResetZ = stockComponent.position.z;
					this.gameObject.transform.parent = stockComponent;
				}
				else if (text == "Z_StockMin")
				{
					stockMinZ = stockComponent.position.z;
				}
				else if (text == "Z_StockMax")
				{
					stockMaxZ = stockComponent.position.z;
				}
			}
			break;
		}
		case StockType.Rotating:
		{
			UnityEngine.Debug.LogError("Hinge deprecated", this.gameObject);
			break;
		}
		case StockType.Animated:
		{
			this.gameObject.transform.parent = stockRoot.Find("Z_Hinge");
			myAnimation = stockRoot.parent.gameObject.GetComponent<UnityEngine.Animation>();
			if (toggleAnimation == string.Empty || toggleAnimation == null)
				toggleAnimation = myAnimation.clip.name;
			break;
		}
		}
		// isInitDone is set before the one-frame yield so a waiting ForceState can proceed; the
		// rename happens a frame later.
		isInitDone = true;
		yield return null;
		this.gameObject.name = "C_Attachment";
		isInitDone = true;
	}

	public virtual void HandleDown()
	{
		switch (stockType)
		{
		case StockType.Sliding:
		{
			HandleSlidingStock();
			break;
		}
		case StockType.Animated:
		{
			if (ListenForSwipe())
				StartCoroutine(TriggerAnimation());
			break;
		}
		}
	}

	public virtual bool ListenForSwipe()
	{
		// Unless the flag is set, the expected swipe points opposite foldDirection while the base
		// is not deployed and along it once deployed, e.g. Left expects Right while not deployed;
		// with the flag set, foldDirection is used in both states.
		Direction direction = default(Direction);
		if (!foldDirectionSwitchesOnDeploy)
		{
			switch (foldDirection)
			{
			case Direction.Left:
			{
				direction = (!baseLogic.isDeployed ? Direction.Right : Direction.Left);
				break;
			}
			case Direction.Right:
			{
				direction = (!baseLogic.isDeployed ? Direction.Left : Direction.Right);
				break;
			}
			case Direction.Down:
			{
				direction = (!baseLogic.isDeployed ? Direction.Up : Direction.Down);
				break;
			}
			case Direction.Up:
			{
				direction = (!baseLogic.isDeployed ? Direction.Down : Direction.Up);
				break;
			}
			}
		}
		else
		{
			direction = foldDirection;
		}
		if (simManager.TestForSwipe(swipeResistance, direction))
		{
			return true;
		}
		else
		{
			return false;
		}
	}

	public virtual void HandleSlidingStock()
	{
		bool expected = true;
		if (!SimManager.OFFSETDONE)
		{
			SimManager.OFFSETDONE = true;
			// Hit point x maps onto the stock's world z: stock z 1.0 and initial hit x 3.0 give
			// offset -2.0, so a later hit x 3.5 places the stock at 1.5 before clamping between
			// resetZ and maxZ.
			offset = (stock.position.z - simManager.GetInitialHitPoint().x);
		}
		float clamped;
		clamped = UnityEngine.Mathf.Clamp(offset + simManager.GetTriggerHitPoint().x, stockResetZ, stockMaxZ);
		UnityEngine.Vector3 position = stock.position;
		position.z = clamped;
		stock.position = position;
		// Comparing true with Mathf.Approximately just tests that the stock sits at the max end;
		// stockPosition lets each end fire once until the stock passes through Moving again.
		if (expected == UnityEngine.Mathf.Approximately(stock.position.z, stockMaxZ))
		{
			if (!(stockPosition == SlidePosition.Extended))
			{
				stockPosition = SlidePosition.Extended;
				if (!baseLogic.isDeployed)
				{
					baseLogic.OnDeploy();
					positionChanged = true;
					simManager.PlaySound(toggleSound);
				}
			}
		}
		else if (expected == UnityEngine.Mathf.Approximately(stock.position.z, stockResetZ))
		{
			if (!(stockPosition == SlidePosition.Returned))
			{
				stockPosition = SlidePosition.Returned;
				// At the reset end OnDeploy is called only while baseLogic reports deployed,
				// mirroring the max end, which calls it only while not deployed.
				if (baseLogic.isDeployed == expected)
				{
					baseLogic.OnDeploy();
					positionChanged = true;
					simManager.PlaySound(toggleSound);
				}
			}
		}
		else
		{
			stockPosition = SlidePosition.Moving;
		}
	}

	public virtual void HandleRelease()
	{
		// positionChanged is set only when a drag called OnDeploy, so OnPositionChange runs once
		// per such drag, on release.
		if (positionChanged)
		{
			positionChanged = false;
			baseLogic.OnPositionChange();
		}
	}

	public virtual System.Collections.IEnumerator ForceState()
	{
		while (!isInitDone)
			yield return null;
		switch (stockType)
		{
		case StockType.Sliding:
		{
			// A deployed sliding stock is moved to max only under sim controls, while an
			// undeployed one is moved to reset either way.
			if (baseLogic.isDeployed)
			{
				if (baseLogic.useSimControls)
				{
					float maxZ = stockMaxZ;
					UnityEngine.Vector3 position = stock.position;
					position.z = maxZ;
					stock.position = position;
				}
			}
			else
			{
				float resetZ = stockResetZ;
				UnityEngine.Vector3 position = stock.position;
				position.z = resetZ;
				stock.position = position;
			}
			break;
		}
		case StockType.Animated:
		{
			// The clip is posed at its last frame when isDeployed equals swapDeploy and at its
			// first frame otherwise; enabling, sampling and disabling the state applies that pose
			// without playing it.
			if (baseLogic.isDeployed == swapDeploy)
				myAnimation[toggleAnimation].time = myAnimation[toggleAnimation].length;
			else
				myAnimation[toggleAnimation].time = 0f;
			myAnimation[toggleAnimation].enabled = true;
			myAnimation.Sample();
			myAnimation.GetComponent<UnityEngine.Animation>()[toggleAnimation].enabled = false;
			break;
		}
		}
		if (baseLogic.useSimControls)
			baseLogic.OnPositionChange();
	}

	public virtual System.Collections.IEnumerator TriggerAnimation()
	{
		simManager.LockInput(true);
		// The clip plays forward from its start when isDeployed differs from swapDeploy and
		// backward from its end when they match, decided before OnDeploy is called.
		if (baseLogic.isDeployed)
			if (swapDeploy)
			{
				myAnimation[toggleAnimation].time = myAnimation[toggleAnimation].length;
				myAnimation[toggleAnimation].speed = -1f;
			}
			else
			{
				myAnimation.Rewind(toggleAnimation);
				myAnimation[toggleAnimation].speed = 1f;
			}
		else if (swapDeploy)
		{
			myAnimation.Rewind(toggleAnimation);
			myAnimation[toggleAnimation].speed = 1f;
		}
		else
		{
			myAnimation[toggleAnimation].time = myAnimation[toggleAnimation].length;
			myAnimation[toggleAnimation].speed = -1f;
		}
		baseLogic.OnDeploy();
		simManager.PlaySound(toggleSound);
		myAnimation.Play(toggleAnimation);
		// Input stays locked until AnimationWait finishes, and OnPositionChange is reported only
		// after that.
		yield return StartCoroutine(simManager.AnimationWait(myAnimation.gameObject));
		baseLogic.OnPositionChange();
		simManager.LockInput(false);
	}

	public virtual void Main()
	{
		return;
	}
}
