/*
 * Keeps ad state in statics that other scripts read: the ad SDK's success event sets the
 * initialized flag, and the remove-ads choice is kept in player preferences across sessions.
 */
using UnityEngine;

public class PluginsInitialization : MonoBehaviour
{
    public static bool isPluginInitialized;
    public static bool isRewarded;
    public static bool isConsent;

    public static bool isRemoveAds
    {
        // Saved as 1 or 0, so a missing key reads as ads not removed.
        get { return PlayerPrefs.GetInt("RemoveAds", 0) == 1; }
        set { PlayerPrefs.SetInt("RemoveAds", value ? 1 : 0); }
    }

    private void Start()
    {
        RegisterEvents();
    }

    private void RegisterEvents()
    {
        ConsoliAds.onConsoliAdsInitializationSuccess += onConsoliAdsInitialization;
    }

    private void OnDestroy()
    {
        ConsoliAds.onConsoliAdsInitializationSuccess -= onConsoliAdsInitialization;
    }

    private void onConsoliAdsInitialization()
    {
        isPluginInitialized = true;

        Debug.Log("Plugins Initialized Successfully.....!!!");
    }
}
