/*
 * Moves and sometimes rescales the assigned newIcon within its parent, chosen by an integer icon
 * type. Type 0 shifts the icon from where it is now. Types 1 to 3 place it at fixed local
 * coordinates, and types 2 and 3 also shrink it. Any other value leaves it unchanged.
 */
using System;
using UnityEngine;

[Serializable]
public class NewIconHandler : MonoBehaviour
{
	/// <summary>
	/// These values match icon types 2 and 3, the types PositionElement scales down.
	/// </summary>
	public enum size { Medium = 2, Large = 3 }

	public GameObject newIcon;

	public void PositionElement(int iconType)
	{
		int _iconType = iconType;
		// Because type 0 is relative, repeated calls keep moving the icon: an x of 0 becomes about
		// -0.165, then about -0.330.
		if (_iconType == 0)
		{
			float positionLocation = newIcon.transform.localPosition.x - (0.1648326F);
			Vector3 _localPosition = newIcon.transform.localPosition;
			_localPosition.x = positionLocation;
			newIcon.transform.localPosition = _localPosition;
			positionLocation = newIcon.transform.localPosition.y + (0.3403473F);
			_localPosition = newIcon.transform.localPosition;
			_localPosition.y = positionLocation;
			newIcon.transform.localPosition = _localPosition;
		}
		else if (_iconType == 1)
		{
			float positionLocation = -(0.1648326F);
			Vector3 _localPosition = newIcon.transform.localPosition;
			_localPosition.x = positionLocation;
			newIcon.transform.localPosition = _localPosition;
			positionLocation = 0.3403473F;
			_localPosition = newIcon.transform.localPosition;
			_localPosition.y = positionLocation;
			newIcon.transform.localPosition = _localPosition;
		}
		else if (_iconType == 2)
		{
			float positionLocation = -(0.2018795F);
			Vector3 _localPosition = newIcon.transform.localPosition;
			_localPosition.x = positionLocation;
			newIcon.transform.localPosition = _localPosition;
			positionLocation = 0.09111458F;
			_localPosition = newIcon.transform.localPosition;
			_localPosition.y = positionLocation;
			newIcon.transform.localPosition = _localPosition;
			// Scale is set outright and types 0 and 1 never reset it, so an earlier type 2 or 3
			// scale stays in place.
			newIcon.transform.localScale = new Vector3(0.65F, 0.65F, 0.65F);
		}
		else if (_iconType == 3)
		{
			float positionLocation = -(0.1863302F);
			Vector3 _localPosition = newIcon.transform.localPosition;
			_localPosition.x = positionLocation;
			newIcon.transform.localPosition = _localPosition;
			positionLocation = 0.07721907F;
			_localPosition = newIcon.transform.localPosition;
			_localPosition.y = positionLocation;
			newIcon.transform.localPosition = _localPosition;
			newIcon.transform.localScale = new Vector3(0.8F, 0.8F, 0.8F);
		}
	}
}
