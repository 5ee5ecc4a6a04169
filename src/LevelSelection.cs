/*
 * Runs the level-select map. Each location icon is shown unlocked or locked from
 * DataStorage.LevelRange. Tapping a level opens a detail frame with its best time and stars.
 * Starting a level stores it in the static current_level, which gameplay scripts read. The level
 * just past the unlocked range can be opened by a rewarded video: LevelSelect shows the video, and
 * the ad-completed handler VideoComplete raises LevelRange and refreshes the map. At most one set
 * of rays is active; it is tracked in rays and spun in Update.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelSelection : MonoBehaviour {

    public LevelUI[] levels;
    public LevelFrameUI frame_ui;
    public GameObject frame;
    public Sprite unlock_location;
    public Sprite lock_location;

    public GameObject unlock_all_levels;

    /// <summary>
    /// Static, so it survives the scene load and picks the level and its reward in gameplay.
    /// </summary>
    public static int current_level;
    int level_range;
    int selected_level;

    Transform rays;

    RewardedVideo rewarded_video;

    void OnEnable()
    {
        if (PluginsInitialization.isPluginInitialized)
        {
            ConsoliAds.Instance.LoadRewarded(2); // Preload rewarded video
        }

        // Subscribed here and removed in OnDisable, so an inactive or destroyed menu stops
        // receiving ad events.
        ConsoliAds.onRewardedVideoAdCompletedEvent += VideoComplete;
    }

    void OnDisable()
    {
        ConsoliAds.onRewardedVideoAdCompletedEvent -= VideoComplete;
    }

    void Start ()
    {
        level_range = DataStorage.instance.LevelRange;

        selected_level = level_range;

        for(int i = 0; i < levels.Length;i++)
        {
            // Each level object must hold its rays as child 0 and an Image location icon as child
            // 1.
            levels[i].rays = levels[i].level.transform.GetChild(0).gameObject;
            levels[i].location_map = levels[i].level.transform.GetChild(1).GetComponent<Image>();
        }

        LevelsUpdate();

        SoundManager.instance.BackGroundMusicChange(1);

    }

    void Update()
    {
        if (rays != null)
        {
            rays.Rotate(Vector3.forward * -30f * Time.deltaTime);
        }
    }

    void LevelsUpdate()
    {

        for (int i = 0; i < levels.Length; i++)
        {
            levels[i].rays.SetActive(false);

            // Levels up to and including level_range are unlocked; e.g. range 2 unlocks indices 0,
            // 1 and 2.
            if (i <= level_range)
            {
                levels[i].location_map.sprite = unlock_location;
            }

            else
            {
                levels[i].location_map.sprite = lock_location;
            }

        }
    }

    public void OpenLevelDetails(int value)
    {
        SoundManager.instance.ButtonClickSound();

        if (rays != null)
        {
            rays.gameObject.SetActive(false);
            rays = null;
        }

        frame_ui.rewarded_video.SetActive(false);
        frame_ui.locked.SetActive(false);
        frame_ui.status.SetActive(false);

        selected_level = value;
        frame.SetActive(true);

        frame.transform.localPosition = levels[value].frame_position;
        

        frame_ui.level_image.sprite = levels[value].level_sprite;
        frame_ui.level_no_image.sprite = levels[value].level_no_sprite;

        float best_time = DataStorage.instance.BestTime(value);

        // Seconds are shown as mm:ss; e.g. 125.7 truncates to 125, giving 2 and 5, shown as 02:05.
        frame_ui.time.text = string.Format("{0:00}:{1:00}", (int)best_time / 60, (int)best_time % 60);

        // Unlocked levels get rays and status, the next one offers a video, and any level beyond
        // that shows as locked.
        if(selected_level <= level_range)
        {
            levels[value].rays.SetActive(true);
            rays = levels[value].rays.transform;
            frame_ui.status.SetActive(true);
        }

        else if(selected_level == level_range + 1)
        {
            frame_ui.rewarded_video.SetActive(true);
        }

        else
        {
            frame_ui.locked.SetActive(true);
        }

        // Stars returns a single bool, so all star objects show or hide together.
        bool stars = DataStorage.instance.Stars(value);

        for (int i = 0; i < frame_ui.stars.Length; i++)
        {
            frame_ui.stars[i].SetActive(stars);
        }
    }

    public void CloseSelectedLevel()
    {
        if (rays != null)
        {
            rays.gameObject.SetActive(false);
            rays = null;
        }

        frame.SetActive(false);
    }


    public void LevelSelect()
    {
        SoundManager.instance.ButtonClickSound();
        if (selected_level <= level_range)
        {
            current_level = selected_level;
            // Loads the next scene in build order, which must be the gameplay scene.
            Application.LoadLevel(Application.loadedLevel + 1);
        }

        else if(selected_level == level_range + 1)
        {
            ShowRewardedVideo();
        }

    }

    void ShowRewardedVideo()
    {
       
        rewarded_video = RewardedVideo.LevelUnlock;

        if (PluginsInitialization.isPluginInitialized)
        {
            ConsoliAds.Instance.ShowRewardedVideo(2);
            // Cleared so VideoComplete can tell that this reward has not been granted yet.
            PluginsInitialization.isRewarded = false;
        }

    }

    void VideoComplete()
    {
        // Both checks must pass, so the range grows once per video this screen requested.
        if(PluginsInitialization.isRewarded == false && rewarded_video == RewardedVideo.LevelUnlock)
        {
            DataStorage.instance.LevelRange += 1;
            level_range = DataStorage.instance.LevelRange;

            frame_ui.rewarded_video.SetActive(false);
            frame_ui.status.SetActive(true);

            LevelsUpdate();

            // Highlights the newly unlocked level, whose index equals the new range.
            levels[level_range].rays.SetActive(true);
            rays = levels[level_range].rays.transform;

            rewarded_video = RewardedVideo.None;
            PluginsInitialization.isRewarded = true;

        }


    }

    public void ControlHandling(string name)
    {
        SoundManager.instance.ButtonClickSound();

        if(name == "Back")
        {


            // Back loads the previous scene in build order.
            Application.LoadLevel(Application.loadedLevel - 1);



        }
        else if(name == "Store")
        {
            StoreManager.instance.StoreDialogue(true);
        }
    }
}

[System.Serializable]
public class LevelFrameUI
{
    public Image level_image;
    public GameObject rewarded_video;
    public GameObject locked;
    public Image level_no_image;
    public Text time;
    public GameObject status;
    public GameObject[] stars;
}

[System.Serializable]
public class LevelUI
{
    public GameObject level;
    public GameObject rays;
    public Image location_map;
    public Vector3 frame_position;
    public Sprite level_sprite;
    public Sprite level_no_sprite;
}
