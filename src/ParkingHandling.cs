using UnityEngine;

/// <summary>
/// Parking zone that fires once the truck stops slowly inside it with the trailer lined up, then
/// removes its parent object.
/// </summary>
public class ParkingHandling : MonoBehaviour
{
    public float angle;
    public float speed;
    public ParkingType parking_type;
    void Start(){
        // The map target number is the enum value plus one, so the first ParkingType maps to
        // target 1.
        GamePlayInfo.instance.ui_manager.MapTargetUpdate((int)parking_type + 1);
        GamePlayInfo.instance.ui_manager.Prompt(PromptType.MapTarget, true);
    }
    void OnTriggerStay(Collider other){
        // Both speed and the two yaw checks are symmetric windows: truck speed within ±speed, and
        // yaw within ±angle of this zone and of the trailer.
        if(other.name == "Parking" && GamePlayInfo.instance.truck_vehicle_controller.Speed <= speed && 
        GamePlayInfo.instance.truck_vehicle_controller.Speed >= -speed && 
        (Mathf.Abs(Mathf.DeltaAngle(this.transform.eulerAngles.y, other.transform.eulerAngles.y)) <= angle) &&
        (Mathf.Abs(Mathf.DeltaAngle(other.transform.eulerAngles.y, GamePlayInfo.instance.trailer.transform.eulerAngles.y)) <= angle))
        {
            if(parking_type == ParkingType.EndMissionParking){
                
                GamePlayInfo.instance.task_handling.ActiveNextParking();
            }
            else if(parking_type == ParkingType.WorkShopParking){
                GamePlayInfo.instance.vehicle_setting.StopVehicle();
                GamePlayInfo.instance.workshop_handling.StartService();
                GamePlayInfo.instance.ui_manager.Dialogue(DialogueType.GamePlayUI, false);
                GamePlayInfo.instance.camera_control.workshopView();
            }
            // The parent is switched off at once, as Destroy waits for the frame's end, so the zone
            // cannot fire again on the next physics step.
            this.transform.parent.GetComponentInChildren<bl_MiniMapItem>().DestroyItem(true);
            this.transform.parent.gameObject.SetActive(false);
            Destroy(this.transform.parent.gameObject);
        }

    }
}

// Value + 1 is the map target sprite; 0 is the trailer's.
public enum ParkingType
{
    EndMissionParking,
    WorkShopParking
}
