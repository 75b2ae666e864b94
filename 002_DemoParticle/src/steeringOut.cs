/*
 * Holds a velocity and rotation together as one steering output.
 */
using UnityEngine;

struct steeringOut
{
    public Vector2 velocity;
    public Quaternion rotation;
};
