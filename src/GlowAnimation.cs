/*
 * Pulses an Image's alpha along the positive half of sin(time × speed), so the image is fully
 * transparent for half of each 2π/speed-second cycle; reverse flips the halves.
 */
using UnityEngine.UI;
using UnityEngine;

public class GlowAnimation : MonoBehaviour
{
	public Image image;
	public bool reverse;
	
	Color color;
	float alpha;
	float sin;
	public float speed = 1f;


	public bool randomSpeed;

	

	void Start ()
	{
		alpha = 0f;
		color = image.color;
		color.a = alpha;
		image.color = color;
		if (randomSpeed)
		{
			// Picks a speed from 1 to max(speed, 1) + 0.1; for example, speed 1 gives 1 to 1.1.
			float maxSpeed = speed > 1f ? speed : 1f;
			maxSpeed += 0.1f;
			speed = Random.Range(1f, maxSpeed);
		}
	}

	void Update ()
	{
		
		sin = Mathf.Sin(Time.time * speed) * (reverse ? -1 : 1);
		alpha = Mathf.Clamp01(sin);
		color.a = alpha;
		image.color = color;
	}
}
