using UnityEngine;

/// <summary>
/// Flashes the bike's police lights, switching between the two every flashInterval seconds while
/// enabled; both are off while disabled.
/// </summary>
public class PoliceLights : MonoBehaviour
{
    public GameObject light1;
    public GameObject light2;
    public float flashInterval = 0.25f;
    float sinceSwitch;

    void Update()
    {
        sinceSwitch += Time.deltaTime;
        if (sinceSwitch >= flashInterval)
        {
            sinceSwitch = 0;
            light1.SetActive(!light1.activeSelf);
            light2.SetActive(!light1.activeSelf);
        }
    }

    void OnDisable()
    {
        light1.SetActive(false);
        light2.SetActive(false);
    }
}
