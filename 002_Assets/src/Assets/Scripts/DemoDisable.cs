/*
 * In demo builds, recolors the attached UIButton or SpriteText and points the button at a menu
 * method. The component then removes itself, one frame later if it must also disable the collider.
 */
using UnityEngine;
using System.Collections;
[System.Serializable]
public class DemoDisable : MonoBehaviour{
	
		public  DemoDisable ()
		{
			this.demoUseColor = true;
			this.demoColor = Color.gray;
			this.demoMethodToInvoke = "DemoDisabled";
		}
		public  bool  demoUseColor  = true;
		public  Color  demoColor  = Color.gray;
		public  bool  demoDisableCollider  = false;
		public  string  demoMethodToInvoke  = "DemoDisabled";

	public virtual   void  Start (){
		if (GlobalControl.DEMOBUILD == true) {
			var  b1  =  this.GetComponent(typeof(UIButton)) as UIButton;
			if (b1) {
				if (demoUseColor == true) {
					b1.SetColor (demoColor);
				}
				// The button now calls demoMethodToInvoke on the menu instead of its own action.
				b1.scriptWithMethodToInvoke = MenuInterface.selfReference;
				b1.methodToInvoke = demoMethodToInvoke;
			}
			else {
				if (demoUseColor == true) {
					var  sp  =  this.GetComponent(typeof(SpriteText)) as SpriteText;
					if (sp) {
						sp.SetColor (demoColor);
					}
				}
			}
			if (demoDisableCollider == true) {
				StartCoroutine("DisCol");
			}		
		}
		// In this case the component is removed at once; otherwise DisCol removes it.
		if (demoDisableCollider == false) {
			Destroy(this);
		}
	}
	public virtual  IEnumerator DisCol (){
		// Waits one frame before disabling the collider.
		yield return 0;
		this.GetComponent<Collider>().enabled = false;
		Destroy(this);
	}
}
