/*
 * Cycles attachments onto the active weapon through SimGUIFunctions while started is true. Every
 * timeDelay seconds it handles one slot, in the fixed order top rail, bottom rail, magazine,
 * stock, barrel, and then starts the order again. Each slot keeps its own index into its list, so
 * every pass fits the next item and goes back to the first after the last. Start must run first,
 * since it fetches SimGUIFunctions and rebuilds the stock and magazine lists for the current
 * weapon. GlobalControl.AUTOATTACHACTIVE mirrors started each frame.
 */
using UnityEngine;

[System.Serializable]
public class AutoAttach : MonoBehaviour
{
	public Attachment[] BOTATT = {GlobalControl.attachment_Bayonet, GlobalControl.attachment_FlashlightGrip,GlobalControl.attachment_FoldingGrip, GlobalControl.attachment_Laser, GlobalControl.attachment_M203};
	public Attachment[] STOCKS = {GlobalControl.attachment_ARStock};
	public Attachment[] SCOPES = new Sight[] {GlobalControl.attachment_RailwayRDS, GlobalControl.attachment_ViperRDS, GlobalControl.attachment_PST4x, GlobalControl.attachment_HoloCompact, GlobalControl.attachment_RedCompact, GlobalControl.attachment_UTGScope, GlobalControl.attachment_2xHuntingRDS, GlobalControl.attachment_MiniRDS};
	public Attachment[] MAGS = {GlobalControl.attachment_Extended9mm, GlobalControl.attachment_XMagCompact};
	public Attachment[] SUPS = {GlobalControl.attachment_OspreySuppressor};
	private SimGUIFunctions guiFunctions;

	private float accTime;
	private int attIdT;
	private int attIdB;
	private int attIdM;
	private int attIdBa;
	private int attIdS;
	private int step;

	public bool addTop = true;
	public bool addBot = true;
	public bool addBar = true;
	public bool addSto;
	public bool addMag;
	public float timeDelay = 1.0f;
	public bool started;

	// Use this for initialization
	public void Start ()
	{
		guiFunctions = ((SimGUIFunctions) GameObject.FindWithTag("LocalControl").GetComponent(typeof(SimGUIFunctions)));

		// Stocks come from the GUI's compatible list; when any exist, the native stock is appended
		// so the cycle also returns to it.
		STOCKS = guiFunctions.compatibleStocks;

		if(STOCKS.Length > 0) addSto = true;

		UnityScript.Lang.Array stotemp = new UnityScript.Lang.Array();
		if(addSto) {stotemp = STOCKS; stotemp.Add(GlobalControl.attachment_Native); STOCKS = (Attachment[])stotemp.ToBuiltin(typeof(Attachment));}

		UnityScript.Lang.Array magtemp = new UnityScript.Lang.Array();
		// A magazine is kept only when its purchase status for the active weapon's ID is above -1,
		// and the native magazine goes last. With none kept, MAGS becomes empty and addMag stays
		// false, so step 2 is skipped.
		foreach(Attachment mag in MAGS) if(mag.itemPurchaseStatus[GlobalControl.ACTIVEWEAPON.weaponID] > -1)
		{magtemp.Add(mag); addMag = true;}
		if(addMag) magtemp.Add(GlobalControl.attachment_Native);
		MAGS = (Attachment[])magtemp.ToBuiltin(typeof(Attachment));
	}
	
	// Update is called once per frame
	public void Update ()
	{
		if(started) {
			GlobalControl.AUTOATTACHACTIVE = true;
			accTime += Time.deltaTime;
			// accTime resets to 0 instead of subtracting timeDelay, so any overshoot is dropped;
			// with timeDelay 1, a full five-slot cycle takes about 5 s, skipped slots included.
			if(accTime > timeDelay)
			{
				accTime = 0;
				switch(step)
				{
				case 0:
					if(addTop)
					{
						guiFunctions.SearchForRailDirection(Direction.Up, true);
						if(attIdT >= SCOPES.Length) attIdT = 0;
						guiFunctions.AttachmentChosen(SCOPES[attIdT]);
						attIdT++;
					}
					step++;
					break;
				case 1:
					if(addBot)
					{
						guiFunctions.SearchForRailDirection(Direction.Down, true);
						if(attIdB >= BOTATT.Length) attIdB = 0;
						guiFunctions.AttachmentChosen(BOTATT[attIdB]);
						attIdB++;
					}
					step++;
					break;
				case 2:
					if(addMag)
					{
						guiFunctions.SetFirstRailOfType(AttachmentConnectionType.Magazine);
						if(attIdM >= MAGS.Length) attIdM = 0;
						guiFunctions.AttachmentChosen(MAGS[attIdM]);
						attIdM++;
					}
					step++;
					break;
				case 3:
					if(addSto)
					{
						guiFunctions.SetFirstRailOfType(AttachmentConnectionType.Stock);
						if(attIdS >= STOCKS.Length) attIdS = 0;
						guiFunctions.AttachmentChosen(STOCKS[attIdS]);
						attIdS++;
					}
					step++;
					break;
				case 4:
					if(addBar)
					{
						guiFunctions.SetFirstRailOfType(AttachmentConnectionType.Barrel);
						if(attIdBa >= SUPS.Length) attIdBa = 0;
						guiFunctions.AttachmentChosen(SUPS[attIdBa]);
						attIdBa++;
					}
					step = 0;
					break;
				}
			}
		} else {
			GlobalControl.AUTOATTACHACTIVE = false;
		}
	}
}
