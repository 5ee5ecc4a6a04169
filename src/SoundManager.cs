/*
 * Plays the game's audio through four sources: music, one-shot effects, an engine loop and an
 * indicator. Awake stores the instance, keeps its object across scene loads and applies the saved
 * volumes. The music volume is set on its own, while one saved sound volume drives the effect,
 * engine and indicator sources together. Muting follows the same split and is not saved. Every
 * effect goes through PlayEffect on the single effect source, so starting an effect cuts off the
 * one already playing there.
 */
using UnityEngine;

/// <summary>
/// Music, effects, engine and indicator sounds, kept across scenes. Volumes are saved 0 to 1.
/// </summary>
public class SoundManager : MonoBehaviour
{
    public static SoundManager instance;

    public AudioSource music_source;
    public AudioSource sound_source;        // One-shot effects
    public AudioSource vehicle_source;      // Engine loop
    public AudioSource indicator_source;

    // 0 menu, 1 level selection, 2 garage, 3 gameplay, 4 day, 5 night, 6 rain
    public AudioClip[] music_clips;

    public AudioClip button_click;
    public AudioClip pop_up;
    public AudioClip purchase;
    public AudioClip level_fail;
    public AudioClip collision;
    public AudioClip brake;
    public AudioClip horn;
    public AudioClip traffic_horn;
    public AudioClip trailer_attach;
    public AudioClip engine_start_up;

    void Awake()
    {
        instance = this;

        DontDestroyOnLoad(gameObject);

        // Saved volumes are applied to the sources.
        music_source.volume = Music;
        sound_source.volume = vehicle_source.volume = indicator_source.volume = Sound;
    }

    public float Music
    {
        get
        {
            // Gives full volume (1) while nothing has been saved yet.
            return PlayerPrefs.GetFloat("Music", 1f);
        }
    }

    public float Sound
    {
        get
        {
            return PlayerPrefs.GetFloat("Sound", 1f);
        }
    }

    /// <summary>
    /// Saves the value as given and applies it at once; nothing here clamps it to the 0 to 1 range.
    /// </summary>
    public void MusicVolume(float value)
    {
        PlayerPrefs.SetFloat("Music", value);
        music_source.volume = value;
    }

    public void SoundVolume(float value)
    {
        PlayerPrefs.SetFloat("Sound", value);
        sound_source.volume = vehicle_source.volume = indicator_source.volume = value;
    }

    public void MuteMusic(bool value)
    {
        music_source.mute = value;
    }

    public void MuteSound(bool value)
    {
        sound_source.mute = vehicle_source.mute = indicator_source.mute = value;
    }

    public void BackGroundMusicChange(int index)
    {
        // The index follows the order listed above music_clips; an index past the end of the array
        // throws.
        music_source.clip = music_clips[index];
        music_source.Play();
    }

    public void ButtonClickSound()
    {
        PlayEffect(button_click);
    }

    public void PopUpSound()
    {
        PlayEffect(pop_up);
    }

    public void PurchaseEffect()
    {
        PlayEffect(purchase);
    }

    public void LevelFail()
    {
        PlayEffect(level_fail);
    }

    public void Collision()
    {
        PlayEffect(collision);
    }

    public void Brake()
    {
        PlayEffect(brake);
    }

    public void Horn()
    {
        PlayEffect(horn);
    }

    public void TrafficHorn()
    {
        PlayEffect(traffic_horn);
    }

    public void TrailerAttach()
    {
        PlayEffect(trailer_attach);
    }

    public void EngineStartUpSound()
    {
        PlayEffect(engine_start_up);
    }

    /// <summary>
    /// Plays whatever clip is already set on the engine source, since nothing in this class assigns
    /// one.
    /// </summary>
    public void VehicleSound()
    {
        vehicle_source.Play();
    }

    public void IndicatorSound(bool value)
    {
        if (value)
        {
            indicator_source.Play();
        }
        else
        {
            indicator_source.Stop();
        }
    }

    // Stops the engine and indicator before a scene change.
    public void ResetSounds()
    {
        vehicle_source.Stop();
        indicator_source.Stop();
    }

    void PlayEffect(AudioClip clip)
    {
        sound_source.clip = clip;
        sound_source.Play();
    }
}
