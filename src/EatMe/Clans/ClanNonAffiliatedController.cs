/*
 * Builds the screen for players without a clan from two child controllers, one for creating a clan
 * and one for searching, which are set up in Initialize and load their views under this view's
 * transform. Unloading tears the children down before the base view. SetActive toggles a loaded
 * view, or loads it when there is none.
 */
using UnityEngine;
using EatMe.Util;
using Calleza.Packets;

namespace EatMe.Clans
{
    public class ClanNonAffiliatedController : BasicController<ClanNonAffiliatedView>
    {
        // Clan Creation Controller
        ClanCreationController creationController;

        // Clan Search Controller
        ClanSearchController searchController;

        public override void Initialize()
        {
            creationController = new ClanCreationController();
            creationController.Initialize();

            searchController = new ClanSearchController();
            searchController.Initialize();
        }

        #region Basic Lifecycle Methods
        internal override void LoadView()
        {
            // base.LoadView must run first, because the children are parented under View.
            base.LoadView();

            creationController.LoadView(View.GetTransform());
            searchController.LoadView(View.GetTransform());
        }

        internal override void UnloadView()
        {
            if (View != null)
            {
                creationController.UnloadView();
                searchController.UnloadView();

                base.UnloadView();
            }
        }
        #endregion

        public void SetParent(Transform parent)
        {
            if (View != null)
            {
                View.SetParent(parent);
            }
        }

        public void SetActive(bool flag)
        {
            if (View != null)
            {
                View.SetActive(flag);
            }
            else
            {
                // With no view loaded, false does nothing, and true loads the view instead of
                // toggling it.
                if (flag)
                {
                    LoadView();
                }
            }
        }
    }
}
