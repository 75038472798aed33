/*
 * Shows a Heyzap interstitial ad whenever something calls ShowNow; the menu's Garage holds it.
 */
using UnityEngine;
using Heyzap;

public class GBNHZshow : MonoBehaviour
{
    public void ShowNow()
    {
        HZInterstitialAd.Show();
    }
}
