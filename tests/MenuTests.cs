/*
 * Walks the start, menu, store, level selection and garage scenes through the same host commands
 * and checks loaded levels, stored data, ad counters and the host's output lines. Some Facts start
 * from a fresh Play and its waits, and others from Play.ToMenu. Commands such as "call
 * EventHandling …" reach menu handlers by object and method name, and Billing.AnswerPaid and the
 * PluginsInitialization flags decide what the billing and ad calls do next. Two Facts feed script
 * files read from disk straight to Play.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The jobs of scenes 0 to 4: start, main menu, store, level selection, garage, ads and links.
/// </summary>
public class MenuTests
{
    [Fact]
    public void StartRunsSplashLoadingAndMainMenu()
    {
        // After 1 s the analytics and ad plugins are initialized but the loading view is still
        // hidden. At 3 s it shows, and by 8 s the menu scene is loaded.
        Play play = new Play("wait 1");
        Assert.True(GameAnalyticsSDK.GameAnalytics.initialized);
        Assert.True(PluginsInitialization.isPluginInitialized);
        Assert.False(Play.Active("Splash/Loading"));

        play.Do("wait 2");
        Assert.True(Play.Active("Splash/Loading"));
        Assert.Equal(0, Host.LoadedLevel);

        play.Do("wait 5");
        Assert.Equal(2, Host.LoadedLevel);
        Assert.Contains("Scene 1 loaded", play.Output);
        Assert.True(Play.Active("Canvas/MainMenu"));
        // The store is instantiated into the menu scene, and its complete-game popup is shown.
        Assert.True(Play.Active("Store(Clone)/PopUps/UnlockGame"));
        Assert.Equal("Menu", SoundManager.instance.music_source.clip.name);
        Assert.Equal(0, Host.Errors);
    }

    [Fact]
    public void MenuDialoguesSlidersLinksAndQuit()
    {
        Play play = Play.ToMenu().Do("call EventHandling MainMenu.ControlsHandling Setting");
        Assert.True(Play.Active("Canvas/Setting"));
        Assert.False(Play.Active("Canvas/MainMenu"));

        // The traffic slider value of 7.8 is stored as ratio 7, dropping the fraction.
        play.Do("set MusicSlider Slider.value 0.3", "set SoundSlider Slider.value 0.6", "set TrafficSlider Slider.value 7.8",
            "call EventHandling MainMenu.ControlsHandling SettingClose", "call EventHandling MainMenu.ControlsHandling Exit");
        // The music volume is saved to PlayerPrefs under "Music".
        Assert.Equal(0.3f, PlayerPrefs.GetFloat("Music"));
        Assert.Equal(0.6f, SoundManager.instance.sound_source.volume);
        Assert.Equal(7, DataStorage.instance.TrafficRatio);
        Assert.True(Play.Active("Canvas/Exit"));
        // The exit dialogue hides the logo, and ExitClose brings it back.
        Assert.False(Play.Active("Canvas/Logo"));

        play.Do("call EventHandling MainMenu.ControlsHandling ExitClose", "call EventHandling MainMenu.ControlsHandling MoreApp",
            "call EventHandling MainMenu.ControlsHandling Rate");
        Assert.True(Play.Active("Canvas/Logo"));
        // The link handlers print an "Open URL" line to the output, which is searched here.
        Assert.Contains("Open URL https://example.com/more-apps", play.Output);
        Assert.Contains("Open URL https://example.com/rate-us", play.Output);

        play.Do("call EventHandling MainMenu.ControlsHandling ExitYes");
        Assert.True(Host.Quitting);
    }

    [Fact]
    public void SavedVolumesComeBackAndMutesReachEverySource()
    {
        Play play = Play.ToMenu().Do("set MusicSlider Slider.value 0.2", "set SoundSlider Slider.value 0.5");
        SoundManager sound = SoundManager.instance;
        sound.MuteMusic(true);
        sound.MuteSound(true);
        Assert.True(sound.music_source.mute && sound.sound_source.mute && sound.vehicle_source.mute && sound.indicator_source.mute);

        // Destroying the sound manager and returning to the menu scene creates a new instance.
        // That instance restores the saved volumes onto its sources and onto the music slider.
        Object.Destroy(sound.gameObject);
        play.Do("call EventHandling MainMenu.ControlsHandling Play", "wait 0.1", "call EventHandling LevelSelection.ControlHandling Back", "wait 0.1");
        Assert.NotSame(sound, SoundManager.instance);
        Assert.Equal(0.2f, SoundManager.instance.music_source.volume);
        // The vehicle source follows the sound slider's 0.5.
        Assert.Equal(0.5f, SoundManager.instance.vehicle_source.volume);
        Assert.Equal(0.2f, Play.Get<Slider>("MusicSlider").value);
    }

    [Fact]
    public void StorePagesPaysFreeCashAndBillingDecidesPurchases()
    {
        Play play = Play.ToMenu().Do("call EventHandling MainMenu.ControlsHandling Store");
        // The store opens on batch 0 with Previous hidden.
        Assert.True(Play.Active("StoreDialogue/Batch0"));
        Assert.False(Play.Active("StoreDialogue/Previous"));

        // Three steps reach batch 3, the last one, which hides Next. One step back shows both
        // arrows.
        play.Do("call Store(Clone) StoreManager.DialogueBatches 1", "call Store(Clone) StoreManager.DialogueBatches 1", "call Store(Clone) StoreManager.DialogueBatches 1");
        Assert.True(Play.Active("StoreDialogue/Batch3"));
        Assert.False(Play.Active("StoreDialogue/Batch2"));
        Assert.False(Play.Active("StoreDialogue/Next"));
        play.Do("call Store(Clone) StoreManager.DialogueBatches -1");
        Assert.True(Play.Active("StoreDialogue/Next") && Play.Active("StoreDialogue/Previous"));

        play.Do("call Store(Clone) StoreManager.showRewardedVideo", "wait 0.1");
        Assert.Equal(1000, DataStorage.instance.Cash);

        // -2 from batch 2 returns to batch 0. Billing answers unpaid here, so remove ads stays off
        // and the button stays usable.
        play.Do("call Store(Clone) StoreManager.DialogueBatches -2", "wait 0.1", "click Batch0/RemoveAds", "wait 0.1");
        Assert.Contains("Billing: truck.removeads not paid", play.Output);
        Assert.False(DataStorage.instance.RemoveAds);
        Assert.True(Play.Get<Button>("Batch0/RemoveAds").interactable);

        // Billing now answers paid, so the next click removes ads, disables the button and shows
        // the purchased sprite.
        Billing.AnswerPaid(true);
        play.Do("click Batch0/RemoveAds", "wait 0.1");
        Assert.True(PluginsInitialization.isRemoveAds);
        Assert.False(Play.Get<Button>("Batch0/RemoveAds").interactable);
        Assert.Equal("Purchased", Play.Get<Image>("Batch0/RemoveAds").sprite.name);

        play.Do("call Store(Clone) StoreManager.StoreDialogue false");
        Assert.False(Play.Active("StoreDialogue"));
        StoreManager store = StoreManager.instance;
        // A second store copy is created, and after a frame the first instance is still
        // StoreManager.instance.
        Object.Instantiate(store.gameObject);
        play.Do("wait 0.1");
        Assert.Same(store, StoreManager.instance);
        Assert.Equal(0, Host.Errors);
    }

    [Fact]
    public void CompleteGameOfferUnlocksEverythingAndClosesItsPopUp()
    {
        Play play = Play.ToMenu();
        Billing.AnswerPaid(true);
        play.Do("click PopUps/UnlockGame/UnlockGameOffer", "wait 0.1");
        DataStorage data = DataStorage.instance;
        // The complete-game purchase opens every level and also sets the remove-ads, timer, truck,
        // engine and accessory unlocks.
        Assert.Equal(data.total_levels, data.LevelRange);
        Assert.True(data.RemoveAds);
        Assert.Equal(1, data.RemoveTimer);
        Assert.Equal(1, Vehicles.instance.VehicleState(1));
        Assert.Equal(1, Vehicles.instance.EngineState(1, 2));
        Assert.Equal(1, Vehicles.instance.AccessoryState(0, 2));
        Assert.Equal(1, data.UnlockCompleteGame());
        Assert.False(Play.Active("PopUps/UnlockGame"));
        // Once the game is unlocked, asking for the popup again leaves it hidden.
        StoreManager.instance.ShowPopUp(PopUpType.UnlockGame);
        Assert.False(Play.Active("PopUps/UnlockGame"));
    }

    [Fact]
    public void EachSeparateUnlockTogetherCountsAsTheCompleteGame()
    {
        Play play = Play.ToMenu();
        foreach (InAppItem item in new[] { InAppItem.RemoveAds, InAppItem.RemoveTimer, InAppItem.UnlockAllLevels, InAppItem.UnlockAllTrucks,
            InAppItem.UnlockCustomization, InAppItem.UnlockEngineUpdate, InAppItem.UnlockAccessories })
        {
            StoreManager.instance.SuccessfullyPurchased(item);
        }
        // The complete-game flag is still 0 right after the seven purchases and becomes 1 only
        // after a frame passes, so the check runs later, not inside SuccessfullyPurchased.
        Assert.Equal(0, DataStorage.instance.UnlockCompleteGame());
        play.Do("wait 0.1");
        Assert.Equal(1, DataStorage.instance.UnlockCompleteGame());
    }

    [Fact]
    public void LevelDetailsUnlockByVideoAndSelectIntoGarage()
    {
        Play play = Play.ToMenu().Do("call EventHandling MainMenu.ControlsHandling Play", "wait 0.1");
        Assert.Equal("UnlockedLocation", Play.Get<Image>("Level0/Location").sprite.name);
        Assert.Equal("LockedLocation", Play.Get<Image>("Level1/Location").sprite.name);

        // A best time of 125 s shows as 02:05: 125 / 60 gives 2 minutes with 5 seconds left.
        DataStorage.instance.BestTime(0, 125f);
        DataStorage.instance.Stars(0, 1);
        play.Do("call EventHandling LevelSelection.OpenLevelDetails 0");
        Assert.Equal("02:05", Play.Get<Text>("Frame/BestTime").text);
        Assert.True(Play.Active("Frame/Status") && Play.Active("Frame/Star2") && Play.Active("Level0/Rays"));

        play.Do("call EventHandling LevelSelection.OpenLevelDetails 2");
        Assert.True(Play.Active("Frame/Locked"));
        Assert.False(Play.Active("Frame/Star0") || Play.Active("Level0/Rays"));
        // Level 2 is locked. Selecting it leaves the menu on scene 3 instead of entering play.
        play.Do("call EventHandling LevelSelection.LevelSelect");
        Assert.Equal(3, Host.LoadedLevel);

        play.Do("call EventHandling LevelSelection.OpenLevelDetails 1");
        Assert.True(Play.Active("Frame/UnlockVideo"));
        // Level 1 offers a video unlock, and LevelSelect plays it, raising LevelRange to 1.
        play.Do("call EventHandling LevelSelection.LevelSelect", "wait 0.1");
        Assert.Equal(1, DataStorage.instance.LevelRange);
        Assert.Equal("UnlockedLocation", Play.Get<Image>("Level1/Location").sprite.name);
        Assert.True(Play.Active("Level1/Rays"));

        // A second select on the now unlocked level loads scene 4 and sets current_level to 1.
        play.Do("call EventHandling LevelSelection.LevelSelect", "wait 0.1");
        Assert.Equal(1, LevelSelection.current_level);
        Assert.Equal(4, Host.LoadedLevel);
        Assert.Equal(0, Host.Errors);
    }

    [Fact]
    public void GarageBrowsesBuysAndInstallsItems()
    {
        Play play = Play.ToMenu().Do("call EventHandling MainMenu.ControlsHandling Play", "wait 0.1",
            "call EventHandling LevelSelection.OpenLevelDetails 0", "call EventHandling LevelSelection.LevelSelect", "wait 0.1",
            "call EventHandling VehicleSelection.IndexChange -1");
        // One step back from vehicle 0 selects vehicle 1, which is locked and priced at 15000.
        Assert.Equal(1, Play.Get<VehicleSelection>("EventHandling").current_vehicle);
        Assert.True(Play.Active("Canvas/Lock"));
        Assert.Equal("15000", Play.Get<Text>("VehiclePrice").text);

        play.Do("call EventHandling VehicleSelection.BuyVehicle");
        Assert.True(Play.Active("Canvas/NotEnoughCash"));
        play.Do("call EventHandling VehicleSelection.FreeCash", "wait 0.1");
        Assert.Equal("1000", Play.Get<Text>("TotalEarning").text);
        // 20300 cash less the 15000 truck leaves 5300.
        DataStorage.instance.Cash = 20300;
        play.Do("call EventHandling VehicleSelection.ControlsHandling NotEnoughCash", "call EventHandling VehicleSelection.BuyVehicle");
        Assert.Equal("5300", Play.Get<Text>("TotalEarning").text);
        Assert.Equal(1, Vehicles.instance.CurrentVehicle);
        Assert.True(Play.Active("Canvas/Next"));

        play.Do("call EventHandling VehicleSelection.OptionsSelect 1", "call EventHandling VehicleSelection.TextureSelect 3",
            "call EventHandling VehicleSelection.BuyTexture 3", "call EventHandling VehicleSelection.TextureInstall 3");
        // The texture costs 1500 (5300 to 3800), and installing it changes the shared body
        // material's texture.
        Assert.Equal(3800, DataStorage.instance.Cash);
        Assert.Equal(3, Vehicles.instance.CurrentTexture(1));
        Assert.Equal("Truck1Paint3", Vehicles.instance.vehicleInfos[1].body_material.mainTexture.name);

        play.Do("call EventHandling VehicleSelection.OptionsSelect 2", "call EventHandling VehicleSelection.EngineSelect 0",
            "call EventHandling VehicleSelection.BuyEngine 0", "call EventHandling VehicleSelection.EngineInstall 0");
        // The engine costs 2000 (3800 to 1800), and its property bar limit becomes 60.
        Assert.Equal(1800, DataStorage.instance.Cash);
        Assert.Equal(0, Vehicles.instance.CurrentEngine(1));
        Assert.Equal(60f, Play.Get<VehicleSelection>("EventHandling").selectionUI.propertiesUI[0].fillbar_limit);

        play.Do("call EventHandling VehicleSelection.OptionsSelect 3", "call EventHandling VehicleSelection.WheelOpenClose",
            "call EventHandling VehicleSelection.WheelSelect 0", "call EventHandling VehicleSelection.BuyWheel 0", "call EventHandling VehicleSelection.WheelInstall 0",
            "call EventHandling VehicleSelection.AccessoriesApply 0", "call EventHandling VehicleSelection.BuyAccessories 0", "call EventHandling VehicleSelection.AccessoriesInstall 0");
        Assert.True(Play.Active("Wheel1"));
        Assert.Equal(0, Vehicles.instance.CurrentWheel(1));
        Assert.True(Play.Active("Truck1/Rim0Left"));
        Assert.Equal(1, Vehicles.instance.CurrentAccessory(1, 0));
        Assert.True(Play.Active("Truck1/Accessory0"));
        // The wheel and accessory together use up the last 1800.
        Assert.Equal(0, DataStorage.instance.Cash);

        // With no cash left, the next accessory stays locked and NotEnoughCash opens.
        play.Do("call EventHandling VehicleSelection.BuyAccessories 1");
        Assert.Equal(0, Vehicles.instance.AccessoryState(1, 1));
        Assert.True(Play.Active("Canvas/NotEnoughCash"));

        play.Do("call EventHandling VehicleSelection.ControlsHandling Select", "wait 0.1");
        Assert.Contains("Scene 5 loaded", play.Output);
    }

    [Fact]
    public void LockedTruckItemsAreRefusedAndPreviewsRevert()
    {
        Play play = Play.ToMenu().Do("call EventHandling MainMenu.ControlsHandling Play", "wait 0.1",
            "call EventHandling LevelSelection.OpenLevelDetails 0", "call EventHandling LevelSelection.LevelSelect", "wait 0.1",
            "call EventHandling VehicleSelection.IndexChange 1", "call EventHandling VehicleSelection.OptionsSelect 1",
            "call EventHandling VehicleSelection.TextureSelect 5", "call EventHandling VehicleSelection.BuyTexture 5");
        // A texture for a truck that is not owned is refused with BuyTruckFirst, but it is still
        // previewed on the body material.
        Assert.True(Play.Active("Canvas/BuyTruckFirst"));
        Assert.Equal(0, Vehicles.instance.TextureState(1, 5));
        Assert.Equal("Truck1Paint5", Vehicles.instance.vehicleInfos[1].body_material.mainTexture.name);

        // Leaving the option reverts the preview to paint 0, and the current vehicle stays 0.
        play.Do("call EventHandling VehicleSelection.OptionsSelect 0");
        Assert.Equal("Truck1Paint0", Vehicles.instance.vehicleInfos[1].body_material.mainTexture.name);
        Assert.Equal(0, Vehicles.instance.CurrentVehicle);
        play.Do("call EventHandling VehicleSelection.ControlsHandling Back", "wait 0.1");
        Assert.Equal(2, Host.LoadedLevel);
    }

    [Fact]
    public void RewardedVideoPaysOnlyTheScreenThatAskedForIt()
    {
        Play play = Play.ToMenu().Do("call FreeVideo RewardedVideoHandling.showRewardedVideo", "wait 0.1");
        // The free video only sets the rewarded flag; it pays no cash on this screen.
        Assert.True(PluginsInitialization.isRewarded);
        Assert.Equal(0, DataStorage.instance.Cash);

        // The store's video cannot be shown before the ad plugin is ready.
        PluginsInitialization.isPluginInitialized = false;
        // With the ad plugin marked not initialized, the store's video is not shown and nothing is
        // paid.
        play.Do("call EventHandling MainMenu.ControlsHandling Store", "call Store(Clone) StoreManager.showRewardedVideo", "call Store(Clone) StoreManager.StoreDialogue false");
        PluginsInitialization.isPluginInitialized = true;
        play.Do("call EventHandling MainMenu.ControlsHandling Play", "wait 0.1", "call EventHandling LevelSelection.OpenLevelDetails 1",
            "call EventHandling LevelSelection.LevelSelect", "wait 0.1");
        Assert.Equal(1, DataStorage.instance.LevelRange);
        Assert.Equal(0, DataStorage.instance.Cash);
        // Two rewarded videos are counted: the free one and the level unlock. The store's attempt
        // is not among them.
        Assert.Equal(2, ConsoliAds.Instance.rewardedShown);
    }

    [Fact]
    public void BannerAndInterstitialShowUnlessAdsAreRemoved()
    {
        Play play = Play.ToMenu().Do("call EventHandling MainMenu.ControlsHandling Exit");
        // The exit dialogue shows the banner and one interstitial, and the setting dialogue hides
        // the banner.
        Assert.True(ConsoliAds.Instance.bannerShown);
        Assert.Equal(1, ConsoliAds.Instance.interstitialsShown);
        play.Do("call EventHandling MainMenu.ControlsHandling Setting");
        Assert.False(ConsoliAds.Instance.bannerShown);

        play = new Play();
        PluginsInitialization.isRemoveAds = true;
        // A fresh start with ads removed waits the 8 s the splash takes to reach the menu, then
        // shows neither ad.
        play.Do("wait 8", "call EventHandling MainMenu.ControlsHandling Exit");
        Assert.False(ConsoliAds.Instance.bannerShown);
        Assert.Equal(0, ConsoliAds.Instance.interstitialsShown);
    }

    [Fact]
    public void IconsChangeEveryFiveSecondsAndLinksOpen()
    {
        Play play = Play.ToMenu();
        string[] before = Enumerable.Range(0, 3).Select(i => Play.Get<Image>("Icons/" + i).sprite.name).ToArray();
        // Three different icons start, and the first one is animated.
        Assert.Equal(3, before.Distinct().Count());
        Assert.True(Play.Get<Animation>("Icons/0").isPlaying);

        play.Do("wait 20");
        string[] after = Enumerable.Range(0, 3).Select(i => Play.Get<Image>("Icons/" + i).sprite.name).ToArray();
        // Icons change every 5 s, so after 20 s the set differs.
        Assert.NotEqual(before, after);

        play.Do("click Icons/1");
        // The link is built from the sprite name after the "GameIcon" prefix.
        Assert.Contains("Open URL https://example.com/games/" + after[1].Substring("GameIcon".Length), play.Output);

        Play.Get<UnityEngine.UI.Extensions.TextPic>("Credits").onHrefClick.Invoke("Privacy");
        Play.Get<UnityEngine.UI.Extensions.TextPic>("Credits").onHrefClick.Invoke("Unknown");
        // Only the known "Privacy" href opens a link; "Unknown" prints nothing.
        Assert.Single(play.Output.Split('\n'), line => line.StartsWith("Open URL https://example.com/privacy"));
        play.Do("call EventHandling MainMenu.ControlsHandling Setting", "call EventHandling MainMenu.ControlsHandling SettingClose",
            "call Credits TextPic.onHrefClick.Invoke Privacy");
        // The credits link still works after the setting dialogue is reopened, which makes two
        // privacy lines.
        Assert.Equal(2, play.Output.Split('\n').Count(line => line.StartsWith("Open URL https://example.com/privacy")));
    }

    [Fact]
    public void GarageSampleOfTheReadmeReachesTheGarage()
    {
        // The path is relative to the directory the test run starts in, and each line of the file
        // is one host command.
        Play play = new Play(File.ReadAllLines("../../../../example/garage.txt"));
        Assert.Equal(4, Host.LoadedLevel);
        Assert.Equal(0, Host.Errors);
    }

    [Fact]
    public void LevelSampleOfTheReadmeEndsOnLevelComplete()
    {
        Play play = new Play(File.ReadAllLines("../../../../example/level.txt"));
        Assert.True(Play.Active("LevelComplete"));
        // The level script's output is expected to log the cash set to 500.
        Assert.Contains("DataStorage.Cash = 500", play.Output);
        Assert.Equal(0, Host.Errors);
    }
}
