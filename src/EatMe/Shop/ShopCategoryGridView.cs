/*
 * Fills a grid with one category tile per ProductType in the given array and relays any tile's
 * click as OnRequestShowCategoryItemsEvent. The GridView base decides when UpdateItem and
 * RegisterEvents run; this class only binds the data and forwards clicks.
 */
using System;
using Calleza.Enums;

namespace EatMe.Shop
{
    public class ShopCategoryGridView : GridView<ShopCategoryItemView, ProductType>
    {
        public event Action<ProductType> OnRequestShowCategoryItemsEvent;

        public void SetCategory(ProductType[] arr)
        {
            UpdateGrid(arr);
        }

        protected override void UpdateItem(ShopCategoryItemView item, ProductType data)
        {
            item.SetCategory(data);
        }

        protected override void RegisterEvents(ShopCategoryItemView item)
        {
            item.OnClickedEvent += OnRequestShowCategoryItems;
        }

        private void OnRequestShowCategoryItems(ProductType category)
        {
            // If nothing is subscribed, the click is dropped.
            if (OnRequestShowCategoryItemsEvent != null)
            {
                OnRequestShowCategoryItemsEvent.Invoke(category);
            }
        }
    }
}
