/*
 * Counts down a per-level time limit and, at the end of the level, reports the total time used.
 */
using UnityEngine;
using UnityEngine.UI;


public class TimeSystem : MonoBehaviour {

    public Text timer;

    public Text level_complete_time;

    public float[] required_time;

  

    float time;

    bool time_resume;

    public bool TimeResume
    {
        get { return time_resume; }

        set
        {
            time_resume = value;
        }
    }

    float total_time;

    int medals;

    // Use this for initialization
    void Start () {

        // With the timer removed, the UI is hidden and the component is disabled, so Update never
        // runs.
        if (DataStorage.instance.RemoveTimer == 1)
        {
            GamePlayInfo.instance.ui_manager.TimeUIRemove();

            enabled = false;

            return;
        }

        // The starting time is taken from required_time at the current level index.
        time = required_time[LevelSelection.current_level];

        total_time = time;

    }
	
	// Update is called once per frame
	void Update () {

        if (!enabled) return;

        if (time_resume)
        {
            time -= Time.deltaTime;

            // Shown as mm:ss; for example, 125.7 seconds gives 02:05.
            timer.text = string.Format("{0:00}:{1:00}", (int)time / 60, (int)time % 60);

            // Runs every frame while time is at or below zero and resume is on.
            if (time <= 0) GamePlayInfo.instance.game_manager.RewardedVideo();
        }

    }

    public void ResetTime(float seconds)
    {
        time = seconds;

        // total_time adds every grant, so it holds all the time given.
        total_time += seconds;
    }

    public void GameOverTime()
    {
        // Example: 90 seconds plus a reset of 30, with 15 left, gives 105 used, shown as 01:45; a
        // stored best under 1 counts as no record.
        total_time -= time;

        level_complete_time.text = string.Format("{0:00}:{1:00}", (int)total_time / 60, (int)total_time % 60);

        float previous_best = DataStorage.instance.BestTime(LevelSelection.current_level);

        if(total_time < previous_best || previous_best < 1)
        {
            DataStorage.instance.BestTime(LevelSelection.current_level, total_time);
        }
    }

   
}
