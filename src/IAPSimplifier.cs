/*
 * Binds a store button to a purchase and, every frame, checks whether the matching item is already
 * owned. Clicking passes inAppKey to Purchaser.instance.BuyProduct. Ownership is read from
 * DataStorage and Vehicles, mostly as values equal to 1. Once an item is owned, buy_status decides
 * whether to hide the button, hide a popup, or show a purchased sprite and lock the button.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Guarantees the Button that Start and the purchased state fetch with GetComponent.
/// </summary>
[RequireComponent(typeof(Button))]
public class IAPSimplifier : MonoBehaviour {

    public InAppItem item_name;
    public BuyStatus buy_status;

    public Image image_status;
    public Sprite purchased_sprite;

    public GameObject pop_up;

    public string inAppKey;

    /// <summary>
    /// Latches true once ownership is seen and is never reset, so the chosen buy_status action
    /// repeats every frame afterwards.
    /// </summary>
    bool buy;


	void Start () {
        GetComponent<Button>().onClick.AddListener(() =>
        {
            Debug.Log(" UHD Trying to purchase " + item_name);
            Purchaser.instance.BuyProduct(inAppKey);
        });
	}

    void Update()
    {

        if (!this.enabled) { return; }

        if (item_name == InAppItem.RemoveAds && DataStorage.instance.RemoveAds)
        {
            buy = true;
        }
        else if (item_name == InAppItem.RemoveTimer && DataStorage.instance.RemoveTimer == 1)
        {
            buy = true;
        }
        else if (item_name == InAppItem.UnlockAccessories && Vehicles.instance.UnlockAccessories() == 1)
        {
            buy = true;
        }
        else if (item_name == InAppItem.UnlockCustomization && Vehicles.instance.UnlockCustomization() == 1)
        {
            buy = true;
        }
        else if (item_name == InAppItem.UnlockEngineUpdate && Vehicles.instance.UnlockEngineUpdates() == 1)
        {
            buy = true;
        }
        else if((item_name == InAppItem.UnlockAllTrucks || item_name == InAppItem.UnlockTruckOffer) && Vehicles.instance.UnlockAllVehicles() == 1)
        {
            buy = true;
        }
        else if((item_name == InAppItem.UnlockAllLevels || item_name == InAppItem.UnlockLevelOffer) && DataStorage.instance.LevelRange == DataStorage.instance.total_levels)
        {
            buy = true;
        }
        else if(((item_name == InAppItem.UnlockCompleteGame || item_name == InAppItem.UnlockGameOffer) && DataStorage.instance.UnlockCompleteGame() == 1) || 
                (DataStorage.instance.RemoveAds && 
                DataStorage.instance.RemoveTimer == 1 &&
                Vehicles.instance.UnlockAccessories() == 1 &&
                Vehicles.instance.UnlockCustomization() == 1 &&
                Vehicles.instance.UnlockEngineUpdates() == 1 &&
                Vehicles.instance.UnlockAllVehicles() == 1 &&
                DataStorage.instance.LevelRange == DataStorage.instance.total_levels))
        {
            DataStorage.instance.UnlockCompleteGame(1);
            buy = true;
        }

        if (buy)
        {
            if(buy_status == BuyStatus.DisableButton)
            {
                this.gameObject.SetActive(false);
            }
            else if(buy_status == BuyStatus.DisablePopup)
            {
                // pop_up must be assigned when DisablePopup is chosen.
                pop_up.SetActive(false);
            }
            else if(buy_status == BuyStatus.PurchasedState)
            {
                image_status.sprite = purchased_sprite;
                transform.GetComponent<Button>().interactable = false;

            }
        }

        
    }

}

/// <summary>
/// Each Offer value is checked exactly like its matching Unlock value when ownership is tested.
/// </summary>
public enum InAppItem
{
    Get50K,
    RemoveAds,
    RemoveTimer,
    UnlockAllLevels,
    UnlockLevelOffer,
    UnlockAllTrucks,
    UnlockTruckOffer,
    UnlockCompleteGame,
    UnlockGameOffer,
    UnlockCustomization,
    UnlockEngineUpdate,
    UnlockAccessories
}

/// <summary>
/// The change Update applies to the UI once the item is owned.
/// </summary>
public enum BuyStatus
{
    DisableButton,
    DisablePopup,
    PurchasedState
}
