/*
 * Holds plain serializable data for one displayed weapon case: the weapon, its name and
 * description, its scene objects, node, angle, open state, focus timer and a time-gating flag.
 */
using System;
using UnityEngine;

#pragma warning disable 219

[Serializable]
public class WeaponCase
{
	
	public Weapon myWeapon;
	public string myName;
	
	public GameObject myCase;
	public GameObject myReflection;
	public GameObject myFoam;
	public string foamPath;
	public Material myMaterial;
	
	public Transform myNode;
	
	public CaseType caseType;
	
	public bool caseOpen = false;
	public float focusTime = 0f;
	public float myAngle;
	
	public GameObject myProps = null;

	public string myDesc;
	
	public bool isTimeGated;
}
