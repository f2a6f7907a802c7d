/*
 * Drives the level-up popup: Show keeps a close callback, plays the level-up sound, passes the
 * fish set and level to the view and opens it. Close requests raised by the view are routed to
 * Hide, which then runs the callback.
 */
using System;
using EatMe.Character;
using EatMe.Scripts.GameData;
using EatMe.Scripts.Util;
using Calleza.Enums;
using Calleza.Packets;
using BranoVex.Audio;
using BranoVex.Util;
using BranoVex.Util.TaskManager;
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;
using TMPro;


namespace EatMe.FishCollection
{
    public class FishSetLeveledUpPopupController : PopupViewController<FishSetLeveledUpPopupController, IFishSetLeveledUpPopupView>
    {
        Action OnCloseCallback;
        
        protected override void Awake()
        {
            base.Awake();
            View.OnRequestCloseEvent += Hide;
        }

        public void Show(FishSet fishSet, int level, Action closeCallback)
        {
            OnCloseCallback = closeCallback;
            MonoSingleton<AudioService>.Instance.PlaySound(Sound.Levelup);
            View.UpdateFishSetData(fishSet, level);
            base.Show();
        }

        public override void Hide()
        {
            base.Hide();
            // The callback is cleared after it runs, so a second Hide without a new Show does not
            // invoke it again.
            if(OnCloseCallback != null){
                OnCloseCallback();
                OnCloseCallback = null;
            }
        }
    }
}
