/*
 * Component whose only member is an empty Main method, with no state.
 */
using UnityEngine;

[System.Serializable]public class LogicPistol : MonoBehaviour {
 	public virtual void Main() 
	{
	}
}
