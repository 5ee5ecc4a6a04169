/*
 * Switches truck and trailer lights by swapping renderer materials and toggling light objects.
 * Turn indicators and the hazard alert run as self-restarting half-second coroutines.
 * LightHandling finds the material pair for a LightType, applies it to the current vehicle's
 * lights and, when a trailer is attached, copies brake, reverse and indicator lights to the
 * trailer. Left, right and alert share state: turning one side on first stops the other, and the
 * alert drives both blink chains at once. Update sets the reverse light from throttle direction
 * and forward velocity.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LightsHandling : MonoBehaviour {

    bool headlight;
    /// <summary>
    /// Cycles through 0, 1 and 2; 0 is off, and 1 or 2 select the headlight intensity.
    /// </summary>
    int headlight_state;
    
    bool left_indicator;
    /// <summary>
    /// Current on/off phase of the blink, flipped on each tick.
    /// </summary>
    bool left_blink;
    Coroutine left_coroutine;

    bool right_indicator;
    bool right_blink;
    Coroutine right_coroutine;

    bool alert;

    NWH.VehiclePhysics.InputStates input;
    NWH.VehiclePhysics.VehicleController vc;


    void Start()
    {
        input = GamePlayInfo.instance.truck_vehicle_controller.input;
        vc = GamePlayInfo.instance.truck_vehicle_controller;
    }

    void Update()
    {
        // The light goes off when driving forward and on when reversing. When input and motion
        // disagree, e.g. braking while still rolling, the light keeps its last state.
        if(input.Vertical > 0 && vc.ForwardVelocity > 0)
        {
            LightHandling(false, LightType.ReverseLight);
        }

        else if (input.Vertical < 0 && vc.ForwardVelocity < 0)
        {
            LightHandling(true, LightType.ReverseLight);
        }
    }

    public void LightHandling(bool value, LightType type)
    {
        // Picks the last entry matching type; with no match, index 0 is used.
        int mat = 0;
        for(int j = 0; j < Vehicles.instance.light_materials.Length;j++)
        {
            if (type == Vehicles.instance.light_materials[j].light_name)
            {
                mat = j;
            }
        }

        LightsOnOff(ref Vehicles.instance.vehicleInfos[Vehicles.instance.CurrentVehicle].vehicle_lights, value, type, mat);

        if (GamePlayInfo.instance.is_trailer_attach)
        {

            // Headlights are never copied to the trailer.
            if(type == LightType.BrakeLight ||
                type == LightType.ReverseLight ||
                type == LightType.LeftIndicator ||
                type == LightType.RightIndicator)

            LightsOnOff(ref GamePlayInfo.instance.trailer_lights.trailer_lights, value, type, mat);
        }
        
    }

    void LightsOnOff(ref VehicleLights[] vehicle_lights, bool value, LightType type, int material_index)
    {
        for (int i = 0; i < vehicle_lights.Length; i++)
        {
            if (type == vehicle_lights[i].light_type)
            {

                for (int j = 0; j < vehicle_lights[i].renderers.Length; j++)
                {

                    if (value)
                    {
                        vehicle_lights[i].renderers[j].material = Vehicles.instance.light_materials[material_index].light_on_material;
                    }

                    else
                    {
                        vehicle_lights[i].renderers[j].material = Vehicles.instance.light_materials[material_index].light_off_material;
                    }
               
                }

                for(int k = 0; k < vehicle_lights[i].lights.Length; k++)
                {
                    vehicle_lights[i].lights[k].SetActive(value);
                }

                if(type == LightType.HeadLight)
                {
                    HeadLightIntensity(ref vehicle_lights[i]);
                }

                // Only the first VehicleLights entry of the given type is changed.
                return;
            }
        }
    }

    public void HeadLights()
    {
        headlight_state++;

        // Each press advances the state; e.g. 2 goes to 3, which wraps to 0 and turns the lights
        // off.
        if (headlight_state > 2)
        {
            headlight_state = 0;
            
            headlight = false;
        }
        else
        {
            headlight = true;

          
        }

        LightHandling(headlight, LightType.HeadLight);

        GamePlayInfo.instance.ui_manager.HeadLightBtn(headlight_state);

    }

    public void LightsOff()
    {
        LightHandling(false, LightType.HeadLight);
        LightHandling(false, LightType.BrakeLight);
        LightHandling(false, LightType.ReverseLight);
        LightHandling(false, LightType.LeftIndicator);
        LightHandling(false, LightType.RightIndicator);
    }

    void HeadLightIntensity(ref VehicleLights vehicle_lights)
    {
        for (int i = 0; i < vehicle_lights.lights.Length; i++)
        {

            // State 1 gives intensity 10 and state 2 gives 30.
            vehicle_lights.lights[i].GetComponent<Light>().intensity = (headlight_state - 1) * 20 + 10;
        }
    }

    //Common for both Left & Right indicator

    void CurrentIndicatorTask(ref bool current_indicator, ref Coroutine coroutine, string f_name)
    {
        // Toggles the indicator; on turning on, any earlier blink still waiting is stopped and a
        // new one starts, and turning off lets the running one stop at its next tick.
        current_indicator = !current_indicator;

        if(current_indicator)
        {
            // Stopping any pending tick first keeps a single blink chain per side.
            if(coroutine != null) StopCoroutine(coroutine);
            coroutine = StartCoroutine(f_name);
        }
    }

    void DisableOtherindicator(ref bool indicator, ref Coroutine coroutine)
    {
        if(indicator)
        {
            indicator = false;
            // Clears the flag and halts the pending tick; this runs only while the indicator is
            // on.
            StopCoroutine(coroutine);
        }
    }

    // Left Indicator functions Start

    public void LeftIndicator()
    {
        DisableOtherindicator(ref right_indicator, ref right_coroutine);
        // With its flag now false, the right blinker call forces that light and its button off.
        RightBlinkerCall();

        // Pressing a side while the alert is on cancels the alert and clears this side's flag, so
        // the toggle below turns it on.
        if(alert)
        {
            AlertCommonTask(ref alert);
            DisableOtherindicator(ref left_indicator, ref left_coroutine);
        }

        CurrentIndicatorTask(ref left_indicator, ref left_coroutine, "LeftBlink");

        SoundManager.instance.IndicatorSound(left_indicator);
    }

    IEnumerator LeftBlink()
    {
        // Each tick waits half a second, and CoroutineCommonTask then flips the light and starts
        // the next tick, giving a one-second on/off cycle.
        yield return new WaitForSeconds(0.5f);

        LeftBlinkerCall();
    }

    void LeftBlinkerCall()
    {
        CoroutineCommonTask(ref left_indicator,ref left_blink,ref left_coroutine,"LeftBlink",LightType.LeftIndicator,ButtonName.LeftIndicator);
    }

    // Left Indicator functions End ====================

    //Right Indicator functions Start

    public void RightIndicator()
    {
        DisableOtherindicator(ref left_indicator, ref left_coroutine);
        LeftBlinkerCall();

        if (alert)
        {
            AlertCommonTask(ref alert);
            DisableOtherindicator(ref right_indicator, ref right_coroutine);

        }

        CurrentIndicatorTask(ref right_indicator, ref right_coroutine, "RightBlink");

        SoundManager.instance.IndicatorSound(right_indicator);
    }

    IEnumerator RightBlink()
    {
        yield return new WaitForSeconds(0.5f);

        RightBlinkerCall();
    }

    void RightBlinkerCall()
    {
        CoroutineCommonTask(ref right_indicator,ref right_blink, ref right_coroutine, "RightBlink", LightType.RightIndicator, ButtonName.RightIndicator);
    }

    // Right Indicator functions End ============

    void CoroutineCommonTask(ref bool current_indicator, ref bool blinker, ref Coroutine coroutine, string f_name, LightType light_type, ButtonName btn_name)
    {
        // While the indicator is on, the phase flips and the next tick is scheduled. When it is
        // off, the light is forced off and no tick follows, which ends the chain.
        if(current_indicator)
        {
            blinker = !blinker;

            coroutine = StartCoroutine(f_name);

        }

        else
        {
            blinker = false;     
        }

        LightHandling(blinker, light_type);

        GamePlayInfo.instance.ui_manager.OnOffButtonsUpdate(btn_name, blinker);

    }

    public void Alert()
    {
        DisableOtherindicator(ref left_indicator, ref left_coroutine);
        LeftBlinkerCall();

        DisableOtherindicator(ref right_indicator, ref right_coroutine);
        RightBlinkerCall();

        // Toggles the alert; when it turns on, both sides, just cleared above, are toggled on so
        // they blink together.
        AlertCommonTask(ref alert);

        if (alert)
        {
            CurrentIndicatorTask(ref left_indicator, ref left_coroutine, "LeftBlink");
            CurrentIndicatorTask(ref right_indicator, ref right_coroutine, "RightBlink");
        }

        SoundManager.instance.IndicatorSound(alert);

    }

    void AlertCommonTask(ref bool indicator)
    {
        indicator = !indicator;

        GamePlayInfo.instance.ui_manager.OnOffButtonsUpdate(ButtonName.Indicator, indicator);

    }

}

public enum LightType
{
    HeadLight,
    BrakeLight,
    ReverseLight,
    LeftIndicator,
    RightIndicator
}
