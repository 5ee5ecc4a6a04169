using UnityEngine;

/// <summary>
/// Added to the truck at run time. Until the trailer is attached it reports the truck-to-trailer
/// distance on the trailer prompt, and couples the trailer within attach_distance.
/// </summary>
public class DistanceCalculation : MonoBehaviour
{
    const float attach_distance = 3f;

    float start_distance;

    void Start()
    {
        start_distance = Vector3.Distance(transform.position, GamePlayInfo.instance.trailer.transform.position);
    }

    void Update()
    {
        if (GamePlayInfo.instance.is_trailer_attach)
        {
            return;
        }

        float distance = Vector3.Distance(transform.position, GamePlayInfo.instance.trailer.transform.position);

        // A truck that starts at the trailer reads as full.
        float percent = 1f;
        if (start_distance > 0f)
        {
            percent = Mathf.Clamp01(1f - distance / start_distance);
        }

        GamePlayInfo.instance.ui_manager.AttachTrailer(percent, (int)distance);

        if (distance <= attach_distance)
        {
            GamePlayInfo.instance.ui_manager.Prompt(PromptType.Trailer, false);
            GamePlayInfo.instance.vehicle_setting.TrailerValuesSet();
        }
    }
}
