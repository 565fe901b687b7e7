/*
 * A component with only an empty Main method and no state.
 */
using UnityEngine;

[System.Serializable]
public class iOSQualityHandler : MonoBehaviour
{
	public virtual void Main ()
	{
	}
}
