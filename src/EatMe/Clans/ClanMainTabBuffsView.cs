/*
 * Exposes the buffs tab's grid container and toggles its loading overlay through the base view's
 * canvas group helper.
 */
using EatMe.Util;
using BranoVex.Util;
using UnityEngine;

namespace EatMe.Clans
{
    public class ClanMainTabBuffsView : BasicView
    {
        public Transform Grid;
        public CanvasGroup LoadingView;

        public ClanMainTabBuffsView() {}

        public Transform GetGridTransform()
        {
            return this.Grid;
        }

        public void ShowLoadingView(bool flag) {
            this.SetCanvasGroupActive(this.LoadingView, flag);
        }
    }
}
