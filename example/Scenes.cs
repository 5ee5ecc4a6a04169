/*
 * Registers a builder for each scene index with Host and builds every scene except gameplay:
 * splash, loading (shared by indices 1 and 5), main menu, level selection and garage. The main
 * menu also creates three objects that MainMenu holds as prefabs: data storage with the trucks,
 * the sound manager and the store. Each of these is passed to Host.Prefab. Helpers build the
 * repeated parts: trucks and their upgrade data, vehicle lights, store products, level buttons and
 * garage item buttons. Counts are kept in step across scenes, such as two trucks for the garage's
 * two positions and views, and seven paints for seven paint buttons.
 */
using System;
using System.Linq;
using NWH.VehiclePhysics;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

/// <summary>
/// What each scene of the build order holds, in place of Unity's scene files: 0 splash, 1 loading,
/// 2 main menu, 3 level selection, 4 garage, 5 loading, 6 gameplay.
/// </summary>
static partial class Scenes
{
    public static void Register()
    {
        // Indices 1 and 5 both use LoadingScene.
        Host.Scene(0, SplashScene);
        Host.Scene(1, LoadingScene);
        Host.Scene(2, MainMenuScene);
        Host.Scene(3, LevelSelectionScene);
        Host.Scene(4, GarageScene);
        Host.Scene(5, LoadingScene);
        Host.Scene(6, GameplayScene);
    }

    static void SplashScene()
    {
        // The ads component gets its two store links.
        ConsoliAds ads = Build.Add<ConsoliAds>("ConsoliAds");
        ads.moreAppsURL = "https://example.com/more-apps";
        ads.rateUsURL = "https://example.com/rate-us";
        Build.Add<PluginsInitialization>("PluginsInitialization");

        SplashScreen splash = Build.Add<SplashScreen>("Splash");
        // The Loading child starts inactive.
        Build.Obj("Loading", splash.gameObject, false);
        // The splash animation's event at its end.
        splash.Invoke("EnableLoading", 2f);
    }

    static void LoadingScene()
    {
        Build.Add<LoadingScene>("Loading");
    }

    static void MainMenuScene()
    {
        // MainMenu sits on an object named EventHandling, the same name LevelSelection and
        // VehicleSelection use in their own scenes.
        MainMenu main_menu = Build.Add<MainMenu>("EventHandling");
        RandomIconsHandling more_games = Build.Add<RandomIconsHandling>("MoreGames");
        GameObject canvas = Build.Obj("Canvas");

        GameObject menu = Build.Obj("MainMenu", canvas);
        main_menu.logo = Build.Obj("Logo", canvas);
        // The menu's banner is shown (isBanner true); the settings panel's HideBanner sets it
        // false.
        Build.Add<Banner>("Banner", menu).isBanner = true;
        Build.Add<RewardedVideoHandling>("FreeVideo", menu).index = 1;

        more_games.button_parent = Build.Obj("Icons", menu);
        more_games.button_parent.AddComponent<Icons>();
        // Three animated icon buttons are built, while icon_info below holds four icons with
        // links.
        for (int i = 0; i < 3; i++)
        {
            Build.Button("Icon" + i, more_games.button_parent).gameObject.AddComponent<Animation>();
        }
        more_games.icon_info = Enumerable.Range(0, 4).Select(i => new IconInfo { icon = Build.Sprite("GameIcon" + i), link = "https://example.com/games/" + i }).ToArray();

        TextPic credits = Build.Add<TextPic>("Credits", menu);
        // The anchor name "Privacy" in the text matches the hyperlinkName registered with
        // HrefManager.
        credits.text = "Made with <a href=Privacy>our privacy policy</a>";
        credits.gameObject.AddComponent<HrefManager>().hyperLinkDetails.Add(new HyperLinkDetails { hyperlinkName = "Privacy", hyperlinkURL = "https://example.com/privacy" });

        GameObject setting = Build.Obj("Setting", canvas, false);
        Build.Add<Banner>("HideBanner", setting).isBanner = false;
        main_menu.music_slider = Build.Add<Slider>("MusicSlider", setting);
        main_menu.sound_slider = Build.Add<Slider>("SoundSlider", setting);
        main_menu.traffic_slider = Build.Add<Slider>("TrafficSlider", setting);
        // All three settings sliders call their MainMenu handlers whenever the value changes.
        main_menu.music_slider.onValueChanged.AddListener(value => main_menu.MusicVolume());
        main_menu.sound_slider.onValueChanged.AddListener(value => main_menu.SoundVolume());
        main_menu.traffic_slider.onValueChanged.AddListener(value => main_menu.Traffic());

        GameObject exit = Build.Obj("Exit", canvas, false);
        exit.AddComponent<ShowAds>();

        // These three dialogue types are the ones the gameplay UI leaves out, since it takes only
        // types after Exit.
        main_menu.dialogues = new[] { Build.Dialogue(DialogueType.MainMenu, menu), Build.Dialogue(DialogueType.Setting, setting), Build.Dialogue(DialogueType.Exit, exit) };
        main_menu.data_storage_prefab = DataStoragePrefab();
        main_menu.sound_prefab = SoundPrefab();
        main_menu.store_manager = StorePrefab();
    }

    /// <summary>
    /// DataStorage and Vehicles with the trucks, which go on to the garage and gameplay.
    /// </summary>
    static GameObject DataStoragePrefab()
    {
        GameObject prefab = Build.Obj("DataStorage");
        prefab.AddComponent<DataStorage>().total_levels = 2;
        Vehicles vehicles = prefab.AddComponent<Vehicles>();
        // One pair of On and Off materials per LightType, for example HeadLightOn and
        // HeadLightOff.
        vehicles.light_materials = Enum.GetValues<LightType>().Select(type => new LightMaterials { light_name = type, light_on_material = Build.Material(type + "On"), light_off_material = Build.Material(type + "Off") }).ToArray();
        // Truck0 costs 0 and Truck1 costs 15000.
        vehicles.vehicleInfos = new[] { Truck(prefab, 0, 0), Truck(prefab, 1, 15000) };
        Host.Prefab(prefab);
        return prefab;
    }

    static VehicleInfo Truck(GameObject parent, int index, int price)
    {
        // Each truck starts inactive under the data storage object and is tagged "Player". Its
        // body material goes both on the Body renderer and into body_material.
        GameObject truck = Build.Obj("Truck" + index, parent, false);
        truck.tag = "Player";
        truck.AddComponent<Collider>();
        truck.AddComponent<VehicleController>();
        truck.AddComponent<TruckCollision>();
        Material body = Build.Material("Truck" + index + "Body");
        Build.Obj("Body", truck).AddComponent<MeshRenderer>().material = body;

        return new VehicleInfo
        {
            vehicle = truck,
            name_sprite = Build.Sprite("Truck" + index + "Name"),
            vehicle_price = price,
            body_material = body,
            vehicle_lights = Enum.GetValues<LightType>().Select(type => Lights(truck, type)).ToArray(),
            customizations = Enumerable.Range(0, 7).Select(i => new Customization { texture = Build.Texture("Truck" + index + "Paint" + i), price = 500 * i }).ToArray(),
            engine = Enumerable.Range(0, 3).Select(i => new Engine { price = 2000 * i, property = EngineProperties(i) }).ToArray(),
            wheels = Enumerable.Range(0, 2).Select(i => new WheelRim { price = 1000 * (i + 1), rim = new[] { Build.Obj("Rim" + i + "Left", truck, false), Build.Obj("Rim" + i + "Right", truck, false) } }).ToArray(),
            accessories = Enumerable.Range(0, 3).Select(i => new Accessories { accessory = Build.Obj("Accessory" + i, truck, false), price = 800 * (i + 1) }).ToArray()
        };
    }

    /// <summary>
    /// Power (the engine's maxPower), speed and torque; each upgrade raises them.
    /// </summary>
    static PropertiesInfo[] EngineProperties(int level)
    {
        // The limit falls by 5 per property position and rises by 20 per level, and physics_value
        // is the same for every property at a level. At level 1 the limits are 60, 55 and 50 for
        // positions 0 to 2, and the physics value is 400.
        return Enum.GetValues<Properties>().Select((name, i) => new PropertiesInfo { property_name = name, limit = 40 + 20 * level - 5 * i, physics_value = 300 + 100 * level }).ToArray();
    }

    public static VehicleLights Lights(GameObject vehicle, LightType type)
    {
        // The lamp child is inactive and carries a Light. Its glass sibling is active and carries
        // a renderer. Both are named after the type, for example HeadLight and HeadLightGlass.
        GameObject lamp = Build.Obj(type.ToString(), vehicle, false);
        lamp.AddComponent<Light>();
        MeshRenderer glass = Build.Obj(type + "Glass", vehicle).AddComponent<MeshRenderer>();
        return new VehicleLights { light_type = type, renderers = new Renderer[] { glass }, lights = new[] { lamp } };
    }

    static GameObject SoundPrefab()
    {
        GameObject prefab = Build.Obj("SoundManager");
        // Four sources in creation order; the assignments below fix their roles by index.
        AudioSource[] sources = Enumerable.Range(0, 4).Select(i => prefab.AddComponent<AudioSource>()).ToArray();
        SoundManager sound = prefab.AddComponent<SoundManager>();
        sound.music_source = sources[0];
        sound.sound_source = sources[1];
        sound.vehicle_source = sources[2];
        sound.indicator_source = sources[3];
        sound.vehicle_source.clip = Build.Clip("Engine");
        sound.indicator_source.clip = Build.Clip("IndicatorTick");
        // Music clips in this order: Menu, LevelSelection, Garage, Gameplay, Day, Night and Rain.
        sound.music_clips = new[] { "Menu", "LevelSelection", "Garage", "Gameplay", "Day", "Night", "Rain" }.Select(Build.Clip).ToArray();
        sound.button_click = Build.Clip("ButtonClick");
        sound.pop_up = Build.Clip("PopUp");
        sound.purchase = Build.Clip("Purchase");
        sound.level_fail = Build.Clip("LevelFail");
        sound.collision = Build.Clip("Collision");
        sound.brake = Build.Clip("Brake");
        sound.horn = Build.Clip("Horn");
        sound.traffic_horn = Build.Clip("TrafficHorn");
        sound.trailer_attach = Build.Clip("TrailerAttach");
        sound.engine_start_up = Build.Clip("EngineStartUp");
        Host.Prefab(prefab);
        return prefab;
    }

    /// <summary>
    /// The store: four batches of products, the free cash video, pop-ups and billing.
    /// </summary>
    static GameObject StorePrefab()
    {
        GameObject prefab = Build.Obj("Store");
        StoreManager store = prefab.AddComponent<StoreManager>();
        // Key gives one product key per InAppItem. Product uses the same Key, so each button's key
        // matches an entry here.
        prefab.AddComponent<Purchaser>().product_keys = Enum.GetValues<InAppItem>().Select(Key).ToArray();

        store.store_dialogue = Build.Obj("StoreDialogue", prefab, false);
        // Four inactive batch pages under the store dialogue.
        store.dialogue_batches = Enumerable.Range(0, 4).Select(i => Build.Obj("Batch" + i, store.store_dialogue, false)).ToArray();
        InAppItem[][] batches =
        {
            new[] { InAppItem.Get50K, InAppItem.RemoveAds, InAppItem.RemoveTimer },
            new[] { InAppItem.UnlockAllLevels, InAppItem.UnlockAllTrucks, InAppItem.UnlockCompleteGame },
            new[] { InAppItem.UnlockCustomization, InAppItem.UnlockEngineUpdate, InAppItem.UnlockAccessories },
            new[] { InAppItem.UnlockLevelOffer, InAppItem.UnlockTruckOffer, InAppItem.UnlockGameOffer }
        };
        for (int i = 0; i < batches.Length; i++)
        {
            foreach (InAppItem item in batches[i])
            {
                // Batch products use PurchasedState and have no pop-up.
                Product(store.dialogue_batches[i], item, BuyStatus.PurchasedState, null);
            }
        }
        // The FreeCash button is added to batch 3, after its three offer products.
        Build.Button("FreeCash", store.dialogue_batches[3]);
        store.next_btn = Build.Obj("Next", store.store_dialogue);
        store.previous_btn = Build.Obj("Previous", store.store_dialogue);

        GameObject pop_ups = Build.Obj("PopUps", prefab);
        InAppItem[] offers = { InAppItem.UnlockGameOffer, InAppItem.UnlockLevelOffer, InAppItem.UnlockTruckOffer };
        // One inactive pop-up per PopUpType in enum order. Pop-up i receives offers[i], so the
        // first three types pair with the game, level and truck offers.
        store.pop_ups = Enum.GetValues<PopUpType>().Select(type => new StorePopUp { type = type, pop_up = Build.Obj(type.ToString(), pop_ups, false) }).ToArray();
        for (int i = 0; i < offers.Length; i++)
        {
            // Pop-up products use DisablePopup and point back at the pop-up that holds them.
            Product(store.pop_ups[i].pop_up, offers[i], BuyStatus.DisablePopup, store.pop_ups[i].pop_up);
        }
        Host.Prefab(prefab);
        return prefab;
    }

    static string Key(InAppItem item)
    {
        // The key is "truck." followed by the item name in lower case: RemoveAds becomes
        // "truck.removeads".
        return "truck." + item.ToString().ToLowerInvariant();
    }

    static void Product(GameObject parent, InAppItem item, BuyStatus status, GameObject pop_up)
    {
        // The button is named after the item. The Image that Build.Button adds becomes the
        // product's status image.
        Button button = Build.Button(item.ToString(), parent);
        IAPSimplifier product = button.gameObject.AddComponent<IAPSimplifier>();
        product.item_name = item;
        product.buy_status = status;
        product.image_status = button.GetComponent<Image>();
        product.purchased_sprite = Build.Sprite("Purchased");
        product.pop_up = pop_up;
        product.inAppKey = Key(item);
    }

    static void LevelSelectionScene()
    {
        LevelSelection selection = Build.Add<LevelSelection>("EventHandling");
        GameObject canvas = Build.Obj("Canvas");
        GameObject levels = Build.Obj("Levels", canvas);
        // Three level buttons, one per gameplay level, with frame positions 200 apart along x.
        selection.levels = Enumerable.Range(0, 3).Select(i => LevelButton(levels, i)).ToArray();
        selection.unlock_location = Build.Sprite("UnlockedLocation");
        selection.lock_location = Build.Sprite("LockedLocation");
        selection.unlock_all_levels = Build.Obj("UnlockAllLevels", canvas);

        selection.frame = Build.Obj("Frame", canvas, false);
        // The frame starts inactive; its UI includes three stars.
        selection.frame_ui = new LevelFrameUI
        {
            level_image = Build.Add<Image>("LevelImage", selection.frame),
            level_no_image = Build.Add<Image>("LevelNo", selection.frame),
            time = Build.Text("BestTime", selection.frame),
            status = Build.Obj("Status", selection.frame),
            rewarded_video = Build.Obj("UnlockVideo", selection.frame),
            locked = Build.Obj("Locked", selection.frame),
            stars = Enumerable.Range(0, 3).Select(i => Build.Obj("Star" + i, selection.frame)).ToArray()
        };
    }

    /// <summary>
    /// Child 0 holds the rays and child 1 the location image, as LevelSelection reads them.
    /// </summary>
    static LevelUI LevelButton(GameObject parent, int index)
    {
        GameObject level = Build.Button("Level" + index, parent).gameObject;
        Build.Obj("Rays", level, false);
        Build.Add<Image>("Location", level);
        return new LevelUI { level = level, frame_position = new Vector3(200f * index, 50f, 0f), level_sprite = Build.Sprite("Level" + index), level_no_sprite = Build.Sprite("LevelNumber" + index) };
    }

    static void GarageScene()
    {
        VehicleSelection selection = Build.Add<VehicleSelection>("EventHandling");
        selection.cam_anim = Build.Add<CameraAnim>("GarageCamera");
        selection.cam_anim.speed = 2f;
        // Two camera views and two truck positions, 20 apart along x, one for each of the two
        // trucks.
        selection.cam_anim.views = Enumerable.Range(0, 2).Select(i => Build.Obj("View" + i, null, new Vector3(20f * i, 3f, -8f)).transform).ToArray();
        selection.vehicle_positions = Enumerable.Range(0, 2).Select(i => Build.Obj("Position" + i, null, new Vector3(20f * i, 0f, 0f))).ToArray();

        GameObject canvas = Build.Obj("Canvas");
        SelectionUI ui = selection.selectionUI = new SelectionUI();
        ui.total_earning = Build.Text("TotalEarning", canvas);
        ui.vehicle_price = Build.Text("VehiclePrice", Build.Obj("PriceTag", canvas));
        ui.vehicle_name = Build.Add<Image>("VehicleName", canvas);
        ui.options_title = Build.Add<Image>("OptionsTitle", canvas);
        ui.vehicle_lock = Build.Obj("Lock", canvas);
        ui.next_btn = Build.Obj("Next", canvas);
        ui.item_buy_state = Build.Obj("BuyTruckFirst", canvas, false);

        GameObject options = Build.Obj("Options", canvas);
        // The option panels start inactive. Index 1 is paint, 2 is engine and 3 is wheels and
        // accessories; the Trucks option at index 0 has a null title sprite.
        ui.options = new[] { "Trucks", "Paint", "Engine", "WheelsAccessories" }.Select(name => Build.Obj(name, options, false)).ToArray();
        ui.options_sprites = new[] { null, Build.Sprite("PaintTitle"), Build.Sprite("EngineTitle"), Build.Sprite("WheelsTitle") };
        // Paint, engine and accessory buttons start active, while the two wheel buttons start
        // inactive.
        ui.customization_buttons = Enumerable.Range(0, 7).Select(i => ItemButton("Paint" + i, ui.options[1], true)).ToArray();
        ui.engine_buttons = Enumerable.Range(0, 2).Select(i => ItemButton("Engine" + i, ui.options[2], true)).ToArray();
        ui.wheel_arrow = Build.Add<Image>("WheelArrow", ui.options[3]);
        ui.wheel_arrow_sprite = Build.Sprites("WheelArrow", 2);
        ui.wheel_buttons = Enumerable.Range(0, 2).Select(i => ItemButton("Wheel" + i, ui.options[3], false)).ToArray();
        ui.accessories_buttons = Enumerable.Range(0, 3).Select(i => ItemButton("Accessory" + i, ui.options[3], true)).ToArray();

        GameObject properties = Build.Obj("Properties", canvas);
        // Each Properties name gets a fill bar and a value text.
        ui.propertiesUI = Enum.GetNames<Properties>().Select(name => new PropertiesUI { fill_bar = Build.Add<Image>(name, properties), property_limit = Build.Text(name + "Value", properties) }).ToArray();
        foreach (PropertiesUI bar in ui.propertiesUI)
        {
            // An Image's fillAmount starts at 1, so every bar is emptied here.
            bar.fill_bar.fillAmount = 0f;
        }

        // The not-enough-cash dialogue starts inactive.
        selection.cash_dialigue = Build.Dialogue(DialogueType.NotEnoughCash, Build.Obj("NotEnoughCash", canvas, false));
    }

    /// <summary>
    /// A garage item button with its pressed mark, install and buy buttons, and price under a coin.
    /// </summary>
    static ButtonUI ItemButton(string name, GameObject parent, bool active)
    {
        // The Press, Installed, Install, Buy and BuyText children all start inactive. The price
        // text sits under an active Coin child.
        GameObject button = Build.Button(name, parent, active).gameObject;
        return new ButtonUI
        {
            btn = button,
            press = Build.Obj("Press", button, false),
            installed_text = Build.Obj("Installed", button, false),
            installed_btn = Build.Obj("Install", button, false),
            buy_btn = Build.Obj("Buy", button, false),
            buy_text = Build.Obj("BuyText", button, false),
            price = Build.Text("Price", Build.Obj("Coin", button))
        };
    }
}
