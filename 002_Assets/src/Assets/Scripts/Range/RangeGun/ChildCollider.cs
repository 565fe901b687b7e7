using UnityEngine;

// A collider of a piece of a destructible: a hit on it is a hit on the destructible it belongs to.
[System.Serializable]
public class ChildCollider : MonoBehaviour
{
	public virtual void Hit(Vector3 hitPoint)
	{
		for (Transform t = transform.parent; t; t = t.parent)
		{
			DestructableHandler handler = (DestructableHandler)t.GetComponent(typeof(DestructableHandler));
			if (handler)
			{
				handler.Hit(hitPoint);
				return;
			}
		}
	}
}
