/*
 * Assembles the gameplay scene in code around a GamePlayInfo object, whose fields receive each
 * manager, camera and input behaviour built here. The UIManager's object doubles as the canvas,
 * and one panel per gameplay dialogue hangs under it. Many arrays are built from enum values or
 * names, so their positions line up with those enums, and the per-level arrays all have three
 * entries. GameplayLevel, Parking and Dummy build the repeated parts: the three inactive levels
 * with their parking targets, and the prefabs used by the junctions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NWH.VehiclePhysics;
using SWS;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

static partial class Scenes
{
    /// <summary>
    /// Gameplay: three levels, each a trailer to couple, a workshop and a dock. Behaviours are made
    /// in the order their Starts read each other: VehicleSetting first, as it fetches the truck, and
    /// JobHandling before the junctions, which reseed Random from the clock.
    /// </summary>
    static void GameplayScene()
    {
        // GamePlayInfo is created first; every manager below is stored into one of its fields.
        GamePlayInfo info = Build.Add<GamePlayInfo>("GamePlayInfo");
        // The chained assignment keeps the same component both in GamePlayInfo and in a local
        // variable for wiring.
        VehicleSetting vehicle = info.vehicle_setting = Build.Add<VehicleSetting>("VehicleSetting");
        vehicle.map = Build.Add<bl_MiniMap>("MiniMap");
        // One start point per level, 100 apart along x: TruckStart1 is at (100, 0, 0), and its
        // trailer start sits at the same x with z 40.
        vehicle.truck_positions = Enumerable.Range(0, 3).Select(i => Build.Obj("TruckStart" + i, null, new Vector3(100f * i, 0f, 0f))).ToArray();
        vehicle.back_part_positions = Enumerable.Range(0, 3).Select(i => Build.Obj("TrailerStart" + i, null, new Vector3(100f * i, 0f, 40f))).ToArray();

        GameObject trailer = info.trailer = Build.Obj("Trailer", null, true, typeof(bl_MiniMapItem));
        // The trailer gets one lamp and glass pair for every LightType except HeadLight, each
        // built by Scenes.Lights.
        trailer.AddComponent<TrailerLights>().trailer_lights = Enum.GetValues<LightType>().Where(type => type != LightType.HeadLight).Select(type => Lights(trailer, type)).ToArray();
        Build.Obj("Arrow", trailer);
        Build.Obj("Parking", trailer, true, typeof(Collider));
        // The coupling rod starts inactive.
        vehicle.back_part_rod = Build.Obj("Rod", trailer, false);
        // One inactive child per DeliveryItems name in enum order, so an item's integer value
        // indexes its cargo object.
        vehicle.back_part_luggage = Enum.GetNames<DeliveryItems>().Select(name => Build.Obj(name, trailer, false)).ToArray();
        // A renderer is added to the Container child. Its material and back_part_material are set
        // to the same Material through the chained assignment.
        vehicle.back_part_material = vehicle.back_part_luggage[(int)DeliveryItems.Container].AddComponent<MeshRenderer>().material = Build.Material("Container");
        // Five textures, Container0 through Container4.
        vehicle.back_part_textures = Enumerable.Range(0, 5).Select(i => Build.Texture("Container" + i)).ToArray();

        // All four input and steering behaviours share a single object.
        GameObject controls = Build.Obj("Controls");
        info.mobile_Input = controls.AddComponent<MobileInputManager>();
        info.desktop_Input = controls.AddComponent<DesktopInputManager>();
        info.steering_wheel = controls.AddComponent<SteeringWheel>();
        info.steering_wheel_rotation = controls.AddComponent<SteeringWheelRotation>();

        CameraControl cameras = info.camera_control = Build.Add<CameraControl>("CameraControl");
        cameras.main_camera = Build.Obj("MainCamera", null, true, typeof(Camera), typeof(PerLayerCulling));
        cameras.main_camera.GetComponent<PerLayerCulling>().distances[19] = 150f;
        // The workshop camera starts inactive.
        cameras.workshop_camera = Build.Obj("WorkshopCamera", null, false, typeof(Camera));
        cameras.truck_offset = new Vector3(0f, 4f, -10f);
        cameras.trailer_offset = new Vector3(0f, 6f, -18f);
        info.game_over_view = Build.Add<CamAnimator>("GameOverView", null, false);

        GameManager manager = info.game_manager = Build.Add<GameManager>("GameManager");
        // One reward per level index; the three levels built below line up with these entries.
        manager.level_reward = new[] { 500, 800, 1200 };

        UIManager ui = info.ui_manager = Build.Add<UIManager>("UIManager");
        GameObject canvas = ui.gameObject;
        ui.gameplay_canvas = canvas.AddComponent<Canvas>();
        // One inactive panel per DialogueType valued after Exit, named after its type. The earlier
        // values (MainMenu, Setting, Exit) belong to the main menu scene. ToDictionary needs these
        // types to be distinct.
        ui.dialogues = Enum.GetValues<DialogueType>().Where(type => type > DialogueType.Exit).Select(type => Build.Dialogue(type, Build.Obj(type.ToString(), canvas, false))).ToArray();
        Dictionary<DialogueType, GameObject> panels = ui.dialogues.ToDictionary(d => d.dialogue_name, d => d.dialogue);
        GameObject hud = panels[DialogueType.GamePlayUI];

        GameObject map_target = Build.Obj("MapTarget", canvas, false, typeof(Image));
        ui.target_image = map_target.GetComponent<Image>();
        // The sprite list starts with TrailerTarget, followed by one "NAMETarget" sprite per
        // ParkingType name in enum order.
        ui.map_target_sprite = new[] { "Trailer" }.Concat(Enum.GetNames<ParkingType>()).Select(name => Build.Sprite(name + "Target")).ToArray();
        GameObject attach = Build.Obj("AttachTrailer", canvas, true, typeof(RectTransform), typeof(Text));
        Build.Add<Image>("Fill0", attach);
        Build.Add<Image>("Fill1", attach);
        ui.attach_trailer = (RectTransform)attach.transform;
        // The map target prompt gets an active time of 3; the trailer prompt keeps its default.
        ui.prompts = new[] { new Prompt { prompt_type = PromptType.MapTarget, ui_element = map_target, active_time = 3f }, new Prompt { prompt_type = PromptType.Trailer, ui_element = attach } };
        ui.map = Build.Obj("Map", canvas, false, typeof(RectTransform));
        ui.map_panel = (RectTransform)ui.map.transform;
        ui.vehicle_info_panel = (RectTransform)Build.Obj("VehicleInfo", hud, true, typeof(RectTransform)).transform;

        // One on/off button per ButtonName, each an Image on the HUD with sprites named NAMEOn and
        // NAMEOff.
        ui.onOffButtons = Enum.GetValues<ButtonName>().Select(name => new OnOffButton { btn_name = name, img = Build.Add<Image>(name + "Button", hud), pressed_sprite = Build.Sprite(name + "On"), unpressed_sprite = Build.Sprite(name + "Off") }).ToArray();
        ui.headlight_btn = new MultipleStateButton { image = Build.Add<Image>("HeadLightButton", hud), off_state_sprite = Build.Sprite("HeadLightOff"), middle_state_sprite = Build.Sprite("HeadLightLow"), on_state_sprite = Build.Sprite("HeadLightHigh") };
        ui.needle = Build.Obj("Needle", ui.vehicle_info_panel.gameObject).transform;
        ui.job_title = Build.Text("JobTitle", ui.vehicle_info_panel.gameObject);
        ui.destination_distance = Build.Text("Destination", ui.map);
        // The titles are the DeliveryItems names, in the same order as the trailer's cargo
        // children.
        ui.title_option = Enum.GetNames<DeliveryItems>();
        ui.fuel_bar = Build.Add<Image>("FuelBar", panels[DialogueType.OutofFuel]);
        ui.fuel_cash_price = Build.Text("FuelPrice", panels[DialogueType.OutofFuel]);
        ui.level_complete_time = Build.Text("Reward", panels[DialogueType.LevelComplete]);

        GameObject mode_panel = Build.Obj("ModePanel", hud, true, typeof(Animator));
        ui.weather_image = Build.Add<Image>("Weather", mode_panel);
        ui.weather_sprite = Build.Sprites("Weather", 5);
        // Five entries, one for each weather sprite. Only positions 2 and 4 hold a lock object;
        // the rest are null.
        ui.weather_lock = Enumerable.Range(0, 5).Select(i => i == 2 || i == 4 ? Build.Obj("Lock" + i, mode_panel) : null).ToArray();

        ui.music_slider = Build.Add<Slider>("MusicSlider", panels[DialogueType.Pause]);
        ui.sound_slider = Build.Add<Slider>("SoundSlider", panels[DialogueType.Pause]);
        ui.traffic_slider = Build.Add<Slider>("TrafficSlider", panels[DialogueType.Pause]);
        ui.music_slider.onValueChanged.AddListener(value => ui.MusicVolume());
        ui.sound_slider.onValueChanged.AddListener(value => ui.SoundVolume());

        GameObject clock = Build.Obj("Clock", hud);
        // The clock is the only time display.
        ui.time_ui = new[] { clock };
        TimeSystem time = info.time_system = Build.Add<TimeSystem>("TimeSystem");
        time.timer = Build.Text("Timer", clock);
        time.level_complete_time = Build.Text("Time", panels[DialogueType.LevelComplete]);
        // One required time per level, in level order.
        time.required_time = new[] { 60f, 90f, 120f };

        info.lights_handling = Build.Add<LightsHandling>("LightsHandling");
        FuelHandling fuel = info.fuel_handling = Build.Add<FuelHandling>("FuelHandling");
        // Fuel settings: capacity 60, burn rate 5 and price 10. The needle angle runs from 120 at
        // empty to 0 at full.
        fuel.tank_capacity = 60f;
        fuel.burn_rate = 5f;
        fuel.fuel_price = 10;
        fuel.empty_angle = 120f;
        fuel.full_angle = 0f;

        ModeHandling modes = info.mode_handling = Build.Add<ModeHandling>("ModeHandling");
        modes.mode_panel_anim = mode_panel.GetComponent<Animator>();
        modes.directional_light = Build.Add<Light>("DirectionalLight");
        // The array is indexed by each WeatherType's integer value, so it needs an entry for every
        // value of that enum.
        float[] intensities = { 1f, 1.2f, 0.2f, 0.9f, 0.5f };
        modes.weather_modes = Enum.GetValues<WeatherType>().Select(type => new WeatherMode
        {
            weather_type = type,
            materials = Enumerable.Range(0, 2).Select(i => Build.Material(type + "Sky" + i)).ToArray(),
            light_intensity = intensities[(int)type],
            apply_skybox = true,
            weather_particles = type == WeatherType.Rainy ? Build.Obj("Rain", null, false) : null
        }).ToArray();

        info.workshop_handling = Build.Add<ServiceStationHandling>("ServiceStation");
        info.workshop_handling.service_time = 3f;
        info.traffic_count = Build.Add<TrafficCountHandling>("TrafficCount");
        // Two traffic zones under the canvas, each a collider. Zone z's traffic root sits at x
        // 100·z and holds four cars, tagged "Traffic" and spaced 10 apart.
        for (int zone = 0; zone < 2; zone++)
        {
            TrafficPathsHandling paths = Build.Obj("TrafficZone" + zone, canvas, true, typeof(Collider), typeof(TrafficPathsHandling)).GetComponent<TrafficPathsHandling>();
            paths.traffic = Build.Obj("Traffic", paths.gameObject, new Vector3(100f * zone, 0f, 200f));
            for (int i = 0; i < 4; i++)
            {
                Build.Obj("Car" + i, paths.traffic, new Vector3(10f * i, 0f, 0f), typeof(navMove), typeof(NavMeshAgent), typeof(AudioSource), typeof(Collider), typeof(TrafficStop)).tag = "Traffic";
            }
        }

        JobHandling jobs = Build.Add<JobHandling>("JobHandling");
        // Each row lists the DeliveryItems integer values offered in one level, and its length
        // becomes max_option_limit. For the row {1, 2, 3}, items 1, 2 and 3 get state true and
        // every other item false.
        int[][] offers = { new[] { 0, 1, 4 }, new[] { 1, 2, 3 }, new[] { 2, 3, 4 } };
        jobs.delivery_tasks = offers.Select(items => new DeliveryTask
        {
            max_option_limit = items.Length,
            item_info = Enum.GetValues<DeliveryItems>().Select(item => new DeliveryItemsInfo { item_name = item, state = items.Contains((int)item) }).ToArray()
        }).ToArray();
        // Three inactive job buttons on the task option panel.
        jobs.buttons = Enumerable.Range(0, 3).Select(i => Build.Button("Job" + i, panels[DialogueType.DeliveryTaskOption], false)).ToArray();
        // One sprite per DeliveryItems name, named after the item itself.
        jobs.button_unpress_sprites = Enum.GetNames<DeliveryItems>().Select(Build.Sprite).ToArray();

        // GameplayLevel is called with indexes 0, 1 and 2.
        manager.levels = Enumerable.Range(0, 3).Select(GameplayLevel).ToArray();
        for (int i = 0; i < 2; i++)
        {
            // Two fuel stations at x 50 and 150, each with an inactive refill trigger child.
            GameObject station = Build.Obj("FuelStation" + i, null, new Vector3(50f + 100f * i, 0f, 60f), typeof(Collider), typeof(ActiveFuelTriggers));
            station.GetComponent<ActiveFuelTriggers>().refill_trigger = Build.Obj("Refill", station, false, typeof(Collider), typeof(FuelRefillTrigger));
        }

        VehicleJunctionSetup junction = Build.Add<VehicleJunctionSetup>("Junctions");
        // Two truck dummies and one trailer dummy. Sixteen truck slots sit 12 apart at z 400, and
        // four trailer slots at z 420, all under the junction object.
        junction.front_dummy_truck = Enumerable.Range(0, 2).Select(i => Dummy("DummyTruck" + i)).ToArray();
        junction.back_dummy_part = new[] { Dummy("DummyTrailer") };
        junction.front_part_position = Enumerable.Range(0, 16).Select(i => Build.Obj("TruckSlot" + i, junction.gameObject, new Vector3(12f * i, 0f, 400f))).ToArray();
        junction.back_part_position = Enumerable.Range(0, 4).Select(i => Build.Obj("TrailerSlot" + i, junction.gameObject, new Vector3(12f * i, 0f, 420f))).ToArray();

        Build.Obj("SplineDemo", null, true, typeof(splineMove), typeof(CameraInputDemo));
        Build.Obj("Highlight", canvas, true, typeof(Image), typeof(HighLightUI));
    }

    /// <summary>
    /// A level (inactive until GameManager.ActiveLevel): the workshop, then the dock that ends the
    /// mission, shown in turn by TaskHandling.
    /// </summary>
    static GameObject GameplayLevel(int index)
    {
        // The level object is created inactive. The parking array lists the workshop first and the
        // dock second; for level 1 the workshop is at (130, 0, 80) and the dock at (100, 0, 120).
        GameObject level = Build.Obj("Level" + index, null, false);
        level.AddComponent<TaskHandling>().parking = new[]
        {
            Parking(level, "Workshop", new Vector3(100f * index + 30f, 0f, 80f), ParkingType.WorkShopParking),
            Parking(level, "Dock", new Vector3(100f * index, 0f, 120f), ParkingType.EndMissionParking)
        };
        return level;
    }

    /// <summary>
    /// The dock's colour marker needs its Animator child first, as ParkingColor reads child 0.
    /// </summary>
    static GameObject Parking(GameObject level, string name, Vector3 position, ParkingType type)
    {
        // The target is placed first and then deactivated, so it stays hidden until it is switched
        // on.
        GameObject parking = Build.Obj(name, level, position, typeof(Collider), typeof(bl_MiniMapItem), typeof(TargetSet));
        parking.SetActive(false);
        // Only the dock gets a marker, a renderer, ParkingColor's two materials and an auto-park
        // trigger. For the workshop, Zone becomes child 0.
        if (type == ParkingType.EndMissionParking)
        {
            Build.Obj("Marker", parking, true, typeof(Animator));
            parking.AddComponent<MeshRenderer>();
            parking.AddComponent<ParkingColor>().mat = new[] { Build.Material("ParkingFree"), Build.Material("ParkingTaken") };
            Build.Obj("AutoPark", parking, true, typeof(Collider), typeof(AutoParkVehicleTrigger));
        }
        // The zone child carries the parking type and fixed angle and speed values, the same for
        // both kinds of target.
        ParkingHandling zone = Build.Obj("Zone", parking, true, typeof(Collider), typeof(ParkingHandling)).GetComponent<ParkingHandling>();
        zone.angle = 10f;
        zone.speed = 2f;
        zone.parking_type = type;
        return parking;
    }

    static GameObject Dummy(string name)
    {
        // A root object with a rendered Body child, passed to Host.Prefab.
        GameObject prefab = Build.Obj(name);
        Build.Obj("Body", prefab, true, typeof(MeshRenderer));
        Host.Prefab(prefab);
        return prefab;
    }
}
