/// <summary>
/// Lets a drag fold and slide a stock rig found in the scene. InitAttachment, in Simulator or Menu
/// mode, reads marker transforms under the object named Z_StockRoot to get rotation and slide
/// limits. It then re-parents this object onto the moving part and centres the stock between its
/// slide limits. HandleDown turns vertical movement of the SimManager's trigger hit point into a
/// clamped hinge rotation about z, and horizontal movement into a clamped slide along local x. It
/// relies on the references InitAttachment set.
/// </summary>
[System.Serializable]
public class Attachment_StockHinge : UnityEngine.MonoBehaviour
{
	public bool hinged;

	private SimManager simManager;
	private UnityEngine.Transform hinge;
	private UnityEngine.Transform stock;
	private float stockResetPos;
	private float stockMaxPos;
	public float rotationAngleMultiplier;
	private float hingeResetRot;
	private float hingeMaxRot;
	private float rotationPrevious;
	private UnityEngine.Vector2 touchOffset;

	public Attachment_StockHinge()
	{
		hinged = true;
		return;
	}

	public virtual void InitAttachment()
	{
		if ((GlobalControl.CURRENTGAMEMODE == GameMode.Simulator ? true : GlobalControl.CURRENTGAMEMODE == GameMode.Menu))
		{
			simManager = (SimManager)UnityEngine.GameObject.FindWithTag("LocalControl").GetComponent(typeof(SimManager));
			// Children named Z_Hinge carry the stock and its slide markers inside them, while
			// Z_Stock and Z_StockMax sit directly under the root; if both layouts appear,
			// whichever child is visited last sets stock and the slide limits.
			UnityEngine.Transform stockRoot = UnityEngine.GameObject.Find("Z_StockRoot").transform;
			foreach (UnityEngine.Transform child in stockRoot)
			{
				string childName;
				childName = child.name;
				if (childName == "Z_Hinge")
				{
					hinge = child;
					hingeMaxRot = hinge.eulerAngles.z;
					this.gameObject.transform.parent = child;
					foreach (UnityEngine.Transform hingeChild in child)
					{
						string hingeChildName;
						hingeChildName = hingeChild.name;
						if (hingeChildName == "Z_Slide")
						{
							stock = hingeChild;
						}
						else if (hingeChildName == "Z_SlideMax")
						{
							stockMaxPos = hingeChild.localPosition.x;
						}
						else if (hingeChildName == "Z_SlideReset")
						{
							stockResetPos = hingeChild.localPosition.x;
						}
					}
				}
				else if (childName == "Z_HingeUpRot")
				{
					hingeResetRot = child.eulerAngles.z;
				}
				else if (childName == "Z_Stock")
				{
					stock = child;
					stockResetPos = child.localPosition.x;
					if (!hinged)
						this.gameObject.transform.parent = child;
				}
				else if (childName == "Z_StockMax")
				{
					stockMaxPos = child.localPosition.x;
				}
			}
			float middle = (stockResetPos + stockMaxPos) * 0.5f;
			UnityEngine.Vector3 localPosition = stock.localPosition;
			localPosition.x = middle;
			stock.localPosition = localPosition;
		}
		this.gameObject.name = "C_Attachment";
	}

	public virtual void HandleDown()
	{
		UnityEngine.Vector2 triggerHitPoint;
		triggerHitPoint = simManager.GetTriggerHitPoint();
		float clamped;
		// The offset is captured once per press while the shared static flag is false, so the
		// stock and hinge move relative to where the touch started instead of jumping to the
		// finger.
		if (!SimManager.OFFSETDONE)
		{
			SimManager.OFFSETDONE = true;
			if (hinged)
				rotationPrevious = hinge.eulerAngles.z;
			touchOffset = new UnityEngine.Vector2(stock.localPosition.x - triggerHitPoint.x, triggerHitPoint.y);
		}
		if (hinged)
		{
			clamped = UnityEngine.Mathf.Clamp(rotationPrevious + (triggerHitPoint.y - touchOffset.y) * rotationAngleMultiplier, hingeMaxRot, hingeResetRot);
			hinge.rotation = UnityEngine.Quaternion.Euler(new UnityEngine.Vector3(hinge.eulerAngles.x, hinge.eulerAngles.y, clamped));
		}
		// Example: stock at x 0.2 and first hit x 1.0 give offset -0.8, so a later hit x 1.1
		// yields 0.3, which is then clamped between the reset and max positions.
		clamped = UnityEngine.Mathf.Clamp(touchOffset.x + triggerHitPoint.x, stockResetPos, stockMaxPos);
		UnityEngine.Vector3 localPosition = stock.localPosition;
		localPosition.x = clamped;
		stock.localPosition = localPosition;
	}

	public virtual void HandleRelease()
	{
		return;
	}

	public virtual void Main()
	{
		return;
	}
}
