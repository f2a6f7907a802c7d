using System.Linq;
using UnityEngine;

/// <summary>
/// Sizes a particle effect to what it hangs on (a fish's scale, a seaweed, a skill's radius) and
/// tells whether its particles still play.
/// </summary>
public class particleSize : MonoBehaviour
{
    /// <summary>
    /// True while any particle system of the effect still has particles to show.
    /// </summary>
    public bool IsAlive
    {
        get { return GetComponentsInChildren<ParticleSystem>().Any(particles => particles.IsAlive()); }
    }

    /// <summary>
    /// The effect is scaled as a whole, e.g. a size of 2 doubles it.
    /// </summary>
    public void SetParticleSize(float size)
    {
        transform.localScale = Vector3.one * size;
    }
}
