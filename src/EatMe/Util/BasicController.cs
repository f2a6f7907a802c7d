/*
 * Base controller for BasicView screens. It loads the view lazily when first activated, raises
 * OnViewLoaded after each load, and destroys and clears the view on unload.
 */
using System;
using BranoVex.Util;
using UnityEngine;

namespace EatMe.Util
{
    public abstract class BasicController<V> : Controller<V> where V : BasicView
    {
        public event Action<BasicView> OnViewLoaded; 

        public virtual void SetActive(bool flag)
        {
            if (View != null)
            {
                View.SetActive(flag);
            }
            else if (flag)
            {
                LoadView();
            }
        }

        public virtual void SetParent(Transform parent)
        {
            if (View != null)
            {
                View.SetParent(parent);
            }
        }

        internal override void LoadView()
        {
            base.LoadView();
            OnLoaded();
        }

        internal void LoadView(Transform parent)
        {
            LoadView();
            // The view must be loaded before it can be parented, since SetParent does nothing
            // while View is null.
            SetParent(parent);
        }

        private void OnLoaded()
        {
            if (OnViewLoaded != null)
            {
                OnViewLoaded((BasicView) View);
            }
        }

        internal override void UnloadView()
        {
            if (View != null)
            {
                base.UnloadView();
                View.Unload();
                // Clearing View makes a later SetActive(true) load a fresh view.
                View = null;
            }
        }
    }
}
