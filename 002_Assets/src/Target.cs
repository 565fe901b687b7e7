/*
 * Names the kinds of target, numbered 0 to 14 in declaration order.
 */
using UnityEngine;

[System.Serializable]
public enum TargetType {
	Default,
	Precision,
	Terrorist,
	ArmouredTerrorist,
	Nominated,
	Zombie,
	Zombie1,
	Zombie2,
	Zombie3,
	Random,
	Civilian,
	Clamp,
	Clamp2,
	Circle,
	Destructible,
}
