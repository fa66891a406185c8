/*
 * When enabled, shows zero to three trophy children for the current mode and level, from a stored
 * count keyed as "Trophies" plus the mode plus the level, e.g. "Trophies12" for mode 1, level 2.
 */
using UnityEngine;

public class LevelSelectionTrophy : MonoBehaviour {

	void OnEnable () {
        // A count of n turns on the first n of the three children and hides the rest; values
        // outside 0 to 3 leave the children as they were.
        if(PlayerPrefs.GetInt("Trophies"+ ModeSelection.m_modeNumber +LevelSelection.levelNumber)== 0)
        {
            for(int i=0;i<3;i++)
            {
                transform.GetChild(i).gameObject.SetActive(false);
            }
        }
        else if(PlayerPrefs.GetInt("Trophies" + ModeSelection.m_modeNumber +LevelSelection.levelNumber)==1)
        {
            transform.GetChild(0).gameObject.SetActive(true);
            transform.GetChild(1).gameObject.SetActive(false);
            transform.GetChild(2).gameObject.SetActive(false);
        }
        else if (PlayerPrefs.GetInt("Trophies" + ModeSelection.m_modeNumber + LevelSelection.levelNumber) == 2)
        {
            transform.GetChild(0).gameObject.SetActive(true);
            transform.GetChild(1).gameObject.SetActive(true);
            transform.GetChild(2).gameObject.SetActive(false);
        }
        else if (PlayerPrefs.GetInt("Trophies" + ModeSelection.m_modeNumber + LevelSelection.levelNumber) == 3)
        {
            transform.GetChild(0).gameObject.SetActive(true);
            transform.GetChild(1).gameObject.SetActive(true);
            transform.GetChild(2).gameObject.SetActive(true);
        }
    }
}
