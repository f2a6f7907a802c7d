/*
 * Loads a view of type V on the first Initialize call, choosing the prefab by parentViewTag;
 * subclasses can override the tag and the load and unload hooks.
 */
using UnityEngine;

namespace BranoVex.Util
{
    public abstract class Controller<V> where V : IView
    {
        protected V View;
        
        protected Controller()
        {
            
        }

        protected virtual string parentViewTag
        {
            get { return string.Empty; }
        }

        public virtual void Initialize()
        {
            if (View == null)
            {
                LoadView();
            }
        }

        internal virtual void LoadView()
        {
            // An empty tag, which is what the base property returns, selects the default prefab
            // name.
            if (string.IsNullOrEmpty(parentViewTag))
            {
                View = LoadViewHelper.LoadPrefab<V>("DefaultInterface");
            }
            else
            {
                View = LoadViewHelper.LoadPrefab<V>(parentViewTag);
            }
        }

        internal virtual void UnloadView()
        {

        }
    }
}
