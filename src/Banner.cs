/*
 * When enabled, shows banner 0 or hides it, only once ads are initialized and not removed.
 */
using UnityEngine;

public class Banner : MonoBehaviour
{
    public bool isBanner;

    private void OnEnable()
    {
        if (PluginsInitialization.isPluginInitialized && !PluginsInitialization.isRemoveAds)
        {
            if (isBanner)
                ConsoliAds.Instance.ShowBanner(0);
            else
                ConsoliAds.Instance.HideBanner();
        }
    }
}
