using UnityEngine;

// An attachment point's indicator in the UI: it stays over its point on the gun.
[System.Serializable]
public class IndicatorLogic : MonoBehaviour
{
	public Transform myPos;
	public Vector3 myOffset;

	public virtual void LateUpdate()
	{
		if (myPos && MenuInterface.selfReference) transform.localPosition = MenuInterface.selfReference.WorldToEZGUI(myPos.position + myOffset, false);
	}
}
