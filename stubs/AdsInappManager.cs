// Stand-in for the ad service: shows no ad. The calls are logged, and the interstitials counted.
using UnityEngine;

public class AdsInappManager : MonoBehaviour
{
    public int Interstitials;

    public void hideBannerAd()
    {
        Engine.Show("banner ad hidden");
    }

    public void showInterstitialAd()
    {
        Interstitials++;
        Engine.Show("interstitial ad " + Interstitials);
    }
}
