/*
 * Two seaweed modes, Danger as 0 (the default) and Harmless as 1.
 */
using UnityEngine;


namespace EatMe.SeaWeed
{
    public enum SeaWeedMode
    {
        Danger,
        Harmless
    }
}
