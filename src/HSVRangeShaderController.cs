using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shifts the saturation and value of the object's graphic through its HSV range material; Init
/// picks the material up and hands it to the listeners.
/// </summary>
public class HSVRangeShaderController : MonoBehaviour
{
    public event Action<Material> OnMaterialUpdatedEvent;

    private Material material;

    private float saturation;

    private float value;

    public void Init()
    {
        var graphic = GetComponentInChildren<Graphic>();
        material = graphic.material;

        if (OnMaterialUpdatedEvent != null)
        {
            OnMaterialUpdatedEvent(material);
        }
    }

    /// <summary>
    /// -1 is fully grey, 0 leaves the colours as they are.
    /// </summary>
    public void SetSaturation(float saturation)
    {
        this.saturation = saturation;
    }

    /// <summary>
    /// Negative values darken, 0 leaves the brightness as it is.
    /// </summary>
    public void SetValue(float value)
    {
        this.value = value;
    }
}
