/*
 * Stops the vehicle and opens the parking dialogue when a Player-tagged collider enters, then
 * destroys this object so it fires once.
 */
using UnityEngine;

public class AutoParkVehicleTrigger : MonoBehaviour
{
    void Start()
    {

    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            GamePlayInfo.instance.vehicle_setting.StopVehicle();
            GamePlayInfo.instance.ui_manager.Dialogue(DialogueType.ParkingDialogue, true);
            Destroy(this.gameObject);
        }
    }
}
