/*
 * Moves a magazine release between a reset and an engaged position when the player swipes. Awake
 * caches the release transform and both local positions, Start finds the managers on the
 * LocalControl object, and each HandleDown call tests for a swipe and toggles the state.
 */
using UnityEngine;

[System.Serializable]
public class MGL_MagRelease : MonoBehaviour
{
	public float swipeResistance = 0.15f;

	private Transform magazineRelease;
	private Vector3 magazineReleaseResetPos;
	private Vector3 magazineReleaseEngagedPos;
	private bool isReleaseEngaged;
	private bool isReleaseUnlocked; //Is release locked in place by an external force
	private SimManager simManager;
	private SimWeaponManager weaponManager;
	
	public virtual void Awake ()
	{
		magazineRelease = GameObject.Find ("Z_MagRelease").transform;
		// Parenting this object to the release makes it follow the release when it moves.
		gameObject.transform.parent = magazineRelease;
		magazineReleaseResetPos = magazineRelease.localPosition;
		magazineReleaseEngagedPos = GameObject.Find ("Z_MagReleaseEngaged").transform.localPosition;
	}

	public virtual void Start ()
	{
		simManager = (SimManager)GameObject.FindWithTag ("LocalControl").GetComponent (typeof(SimManager));
		weaponManager = (SimWeaponManager)GameObject.FindWithTag ("LocalControl").GetComponent (typeof(SimWeaponManager));
		gameObject.name = "C_Attachment";
	}

	public virtual void HandleDown ()
	{
		if (isReleaseUnlocked == false) {
			Direction direction;
			// A right swipe engages the release and a left swipe returns it.
			if (isReleaseEngaged == true) {
				direction = Direction.Left;
			} else {
				direction = Direction.Right;
			}
		
			if (simManager.TestForSwipe (swipeResistance, direction)) {
				isReleaseEngaged = !isReleaseEngaged;
				if (isReleaseEngaged) {
					magazineRelease.localPosition = magazineReleaseEngagedPos;
				} else {
					magazineRelease.localPosition = magazineReleaseResetPos;
				}
				simManager.PlaySound (weaponManager.slideClass.soundExtended);
			}
		}
	}

	public virtual void HandleRelease ()
	{
	}

	public virtual bool GetReleaseState ()
	{
		return isReleaseEngaged;
	}
	
	public virtual void LockMagRelease (bool lockRelease)
	{
		// Passing true makes HandleDown ignore swipes until it is set back to false.
		isReleaseUnlocked = lockRelease;
	}

	public virtual void Main ()
	{
	}
}
