using UnityEngine;

// The marksman's sway of the sights, on while the range plays and off while it is paused.
[System.Serializable]
public class WeaponSway : MonoBehaviour
{
	public static bool swaying;
	public float amount = 0.5f;
	public float speed = 0.5f;

	public static void Sway(bool on)
	{
		swaying = on;
	}

	public virtual void Update()
	{
		if (swaying) transform.localEulerAngles = new Vector3(Mathf.Sin(Time.time * speed * 2) * amount, Mathf.Sin(Time.time * speed) * amount, 0);
	}
}
