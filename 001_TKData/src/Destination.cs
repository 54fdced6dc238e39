/*
 * Wraps a single world-space position as a movement target.
 */
using UnityEngine;

public class Destination
{
    public Vector3 position;

    public Destination(Vector3 pos)
    {
        position = pos;
    }
}
