/*
 * Handles the weather mode panel. A chosen index becomes current_index. If the UI reports Night or
 * Rainy as locked, a video dialogue opens instead. Otherwise ChangeMode unlocks the mode in the UI
 * and applies it after a one-second delay. UpdateWeather runs SkyboxHandling and RainParticles,
 * then sets the skybox and light intensity from the matching weather_modes entry and picks music.
 * Once Day or Night has been applied, skybox_lock stays on, and Dry or Rainy reuse the last Day or
 * Night skybox held in previous_index.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ModeHandling : MonoBehaviour
{
    public Animator mode_panel_anim;
    public WeatherMode[] weather_modes;
    public Light directional_light;
    bool is_panel_open;
    WeatherType current_index;
    int previous_index;
    bool rain_particles_state;
    bool skybox_lock;
    bool rain_unlock;

    /// <summary>
    /// Holds the mode applied last, so choosing it again does nothing.
    /// </summary>
    int same_previous_index;


    void Start()
    {
        UpdateWeather(WeatherType.Default);
    }

    public void ModeOption()
    {
        is_panel_open = !is_panel_open;
        mode_panel_anim.SetBool("ModePanel", is_panel_open);
    }

    public void OpenVideoDialogue(int index)
    {
        if(same_previous_index != index)
        {
            current_index = (WeatherType)index;

            // Night and Rainy are the only modes that can be locked behind a video.
            if (current_index == WeatherType.Night || current_index == WeatherType.Rainy)
            {
                if (GamePlayInfo.instance.ui_manager.IsWeatherLock(index))
                {
                    // Shifts the index down by one; e.g. Night (2) passes 1 and Rainy (4) passes
                    // 3.
                    GamePlayInfo.instance.ui_manager.WeatherImageUpdate(index - 1);
                    GamePlayInfo.instance.ui_manager.Dialogue(DialogueType.ModeVideoDialogue, true);
                    GamePlayInfo.instance.game_manager.GameStop();
                }
                else
                {
                    ChangeMode();
                }
            }
            else
            {
                ChangeMode();
            }

            // Setting true right before ModeOption toggles it means the panel always ends up
            // closed.
            is_panel_open = true;
            ModeOption();

        }

       
    }

    public void ChangeMode()
    {
        GamePlayInfo.instance.ui_manager.WeatherLock((int)current_index);

        StartCoroutine(VideoDelay());
    }


    public void UpdateWeather(WeatherType type)
    {
        // Records current_index rather than type, so the call from Start records Default.
        same_previous_index = (int)current_index;

        SkyboxHandling();
        RainParticles();

        for (int i = 0; i < weather_modes.Length; i++)
        {
            if(type == weather_modes[i].weather_type)
            {
                int material_index = 0;
                int index = 0;

                // Day and Night use their own entry. Dry and Rainy borrow the last Day or Night
                // entry once the lock is on.
                if (type == WeatherType.Day || type == WeatherType.Night)
                {
                    index = i;
                }

                else
                {
                    if (skybox_lock)
                    {
                        index = previous_index;
                    }

                    else
                    {
                        index = i;
                    }

                }

                // With the lock on, material 1 is used while raining and 0 otherwise; e.g. Rainy
                // after Night shows Night's material 1. Before the lock, a random material is
                // picked.
                if (rain_particles_state && skybox_lock)
                {
                    material_index = 1;
                }

                else if (!rain_particles_state && skybox_lock)
                {
                    material_index = 0;
                }           

                else
                {
                    material_index = Random.Range(0, weather_modes[index].materials.Length);
                }

                // materials must not be empty. With the lock on, Day and Night entries need at
                // least two materials for the rain case.
                RenderSettings.skybox = weather_modes[index].materials[material_index];  
                directional_light.intensity = weather_modes[index].light_intensity;

                // previous_index moves only to an entry still marked apply_skybox, which
                // SkyboxHandling leaves true just for Day and Night.
                if(skybox_lock && weather_modes[index].apply_skybox)
                {
                    previous_index = index;
                }
               
            }
           
        }

        SoundSetting(type);

    }

    IEnumerator VideoDelay()
    {
        yield return new WaitForSeconds(1f);

        UpdateWeather(current_index);

    }

    void SoundSetting(WeatherType type)
    {

        // Rain music takes priority. Dry takes the Day or Night music of the skybox it borrowed,
        // and anything else falls back to BackGroundMusicChange(3).
        if(rain_particles_state)
        {
            SoundManager.instance.BackGroundMusicChange(6);
        }
        else if (type == WeatherType.Day && !rain_particles_state || type == WeatherType.Dry && previous_index == (int)WeatherType.Day)
        {
            SoundManager.instance.BackGroundMusicChange(4);
        }

        else if(type == WeatherType.Night && !rain_particles_state || type == WeatherType.Dry && previous_index == (int)WeatherType.Night)
        {
            SoundManager.instance.BackGroundMusicChange(5);
        }
        else
        {
            SoundManager.instance.BackGroundMusicChange(3);
        }
    }

    void RainParticles()
    {
        // Rain stays on after Rainy until Dry is chosen; Day or Night leave it unchanged.
        if(current_index == WeatherType.Rainy)
        {
            rain_unlock = true;
            rain_particles_state = true;
        }
        else if(current_index == WeatherType.Dry)
        {
            rain_particles_state = false;
        }

        for (int i = 0; i < weather_modes.Length; i++)
        {
            if(weather_modes[i].weather_type == WeatherType.Rainy)
            {
                weather_modes[i].weather_particles.SetActive(rain_particles_state);
            }
        }

        
    }

    /// <summary>
    /// Acts once: the first time current_index is Day or Night, every other entry loses
    /// apply_skybox and the lock stays set.
    /// </summary>
    void SkyboxHandling()
    {
        if (!skybox_lock)
        {

            if (current_index == WeatherType.Day || current_index == WeatherType.Night)
            {
                for (int i = 0; i < weather_modes.Length; i++)
                {

                    if (weather_modes[i].weather_type != WeatherType.Day && weather_modes[i].weather_type != WeatherType.Night)
                    {
                        weather_modes[i].apply_skybox = false;
                    }
                }

                skybox_lock = true;
            }

        }
    }
}

// Values match the order of weather_modes; 2 and 4 can be locked behind a video.
public enum WeatherType
{
    Default = 0,
    Day = 1,
    Night = 2,
    Dry = 3,
    Rainy = 4
}

[System.Serializable]
public class WeatherMode
{
    public WeatherType weather_type;
    public Material[] materials;
    public float light_intensity;
    public bool apply_skybox;
    public GameObject weather_particles;
}
