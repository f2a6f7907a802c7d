/*
 * Popup listing fish bonuses. Row views are pooled under Grid: each update reuses existing rows,
 * creates more when the array is longer, and deactivates the leftovers.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

using BranoVex.Util;

using SmartLocalization;

using EatMe.FishCollection;
using P = EatMe.Popup;

namespace EatMe.Popup
{
    public class BonusPopupView : MonoBehaviour, IView 
    {
        public Text Header;
        public Button CloseButton;
        public GameObject Grid;
        public BonusItemView BonusItemPrefab;

        private List<BonusItemView> bonusItems; 
        public event System.Action OnCloseClickedEvent;

        public void DisplayBonusPopupView(FishBonusInfo[] items)
        {
            UpdateBonusItems(items);
        }

        private void Awake()
        {
            CloseButton.onClick.AddListener(OnCloseClicked);
            bonusItems = new List<BonusItemView>();
            Header.text = LanguageManager.Instance.GetTextValue("BonusHeader");
        }

        private void OnCloseClicked()
        {
            if(OnCloseClickedEvent != null)
            {
                OnCloseClickedEvent();
            }    
        }

        /// <summary>
        /// Because UpdateBonusItems asks for indices in ascending order, a new row is created
        /// exactly when i equals the pool size.
        /// </summary>
        protected BonusItemView GetBonusItemView(int i)
        {
            if(i < bonusItems.Count)
            {
                return bonusItems[i];
            }
            else
            {
                var view = GameObjectUtil.InstantiatePrefabInChildren<BonusItemView>(Grid, BonusItemPrefab);
                bonusItems.Add(view);

                return view;
            }
        }

        /// <summary>
        /// With 5 pooled rows and 3 items, rows 3 and 4 are deactivated. With 7 items, rows 5 and 6
        /// are created.
        /// </summary>
        protected void UpdateBonusItems(FishBonusInfo[] items)
        {
            var totalCount = Mathf.Max(items.Length, bonusItems.Count);
            for(int i = 0; i < totalCount; i++)
            {
                bool hasItem = (i < items.Length);
                var bonusItemView = GetBonusItemView(i);
                bonusItemView.gameObject.SetActive(hasItem);

                if(hasItem)
                {
                    bonusItemView.UpdateBonusItem(items[i]);
                }
            }
        }
    }
}
