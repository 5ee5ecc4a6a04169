/*
 * Runs the garage screen, where the player cycles through vehicles, watches engine property bars,
 * and buys, previews and installs textures, engines, wheels and accessories with DataStorage cash.
 * Ownership and installed choices are read and written through Vehicles.instance and through
 * PlayerPrefs keys built from "Vehicle", the vehicle index and a part name, plus the slot index
 * for ownership. OptionsSelect switches panels, first rolling back previews in the panel being
 * left, and ButtonSetting then rebuilds the new panel's buttons. recent_index tracks the
 * highlighted button and is cleared whenever the vehicle or panel changes. A rewarded video adds
 * 1000 cash.
 */
using UnityEngine;
using UnityEngine.UI;

public class VehicleSelection : MonoBehaviour
{
    [Header("Vehicles Position")]
    public GameObject[] vehicle_positions;              // Vehicle Spawn Position

    [Header("Main UI")]
    public SelectionUI selectionUI;
    /// <summary>
    /// Index into Vehicles.instance.vehicleInfos for the vehicle on show. IndexChange keeps it in
    /// the range 0 to Length - 1.
    /// </summary>
    public int current_vehicle;     // Current vehicle index

    [Header("Camera Animation")]
    public CameraAnim cam_anim;

    [Header("Dialogue Info")]
    public Dialogues cash_dialigue;

    /// <summary>
    /// Preview toggles for accessories that are not yet bought. The array has three entries, so
    /// accessories_buttons may have at most three buttons.
    /// </summary>
    bool[] accessories_values = new bool[3];            // True if accessory on false if off
    /// <summary>
    /// Whether the wheel choice buttons are visible. WheelOpenClose flips it.
    /// </summary>
    bool wheel_toggle;
    /// <summary>
    /// The highlighted button in the open panel, or -1 for none. BtnPress uses it to clear the
    /// previous highlight.
    /// </summary>
    int recent_index = -1;

    /// <summary>
    /// The reward the pending video is for. VideoComplete pays only when this is FreeCash.
    /// </summary>
    RewardedVideo rewarded;
    int rewarded_product_index;
    /// <summary>
    /// The panel opened last (1 customization, 2 engine, 3 wheel and accessories), so its previews
    /// can be undone when another panel opens.
    /// </summary>
    int recent_option = 0;  // Store the Recent Option Index

    #region MonoBehaviour Functions
    /// <summary>
    /// The event is static, so it is subscribed here and removed in OnDisable; otherwise it would
    /// keep calling into a disabled screen.
    /// </summary>
    void OnEnable()
    {
        if (PluginsInitialization.isPluginInitialized)
        {
            // The rewarded video is preloaded only once the ad plugin reports it is initialised.
            // WatchVideo shows the same placement.
            ConsoliAds.Instance.LoadRewarded(3);
        }

        ConsoliAds.onRewardedVideoAdCompletedEvent += VideoComplete;
    }

    void OnDisable()
    {
        ConsoliAds.onRewardedVideoAdCompletedEvent -= VideoComplete;
    }

    #region Initial Settings
    void Start()
    {
        Vehicles.instance.VehicleStatus(true, -1,false);
        Vehicles.instance.VehiclePosition(vehicle_positions);

        // Default Setting
        OptionsSelect(0);
        ButtonUnpressed(selectionUI.wheel_buttons);  // Wheel, Accessories
        ButtonUnpressed(selectionUI.customization_buttons);   // Customization Buttons
        ButtonUnpressed(selectionUI.engine_buttons);    // Engine Buttons

        // Adding 0 with None changes nothing and only refreshes the cash label from the stored
        // value.
        UpdateTotalEarning(0, ArithmeticOperators.None);

        // This runs after all buttons have been cleared, so the vehicle's saved choices are
        // re-highlighted on a clean panel.
        VehicleChange(Vehicles.instance.CurrentVehicle);

        SoundManager.instance.BackGroundMusicChange(2);
        StoreManager.instance.ShowPopUp(PopUpType.UnlockTrucks);
    }
    #endregion

    /// <summary>
    /// Each frame, every property bar and its percentage label move 10% of the remaining gap toward
    /// fillbar_limit, so an engine change animates instead of jumping. For example, a fill of 0.2
    /// with a limit of 60 becomes 0.2 + (0.6 - 0.2) * 0.1 = 0.24 after one frame.
    /// </summary>
    void Update()
    {
        // Fill Bar
        for (int i = 0; i < selectionUI.propertiesUI.Length; i++)
        {
            selectionUI.propertiesUI[i].fill_bar.fillAmount = Mathf.Lerp(selectionUI.propertiesUI[i].fill_bar.fillAmount, selectionUI.propertiesUI[i].fillbar_limit / 100f, 0.1f);
            selectionUI.propertiesUI[i].text_counter_limit = Mathf.Lerp(selectionUI.propertiesUI[i].text_counter_limit, selectionUI.propertiesUI[i].fillbar_limit, 0.1f);
            selectionUI.propertiesUI[i].property_limit.text = Mathf.Round(selectionUI.propertiesUI[i].text_counter_limit) + "%";
        }
    }
    #endregion

    /// <summary>
    /// Handles UI buttons by name. Back loads the scene two places earlier in build order and
    /// Select loads the next one, so the build order must match.
    /// </summary>
    public void ControlsHandling(string name)
    {
        SoundManager.instance.ButtonClickSound();
        if (name == "Back")
        {
            Application.LoadLevel(Application.loadedLevel - 2);
        }
        else if (name == "Select")
        {
            Application.LoadLevel(Application.loadedLevel + 1);
        }
        else if (name == "NotEnoughCash")
        {
            cash_dialigue.dialogue.SetActive(false);
        }
        else if (name == "Store")
        {
            StoreManager.instance.StoreDialogue(true);
        }
    }

    /// <summary>
    /// Applies a price to the stored cash and saves it only if the result is not negative. For
    /// example, 500 cash minus 800 gives -300: nothing is saved, the not-enough-cash dialogue opens
    /// and false is returned. Every buy method checks that result before granting an item.
    /// </summary>
    public bool UpdateTotalEarning(int price, ArithmeticOperators operators)
    {
        int cash = DataStorage.instance.Cash;

        if (operators == ArithmeticOperators.Add)
        {
            cash += price;
        }
        else if (operators == ArithmeticOperators.Subtract)
        {
            cash -= price;
        } 

        if (cash >= 0)
        {
            // Display Name & Price
            selectionUI.total_earning.text = cash.ToString();
            DataStorage.instance.Cash = cash;
            return true;
        }
        else
        {
            cash_dialigue.dialogue.SetActive(true);
            return false;
        }     
    }
   
    #region Vehicle Change Setting
    /// <summary>
    /// Switches the shown vehicle: it sets the bar targets from the saved engine, starts this
    /// vehicle's camera view animation, then refreshes every panel and the lock note.
    /// </summary>
    public void VehicleChange(int index)
    {
        current_vehicle = index;                                                                  // Get Current Vehicle index

        VehicleEngineProperties(Vehicles.instance.CurrentEngine(current_vehicle));                                       // Get Remaining Properties with Engine Value

        cam_anim.StartViewAnim(current_vehicle);                                                                    // Start Camera View Animation                                                                          

        UpdateAllInfo();                                                                                                // Update Asset Setting
    }

    /// <summary>
    /// Copies each property limit of an engine into the bar targets that Update eases toward.
    /// Engine slot 0 is the base engine and the buttons are shifted by one, so a saved -1 reads
    /// engine[0] and engine button 0 reads engine[1]. The engine's property count must not exceed
    /// propertiesUI.
    /// </summary>
    private void VehicleEngineProperties(int engine_index)
    {
        engine_index++; // True value Where the Index start with -1 [Current Engine Index]
        // Engine Info Update
        for (int i = 0; i < Vehicles.instance.vehicleInfos[current_vehicle].engine[engine_index].property.Length; i++)
        {
            // Property Index
            selectionUI.propertiesUI[i].fillbar_limit = Vehicles.instance.vehicleInfos[current_vehicle].engine[engine_index].property[i].limit;

        }
    }

    /// <summary>
    /// Replays the saved texture, engine, wheel and accessory choices onto the shown vehicle and
    /// its buttons, then refreshes the lock note.
    /// </summary>
    public void UpdateAllInfo()
    {

        selectionUI.vehicle_name.sprite = Vehicles.instance.vehicleInfos[current_vehicle].name_sprite;     // Display Name

        // Customization
        TextureSelect(Vehicles.instance.CurrentTexture(current_vehicle));

        // Engine
        EngineSelect(Vehicles.instance.CurrentEngine(current_vehicle));

        // Wheel
        Vehicles.instance.WheelApply(current_vehicle, Vehicles.instance.CurrentWheel(current_vehicle));

        // Accessories
        AccessoriesButtonInfoSet();

        // Note
        VehicleInfoUpdate();
    }

    public void BuyVehicle()
    {
        // Nothing is granted unless the vehicle price could be taken from cash.
        if (UpdateTotalEarning(Vehicles.instance.vehicleInfos[current_vehicle].vehicle_price, ArithmeticOperators.Subtract))
        {
            // If have enough cash
            SoundManager.instance.PurchaseEffect();

            // State 1 marks the vehicle as owned. The note refresh after it also saves this
            // vehicle as the current one.
            Vehicles.instance.VehicleState(current_vehicle, 1);
            VehicleInfoUpdate();    // Now Refresh the Note About Lock Info

            CheckAllVehiclesUnlock();
        }
    }

    /// <summary>
    /// Stops at the first vehicle still in state 0. UnlockAllVehicles is called only when no such
    /// vehicle is found.
    /// </summary>
    public void CheckAllVehiclesUnlock()
    {
        bool unlock = false;
        for (int i = 0; i < Vehicles.instance.vehicleInfos.Length; i++)
        {
            if (Vehicles.instance.VehicleState(i) == 0)
            {
                unlock = true;
                break;
            }
            else
            {
                unlock = false;
            }
        }

        if (!unlock)
        Vehicles.instance.UnlockAllVehicles(1);

    }
    #endregion

    #region Vehicle Note
    // Lock, Index, Price
    private void VehicleInfoUpdate()
    {
        // State 1 means owned: an owned vehicle shows the next button. Any other state shows the
        // lock and price and hides the next button.
        bool vehicle_locked = false;

        if (Vehicles.instance.VehicleState(current_vehicle) == 1)
        {
            vehicle_locked = false; // Unlocked
            // Browsing onto an owned vehicle saves it as current straight away, without pressing
            // Select.
            Vehicles.instance.CurrentVehicle = current_vehicle;   
        }
        else
        {
            vehicle_locked = true;  // Locaked
            selectionUI.vehicle_price.text = Vehicles.instance.vehicleInfos[current_vehicle].vehicle_price.ToString();
        }

        selectionUI.vehicle_lock.SetActive(vehicle_locked);     // Lock Button

        selectionUI.vehicle_price.transform.parent.gameObject.SetActive(vehicle_locked);    // Show -    Price Parent

        selectionUI.next_btn.SetActive(!vehicle_locked);        // Lock on-    Show Next Button

    }

    /// <summary>
    /// Steps through vehicles with wraparound. With 4 vehicles, +1 from 3 gives 4, which becomes 0,
    /// and -1 from 0 becomes 3. The forward check tests equality, so only steps of +1 or -1 stay in
    /// range.
    /// </summary>
    public void IndexChange(int value)
    {
        SoundManager.instance.ButtonClickSound();
        // The highlight index belongs to the old vehicle's panel, so it is cleared before
        // switching.
        recent_index = -1;

        current_vehicle += value;                                           // Current Vehicle update  
        int max_limit = Vehicles.instance.vehicleInfos.Length;              // Max Limit

        if (current_vehicle == max_limit)                                         // Check Forward Limit
        {
            current_vehicle = 0;
        }
        else if (current_vehicle < 0)                                       // Check Backward Limit
        {
            current_vehicle = max_limit - 1;

        }

        VehicleChange(current_vehicle);                                     // Vehicle Change                                        
      
    }
    #endregion

    /// <summary>
    /// RecentChangesReset runs with the previous panel index before recent_option is updated at the
    /// end, so previews in the panel being left roll back to the saved choices.
    /// </summary>
    public void OptionsSelect(int index)
    {
        SoundManager.instance.ButtonClickSound();
        selectionUI.item_buy_state.SetActive(false);

        recent_index = -1;
        RecentChangesReset(recent_option);

        for (int i = 0; i < selectionUI.options.Length; i++)
        {
            if (index == i)
            {
                selectionUI.options[i].SetActive(true);
                
                // options_sprites needs an entry for every panel index. A null entry hides the
                // title image.
                if (selectionUI.options_sprites[index] != null)
                {
                    selectionUI.options_title.transform.gameObject.SetActive(true);
                    
                    selectionUI.options_title.sprite = selectionUI.options_sprites[index];
                }
                else
                {
                    selectionUI.options_title.transform.gameObject.SetActive(false);
                }
            }
            else
            {
                selectionUI.options[i].SetActive(false);
            }
        }

        ButtonSetting(index);   // Active Relative Info
        recent_option = index;
    }

    /// <summary>
    /// Panel 1 restores the saved texture, panel 2 the saved engine's bars, and panel 3 the saved
    /// wheel and accessory visibility. Any other value does nothing.
    /// </summary>
    private void RecentChangesReset(int value)
    {
        if (value == 1)
        {
            // Customisation
            TextureApply(Vehicles.instance.CurrentTexture(current_vehicle));
        }
        else if (value == 2)
        {
            VehicleEngineProperties(Vehicles.instance.CurrentEngine(current_vehicle));
        }
        else if (value == 3)
        {
            Vehicles.instance.WheelApply(current_vehicle, Vehicles.instance.CurrentWheel(current_vehicle));

            // Accessories Reset
            AccessoriesButtonInfoSet();               
        }
    }

    /// <summary>
    /// Rebuilds one panel's buttons: it clears highlights, sets price and buy labels from
    /// ownership, then highlights the saved choice and marks it installed.
    /// </summary>
    public void ButtonSetting(int index)
    {
        object[] assets;
        if (index == 1)
        {
            // Customization
            ButtonUnpressed(selectionUI.customization_buttons);   // Customization Buttons


            assets = Vehicles.instance.vehicleInfos[current_vehicle].customizations;
            

            ButtonInfoSet(selectionUI.customization_buttons, assets, "Customization", "Texture");        

            // Material & Texture - Customization
            TextureSelect(Vehicles.instance.CurrentTexture(current_vehicle));
            // Installing the saved texture again rewrites the same PlayerPrefs value and moves the
            // installed label onto its button.
            TextureInstall(Vehicles.instance.CurrentTexture(current_vehicle));
        }
        else if (index == 2)
        {
            // Engine
            ButtonUnpressed(selectionUI.engine_buttons);    // Engine Buttons

            assets = Vehicles.instance.vehicleInfos[current_vehicle].engine;      

            ButtonInfoSet(selectionUI.engine_buttons, assets, "Engine", "Engine");         

            // Make Change
            int engine_index = Vehicles.instance.CurrentEngine(current_vehicle);
            // -1 is the base engine, which has no button, so nothing is highlighted or installed.
            if (engine_index != -1)
            {
                EngineSelect(engine_index);
                EngineInstall(engine_index);
            }

        }
        else if (index == 3)
        {
            // Wheel & Accessories
            ButtonUnpressed(selectionUI.wheel_buttons);  // Wheel, Accessories

            // Accessories
            assets = Vehicles.instance.vehicleInfos[current_vehicle].accessories;

            ButtonInfoSet(selectionUI.accessories_buttons, assets, "Accessories", "Accessories");

            // Wheel
            assets = Vehicles.instance.vehicleInfos[current_vehicle].wheels;

            ButtonInfoSet(selectionUI.wheel_buttons, assets, "WheelRim", "Wheel");
            // Changes
            int wheel_index = Vehicles.instance.CurrentWheel(current_vehicle);
            if (wheel_index != -1)
            {
                // Wheel
                WheelSelect(wheel_index);
                WheelInstall(wheel_index);
            }

            // Accessories
            AccessoriesButtonInfoSet();
        }
    }

    #region Button Setting
    /// <summary>
    /// Hides the highlight, installed label, install button and any buy button on every slot, plus
    /// the item-buy notice, so no stale state survives a rebuild.
    /// </summary>
    public void ButtonUnpressed(ButtonUI[] buttonUIs)
    {
        selectionUI.item_buy_state.SetActive(false);

        for (int i = 0; i < buttonUIs.Length; i++)
        {
            buttonUIs[i].press.SetActive(false);
            buttonUIs[i].installed_text.SetActive(false);
            buttonUIs[i].installed_btn.SetActive(false);
            
            if (buttonUIs[i].buy_btn != null)
            {
                buttonUIs[i].buy_btn.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Moves the highlight from recent_index to value, then shows the install button if the slot's
    /// ownership key is 1 and the buy button otherwise. For vehicle 2, name "Texture" and slot 3,
    /// the key read is "Vehicle2Texture3".
    /// </summary>
    public void BtnPress(ButtonUI[] buttonUI, int value, string name)
    {
        if (value == -1 || recent_index >= buttonUI.Length)  // if index is negative it will act as a return from that point of the code 
        {                                                               // This will prevent the error and close the process
            return;
        }

        if (recent_index != -1)
        {
            buttonUI[recent_index].press.SetActive(false);
            buttonUI[recent_index].installed_btn.SetActive(false);

            if (buttonUI[recent_index].buy_btn != null)
            {
                buttonUI[recent_index].buy_btn.SetActive(false);
            }
        }

        buttonUI[value].press.SetActive(true);
        
        if (PlayerPrefs.GetInt("Vehicle" + current_vehicle + name + value) == 1)
        {
            buttonUI[value].installed_btn.SetActive(true);
        }
        else
        {
            buttonUI[value].buy_btn.SetActive(true);
        }

        selectionUI.item_buy_state.SetActive(false);
        recent_index = value;
    }

    /// <summary>
    /// Shows a price and a buy label on each slot whose ownership key is not 1, and takes the price
    /// from the asset array cast to the type named by class_name.
    /// </summary>
    private void ButtonInfoSet(ButtonUI[] buttonUIs, object[] asset, string class_name, string pref_name)
    {
        bool locked = false;

        // With throwOnError true, GetType throws if class_name names no loadable type, so callers
        // must pass exact type names.
        System.Type class_type = System.Type.GetType(class_name, true);

        for (int i = 0; i < buttonUIs.Length; i++)
        {
            if (PlayerPrefs.GetInt(("Vehicle" + current_vehicle + pref_name + i)) == 1)
            {
                // Free
                if (buttonUIs[i].price != null)
                {
                    locked = false;
                }
            }
            else
            {
                // Not Free
                locked = true;
            }

            // asset must have at least as many entries as there are buttons, and one more for
            // engines.
            if (asset != null && buttonUIs[i].price != null)
            {
                buttonUIs[i].price.transform.parent.gameObject.SetActive(locked);        // Show Coin- Parent

                if (class_type == typeof(Customization))
                {
                    Customization customization = (Customization)asset[i];

                    buttonUIs[i].price.text = customization.price.ToString();
                }
                else if (class_type == typeof(Accessories))
                {
                    Accessories accessories = (Accessories)asset[i];

                    buttonUIs[i].price.text = accessories.price.ToString();
                }
                else if (class_type == typeof(Engine))
                {
                    Engine engine = (Engine)asset[i + 1];                                     // Due to First index being Free

                    buttonUIs[i].price.text = engine.price.ToString();
                }
                else if (class_type == typeof(WheelRim))
                {
                    WheelRim wheelRim = (WheelRim)asset[i];

                    buttonUIs[i].price.text = wheelRim.price.ToString();
                }
            }

            if (buttonUIs[i].buy_text != null)
            {
                buttonUIs[i].buy_text.SetActive(locked);           // Show Buy Button
            }
        }
    }

    /// <summary>
    /// After a purchase, hides the price and buy controls and offers the install button. buy_btn
    /// and buy_text must be assigned on the slot.
    /// </summary>
    private void PurchasingUpdate(ButtonUI buttonUI)
    {
        if (buttonUI.price != null)
        {
            buttonUI.price.transform.parent.gameObject.SetActive(false);        // Hide Coin - Parent
        }

        buttonUI.buy_btn.SetActive(false);
        buttonUI.buy_text.SetActive(false);
        buttonUI.installed_btn.SetActive(true);
    }

    /// <summary>
    /// Saves value as the installed slot under "Vehicle", the vehicle index and pref_name (with no
    /// slot index), and moves the installed label from the old slot to the new one. If no key
    /// exists, PlayerPrefs.GetInt returns 0, so the -1 check skips only a stored -1.
    /// </summary>
    private void InstallingUpdate(ButtonUI[] buttonUIs, string pref_name, int value)
    {
        int installed_index = PlayerPrefs.GetInt("Vehicle" + current_vehicle + pref_name);   // Check index is null or not and apply accordingly
        if (installed_index != -1)
        {
            buttonUIs[installed_index].installed_text.SetActive(false);
        }

        PlayerPrefs.SetInt("Vehicle" + current_vehicle + pref_name, value);

        buttonUIs[value].installed_btn.SetActive(false);
        buttonUIs[value].installed_text.SetActive(true);
    }
    #endregion

    #region Customization
    /// <summary>
    /// Previews a texture: highlights its button and puts the texture on the body. Nothing is saved
    /// until TextureInstall, and switching panels undoes the preview.
    /// </summary>
    public void TextureSelect(int value)
    {
        SoundManager.instance.ButtonClickSound();
        BtnPress(selectionUI.customization_buttons, value, "Texture");
        TextureApply(value);
    }

    private void TextureApply(int value)
    {
        // This changes the material's texture, so every renderer using that material shows the new
        // texture.
        Vehicles.instance.vehicleInfos[current_vehicle].body_material.mainTexture = Vehicles.instance.vehicleInfos[current_vehicle].customizations[value].texture;
    }

    /// <summary>
    /// Purchases need an owned vehicle. Otherwise the item-buy notice is shown and no cash is
    /// taken.
    /// </summary>
    public void BuyTexture(int value)
    {
        SoundManager.instance.ButtonClickSound();
        if (Vehicles.instance.VehicleState(current_vehicle) == 1)
        {
            if (UpdateTotalEarning(Vehicles.instance.vehicleInfos[current_vehicle].customizations[value].price, ArithmeticOperators.Subtract))
            {
                TexturePurchased(value);
            }
        }
        else
        {
            selectionUI.item_buy_state.SetActive(true);
        }
    }

    private void TexturePurchased(int value)
    {
        Vehicles.instance.TextureState(current_vehicle, value, 1);

        PurchasingUpdate(selectionUI.customization_buttons[value]);
    }

    public void TextureInstall(int value)
    {
        SoundManager.instance.ButtonClickSound();
        InstallingUpdate(selectionUI.customization_buttons, "CurrentTexture", value);
    }
    #endregion

    #region Engine
    /// <summary>
    /// Previews an engine by moving the property bars to that engine's values. Nothing is saved
    /// until EngineInstall.
    /// </summary>
    public void EngineSelect(int value)
    {
        SoundManager.instance.ButtonClickSound();
        BtnPress(selectionUI.engine_buttons, value, "Engine");

        VehicleEngineProperties(value);
    }

    public void BuyEngine(int value)
    {
        SoundManager.instance.ButtonClickSound();

        if (Vehicles.instance.VehicleState(current_vehicle) == 1)
        {
            // Button value is charged engine[value + 1].price because of the shifted engine slots,
            // while EngineState is stored under the button index.
            if (UpdateTotalEarning(Vehicles.instance.vehicleInfos[current_vehicle].engine[value + 1].price, ArithmeticOperators.Subtract))
            {
                Vehicles.instance.EngineState(current_vehicle, value, 1);

                PurchasingUpdate(selectionUI.engine_buttons[value]);
            }
        }
        else
        {
            selectionUI.item_buy_state.SetActive(true);
        }       
    }

    public void EngineInstall(int value)
    {
        SoundManager.instance.ButtonClickSound();
        InstallingUpdate(selectionUI.engine_buttons, "CurrentEngine", value);
    }
    #endregion

    #region Wheel & Accessories
    /// <summary>
    /// Shows or hides the wheel choices. The bool converts to 0 or 1, so wheel_arrow_sprite needs
    /// two entries: index 0 when hidden, 1 when shown.
    /// </summary>
    public void WheelOpenClose()
    {
        SoundManager.instance.ButtonClickSound();
        wheel_toggle = !wheel_toggle;

        for (int i = 0; i < selectionUI.wheel_buttons.Length; i++)
        {
            selectionUI.wheel_buttons[i].btn.SetActive(wheel_toggle);
        }

        selectionUI.wheel_arrow.sprite = selectionUI.wheel_arrow_sprite[System.Convert.ToInt32(wheel_toggle)];
    }

    /// <summary>
    /// Previews the wheel on the vehicle. Only WheelInstall saves the choice.
    /// </summary>
    public void WheelSelect(int value)
    {
        SoundManager.instance.ButtonClickSound();
        BtnPress(selectionUI.wheel_buttons, value, "Wheel");
        Vehicles.instance.WheelApply(current_vehicle, value);           // Apply Wheel
    }

    public void BuyWheel(int value)
    {
        SoundManager.instance.ButtonClickSound();

        // Like the other buy methods, this requires an owned vehicle and enough cash.
        if (Vehicles.instance.VehicleState(current_vehicle) == 1)
        {
            if (UpdateTotalEarning(Vehicles.instance.vehicleInfos[current_vehicle].wheels[value].price, ArithmeticOperators.Subtract))
            {
                WheelPurchased(value);
            }
        }
        else
        {
            selectionUI.item_buy_state.SetActive(true);
        }      
    }

    private void WheelPurchased(int value)
    {
        Vehicles.instance.WheelState(current_vehicle, value, 1);

        PurchasingUpdate(selectionUI.wheel_buttons[value]);
    }

    public void WheelInstall(int value)
    {
        SoundManager.instance.ButtonClickSound();
        InstallingUpdate(selectionUI.wheel_buttons, "CurrentWheel", value);
    }
    #endregion

    #region Accessories

    /// <summary>
    /// Resets the accessory panel to the saved install state: accessories with CurrentAccessory 1
    /// are shown with highlight and installed label, the rest are hidden, and all unbought preview
    /// toggles are cleared.
    /// </summary>
    private void AccessoriesButtonInfoSet()
    {
        bool active;

        for (int i = 0; i < selectionUI.accessories_buttons.Length; i++)
        {
            if (Vehicles.instance.CurrentAccessory(current_vehicle, i) == 1)
            {
                selectionUI.accessories_buttons[i].installed_btn.SetActive(false);
                selectionUI.accessories_buttons[i].installed_text.SetActive(true);
                active = true;
            }
            else
            {
                active = false;
            }
            selectionUI.accessories_buttons[i].installed_btn.SetActive(false);
            // With the toggle cleared, the next AccessoriesApply on an unbought accessory starts
            // by showing it.
            accessories_values[i] = false;
            Vehicles.instance.vehicleInfos[current_vehicle].accessories[i].accessory.SetActive(active);
            selectionUI.accessories_buttons[i].press.SetActive(active);
            selectionUI.accessories_buttons[i].buy_btn.SetActive(false);
            selectionUI.accessories_buttons[i].installed_text.SetActive(active);       // For Default Installed    
        }
    }

    /// <summary>
    /// For an owned accessory, an installed one is uninstalled and hidden, while an uninstalled one
    /// is shown with an install button but is saved only by AccessoriesInstall. For an unowned
    /// accessory, a preview is toggled and the buy button appears while it is previewed.
    /// </summary>
    public void AccessoriesApply(int value)
    {
        SoundManager.instance.ButtonClickSound();
        bool active = false;

        if (Vehicles.instance.AccessoryState(current_vehicle, value) == 1)
        {
            // Bought 

            if (Vehicles.instance.CurrentAccessory(current_vehicle, value) == 1)
            {
                // Installed - Now Uninstall It
                Vehicles.instance.CurrentAccessory(current_vehicle, value, 0);
                active = false;
            }
            else
            {
                active = true;
            }

            selectionUI.accessories_buttons[value].buy_btn.SetActive(false);
            selectionUI.accessories_buttons[value].installed_btn.SetActive(active);
            selectionUI.accessories_buttons[value].installed_text.SetActive(false);
        }
        else
        {
            // Not Bought - > Install => Uninstall, Setting
            accessories_values[value] = !accessories_values[value];

            active = accessories_values[value];

            selectionUI.accessories_buttons[value].buy_btn.SetActive(active);
            selectionUI.accessories_buttons[value].installed_btn.SetActive(false);
        }

        Vehicles.instance.vehicleInfos[current_vehicle].accessories[value].accessory.SetActive(active);       // Apply         ****  
        selectionUI.accessories_buttons[value].press.SetActive(active);
    }

    public void BuyAccessories(int value)
    {
        SoundManager.instance.ButtonClickSound();
    
        if (Vehicles.instance.VehicleState(current_vehicle) == 1)
        {
            if (UpdateTotalEarning(Vehicles.instance.vehicleInfos[current_vehicle].accessories[value].price, ArithmeticOperators.Subtract))
            {
                // If have enough cash
                Vehicles.instance.AccessoryState(current_vehicle, value, 1);
                // The labels are refreshed first so the bought slot loses its price.
                // AccessoriesApply then takes the owned branch, and the install button is forced
                // on whatever that branch set.
                ButtonInfoSet(selectionUI.accessories_buttons, Vehicles.instance.vehicleInfos[current_vehicle].accessories, "Accessories", "Accessories");          // Refresh Button Info

                // If already Bought then change the status according to recent one if Installed then Install 
                AccessoriesApply(value);
                selectionUI.accessories_buttons[value].installed_btn.SetActive(true);
            }
        }
        else
        {
            selectionUI.item_buy_state.SetActive(true);
        }
    }

    /// <summary>
    /// Only saves the installed flag and swaps the labels. It does not change whether the accessory
    /// object is visible.
    /// </summary>
    public void AccessoriesInstall(int value)
    {
        SoundManager.instance.ButtonClickSound();
        Vehicles.instance.CurrentAccessory(current_vehicle, value, 1);
        selectionUI.accessories_buttons[value].installed_btn.SetActive(false);
        selectionUI.accessories_buttons[value].installed_text.SetActive(true);
    }
    #endregion

    #region Free Coin
    public void FreeCash()
    {
        SoundManager.instance.ButtonClickSound();

        rewarded = RewardedVideo.FreeCash;
        WatchVideo();
    }

    /// <summary>
    /// isRewarded is cleared before the ad shows. Nothing happens while the ad plugin is not
    /// initialised.
    /// </summary>
    private void WatchVideo()
    {
        rewarded = RewardedVideo.FreeCash;

        if (PluginsInitialization.isPluginInitialized)
        {
            ConsoliAds.Instance.ShowRewardedVideo(3);
            PluginsInitialization.isRewarded = false;
        }
    }

    private void VideoComplete()
    {
        // Paying sets isRewarded and resets rewarded, so one video adds 1000 cash once even if the
        // completion event fires again.
        if (!PluginsInitialization.isRewarded && rewarded == RewardedVideo.FreeCash)
        {
            UpdateTotalEarning(1000, ArithmeticOperators.Add);
            rewarded = RewardedVideo.None;
            PluginsInitialization.isRewarded = true;
        }
    }

    #endregion
}

/// <summary>
/// How UpdateTotalEarning applies a price. None leaves cash unchanged and only refreshes the label.
/// </summary>
public enum ArithmeticOperators
{
    None,
    Add,
    Subtract
}

/// <summary>
/// Inspector references to the garage UI. The option and button arrays are indexed by the panel and
/// slot indices used above.
/// </summary>
[System.Serializable]
public class SelectionUI
{
    public Text total_earning;
    public Text vehicle_price;
    public Image vehicle_name;
    public Image options_title;
    public Image wheel_arrow;
    public GameObject vehicle_lock;
    public GameObject next_btn;
    public GameObject item_buy_state;
    public GameObject[] options;
    public Sprite[] options_sprites;
    public Sprite[] wheel_arrow_sprite;
    public ButtonUI[] customization_buttons;
    public ButtonUI[] engine_buttons;
    public ButtonUI[] wheel_buttons;
    public ButtonUI[] accessories_buttons;
    public PropertiesUI[] propertiesUI;
}

/// <summary>
/// The child objects of one slot button, whose visibility shows the highlighted, owned, buy and
/// installed states.
/// </summary>
[System.Serializable]
public class ButtonUI
{
    public GameObject btn;
    public GameObject press;
    public GameObject installed_text;
    public GameObject installed_btn;
    public GameObject buy_btn;
    public GameObject buy_text;
    public Text price;
}

/// <summary>
/// fillbar_limit is a 0 to 100 percentage target. fill_bar and text_counter_limit ease toward it
/// every frame.
/// </summary>
[System.Serializable]
public class PropertiesUI
{
    public Image fill_bar;
    public float fillbar_limit;
    public float text_counter_limit;
    public Text property_limit;
}
