// Stand-in for the ad plug-ins that GameController calls on Android (Leadbolt and Chartboost through
// adstest, AdMob through AdmobAd): no ad is served; each call only writes its console line.
using UnityEngine;

public class adstest
{
    public static adstest Instance = new adstest();

    public void ShowLeadboltIntertestial() => Engine.Log("ad: Leadbolt interstitial");

    public void ShowChatboost() => Engine.Log("ad: Chartboost");
}

public class AdmobAd
{
    static AdmobAd instance = new AdmobAd();

    public static AdmobAd Instance() => instance;

    public void LoadInterstitialAd(bool show) => Engine.Log("ad: AdMob interstitial");
}
