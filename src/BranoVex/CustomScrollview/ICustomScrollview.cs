/*
 * Scroll view contract receiving Unity pointer and drag callbacks, with item selection by index or
 * by stepping.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace BranoVex.CustomScrollview
{
    public interface ICustomScrollview : IPointerDownHandler, IPointerUpHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        void SelectItem(int idx);
        void SelectNextItem();
        void SelectPrevItem();
        void SetActive(bool flag);
    }
}
