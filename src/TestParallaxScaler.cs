/*
 * A test setup that sets the parallax layer speeds once at Start from the world size times the
 * environment's x scale, and passes that same limit to the mover.
 */
using UnityEngine;
using Com.LuisPedroFonseca.ProCamera2D;

public class TestParallaxScaler : MonoBehaviour {

    public TestMover mover;
    public ProCamera2DParallax parallaxX;
    public ProCamera2DParallax parallaxY;
    public Transform Env;
    public float worldSize = 300;

    /// <summary>
    /// For example, worldSize 300 with an Env scale of 2 gives max 600, so a layer 150 wide gets
    /// speed (600 - 150) / 600 = 0.75.
    /// </summary>
    float max { get { return worldSize * Env.localScale.x; } }

    void Start ()
    {
        parallaxX.ParallaxLayers.ForEach(layer =>
        {
            ParallaxLayerSize size = layer.CameraTransform.GetComponentInChildren<ParallaxLayerSize>();
            if (size != null)
            {
                layer.Speed = (max - size.x) / (max);
            }
        });
        parallaxY.ParallaxLayers.ForEach(layer =>
        {
            ParallaxLayerSize size = layer.CameraTransform.GetComponentInChildren<ParallaxLayerSize>();
            if (size != null)
            {
                layer.Speed = (max - size.y) / (max);
            }
        });
        if (mover != null)
        {
            mover.SetMaxCood(max);
        }
    }
}
