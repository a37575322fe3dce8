// Plain stand-in for the Appodeal ads plugin's API: the static Appodeal calls hand on to the ads client that
// AppodealAdsClientFactory makes (the stand-in AndroidAppodealClient), which plays make-believe ads. Logging,
// testing and the location permission check have nothing to act on here.
using AppodealAds.Unity.Common;

namespace AppodealAds.Unity.Api
{
    public static class Appodeal
    {
        public const int INTERSTITIAL = 1;
        public const int REWARDED_VIDEO = 128;

        static IAppodealAdsClient client;

        static IAppodealAdsClient Client
        {
            get { return client ?? (client = AppodealAdsClientFactory.GetAppodealAdsClient()); }
        }

        public static void initialize(string appKey, int adTypes)
        {
            Client.initialize(appKey, adTypes);
        }

        public static bool isLoaded(int adTypes)
        {
            return Client.isLoaded(adTypes);
        }

        public static bool show(int adTypes)
        {
            return Client.show(adTypes);
        }

        public static void cache(int adTypes)
        {
            Client.cache(adTypes);
        }

        public static void setInterstitialCallbacks(IInterstitialAdListener listener)
        {
            Client.setInterstitialCallbacks(listener);
        }

        public static void setRewardedVideoCallbacks(IRewardedVideoAdListener listener)
        {
            Client.setRewardedVideoCallbacks(listener);
        }

        public static void setLogging(bool logging)
        {
        }

        public static void setTesting(bool testing)
        {
        }

        public static void disableLocationPermissionCheck()
        {
        }
    }
}
