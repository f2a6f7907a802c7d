/*
 * Wraps the page's back button. The click listener is attached once in Awake, and each click
 * raises OnBackClickedEvent, which the page controller relays to its own listeners.
 */
using EatMe.Util;
using BranoVex.Util;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace EatMe.Clans
{
    public class ClanUpgradePageView : BasicView, IView
    {
        public Button backButton;

        public event Action OnBackClickedEvent;

        private void Awake()
        {
            backButton.onClick.AddListener(OnBackClicked);
        }

        private void OnBackClicked()
        {
            if (OnBackClickedEvent != null)
                OnBackClickedEvent.Invoke();
        }
    }
}
