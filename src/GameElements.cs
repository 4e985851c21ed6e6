using UnityEngine;

/// <summary>
/// Base of the scene's scripts, giving them the scene's GameApplication.
/// </summary>
public class GameElements : MonoBehaviour
{
    public GameApplication game
    {
        get { return FindObjectOfType<GameApplication>(); }
    }
}
