using UnityEngine;

/// <summary>
/// Saved game progress and settings, kept across scenes. Every value lives in PlayerPrefs.
/// </summary>
public class DataStorage : MonoBehaviour
{
    public static DataStorage instance;

    public int total_levels;        // Index of the last level

    void Awake()
    {
        instance = this;

        DontDestroyOnLoad(gameObject);
    }

    public int Cash
    {
        get
        {
            return PlayerPrefs.GetInt("Cash");
        }
        set
        {
            PlayerPrefs.SetInt("Cash", value);
        }
    }

    /// <summary>
    /// Highest unlocked level index; level 0 is unlocked when never set.
    /// </summary>
    public int LevelRange
    {
        get
        {
            return PlayerPrefs.GetInt("LevelRange");
        }
        set
        {
            PlayerPrefs.SetInt("LevelRange", value);
        }
    }

    // 1 means the timer is removed.
    public int RemoveTimer
    {
        get
        {
            return PlayerPrefs.GetInt("RemoveTimer");
        }
        set
        {
            PlayerPrefs.SetInt("RemoveTimer", value);
        }
    }

    public int TrafficRatio
    {
        get
        {
            return PlayerPrefs.GetInt("TrafficRatio");
        }
        set
        {
            PlayerPrefs.SetInt("TrafficRatio", value);
        }
    }

    public string SteeringOption
    {
        get
        {
            return PlayerPrefs.GetString("SteeringOption");
        }
        set
        {
            PlayerPrefs.SetString("SteeringOption", value);
        }
    }

    /// <summary>
    /// The same saved value PluginsInitialization.isRemoveAds reads, so a bought Remove Ads stops
    /// banners and interstitials.
    /// </summary>
    public bool RemoveAds
    {
        get
        {
            return PluginsInitialization.isRemoveAds;
        }
        set
        {
            PluginsInitialization.isRemoveAds = value;
        }
    }

    // 1 means the level's stars are earned.
    public bool Stars(int level)
    {
        return PlayerPrefs.GetInt("Level" + level + "Stars") == 1;
    }

    public void Stars(int level, int value)
    {
        PlayerPrefs.SetInt("Level" + level + "Stars", value);
    }

    public float BestTime(int level)
    {
        return PlayerPrefs.GetFloat("Level" + level + "BestTime");
    }

    public void BestTime(int level, float seconds)
    {
        PlayerPrefs.SetFloat("Level" + level + "BestTime", seconds);
    }

    public int UnlockCompleteGame()
    {
        return PlayerPrefs.GetInt("UnlockCompleteGame");
    }

    public void UnlockCompleteGame(int value)
    {
        PlayerPrefs.SetInt("UnlockCompleteGame", value);
    }
}
