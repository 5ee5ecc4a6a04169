/*
 * Runs the main menu. When no instance exists yet, Awake creates the DataStorage, SoundManager and
 * StoreManager objects from prefabs, so later code can reach them through their instance fields.
 * Start shows the main dialogue, starts menu music, sets the volume and traffic sliders from the
 * stored values and shows the unlock-game popup. Button presses arrive in ControlsHandling as
 * strings, and ActiveDialogue shows only the entries matching the requested type.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour {
   
    public Dialogues[] dialogues;

    public GameObject data_storage_prefab;
    public GameObject sound_prefab;
    public GameObject store_manager;

    public GameObject logo; // This is a big logo used in the main menu. Just to hide it when a dialogue is opened

    public Slider music_slider;
    public Slider sound_slider;
    public Slider traffic_slider;

    void Awake()
    {
        // Coming back to this scene skips creation when an instance already exists, so no
        // duplicates are made.
        if(DataStorage.instance == null)
        {
            Instantiate(data_storage_prefab);
        }

        if(SoundManager.instance == null)
        {
            Instantiate(sound_prefab);
        }

        if(StoreManager.instance == null)
        {
            Instantiate(store_manager);
        }

    }

	void Start () {

        ActiveDialogue(DialogueType.MainMenu);

        SoundManager.instance.BackGroundMusicChange(0);

        music_slider.value = SoundManager.instance.Music;
        sound_slider.value = SoundManager.instance.Sound;

        traffic_slider.value = DataStorage.instance.TrafficRatio;

        StoreManager.instance.ShowPopUp(PopUpType.UnlockGame);

	}

    /// <summary>
    /// name must exactly match one of the strings below; any other name only plays the click sound.
    /// </summary>
    public void ControlsHandling(string name)
    {
        SoundManager.instance.ButtonClickSound();

        if(name == "Exit")
        {
            ActiveDialogue(DialogueType.Exit);
            logo.SetActive(false);
        }

        else if(name == "Play")
        {
            // Loads the next scene in build order.
            Application.LoadLevel(Application.loadedLevel + 1);
        }

        else if(name == "ExitYes")
        {
            Application.Quit();
        }

        else if(name == "ExitClose")
        {
            ActiveDialogue(DialogueType.MainMenu);
            logo.SetActive(true);
        }

        else if(name == "SettingClose")
        {
            ActiveDialogue(DialogueType.MainMenu);
        }

        else if(name == "Setting")
        {
            ActiveDialogue(DialogueType.Setting);
        }

        else if(name == "MoreApp")
        {
            Application.OpenURL(ConsoliAds.Instance.moreAppsURL);
        }

        else if(name == "Rate")
        {
            Application.OpenURL(ConsoliAds.Instance.rateUsURL);
        }

        else if(name == "Store")
        {
            StoreManager.instance.StoreDialogue(true);
        }
    }


    /// <summary>
    /// Activates every entry whose dialogue_name matches and deactivates the rest; with no match,
    /// all are hidden.
    /// </summary>
    public void ActiveDialogue(DialogueType type)
    {
        for(int i = 0; i < dialogues.Length;i++)
        {
            if(dialogues[i].dialogue_name == type)
            {
                dialogues[i].dialogue.SetActive(true);
            }
            else
            {
                dialogues[i].dialogue.SetActive(false);
            }
        }
    }

    public void MusicVolume()
    {
        SoundManager.instance.MusicVolume(music_slider.value);
    }

    public void SoundVolume()
    {
        SoundManager.instance.SoundVolume(sound_slider.value);
    }

    public void Traffic()
    {
        // The slider value is truncated; e.g. 2.7 is saved as 2.
        DataStorage.instance.TrafficRatio = (int)traffic_slider.value;
    }

}
