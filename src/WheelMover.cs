/*
 * Spins this transform every frame by turnSpeed times direction degrees about each ticked axis;
 * the step is per frame rather than per second, so the speed depends on frame rate.
 */
using UnityEngine;

public class WheelMover : MonoBehaviour
{
    [Header("Select any of rotation axis")]
    public bool X;
    public bool Y;
    public bool Z;
    public float turnSpeed = 10f;
    public float direction = 1;

    void Update()
    {
        if (X)
        {
            transform.Rotate(turnSpeed * direction, 0, 0);
        }

        if (Y)
        {
            transform.Rotate(0, turnSpeed * direction, 0);

        }
        if (Z)
        {
            transform.Rotate(0, 0, turnSpeed * direction);

        }
    }
}
