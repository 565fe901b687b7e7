using UnityEngine;

// Keeps an effect on the object it hit for a while, as that object moves.
[System.Serializable]
public class TrackForSeconds : MonoBehaviour
{
	public float seconds = 1f;
	private Transform target;
	private Vector3 offset;
	private float endTime;

	public virtual void Init(Transform newTarget)
	{
		target = newTarget;
		offset = target.InverseTransformPoint(transform.position);
		endTime = Time.time + seconds;
	}

	public virtual void LateUpdate()
	{
		if (target && Time.time < endTime) transform.position = target.TransformPoint(offset);
	}
}
