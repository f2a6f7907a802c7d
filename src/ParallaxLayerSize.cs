/*
 * Holds layer dimensions set in the inspector, which the parallax scalers read through x and y.
 */
using UnityEngine;

public class ParallaxLayerSize : MonoBehaviour
{
    public Vector2 size;

    public float x { get { return size.x; } }

    public float y { get { return size.y; } }
}
