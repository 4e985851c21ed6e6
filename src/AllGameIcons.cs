using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Cross-promotion icons: while changing, each image gets a sprite picked at random every
/// changeInterval seconds.
/// </summary>
public class AllGameIcons : MonoBehaviour
{
    public static AllGameIcons instance;
    public Image[] icons;
    public Sprite[] sprites;
    public float changeInterval = 2;

    void Awake()
    {
        instance = this;
    }

    public void ChangeRandomIcons()
    {
        InvokeRepeating("ChangeIcons", 0, changeInterval);
    }

    public void StopChangingIcons()
    {
        CancelInvoke();
    }

    void ChangeIcons()
    {
        for (int i = 0; i < icons.Length; i++)
        {
            icons[i].sprite = sprites[Random.Range(0, sprites.Length)];
        }
    }
}
