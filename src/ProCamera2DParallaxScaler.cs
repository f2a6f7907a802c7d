/*
 * When world data arrives, fits the ProCamera2D parallax layers and camera limits to the square
 * world. Each layer's speed comes from how its ParallaxLayerSize compares with half the world
 * width, and the numeric boundaries are placed at that half-width around the origin.
 */
using Com.LuisPedroFonseca.ProCamera2D;
using Calleza.Packets;
using UnityEngine;

public class ProCamera2DParallaxScaler : MonoBehaviour
{
    public ProCamera2DParallax ParallaxX;
    public ProCamera2DParallax ParallaxY;
    public ProCamera2DNumericBoundaries numbericBoundaries;
    private float worldScale;
    private float max;

    public void OnReceivedWorldData(WorldData worldData)
    {
        SetWorldSize(worldData.WorldWidthAndHeight);
    }

    void SetWorldSize(float WorldWidthAndHeight)
    {
        worldScale = 1f * WorldWidthAndHeight / 600;
        max = WorldWidthAndHeight / 2;
        ParallaxX.ParallaxLayers.ForEach(layer =>
        {
            ParallaxLayerSize size = layer.CameraTransform.GetComponentInChildren<ParallaxLayerSize>();
            if (size != null)
            {
                // For example, a world 600 wide gives max 300, so a layer 150 wide gets speed (300
                // - 150) / 300 = 0.5, and a layer as wide as max gets 0.
                layer.Speed = (max - size.x) / (max);
            }
        });
        ParallaxY.ParallaxLayers.ForEach(layer =>
        {
            ParallaxLayerSize size = layer.CameraTransform.GetComponentInChildren<ParallaxLayerSize>();
            if (size != null)
            {
                layer.Speed = (max - size.y) / (max);
            }
        });

        numbericBoundaries.BottomBoundary = -(max);
        numbericBoundaries.LeftBoundary = -(max);
        numbericBoundaries.RightBoundary = max;
    }
}
