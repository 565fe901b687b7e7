using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Security;
using System;
using System.IO;
using JsonFx.Json;
using Random = UnityEngine.Random;
using Array = UnityScript.Lang.Array;

public partial class GlobalControl : MonoBehaviour
{

	#region UPGRADES AND ATTACHMENTS
	/// <summary>
	/// Writes the upgrade into the per-weapon arrays at weaponID. The index WEAPONS.Length is the
	/// comparison slot used by the Determine methods, which is why the log only runs for real
	/// weapon indexes. The live weaponConfig is only touched for the active weapon.
	/// </summary>
	public virtual void AddAttributeBonus (AttributeUpgrade attributeUpgrade, int weaponID, bool calculateAfter)
	{

		if(weaponID < WEAPONS.Length){
		if(debugDisplay)
			Debug.Log("Adding " + attributeUpgrade.shortNameOfItem + " to : " + WEAPONS[weaponID].shortNameOfItem);
		}

		bool isCurrentWeapon = false;
		if(ACTIVEWEAPON != null)
		if(weaponID == ACTIVEWEAPON.weaponID)
		isCurrentWeapon = true;

		switch(@attributeUpgrade.upgradeType){
		
		case UpgradeType.RateOfFire:
		break;

		case UpgradeType.ReloadSpeed:	
		RELOADSPEEDMULTIPLIER[weaponID] = @attributeUpgrade.adjustmentAmount;
		if(isCurrentWeapon)
		storageManager.weaponConfig.reloadSpeedMultiplier = @attributeUpgrade.adjustmentAmount;
		break;

		case UpgradeType.SightingSpeed:	
		SIGHTINGSPEEDMULTIPLIER[weaponID] = @attributeUpgrade.adjustmentAmount;
		if(isCurrentWeapon)
		storageManager.weaponConfig.sightingSpeedMultiplier = @attributeUpgrade.adjustmentAmount;
		break;

		case UpgradeType.ActionSpeed:
		ACTIONSPEEDMULTIPLIER[weaponID] = @attributeUpgrade.adjustmentAmount;
		if(isCurrentWeapon)
		storageManager.weaponConfig.actionSpeedMultiplier = @attributeUpgrade.adjustmentAmount;
		break;

		case UpgradeType.HoldBreath:
		break;

		case UpgradeType.Accuracy:
		TRAININGACCURACYBONUS[weaponID] = @attributeUpgrade.adjustmentAmount;
		if(isCurrentWeapon)
		storageManager.weaponConfig.accuracyMultiplier = @attributeUpgrade.adjustmentAmount;
		break;

		case UpgradeType.AmmunitionType:
		AMMUNITIONDAMAGEBONUS[weaponID] = @attributeUpgrade.adjustmentAmount;
		if(isCurrentWeapon)
		storageManager.weaponConfig.ammunitionUpgrade = @attributeUpgrade.shortNameOfItem;
		break;


		case UpgradeType.Mastery:
		// Accuracy is the top accuracy tier plus the tier at upgradeLevel-1, truncated to int, so
		// upgradeLevel must be at least 1. The speed multipliers become 1 plus the amount, and
		// stability becomes the amount squared. For example, an amount of 0.2 gives 1.2 and 0.04.
		TRAININGACCURACYBONUS[weaponID] = (int)((upgradeGroup_Accuracy[@upgradeGroup_Accuracy.Length-1].adjustmentAmount)+(upgradeGroup_Accuracy[@attributeUpgrade.upgradeLevel-1].adjustmentAmount));
		if(isCurrentWeapon)
		storageManager.weaponConfig.accuracyMultiplier = (int)((upgradeGroup_Accuracy[@upgradeGroup_Accuracy.Length-1].adjustmentAmount)+(upgradeGroup_Accuracy[@attributeUpgrade.upgradeLevel-1].adjustmentAmount));
		SIGHTINGSPEEDMULTIPLIER[weaponID] = 1 + @attributeUpgrade.adjustmentAmount;
		if(isCurrentWeapon)
		storageManager.weaponConfig.sightingSpeedMultiplier =  1 + @attributeUpgrade.adjustmentAmount;
		ACTIONSPEEDMULTIPLIER[weaponID] = 1 + @attributeUpgrade.adjustmentAmount;
		if(isCurrentWeapon)
		storageManager.weaponConfig.actionSpeedMultiplier = 1 + @attributeUpgrade.adjustmentAmount;
		RELOADSPEEDMULTIPLIER[weaponID] = 1 + @attributeUpgrade.adjustmentAmount;
		if(isCurrentWeapon)
		storageManager.weaponConfig.reloadSpeedMultiplier = 1 + @attributeUpgrade.adjustmentAmount;
		TRAININGSTABILITYBONUS[weaponID] = Mathf.Pow(@attributeUpgrade.adjustmentAmount,2);
		if(isCurrentWeapon)
		storageManager.weaponConfig.holdBreathMultiplier = Mathf.Pow(@attributeUpgrade.adjustmentAmount,2);
		break;


	}

	//Only calculate stats if set to do so. Want to avoid calculating multiple times after adding a bunch in a row (like on profile sync)
	if(calculateAfter){
		CalculateWeaponStats(weaponID);
	}

	}


	public virtual void RemoveAttachmentBonus (Attachment attachment, int weaponID)
	{
		RemoveAttachmentBonus(attachment, weaponID, false);
	}


	/// <summary>
	/// Takes the attachment out of the current list and rebuilds the weapon's stats from the
	/// arrays.
	/// </summary>
	public virtual void RemoveAttachmentBonus (Attachment attachment, int weaponID, bool copyStats)
	{
	RemoveFromAttachmentArray(attachment);
	RecalculateStatsFromArrays(weaponID);
	}

	public virtual void AddToAttachmentArray(Attachment attachment){
		@CURRENTATTACHMENTS.Add(attachment);
		if(debugDisplay){
		if(@CURRENTATTACHMENTS.length > 0){

			foreach(Attachment attach in @CURRENTATTACHMENTS)
			Debug.Log("attachment attached by attaching : " + attach.nameOfItem);
		}
		else
		Debug.Log(" No Attachments");

		}
	}


	/// <summary>
	/// Only the first match is removed, so any duplicates stay in the list.
	/// </summary>
	public virtual void RemoveFromAttachmentArray(Attachment attachment){
		for (int i = 0; i < @CURRENTATTACHMENTS.length; i++) 
		{
				if(@CURRENTATTACHMENTS[i] == attachment){
					@CURRENTATTACHMENTS.RemoveAt(i);
					break;
				}
		}
	}

	public virtual void AddToAttributeUpgradeArray(AttributeUpgrade attributeUpgrade){
		@CURRENTUPGRADES.Add(attributeUpgrade);
	}


	public virtual void RemoveFromAttributeUpgradeArray(AttributeUpgrade attributeUpgrade){
		for (int i = 0; i < @CURRENTUPGRADES.length; i++) 
		{
				if(@CURRENTUPGRADES[i] == attributeUpgrade){
					@CURRENTUPGRADES.RemoveAt(i);
					break;
				}
		}
	}




	public virtual void DetermineAttachmentBonus(Attachment attachmentAdd, int weaponID, StatisticDiffer[] statDiffers){
		DetermineAttachmentBonus(attachmentAdd, weaponID, attachment_None, statDiffers);
	}

	public virtual void DetermineAttachmentBonus(int weaponID, Attachment attachmentRem, StatisticDiffer[] statDiffers){
		DetermineAttachmentBonus(attachment_None, weaponID, attachmentRem, statDiffers);
	}

	public virtual void ShowAttachmentBonus(int weaponID, Attachment attachmentRem, StatisticDiffer[] statDiffers){
		DetermineAttachmentBonus(attachment_None, weaponID, attachmentRem, statDiffers, true);
	}


	public virtual void DetermineAttachmentBonus (Attachment attachmentAdd, int weaponID, Attachment attachmentRem, StatisticDiffer[] statDiffers)
	{
		DetermineAttachmentBonus(attachmentAdd, weaponID, attachmentRem, statDiffers, false);
	}

	/// <summary>
	/// Previews a change in the comparison slot, starting from a copy of the weapon's stats. When
	/// removing, the current list is edited, recalculated and then restored. The restored
	/// attachment is appended at the end, so the list order can change.
	/// </summary>
	public virtual void DetermineAttachmentBonus (Attachment attachmentAdd, int weaponID, Attachment attachmentRem, StatisticDiffer[] statDiffers, bool showBonus)
	{
		CopyStatsValues(weaponID);
		
		if(attachmentRem == attachment_None){
			AddAttachmentBonus(attachmentAdd, WEAPONS.Length);
		}
		
		else {
			//We need to update the currentAttachments array with the attachment we are looking to add. It is not applied when we are just looking at stat values, not modifying. 
			if(attachmentAdd != attachment_None)
			AddToAttachmentArray(attachmentAdd);

			RemoveFromAttachmentArray(attachmentRem);
			COMPARISONWEAPON = WEAPONS[weaponID];
			RecalculateStatsFromArrays(WEAPONS.Length);
			//Remove after calculations
			if(attachmentAdd != attachment_None)
			RemoveFromAttachmentArray(attachmentAdd);
			AddToAttachmentArray(attachmentRem);
		}
				
		// With showBonus the bars run from the new value back to the current one. Otherwise they
		// run from current to new.
		if(showBonus)
		StartCoroutine(UpdateStatsSliders(weaponID, statDiffers, "",false, true));
		else
		UpdateStatsSliders(weaponID, statDiffers, "", false);
	}

	public virtual void DetermineAttributeBonus (AttributeUpgrade attributeUpgrade, int weaponID, StatisticDiffer[] statDiffers)
	{
		//copy standard stat values to a temporary weapon
		CopyStatsValues(weaponID);
		//Apply attach change to temporary gun which is the copied list with new weapon.
		AddAttributeBonus(attributeUpgrade, WEAPONS.Length);
		//display the stats of the comparison gun on the stat bars they should be applied to
		UpdateStatsSliders(weaponID, statDiffers, "", false);

	}

	public virtual void DetermineUpgradeAttachmentBonus (UpgradeAttachment upgradeAttachment, bool isAdding, int weaponID, StatisticDiffer[] statDiffers)
	{
		if(isAdding){
			StartCoroutine(UpdateStatsSliders(weaponID, statDiffers, "Adding "+upgradeAttachment.numberOfRails + " rails.",true, true));
			if(debugDisplay)
			Debug.Log("Adds "+upgradeAttachment.numberOfRails + " rails.");
		}
		else{
			StartCoroutine(UpdateStatsSliders(weaponID, statDiffers, "Removing "+upgradeAttachment.numberOfRails + " rails.",true, true));
			if(debugDisplay)
			Debug.Log("Removes "+upgradeAttachment.numberOfRails + " rails.");
		}
	}




	public virtual void UpdateStatsSliders (int weaponID, StatisticDiffer[] statDiffers, string descriptorText, bool showText)
	{
		StartCoroutine(UpdateStatsSliders(weaponID, statDiffers, descriptorText, showText, false));
	}




	/// <summary>
	/// Each slider takes the largest non-zero difference that no earlier slider has used, so the
	/// sliders show stats in falling magnitude. For example, differences of 0, -3, 5, 0 and 1 put
	/// damage, then capacity, then stability on the first three sliders.
	/// </summary>
	public virtual IEnumerator UpdateStatsSliders (int weaponID, StatisticDiffer[] statDiffers, string descriptorText, bool showText, bool showBonus)
	{

		int sliderIndex = 0;
		int differenceIndex = 0;
		float thisDifference = 0;
		float maxDifference = 0;
		int maxDifferenceIndex = 0;
		Array usedIndexes = new Array();

		//get all stat differences
		var differences = CompareStatsValues(weaponID);

		//setup for characteristic info, we will need the max and current values

		CharacteristicInfo characteristicInfo = null;

			foreach(StatisticDiffer statDiffer in statDiffers){

				//go through difference list to find max

				foreach(float diff in differences){

					thisDifference = diff;

					//if not zero
					if(Mathf.Abs(thisDifference) > 0){

						//isn't already chosen
						if(!ArrayContains(usedIndexes, differenceIndex)){

							//if bigger then find new max
							if(Mathf.Abs(thisDifference) > Mathf.Abs(maxDifference))
							{
								//set new max
								maxDifference = thisDifference;
								//say this is the new max index
								maxDifferenceIndex = differenceIndex;

							}
						}
					}

					differenceIndex++;

				}

				// When showText is set, no bars are drawn and only the text branch below runs.
				if(!showText){

					//if the max difference was not set after going through all stats, we know that there were no changes and we can display "no statistical change available" if nothing else is being displayed in the text.
					if(Mathf.Abs(maxDifference) > 0){
						usedIndexes.Add(maxDifferenceIndex); //we have used this value now, set is as used so we don't find it again for the next slider
						characteristicInfo = GetCharacteristicInfo(weaponID, maxDifferenceIndex); //gets info from the index of the highes changing stat
						// The percentage is taken against the int current value and rounded up.
						// For example, a difference of 5 on a current value of 40 gives 12.5,
						// shown as 13.
						STATDIFFERENCE = ((maxDifference / characteristicInfo.currentValue) *100);
						STATDIFFERENCE = Mathf.Ceil(STATDIFFERENCE);
						if(showBonus)
						StartCoroutine(statDiffers[sliderIndex].LerpBar(characteristicInfo.name, characteristicInfo.currentValue + maxDifference , characteristicInfo.currentValue, characteristicInfo.maxValue, 0.75f, false)); //send to stat slider with name, normalised value with difference, normal value, normalised max value
						else
						StartCoroutine(statDiffers[sliderIndex].LerpBar(characteristicInfo.name, characteristicInfo.currentValue , characteristicInfo.currentValue + maxDifference, characteristicInfo.maxValue, 0.75f, false)); //send to stat slider with name, normal value, normalised value with difference, normalised max value

					}else{
						// In Upgrades mode, sliders with no change are left as they are. Elsewhere
						// only the first slider, if it has description text, shows the no-change
						// message, and only after 0.05 s.
						if(CURRENTGAMEMODE != GameMode.Upgrades){
							if(statDiffers[sliderIndex].decscriptionText && !showText && sliderIndex == 0){
								yield return new WaitForSeconds(0.05f);
							statDiffers[sliderIndex].Show(false, "No statistical difference.");
							}else
							statDiffers[sliderIndex].Show(false);
						}
					}	
				 
				}


				if(statDiffers[sliderIndex].decscriptionText){
					if(showText){ //only one slider should show text.
						if(sliderIndex == 0)
						statDiffers[sliderIndex].Show(false,descriptorText);
						else
						statDiffers[sliderIndex].Show(false);
					}
				}				
				// These reset for each slider, but usedIndexes carries over so no stat is shown
				// twice.
				maxDifference = 0;
				maxDifferenceIndex = 0;
				differenceIndex = 0;
				sliderIndex++;

			}

	}

	/// <summary>
	/// The differences are scaled by the stat maxima into display units. Index order 0 to 4 must
	/// match GetCharacteristicInfo.
	/// </summary>
	public virtual float[] CompareStatsValues(int weaponID){

		//Compare the temporary stats to the real stats to get what is gained or lost.
		float[] differences = new float[5];
		differences[0] = (ACCURACY[WEAPONS.Length] - ACCURACY[weaponID]) * MAXACCURACY;
		differences[1] = (CAPACITY[WEAPONS.Length] - CAPACITY[weaponID]) * MAXCAPACITY;
		differences[2] = (DAMAGE[WEAPONS.Length] - DAMAGE[weaponID]) * MAXDAMAGE;
		differences[3] = (OPERATIONSPEED[WEAPONS.Length] - OPERATIONSPEED[weaponID]) * MAXOPERATIONSPEED;
		differences[4] = (STABILITY[WEAPONS.Length] - STABILITY[weaponID]) * MAXSTABILITY;
		return differences;
	}


	public virtual CharacteristicInfo GetCharacteristicInfo(int weaponID, int index){
		string characteristicName =null;
		float currentValue = 0;
		float maxValue = 0;
		switch(index){
			
		case 0: 
			characteristicName = "Accuracy";
			currentValue = ACCURACY[weaponID] * MAXACCURACY;
			maxValue = MAXACCURACY;
			break;
		case 1:
			characteristicName = "Capacity";
			currentValue = CAPACITY[weaponID] * MAXCAPACITY;
			maxValue = MAXCAPACITY;
			break;
		case 2: 
			characteristicName = "Damage";
			currentValue = DAMAGE[weaponID] * MAXDAMAGE;
			maxValue = MAXDAMAGE;
			break;
		case 3:
			characteristicName = "Operation Speed";
			currentValue = OPERATIONSPEED[weaponID] * MAXOPERATIONSPEED;
			maxValue = MAXOPERATIONSPEED;
			break;
		case 4: 
			characteristicName = "Stability";
			currentValue = STABILITY[weaponID] * MAXSTABILITY;
			maxValue = MAXSTABILITY;
			break;
		}


		// The values are truncated to int. An index outside 0 to 4 gives a null name and zeros.
		return new CharacteristicInfo(characteristicName, (int)currentValue, (int)maxValue);

	}



	#endregion

	public static bool ArrayContains(int[] BIArray, int item){
		foreach (int temp in BIArray) {
				if(temp == item)
			return true;
		}
		return false;
	}

	public static bool ArrayContains(Array array, int item){
		// The foreach casts each element to int, so a non-int element throws InvalidCastException.
		foreach (int temp in array) {
			if(temp == item){
				if(debugDisplay){
					Debug.Log(" Array Contains this : "+temp);
				}
				return true;
			}
		}
		return false;
	}




	public virtual void PushReceived(string payload)
	{

	// Turns quoted nested-object strings into inline objects, then strips every backslash,
	// including those escaping quotes inside plain string values. For example, "d":"{\"a\":1}",
	// becomes "d":{"a":1},.
	payload = payload.Replace(":\"{",":{").Replace("}\",","},");
	payload = payload.Replace("\\", string.Empty);

	if(debugDisplay)
	Debug.Log("Deconstructing the Object Now... with this : "+payload);
	
	PushNotification pushNotification = JsonReader.Deserialize(payload, typeof(PushNotification)) as PushNotification;

	}

	




	public virtual void PushOffer (CustomPushData pushData)
    {

    }


	public virtual IEnumerator  PushMessage(CustomPushData pushData){

	   string receivedMessage = pushData.message;

		//wait until everything is setup (ui has loaded)
		while(CURRENTGAMEMODE != GameMode.Menu || popUpActive || loginInitialisation){
		yield return new WaitForSeconds(2.5f);
		}

		yield return new WaitForSeconds(0.25f); //just enough to let the ui fully load

       	menuInterface.ShowDialoguePopup(SHOPGIRLNAME, receivedMessage, "SPECIAL OFFER", "Press Okay to Exit", false, "OKAY", string.Empty, string.Empty,string.Empty,"shopgirl");

	   
	}

	/// <summary>
	/// This always returns false.
	/// </summary>
	public static bool GetBundleOverrideSetting(){
		bool overrideBundles = false;
		return overrideBundles;
	}


	#region common object manager

	#endregion

	#region Resource Preloaders

	public IEnumerator  CheckCommonBundle ()
	{
		// This stays false until BundleRetrieved sets commonBundle. The loop waits one frame at a
		// time and does not end without it.
		bundlesReady = false;
		AssetLibrary.GetAsset("CommonFiles"+PARSEBundleUpdateSuffix, "CommonFiles", BundleRetrieved);
		
		//BundleRetrieved sets the common bundle once it has loaded
		while(!commonBundle){
			yield return null;
		}
		
		bundlesReady = true;

	}



	#endregion


}
