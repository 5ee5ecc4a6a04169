/*
 * Prepares the driving scene from the garage choices. It activates the saved vehicle, places it
 * and the trailer at the current level's start points, applies wheels, accessories and engine
 * power, and connects mobile input and the camera. Other methods set up the trailer load, handle
 * trailer attachment, and stop or release the truck through mobile input. Shared state is kept on
 * GamePlayInfo.instance, which Start fills, so these methods depend on Start having run.
 */
using UnityEngine;

public class VehicleSetting : MonoBehaviour
{
    [Header("Input Controller Type")]
    public InputType input_type;

    [Header("Mini Map")]
    public bl_MiniMap map;

    [Header("Start Vehicle Position")]
    public GameObject[] truck_positions;                // Vehicle Start Positions

    [Header("Back Part Settings")]
    public GameObject[] back_part_positions;            // Back Part Start Positions
    public Material back_part_material;                 // Back Part Material 
    public Texture[] back_part_textures;                // Back Part Textures
    public GameObject back_part_rod;                    // Back Part Rod
    public GameObject[] back_part_luggage;              // Back Part Luggage 


    /// <summary>
    /// truck_positions and back_part_positions need an entry for every level index.
    /// </summary>
    void Start()
    {
        Vehicles.instance.VehicleStatus(false, Vehicles.instance.CurrentVehicle,true);                                          
        Debug.Log(Vehicles.instance.CurrentVehicle+ "   Current Vehicle ");
        GamePlayInfo.instance.truck = Vehicles.instance.vehicleInfos[Vehicles.instance.CurrentVehicle].vehicle;                                    // Truck  
        GamePlayInfo.instance.truck_vehicle_controller = Vehicles.instance.vehicleInfos[Vehicles.instance.CurrentVehicle].vehicle.transform.GetComponent<NWH.VehiclePhysics.VehicleController>();    // Truck  Controller 
        GamePlayInfo.instance.truck_vehicle_controller.Active= true; 
        // The distance components are added at runtime to whichever truck was chosen in the
        // garage.
        GamePlayInfo.instance.distance_calculate = GamePlayInfo.instance.truck.AddComponent<DistanceCalculation>();
        GamePlayInfo.instance.target_distance = GamePlayInfo.instance.truck.AddComponent<TargetDistance>();

        map.SetTarget(GamePlayInfo.instance.truck);

        GamePlayInfo.instance.truck.transform.position = truck_positions[LevelSelection.current_level].transform.position;               // Vehicle Position
        GamePlayInfo.instance.truck.transform.rotation = truck_positions[LevelSelection.current_level].transform.rotation;

        GamePlayInfo.instance.trailer.transform.position = back_part_positions[LevelSelection.current_level].transform.position;         // Trailer Position
        GamePlayInfo.instance.trailer.transform.rotation = back_part_positions[LevelSelection.current_level].transform.rotation;

        Vehicles.instance.WheelApply(Vehicles.instance.CurrentVehicle, Vehicles.instance.CurrentWheel(Vehicles.instance.CurrentVehicle));
        Vehicles.instance.AccessoriesApply(Vehicles.instance.CurrentVehicle);
        PowerSet();

        // Input Type
        InputTypeSet(true);

        // Camera Setting
        GamePlayInfo.instance.camera_control.SetCamera();
        SoundManager.instance.VehicleSound();
    }

    /// <summary>
    /// Enables one of desktop or mobile input and points both at the truck's controller. Start
    /// passes true, so mobile input is used.
    /// </summary>
    private void InputTypeSet(bool mobile_input)
    {
        GamePlayInfo.instance.desktop_Input.enabled = !mobile_input;
        GamePlayInfo.instance.mobile_Input.enabled = mobile_input;

        GamePlayInfo.instance.desktop_Input.vehicleController = GamePlayInfo.instance.mobile_Input.vehicleController = GamePlayInfo.instance.truck_vehicle_controller;
    }

    /// <summary>
    /// Engine slots sit one above the saved engine, as the garage saves them: a saved -1 reads slot
    /// 0, the base engine. property[0].physics_value is used as the engine's maxPower.
    /// </summary>
    private void PowerSet()
    {
        int engine_index=Vehicles.instance.CurrentEngine(Vehicles.instance.CurrentVehicle) + 1;
        // A saved value below -1 also falls back to slot 0.
        if (engine_index<0)
        {
           engine_index = 0;
        }
        GamePlayInfo.instance.truck_vehicle_controller.engine.maxPower = Vehicles.instance.vehicleInfos[Vehicles.instance.CurrentVehicle].engine[engine_index].property[0].physics_value;
    }

    /// <summary>
    /// A saved texture above 1 maps to back_part_textures[value - 2], so texture 3 uses entry 1.
    /// Any other value, including -1, picks a random container texture.
    /// </summary>
    public void ContainerTextureUpdate()
    {
        int value = Vehicles.instance.CurrentTexture(Vehicles.instance.CurrentVehicle);

        if (value > 1)
        {
            back_part_material.mainTexture = back_part_textures[value - 2];

        }
        else
        {
            value = Random.Range(0, back_part_textures.Length);

            back_part_material.mainTexture = back_part_textures[value];

        }
    }

    /// <summary>
    /// Values below Container are loose loads: the rod is shown and the item is unparented.
    /// Container and above retexture the container. back_part_luggage needs an entry for value.
    /// </summary>
    public void BackPartLuggageSet(int value)
    {
        if (value < (int)DeliveryItems.Container)
        {
            back_part_rod.SetActive(true); 

            // Clearing the parent keeps the load's world position, so it no longer moves with its
            // former parent.
            back_part_luggage[value].transform.parent = null;
        }
        else
        {
            ContainerTextureUpdate();
        }
        back_part_luggage[value].SetActive(true);

    }


    #region Vehicle Values Setting
    /// <summary>
    /// Handles trailer attachment: marks it attached, resets the camera, caches the trailer's
    /// lights, and removes its minimap marker and arrow before the next parking target is set.
    /// </summary>
    public void TrailerValuesSet() 
    {
        SoundManager.instance.TrailerAttach();
        GamePlayInfo.instance.is_trailer_attach = true;                                                 // Now Truck Trailer Attach is True

        GamePlayInfo.instance.camera_control.ReSetCamera();                                                 // Update Camera Position                                      

        GamePlayInfo.instance.trailer_lights = GamePlayInfo.instance.trailer.GetComponent<TrailerLights>();                                          // Get Connectors Controller
        GamePlayInfo.instance.trailer.transform.GetComponentInChildren<bl_MiniMapItem>().DestroyItem(true);
        GamePlayInfo.instance.trailer.transform.Find("Arrow").gameObject.SetActive(false);
        GamePlayInfo.instance.task_handling.ActiveNextParking(); // Set WareHouse As Next Parking                      
    }

    /// <summary>
    /// Releases throttle and brake and holds the handbrake. ResumeVehicle releases only the
    /// handbrake and leaves throttle to the player.
    /// </summary>
    public void StopVehicle()
    {
        GamePlayInfo.instance.mobile_Input.ThrottleUp();
        GamePlayInfo.instance.mobile_Input.BrakeUp();
        GamePlayInfo.instance.mobile_Input.HandBrakeDown();
    }

    public void ResumeVehicle()
    {
        GamePlayInfo.instance.mobile_Input.HandBrakeUp();
    }

    #endregion
}

/// <summary>
/// The control schemes offered by the input_type field.
/// </summary>
public enum InputType
{
    Buttons,
    Steering,
    Tilt
}
