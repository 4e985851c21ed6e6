using UnityEngine;

/// <summary>
/// Marks the plugins initialized; isRemoveAds is the remove-ads purchase, which stays unset
/// until bought.
/// </summary>
public class PluginsInitialization : MonoBehaviour
{
    public static bool isPluginInitialized;
    public static bool isRemoveAds;

    void Awake()
    {
        isPluginInitialized = true;
    }
}
