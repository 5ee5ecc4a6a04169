using UnityEngine;

public class RewardedVideoHandling : MonoBehaviour
{
    public int index;

    private void OnEnable()
    {
        // Loading is skipped before initialization, but the completion handler is still
        // subscribed.
        if (PluginsInitialization.isPluginInitialized)
        {
            ConsoliAds.Instance.LoadRewarded(index);
        }

        ConsoliAds.onRewardedVideoAdCompletedEvent += VideoComplete;
    }

    /// <summary>
    /// This function is used to show the Rewarded Videos.
    /// </summary>
    public void showRewardedVideo()
    {
        if (PluginsInitialization.isPluginInitialized)
        {
            ConsoliAds.Instance.ShowRewardedVideo(index);
            // Cleared before the ad plays so only a completion from this showing sets it true
            // again.
            PluginsInitialization.isRewarded = false;
        }
    }

    /// <summary>
    /// This will check if the video has been completed or not.
    /// </summary>
    public void VideoComplete()
    {
        if (!PluginsInitialization.isRewarded)
        {
            PluginsInitialization.isRewarded = true;
        }
    }

    private void OnDisable()
    {
        ConsoliAds.onRewardedVideoAdCompletedEvent -= VideoComplete;
    }
}
