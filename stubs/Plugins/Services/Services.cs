// Stand-ins for the game's outside services (not the real ones): ads (AdManager), push notifications
// (PushNotificationsAndroid, PushNotification, CustomPushData), local notifications (ELANManager), the game's server
// (Server) and the network check (NetworkTest). They let the code run, show nothing and send nothing.
using System.Net.NetworkInformation;
using UnityEngine;

public class AdManager : MonoBehaviour
{
    public static AdManager instance;
    public int SceneCount;

    public virtual void Awake() { instance = this; }

    public void ShowAds() { }

    public void HideAds() { }

    public void DestroyAds() { }
}

public class PushNotificationsAndroid : MonoBehaviour { }

public class PushNotification { }

public class CustomPushData
{
    public string message;
}

public static class ELANManager
{
    public static void CancelAllNotifications() { }
}

public static class Server
{
    public static void Init() { }
}

public static class NetworkTest
{
    /// <summary>Whether a network is up, as the machine reports it; a test may set it.</summary>
    public static bool IsReachable { get; set; } = NetworkInterface.GetIsNetworkAvailable();
}
