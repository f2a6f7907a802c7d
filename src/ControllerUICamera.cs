using EatMe.Scripts.Util;
using UnityEngine;

/// <summary>
/// Controller class for UICamera.
/// </summary>
public class ControllerUICamera : MonoSingleton<ControllerUICamera> {
    /// <summary>
    /// Reference for UI Camera component.
    /// </summary>
    [HideInInspector]
    public Camera Camera;

    protected override void Awake() {
        base.Awake();
        // Filled in Awake, so it is only valid after this object has woken; it is hidden from the
        // Inspector because it is always overwritten here.
        Camera = GetComponent<Camera>();
    }
}
