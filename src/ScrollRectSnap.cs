/*
 * Snaps a horizontal ScrollRect of result cards to the nearest card. Start samples one container
 * position for each child, registers each card with its slot and selects StartingScreen. OnDrag
 * and DragEnd find the closest slot and raise OnCurrentPositionChanged when it changes. After
 * DragEnd, Update eases the container to that slot and passes every card its distance each frame.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using EatMe.Scripts.Util;

[RequireComponent(typeof(ScrollRect))]
public class ScrollRectSnap : MonoSingleton<ScrollRectSnap>
{
    public Transform ScreensContainer;
    public int Screens;
    public int StartingScreen = 1;
    public List<Vector3> _positions;
    public event Action<int> OnCurrentPositionChanged;
    public List<EatMe.GameOver.ResultContentView> ContentControllerList = new List<EatMe.GameOver.ResultContentView>();

    private ScrollRect _scroll_rect;
    private Vector3 _lerp_target;
    private bool _lerp;
    private int currentPos;
    private int prevPos;

    float xPos;

    void Start()
    {
        _scroll_rect = gameObject.GetComponent<ScrollRect>();
        // Inertia is off so the container moves only by dragging and by the snapping lerp.
        _scroll_rect.inertia = false;
        _lerp = false;
        Screens = _scroll_rect.content.transform.childCount;
        // The container width is 160 for each gap between screens, so 5 screens give 640.
        ScreensContainer.GetComponent<RectTransform>().sizeDelta = new Vector2((Screens - 1) * 160f, 0f);

        _positions = new List<Vector3>();

        if (Screens > 0)
        {
            for (int i = 0; i < Screens; ++i)
            {
                // Samples each card's snap position by moving the scroll rect there. The value is
                // divided by Screens - 1, and a single screen uses position 0.
                _scroll_rect.horizontalNormalizedPosition = Screens > 1 ? (float) i/(Screens - 1) : 0f;
                _positions.Add(ScreensContainer.localPosition);

                ContentControllerList.Add(ScreensContainer.GetChild(i).GetComponent<EatMe.GameOver.ResultContentView>());
                ContentControllerList[i].SetParameters(i);
            }
        }
        
        // StartingScreen is 1-based for the scroll position and is converted to currentPos,
        // which is a 0-based index.
        _scroll_rect.horizontalNormalizedPosition = Screens > 1 ? (float) (StartingScreen - 1)/(Screens - 1) : 0f;
        currentPos = StartingScreen - 1;
        prevPos = 0;

        // Gives listeners the starting card before any drag.
        OnCurrentPositionChanged(currentPos);
    }

    void Update()
    {
        if (_lerp)
        {
            // Moves a tenth of the remaining distance for every 0.01 s of frame time, about 17%
            // per frame at 60 fps, and stops within 0.001.
            ScreensContainer.localPosition = Vector3.Lerp(ScreensContainer.localPosition, _lerp_target,
                10f*Time.deltaTime);
            if (Vector3.Distance(ScreensContainer.localPosition, _lerp_target) < 0.001f)
            {
                _lerp = false;
            }

            CalculateDistanceAndUpdatePosition();
        }
    }

    public void DragEnd()
    {
        if (_scroll_rect.horizontal)
        {
            _lerp = true;
            _lerp_target = FindClosestFrom(ScreensContainer.localPosition, _positions);
            BranoVex.Util.Debug.Log("Target : " + _lerp_target);
        }
    }

    public void OnDrag()
    {
        _lerp = false;
        // During a drag the selection follows the nearest slot, but the container is not moved.
        _lerp_target = FindClosestFrom(ScreensContainer.localPosition, _positions);
        CalculateDistanceAndUpdatePosition();
    }

    Vector3 FindClosestFrom(Vector3 start, List<Vector3> positions)
    {
        Vector3 closest = Vector3.zero;
        float distance = float.PositiveInfinity;

        // Keeps the old index so the event fires only when the nearest slot changes; when
        // distances are equal, the lower index wins.
        prevPos = currentPos;

        for (int i = 0; i < positions.Count; ++i)
        {
            if (Vector3.Distance(start, positions[i]) < distance)
            {
                distance = Vector3.Distance(start, positions[i]);
                closest = positions[i];
                currentPos = i;
            }
        }

        if (currentPos != prevPos)
        {
            OnCurrentPositionChanged(currentPos);
        }

        return closest;
    }

    private void CalculateDistanceAndUpdatePosition()
    {
        for (int i = 0; i < _positions.Count; ++i)
        {
            // The distance is rounded to whole units before it reaches each card.
            ContentControllerList[i].OnDistanceUpdated(Mathf.RoundToInt(Vector3.Distance(ScreensContainer.localPosition, _positions[i])));
        }
    }
}
