/*
 * Moves every renderer under this object onto the sorting layer named by Layer and shifts its
 * sorting order by a common offset. Start records each renderer's original sortingOrder and skips
 * the one ignored sprite renderer. UpdateRenderers then adds the offset to those stored bases, so
 * repeated calls replace the offset instead of piling it up.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ControllerLayer : MonoBehaviour {

    public EatMe.Layering.RenderingLayer Layer;

    [SerializeField] private SpriteRenderer ingoredSpriteRenderer;

    /// <summary>
    /// Maps each renderer to its sortingOrder at registration; offsets are always added to this
    /// base.
    /// </summary>
    private Dictionary<Renderer, int> renderers;

    public int CurrentLayer { get; private set; }

    void Start()
    {
        renderers = new Dictionary<Renderer, int>();
        var allRenderers = GetComponentsInChildren<Renderer>(true);
        foreach (var renderer in allRenderers)
        {
            if (ingoredSpriteRenderer != null  
                && renderer.GetInstanceID() == ingoredSpriteRenderer.GetInstanceID())
            {
                continue;
            }            
            renderers.Add(renderer, renderer.sortingOrder);
        }

        if (ingoredSpriteRenderer == null)
        {
            Debug.LogWarning("Ignored sprite renderer is null but should be pointed to the arrow pointer!");
        }

        CurrentLayer = 0;
    }

    /// <summary>
    /// Must run after Start, because the dictionary is created there; a renderer that is already
    /// registered makes Dictionary.Add throw.
    /// </summary>
    public void AddSpriteRenderers(Renderer[] arr)
    {
        Array.ForEach(arr, delegate (Renderer spriteRenderer)
        {
            renderers.Add(spriteRenderer, spriteRenderer.sortingOrder);
        });
    }

    public void UpdateRenderers(int layer)
    {
        // Before Start or with no renderers this does nothing, and CurrentLayer keeps its old
        // value.
        if (renderers != null && renderers.Any())
        {
            CurrentLayer = layer;
            foreach (var pair in renderers)
            {
                // Destroyed renderers stay in the dictionary; Unity's overloaded null check skips
                // them.
                if (pair.Key != null)
                {
                    pair.Key.sortingLayerName = Layer.ToString();
                    // Example: a renderer stored with order 3 gets 23 for layer 20, and a later
                    // call with 0 puts it back to 3.
                    pair.Key.sortingOrder = pair.Value + layer;
                }
            }
        }
    }
}
