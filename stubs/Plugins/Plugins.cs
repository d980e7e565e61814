// Stand-ins for the plug-ins the game names: the Bloom image effect, the Facebook and Firebase
// namespaces (nothing in them is called), the local-notification settings page, the rewarded-video
// ad network and the share sheet. None of these services can be had here.
using System;
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class Bloom : MonoBehaviour { }
}

namespace Facebook.Unity
{
    internal static class NamespaceStandIn { }
}

namespace Firebase.Messaging
{
    internal static class NamespaceStandIn { }
}

namespace UnityEngine.UI
{
    internal static class NamespaceStandIn { }
}

namespace UnityEngine.SceneManagement
{
    internal static class NamespaceStandIn { }
}

public static class UniLocalNotification
{
    public static void OpenAppSetting() { Debug.Log("[notification] open app settings"); }
}

// The ad network: an ad is always loaded, and each video is reported watched to the end.
public static class RewardedVideoAd
{
    public static bool IsLoaded { get { return true; } }

    public static void Show(Action<bool> onClosed)
    {
        Debug.Log("[ad] rewarded video played to the end");
        onClosed(true);
    }
}

// The system share sheet: prints what it would share.
public static class ShareSheet
{
    public static void Share(string text) { Debug.Log("[share] " + text); }
}
