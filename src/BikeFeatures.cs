/*
 * Holds the bike's grappler animator, trigger collider and grab camera; it has no behaviour of its
 * own.
 */
using UnityEngine;

public class BikeFeatures : MonoBehaviour
{
    public Animator GapplerAnim;
    public Collider GrapplerTrigger;
    public GameObject GrapCamera;
}
