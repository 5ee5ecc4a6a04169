/*
 * Toggles the alpha of this object's Image between alpha_on and alpha_off while keeping its RGB,
 * starting dimmed. The Image is fetched in Start, so calls made before Start find it unset.
 */
using UnityEngine;
using UnityEngine.UI;

public class HighLightUI : MonoBehaviour {

    public float alpha_on = 1f;
    public float alpha_off = 0.4f;

    private Image image;

	void Start () {
        image = GetComponent<Image>();
        HighlightOff();

	}

    public void HighlightOn()
    {
        image.color = new Color(image.color.r, image.color.g, image.color.b, alpha_on);

    }

    public void HighlightOff()
    {
        image.color = new Color(image.color.r, image.color.g, image.color.b, alpha_off);
    }
}
