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
            AsyncOperation async = Application.LoadLevelAsync("1");
            yield return async;
        }
        else if (TrackSelection.trackNo == 1)
        {
            AsyncOperation async = Application.LoadLevelAsync("2");
            yield return async;
        }
        else if (TrackSelection.trackNo == 2)
        {
            AsyncOperation async = Application.LoadLevelAsync("3");
            yield return async;
        }
        Debug.Log("Loading complete");

    }



}
