using UnityEngine;

/// <summary>
/// The level menu's choice, read by the gameplay scene when it loads.
/// </summary>
public class LevelSelection : MonoBehaviour
{
    public static int levelSelected;
}
