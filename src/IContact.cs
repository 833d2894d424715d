/*
 * Read-only view of one touch-like contact: its ID, phase, position and movement delta.
 */
using UnityEngine;

public interface IContact
{
    int ID
    {
        get;
    }

    TouchPhase Phase
    {
        get;
    }

    Vector2 Position
    {
        get;
    }

    Vector2 Delta
    {
        get;
    }
}
