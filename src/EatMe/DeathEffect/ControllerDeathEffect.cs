/*
 * Pooled death effect keyed by the id passed to SetData, which FishDeathEffectSpawner uses to find
 * it. Visibility toggles the renderer and animator instead of the GameObject. DisableDeathEffect
 * hands the item back to the spawner's pool after an optional delay.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using EatMe.Pool;
using UnityEngine;

namespace EatMe.DeathEffect {
    public class ControllerDeathEffect : MonoBehaviour, IPoolItem<DeathData> {
        long id;
        public Animator animator;
        public MeshRenderer renderer;

        public long Id {
            get {
                return id;
            }
        }

        public event Action OnDestroyed;

        public void SetData(DeathData data) {
            this.id = data.id;
        }

        public void SetSize(Vector3 size) {
            this.transform.localScale = size;
            // Rebind resets the animator so the effect replays from the start at its new scale.
            this.animator.Rebind();
        }
        public void DisableDeathEffect(float delay = 0f) {
            StartCoroutine(DisableEffect(delay));
        }

        IEnumerator DisableEffect(float delay) {
            yield return new WaitForSeconds(delay);
            FishDeathEffectSpawner.GetInstance().RemoveDeathEffect(this.id);
        }

        public void SetActive(bool flag) {
            this.renderer.enabled = flag;
            animator.enabled = flag;
        }
    }
}
