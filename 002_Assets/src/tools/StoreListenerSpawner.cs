using System;
using UnityEngine;
using System.Xml.Serialization;
using System.Runtime.Serialization.Formatters.Binary;


//ties in with the IAP onlinestore listener

[Serializable()]
public class StoreListenerSpawner : MonoBehaviour
{



    public static string[] skus = { "m1garand", "m1928a1", "stenmkiis", "m1911", "m1918a2", "ppsh41", "m1897" };
    public static string AndroidKey = "YOUR_GOOGLE_PLAY_LICENSE_KEY";

    //for when we want to initialise the purchasing
    public static void InitialisePurchasing()
    {
        GoogleIAB.init(AndroidKey);
    }

    public virtual void Main()
    {
    }
}
