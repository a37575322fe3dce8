// Plain stand-in for the Appodeal plugin's Android ads client: make-believe ads in virtual time. After initialize
// (or cache) an interstitial or rewarded video "loads" a moment later and the loaded callback runs; show plays the
// loaded ad: an interstitial is shown, then closed; a rewarded video is shown, finished (with a fixed reward), then
// closed, each a moment later on the main thread. A shown ad is used up until the next one loads.
using AppodealAds.Unity.Api;
using AppodealAds.Unity.Common;
using UnityEngine;

namespace AppodealAds.Unity.Android
{
    public class AndroidAppodealClient : IAppodealAdsClient
    {
        const float LoadSeconds = 0.5f, ShowSeconds = 0.1f, PlaySeconds = 1f;
        const int RewardAmount = 1;
        const string RewardName = "coins";

        IInterstitialAdListener interstitialListener;
        IRewardedVideoAdListener rewardedListener;
        int initialized, loading, loaded, session;

        public void initialize(string appKey, int adTypes)
        {
            initialized = adTypes;
            loading = loaded = 0;
            session++;
            cache(adTypes);
        }

        public bool isLoaded(int adTypes)
        {
            return (loaded & adTypes) != 0;
        }

        public void cache(int adTypes)
        {
            foreach (int type in new[] { Appodeal.INTERSTITIAL, Appodeal.REWARDED_VIDEO })
            {
                if ((adTypes & initialized & type) == 0 || ((loading | loaded) & type) != 0) continue;
                loading |= type;
                int started = session;
                PlayerLoop.After(LoadSeconds, () =>
                {
                    if (started != session) return;
                    loading &= ~type;
                    loaded |= type;
                    if (type == Appodeal.INTERSTITIAL) interstitialListener?.onInterstitialLoaded();
                    else rewardedListener?.onRewardedVideoLoaded();
                });
            }
        }

        public bool show(int adTypes)
        {
            if (isLoaded(adTypes & Appodeal.INTERSTITIAL))
            {
                loaded &= ~Appodeal.INTERSTITIAL;
                IInterstitialAdListener listener = interstitialListener;
                PlayerLoop.After(ShowSeconds, () => listener?.onInterstitialShown());
                PlayerLoop.After(ShowSeconds + PlaySeconds, () => listener?.onInterstitialClosed());
                return true;
            }
            if (isLoaded(adTypes & Appodeal.REWARDED_VIDEO))
            {
                loaded &= ~Appodeal.REWARDED_VIDEO;
                IRewardedVideoAdListener listener = rewardedListener;
                PlayerLoop.After(ShowSeconds, () => listener?.onRewardedVideoShown());
                PlayerLoop.After(ShowSeconds + PlaySeconds, () => listener?.onRewardedVideoFinished(RewardAmount, RewardName));
                PlayerLoop.After(ShowSeconds * 2 + PlaySeconds, () => listener?.onRewardedVideoClosed());
                return true;
            }
            return false;
        }

        public void setInterstitialCallbacks(IInterstitialAdListener listener)
        {
            interstitialListener = listener;
        }

        public void setRewardedVideoCallbacks(IRewardedVideoAdListener listener)
        {
            rewardedListener = listener;
        }
    }
}
