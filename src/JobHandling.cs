using UnityEngine;
using UnityEngine.UI;

public class JobHandling : MonoBehaviour {

    public DeliveryTask[] delivery_tasks;
    public Button[] buttons;
    public Sprite[] button_unpress_sprites;

    int max_delivery_items;

    int limit;

    void Start()
    {
        GamePlayInfo.instance.ui_manager.Dialogue(DialogueType.DeliveryTaskOption, true);

        // Assumes item_info and button_unpress_sprites have at least one entry per DeliveryItems
        // value.
        max_delivery_items = System.Enum.GetValues(typeof(DeliveryItems)).Length;

        // Keeps drawing random items until max_option_limit buttons are filled; if fewer available
        // items (state true) exist than the limit, this never ends.
        while (limit < delivery_tasks[LevelSelection.current_level].max_option_limit)
        {
            int item = Random.Range(0, max_delivery_items);

            // Acts as an if: clearing state makes the loop run once, and a used item is skipped on
            // later draws.
            while (delivery_tasks[LevelSelection.current_level].item_info[item].state)
            {
                delivery_tasks[LevelSelection.current_level].item_info[item].state = false;

                buttons[limit].gameObject.SetActive(true);

                buttons[limit].transform.GetComponent<Image>().sprite = button_unpress_sprites[item];

                Button btn = buttons[limit];

                // The item index goes in the button name so the listener reads the value it was
                // given.
                btn.name = item.ToString(); // setting the value in the name

                btn.onClick.AddListener(() => {

                    ItemActivate(System.Convert.ToInt32(btn.name)); // converting the name value to int because we named it with int in the previous step

                }); 

                limit++;


            }

        }

    }

    /// <summary>
    /// value is the DeliveryItems index chosen for this run.
    /// </summary>
    void ItemActivate(int value)
    {
        GamePlayInfo.instance.ui_manager.StartGame();

        GamePlayInfo.instance.vehicle_setting.BackPartLuggageSet(value); // Adds items into the trailer

        GamePlayInfo.instance.ui_manager.JobTitle(value);
        
    }

}

[System.Serializable]
public class DeliveryTask
{
    public int max_option_limit;
    public DeliveryItemsInfo[] item_info;
}

[System.Serializable]
public class DeliveryItemsInfo
{
    public DeliveryItems item_name; // name of the back item
    /// <summary>
    /// True means the item is still available to be offered.
    /// </summary>
    public bool state; // item state if its already added or not
}

// 0 to 3 are loose loads, 4 is the container.
public enum DeliveryItems
{
    Wood,
    Pipes,
    Bricks,
    Boxes,
    Container
}
