/*
 * When an object tagged Player enters this trigger, it opens the out-of-fuel dialogue, stops the
 * vehicle and deactivates this trigger so it fires once.
 */
using UnityEngine;

public class FuelRefillTrigger : MonoBehaviour
{
    void Start()
    {
        
    }

    private void OnTriggerEnter(Collider other)
    {
        if(other.tag == "Player")
        {
            GamePlayInfo.instance.ui_manager.Dialogue(DialogueType.OutofFuel, true);
            GamePlayInfo.instance.vehicle_setting.StopVehicle();

            this.gameObject.SetActive(false);
        }
    }
}
