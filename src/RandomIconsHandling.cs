/*
 * Fills a row of Image slots with distinct random icons drawn from the first maximum_icons
 * sprites, plays each slot's Animation, and reshuffles every 5 seconds while rotation is on.
 * link_index records which icon each slot shows, so GameLinks can open the matching URL from
 * links.
 */
using UnityEngine;
using UnityEngine.UI;

public class RandomIconsHandling : MonoBehaviour
{

    public int maximum_icons;
    public Image[] icon_positions;
    Animation[] anim;
    public Sprite[] icons;
    public string[] links;
    int[] link_index;
    bool update_icon;
    int count = 0;
    float time = 0;
    bool check = false;

    void Awake()
    {
        // The arrays are sized to the slots here, and each slot's Image is expected to carry an
        // Animation component.
        anim = new Animation[icon_positions.Length];
        link_index = new int[icon_positions.Length];
        for (int i = 0; i < anim.Length; i++)
        {
            anim[i] = icon_positions[i].GetComponent<Animation>();
        }
    }
    private void Update()
    {

        if (update_icon)
        {
            time += Time.deltaTime;
            // UpdateIcons resets time to 0, so this fires once every 5 seconds.
            if (time >= 5)
            {
                UpdateIcons();
            }
        }
    }

    public void StartUpdateIcon()
    {
        update_icon = true;
        UpdateIcons();
    }
    public void StopUpdateIcon()
    {
        update_icon = false;
    }
    public void UpdateIcons()
    {
        time = 0;
        for (int i = 0; i < icon_positions.Length; i++)
        {
            link_index[i] = -1;
            icon_positions[i].sprite = null;
            anim[i].Stop();
        }

        link_index[0] = -1;
        for (int i = 0; i < icon_positions.Length; i++)
        {

            link_index[i] = DuplicationCheck(i);
            icon_positions[i].sprite = icons[link_index[i]];
            anim[i].Play();

        }

    }

    /// <summary>
    /// Draws a random index from 0 to maximum_icons - 1 that no earlier slot uses. The inner loop
    /// ends at j = -1 when nothing matched; a match sets j to -1 and the decrement leaves -2, which
    /// forces another draw. E.g. with earlier slots [3, 5] and a draw of 5, j ends at -2 and the
    /// draw repeats.
    /// </summary>
    public int DuplicationCheck(int index)
    {
        bool check = true;
        int num = 0;
        if (index == 0)
        {
            num = Random.Range(0, maximum_icons);
        }
        while (check && index > 0)
        {
            num = Random.Range(0, maximum_icons);
            int j = index - 1;
            for (; j >= 0; j--)
            {
                if (num == link_index[j])
                    j = -1;

            }
            if (j == -1)
            {

                check = false;
            }
        }
        return num;
    }
    /// <summary>
    /// The names "1" to "3" open the links for slots 0 to 2.
    /// </summary>
    public void GameLinks(string name)
    {
        if (name == "1")
        {
            Application.OpenURL(links[link_index[0]]);
        }
        else if (name == "2")
        {
            Application.OpenURL(links[link_index[1]]);
        }
        else if (name == "3")
        {
            Application.OpenURL(links[link_index[2]]);
        }

    }

}
