/*
 * Runs the store screen as a single persistent instance: it opens and pages through dialogue
 * batches, pays in-game cash when a store rewarded video completes, and applies the unlocks for
 * each in-app purchase. Purchases go through SuccessfullyPurchased, which writes unlock flags to
 * DataStorage and Vehicles. PopUpsSetting then re-reads those flags to mark offer pop-ups as
 * purchased. The random and typed pop-up methods use the purchased flags to show only offers not
 * yet bought, and show nothing once all are bought.
 */
using UnityEngine;
using System;

public class StoreManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake; later copies destroy themselves, so this stays the one store kept
    /// across scene loads.
    /// </summary>
    public static StoreManager instance;

    public GameObject store_dialogue;

    public GameObject[] dialogue_batches;

    public StorePopUp[] pop_ups;

    public GameObject next_btn, previous_btn;

    public int current_index;

    /// <summary>
    /// Records which screen asked for the current rewarded video; VideoComplete pays only while it
    /// is StoreFreeCash.
    /// </summary>
    RewardedVideo rewarded_video;

    /// <summary>
    /// Set once every pop-up is marked purchased and never cleared here; while set,
    /// ShowRandomPopUps does nothing.
    /// </summary>
    bool pop_hide = false;

    void Awake()
    {
        if (instance != null && instance != this)
        {
            Debug.Log("Destroy duplicate instance");

            // The duplicate returns early, so it neither replaces instance nor is kept across
            // scene loads.
            Destroy(gameObject);
            return;
        }
        instance = this;

        DontDestroyOnLoad(gameObject);
    }

    void OnEnable()
    {
        if (PluginsInitialization.isPluginInitialized)
        {
            // Preloads the rewarded ad only once the ad plugin reports it is initialised.
            ConsoliAds.Instance.LoadRewarded(0);
        }

        // Subscribed on enable and removed on disable, so a disabled store receives no video
        // completions.
        ConsoliAds.onRewardedVideoAdCompletedEvent += VideoComplete;
    }

    void OnDisable()
    {
        ConsoliAds.onRewardedVideoAdCompletedEvent -= VideoComplete;
    }

    void Start()
    {
        PopUpsSetting();
    }

    /// <summary>
    /// Closing leaves index at -1, so every batch is hidden; opening shows only batch 0. Either way
    /// an unpaid free-cash request is dropped, so another screen's video does not pay here.
    /// </summary>
    public void StoreDialogue(bool value)
    {
        store_dialogue.SetActive(value);
        rewarded_video = RewardedVideo.None;

        int index = -1;

        if (value)
        {
            index = 0; current_index = 0;

            previous_btn.SetActive(false);
            next_btn.SetActive(true);
        }

        for(int i = 0; i < dialogue_batches.Length; i++)
        {
            if(index == i)    dialogue_batches[i].SetActive(true);

            else               dialogue_batches[i].SetActive(false);
        }
    }

    public void showRewardedVideo()
    {
        // Set before the plugin check, so the request stays marked even when no video can be
        // shown.
        rewarded_video = RewardedVideo.StoreFreeCash;

        if (PluginsInitialization.isPluginInitialized)
        {
            ConsoliAds.Instance.ShowRewardedVideo(0);

            // Cleared after showing so that VideoComplete can pay once; it sets the flag back to
            // true after paying.
            PluginsInitialization.isRewarded = false;
        }
    }

    void VideoComplete()
    {
        // Both checks are needed: isRewarded blocks a second payment for the same video, and
        // rewarded_video blocks videos started from other screens.
        if (!PluginsInitialization.isRewarded && rewarded_video == RewardedVideo.StoreFreeCash)
        {
            // When EventHandling carries a VehicleSelection, cash goes through its
            // UpdateTotalEarning; otherwise DataStorage.Cash is raised directly.
            if (GameObject.Find("EventHandling").GetComponent<VehicleSelection>() != null)
            {
                GameObject.Find("EventHandling").GetComponent<VehicleSelection>().UpdateTotalEarning(1000, ArithmeticOperators.Add);
            }
            else
            {
                DataStorage.instance.Cash += 1000;
            }

            rewarded_video = RewardedVideo.None;

            PluginsInitialization.isRewarded = true;
        }
    }

    public void DisableDialogue(GameObject gameObject)
    {
        gameObject.SetActive(false);
    }

    public void DialogueBatches(int value)
    {
        // value is a step such as +1 or -1; the old batch is hidden before current_index moves.
        dialogue_batches[current_index].SetActive(false);

        current_index += value;

        // Example: from 2, a step of +1 gives 3, so next is hidden; from 1, a step of -1 gives 0,
        // so previous is hidden. Any other index shows both buttons, which brings back a button
        // hidden at an end.
        if (current_index > 2) next_btn.SetActive(false);

        else if (current_index < 1) previous_btn.SetActive(false);

        else
        {
            previous_btn.SetActive(true);
            next_btn.SetActive(true);
        }

        dialogue_batches[current_index].SetActive(true);
    }

    public void SuccessfullyPurchased(InAppItem item_name)
    {
        // Offer items share the unlock of their full item, such as UnlockLevelOffer with
        // UnlockAllLevels; an unlisted item changes nothing but still refreshes the pop-ups.
        if (item_name == InAppItem.Get50K) GetCash50K();

        else if (item_name == InAppItem.RemoveAds) RemoveAds();

        else if (item_name == InAppItem.RemoveTimer) RemoveTimer();

        else if (item_name == InAppItem.UnlockAllLevels || item_name == InAppItem.UnlockLevelOffer) UnlockAllLevels();

        else if (item_name == InAppItem.UnlockAllTrucks || item_name == InAppItem.UnlockTruckOffer) UnlockAllTruck();

        else if (item_name == InAppItem.UnlockCompleteGame || item_name == InAppItem.UnlockGameOffer) CompleteGame();

        else if (item_name == InAppItem.UnlockCustomization) UnlockCustomization();

        else if (item_name == InAppItem.UnlockEngineUpdate) UnlockEngineUpgrades();

        else if (item_name == InAppItem.UnlockAccessories) UnlockAccessories();

        // Re-read after every purchase so that the pop-up for what was just bought is marked
        // purchased at once.
        PopUpsSetting();
    }

    void PopUpsSetting()
    {
        // Only ever sets purchased to true. Each pop-up type checks its own saved flag, and levels
        // count as bought when LevelRange equals total_levels.
        for (int i = 0; i < pop_ups.Length; i++)
        {
            if (pop_ups[i].type == PopUpType.UnlockGame)
            {
                if (DataStorage.instance.UnlockCompleteGame() == 1)
                {
                    pop_ups[i].purchased = true;
                }
            }

            else if (pop_ups[i].type == PopUpType.UnlockLevels)
            {
                if (DataStorage.instance.LevelRange == DataStorage.instance.total_levels)
                {
                    pop_ups[i].purchased = true;
                }
            }

            else if (pop_ups[i].type == PopUpType.UnlockTrucks)
            {
                if (Vehicles.instance.UnlockAllVehicles() == 1)
                {
                    pop_ups[i].purchased = true;
                }
            }
        }

        int count = 0;

        for(int i = 0; i < pop_ups.Length; i ++)
        {
            if (pop_ups[i].purchased) count++;
        }

        // An empty pop_ups array gives a count of 0 equal to its length of 0, so pop-ups are
        // hidden then too.
        if(count == pop_ups.Length)
        {
            pop_hide = true;
        }
    }

    public void ShowRandomPopUps()
    {
        if (pop_hide) return;

        // An unpurchased first pick is shown. Otherwise a second, different index is drawn; if
        // that is also purchased, the first unpurchased index other than both is shown, if there
        // is one.
        int index = UnityEngine.Random.Range(0, pop_ups.Length);

        if (pop_ups[index].purchased)
        {
            int previous = index;

            index = UnityEngine.Random.Range(0, pop_ups.Length);

            while (previous == index)
            {
                index = UnityEngine.Random.Range(0, pop_ups.Length);
            }

            if (pop_ups[index].purchased)
            {
                for (int i = 0; i < pop_ups.Length; i++)
                {
                    if (i != previous && i != index && !pop_ups[i].purchased)
                    {
                        pop_ups[i].pop_up.SetActive(true);

                        break;
                    }
                }
            }
            else
            {
                pop_ups[index].pop_up.SetActive(true);
            }
        }

        else
        {
            pop_ups[index].pop_up.SetActive(true);
        }
    }

    public void ShowPopUp(PopUpType type)
    {
        for(int i = 0; i < pop_ups.Length; i++)
        {
            // Every unpurchased pop-up of this type is shown with a sound, but the first purchased
            // match ends the search.
            if (pop_ups[i].type == type)
            {
                if (!pop_ups[i].purchased)
                {
                    pop_ups[i].pop_up.SetActive(true);

                    SoundManager.instance.PopUpSound();
                }
                else return;
            }
        }
    }

    void RemoveAds()
    {
        DataStorage.instance.RemoveAds = true;
    }

    void UnlockAllLevels()
    {
        DataStorage.instance.LevelRange = DataStorage.instance.total_levels;
    }

    void UnlockAllTruck()
    {
        // Starts at 1, so vehicleInfos entry 0 keeps its state; every other vehicle is set to
        // state 1.
        for (int i = 1; i < Vehicles.instance.vehicleInfos.Length; i++)
        {
            Vehicles.instance.VehicleState(i, 1);
        }

        // Saves the all-vehicles flag that PopUpsSetting reads for the UnlockTrucks pop-up.
        Vehicles.instance.UnlockAllVehicles(1);
    }

    void UnlockCustomization()
    {
        for (int j = 0; j < Vehicles.instance.vehicleInfos.Length; j++)

            for (int i = 0; i < Vehicles.instance.vehicleInfos[j].customizations.Length; i++)
            {
                Vehicles.instance.TextureState(j, i, 1);
            }

        Vehicles.instance.UnlockCustomization(1);
    }

    void UnlockEngineUpgrades()
    {
        for (int j = 0; j < Vehicles.instance.vehicleInfos.Length; j++)

            for (int i = 0; i < Vehicles.instance.vehicleInfos[j].engine.Length; i++)
            {
                Vehicles.instance.EngineState(j, i, 1);
            }

        Vehicles.instance.UnlockEngineUpdates(1);
    }

    void UnlockAccessories()
    {
        // Both the accessories and the wheels of each vehicle are unlocked under this one
        // purchase.
        for (int j = 0; j < Vehicles.instance.vehicleInfos.Length; j++)
        {
            for (int i = 0; i < Vehicles.instance.vehicleInfos[j].accessories.Length; i++)
            {
                Vehicles.instance.AccessoryState(j, i, 1);
            }

            for (int i = 0; i < Vehicles.instance.vehicleInfos[j].wheels.Length; i++)
            {
                Vehicles.instance.WheelState(j, i, 1);
            }
        }


        Vehicles.instance.UnlockAccessories(1);
    }

    void RemoveTimer()
    {
        DataStorage.instance.RemoveTimer = 1;
    }

    void CompleteGame()
    {
        // Runs each single unlock, then saves the complete-game flag that PopUpsSetting reads for
        // the UnlockGame pop-up.
        RemoveAds();
        UnlockAllLevels();
        UnlockAllTruck();
        UnlockCustomization();
        UnlockEngineUpgrades();
        UnlockAccessories();
        RemoveTimer();

        DataStorage.instance.UnlockCompleteGame(1);
    }

    void GetCash50K()
    {
        // Same routing as the video reward: through VehicleSelection when present, else straight
        // into DataStorage.Cash.
        if (GameObject.Find("EventHandling").GetComponent<VehicleSelection>() != null)
        {
            GameObject.Find("EventHandling").GetComponent<VehicleSelection>().UpdateTotalEarning(50000, ArithmeticOperators.Add);
        }
        else
        {
            DataStorage.instance.Cash += 50000;
        }

    }
}

[Serializable]
public class StorePopUp
{
    public PopUpType type;

    public GameObject pop_up;

    /// <summary>
    /// Set true by PopUpsSetting from saved unlock flags; pop-ups marked purchased are never shown.
    /// </summary>
    public bool purchased;
}

public enum PopUpType
{
    UnlockGame,
    UnlockLevels,
    UnlockTrucks
}
