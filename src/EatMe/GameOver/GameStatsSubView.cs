/*
 * Shows or hides the panel through its CanvasGroup, setting alpha, interaction and raycast
 * blocking together while leaving the GameObject active.
 */
using UnityEngine;
using UnityEngine.UI;
using Calleza.Enums;
using EatMe.Skins;
using Calleza.Packets;
using EatMe.UI.Loading;
using EatMe.FishBowl;

using BranoVex.Util;
using Facebook.Unity;
using EatMe.Ads;

namespace EatMe.GameOver
{
    public class GameStatsSubView : MonoBehaviour
    {
        public CanvasGroup canvasGroup;

        public void SetActive(bool flag)
        {
            canvasGroup.alpha = flag ? 1 : 0;
            canvasGroup.interactable = flag;
            canvasGroup.blocksRaycasts = flag;
        }
    }
}
