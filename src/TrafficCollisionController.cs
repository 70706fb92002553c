/*
 * Freezes traffic cars tagged ET_AI that enter this trigger by making their bodies kinematic, and
 * releases them on exit; collision records whether one is held.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class TrafficCollisionController : MonoBehaviour
{
    [HideInInspector()]
    public bool collision = false;


    void OnTriggerEnter(Collider other) {
        if (other.gameObject.tag == "ET_AI") {
            other.gameObject.GetComponent<Rigidbody> ().isKinematic = true;
            collision = true;
        }
    }

    void OnTriggerExit(Collider other) {
        if (other.gameObject.tag == "ET_AI") {
            other.gameObject.GetComponent<Rigidbody> ().isKinematic = false;
            collision = false;
        }
    }
}
