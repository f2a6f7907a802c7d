using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Helpers for building UI from prefabs and for spreading work over frames.
/// </summary>
public static class GameObjectUtil
{
    /// <summary>
    /// Instantiates prefab (a GameObject or a component on one) as the last child of parent,
    /// keeping the prefab's local position and scale.
    /// </summary>
    public static T InstantiatePrefabInChildren<T>(this GameObject parent, T prefab) where T : Object
    {
        T created = Object.Instantiate(prefab);
        Transform createdTransform = created is GameObject ? (created as GameObject).transform : (created as Component).transform;
        createdTransform.SetParent(parent.transform, false);
        return created;
    }

    /// <summary>
    /// Creates an empty GameObject named after T under parent and adds a T to it.
    /// </summary>
    public static T CreateComponentPanelInChildren<T>(GameObject parent) where T : Component
    {
        GameObject panel = new GameObject(typeof(T).Name);
        panel.transform.SetParent(parent.transform, false);
        return panel.AddComponent<T>();
    }

    /// <summary>
    /// Coroutine that runs action on the items, at most maxBatchSize of them per frame. tag names
    /// the work; it is not used here.
    /// </summary>
    public static IEnumerator ExecuteInBatches<T>(IEnumerable<T> list, Action<T> action, int maxBatchSize = 10, string tag = "")
    {
        int countInBatch = 0;
        // A copy, so the action may change the source collection.
        foreach (T item in new List<T>(list))
        {
            if (countInBatch >= maxBatchSize)
            {
                countInBatch = 0;
                yield return null;
            }
            action(item);
            countInBatch++;
        }
    }
}
