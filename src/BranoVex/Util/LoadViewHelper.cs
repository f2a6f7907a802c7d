/*
 * Instantiates view prefabs from Resources and parents them under a tagged scene object.
 * LoadPrefab<V> derives the prefab path from the view type's name. GetParentViewGameobject
 * resolves each parent tag once and caches the result in a static dictionary for later loads.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BranoVex.Util
{
    public class LoadViewHelper
    {
        private const string VIEW_PREFAB_PREFIX_PATH = "Views/";

        /// <summary>
        /// Maps each requested tag to the object found for it, or to the default-tag object when
        /// the tag matched nothing. A failed lookup is therefore searched for and warned about only
        /// once.
        /// </summary>
        private static readonly Dictionary<string, GameObject> parentViewObjects = new Dictionary<string, GameObject>();
        private const string DEFAULT_PARENT_VIEW_TAG = "DefaultInterface";

        public LoadViewHelper() {}

        private static GameObject GetParentViewGameobject(string parentTag)
        {
            GameObject parentViewObject;
            if (!parentViewObjects.TryGetValue(parentTag, out parentViewObject))
            {
                parentViewObject = GameObject.FindGameObjectWithTag(parentTag);
                parentViewObjects[parentTag] = parentViewObject;

                if (parentViewObject == null)
                {
                    parentViewObject = GameObject.FindGameObjectWithTag(DEFAULT_PARENT_VIEW_TAG);
                    parentViewObjects[parentTag] = parentViewObject;
                    Debug.LogWarningFormat("LoadViewHelper Failed to find parent with tag : {0}", parentTag);
                }
            }
            return parentViewObject;
        }

        public static V LoadPrefab<V>(string parentViewTag = DEFAULT_PARENT_VIEW_TAG) where V : IView
        {
            // For a view type named ScoreView this loads the Resources path Views/ScoreView. A
            // missing prefab throws CannotFindViewException carrying that path.
            string viewPath = VIEW_PREFAB_PREFIX_PATH + typeof(V).Name;
            var viewPrefab = Resources.Load<GameObject>(viewPath);
            if (viewPrefab == null)
            {
                throw new CannotFindViewException(viewPath);
            }
            var createdObject = GameObject.Instantiate(viewPrefab);
            // Passing false for worldPositionStays keeps the prefab's local layout relative to the
            // new parent.
            createdObject.transform.SetParent(GetParentViewGameobject(parentViewTag).transform, false);
            return createdObject.GetComponent<V>();
        }

        public static GameObject GetDefaultParentViewGameObject()
        {
            return GetParentViewGameobject(DEFAULT_PARENT_VIEW_TAG);
        }

        private class CannotFindViewException : Exception
        {
            public CannotFindViewException(string viewPath) : base(viewPath)
            {
            }
        }
    }
}
