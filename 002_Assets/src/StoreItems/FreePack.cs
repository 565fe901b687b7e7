/*
 * A named pack of weapons; the constructor only stores both values.
 */
using UnityEngine;

[System.Serializable]
public class FreePack
{
	public string packName;
	public Weapon[] items;

	public FreePack(string packName, Weapon[] items)
	{
		this.packName = packName;
		this.items = items;
	}
}
