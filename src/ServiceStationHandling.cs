using System.Collections;
using UnityEngine;

/// <summary>
/// Workshop service: after service_time seconds the gameplay UI, the driving camera and the truck
/// come back, and the next parking is shown.
/// </summary>
public class ServiceStationHandling : MonoBehaviour
{
    public float service_time;

    public void StartService()
    {
        StartCoroutine(Service());
    }

    IEnumerator Service()
    {
        yield return new WaitForSeconds(service_time);

        GamePlayInfo.instance.ui_manager.Dialogue(DialogueType.GamePlayUI, true);

        if (GamePlayInfo.instance.is_trailer_attach)
        {
            GamePlayInfo.instance.camera_control.ReSetCamera();
        }
        else
        {
            GamePlayInfo.instance.camera_control.SetCamera();
        }

        GamePlayInfo.instance.vehicle_setting.ResumeVehicle();
        GamePlayInfo.instance.task_handling.ActiveNextParking();
    }
}
