/*
 * Holds the vehicle catalogue and saves the player's garage state in PlayerPrefs. Vehicles is a
 * scene singleton set in Awake, which also writes first-run defaults once, guarded by a
 * StartUpSetting flag. Each per-vehicle value is stored under a key built from the vehicle index
 * and an item index, such as Vehicle2Wheel1 for a wheel's unlock flag or Vehicle2CurrentWheel for
 * the selected wheel. An int getter reads each value and a setter of the same name writes it. The
 * catalogue classes are inspector data whose array positions are the item indices in those keys,
 * and the apply methods switch the matching GameObjects.
 */
using UnityEngine;

[System.Serializable]
public class WheelRim
{
    /// <summary>
    /// All rim objects of one wheel option; WheelApply turns them on or off together.
    /// </summary>
    public GameObject[] rim;
    public int price;
}

[System.Serializable]
public class PropertiesInfo
{
    public Properties property_name;
    public int limit;
    public float physics_value;
}

public class Vehicles : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, which also writes first-run defaults into DataStorage.instance, so that
    /// instance must already exist by then.
    /// </summary>
    public static Vehicles instance;
    public VehicleInfo[] vehicleInfos;
    public LightMaterials[] light_materials;

    /// <summary>
    /// PlayerPrefs returns 0 for a missing key, so before any save the selected vehicle is 0.
    /// </summary>
    public int CurrentVehicle
    {
        get
        {           
            return PlayerPrefs.GetInt("CurrentVehicle");
        }
        set
        {
            PlayerPrefs.SetInt("CurrentVehicle", value);
        }
    }

    void Awake()
    {
        instance = this;

        // A missing flag reads as 0, and it is set to 1 at the end, so this block runs once per
        // install.
        if (PlayerPrefs.GetInt("StartUpSetting") != 1)
        {
            for (int index = 0; index < instance.vehicleInfos.Length; index++)
            {
                // Texture 0 of every vehicle starts unlocked. Engine and wheel selections start at
                // -1, which matches no array index, so WheelApply with it turns every rim off.
                TextureState(index, 0, 1);
                CurrentEngine(index, -1);
                CurrentWheel(index, -1);
            }            
            
            // Only vehicle 0 starts unlocked and selected.
            VehicleState(0, 1);
            CurrentVehicle = 0;


            DataStorage.instance.SteeringOption = "Buttons";
            DataStorage.instance.TrafficRatio = 5;
            
            PlayerPrefs.SetInt("StartUpSetting", 1);
        }        
    }

    /// <summary>
    /// Sets the truck at vehicle_index active to vehicle_active and every other truck to value.
    /// </summary>
    public void VehicleStatus(bool value, int vehicle_index, bool vehicle_active)
    {
        for (int index = 0; index < vehicleInfos.Length; index++)
        {
            if (vehicle_index == index)
            {
                vehicleInfos[index].vehicle.SetActive(vehicle_active);
            }
            else
            {
                vehicleInfos[index].vehicle.SetActive(value);
            }            
        }
    }

    /// <summary>
    /// positions runs in parallel with vehicleInfos and needs at least as many entries.
    /// </summary>
    public void VehiclePosition(GameObject[] positions)
    {
       for (int index = 0; index < vehicleInfos.Length; index++)
       {
            vehicleInfos[index].vehicle.transform.position = positions[index].transform.position;
            vehicleInfos[index].vehicle.transform.rotation = positions[index].transform.rotation;
       }
    }

    /// <summary>
    /// Only switches on accessories whose saved flag is 1; accessories that are already active are
    /// not switched off.
    /// </summary>
    public void AccessoriesApply(int current_vehicle)
    {
        for (int index = 0; index < vehicleInfos[current_vehicle].accessories.Length; index++)
        {
            if (CurrentAccessory(current_vehicle, index) == 1)
            {
                vehicleInfos[current_vehicle].accessories[index].accessory.SetActive(true);                
            }
        }
    }

    /// <summary>
    /// Enables every rim of wheel option value and disables all others. With three options, for
    /// example, value 1 shows option 1 only, and -1 hides all three.
    /// </summary>
    public void WheelApply(int current_vehicle, int value)
    {
        for (int index = 0; index < vehicleInfos[current_vehicle].wheels.Length; index++)
        {
            for (int rim_index = 0; rim_index < vehicleInfos[current_vehicle].wheels[index].rim.Length; rim_index++)
            {
                if (index == value)
                {
                    vehicleInfos[current_vehicle].wheels[index].rim[rim_index].SetActive(true);
                }
                else
                {
                    vehicleInfos[current_vehicle].wheels[index].rim[rim_index].SetActive(false);
                }
            }
        }
    }

    //Unlocked State
    #region Unlocked_State
    public void VehicleState(int current_vehicle, int value)
    {
        PlayerPrefs.SetInt("Vehicle" + current_vehicle, value);
    }

    public int VehicleState(int current_vehicle)
    {
        return PlayerPrefs.GetInt("Vehicle" + current_vehicle);
    }

    /// <summary>
    /// These unlock-all flags are global keys, not stored per vehicle.
    /// </summary>
    public void UnlockAllVehicles(int value)
    {
        PlayerPrefs.SetInt("UnlockAllVehicles", value);
    }

    public int UnlockAllVehicles()
    {
        return PlayerPrefs.GetInt("UnlockAllVehicles");
    }

    public void UnlockCustomization(int value)
    {
        PlayerPrefs.SetInt("UnlockAllCustomization", value);
    }

    public int UnlockCustomization()
    {
        return PlayerPrefs.GetInt("UnlockAllCustomization");
    }

    public void UnlockEngineUpdates(int value)
    {
        PlayerPrefs.SetInt("UnlockAllEngineUpdates", value);
    }

    public int UnlockEngineUpdates()
    {
        return PlayerPrefs.GetInt("UnlockAllEngineUpdates");
    }

    public void UnlockAccessories(int value)
    {
        PlayerPrefs.SetInt("UnlockAllAccessories", value);
    }

    public int UnlockAccessories()
    {
        return PlayerPrefs.GetInt("UnlockAllAccessories");
    }


    public void TextureState(int current_vehicle, int texture_index, int value)
    {
        // e.g. vehicle 2 with texture 4 uses the key Vehicle2Texture4.
        PlayerPrefs.SetInt("Vehicle" + current_vehicle + "Texture" + texture_index, value);
    }

    public int TextureState(int current_vehicle, int texture_index)
    {
        return PlayerPrefs.GetInt("Vehicle" + current_vehicle + "Texture" + texture_index);
    }

    public void CurrentTexture(int current_vehicle, int value)
    {
        // The selected texture index is stored apart from the per-texture unlock flags.
        PlayerPrefs.SetInt("Vehicle" + current_vehicle + "CurrentTexture", value);
    }

    public int CurrentTexture(int current_vehicle)
    {
        return PlayerPrefs.GetInt("Vehicle" + current_vehicle + "CurrentTexture");
    }

    public void EngineState(int current_vehicle, int engine_index, int value)
    {
        PlayerPrefs.SetInt("Vehicle" + current_vehicle + "Engine" + engine_index, value);
    }

    public int EngineState(int current_vehicle, int engine_index)
    {
        return PlayerPrefs.GetInt("Vehicle" + current_vehicle + "Engine" + engine_index);
    }

    public void CurrentEngine(int current_vehicle, int value)
    {
        PlayerPrefs.SetInt("Vehicle" + current_vehicle + "CurrentEngine", value);
    }

    public int CurrentEngine(int current_vehicle)
    {
        return PlayerPrefs.GetInt("Vehicle" + current_vehicle + "CurrentEngine");
    }

    public void WheelState(int current_vehicle, int wheel_index, int value)
    {
        PlayerPrefs.SetInt("Vehicle" + current_vehicle + "Wheel" + wheel_index, value);
    }

    public int WheelState(int current_vehicle, int wheel_index)
    {
        return PlayerPrefs.GetInt("Vehicle" + current_vehicle + "Wheel" + wheel_index);
    }

    public void CurrentWheel(int current_vehicle, int value)
    {
        PlayerPrefs.SetInt("Vehicle" + current_vehicle + "CurrentWheel", value);
    }

    public int CurrentWheel(int current_vehicle)
    {
        return PlayerPrefs.GetInt("Vehicle" + current_vehicle + "CurrentWheel");
    }




    public void AccessoryState(int current_vehicle, int accessory_index, int value)
    {
        PlayerPrefs.SetInt("Vehicle" + current_vehicle + "Accessories" + accessory_index, value);
    }

    public int AccessoryState(int current_vehicle, int accessory_index)
    {
        return PlayerPrefs.GetInt("Vehicle" + current_vehicle + "Accessories" + accessory_index);
    }

    public void CurrentAccessory(int current_vehicle, int accessory_index, int value)
    {
        // Accessories keep one on/off flag per accessory, while texture, engine and wheel each
        // keep a single current index.
        PlayerPrefs.SetInt("Vehicle" + current_vehicle + "CurrentAccessories" + accessory_index, value);
    }

    public int CurrentAccessory(int current_vehicle, int accessory_index)
    {
        return PlayerPrefs.GetInt("Vehicle" + current_vehicle + "CurrentAccessories" + accessory_index);
    }
    #endregion
}

// Engine properties shown as bars; property[0] is the power.
public enum Properties
{
    Power,
    Speed,
    Torque
}

/// <summary>
/// Array positions in customizations, engine, wheels and accessories are the item indices used in
/// the PlayerPrefs keys.
/// </summary>
[System.Serializable]
public class VehicleInfo
{
    public GameObject vehicle;
    public Sprite name_sprite;
    public int vehicle_price;
    public Material body_material;
    public VehicleLights[] vehicle_lights;
    public Customization[] customizations;
    public Engine[] engine;
    public WheelRim[] wheels;
    public Accessories[] accessories;
}

[System.Serializable]
public class VehicleLights
{
    public LightType light_type;
    public Renderer[] renderers;
    public GameObject[] lights;
}

[System.Serializable]
public class LightMaterials
{
    public LightType light_name;
    public Material light_on_material;
    public Material light_off_material;
}

[System.Serializable]
public class Customization
{
    public Texture texture;
    public int price;
}

[System.Serializable]
public class Engine
{
    public PropertiesInfo[] property;
    public int price;
}

[System.Serializable]
public class Accessories
{
    public GameObject accessory;
    public int price;
}
