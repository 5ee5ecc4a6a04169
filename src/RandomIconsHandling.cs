using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RandomIconsHandling : MonoBehaviour {

    public GameObject button_parent;
    public IconInfo[] icon_info;

    Image[] icon_positions; //the buttons where the icons are displayed
    Animation[] anim;
    int[] link_index; //index info of the icons and the buttons
    int icons_count; //the count of the ad icons

    private void Awake()
    {
        button_parent.transform.GetComponent<Icons>().random_icons = this;
        icon_positions = new Image[button_parent.transform.childCount];
        anim = new Animation[icon_positions.Length];

        link_index = new int[icon_positions.Length];
        icons_count = icon_info.Length;

        for (int i = 0; i < icon_positions.Length; i++)
        {
            icon_positions[i] = button_parent.transform.GetChild(i).GetComponent<Image>();
            anim[i] = icon_positions[i].GetComponent<Animation>();
            Button btn = button_parent.transform.GetChild(i).GetComponent<Button>();
            // The button name stores its slot index, which the click handler reads back.
            btn.name = i.ToString();
            btn.onClick.AddListener(() => { GameLinks(System.Convert.ToInt32(btn.name)); });
        }
    }

    public void StartUpdateIcon()
    {
        if (icon_info.Length != 0)
            UpdateIcons();
    }

    public void StopUpdateIcon()
    {
        StopAllCoroutines();
    }



    IEnumerator waitForUpdate()
    {
        yield return new WaitForSeconds(5f);
        UpdateIcons();
    }

    public void UpdateIcons()//change the icon on the buttons
    {
        for (int i = 0; i < icon_positions.Length; i++)//set default link index and clear the icons
        {
            // -1 matches no icon, so stale indices from the last cycle never count as duplicates.
            link_index[i] = -1;
            icon_positions[i].sprite = null;
            anim[i].Stop();
        }
        link_index[0] = -1;
        for (int i = 0; i < icon_positions.Length; i++)
        {
            link_index[i] = DuplicationCheck(i);//get a non-duplicated icon index

            icon_positions[i].sprite = icon_info[link_index[i]].icon;//assign the new icons to the icon positions
            anim[i].Play();
        }
        // Each update schedules the next, cycling icons every 5 seconds until StopAllCoroutines.
        StartCoroutine(waitForUpdate());
    }

    /// <summary>
    /// Needs at least as many icons as buttons; otherwise no unused index exists and the loop keeps
    /// retrying.
    /// </summary>
    public int DuplicationCheck(int index)//check duplication icons
    {
        bool searching = true;
        int icon_index = 0;
        if (index == 0) icon_index = Random.Range(0, icons_count);//get random index
        while (searching && index > 0)
        {
            icon_index = Random.Range(0, icons_count);
            int i = index - 1;
            for (; i >= 0; i--)
            {
                if(icon_index == link_index[i])
                {
                    i = -1;
                }
            }

            // A match sets i to -1 and the loop's i-- turns it into -2, so -1 here means no
            // earlier slot holds icon_index.
            if (i == -1)
                searching = false;
        }
        
        return icon_index;
    }

    public void GameLinks(int index)//when click the game icons
    {
        Application.OpenURL(icon_info[link_index[index]].link);
    }
}

[System.Serializable]
public class IconInfo
{
    public Sprite icon;
    public string link;
}
