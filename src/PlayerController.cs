/*
 * Steers this object each frame: Horizontal turns it up to 100 degrees a second, and Vertical
 * moves it up to 5 units a second.
 */
using UnityEngine;

public class PlayerController : GameElements
{
    void Update()
    {
        float rotation = Input.GetAxis("Horizontal") * Time.deltaTime*100;
        float translation = Input.GetAxis("Vertical") * Time.deltaTime*5;
        transform.Rotate(0, rotation, 0);
        transform.Translate(0, 0, translation);
    }
}
