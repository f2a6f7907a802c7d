/*
 * Forwards an array of required-item statuses to the base grid's UpdateGrid, and UpdateItem hands
 * each status to an ItemView through SetItemData.
 */
using UnityEngine.UI;
using SmartLocalization;
using UnityEngine;
using EatMe.FishCollection;

namespace EatMe.Tutorial
{
    public class EvolutionTutorialItemGridView : GridView<ItemView, ItemRequiredStatus>
    {
        public void UpdateItems(ItemRequiredStatus[] arr)
        {
            UpdateGrid(arr);
        }

        protected override void UpdateItem(ItemView item, ItemRequiredStatus data)
        {
            item.SetItemData(data);
        }
    }
}
