/*
 * Joins a set of category tab buttons into one outward event, forwarding each button's change
 * request as OnRequestChangeCategoryEvent. SetCategory marks the buttons whose categoryType
 * matches as active and all others inactive. EnableCategoryButton shows or hides every button of a
 * given type.
 */
using System;
using UnityEngine;

namespace EatMe.Shop
{
    public class ShopCategoryPanelView : MonoBehaviour
    {
        public event Action<ShopCategoryType> OnRequestChangeCategoryEvent;

        public ShopCateoryButton[] categoryButtons;
        
        private void Awake()
        {
            for (int i = 0; i < categoryButtons.Length; i++)
            {
                // Subscriptions are made only in Awake, so categoryButtons must be filled before
                // then.
                categoryButtons[i].OnRequestChangeCategory += OnRequestChangeCategory;
            }
        }

        private void OnRequestChangeCategory(ShopCategoryType type)
        {
            if (OnRequestChangeCategoryEvent != null)
            {
                OnRequestChangeCategoryEvent(type);
            }
        }

        public void SetCategory(ShopCategoryType type)
        {
            for (int i = 0; i < categoryButtons.Length; i++)
            {
                // If two buttons share a type, both become active.
                categoryButtons[i].SetActive(type == categoryButtons[i].categoryType);
            }
        }

        public void EnableCategoryButton(ShopCategoryType type, bool active)
        {
            for (int i = 0; i < categoryButtons.Length; i++)
            {
                if (categoryButtons[i].categoryType == type)
                {
                    categoryButtons[i].gameObject.SetActive(active);
                }
            }
        }
    }
}
