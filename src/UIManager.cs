/*
 * Drives the in-game HUD and dialogues of a driving level. Button handlers arrive as strings or
 * enums, switch dialogue and prompt objects held in inspector-filled arrays, and pass actions on
 * to game singletons such as GamePlayInfo, SoundManager and DataStorage. Dialogue is the central
 * switch: besides showing or hiding an entry, it sets the gameplay canvas sorting order, pauses or
 * resumes the level timer and applies that dialogue's music and sound mutes. Rewarded videos take
 * two steps: a handler records the wanted reward in rewarded_video and asks the ad SDK to show a
 * video, then VideoComplete, subscribed while the component is enabled, grants that reward once
 * and clears it. Engine start runs EngnieStart, and one second later brings up the gameplay UI,
 * resumes the vehicle and shows the map target prompt.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIManager : MonoBehaviour
{
    /// <summary>
    /// Reward that the next completed video should grant; it is set just before ShowRewardedVideo
    /// and reset to None by VideoComplete.
    /// </summary>
    private RewardedVideo rewarded_video;
    /// <summary>
    /// Last value passed to DashboardView. Panels are re-anchored only when a call differs from it,
    /// and it starts false, so a first DashboardView(false) moves nothing.
    /// </summary>
    private bool view_update;

    /// <summary>
    /// Prompt looks entries up by prompt_type, but AttachTrailer reads prompts[1] directly, so that
    /// slot must hold the trailer prompt with a Text and two child Images.
    /// </summary>
    public Prompt[] prompts;
    /// <summary>
    /// Dialogue searches these in order, so only the first entry of a given DialogueType is ever
    /// shown or hidden.
    /// </summary>
    public Dialogues[] dialogues;
    public OnOffButton[] onOffButtons;
    public MultipleStateButton headlight_btn;

    public Transform needle;

    public Image fuel_bar;
    public Text fuel_cash_price;

    public Image weather_image;

    public Sprite[] weather_sprite;
    public GameObject[] weather_lock;

    public GameObject map;
    public RectTransform map_panel;
    public RectTransform vehicle_info_panel;
    public RectTransform attach_trailer;

    public Text job_title;
    public string[] title_option;
    public Text destination_distance;
    public Text level_complete_time;
    public Slider music_slider;
    public Slider sound_slider;
    public Slider traffic_slider;
    public Canvas gameplay_canvas;
    public GameObject[] time_ui;

    public Image target_image;
    public Sprite[] map_target_sprite;

    /// <summary>
    /// The load request is sent only once the plugin is initialized, but the completion handler is
    /// subscribed either way. OnDisable removes it, so re-enabling does not add a second handler
    /// that would grant rewards twice.
    /// </summary>
    private void OnEnable()
    {
        if (PluginsInitialization.isPluginInitialized)
        {
            ConsoliAds.Instance.LoadRewarded(5);
        }

        ConsoliAds.onRewardedVideoAdCompletedEvent += VideoComplete;
    }

    private void OnDisable()
    {
        ConsoliAds.onRewardedVideoAdCompletedEvent -= VideoComplete;
    }

    /// <summary>
    /// Copies the stored music, sound and traffic settings into the sliders, so the settings panel
    /// opens on the saved values.
    /// </summary>
    private void Start()
    {
        music_slider.value = SoundManager.instance.Music;
        sound_slider.value = SoundManager.instance.Sound;
        traffic_slider.value = DataStorage.instance.TrafficRatio;
    }

    /// <summary>
    /// Dispatch for UI buttons that pass an event name. Every branch first plays the click sound,
    /// and an unrecognised name does nothing else.
    /// </summary>
    public void ControlsHandling(string event_name)
    {
        SoundManager.instance.ButtonClickSound();

        if (event_name == "Pause")
        {
            // BroadcastMessage reaches only this GameObject and its children, so traffic
            // components must sit below the UI manager to be paused.
            BroadcastMessage("StopTraffic");
            GamePlayInfo.instance.vehicle_setting.StopVehicle();
            Dialogue(DialogueType.Pause, true);
            StoreManager.instance.ShowPopUp(PopUpType.UnlockLevels);
            return;
        }
        else if (event_name == "Resume")
        {
            // Applies any traffic slider change made while paused before traffic resumes.
            TrafficDensity();
            BroadcastMessage("ResumeTraffic");
            GamePlayInfo.instance.vehicle_setting.ResumeVehicle();
            Dialogue(DialogueType.Pause, false);
            return;
        }
        else if (event_name == "Restart")
        {
            // SceneUpdate subtracts its argument from the loaded scene index, so 0 reloads the
            // current scene.
            SceneUpdate(0);
            return;
        }
        else if (event_name == "Home")
        {
            // Loads the scene five build indices back, e.g. from index 7 to index 2.
            SceneUpdate(5);
            return;
        }
        else if (event_name == "Next")
        {
            // The level counter is advanced before the scene two indices back is loaded.
            LevelSelection.current_level++;
            SceneUpdate(2);
            return;
        }
        else if (event_name == "TimeVideo")
        {
            rewarded_video = RewardedVideo.ExtraTime;
            ShowRewardedVideo();
            return;
        }
        else if (event_name == "TimeVideoCancel")
        {
            // Declining the extra-time video closes the offer and fails the level.
            Dialogue(DialogueType.RewardedVideo, false);
            GamePlayInfo.instance.game_manager.LevelFail();
            return;
        }
        else if (event_name == "NotEnoughCash")
        {
            Dialogue(DialogueType.NotEnoughCash, false);
            return;
        }
        else if (event_name == "ModeVideo")
        {
            rewarded_video = RewardedVideo.ModeUnlock;
            // The game is stopped while the video plays; either the ModeUnlock branch of
            // VideoComplete or the ModeCross button resumes it.
            GamePlayInfo.instance.game_manager.GameStop();
            ShowRewardedVideo();
            return;
        }
        else if (event_name == "FreeCashVideo")
        {
            rewarded_video = RewardedVideo.FreeCash;
            ShowRewardedVideo();
            return;
        }
        else if (event_name == "ModeCross")
        {
            Dialogue(DialogueType.ModeVideoDialogue, false);
            GamePlayInfo.instance.game_manager.GameResume();
            return;
        }
        else if (event_name == "MoreApp")
        {
            Application.OpenURL(ConsoliAds.Instance.moreAppsURL);
            return;
        }
        else if (event_name == "Rate")
        {
            Application.OpenURL(ConsoliAds.Instance.rateUsURL);
        }
    }

    public void MusicVolume()
    {
        SoundManager.instance.MusicVolume(music_slider.value);
    }

    public void SoundVolume()
    {
        SoundManager.instance.SoundVolume(sound_slider.value);
        // Lets traffic objects below this one refresh their own audio after the sound volume
        // changes.
        BroadcastMessage("TrafficSound");
    }

    public void HandBrake()
    {
        // The brake sound plays only above speed 5, so the handbrake is silent when stopped or
        // crawling.
        if (GamePlayInfo.instance.truck_vehicle_controller.Speed > 5f)
        {
            SoundManager.instance.Brake();
        }
    }

    public void TrafficDensity()
    {
        // The slider value is truncated to int, e.g. 3.7 becomes 3. The value is saved and
        // broadcast only when that whole number differs from the saved ratio.
        if (DataStorage.instance.TrafficRatio != (int)traffic_slider.value)
        {
            DataStorage.instance.TrafficRatio = (int)traffic_slider.value;
            BroadcastMessage("TrafficDensityUpdate");
        }
    }

    /// <summary>
    /// Stops the vehicle and resets sounds before loading, then loads the build index loadedLevel
    /// minus value.
    /// </summary>
    void SceneUpdate(int value)
    {
        GamePlayInfo.instance.vehicle_setting.StopVehicle();
        SoundManager.instance.ResetSounds();
        Application.LoadLevel(Application.loadedLevel - value);
    }

    /// <summary>
    /// Walks dialogues until the first entry of the requested type. Every visited entry, including
    /// those before the match, reapplies the canvas and timer rules below, and OutofFuel refreshes
    /// the fuel readout on each pass. These side effects therefore need a non-empty array but not a
    /// match.
    /// </summary>
    public void Dialogue(DialogueType type, bool value)
    {
        for (int index = 0; index < dialogues.Length; index++)
        {
            if (type == DialogueType.OutofFuel)
            {
                DialogueFuelSatatus();
            }

            if (type == DialogueType.GamePlayUI)
            {
                // GamePlayUI keeps sorting order 1 and ties both map visibility and the level
                // timer to value.
                gameplay_canvas.sortingOrder = 1;
                map.SetActive(value);
                GamePlayInfo.instance.time_system.TimeResume = value;
            }
            else 
            if (!(type == DialogueType.ModeVideoDialogue) && value)
            {
                // Showing any other dialogue except ModeVideoDialogue lifts the canvas to sorting
                // order 4 and pauses the timer. Hiding any of them, or showing ModeVideoDialogue,
                // drops the order to 1 and resumes the timer.
                gameplay_canvas.sortingOrder = 4;
                GamePlayInfo.instance.time_system.TimeResume = false;
            }
            else
            {
                gameplay_canvas.sortingOrder = 1;
                GamePlayInfo.instance.time_system.TimeResume = true;
            }                        

            if (dialogues[index].dialogue_name == type)
            {
                dialogues[index].dialogue.SetActive(value);
                DialogueSound(dialogues[index], value);
                return;
            }
        }
    }

    /// <summary>
    /// Uses the first music_sound_states entry whose state matches the new visibility; with no
    /// match, the current mute flags stay as they are.
    /// </summary>
    void DialogueSound(Dialogues dialogue, bool value)
    {
        MusicSoundStates[] states = dialogue.music_sound_states;
        int match_index = -1;
        for (int i = 0; i < states.Length; i++)
        {
            if (states[i].state == State.dialogue_visible && value)
            {
                match_index = i;
                break;
            }
            else if (states[i].state == State.dialogue_invisible && !value)
            {
                match_index = i;
                break;
            }
        }
        if (match_index != -1)
        {
            SoundManager.instance.MuteMusic(states[match_index].music_mute);
            SoundManager.instance.MuteSound(states[match_index].sound_mute);
        }
    }

    /// <summary>
    /// Sets the visibility of the first prompt of the given type. A prompt with active_time above
    /// zero schedules its own hide when shown; zero or less keeps it up until a caller hides it.
    /// </summary>
    public void Prompt(PromptType type, bool value)
    {
        for (int index = 0; index < prompts.Length; index++)
        {
            if (prompts[index].prompt_type == type)
            {
                if (value && prompts[index].active_time > 0f)
                {
                    // Showing a prompt again stops its earlier timer, so it stays its full time.
                    if (prompts[index].timer != null) StopCoroutine(prompts[index].timer);
                    prompts[index].timer = StartCoroutine(WaitForDelay(prompts[index].active_time, type, false));
                }
                prompts[index].ui_element.SetActive(value);
                return;
            }
        }
    }

    /// <summary>
    /// Calls Prompt with false after the delay, which hides the prompt without scheduling another
    /// timer.
    /// </summary>
    IEnumerator WaitForDelay(float delay, PromptType type, bool value)
    {
        yield return new WaitForSeconds(delay);
        Prompt(type, value);
    }

    /// <summary>
    /// The loop does not stop at a match, so every entry with this name is updated, not only the
    /// first.
    /// </summary>
    public void OnOffButtonsUpdate(ButtonName name, bool value)
    {
        for (int i = 0; i < onOffButtons.Length; i++)
        {
            if (name == onOffButtons[i].btn_name)
            {
                if (value)
                {
                    onOffButtons[i].img.sprite = onOffButtons[i].pressed_sprite;
                }
                else
                {
                    onOffButtons[i].img.sprite = onOffButtons[i].unpressed_sprite;
                }
            }
        }        
    }

    /// <summary>
    /// Fills the out-of-fuel dialogue with the cash refill price and the current fuel level as the
    /// bar fill; Dialogue calls it whenever OutofFuel is requested.
    /// </summary>
    public void DialogueFuelSatatus()
    {
        fuel_cash_price.text = "" + GamePlayInfo.instance.fuel_handling.CashFuelPrice();
        fuel_bar.fillAmount = GamePlayInfo.instance.fuel_handling.CurrentFuelStatus();        
    }

    public void MapTargetUpdate(int index)
    {
        target_image.sprite = map_target_sprite[index];
        // Resizes the image to the new sprite's pixel size, so target icons of different sizes
        // show unscaled.
        target_image.SetNativeSize();
    }

    public void WeatherImageUpdate(int index)
    {
        weather_image.sprite = weather_sprite[index];
    }

    /// <summary>
    /// Hides the lock overlay at index; an index outside the array or a null slot changes nothing.
    /// </summary>
    public void WeatherLock(int index)
    {
        for (int i = 0; i < weather_lock.Length; i++)
        {
            if (i == index && weather_lock[i] != null)
            {
                weather_lock[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// The result depends only on weather_lock[index] and is settled on the first pass: null or
    /// inactive gives false, active gives true. An empty array returns false without reading index.
    /// </summary>
    public bool IsWeatherLock(int index)
    {
        for (int i = 0; i < weather_lock.Length; i++)
        {
            if (weather_lock[index] == null)
            {
                return false;
            }
            if (weather_lock[index].activeSelf)
            {
                return true;
            }
            else if (!weather_lock[index].activeSelf)
            {
                return false;
            }
        }
        return false;
    }

    public void StartGame()
    {
        // Closes the delivery task choice and opens the engine start dialogue.
        GamePlayInfo.instance.ui_manager.Dialogue(DialogueType.DeliveryTaskOption, false);        
        GamePlayInfo.instance.ui_manager.Dialogue(DialogueType.EngineStart, true);
    }

    public void JobTitle(int value)
    {
        job_title.text = title_option[value];
    }

    public void Destination(int value)
    {
        // e.g. 250 shows as "250m".
        destination_distance.text = value + "m";
    }

    public void EarnedCash(int value)
    {
        level_complete_time.text = "" + value;
    }

    public void TimeUIRemove()
    {
        for (int index = 0; index < time_ui.Length; index++)
        {
            time_ui[index].SetActive(false);
        }
    }

    /// <summary>
    /// Hides the start dialogue, activates the level and plays the start-up sound;
    /// waitForEngineStart hands control to the player one second later.
    /// </summary>
    public void EngnieStart()
    {
        Dialogue(DialogueType.EngineStart, false);
        GamePlayInfo.instance.game_manager.ActiveLevel();
        SoundManager.instance.EngineStartUpSound();
        StartCoroutine(waitForEngineStart());
    }

    IEnumerator waitForEngineStart()
    {
        yield return new WaitForSeconds(1f);
        // After the delay, the gameplay UI and timer come back, the vehicle resumes, the map
        // target prompt shows and the first target sprite is set.
        Dialogue(DialogueType.GamePlayUI, true);
        GamePlayInfo.instance.vehicle_setting.ResumeVehicle();
        Prompt(PromptType.MapTarget, true);
        MapTargetUpdate(0);
    }

    public void Horn()
    {
        SoundManager.instance.Horn();
    }

    /// <summary>
    /// Writes into prompts[1]: its Text gets the distance with an "m" suffix, and the Images on its
    /// first two children both take percent as their fill amount, which Unity clamps to 0 to 1.
    /// </summary>
    public void AttachTrailer(float percent, int distance)
    {
        prompts[1].ui_element.GetComponent<Text>().text = distance + "m";
        prompts[1].ui_element.transform.GetChild(0).GetComponent<Image>().fillAmount = percent;
        prompts[1].ui_element.transform.GetChild(1).GetComponent<Image>().fillAmount = percent;
    }

    /// <summary>
    /// 0, 1 and 2 select the off, middle and on sprites; any other value leaves the sprite
    /// unchanged.
    /// </summary>
    public void HeadLightBtn(int value)
    {
        if (value == 0)
        {
            headlight_btn.image.sprite = headlight_btn.off_state_sprite;
        }
        else if (value == 1)
        {
            headlight_btn.image.sprite = headlight_btn.middle_state_sprite;
        }
        else if (value == 2)
        {
            headlight_btn.image.sprite = headlight_btn.on_state_sprite;
        }
    }

    /// <summary>
    /// True anchors the map and vehicle info panels to the top centre and the trailer panel to the
    /// bottom centre; false swaps them. The vehicle info panel then sits 25 units from its edge
    /// when true and 10 when false, and the map stays 140 to the right.
    /// </summary>
    public void DashboardView(bool value)
    {
        if (view_update != value)
        {
            SetRectTransform(map_panel, System.Convert.ToInt32(value));
            SetRectTransform(vehicle_info_panel, System.Convert.ToInt32(value));
            SetRectTransform(attach_trailer, System.Convert.ToInt32(!value));

            if (value)
            {
                map_panel.anchoredPosition = new Vector2(140f, 0f);
                vehicle_info_panel.anchoredPosition = new Vector2(0f, -25f);
                attach_trailer.anchoredPosition = new Vector3(0f, 0f);
            }
            else
            {
                map_panel.anchoredPosition = new Vector2(140f, 0f);
                vehicle_info_panel.anchoredPosition = new Vector2(0f, -10f);
                attach_trailer.anchoredPosition = new Vector2(0f, 0f);
            }            
        }
        view_update = value;
    }

    /// <summary>
    /// A y of 0 or 1 puts anchors and pivot at bottom centre or top centre, so anchoredPosition is
    /// measured from that edge.
    /// </summary>
    void SetRectTransform(RectTransform rect, int y)
    {
        rect.anchorMin = new Vector2(0.5f, y);
        rect.anchorMax = new Vector2(0.5f, y);
        rect.pivot = new Vector2(0.5f, y);
    }
    
    public void FuelNeedle(float value)
    {
        // value is the needle's absolute z rotation in degrees; it replaces the current rotation
        // rather than adding to it.
        needle.rotation = Quaternion.Euler(0, 0, value);
    }
    /// <summary>
    /// Buttons of the out-of-fuel dialogue. FuelVideo goes through the rewarded video flow,
    /// FuelCash hands the refill to fuel handling, and FuelCross closes the dialogue and fails the
    /// level only if the vehicle is out of fuel.
    /// </summary>
    public void RefillFuel(string value)
    {
        SoundManager.instance.ButtonClickSound();

        if (value == "FuelVideo")
        {
            rewarded_video = RewardedVideo.FuelRefill;
            ShowRewardedVideo();            
            return;
        }
        else if (value == "FuelCash")
        {
            GamePlayInfo.instance.fuel_handling.FuelRefill();
            return;
        }
        else if (value == "FuelCross")
        {
            Dialogue(DialogueType.OutofFuel, false);
            Debug.Log(GamePlayInfo.instance.out_of_fuel);
            if (GamePlayInfo.instance.out_of_fuel)
            {
                GamePlayInfo.instance.game_manager.LevelFail();
            }
            return;
        }
    }

    /// <summary>
    /// True removes the parking spot's minimap marker and object and switches to the level complete
    /// camera; false only lets the vehicle drive on.
    /// </summary>
    public void AutoParking(bool value)
    {
        SoundManager.instance.ButtonClickSound();
        Dialogue(DialogueType.ParkingDialogue, false);
        if (value)
        {
            GamePlayInfo.instance.current_parking.GetComponentInChildren<bl_MiniMapItem>().DestroyItem(true);
            Destroy(GamePlayInfo.instance.current_parking);
            GamePlayInfo.instance.camera_control.LevelCompleteView();
            return;
        }
        GamePlayInfo.instance.vehicle_setting.ResumeVehicle();        
    }

    void ShowRewardedVideo()
    {
        if (PluginsInitialization.isPluginInitialized)
        {
            ConsoliAds.Instance.ShowRewardedVideo(5);
            // isRewarded is cleared right before the video so the next VideoComplete may grant one
            // reward. If the plugin is not initialized, nothing is shown and rewarded_video stays
            // set.
            PluginsInitialization.isRewarded = false;
        }
    }

    /// <summary>
    /// Acts only while isRewarded is false and sets it to true after granting, so repeated
    /// completion events pay once. ExtraTime resets the timer to 120 and resumes the game,
    /// FuelRefill fills the bar, ModeUnlock resumes and changes the mode, and FreeCash adds 1000
    /// cash and then calls FuelRefill.
    /// </summary>
    void VideoComplete()
    {        
        if (!PluginsInitialization.isRewarded)
        {

            if (rewarded_video == RewardedVideo.ExtraTime)
            {
                Dialogue(DialogueType.RewardedVideo, false);
                GamePlayInfo.instance.time_system.ResetTime(120f);
                GamePlayInfo.instance.game_manager.GameResume();
                PluginsInitialization.isRewarded = true;
            }
            else if (rewarded_video == RewardedVideo.FuelRefill)
            {
                GamePlayInfo.instance.fuel_handling.BarFill();
                PluginsInitialization.isRewarded = true;
            }
            else if (rewarded_video == RewardedVideo.ModeUnlock)
            {
                Dialogue(DialogueType.ModeVideoDialogue, false);
                GamePlayInfo.instance.game_manager.GameResume();
                GamePlayInfo.instance.mode_handling.ChangeMode();
                PluginsInitialization.isRewarded = true;
            }
            else if (rewarded_video == RewardedVideo.FreeCash)
            {
                Dialogue(DialogueType.NotEnoughCash, false);
                DataStorage.instance.Cash += 1000;
                GamePlayInfo.instance.fuel_handling.FuelRefill();
                PluginsInitialization.isRewarded = true;
            }
            // Cleared after every handled completion, including types with no branch above.
            rewarded_video = RewardedVideo.None;
        }
    }
}

public enum DialogueType
{
    MainMenu,
    Setting,
    Exit,
    Pause,
    LevelComplete,
    GameComplete,
    LevelFail,
    RewardedVideo,
    NotEnoughCash,
    OutofFuel,
    ModeVideoDialogue,
    DeliveryTaskOption,
    EngineStart,
    GamePlayUI,
    ParkingDialogue
}

public enum State
{
    dialogue_visible,
    dialogue_invisible
}

/// <summary>
/// LevelUnlock and StoreFreeCash have no branch in VideoComplete, so a completion with either only
/// resets rewarded_video.
/// </summary>
public enum RewardedVideo
{
    None,
    LevelUnlock,
    StoreFreeCash,
    FreeCash,
    ExtraTime,
    FuelRefill,
    ModeUnlock
}

// Trailer is the trailer distance prompt, prompts[1].
public enum PromptType
{
    MapTarget,
    Trailer
}

public enum ButtonName
{
    LeftIndicator,
    RightIndicator,
    Indicator
}

/// <summary>
/// Inspector entry that links a DialogueType to its GameObject and to the mute settings applied
/// when it opens or closes.
/// </summary>
[System.Serializable]
public class Dialogues
{
    public DialogueType dialogue_name;
    public GameObject dialogue;
    public MusicSoundStates[] music_sound_states;
}

[System.Serializable]
public class MusicSoundStates
{
    public State state;
    public bool music_mute;
    public bool sound_mute;
}

/// <summary>
/// timer holds the pending hide coroutine, so showing the prompt again can cancel it.
/// </summary>
[System.Serializable]
public class Prompt
{
    public PromptType prompt_type;
    public GameObject ui_element;
    public float active_time;
    public Coroutine timer;
}

[System.Serializable]
public class OnOffButton
{
    public ButtonName btn_name;
    public Image img;
    public Sprite pressed_sprite;
    public Sprite unpressed_sprite;
}

/// <summary>
/// Three sprites chosen by HeadLightBtn values 0, 1 and 2.
/// </summary>
[System.Serializable]
public class MultipleStateButton
{
    public Image image;
    public Sprite off_state_sprite;
    public Sprite middle_state_sprite;
    public Sprite on_state_sprite;
}
