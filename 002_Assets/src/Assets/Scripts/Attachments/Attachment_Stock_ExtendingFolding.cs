/// <summary>
/// Handles a stock with two animated motions: motion A plays foldAnimation and motion B plays
/// extendAnimation, each toggled by a swipe in its own deploy or reset direction. HandleDown first
/// tries both swipes at half resistance to pick which motion the current press controls and keeps
/// that choice in restrictInputTo until HandleRelease clears it. A only runs while B is retracted,
/// and B only while A is deployed. Each toggle locks input, plays its clip, then reports
/// OnPositionChange to the base logic.
/// </summary>
[System.Serializable]
public class Attachment_Stock_ExtendingFolding : UnityEngine.MonoBehaviour
{
	public string foldAnimation;
	public Direction deployA;
	public Direction resetA;
	public float swipeResistanceA;
	private bool deployedA;

	public string extendAnimation;
	public Direction deployB;
	public Direction resetB;
	public float swipeResistanceB;
	private bool deployedB;

	private UnityEngine.Animation myAnimation;
	private Attachment_BaseLogic baseLogic;
	private SimManager simManager;

	private bool isInitDone;
	private int restrictInputTo;

	public Attachment_Stock_ExtendingFolding()
	{
		deployedA = true;
		return;
	}

	public virtual void InitAttachment()
	{
		if (isInitDone)
			return;
		baseLogic = (Attachment_BaseLogic)this.gameObject.transform.parent.GetComponent(typeof(Attachment_BaseLogic));
		if (baseLogic.useSimControls)
		{
			simManager = (SimManager)UnityEngine.GameObject.FindWithTag("LocalControl").GetComponent(typeof(SimManager));
			UnityEngine.Transform attachment = this.gameObject.transform.parent.transform.Find(baseLogic.attachmentToLoad);
			myAnimation = attachment.gameObject.GetComponent<UnityEngine.Animation>();
			UnityEngine.Transform hingePoint;
			// This object moves onto Z_Hinge only if the loaded attachment has one; otherwise it
			// stays under the base logic.
			if ((UnityEngine.Object)(hingePoint = attachment.Find("Z_Hinge")))
				this.gameObject.transform.parent = hingePoint;
		}
		this.gameObject.name = "C_Attachment";
		isInitDone = true;
	}

	public virtual void HandleDown()
	{
		// 0 means no motion chosen yet, 1 means motion A and 2 means motion B; the value holds
		// until release.
		switch(restrictInputTo)
		{
		case 0:
			FindDirection();
			break;
		case 1:
			TestForA();
			break;
		case 2:
			TestForB();
			break;
		}
	}

	public virtual void FindDirection()
	{
		Direction direction;
		Direction direction2;
		direction = (deployedA ? resetA : deployA);
		direction2 = (deployedB ? resetB : deployB);
		// Both tests run, so when both swipes pass, B overrides A.
		if (simManager.TestForSwipe(swipeResistanceA * 0.5f, direction))
			restrictInputTo = 1;
		if (simManager.TestForSwipe(swipeResistanceB * 0.5f, direction2))
			restrictInputTo = 2;
	}

	public virtual void TestForA()
	{
		// Folding needs B retracted; otherwise the press is passed to motion B.
		if (!deployedB)
		{
			Direction direction;
			direction = (deployedA ? resetA : deployA);
			if (simManager.TestForSwipe(swipeResistanceA, direction))
				StartCoroutine(HandleFold());
		}
		else
			restrictInputTo = 2;
	}

	public virtual void TestForB()
	{
		bool expected = true;
		// Extending needs A deployed; otherwise the press is passed to motion A.
		if (deployedA == expected)
		{
			Direction direction;
			direction = (deployedB ? resetB : deployB);
			if (simManager.TestForSwipe(swipeResistanceB, direction))
				StartCoroutine(HandleExtend());
		}
		else
			restrictInputTo = 1;
	}

	///
	///	Folds or unfolds the stock.
	///
	public virtual System.Collections.IEnumerator HandleFold()
	{
		simManager.LockInput(true);
		deployedA = !deployedA;
		// deployedA is flipped first, so becoming false plays forward from the start and becoming
		// true plays backward from the end; HandleExtend uses the opposite mapping, playing
		// forward when deployedB becomes true.
		if (!deployedA)
		{
			myAnimation.Rewind(foldAnimation);
			myAnimation[foldAnimation].speed = 1f;
		}
		else
		{
			myAnimation[foldAnimation].time = myAnimation[foldAnimation].length;
			myAnimation[foldAnimation].speed = -1f;
		}
		myAnimation.Play(foldAnimation);
		yield return this.StartCoroutine(simManager.AnimationWait(myAnimation.gameObject));
		baseLogic.OnPositionChange();
		simManager.LockInput(false);
		simManager.RecacheInitialHitPoint();
	}

	///
	///	Extends or retracts the stock.
	///
	public virtual System.Collections.IEnumerator HandleExtend()
	{
		simManager.LockInput(true);
		deployedB = !deployedB;
		if (deployedB)
		{
			myAnimation.Rewind(extendAnimation);
			myAnimation[extendAnimation].speed = 1f;
		}
		else
		{
			myAnimation[extendAnimation].time = myAnimation[extendAnimation].length;
			myAnimation[extendAnimation].speed = -1f;
		}
		myAnimation.Play(extendAnimation);
		yield return this.StartCoroutine(simManager.AnimationWait(myAnimation.gameObject));
		baseLogic.OnPositionChange();
		simManager.LockInput(false);
		simManager.RecacheInitialHitPoint();
	}

	public virtual void HandleRelease()
	{
		restrictInputTo = 0;
		return;
	}

	public virtual void Main()
	{
		return;
	}
}
