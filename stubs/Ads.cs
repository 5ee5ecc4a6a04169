// Stand-in for the outside ad SDK (not the SDK itself): placed in the first scene and kept across
// scenes, it reports initialised on its first frame and completes a shown rewarded video on the
// next frame. No ad is fetched or shown; what was asked for is kept for the host to show.
using System;
using UnityEngine;

public class ConsoliAds : MonoBehaviour
{
    public static ConsoliAds Instance;
    public static event Action onConsoliAdsInitializationSuccess;
    public static event Action onRewardedVideoAdCompletedEvent;

    public string moreAppsURL, rateUsURL;
    public bool bannerShown;
    public int interstitialsShown, rewardedShown;

    bool initialized, video_pending;

    void Awake()
    {
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    void Update()
    {
        if (!initialized)
        {
            initialized = true;
            onConsoliAdsInitializationSuccess?.Invoke();
        }
        if (video_pending)
        {
            video_pending = false;
            onRewardedVideoAdCompletedEvent?.Invoke();
        }
    }

    public void ShowBanner(int index) { bannerShown = true; }

    public void HideBanner() { bannerShown = false; }

    public void ShowInterstitial(int index) { interstitialsShown++; }

    public void LoadRewarded(int index) { }

    public void ShowRewardedVideo(int index)
    {
        rewardedShown++;
        video_pending = true;
    }
}

namespace GameAnalyticsSDK
{
    // Stand-in for the outside analytics SDK (not the SDK itself): nothing is sent.
    public static class GameAnalytics
    {
        public static bool initialized;

        public static void Initialize() { initialized = true; }
    }
}
