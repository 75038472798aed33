// Stand-in for the Heyzap ad SDK: no network. A fetched rewarded ad is available at once; showing it
// reports "show" then "hide" to the listener and uses it up. An interstitial only logs that it was shown.
namespace Heyzap
{
    public static class HZIncentivizedAd
    {
        public delegate void AdDisplayListener(string state, string tag);

        static AdDisplayListener listener;
        static bool available;

        public static void SetDisplayListener(AdDisplayListener displayListener)
        {
            listener = displayListener;
        }

        public static void Fetch()
        {
            available = true;
        }

        public static bool IsAvailable()
        {
            return available;
        }

        public static void Show()
        {
            if (available && listener != null)
            {
                available = false;
                listener("show", "");
                listener("hide", "");
            }
        }
    }

    public static class HZInterstitialAd
    {
        public static void Show()
        {
            UnityEngine.Debug.Log("Interstitial ad shown");
        }
    }
}
