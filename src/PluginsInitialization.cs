/*
 * On Start, initializes the shared ad instance and then sets the static initialized flag.
 */
using UnityEngine;

public class PluginsInitialization : MonoBehaviour
{
    public static bool isPluginInitialized;
    public static bool isRemoveAds;
    public static bool isRewarded;

    void Start()
    {
        ConsoliAds.Instance.initialize();
        isPluginInitialized = true;
    }
}
