/*
 * Lobby fish preview that keeps one instantiated prefab per FishType as a child of this object and
 * shows only the current one. SetFish swaps the visible fish and caches its UICharacterController,
 * which the animation, skin and color calls then drive. Those calls do nothing while no controller
 * is cached. SetGray adds an HSV controller on first use, and UnloadFishIcon releases and destroys
 * every cached fish.
 */
using System.Collections;
using System.Collections.Generic;
using EatMe.Character;
using EatMe.Util;
using BranoVex.Util;
using UnityEngine;
using UnityEngine.UI;

public class FishIcon : MonoBehaviour
{
    protected Dictionary<FishType, GameObject> fishs;
    
    protected GameObject currentFish;
    
    protected FishType       fishType;

    protected bool           playAnimation = true;
    public    GameObject     Fish { get { return currentFish; } }
    public    int            FishId { get { return (int) fishType; } }

    protected UICharacterController UICharacterController;
    protected Animator              animator;
    protected HSVRangeShaderController HSVRange;

    /// <summary>
    /// The flag is stored even when no Animator is present.
    /// </summary>
    public void PlayAnimation(bool flag = true)
    {
        playAnimation = flag;
        if (animator != null)
        {
            animator.enabled = flag;
        }
    }

    public void PlayEatAnimation()
    {
        if (UICharacterController != null)
        {
            UICharacterController.PlayEatAnimation();
        }
    }

    /// <summary>
    /// Starts the controller's evolve animation, then after a 1.13 second wait applies the new
    /// evolution with the current skin; nothing happens before a fish is set.
    /// </summary>
    public void PlayEvoAnimation(sbyte evoId)
    {
        if (UICharacterController != null)
        {
            UICharacterController.PlayEvoAnimation();
            StartCoroutine(StartEvoAnimation(evoId));
        }
    }

    protected IEnumerator StartEvoAnimation(sbyte evoId)
    {
        yield return new WaitForSeconds(1.13f);
        UICharacterController.SetEvolution(evoId, UICharacterController.ActiveSkinId, true);
    }

    /// <summary>
    /// Passing true sets saturation to -1 and value to -0.1; passing false resets both to 0.
    /// </summary>
    public void SetGray(bool flag)
    {
        InitHSVRange();
        HSVRange.SetSaturation(flag ? -1 : 0);
        HSVRange.SetValue(flag ? -0.1f : 0f);
    }

    /// <summary>
    /// The object is swapped only when no fish is shown or the type changes, and the previous fish
    /// is hidden. Evolution and skin are reapplied and the eat animation plays on every call.
    /// </summary>
    public void SetFish(FishType fish, sbyte evolution = 0, int skinId = 0)
    {
        if (currentFish == null || fish != fishType)
        {
            if (currentFish != null)
            {
                currentFish.SetActive(false);
            }
            currentFish = GetFish(fish);
            currentFish.SetActive(true);
            fishType = fish;
            UICharacterController = currentFish.GetComponent<UICharacterController>();
        }
        UICharacterController.SetEvolution(evolution, skinId, false);
        UICharacterController.PlayEatAnimation();
    }

    public void SetSkin(int skinId)
    {
        if (UICharacterController != null)
        {
            UICharacterController.SetSkinId(skinId);
        }
    }

    public void SetColor(Color color)
    {
        if (UICharacterController != null)
        {
            UICharacterController.SetColor(color);
        }
    }

    public void PlayEatingAnimation()
    {
        if (UICharacterController != null)
        {
            UICharacterController.PlayEatAnimation();
        }
    }

    /// <summary>
    /// Releases each cached type's prefab from LobbyFishResources, unloads its assets and destroys
    /// it, then clears the cache so a later SetFish instantiates again.
    /// </summary>
    public void UnloadFishIcon ()
    {
        if (fishs != null && fishs.Count > 0)
        {
            foreach (FishType key in fishs.Keys)
            {
                Singleton<LobbyFishResources>.Instance.ReleasePrefab(key);
                var uiCharacterController  = fishs[key].GetComponent<UICharacterController>();
                uiCharacterController.UnloadAsset();
                Destroy(fishs[key]);
            }
            UICharacterController = null;
            currentFish = null;
            fishs.Clear();
        }
    }

    /// <summary>
    /// Reads the component from currentFish, so a fish must be set first.
    /// </summary>
    public UICharacterController GetUiCharacterController()
    {
        return currentFish.GetComponent<UICharacterController>();
    }

    protected void OnMaterialUpdated (Material material) {}



    /// <summary>
    /// Creates the cache on first use and instantiates each type's prefab only once, reusing it
    /// afterwards.
    /// </summary>
    protected GameObject GetFish(FishType fish)
    {
        if (fishs == null)
        {
            fishs = new Dictionary<FishType, GameObject>();
        }
        GameObject fishGo = null;
        if (!fishs.TryGetValue(fish, out fishGo))
        {
            fishGo = GameObjectUtil.InstantiatePrefabInChildren(gameObject, Singleton<LobbyFishResources>.Instance.GetPrefab(fish));
            fishs.Add(fish, fishGo);
        }
        return fishGo;

    }

    /// <summary>
    /// The controller is added once and reused, but Init runs on every call.
    /// </summary>
    protected void InitHSVRange()
    {
        if (HSVRange == null)
        {
            HSVRange = gameObject.AddComponent<HSVRangeShaderController>();
            HSVRange.OnMaterialUpdatedEvent += OnMaterialUpdated;
        }
        HSVRange.Init();
    }
}
