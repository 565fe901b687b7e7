/*
 * Helpers on the shared GlobalControl component that resolve item names to catalog entries, load
 * weapon meshes and materials from Resources, maintain shop prices, read stored preferences and
 * unlock purchased products. InitBaseItemPrices snapshots base prices into arrays that the Reset
 * and Recalculate methods later read, so it must run before them. Recalculation writes running
 * totals back into each item's price fields. Unlocking flows from UnlockIncludedProducts through
 * UnlockProductID, which can queue notifications for MenuInterface. Much of the shared state is
 * static, such as ACTIVEWEAPON, CURRENTGAMEMODE and the item arrays.
 */
using UnityEngine;
using System;
using JsonFx.Json;
using CodeStage.AntiCheat.ObscuredTypes;


public partial class GlobalControl:MonoBehaviour{

	/// <summary>
	/// Instantiates the Resources prefab named after the placement object and parents it to that
	/// placement; a null placement or a missing prefab only logs a warning.
	/// </summary>
	public virtual void LoadMeshLoader(Transform placement){

		if(placement==null){
			Debug.LogWarning(" Meshloadercalled without a placement Object ;_; ");
			return;
		}



		if(debugDisplay)Debug.Log("Loading Meshloader Object with Name "+placement.name);
		// The placement name becomes a Resources path, so "MeshLoader_Crate" loads
		// "MeshLoader/Crate".
		string __processedPlacementName =placement.name.Replace("MeshLoader_","MeshLoader/");

		GameObject __meshloaderToLoad=(GameObject)Resources.Load(__processedPlacementName);



		if(__meshloaderToLoad!=null){
			GameObject __newLoadedObject=Instantiate(__meshloaderToLoad,placement.position, placement.rotation);
			// Parenting after instantiating at the placement's pose keeps the mesh at that pose
			// and makes it follow the placement from then on.
			__newLoadedObject.transform.parent=placement;
			
			
		}
		else{
			Debug.LogWarning(" MeshLoader called but no object to Load in Resources. name: "+ placement.name+" and the modified path is: " + __processedPlacementName);
		}
	}


	/// <summary>
	/// Builds "Guns/&lt;packPath&gt;/Materials/&lt;camoMaterial&gt;", taking the camo entry from
	/// CAMOUFLAGESETTINGS at the weapon's weaponID, so weaponID must be a valid index there;
	/// returns null when Resources has no asset at that path.
	/// </summary>
	public virtual Material GetGunMaterial(Weapon weapon){//Main function for determining what shader and what object to apply in CUSTOMIZEWEAPON

		string __camoPath = "Guns/"+weapon.packPath+"/Materials/"+GlobalControl.CAMOUFLAGESETTINGS[weapon.weaponID].camoMaterial;
		
		Material __objectMaterial=(Material)Resources.Load(__camoPath);
		
		return __objectMaterial;	
	}

	/// <summary>
	/// Loads one asset and assigns it to every Renderer on weaponObject and its children; if
	/// nothing loads, no renderer is touched.
	/// </summary>
	public virtual void SubstituteWeaponMaterial(GameObject weaponObject, string materialPath){//Called by GlobalControl to change the materials in a object;
		
		Material __alternateMat = null;
		
		UnityEngine.Object __objTest = Resources.Load(materialPath);
		
		// Unity objects test false when missing, so this branch runs only when Resources found
		// something at materialPath.
		if(__objTest){
			__alternateMat=(__objTest as Material);

			Component[] __renderers=null;

			__renderers = weaponObject.GetComponentsInChildren(typeof(Renderer));
			
			foreach (Renderer __currentRend in __renderers){

				__currentRend.material=__alternateMat;
				
			}
		}
		else{
			
			if(debugDisplay)Debug.Log("Alternate material does not exist");
		}
	}

	/// <summary>
	/// Only direct children of Z_Weapon/Z_SlideRoot are checked, and nothing happens if that root
	/// is absent. In Menu or Simulator mode Z_Slide stays active and the renderers under
	/// Z_Slide_Range are hidden; in any other mode Z_Slide is deactivated and Z_Slide_Range is left
	/// as is.
	/// </summary>
	public virtual void InitWeaponSlide(Transform loadedWeapon){
		
		bool __isSimulatorState = false;
		
		if(CURRENTGAMEMODE == GameMode.Menu || CURRENTGAMEMODE==GameMode.Simulator)__isSimulatorState=true;

		Transform __rifleSlideRoot=loadedWeapon.Find("Z_Weapon/Z_SlideRoot");


		
		if(__rifleSlideRoot){

			foreach(Transform __tran in __rifleSlideRoot){
				string __tranName=__tran.name;
				
				if(__tranName=="Z_Slide"){
					
					if(!__isSimulatorState){
						
						__tran.gameObject.SetActive(false);
					}
					continue;
				}

				if(__tranName=="Z_Slide_Range"){
				
					if(__isSimulatorState){
						
						Component[] __rends=null;
						
						__rends = __tran.gameObject.GetComponentsInChildren(typeof(Renderer));
						
						foreach (Renderer __currentRend in __rends){
							
							__currentRend.enabled = false;
						}
						continue;
					}
				}
			}
		}
			
		
	}

	/// <summary>
	/// Checks the main type first, then each entry of additionalTypes; a null additionalTypes array
	/// counts as no extra types.
	/// </summary>
	public static bool DoesAttachmentContainType(Attachment attachment, AttachmentType typeToCompare){

		if(attachment.attachmentType==typeToCompare){

			return true;
		}
		else{
			AttachmentType[] __extraTypeArray=attachment.additionalTypes;

			if(__extraTypeArray!=null){
			
				for(int __checkType=0;__checkType<__extraTypeArray.Length;__checkType++){
				
					if(__extraTypeArray[__checkType]==typeToCompare){
						return true;
					}
				}

			}

		}

		return false;//After comparing the main type and all the additional types, we haven't found it. 
	}

	/// <summary>
	/// Strips every '!' and '#' from the name, so "#Scope!" becomes "Scope".
	/// </summary>
	public static string CleanItemName(string itemName){
		
		itemName=itemName.Replace("!",String.Empty);
		itemName=itemName.Replace("#",String.Empty);
		
		return itemName;
	}

	/// <summary>
	/// Picks the list by name: names containing "NativeMag" search NATIVEMAGAZINES, names
	/// containing "BarrelLevel" search BARRELEXTENSIONS, and all others search
	/// AVAILABLEATTACHMENTS. A name containing both markers goes to NATIVEMAGAZINES. Matching is
	/// exact on shortNameOfItem, and the result is null when nothing matches.
	/// </summary>
	public static Attachment FetchAttachment(string attachmentName){
		
		Attachment __attachmentToReturn=null;
		
		if(!(attachmentName.Contains("NativeMag")) && !(attachmentName.Contains("BarrelLevel"))){
			for(int __searchIndex=0;__searchIndex<GlobalControl.AVAILABLEATTACHMENTS.Length;__searchIndex++){
				// Once a match is stored, later entries are skipped, so the first match wins even
				// though the loop runs to the end.
				if(__attachmentToReturn==null){
					
					if(GlobalControl.AVAILABLEATTACHMENTS[__searchIndex].shortNameOfItem==attachmentName){
						
						__attachmentToReturn=GlobalControl.AVAILABLEATTACHMENTS[__searchIndex];
					}
				}
			}
			if(__attachmentToReturn==null){
				// Only a failed search of the general list logs; failed magazine or barrel
				// searches return null silently.
				if(debugDisplay)Debug.Log("Couldn't find the attachmnent called "+attachmentName);
			}
		}
		else if(attachmentName.Contains("NativeMag")){
			for(int __searchIndex=0;__searchIndex<GlobalControl.NATIVEMAGAZINES.Length;__searchIndex++){
				if(GlobalControl.NATIVEMAGAZINES[__searchIndex].shortNameOfItem==attachmentName){
					
					__attachmentToReturn=GlobalControl.NATIVEMAGAZINES[__searchIndex] as Attachment;
					break;
				}
			}
		}
		else if(attachmentName.Contains("BarrelLevel")){
			for(int __searchIndex=0;__searchIndex<GlobalControl.BARRELEXTENSIONS.Length;__searchIndex++){
				if(GlobalControl.BARRELEXTENSIONS[__searchIndex].shortNameOfItem==attachmentName){
					
					__attachmentToReturn=GlobalControl.BARRELEXTENSIONS[__searchIndex] as Attachment;
					break;
				}
			}
			
		}
		
		return __attachmentToReturn;	
	}

	/// <summary>
	/// Linear search returning the first upgrade whose shortNameOfItem equals upgradeName, or null.
	/// </summary>
	public virtual UpgradeAttachment FetchUpgrade(string upgradeName){

		for(int __searchIndex=0;__searchIndex<GlobalControl.AVAILABLEUPGRADEATTACHMENTS.Length;__searchIndex++){
			if(GlobalControl.AVAILABLEUPGRADEATTACHMENTS[__searchIndex].shortNameOfItem==upgradeName){
				return GlobalControl.AVAILABLEUPGRADEATTACHMENTS[__searchIndex];
			}
		}
		
		return null;
	}

	/// <summary>
	/// Linear search returning the first weapon whose shortNameOfItem equals weaponName, or null.
	/// </summary>
	public virtual Weapon FetchWeapon(string weaponName){

		for(int __searchIndex=0;__searchIndex<GlobalControl.AVAILABLEWEAPONS.Length;__searchIndex++){
			if(GlobalControl.AVAILABLEWEAPONS[__searchIndex].shortNameOfItem==weaponName){
				return GlobalControl.AVAILABLEWEAPONS[__searchIndex];
			}
		}
		
		return null;
	}

	/// <summary>
	/// Goes through GetAmmoTypeByName, so this call also sets ACTIVEAMMO.
	/// </summary>
	public virtual AttributeUpgrade GetAmmoTypeInUse(){
		//We need to read the ammmo upgrade from saved attributes and convert them back into the appropraite attributeUpgrade;
		return GetAmmoTypeByName(storageManager.weaponConfig.ammunitionUpgrade);
	}
	
	/// <summary>
	/// Maps a stored ammo short name to its upgrade; a name that is unknown, empty or null falls to
	/// the default case and gives standard ammo.
	/// </summary>
	public virtual AttributeUpgrade GetAmmoTypeByName(string ammoName){
		AttributeUpgrade __ammoToReturn=null;
		
		switch(ammoName){
			
		case "HollowPoint": __ammoToReturn=attributeUpgrade_HollowPoint;break;
		case "ArmorPiercing": __ammoToReturn=attributeUpgrade_ArmorPiercing;break;
		case "FullMetalJacket": __ammoToReturn=attributeUpgrade_FullMetalJacket;break;
		case "Explosive": __ammoToReturn=attributeUpgrade_Explosive;break;
		case "Incendiary": __ammoToReturn=attributeUpgrade_Incendiary;break;
		case "Overpressure": __ammoToReturn=attributeUpgrade_Overpressure;break;
		case "ArmorPiercing_Exp": __ammoToReturn=attributeUpgrade_ArmorPiercing_Exp;break;
		case "ArmorPiercing_Inc": __ammoToReturn=attributeUpgrade_ArmorPiercing_Inc;break;
		case "Zombie": __ammoToReturn=attributeUpgrade_Zombie;break;
		default:__ammoToReturn=attributeUpgrade_StandardAmmo;break;
		}
		if(debugDisplay)Debug.Log(" Ammo set is "+__ammoToReturn.nameOfItem);
		// Side effect: every lookup also makes the result the active ammo.
		ACTIVEAMMO=__ammoToReturn;
		return __ammoToReturn;
	}

	/// <summary>
	/// Saves the outgoing mode before replacing it, so PREVIOUSGAMEMODE always holds the mode in
	/// force before the latest call.
	/// </summary>
	public static void SetGameMode(GameMode newGameMode){
		PREVIOUSGAMEMODE=CURRENTGAMEMODE;
		CURRENTGAMEMODE=newGameMode;
	}

	/// <summary>
	/// For an alternate weapon this returns its source weapon's ID, so callers get the base
	/// weapon's ID. ACTIVEWEAPON must not be null.
	/// </summary>
	public static int GetActiveWeaponID(){
		int __weaponIDToReturn=ACTIVEWEAPON.weaponID;
		
		if(ACTIVEWEAPON.isAlternate){
			
			__weaponIDToReturn=ACTIVEWEAPON.sourceWeapon.weaponID;
		}
		
		return __weaponIDToReturn;
	}

	public virtual void EquipWeapon(int weaponID){
		
		Weapon __weaponToEquip;
		
		// A negative ID equips no weapon (null); non-negative IDs index WEAPONS without an upper
		// bound check.
		__weaponToEquip=weaponID>=0?WEAPONS[weaponID]:null;
		
		EquipWeapon(__weaponToEquip);
	}

	/// <summary>
	/// Sets ACTIVEWEAPON only; unlike SetActiveWeapon, nothing is written to ObscuredPrefs.
	/// </summary>
	public virtual void EquipWeapon(Weapon newWeapon){

		ACTIVEWEAPON=newWeapon;
		int __tempWeaponID = newWeapon!=null?newWeapon.weaponID:-1;

		if(debugDisplay)Debug.Log(String.Format("EquipWeapon() - Removed a Player Save from here."));
	}


	public virtual void SetActiveWeapon(int weaponID){

		// Out-of-range IDs, including the -1 that AssignPreferences stores as a default, only log
		// a warning and leave ACTIVEWEAPON unchanged.
		if((weaponID>=0) && (weaponID<GlobalControl.WEAPONS.Length)){
			SetActiveWeapon(WEAPONS[weaponID]);
		}else{
			Debug.LogWarning(" ID outside WEAPONS Bounds");
		}
	}
	public virtual void SetActiveWeapon(Weapon weapon){
		
		ACTIVEWEAPON=weapon;

		// AssignPreferences reads this key back at startup to restore the active weapon.
		ObscuredPrefs.SetInt("ACTIVEWEAPONID",weapon.weaponID);//Store the active weapon for faster access send time
	}

	/// <summary>
	/// Snapshots base cash and coin prices, because the Recalculate methods overwrite priceOfItem
	/// with running totals and the Reset methods restore from these arrays. The training arrays
	/// hold exactly five entries, so upgradeGroup_Accuracy and upgradeGroup_Mastery need at least
	/// five items.
	/// </summary>
	public virtual void InitBaseItemPrices(){
		nativeMagPriceCash = new int[NATIVEMAGAZINES.Length];
		nativeMagPriceCoin = new int[NATIVEMAGAZINES.Length];

		for(int i=0; i<NATIVEMAGAZINES.Length;i++){
			nativeMagPriceCash[i]=NATIVEMAGAZINES[i].priceOfItem;
			nativeMagPriceCoin[i]=NATIVEMAGAZINES[i].coinPriceOfItem;
		}

		masteryTrainingPriceCash = new int[5];
		standardTrainingPriceCash = new int[5];

		for(int i=0;i<5;i++){
			standardTrainingPriceCash[i]=upgradeGroup_Accuracy[i].priceOfItem;
			masteryTrainingPriceCash[i]=upgradeGroup_Mastery[i].priceOfItem;
		}

		ammoBasePriceCash = new int[upgradeGroup_Ammunition.Length];
		ammoBasePriceCoin = new int[upgradeGroup_Ammunition.Length];

		for(int i=0;i<upgradeGroup_Ammunition.Length;i++){
			ammoBasePriceCash[i]=upgradeGroup_Ammunition[i].priceOfItem;
			ammoBasePriceCoin[i]=upgradeGroup_Ammunition[i].coinPriceOfItem;
		}



	}

	/// <summary>
	/// Restores magazine prices from the snapshot; NATIVEMAGAZINES must not have grown since
	/// InitBaseItemPrices ran.
	/// </summary>
	public virtual void ResetNativeMagazinePrices(){
		for(int i=0;i<NATIVEMAGAZINES.Length;i++){
			NATIVEMAGAZINES[i].priceOfItem=nativeMagPriceCash[i];
			NATIVEMAGAZINES[i].coinPriceOfItem=nativeMagPriceCoin[i];
		}
	}

	/// <summary>
	/// The reload, sight and accuracy bundles all take level prices from the one
	/// standardTrainingPriceCash array, indexed by level, and mastery takes its prices from
	/// masteryTrainingPriceCash. Each bundle can therefore have at most five upgrades.
	/// </summary>
	public virtual void ResetTrainingPrices(){
		
		UpgradeBundle[] __standardBundles=new UpgradeBundle[]{
			upgradeBundle_ReloadSpeed,
			upgradeBundle_SightSpeed,
			upgradeBundle_Accuracy
		};

		foreach(UpgradeBundle __pricingBundle in __standardBundles){
			for(int __bundleIndex=0;__bundleIndex<__pricingBundle.upgrades.Length;__bundleIndex++){
				AttributeUpgrade __currentBundleUpgrade=__pricingBundle.upgrades[__bundleIndex];

				__currentBundleUpgrade.priceOfItem=standardTrainingPriceCash[__bundleIndex];
			}
		}

		for(int __bundleIndex=0;__bundleIndex<upgradeBundle_Mastery.upgrades.Length;__bundleIndex++){
			AttributeUpgrade __currentBundleUpgrade = upgradeBundle_Mastery.upgrades[__bundleIndex];
			
			__currentBundleUpgrade.priceOfItem=masteryTrainingPriceCash[__bundleIndex];
		}
	}

	/// <summary>
	/// For each bundle, reads the owned level from ATTRIBUTEUPGRADEOWNERSHIP[weaponID] at the
	/// bundle's indexReference and turns prices from that level upward into running totals, so a
	/// higher level costs every unowned level up to it. With prices 100,200,300,400,500 and level 2
	/// owned, indexes 2 to 4 become 300, 700 and 1200. It sums current prices, so call
	/// ResetTrainingPrices first or the totals compound.
	/// </summary>
	public virtual void RecalculateTrainingPrices(int weaponID){
		if(debugDisplay)Debug.Log("Recalculating training prices");

		UpgradeBundle[] __standardBundles=new UpgradeBundle[]{
			upgradeBundle_ReloadSpeed,
			upgradeBundle_SightSpeed,
			upgradeBundle_Accuracy,
			upgradeBundle_Mastery
			
		};

		
		int[] __weaponDataToCheck = GlobalControl.ATTRIBUTEUPGRADEOWNERSHIP[weaponID];//This is the array of INTs that shows the weaponID and relevant upgrages
		
		for(int __currentIndex=0;__currentIndex<__standardBundles.Length;__currentIndex++){
			
			int __currentReference=__weaponDataToCheck[__standardBundles[__currentIndex].indexReference];
			
			// A reference equal to the bundle length means every level is owned, and that bundle's
			// prices are left alone.
			if(__currentReference<__standardBundles[__currentIndex].upgrades.Length){//As long as this bundle hasn't already been purchased.
				int __cumula=0;
				for(int __upgradeIndex=__currentReference;__upgradeIndex<__standardBundles[__currentIndex].upgrades.Length;__upgradeIndex++){
					__cumula+=__standardBundles[__currentIndex].upgrades[__upgradeIndex].priceOfItem;
					__standardBundles[__currentIndex].upgrades[__upgradeIndex].priceOfItem=__cumula;
					
				}
			}
			
		}

	}

	/// <summary>
	/// The first purchased item in the array keeps its own price and starts the running total. Each
	/// later item then costs its own price plus all earlier ones from that point, and items before
	/// it are untouched. Prices 50,80,120 with index 0 purchased become 50,130,250. It reads
	/// current prices, so call ResetNativeMagazinePrices first.
	/// </summary>
	public virtual void RecalculateNativeMagazinePrices(Attachment[] arrayToSearch,int weaponPurchaseID){

		bool __litPriceForSaleOfAttachment=false;
		int __accumulatedPurchasePrice=0;
		int __accumulatedPurchaseCoinPrice=0;

		for(int __searchIndex=0;__searchIndex<arrayToSearch.Length;__searchIndex++){
			if(!__litPriceForSaleOfAttachment){//The price for sale value of an attachment only needs to get calculated once per FindAttachmentsOfType method
				if(arrayToSearch[__searchIndex].itemPurchased){
					__litPriceForSaleOfAttachment=true;
					__accumulatedPurchasePrice=arrayToSearch[__searchIndex].priceOfItem;
					__accumulatedPurchaseCoinPrice=arrayToSearch[__searchIndex].coinPriceOfItem;
					continue;
				}
				
			}
			else{
				__accumulatedPurchasePrice+=arrayToSearch[__searchIndex].priceOfItem;
				__accumulatedPurchaseCoinPrice+=arrayToSearch[__searchIndex].coinPriceOfItem;

				arrayToSearch[__searchIndex].priceOfItem=__accumulatedPurchasePrice;
				arrayToSearch[__searchIndex].coinPriceOfItem=__accumulatedPurchaseCoinPrice;
				continue;
			}
		}


	}


	public virtual void ResetAmmoPrices(){//Called when entering Buy Ammo menu from camp

		// Restores each ammo type's cash and coin price from the base snapshot.
		for(var __ammoIndex=0;__ammoIndex<upgradeGroup_Ammunition.Length;__ammoIndex++){
			upgradeGroup_Ammunition[__ammoIndex].priceOfItem=ammoBasePriceCash[__ammoIndex];
			upgradeGroup_Ammunition[__ammoIndex].coinPriceOfItem=ammoBasePriceCoin[__ammoIndex];
		}
		
	}

	/// <summary>
	/// From highestIndex upward, each ammo price becomes the sum of base prices from highestIndex
	/// to that index. It sums the snapshot rather than current prices, so repeated calls don't
	/// compound. Base prices 10,20,30 with highestIndex 1 give 20 and 50 for indexes 1 and 2, and
	/// index 0 is unchanged. An index at or past the array length changes nothing.
	/// </summary>
	public virtual void RecalculateAmmoPrices(int highestIndex){
	
		int __incrementCash=0;
		int __incrementCoin=0;
		for(var __ammoIndex=highestIndex;__ammoIndex<upgradeGroup_Ammunition.Length;__ammoIndex++){
			__incrementCash+=ammoBasePriceCash[__ammoIndex];
			__incrementCoin+=ammoBasePriceCoin[__ammoIndex];

			upgradeGroup_Ammunition[__ammoIndex].priceOfItem=__incrementCash;
			upgradeGroup_Ammunition[__ammoIndex].coinPriceOfItem=__incrementCoin;
		}



	}

	public virtual void EquipAmmo(AttributeUpgrade ammoToEquip){
		//equip the ammo here.
		AudioHandler.PlayUISound(AudioHandler.aUIFillAmmo);
		// Stores the short name in the weapon config, which GetAmmoTypeInUse later maps back
		// through GetAmmoTypeByName.
		storageManager.weaponConfig.ammunitionUpgrade=ammoToEquip.shortNameOfItem;



		// The ammo bonus is applied to ACTIVEWEAPON, so a weapon must be active first.
		AddAttributeBonus(ammoToEquip,ACTIVEWEAPON.weaponID);


		if(ammoToEquip==attributeUpgrade_Zombie)UpdateAchievement("ZombieAmmo",1);
	}

	/// <summary>
	/// For each setting, a missing key is written with its default and the field is set to match;
	/// an existing key is read back. Most booleans treat 1 as on and anything else as off. The
	/// limited-ammo, live-fire background and audio keys instead test for 0, so any nonzero value
	/// counts as on.
	/// </summary>
	public virtual void AssignPreferences(){

		// A first run stores -1; later runs pass the stored ID to SetActiveWeapon(int), which
		// warns on -1 or any other out-of-range value.
		if(!ObscuredPrefs.HasKey("ACTIVEWEAPONID")){

			ObscuredPrefs.SetInt("ACTIVEWEAPONID",-1);

		}
		else SetActiveWeapon(ObscuredPrefs.GetInt("ACTIVEWEAPONID"));

		CONTROLSTYLE=0;//This is the overlay buttons;
		
		// A debug value from 1 to 3 overrides render quality without being saved. Otherwise a
		// missing key stores the current RENDERQUALITY, and an existing one is loaded with 3 as
		// its fallback.
		if(DEBUGRENDERQUALITY>=1 && DEBUGRENDERQUALITY<=3){//Debug render quality
			RENDERQUALITY=DEBUGRENDERQUALITY;
			Debug.LogWarning(" RENDERQUALITY OVERRIDE IS SET to "+DEBUGRENDERQUALITY);
		}
		else if(!PlayerPrefs.HasKey("RENDERQUALITY")){

			PlayerPrefs.SetInt("RENDERQUALITY",RENDERQUALITY);
		}
		else{
			RENDERQUALITY= PlayerPrefs.GetInt("RENDERQUALITY",3);
		}
		
		
		
		if(!PlayerPrefs.HasKey("CONTROL_INVERTY")){
			
			PlayerPrefs.SetInt("CONTROL_INVERTY",0);
			INVERTY=false;
			
		}
		else{
			if(PlayerPrefs.GetInt("CONTROL_INVERTY")==1){
				INVERTY=true;	
			}
			else{
				INVERTY=false;
			}
		}
		
		// This key is inverted: a stored 1 selects joystick and turns TILTCONTROL off, and the
		// default 0 means tilt control.
		if(!PlayerPrefs.HasKey("CONTROL_TYPEJOYSTICK")){
			
			PlayerPrefs.SetInt("CONTROL_TYPEJOYSTICK",0);
			TILTCONTROL=true;
			
		}
		else{

			if(PlayerPrefs.GetInt("CONTROL_TYPEJOYSTICK")==1){
				TILTCONTROL=false;	
			}
			else{
				TILTCONTROL=true;
			}
		}
		
		if(!PlayerPrefs.HasKey("CONTROL_SNIPESLIDEON")){
			
			PlayerPrefs.SetInt("CONTROL_SNIPESLIDEON",1);
			SNIPESLIDE=true;
			
		}
		else{
			if(PlayerPrefs.GetInt("CONTROL_SNIPESLIDEON")==1){
				SNIPESLIDE=true;	
			}
			else{
				SNIPESLIDE=false;
			}
		}
		
		if(!PlayerPrefs.HasKey("NOTIFICATION_RECEIVECHALLENGES")){
			
			PlayerPrefs.SetInt("NOTIFICATION_RECEIVECHALLENGES",1);
			CHALLENGENOTIFICATIONS=true;
			
		}
		else{
			if(PlayerPrefs.GetInt("NOTIFICATION_RECEIVECHALLENGES")==1){
				CHALLENGENOTIFICATIONS=true;	
			}
			else{
				CHALLENGENOTIFICATIONS=false;
			}
		}
		
		if(!PlayerPrefs.HasKey("CONTROL_RIGHTHANDED")){//Sets new RH Button preference
			
			PlayerPrefs.SetInt("CONTROL_RIGHTHANDED",1);
			RIGHTHANDED=true;
			
		}
		else{
			if(PlayerPrefs.GetInt("CONTROL_RIGHTHANDED")==1){//Derives bool from 0/1 for RIGHTHANDED
				RIGHTHANDED=true;	
			}
			else{
				RIGHTHANDED=false;
			}
		}
		if(!PlayerPrefs.HasKey("SIMULATOR_LIMITEDAMMO")){
			
			PlayerPrefs.SetInt("SIMULATOR_LIMITEDAMMO",1);
			SIMULATOR_LIMITEDAMMO=true;
			
		}
		else{
			// Tests for 0, so any stored value other than 0 enables limited ammo.
			if(PlayerPrefs.GetInt("SIMULATOR_LIMITEDAMMO")==0){
				SIMULATOR_LIMITEDAMMO=false;	
			}
			else{
				SIMULATOR_LIMITEDAMMO=true;
			}
		}
		
		if(!PlayerPrefs.HasKey("SIMULATOR_LIVEFIREBACKGROUND")){
			
			PlayerPrefs.SetInt("SIMULATOR_LIVEFIREBACKGROUND",1);
			SIMULATOR_LIVEFIREBACKGROUND=1;
			
		}
		else{
			if(PlayerPrefs.GetInt("SIMULATOR_LIVEFIREBACKGROUND")==0){
				SIMULATOR_LIVEFIREBACKGROUND=0;	
			}
			else{
				SIMULATOR_LIVEFIREBACKGROUND=1;
			}
		}
		
		if(!PlayerPrefs.HasKey("SIMULATOR_SLIDINGTRIGGER")){
			
			PlayerPrefs.SetInt("SIMULATOR_SLIDINGTRIGGER",1);
			USESLIDINGTRIGGERS=true;
			
		}
		else{
			if(PlayerPrefs.GetInt("SIMULATOR_SLIDINGTRIGGER")==1){
				USESLIDINGTRIGGERS=true;	
			}
			else{
				USESLIDINGTRIGGERS=false;
			}
		}
		
		if(!PlayerPrefs.HasKey("AUDIO_DISABLE_MUSIC")){
			
			PlayerPrefs.SetInt("AUDIO_DISABLE_MUSIC",0);
			AUDIO_DISABLE_MUSIC=false;
			
		}
		else{
			if(PlayerPrefs.GetInt("AUDIO_DISABLE_MUSIC")==0){
				AUDIO_DISABLE_MUSIC=false;	
			}
			else{
				AUDIO_DISABLE_MUSIC=true;
			}
		}
		
		if(!PlayerPrefs.HasKey("AUDIO_DISABLE_SFX")){
			
			PlayerPrefs.SetInt("AUDIO_DISABLE_SFX",0);
			AUDIO_DISABLE_SFX=false;
			
		}
		else{
			if(PlayerPrefs.GetInt("AUDIO_DISABLE_SFX")==0){
				AUDIO_DISABLE_SFX=false;	
			}
			else{
				AUDIO_DISABLE_SFX=true;
			}
		}
		
		// Stored sensitivities are read back unclamped, so any float saved elsewhere is used as
		// is.
		if(!PlayerPrefs.HasKey("ACCELEROMETER_SENSITIVITY")){//Derives float for accelerometer sensitivity from preferences
			
			PlayerPrefs.SetFloat("ACCELEROMETER_SENSITIVITY",0.5f);

			ACCELEROMETER_SENSITIVITY=0.5f;
			
		}
		else{
			
			ACCELEROMETER_SENSITIVITY=PlayerPrefs.GetFloat("ACCELEROMETER_SENSITIVITY");
			
		}
		
		if(!PlayerPrefs.HasKey("JOYSTICK_SENSITIVITY")){//Derives float for joystick sensitivity from preferences
			
			PlayerPrefs.SetFloat("JOYSTICK_SENSITIVITY",0.6f);

			JOYSTICK_SENSITIVITY=0.6f;
			
		}
		else{
			
			JOYSTICK_SENSITIVITY=PlayerPrefs.GetFloat("JOYSTICK_SENSITIVITY");
			
		}

		if(!PlayerPrefs.HasKey("UNLOCK_NOTIFICATIONS")){
			
			PlayerPrefs.SetInt("UNLOCK_NOTIFICATIONS",1);
			UNLOCK_NOTIFICATIONS=true;
			
		}
		else{
			if(PlayerPrefs.GetInt("UNLOCK_NOTIFICATIONS")==1){
				UNLOCK_NOTIFICATIONS=true;	
			}
			else{
				UNLOCK_NOTIFICATIONS=false;
				// With notifications switched off, pending ones are cancelled on every run of this
				// method.
				ELANManager.CancelAllNotifications();//If notifications are disabled, cancel all pending on start
			}
		}
		

		if(ObscuredPrefs.HasKey("TutorialStage")){
			
			// The tutorial stage is restored only when it was saved, and this needs
			// MenuInterface.selfReference to be set already.
			MenuInterface.selfReference.tutorialHandler.tutorialEventIndex=ObscuredPrefs.GetInt("TutorialStage");
			
		}
		
		//Reflection shaders:
		
		if(SystemInfo.graphicsDeviceName.Contains("Mali-400") || DEBUGREFLECTIONSHADERS){
			// Reached when the GPU name contains "Mali-400" or DEBUGREFLECTIONSHADERS is set;
			// support is cleared and the menu shows its warning.
			Debug.LogWarning(" Mali 400 detected, advanced shading not properly supported");
			REFLECTIONSHADERSSUPPORTED=false;
			MenuInterface.selfReference.SetReflectionWarning();
		}
		// The support flag only chooses the default written on first run; once the key exists, the
		// stored value alone decides USEREFLECTIONSHADERS.
		if(!PlayerPrefs.HasKey("REFLECTION_SHADERS_ENABLED")){
			
			if(REFLECTIONSHADERSSUPPORTED==false){
				PlayerPrefs.SetInt("REFLECTION_SHADERS_ENABLED",0);
				USEREFLECTIONSHADERS=false;
			}
			else{
				PlayerPrefs.SetInt("REFLECTION_SHADERS_ENABLED",1);
				USEREFLECTIONSHADERS=true;
			}
			
		}
		else{
			if(PlayerPrefs.GetInt("REFLECTION_SHADERS_ENABLED")==1){
				USEREFLECTIONSHADERS=true;	
			}
			else{
				USEREFLECTIONSHADERS=false;
			}
		}
	}

	/// <summary>
	/// Always returns true. The steps run in a fixed order: defaults, included unlocks, product
	/// locks, tutorial holds, item links, transaction restore, then event indexes.
	/// </summary>
	public virtual bool LoadInfo(){//This function gets called from 2 locations, and 2 have different implications on what we load from where.
		//First time we load this it's from GlobalControl.Awake(), this happens on each boot up.
		//Second time we call it it's from UserManager.Start() with USING_CLOUD to determine what info we're taking
		//Important only with CustomizationOptions instance we're using, as the rest gets loaded in Awake() alone.
		string __prefix = null;
		if(Application.isEditor)__prefix=STORAGEPREFIX_EDITOR;
		else __prefix=STORAGEPREFIX_DEVICE;

		InitialiseCharactericStats(true);//Sets up our default player information, don't do this while loading a disk file

		UnlockIncludedProducts();//Unlocks any items that are unlocked by default. This unlocks the prices for product IDs *after* the game has checked to see if any unlocked weapons are active for BonusWeapons.

		LockProductIDs();
		
		HoldTutorialItems();//Cannot be purchased in standard way, only received from certain places


		LinkItemsToWeapons();//Links all objects for mastery twins and attachments to their appropriate spot;

		RestoreTransactionItems();//Runs product processing procedure that wasn't completed while offline from iOS store.
		
		AssignEventIndexes();
		
		return true;
	}

	/// <summary>
	/// Numbers the default alley events 0, 1, 2 and on, in their enumeration order, so each
	/// eventIndex matches that event's position.
	/// </summary>
	public virtual void AssignEventIndexes(){
		int __eventIndex=0;
		foreach(LadderEvent __event in LadderEvents.defaultEvents_Alley){
			__event.eventIndex=__eventIndex;
			__eventIndex++;
		}
	}
	
	public virtual void UnlockProductID(int productID){
		UnlockProductID(productID,false);
	}
	/// <summary>
	/// productList is indexed by productID, and an entry that isn't a StoreItem comes back null and
	/// is only logged. Each item type sets its own itemPurchased flag; AttributeUpgrade items and
	/// product 1437 change nothing here. The one-argument overload passes false, so it never shows
	/// notifications.
	/// </summary>
	public virtual void UnlockProductID(int productID,bool showNotifications){//Where product ID is the key used to determine what to unlock
		
		StoreItem __targetProduct=productList[productID] as StoreItem;
		
		if(__targetProduct==null){
			
			Debug.Log("Product ID "+productID+", does not exist!");
			
		}else{
			
			TypeOfItem __typeOfItem=__targetProduct.typeOfItem;
			
			if(__typeOfItem==TypeOfItem.Weapon){
				//Weapon to unlock AS A NEW WEAPON (Unlocking a rifle counterpart doesn't trigger this)

				Weapon __targetWeapon=__targetProduct as Weapon;
				// A gift weapon whose received flag is not yet set stays locked; only GiftItem
				// sets that flag.
				if(CheckGift(__targetWeapon)){//This gets called from the product purchase methods
					if(debugDisplay)Debug.Log(" Gift yet to be unlocked "+__targetWeapon.nameOfItem);
				}else{
					
					__targetWeapon.itemPurchased=true;
				}

				
			}else if(__typeOfItem==TypeOfItem.WeaponCollection){
				
				WeaponCollection __targetCollection=__targetProduct as WeaponCollection;
				
				__targetCollection.itemPurchased=true;
				
			}else if(__typeOfItem==TypeOfItem.Attachment){
				Attachment __targetAttachment=__targetProduct as Attachment;
				
				__targetAttachment.itemPurchased=true;
				

				
			}else if(__typeOfItem==TypeOfItem.UpgradeAttachment){
				
				UpgradeAttachment __targetUpgradeAttachment=__targetProduct as UpgradeAttachment;
				
				__targetUpgradeAttachment.itemPurchased=true;
				

				
			}else if(__typeOfItem==TypeOfItem.AttributeUpgrade){
				AttributeUpgrade __targetAttributeUpgrade=__targetProduct as AttributeUpgrade;
				
				Debug.Log(" do we still need this function");
				
			}else if(__typeOfItem==TypeOfItem.Camouflage){
				
				Camouflage __targetCamouflage=__targetProduct as Camouflage;
				__targetCamouflage.itemPurchased=true;		
				
			}else if(__targetProduct.productID==1437){
				
				//This is ammo refill
				if(debugDisplay)Debug.Log(" Ammo Refill, no need to do anything");
				
				
				//If this is an ammo refill, we don't need to take any further step
				
				
			}else{
				
				if(debugDisplay)Debug.Log("StoreItem unlcoking will happen here if we define some");
			}
			
			//Only show notifications if we're not in the collection, and outside of first-time setup.
			if(showNotifications && !(__targetProduct.isCollection)){
				// The active weapon is skipped, so it never queues its own unlock notice.
				if(__targetProduct==(ACTIVEWEAPON as StoreItem)){//Skip notificaiton of active weapon in MenuStart()
					Debug.Log(" Skipping the Active weapon");
				}else QueueNotification(__targetProduct);
			}

		}
	}

	/// <summary>
	/// True only for items priced in the Gift currency whose "ReceivedGift_&lt;shortName&gt;" flag
	/// is not yet set; once GiftItem sets that flag it returns false.
	/// </summary>
	public virtual bool CheckGift(StoreItem item){
		bool __isGift=item.transactionCurrency==CurrencyType.Gift;
		if(__isGift){

			__isGift = !(CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool("ReceivedGift_"+item.shortNameOfItem));//This forces failure of the gift validation check if it's shown as gifted.


		}

		return __isGift; 
	}
	public virtual void GiftItem(StoreItem item){
		// The received flag is set first so that UnlockProductID's CheckGift returns false and the
		// gift weapon actually unlocks.
		CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool("ReceivedGift_"+item.shortNameOfItem,true);

		if(!item.itemPurchased){
			
			// The notification is queued here, and the unlock call that follows uses the overload
			// without notifications, so the item is announced once.
			QueueNotification(item);
			UnlockProductID(item.productID);
		}else Debug.Log("AlreadyOwned "+item.shortNameOfItem);

	}

	public virtual void QueueNotification(StoreItem item){
		// Every item joins the queue, but a coroutine to show one starts only when MenuInterface
		// has no notification active.
		queuedNotifications.Add(item);

		if(!MenuInterface.notificationActive) StartCoroutine(MenuInterface.selfReference.BringInUnlockNotification(item));
		
		
		
	}

	public virtual void UnlockIncludedProducts(){

		// Startup unlocks the basic pack without notifications.
		UnlockIncludedProducts(transactionItem_basicPack,false);
	}
	public virtual void UnlockIncludedProducts(TransactionItem transactionItem){
		UnlockIncludedProducts(transactionItem,false);
	}


	
	public virtual void UnlockIncludedProducts(TransactionItem transactionItem,bool showNotifications){
		
		//Executes the upgrade for the StoreProduct, passing the appropriate id;
		
		StoreTransactionItem(transactionItem);
		
		foreach(StoreItem __contentItem in transactionItem.items){
			UnlockProductID(__contentItem.productID,showNotifications);
		}

		// The restore counter rises only for bundles with a price above zero, so free packs aren't
		// counted as restored purchases.
		if(MenuInterface.restoringInProgress && transactionItem.productPrice > 0) MenuInterface.purchasesRestored+=1;//Increment our counter for restorations, but only if it's purchased for cash. This way it only counts the bundles, not the free items.

		
	}

	public virtual void ProcessSaleItems(){

		// Halves each price and floors the result, so 99 becomes 49. The onSale flag makes each
		// item discount only once, and nothing here restores the full price.
		float discount = 0.5f;//Added sale functionality for reusability.

		foreach(StoreItem itemsOnSale in SALEITEMS) {		//This should get all items that are CURRENTLY on sale. 
			if(!itemsOnSale.onSale) {			//If an item is already on sale, it will then be skipped.
				itemsOnSale.onSale = true;
				itemsOnSale.coinPriceOfItem = (int)Mathf.Floor(itemsOnSale.coinPriceOfItem * discount);
				itemsOnSale.priceOfItem = (int)Mathf.Floor(itemsOnSale.priceOfItem * discount);
			}

		}
	}
	public virtual bool CheckPurchaseSetup(){

		// Reports whether PurchaseHandler has marked its product info as successfully loaded.
		return PurchaseHandler.selfReference.productInfoSuccessful;
	}
}
