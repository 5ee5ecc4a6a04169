/*
 * Acts as a scene-wide registry. Awake stores this component in the static instance, so other
 * scripts reach the vehicle, UI, timer, lights, weather, trailer and task objects through
 * GamePlayInfo.instance. The references are assigned in the Inspector. is_trailer_attach and
 * out_of_fuel are shared flags; for example, LightsHandling copies lights onto the trailer only
 * while is_trailer_attach is true.
 */
using UnityEngine;

public class GamePlayInfo : MonoBehaviour {

    public static GamePlayInfo instance;

    public VehicleSetting vehicle_setting;
    public NWH.VehiclePhysics.MobileInputManager mobile_Input;
    public NWH.VehiclePhysics.DesktopInputManager desktop_Input;
    public NWH.VehiclePhysics.SteeringWheel steering_wheel;
    public GameManager game_manager;
    public CameraControl camera_control;
    public UIManager ui_manager;
    public TimeSystem time_system;
    public LightsHandling lights_handling;
    public FuelHandling fuel_handling;
    public ModeHandling mode_handling;
    public CamAnimator game_over_view;
    public ServiceStationHandling workshop_handling;
    public GameObject trailer;
    public SteeringWheelRotation steering_wheel_rotation;
    public TrafficCountHandling traffic_count;
    public NWH.VehiclePhysics.VehicleController truck_vehicle_controller;
    public TargetDistance target_distance;
    public DistanceCalculation distance_calculate;
    public TaskHandling task_handling;

    public GameObject truck;

    public TrailerLights trailer_lights;

    public GameObject current_parking;

    public bool is_trailer_attach;

    public bool out_of_fuel; 

    void Awake()
    {
        // Each Awake overwrites the instance, so the last copy to wake wins; scripts that read it
        // in Start depend on this running first.
        instance = this;
    }

   
}
