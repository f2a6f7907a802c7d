/*
 * Uses the buff id as an index into buffIcons; out-of-range ids return null.
 */
using UnityEngine;

public class BuffsIconResources : MonoBehaviour
{
    public Sprite[] buffIcons;

    public Sprite GetBuffsIcon(short buffId)
    {
        if (buffId >= 0 && buffId < buffIcons.Length)
            return buffIcons[buffId];
        return null;
    }
}
