// Stand-in for the AdMob (Google Mobile Ads) manager: banner and interstitial. Prints what it is asked.
using UnityEngine;

public class AdMobManager : SingletonMonoBehaviour<AdMobManager>
{
    // The banner is loaded and shown at start-up.
    protected override void Init()
    {
        Debug.Log("[ad] banner shown");
    }

    public void RequestBanner(bool isDisp)
    {
        Debug.Log("[ad] banner shown");
    }

    public void destryBanner()
    {
        Debug.Log("[ad] banner hidden");
    }

    public bool isStandbyInterstitial()
    {
        return true;
    }

    public void dispInterstitial()
    {
        Debug.Log("[ad] interstitial shown");
    }
}
