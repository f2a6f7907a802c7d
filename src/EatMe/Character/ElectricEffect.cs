/*
 * Starts or stops a particle system through SetActive and forwards size changes to its
 * particleSize component.
 */
using UnityEngine;

namespace EatMe.Character
{
	public class ElectricEffect : MonoBehaviour
	{
		public ParticleSystem particleSystem;
		public particleSize particleSize;
		
		public void SetActive(bool flag)
		{
			if (flag)
			{
				particleSystem.Play();
			} else
			{
				particleSystem.Stop();
			}
		}

		public void SetParticleSize(float size)
		{
			this.particleSize.SetParticleSize(size);
		}
	}
}
