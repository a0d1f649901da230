/*
 * Passes a move speed to its CharacterMotor, and Run toggles running, keeping its own run flag and
 * the motor's equal.
 */
using UnityEngine;

public class Character : MonoBehaviour
{
    public CharacterMotor motor;
    [HideInInspector] public bool run;

    public void SetMoveSpeed (float speed)
    {
        motor.moveSpeed = speed;
    }

    public void Run ()
    {
        run = !run;
        motor.running = run;
    }
}
