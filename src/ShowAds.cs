/*
 * On enable, shows the interstitial at index, only once ads are initialized and not removed.
 */
using UnityEngine;

public class ShowAds : MonoBehaviour
{
    public int index;

    private void OnEnable()
    {
        Debug.Log("Plugin initializer " + PluginsInitialization.isPluginInitialized);
        if (PluginsInitialization.isPluginInitialized && !PluginsInitialization.isRemoveAds)
        {
            ConsoliAds.Instance.ShowInterstitial(index);
        }
    }
}
