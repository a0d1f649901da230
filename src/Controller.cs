/*
 * Each frame turns the Horizontal and Vertical axes into a ground-plane direction in x and z, with
 * y kept at zero.
 */
using UnityEngine;

public class Controller : MonoBehaviour
{
    [HideInInspector] public float damage;
    [HideInInspector] public Vector3 directionVector;

    void Update ()
    {
        directionVector = new Vector3(Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical"));
    }
}
