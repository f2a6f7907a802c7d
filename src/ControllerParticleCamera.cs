/*
 * Shows the particle camera object only while the game state is LOBBY or TABLE. It caches its own
 * transform on wake, and listens for state changes from Start until OnDestroy.
 */
using UnityEngine;
using Calleza.Enums;
using EatMe.GameState;
using BranoVex.Util;
using EatMe.Scripts.Util;

/// <summary>
/// Controller class for Particle Camera.
/// </summary>
public class ControllerParticleCamera : MonoSingleton<ControllerParticleCamera> {

    /// <summary>
    /// Transform of Camera.
    /// </summary>
    public Transform CameraTransform;
    
    protected override void Awake() {
        base.Awake();
        CameraTransform = transform;
    }

    private void Start() {
        Singleton<GameStateService>.Instance.OnGameStateUpdated += OnGameStateUpdated;
    }

    private void OnDestroy() {
        Singleton<GameStateService>.Instance.OnGameStateUpdated -= OnGameStateUpdated;
    }

    private void OnGameStateUpdated(GameState state) {
        // Deactivating does not run OnDestroy, so the handler stays subscribed and can turn the
        // object back on.
        gameObject.SetActive(state == GameState.LOBBY || state == GameState.TABLE);
    }
}
