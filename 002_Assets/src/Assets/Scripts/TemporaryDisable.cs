using UnityEngine;

// Disables the button it is added to for a moment, then gives it back and goes.
[System.Serializable]
public class TemporaryDisable : MonoBehaviour
{
	public float duration = 2f;
	private UIButton button;
	private float endTime;

	public virtual void Start()
	{
		button = (UIButton)GetComponent(typeof(UIButton));
		if (button) button.SetControlState(UIButton.CONTROL_STATE.DISABLED);
		endTime = Time.time + duration;
	}

	public virtual void Update()
	{
		if (Time.time < endTime) return;
		if (button) button.SetControlState(UIButton.CONTROL_STATE.NORMAL);
		Destroy(this);
	}
}
