using UnityEngine;

// The start-up load bar: it fills from 0 to 1 along its width.
[System.Serializable]
public class BulgeBar : MonoBehaviour
{
	public float value;

	public virtual void Init()
	{
		SetValue(0);
	}

	public virtual void SetValue(float newValue)
	{
		value = Mathf.Clamp01(newValue);
		Vector3 scale = transform.localScale;
		scale.x = value;
		transform.localScale = scale;
	}
}
