using UnityEngine;

/// <summary>
/// On each level's object: ends the level's two animations by hiding them.
/// </summary>
public class LevelWise : MonoBehaviour
{
    public GameObject Anim1;
    public GameObject Anim2;

    public void SkipAnim1()
    {
        Anim1.SetActive(false);
    }

    public void SkipAnim2()
    {
        Anim2.SetActive(false);
    }
}
