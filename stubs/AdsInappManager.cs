// Stand-in for the ad service: shows no ad. The calls are logged, and the interstitials counted.
using UnityEngine;

public class AdsInappManager : MonoBehaviour
{
    public int Interstitials;

    public void hideBannerAd()
    {
        Debug.Log(Time.time.ToString("0.00") + " banner ad hidden");
    }

    public void showInterstitialAd()
    {
        Interstitials++;
        Debug.Log(Time.time.ToString("0.00") + " interstitial ad " + Interstitials);
    }
}
