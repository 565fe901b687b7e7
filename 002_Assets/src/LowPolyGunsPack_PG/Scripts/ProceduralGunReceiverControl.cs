/*
 * Serializable receiver settings and state: type, fire mode, chamber state, burst limit, feeding
 * flags, logic reference, animation names, last-round magazine ejection.
 */
using UnityEngine;
[System.Serializable]
public class ReceiverProperties
{
	public ReceiverType receiverType;
	public FireModes fireMode = FireModes.Full;
	public ChamberState chamberState = ChamberState.Empty;
	public int burstLimit;
	public bool isFeeding;
	public bool roundFed;
	[HideInInspector]public GunSimReceiverLogic logicController;
	[HideInInspector]public string[] animationFireModes;
	
    [HideInInspector] public bool hasEmptyFire;
    public bool ejectsMagazineOnLastRound;
}
