/*
 * Models a revolving gun cylinder. The constructor gives each child whose name contains "Bullet"
 * its own instance of the named ammo prefab, wrapped in a Shell, and then marks every chamber
 * loaded. IncrementCylinder moves the active chamber, and SetCylinderRotation turns the cylinder
 * to match it. SetActiveChamberState keeps the state array and the shell visuals in step.
 */
using UnityEngine;

[System.Serializable]
public class CylinderProperties
{
	public Transform cylinder;
	public int increment;
	public int activeChamber;
	public ChamberState[] chamberStates;
	public Shell[] shells;
	
	
	public  CylinderProperties(Transform cylinder, int capacity,string ammoToLoad) {
		this.cylinder = cylinder;
		// Integer division: a capacity of 6 gives 60 degrees, and a capacity of 7 gives 51.
		increment = 360 / capacity;
		activeChamber = 0;
		chamberStates = new ChamberState[capacity];
		shells = new Shell[capacity];
		GameObject ammoPrefab = Resources.Load("Ammunition/"+ammoToLoad) as GameObject;
			int idx = 0;
			// Shells are filled in child order, so the number of "Bullet" children should equal
			// capacity, because every slot is read later.
			foreach (Transform trans in cylinder)
			if (trans.name.Contains("Bullet"))
			{
				GameObject nextRound = UnityEngine.Object.Instantiate(ammoPrefab) as GameObject;
				nextRound.transform.parent = trans;
				nextRound.transform.localPosition = Vector3.zero;
				shells[idx] = new Shell(nextRound);
				idx++;
			}
		ResetChamberStates();
	}
	
	public virtual  void IncrementCylinder() {
		// Wraps around: with 6 chambers, index 5 goes back to 0.
		if (activeChamber + 1 < chamberStates.Length)
			activeChamber++;
		else
			activeChamber = 0;
	}
	
	public virtual  void  ResetChamberStates() {
		for (int i = 0; i < chamberStates.Length; i++)
		{
			chamberStates[i] = ChamberState.Loaded;
			shells[i].SetState(ChamberState.Loaded);
		}
	}
	
	public virtual  void SetCylinderRotation() {
		// For example, chamber 2 times 60 gives an x angle of 120.
		int rotAmount = activeChamber * increment;
		Vector3 eulerRotation = cylinder.localEulerAngles;
		eulerRotation.x = rotAmount;
		cylinder.localEulerAngles = eulerRotation;
	}

	public virtual  void  SetActiveChamberState(ChamberState newState) {
		chamberStates[activeChamber] = newState;
		shells[activeChamber].SetState(newState);
	}

	public virtual  ChamberState GetActiveChamberState() {
		return chamberStates[activeChamber];
	}

	public virtual int GetActiveIndex ()
	{
		return activeChamber;
	}
}

[System.Serializable]
public class Shell {
	public GameObject rootObj,cartridge, bullet;

	public  Shell(GameObject newShell) {
		rootObj = newShell;
		cartridge = rootObj;
		foreach (Transform t in cartridge.transform) {
			// After the loop, bullet is the last child of the shell root.
			bullet = t.gameObject;
		}
	}

	public virtual  void  SetState(ChamberState newState) {
		switch (newState) {
		case ChamberState.Loaded:
			cartridge.GetComponent<Renderer>().enabled = true;
			bullet.GetComponent<Renderer>().enabled = true;
			break;
		// Any state other than Loaded keeps the cartridge visible but hides the bullet.
		default:
			cartridge.GetComponent<Renderer>().enabled = true;
			bullet.GetComponent<Renderer>().enabled = false;
			break;
		}

	}
}
