/*
 * Tracks start and end markers on a weapon and keeps the midpoint of their local x positions as
 * the adjusted centre.
 */
using System;
using UnityEngine;


[Serializable]
public class ItemInfo : MonoBehaviour
{
	public Weapon weaponInfo;
	
	public float myCentre;
	
	public Transform weaponStart;
	
	public Transform weaponEnd;
	
	public Transform weaponParent;
	
	public float originalCentre;
	
	public bool adjustedCentre;
	
	public int runCount;
	
	public bool drawBounds;
	
	public virtual void Start ()
	{
	}
	
	public virtual void AddMarker (Transform marker)
	{
		if (marker)
        {
			var num = marker.transform.localPosition.x;
			var flag = false;
			if (marker.name.Contains ("Start"))
            {
				// A marker replaces the current one only when its local x is smaller. For example,
				// a start at 0.2 and an end at 1.0 give a centre of 0.6. weaponStart and weaponEnd
				// must already be set before this is called.
				if (!(num >= weaponStart.localPosition.x))
                {
					flag = true;
					weaponStart = marker;
				}
			}
			else
            {
				if (!(num >= weaponEnd.localPosition.x))
                {
					flag = true;
					weaponEnd = marker;
				}
			}
			if (flag)
            {
				myCentre = (weaponStart.localPosition.x + weaponEnd.localPosition.x) * 0.5f;
				adjustedCentre = true;
			}
		}
	}
	
	public virtual bool CheckCentre ()
	{
		return adjustedCentre;
	}
	
	public virtual Vector2 GetMyCentre ()
	{
		// x carries originalCentre and y carries the adjusted myCentre.
		return new Vector2 (originalCentre, myCentre);
	}
	
	public virtual void Main ()
	{
	}
} 
