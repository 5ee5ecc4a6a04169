// Stand-ins for outside UI and minimap packages (not the packages themselves): a text whose links
// a host taps through onHrefClick, and minimap items that follow or stop showing their objects.
using UnityEngine;
using UnityEngine.Events;

namespace UnityEngine.UI.Extensions
{
    public class TextPic : Text
    {
        public HrefClickEvent onHrefClick = new HrefClickEvent();

        [System.Serializable]
        public class HrefClickEvent : UnityEvent<string>
        {
        }
    }
}

public class bl_MiniMap : MonoBehaviour
{
    public GameObject target;

    public void SetTarget(GameObject new_target) { target = new_target; }
}

public class bl_MiniMapItem : MonoBehaviour
{
    /// <summary>
    /// Takes the item off the minimap for good.
    /// </summary>
    public void DestroyItem(bool immediate) { Destroy(this); }
}
