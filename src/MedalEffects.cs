using UnityEngine;

/// <summary>
/// Particle effect shown behind the medal of a first, second or third place on the game-over
/// screen.
/// </summary>
public class MedalEffects : MonoBehaviour
{
    /// <summary>
    /// Shows and plays the effect, or stops and hides it.
    /// </summary>
    public void PlayActive(bool active)
    {
        gameObject.SetActive(active);
        foreach (ParticleSystem particles in GetComponentsInChildren<ParticleSystem>(true))
        {
            if (active)
            {
                particles.Play();
            }
            else
            {
                particles.Stop();
            }
        }
    }
}
