using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class PurchaseHandler : MonoBehaviour
{
	[System.NonSerialized]
	public static PurchaseHandler selfReference;
	
	// this is the list of all products to be used
	private string[] skus = new System.String[]
	{
		"m1garand",			//tier 1 weapons any faction plus ethiopian
		"m1928a1", 			//tier1 sub machine guns from any faction
		"stenmkiis",		//light weapons from allies box
		"m1911",			//sidearms
		"m1918a2",			//tier 1 lmgs from any faction
		"ppsh41",			//semi auto weapons from russia
		"m1897",			//shotguns from any faction
		"alliedcollection1",
		"stg44",			//tier 2 weapons from any faction
		"mp40",				//tier 2 sub machine guns
		"mg42",				//support machine guns
		"kar98k",			//carbines
		"p38",				//light weapons
		"luger",			//sidearms
		"axiscollection1",
		"mp445",			//tier 3 weapons from any faction
		"pp2000",			//tier 3 submachine guns
		"sr2m",				//light weapons from russa etc
		"pp19",				//sidearms
		"saiga12",			//tier 3 shotties from any faction
		"an94",				//semi auto weapons from russa
		"svuas",			//sniper set
		"spetsnazcollection1",
		"czskorpion",		//submachine gun
		"m4a1",				//tier 4 from any faction
		"scarh",			//tier 4 from any faction
		"usp45",			//sidearms
		"ump45",			//SMG 
		"swatcollection1",
		"ksg",				//special shotties
		"m249",				//LMG
		"p556",				//Light weapons
		"galilace",			//Semi auto from Israel
		"frf2"				//sniper from france
		
	};
	
	//Fill in your public key here from the Google Play Store Developer Portal. Developer accounts>service & API > License Key
	[HideInInspector]
	private string AndroidKey = "YOUR_GOOGLE_PLAY_LICENSE_KEY";

    [HideInInspector]
    public string productToConsume;

    // are product requests successful
    [HideInInspector]
    public bool productInfoSuccessful = false;

    [HideInInspector]
    public bool billingSupported = false;

    [HideInInspector]
    public TransactionItem transactionItem;
	
	List<ProductInfo> _unityProducts;
    public int setupConnectionsSent = 0;
    public int purchasingRequestFailed =0;
    public bool waitingOnPurchasingRequest = false;
    public bool purchaseHold = false;
	
	// this class like a clearing house for all transactions.
	// there should only ever be one
	public virtual void Awake()
    {
        selfReference = this;
    }
	
	public virtual void InitPurchasing(){

        Debug.Log("organising products");
        string prefix = GlobalControl.GetProductNameModifier();

        _unityProducts = new List<ProductInfo>();
        for (int i = 0; i < skus.Length; i++)
            _unityProducts.Add(new ProductInfo(prefix + skus[i], false));


		UnityPurchaseHandler.OnInitialiseSuccess +=ProductListReceived;
        UnityPurchaseHandler.OnInitialiseFail += ProductListRequestFailed;
        UnityPurchaseHandler.OnPurchaseSuccess += PurchaseSuccessful;
        UnityPurchaseHandler.OnPurchaseFail += PurchaseFailed;
        Debug.Log("initialised purchasing");

        if (NetworkTest.IsReachable)
		    UnityPurchaseHandler.Instance.Init(_unityProducts);
		else 
			Debug.Log (" No Net Connection available will try again soon");

        StartCoroutine(

            StartPurchasingCheckup()

            );
		
	}
    public virtual IEnumerator StartPurchasingCheckup()
    {
        while (productInfoSuccessful == false)
        {
            yield return new WaitForSeconds(30);
            setupConnectionsSent++;
            if (productInfoSuccessful == false)
            {
                Debug.Log(" Trying to REtry Purchasing Setup  for the " + setupConnectionsSent + "th Time");

                if (NetworkTest.IsReachable)
                    RetryPurchasingSetup();
                else 
					Debug.Log (" No Net Connection available will try again soon");

            }
        }

    }
    public virtual void RetryPurchasingSetup() 
        {
		
		if (waitingOnPurchasingRequest)
			{
			// skip because the request has already been sent and a timer is active
			Debug.Log (" SkippingPurchase request before timer as one is active");
			return;
			}
		if (productInfoSuccessful == true)	
			{
			//skip because there's no point re - sending request for product info we already have
			Debug.Log (" Skipping request as productInfo is now successful");
			return;
			}
		
		
		if (!waitingOnPurchasingRequest)
		{
			// send purchasing request
			waitingOnPurchasingRequest = true;
			UnityPurchaseHandler.Instance.Init(_unityProducts);
		}
		else
            Debug.Log(" Skipped purchase request after timer as one is already active");

			 
       }
	
    // this function deals with purchasing channel
    public virtual IEnumerator PurchaseItem(TransactionItem item){

		if (purchaseHold == true)
			{
            yield break;
			}
        purchaseHold = true;
        transactionItem = item;
		UnityPurchaseHandler.Instance.PurchaseProduct(item.productShortName);


        Debug.Log ("I tried to send off for the product "+ item.productShortName);
		

		float purchaseTime = 0;
		while (purchaseHold)
			{
			// timer
			purchaseTime += Time.deltaTime;
			if (purchaseTime > 30)
				purchaseHold = false;
			yield return null;
			}

		yield break;
		
		}

   
    // once purchasing is complete add purchase to player inventory
    // sets a hold to false to allow purchasing once more

   public virtual void PurchaseSuccessful(string product)
    {
		bool tempHold = purchaseHold;
		GlobalControl.SELFREFERENCE.RegisterTransactionItem(GlobalControl.SELFREFERENCE.GetTransactionItem(product), tempHold);
        
		purchaseHold = false;


    }
   
	
    // fire this when purchase fails
    public virtual void PurchaseFailed(string error)
    {
        // flag the error
		if (MenuInterface.restoringInProgress == true)
            MenuInterface.errorReceived = true;

        Debug.Log("PurchaseFailed() : With error: " + error);

        purchaseHold = false;
    }



    // fire this when purchase is cancelled
    public virtual void PurchaseCancelled(string error)
    {
        Debug.Log("PurchaseCancelled() : With error: " + error);
        purchaseHold = false;
    }

    // product list has succeeded so store prices in playerprefs
    // productinfo success is returned as true
	public virtual void ProductListReceived(List<string> ids, List<string> prices){
        Debug.Log(" prices is " + prices.Count);
        Debug.Log("ProductListReceived() : Total products received: " + ids.Count);
        if (ids.Count > 0)
			productInfoSuccessful = true;

        waitingOnPurchasingRequest = false;


        for (int i = 0; i < ids.Count; i++)
		{
			if (GlobalControl.debugDisplay) 
				Debug.Log (ids[i]+ " + "+ prices[i]);
            // playerprefs are upper case' when retrieving so convert the key
			PlayerPrefs.SetString(ids[i].ToUpper(), prices[i]);
			Debug.Log ("Price for "+ids[i].ToUpper()+ " is "+ prices[i]);
		

        }
	}
	
	public virtual void ProductListRequestFailed(string error)
    {
        Debug.Log("ProductListRequestFailed() : With error: " + error);
        waitingOnPurchasingRequest = false;
    }

	public virtual void Main ()
    {
	}
}
