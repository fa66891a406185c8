/*
 * Runs the loading screen: it hides the ad banner, starts the icon rotation, then asynchronously
 * loads the race scene named "1", "2" or "3" for track 0, 1 or 2.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Loading : MonoBehaviour {

    public RandomIconsHandling random_icon;
    private void Awake()
    {
        if (PluginsInitialization.isPluginInitialized)
            ConsoliAds.Instance.HideBanner();
    }
    IEnumerator Start ()
    {
        random_icon.StartUpdateIcon();

        if (TrackSelection.trackNo == 0)
        {
            yield return Application.LoadLevelAsync("1");
        }
        else if (TrackSelection.trackNo == 1)
        {
            yield return Application.LoadLevelAsync("2");
        }
        else if (TrackSelection.trackNo == 2)
        {
            yield return Application.LoadLevelAsync("3");
        }
        // Also reached when trackNo is outside 0 to 2, in which case no scene was loaded.
        Debug.Log("Loading complete");

    }



}
