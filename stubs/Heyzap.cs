// Stand-in for the Heyzap ads SDK: ads are available once HeyzapAds.Start had a non-empty
// publisher ID (rewarded videos once fetched). Show tells the display listener "show", then "hide".
using System;

namespace Heyzap
{
    public static class HeyzapAds
    {
        public const int FLAG_NO_OPTIONS = 0;
        internal static bool started;

        public static void Start(string publisherId, int options) => started = !string.IsNullOrEmpty(publisherId);
    }

    public static class HZInterstitialAd
    {
        public delegate void AdDisplayListener(string adState, string adTag);
        static AdDisplayListener listener;

        public static void SetDisplayListener(AdDisplayListener displayListener) => listener = displayListener;
        public static bool IsAvailable() => HeyzapAds.started;

        public static void Show()
        {
            if (!IsAvailable()) return;
            Console.WriteLine("Heyzap interstitial shown");
            listener?.Invoke("show", "default");
            Console.WriteLine("Heyzap interstitial closed");
            listener?.Invoke("hide", "default");
        }
    }

    public static class HZIncentivizedAd
    {
        public delegate void AdDisplayListener(string adState, string adTag);
        static AdDisplayListener listener;
        static bool fetched;

        public static void SetDisplayListener(AdDisplayListener displayListener) => listener = displayListener;
        public static void Fetch() => fetched = HeyzapAds.started;
        public static bool IsAvailable() => fetched;

        /// <summary>A video watched to the end: the result is "complete".</summary>
        public static void Show()
        {
            if (!IsAvailable()) return;
            fetched = false;
            Console.WriteLine("Heyzap rewarded video shown");
            listener?.Invoke("show", "default");
            listener?.Invoke("incentivized_result_complete", "default");
            Console.WriteLine("Heyzap rewarded video closed");
            listener?.Invoke("hide", "default");
        }
    }
}
