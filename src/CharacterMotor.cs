/*
 * Moves the object along its Controller's direction each frame, doubled while running, until Die
 * stops it for good.
 */
using UnityEngine;

public class CharacterMotor : MonoBehaviour
{
    [HideInInspector] public bool running;
    [HideInInspector] public float moveSpeed;
    bool dead;
    Controller controller;

    void Awake ()
    {
        controller = GetComponent<Controller>();
    }

    void Update ()
    {
        if (dead) return;

        // With moveSpeed 5 and running, speed is 10, so a full axis moves 0.2 per 0.02 s frame.
        float speed = running ? moveSpeed*2 : moveSpeed;
        transform.position += controller.directionVector*speed*Time.deltaTime;
    }

    public void Die ()
    {
        dead = true;
    }
}
