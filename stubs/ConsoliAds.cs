// Stand-in for the ConsoliAds ad SDK (outside code that no registry serves): no ad is shown. A rewarded
// video counts as watched, and its completion comes on the next frame, never inside ShowRewardedVideo.
using System;
using UnityEngine;

public class ConsoliAds : MonoBehaviour
{
    public static ConsoliAds Instance;
    public static event Action onRewardedVideoAdCompletedEvent;
    public string rateUsURL, moreFunURL;

    void Awake() { Instance = this; }

    public void initialize() { Debug.Log("Banner shown"); }
    public void HideBanner() { Debug.Log("Banner hidden"); }
    public void LoadRewarded(int sceneIndex) { }

    public void ShowRewardedVideo(int sceneIndex)
    {
        Debug.Log("Rewarded video watched");
        Engine.nextFrame += () => onRewardedVideoAdCompletedEvent?.Invoke();
    }

    public string RateUsURL() => rateUsURL;
    public string MoreFunURL() => moreFunURL;
}
