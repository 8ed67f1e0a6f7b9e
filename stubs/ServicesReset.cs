// Part of the Unity engine stand-in's Host: puts every services stand-in back to its start (GS offline and signed out, server empty, Facebook logged out, ...).
namespace UnityEngine
{
    public static partial class Host
    {
        static partial void ResetServices()
        {
            GameSparks.Core.GS.Reset();
            GameSparks.Core.GameSparksSettings.Reset();
            GameSparks.Core.GameSparksServer.Reset();
            GameSparks.Platforms.DefaultPlatform.Reset();
            Facebook.Unity.FB.Reset();
            global::Everyplay.Reset();
            Advertisements.Advertisement.ready = true;
            RemoteSettings.Reset();
            Purchasing.UnityPurchasing.localizedPrice = "$0.99";
            global::Vibration.hasVibrator = false;
        }
    }
}
