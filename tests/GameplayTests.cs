/*
 * Plays the gameplay scene through the host's text commands and checks what each job leaves
 * behind. Each Fact starts from a Play built by Drive, Couple or Restarted, sends strings such as
 * click, call, set, wait, enter, exit and stay in the order given, then reads objects found by
 * path, the singletons and the host's error count. GameplayRuleTests reuses Drive, Couple, Truck
 * and Ui, so a change to a helper's waits or positions shifts every job built on it. The waits
 * give the timed steps, such as the engine start, blinking lights and delayed coroutines, time to
 * run before the asserts read state.
 */
using System;
using System.Linq;
using NWH.VehiclePhysics;
using SWS;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The gameplay scene's jobs, played through the example's host.
/// </summary>
public class GameplayTests
{
    /// <summary>
    /// Prefix for commands aimed at the object named UIManager; callers append a component and
    /// method name, as in Ui + "ControlsHandling Pause".
    /// </summary>
    internal const string Ui = "call UIManager UIManager.";

    /// <summary>
    /// Into the level, the job taken and the engine started; the truck is free to drive.
    /// </summary>
    internal static Play Drive(int level = 0, string job = "0")
    {
        // The 1.1 s wait after EngnieStart is what frees the truck; the level start checks expect
        // the handbrake to be released only after this wait.
        return Play.ToGameplay(level).Do("click " + job, Ui + "EngnieStart", "wait 1.1");
    }

    /// <summary>
    /// Driven to the trailer, which couples within 3 m and shows the workshop.
    /// </summary>
    internal static Play Couple(int level = 0, string job = "0")
    {
        // Level n's trailer stands at x = 100·n, z = 40, as the level 1 start asserts. So level 2
        // puts the truck at 200,0,38, 2 m away and inside the 3 m coupling range.
        return Drive(level, job).Do("set Truck0 Transform.position " + 100 * level + ",0,38", "wait 0.1");
    }

    /// <summary>
    /// The level reloaded by Restart after a setting that gameplay reads when it starts.
    /// </summary>
    static Play Restarted(int level, Action setup)
    {
        // The scene is loaded first so that the singletons exist for setup to write to.
        Play play = Play.ToGameplay(level);
        setup();
        // The setting only takes effect on reload, because gameplay reads it when the level
        // starts; Restart is what makes setup count.
        return play.Do(Ui + "ControlsHandling Restart", "wait 0.1");
    }

    /// <summary>
    /// Looked up again on every read, because a Restart replaces the scene and a stored reference
    /// would point at the old truck.
    /// </summary>
    internal static VehicleController Truck { get { return Play.Get<VehicleController>("Truck0"); } }

    static string Sprite(string path)
    {
        // Compares sprite names rather than objects, so these checks follow which art a button
        // shows.
        return Play.Get<Image>(path).sprite.name;
    }

    static string Clip()
    {
        return SoundManager.instance.sound_source.clip.name;
    }

    [Fact]
    public void LevelStartPlacesTruckTakesJobAndRunsTimer()
    {
        // Selects engine 1 for vehicle 0 before the reload; the maxPower check reads the physics
        // value from index 2 of that vehicle's engine list.
        Play play = Restarted(1, () => Vehicles.instance.CurrentEngine(0, 1));
        Assert.Equal(new Vector3(100f, 0f, 0f), Truck.transform.position);
        Assert.Equal(new Vector3(100f, 0f, 40f), GamePlayInfo.instance.trailer.transform.position);
        Assert.Equal(Vehicles.instance.vehicleInfos[0].engine[2].property[0].physics_value, Truck.engine.maxPower);
        Assert.True(Play.Active("DeliveryTaskOption"));
        // The options are sorted by name first, so the check does not depend on the order of the
        // children under DeliveryTaskOption.
        Assert.Equal(new[] { "1", "2", "3" }, Enumerable.Range(0, 3).Select(i => Play.Find("DeliveryTaskOption").transform.GetChild(i).name).OrderBy(n => n));
        Assert.Equal("Bricks", Sprite("2"));

        play.Do("click 2");
        // Taking the job detaches the cargo from its parent and shows the trailer's rod with it.
        Assert.Null(Play.Find("Bricks").transform.parent);
        Assert.True(Play.Active("Bricks") && Play.Active("Trailer/Rod"));
        Assert.Equal("Bricks", Play.Get<Text>("JobTitle").text);
        Assert.False(Play.Active("DeliveryTaskOption"));
        Assert.True(Play.Active("EngineStart"));

        play.Do(Ui + "EngnieStart", "wait 1.1");
        Assert.True(Play.Active("Level1") && !Play.Find("Level0").activeSelf);
        Assert.True(Play.Active("GamePlayUI") && Play.Active("Map") && Play.Active("MapTarget"));
        Assert.Equal("TrailerTarget", Sprite("MapTarget"));
        Assert.False(Truck.input.Handbrake);
        play.Do("wait 2");
        // The timer text is read about 3.1 s after the engine started (1.1 s plus 2 s) and shows
        // minutes and seconds.
        Assert.Equal("01:26", Play.Get<Text>("Timer").text);
        Assert.Equal(0, Host.Errors);
    }

    [Fact]
    public void DrivingControlsLightsWeatherAndPause()
    {
        Play play = Drive();
        Light head = Play.Get<Light>("Truck0/HeadLight");
        // Each HeadLights call steps through the modes: low at intensity 10, then high at 30. The
        // third call, below, turns the light off.
        foreach ((float intensity, string sprite) in new[] { (10f, "HeadLightLow"), (30f, "HeadLightHigh") })
        {
            play.Do("call LightsHandling LightsHandling.HeadLights");
            Assert.True(head.gameObject.activeSelf);
            Assert.Equal(intensity, head.intensity);
            Assert.Equal(sprite, Sprite("HeadLightButton"));
        }
        play.Do("call LightsHandling LightsHandling.HeadLights");
        Assert.False(head.gameObject.activeSelf);
        Assert.Equal("HeadLightOff", Sprite("HeadLightButton"));

        // 0.55 s lets the blink cycle reach an on phase; reading at once could catch the indicator
        // dark.
        play.Do("call LightsHandling LightsHandling.LeftIndicator", "wait 0.55");
        Assert.True(Play.Find("Truck0/LeftIndicator").activeSelf);
        Assert.Equal("LeftIndicatorOn", Sprite("LeftIndicatorButton"));
        play.Do("call LightsHandling LightsHandling.Alert", "wait 0.55");
        Assert.True(Play.Find("Truck0/LeftIndicator").activeSelf && Play.Find("Truck0/RightIndicator").activeSelf);
        Assert.Equal("IndicatorOn", Sprite("IndicatorButton"));
        // A second Alert turns both indicators off and stops their sound.
        play.Do("call LightsHandling LightsHandling.Alert");
        Assert.False(Play.Find("Truck0/LeftIndicator").activeSelf || Play.Find("Truck0/RightIndicator").activeSelf);
        Assert.False(SoundManager.instance.indicator_source.isPlaying);

        // The reverse light needs both reverse input and a negative forward velocity; the next
        // step flips both signs to turn it off.
        play.Do("set Truck0 VehicleController.input.Vertical -1", "set Truck0 VehicleController.ForwardVelocity -2", "wait 0.1");
        Assert.True(Play.Find("Truck0/ReverseLight").activeSelf);
        play.Do("set Truck0 VehicleController.input.Vertical 1", "set Truck0 VehicleController.ForwardVelocity 2", "wait 0.1");
        Assert.False(Play.Find("Truck0/ReverseLight").activeSelf);

        WeatherMode[] modes = GamePlayInfo.instance.mode_handling.weather_modes;
        // Weather 1 is applied without a dialogue; after 1.1 s the skybox is that mode's first
        // material and the music clip changes.
        play.Do("call ModeHandling ModeHandling.OpenVideoDialogue 1", "wait 1.1");
        Assert.Same(modes[1].materials[0], RenderSettings.skybox);
        Assert.Equal("Day", SoundManager.instance.music_source.clip.name);
        play.Do("call ModeHandling ModeHandling.OpenVideoDialogue 2");
        // Weather 2 is locked, so the dialogue opens and the truck is held with the handbrake
        // until ModeVideo pays.
        Assert.True(Play.Active("ModeVideoDialogue") && Truck.input.Handbrake);
        play.Do(Ui + "ControlsHandling ModeVideo", "wait 0.1");
        Assert.False(Play.Active("ModeVideoDialogue") || Play.Active("Lock2") || Truck.input.Handbrake);
        play.Do("wait 1");
        Assert.Same(modes[2].materials[0], RenderSettings.skybox);
        // The new weather is checked only after the extra 1 s wait, which also sets the
        // directional light to 0.2.
        Assert.Equal(0.2f, GamePlayInfo.instance.mode_handling.directional_light.intensity);

        play.Do(Ui + "ControlsHandling Pause");
        Assert.True(Play.Active("Pause") && Truck.input.Handbrake && Play.Active("UnlockLevels"));
        Assert.False(GamePlayInfo.instance.time_system.TimeResume);
        play.Do(Ui + "ControlsHandling Resume");
        Assert.False(Play.Active("Pause") || Truck.input.Handbrake);
        Assert.True(GamePlayInfo.instance.time_system.TimeResume);

        play.Do(Ui + "ControlsHandling Restart", "wait 0.1");
        // Restart reloads the same scene index, and the job choice is offered again.
        Assert.True(Host.LoadedLevel == 6 && Play.Active("DeliveryTaskOption"));
        play.Do(Ui + "ControlsHandling Home", "wait 0.2");
        Assert.Equal(2, Host.LoadedLevel);
        Assert.Equal(0, Host.Errors);
    }

    [Fact]
    public void TrailerPromptCountsDownAndCouples()
    {
        Play play = Drive().Do("wait 0.1");
        // The prompt starts at 40 m, the distance from 0,0,0 to the trailer at z 40.
        Assert.Equal("40m", Play.Get<Text>("AttachTrailer").text);
        play.Do("set Truck0 Transform.position 0,0,20", "wait 0.1");
        Assert.Equal("20m", Play.Get<Text>("AttachTrailer").text);
        // The fill is the share of the distance covered: at 20 of 40 m it is 0.5.
        Assert.Equal(0.5f, Play.Get<Image>("AttachTrailer/Fill1").fillAmount);
        Assert.False(GamePlayInfo.instance.is_trailer_attach);

        // At z 38 the truck is 2 m from the trailer, within the 3 m range, so it couples.
        play.Do("set Truck0 Transform.position 0,0,38", "wait 0.1");
        Assert.True(GamePlayInfo.instance.is_trailer_attach);
        Assert.False(Play.Active("AttachTrailer") || Play.Active("Trailer/Arrow"));
        // Coupling removes the trailer's minimap item and points trailer_lights at the trailer's
        // own TrailerLights.
        Assert.Null(Play.Get<bl_MiniMapItem>("Trailer"));
        Assert.Same(Play.Get<TrailerLights>("Trailer"), GamePlayInfo.instance.trailer_lights);
        Assert.Equal("TrailerAttach", Clip());
        Assert.Equal(new Vector3(0f, 6f, 20f), Play.Find("MainCamera").transform.position);
        Assert.True(Play.Active("Level0/Workshop"));
        Assert.Equal("WorkShopParkingTarget", Sprite("MapTarget"));
        Assert.Equal(0, Host.Errors);
    }

    [Fact]
    public void ParkingsInOrderCompleteTheLevel()
    {
        // A stay by the trailer's Parking collider in the workshop zone parks it. The workshop is
        // then destroyed, and a 3 s workshop camera view holds the truck.
        Play play = Couple().Do("stay Level0/Workshop/Zone Parking");
        Assert.True(Truck.input.Handbrake && Play.Active("WorkshopCamera"));
        Assert.False(Play.Active("GamePlayUI") || Play.Active("MainCamera"));
        Assert.Null(Play.Find("Level0/Workshop"));
        play.Do("wait 3.1");
        Assert.True(Play.Active("GamePlayUI") && Play.Active("MainCamera") && Play.Active("Level0/Dock"));
        Assert.False(Truck.input.Handbrake);

        // Another 2.1 s passes before the dock becomes the distance target and the map shows the
        // end target.
        play.Do("wait 2.1");
        Assert.Same(Play.Find("Level0/Dock"), GamePlayInfo.instance.target_distance.target);
        Assert.Equal("EndMissionParkingTarget", Sprite("MapTarget"));
        MeshRenderer dock = Play.Get<MeshRenderer>("Level0/Dock");
        // The dock's material follows the truck entering and leaving it.
        play.Do("enter Level0/Dock Truck0");
        Assert.Equal("ParkingTaken", dock.material.name);
        play.Do("exit Level0/Dock Truck0");
        Assert.Equal("ParkingFree", dock.material.name);
        // Two physics steps in one frame: the zone fires once.
        Host.Send(Play.Find("Level0/Dock/Zone"), "OnTriggerStay", Play.Get<Collider>("Trailer/Parking"));
        play.Do("stay Level0/Dock/Zone Parking");
        Assert.True(Play.Active("LevelComplete") && Play.Active("GameOverView"));
        // Completing the level pays 500 into an empty cash store, earns the stars and opens level
        // 1. The best time of about 3 s is the same "00:03" that is shown.
        Assert.Equal("500", Play.Get<Text>("Reward").text);
        Assert.Equal(500, DataStorage.instance.Cash);
        Assert.True(DataStorage.instance.Stars(0));
        Assert.InRange(DataStorage.instance.BestTime(0), 3f, 4f);
        Assert.Equal("00:03", Play.Get<Text>("Time").text);
        Assert.Equal(1, DataStorage.instance.LevelRange);
        play.Do(Ui + "ControlsHandling Next", "wait 0.1");
        // Next loads scene 4 with current_level moved on to 1.
        Assert.Equal(4, Host.LoadedLevel);
        Assert.Equal(1, LevelSelection.current_level);
        Assert.Equal(0, Host.Errors);

        // Job "4" on level 2 goes through the AutoPark trigger at the dock. That trigger asks
        // first and holds the truck, instead of waiting for a manual park.
        play = Couple(2, "4").Do("stay Level2/Workshop/Zone Parking", "wait 3.2", "enter Level2/Dock/AutoPark Truck0");
        Assert.True(Play.Active("ParkingDialogue") && Truck.input.Handbrake);
        play.Do(Ui + "AutoParking true");
        // Accepting the auto park on this level ends on GameComplete instead of LevelComplete.
        Assert.True(Play.Active("GameComplete"));
        Assert.False(Play.Active("LevelComplete") || Play.Active("ParkingDialogue"));
        Assert.Null(Play.Find("Level2/Dock"));
        Assert.Equal(1200, DataStorage.instance.Cash);
        Assert.Equal(2, DataStorage.instance.LevelRange);
        Assert.Equal(0, Host.Errors);
    }

    [Fact]
    public void FuelBurnsAndRefillsByCashOrVideo()
    {
        // Speed 10 for 2 s leaves about 0.83 of the tank, so about 0.085 burns per second. A full
        // tank then lasts about 12 s, which is why 12.1 s is waited further down.
        Play play = Drive().Do("set Truck0 VehicleController.Speed 10", "wait 2", "set Truck0 VehicleController.Speed 0");
        FuelHandling fuel = GamePlayInfo.instance.fuel_handling;
        Assert.InRange(fuel.CurrentFuelStatus(), 0.82f, 0.84f);
        // The fuel needle is expected at about 20 degrees for this fuel level.
        Assert.InRange(GamePlayInfo.instance.ui_manager.needle.eulerAngles.z, 19f, 21f);

        play.Do("enter FuelStation0 Truck0");
        Assert.True(Play.Active("FuelStation0/Refill"));
        // The refill trigger only shows after entering the station. Entering it opens the fuel
        // dialogue, holds the truck and hides the trigger.
        play.Do("enter FuelStation0/Refill Truck0");
        int price = fuel.CashFuelPrice();
        Assert.True(Play.Active("OutofFuel") && Truck.input.Handbrake && !Play.Active("FuelStation0/Refill"));
        Assert.Equal(price.ToString(), Play.Get<Text>("FuelPrice").text);
        // Cash is 0, so paying in cash opens NotEnoughCash and takes nothing.
        play.Do(Ui + "RefillFuel FuelCash");
        Assert.True(Play.Active("NotEnoughCash"));
        Assert.Equal(0, DataStorage.instance.Cash);
        play.Do(Ui + "ControlsHandling FreeCashVideo", "wait 0.1");
        // The free cash video pays 1000, and the pending refill is then paid from it, leaving 1000
        // - price and a full tank.
        Assert.Equal(1000 - price, DataStorage.instance.Cash);
        Assert.Equal(1f, fuel.CurrentFuelStatus());
        Assert.False(Play.Active("NotEnoughCash") || Play.Active("OutofFuel") || Truck.input.Handbrake);

        play.Do("set Truck0 VehicleController.Speed 10", "wait 12.1");
        Assert.True(GamePlayInfo.instance.out_of_fuel && Play.Active("OutofFuel") && Truck.input.Handbrake);
        // With the tank empty, the price is 600.
        Assert.Equal("600", Play.Get<Text>("FuelPrice").text);
        play.Do(Ui + "RefillFuel FuelVideo", "wait 0.1");
        Assert.False(GamePlayInfo.instance.out_of_fuel || Play.Active("OutofFuel"));
        // A video refill costs no cash, so the balance stays 1000 - price.
        Assert.Equal(1000 - price, DataStorage.instance.Cash);

        // Running dry again and closing the dialogue fails the level.
        play.Do("wait 12.1", Ui + "RefillFuel FuelCross");
        Assert.True(Play.Active("LevelFail"));
        Assert.False(Play.Active("OutofFuel"));
        Assert.Equal(0, Host.Errors);
    }

    [Fact]
    public void TimeOutOffersExtraTimeThenFails()
    {
        // The level 0 clock runs out within this 59.5 s. It offers a rewarded video and holds the
        // truck.
        Play play = Drive().Do("wait 59.5");
        Assert.True(Play.Active("RewardedVideo") && Truck.input.Handbrake);
        play.Do(Ui + "ControlsHandling TimeVideo", "wait 0.1");
        Assert.False(Play.Active("RewardedVideo") || Truck.input.Handbrake);
        // The video adds time, and the timer shows 01:59 after 0.1 s.
        Assert.Equal("01:59", Play.Get<Text>("Timer").text);
        play.Do("wait 120");
        Assert.True(Play.Active("RewardedVideo"));
        play.Do(Ui + "ControlsHandling TimeVideoCancel");
        Assert.True(Play.Active("LevelFail") && !Play.Active("RewardedVideo"));
        Assert.Equal(0, Host.Errors);

        DataStorage.instance.RemoveTimer = 1;
        play.Do(Ui + "ControlsHandling Restart", "wait 0.1");
        // With RemoveTimer set to 1, the restarted level hides the clock and disables the time
        // system.
        Assert.False(Play.Find("Clock").activeSelf || GamePlayInfo.instance.time_system.enabled);
        Assert.Equal(0, Host.Errors);
    }

    [Fact]
    public void TrafficFollowsDensityPausesOnContactAndStopsWithPause()
    {
        Play play = Drive().Do("enter TrafficZone0 Truck0", "wait 0.1");
        GameObject[] cars = Enumerable.Range(0, 4).Select(i => Play.Find("TrafficZone0/Traffic/Car" + i)).ToArray();
        // At the default traffic ratio, 2 of the zone's 4 cars come on when the truck enters.
        Assert.Equal(2, cars.Count(c => c.activeSelf));
        GameObject car = cars.First(c => c.activeSelf);
        navMove move = car.GetComponent<navMove>();
        Assert.True(move.moving);

        play.Do(Ui + "ControlsHandling Pause");
        // Pause sets every car's agent speed to 0, including the inactive ones.
        Assert.All(cars, c => Assert.Equal(0f, c.GetComponent<NavMeshAgent>().speed));
        // The slider values are set while paused and are read on Resume. Ratio 10 turns all 4 cars
        // on, at speed 5 and volume 0.2.
        play.Do("set TrafficSlider Slider.value 10", "set SoundSlider Slider.value 0.2", Ui + "ControlsHandling Resume", "wait 0.6");
        Assert.Equal(10, DataStorage.instance.TrafficRatio);
        Assert.All(cars, c => Assert.True(c.activeSelf));
        Assert.Equal(5f, car.GetComponent<NavMeshAgent>().speed);
        Assert.All(cars, c => Assert.Equal(0.2f, c.GetComponent<AudioSource>().volume));
        Assert.True(move.moving);

        play.Do("enter TrafficZone0/Traffic/" + car.name + " Truck0");
        // Touching a car pauses its mover, plays the horn and halves its volume from 0.2 to 0.1.
        // Leaving it restores both after the 0.6 s wait.
        Assert.False(move.moving);
        Assert.Equal("TrafficHorn", Clip());
        Assert.Equal(0.1f, car.GetComponent<AudioSource>().volume);
        play.Do("exit TrafficZone0/Traffic/" + car.name + " Truck0", "wait 0.6");
        Assert.True(move.moving);
        Assert.Equal(0.2f, car.GetComponent<AudioSource>().volume);
        play.Do("exit TrafficZone0 Truck0");
        // Leaving the zone turns its Traffic group off.
        Assert.False(Play.Active("TrafficZone0/Traffic"));
        Assert.Equal(0, Host.Errors);
    }

    [Fact]
    public void SceneHelpersDemoCullingJunctionsHighlightAndCrash()
    {
        Play play = Play.ToGameplay();
        // The label is drawn until the first key press.
        Assert.Contains("Label Welcome to this customized input example", Host.Drawn);
        play.Do("key UpArrow", "wait 0.1");
        Assert.DoesNotContain("Label Welcome to this customized input example", Host.Drawn);
        Assert.True(Play.Get<splineMove>("SplineDemo").tween.IsPlaying());

        // Layer 19 is culled at 150 on the main camera, and each parked DummyTruck is expected on
        // that layer.
        Assert.Equal(150f, Play.Get<Camera>("MainCamera").layerCullDistances[19]);
        GameObject[] parked = Host.Objects.Where(o => o.name.StartsWith("DummyTruck")).ToArray();
        Assert.NotEmpty(parked);
        foreach (GameObject truck in parked)
        {
            Assert.Equal(19, truck.layer);
            // Each parked truck sits exactly on one of the junction setup's front part slots.
            Assert.Contains(Play.Find("Junctions").GetComponent<VehicleJunctionSetup>().front_part_position, slot => slot.transform.position.Equals(truck.transform.position));
            Texture paint = truck.transform.Find("Body").GetComponent<MeshRenderer>().material.mainTexture;
            // The digit after "DummyTruck" picks the vehicle info. For "DummyTruck1…", '1' - '0' =
            // 1, and the body texture must be one of that vehicle's customizations.
            Assert.Contains(Vehicles.instance.vehicleInfos[truck.name["DummyTruck".Length] - '0'].customizations, c => c.texture == paint);
        }

        // The highlight starts at alpha 0.4, and HighlightOn raises it to 1.
        Assert.Equal(0.4f, Play.Get<Image>("Highlight").color.a);
        Play.Get<HighLightUI>("Highlight").HighlightOn();
        Assert.Equal(1f, Play.Get<Image>("Highlight").color.a);
        // A collision with a traffic car plays the Collision clip.
        play.Do("collide Truck0 TrafficZone0/Traffic/Car0");
        Assert.Equal("Collision", Clip());
        Assert.Equal(0, Host.Errors);
    }
}

/// <summary>
/// Rules the gameplay jobs rest on, and their refusals.
/// </summary>
public class GameplayRuleTests
{
    /// <summary>
    /// Each refusal leaves the workshop and the gameplay UI in place. Only a stopped trailer near
    /// the right heading parks.
    /// </summary>
    [Fact]
    public void ParkingRefusedTooFastOrAtAWrongAngleAndTakenAcrossNorth()
    {
        // At speed 3 the park is refused.
        Play play = GameplayTests.Couple().Do("set Truck0 VehicleController.Speed 3", "stay Level0/Workshop/Zone Parking");
        Assert.True(Play.Active("Level0/Workshop") && Play.Active("GamePlayUI"));
        // A 45 degree yaw is refused.
        play.Do("set Truck0 VehicleController.Speed 0", "set Trailer Transform.eulerAngles 0,45,0", "stay Level0/Workshop/Zone Parking");
        Assert.True(Play.Active("Level0/Workshop") && Play.Active("GamePlayUI"));
        // 358 degrees is 2 degrees from 0 across north, so it is accepted and the workshop is
        // removed.
        play.Do("set Trailer Transform.eulerAngles 0,358,0", "stay Level0/Workshop/Zone Parking");
        Assert.Null(Play.Find("Level0/Workshop"));
        Assert.Equal(0, Host.Errors);
    }

    [Fact]
    public void ClosingTheFuelDialogueWithFuelLeftDoesNotFail()
    {
        // The fuel dialogue is closed with the tank still full, so neither the out-of-fuel view
        // nor a failure follows.
        Play play = GameplayTests.Drive().Do("enter FuelStation0/Refill Truck0", GameplayTests.Ui + "RefillFuel FuelCross");
        Assert.False(Play.Active("OutofFuel") || Play.Active("LevelFail"));
        Assert.Equal(0, Host.Errors);
    }

    [Fact]
    public void OneIndicatorTurnsTheOtherOff()
    {
        // Turning on the right indicator turns the left one off at once, including its button
        // sprite.
        Play play = GameplayTests.Drive().Do("call LightsHandling LightsHandling.LeftIndicator", "wait 0.55", "call LightsHandling LightsHandling.RightIndicator");
        Assert.False(Play.Find("Truck0/LeftIndicator").activeSelf);
        Assert.Equal("LeftIndicatorOff", Play.Get<Image>("LeftIndicatorButton").sprite.name);
        // After one blink interval the right indicator shows and the left stays off.
        play.Do("wait 0.55");
        Assert.True(Play.Find("Truck0/RightIndicator").activeSelf);
        Assert.False(Play.Find("Truck0/LeftIndicator").activeSelf);
        Assert.Equal(0, Host.Errors);
    }

    [Fact]
    public void DecliningTheWeatherVideoKeepsTheLock()
    {
        Play play = GameplayTests.Drive().Do("wait 0.1");
        Material sky = RenderSettings.skybox;
        // ModeCross closes the dialogue for locked weather 4. The lock stays, the handbrake is
        // released and neither the sky nor the rain changes.
        play.Do("call ModeHandling ModeHandling.OpenVideoDialogue 4", GameplayTests.Ui + "ControlsHandling ModeCross", "wait 1.1");
        Assert.True(Play.Find("Lock4").activeSelf);
        Assert.False(Play.Active("ModeVideoDialogue") || GameplayTests.Truck.input.Handbrake);
        Assert.Same(sky, RenderSettings.skybox);
        Assert.False(Play.Find("Rain").activeSelf);
        Assert.Equal(0, Host.Errors);
    }

    [Fact]
    public void TrafficDoesNotReappearBesideTheTruck()
    {
        Play play = GameplayTests.Drive();
        // Ratio 10 is set before entering, so all 4 cars start active.
        DataStorage.instance.TrafficRatio = 10;
        GameObject[] cars = Enumerable.Range(0, 4).Select(i => Play.Find("TrafficZone0/Traffic/Car" + i)).ToArray();
        play.Do("enter TrafficZone0 Truck0", "wait 0.1");
        Assert.All(cars, car => Assert.True(car.activeSelf));
        // After the exit and re-entry at 10,0,200, cars 0 to 2 stay hidden. Car 3 is expected at
        // 30,0,200, 20 m from the truck.
        play.Do("set Truck0 Transform.position 10,0,200", "exit TrafficZone0 Truck0", "enter TrafficZone0 Truck0");
        Assert.All(cars.Take(3), car => Assert.False(car.activeSelf));
        Assert.Equal(new Vector3(30f, 0f, 200f), cars[3].transform.position);
        Assert.Equal(0, Host.Errors);
    }
}
