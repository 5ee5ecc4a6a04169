/*
 * Starts random_icons' icon rotation on enable and stops it on disable; RandomIconsHandling.Awake
 * assigns random_icons.
 */
using UnityEngine;

public class Icons : MonoBehaviour
{
    [HideInInspector]
    public RandomIconsHandling random_icons;

    void Start()
    {

    }

    private void OnEnable()
    {
        random_icons.StartUpdateIcon();
    }

    private void OnDisable()
    {
        random_icons.StopUpdateIcon();
    }
}
