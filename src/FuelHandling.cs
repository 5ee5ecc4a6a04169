using UnityEngine;

/// <summary>
/// Truck fuel: burns while the truck moves, turns the gauge needle, and stops the truck when the
/// tank runs dry until it is refilled with cash or by video.
/// </summary>
public class FuelHandling : MonoBehaviour
{
    public float tank_capacity;
    public float burn_rate;         // Fuel per second while moving
    public int fuel_price;          // Cash per unit of fuel
    public float empty_angle;       // Needle z angle when empty
    public float full_angle;        // Needle z angle when full

    float fuel;

    void Start()
    {
        fuel = tank_capacity;
        NeedleUpdate();
    }

    void Update()
    {
        if (GamePlayInfo.instance.truck_vehicle_controller.Speed != 0 && !GamePlayInfo.instance.out_of_fuel)
        {
            fuel -= burn_rate * Time.deltaTime;

            if (fuel <= 0f)
            {
                fuel = 0f;
                NeedleUpdate();

                GamePlayInfo.instance.out_of_fuel = true;
                GamePlayInfo.instance.vehicle_setting.StopVehicle();
                GamePlayInfo.instance.ui_manager.Dialogue(DialogueType.OutofFuel, true);
                return;
            }

            NeedleUpdate();
        }
    }

    /// <summary>
    /// The price of the fuel missing from a full tank.
    /// </summary>
    public int CashFuelPrice()
    {
        return (int)((tank_capacity - fuel) * fuel_price);
    }

    // 0 empty to 1 full.
    public float CurrentFuelStatus()
    {
        return fuel / tank_capacity;
    }

    /// <summary>
    /// Pays the missing fuel from the stored cash and fills the tank; with too little cash the
    /// not-enough-cash dialogue shows instead.
    /// </summary>
    public void FuelRefill()
    {
        int price = CashFuelPrice();

        if (DataStorage.instance.Cash < price)
        {
            GamePlayInfo.instance.ui_manager.Dialogue(DialogueType.NotEnoughCash, true);
            return;
        }

        DataStorage.instance.Cash -= price;
        BarFill();
    }

    /// <summary>
    /// Fills the tank for free, closes the out-of-fuel dialogue and lets the truck go.
    /// </summary>
    public void BarFill()
    {
        fuel = tank_capacity;
        NeedleUpdate();

        GamePlayInfo.instance.out_of_fuel = false;
        GamePlayInfo.instance.ui_manager.Dialogue(DialogueType.OutofFuel, false);
        GamePlayInfo.instance.vehicle_setting.ResumeVehicle();
    }

    void NeedleUpdate()
    {
        GamePlayInfo.instance.ui_manager.FuelNeedle(Mathf.Lerp(empty_angle, full_angle, CurrentFuelStatus()));
    }
}
