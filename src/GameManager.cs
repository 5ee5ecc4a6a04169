/*
 * Runs a gameplay level through the shared GamePlayInfo instance. ActiveLevel shows only the level
 * object indexed by LevelSelection.current_level. LevelComplete pays that level's reward, marks
 * its stars, may widen the unlocked range and opens a completion dialogue. GameStop and GameResume
 * always pause and resume the vehicle and the timer together. level_reward uses the same index as
 * levels, so both arrays need an entry for every playable level.
 */
using UnityEngine;

public class GameManager : MonoBehaviour {

    public GameObject[] levels;
    public int[] level_reward;

	void Start () {

        SoundManager.instance.BackGroundMusicChange(3);
	}

    public void ActiveLevel()
    {
        for(int i = 0; i < levels.Length; i++)
        {
            if(i == LevelSelection.current_level)
            {
                levels[i].SetActive(true);
            }
            else
            {
                levels[i].SetActive(false);
            }
        }

        GamePlayInfo.instance.trailer.transform.GetComponentInChildren<bl_MiniMapItem>().enabled = true;

    }

    public void LevelFail()
    {
        SoundManager.instance.LevelFail();
        GamePlayInfo.instance.ui_manager.Dialogue(DialogueType.LevelFail, true);
    }
    public void LevelComplete()
    {

        // The timer's game-over step is skipped only when RemoveTimer is 1.
        if (DataStorage.instance.RemoveTimer != 1)
        {
            GamePlayInfo.instance.time_system.GameOverTime();
        }

        GamePlayInfo.instance.ui_manager.EarnedCash(level_reward[LevelSelection.current_level]);
        DataStorage.instance.Cash += level_reward[LevelSelection.current_level];

        DataStorage.instance.Stars(LevelSelection.current_level,1);

        // The range grows only when the player finished the highest unlocked level and it is not
        // the last; e.g. LevelRange 3, current 3, total 10 gives 4, while replaying level 1
        // changes nothing.
        if(LevelSelection.current_level == DataStorage.instance.LevelRange && LevelSelection.current_level != DataStorage.instance.total_levels)
        {
            DataStorage.instance.LevelRange += 1;
        }


        // total_levels is compared directly with the level index, so it is treated as the index of
        // the final level.
        if(LevelSelection.current_level != DataStorage.instance.total_levels )
        {
            GamePlayInfo.instance.ui_manager.Dialogue(DialogueType.LevelComplete, true);
        }
        else
        {
            GamePlayInfo.instance.ui_manager.Dialogue(DialogueType.GameComplete, true);
        }

        StoreManager.instance.ShowRandomPopUps();

    }

    public void RewardedVideo()
    {
        // The vehicle and timer are paused before the video dialogue opens.
        GameStop();
        GamePlayInfo.instance.ui_manager.Dialogue(DialogueType.RewardedVideo, true);
    }

    public void GameStop()
    {
        GamePlayInfo.instance.vehicle_setting.StopVehicle();
        GamePlayInfo.instance.time_system.TimeResume = false;

    }
    public void GameResume()
    {
        GamePlayInfo.instance.vehicle_setting.ResumeVehicle();
        GamePlayInfo.instance.time_system.TimeResume = true;
    }

}
