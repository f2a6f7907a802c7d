/*
 * Snaps a horizontally scrolling grid so the nearest child sits at the grid's centre. A press
 * stops all motion. On release, a slow scroll snaps at once, while a fast fling keeps `moving` set
 * so that Update can track the nearest index each frame and snap once the velocity falls below 50
 * with the button up. Snapping clamps the index, updates the selection (raising
 * OnCenterItemUpdatedEvent on a change) and starts a 0.5 second iTween on the grid's local x.
 * OnCenterItemMoveTweenCompletedEvent fires when that tween finishes.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class CenterScrollview : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public GridAutoWidth myGrid;
    public ScrollRect scrollRect;

    public int CenterItemIndex { get { return selectedItemIndex; } }
    /// <summary>
    /// Requires a prior selection, because the index starts at -1.
    /// </summary>
    public Transform CenterItem { get { return myGrid.transform.GetChild(CenterItemIndex); } }

    public event System.Action<int> OnCenterItemUpdatedEvent;
    public event System.Action OnCenterItemMoveTweenCompletedEvent;

    private iTween moveTween;
    private int prevItemIndex = -1;
    private int selectedItemIndex = -1;
    /// <summary>
    /// True while a fling is in progress, so that Update knows to snap once the fling slows down.
    /// </summary>
    private bool moving = false;

    private int maxIndex
    {
        get 
        { 
            return myGrid.transform.childCount - 1; 
        }
    }

    public void SelectItem(int index)
    {
        MoveItemToCenter(index);
    }

    /// <summary>
    /// From the initial -1 this goes to -2 and is then clamped to 0. The index is written before
    /// MoveItemToCenter reads it as the previous value.
    /// </summary>
    public void SelectPrevItem()
    {
        selectedItemIndex = Mathf.Max((selectedItemIndex -= 1) , 0);
        MoveItemToCenter(selectedItemIndex);
    }

    public void SelectNextItem()
    {
        selectedItemIndex = Mathf.Min((selectedItemIndex += 1) , maxIndex);
        MoveItemToCenter(selectedItemIndex);
    }

    public void UpdateGrid()
	{
		myGrid.UpdateWidth();
	}

    public void OnPointerDown (PointerEventData eventData)
    {
        StopMovement();
    }

    /// <summary>
    /// A release faster than 50 units leaves the snap to Update once the scroll slows down.
    /// </summary>
    public void OnPointerUp (PointerEventData eventData)
    {
        moving = scrollRect.velocity.magnitude > 50;
        
        if(!moving)
        {
            MoveItemToCenter(GetNearestIndexByGridPosition());
        }
    }

    /// <summary>
    /// Kills both the inertial scroll and any running snap tween by destroying the tween component,
    /// so that two moves never fight over the grid position.
    /// </summary>
    protected void StopMovement()
    {
        scrollRect.velocity = Vector2.zero;
        if(moveTween != null)
        {
            DestroyImmediate(moveTween);
        }
        moving = false;
    }

    /// <summary>
    /// The grid is shifted so the child lands at the centre: with rectWidth 800 and the child at x
    /// 600, the grid moves to local x 800 / 2 - 600 = -200.
    /// </summary>
    protected void MoveItemToCenter(int index)
    {
        index = Mathf.Clamp(index, 0, myGrid.Length - 1);
        UpdateSelectedIndex(index);
        StopMovement();
        var child = myGrid.transform.GetChild(index) as RectTransform;
        
        float childPositionX = myGrid.rectWidth / 2 - child.anchoredPosition.x;

        moveTween = iTween.MoveTo(myGrid.gameObject, iTween.Hash(
            "islocal", true,
            "x", childPositionX,
            "time", 0.5f,
            "oncomplete", (System.Action)OnMoveTweenCompleted
        ));

        Debug.LogFormat("MoveItemToCenter : idx:{0} | {1}/2 - {2} = {3}", 
            index, 
            myGrid.rectWidth, 
            child.anchoredPosition.x,
            childPositionX);
    }

    /// <summary>
    /// Inverts the centring formula. With rectWidth 800 and the grid at x -200, the centre is at
    /// 600; with the first child at 100 and spacing 250, (600 - 100) / 250 = 2, so the index is 2.
    /// An empty grid returns -1.
    /// </summary>
    protected int GetNearestIndexByGridPosition()
    {
        if(myGrid.transform.childCount > 0)
        {
            var firstItem = myGrid.transform.GetChild(0) as RectTransform;
            var centerPositionX = myGrid.rectWidth / 2 - myGrid.rectTransform.anchoredPosition.x;
            
            var calcIndex = (centerPositionX - firstItem.anchoredPosition.x) / myGrid.gridSpacing;
            var index = Mathf.RoundToInt(calcIndex);
            return Mathf.Clamp(index, 0, maxIndex);
        }

        Debug.LogWarning("GetNearestIndexByGridPosition : Grid doesn't have any child. return -1");
        return -1;
    }

    /// <summary>
    /// Negative indices, such as the -1 returned for an empty grid, are ignored. The event fires
    /// only when the stored index actually changes.
    /// </summary>
    protected void UpdateSelectedIndex(int index)
    {
        if (index >= 0)
        {
            prevItemIndex = selectedItemIndex;
            selectedItemIndex = index;

            if(prevItemIndex != selectedItemIndex && OnCenterItemUpdatedEvent != null)
            {
                OnCenterItemUpdatedEvent(index);
            }
        }
    }

    protected void OnMoveTweenCompleted()
    {
        if(OnCenterItemMoveTweenCompletedEvent != null)
        {
            OnCenterItemMoveTweenCompletedEvent();
        }
    }

    /// <summary>
    /// During a fling the selection follows the nearest item every frame. After the fling, the snap
    /// waits until the mouse button is released.
    /// </summary>
    private void Update()
    {
        if(scrollRect.velocity.magnitude > 50)
        {
            moving = true;
            UpdateSelectedIndex(GetNearestIndexByGridPosition());
        }
        else if (!Input.GetMouseButton(0) && moving)
        {
            MoveItemToCenter(GetNearestIndexByGridPosition());
        }
    }
}
