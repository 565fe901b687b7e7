/*
 * Lets the inspector run a named method on another script: setting a flag at runtime runs it once,
 * through Invoke or as a coroutine, and then clears the flag.
 */
using UnityEngine;
[System.Serializable]
public class DebugAssist : MonoBehaviour{
	public  MonoBehaviour  invokeScript  ;
	public  string  invokeMethod  ;
	public  bool  invokeAsFunction  = false;
	public  bool  invokeAsCoroutine  = false;

	
	
	public virtual   void  Update (){
		if (invokeAsFunction == true) {
			invokeAsFunction = false;
			invokeScript.Invoke (invokeMethod, 0);
		}
		if (invokeAsCoroutine == true) {
			invokeAsCoroutine = false;
			invokeScript.StartCoroutine(invokeMethod);
		}
	}
}
