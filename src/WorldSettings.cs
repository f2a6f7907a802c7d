/*
 * Holds world-tuning values as public fields editable in Unity's inspector.
 */
using UnityEngine;

public class WorldSettings : MonoBehaviour
{
	public int WorldSize = 300;
	/// <summary>
	/// Without inspector values, these floats stay zero.
	/// </summary>
	public float EatFoodScaleMultiplier;
	public float ScaleSpeedSlowMultiplier;
	public float CameraDistanceMutliplier;
}
