/*
 * Turns pointer and drag input into horizontal movement of a CircleLayoutGroup and adds a decaying
 * flick inertia after release. Pointer down records the position and time and stops any running
 * inertia, and each drag moves the layout by the horizontal delta. Pointer up turns the whole
 * gesture into a velocity and starts a repeating task that keeps moving and slowing the layout
 * until the velocity reverses or reaches zero. The layout reports repositions back, and a change
 * of the centered index raises OnSelectedForgeChanged and updates currentIdx, which SelectNextItem
 * and SelectPrevItem step from.
 */
using EatMe.Scripts.Util;
using EatMe.Util;
using BranoVex.Util.TaskManager;
using UnityEngine;
using Vector2 = UnityEngine.Vector2;
using UnityEngine.EventSystems;

using BranoVex.Util;
using System;
using BranoVex.CustomScrollview;
using Calleza.Packets;

namespace EatMe.Clans
{
    public class ClanForgeScrollview : BasicView, ICustomScrollview, IPointerDownHandler, IPointerUpHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public event Action OnScrollviewTweenCompleted;
        public event Action<int> OnSelectedForgeChanged;

        public event Action OnInertiaForceCompleteEvent;

        public CircleLayoutGroup circleLayoutGroup;

        /// <summary>
        /// Time between press and release; very quick flicks make it tiny, and zero gives no
        /// inertia in OnPointerUp.
        /// </summary>
        protected float dragTimeSpanInSec => (float)(pointUpDateTimeUTC - pointDownDateTimeUTC).TotalSeconds;
        public float decelerationRate;

        protected bool IsPointDown = false;
        protected Vector2 pointDown;
        protected Vector2 pointUp;

        protected DateTime pointDownDateTimeUTC;
        protected DateTime pointUpDateTimeUTC;

        protected Vector2 inertiaForce;
        protected Vector2 inertiaForceDirection;
        /// <summary>
        /// Deceleration ends up flipping or zeroing the vector, so comparing its current direction
        /// with the one saved at release detects when it has run out.
        /// </summary>
        protected virtual bool IsInertiaForceRunning => inertiaForceDirection == inertiaForce.normalized && inertiaForceDirection.magnitude > 0f;
        protected RepeatableTask inertiaForceTask;

        /// <summary>
        /// The last centered index seen by OnReposition; the next and previous selections step from
        /// it.
        /// </summary>
        int currentIdx = 0;

        private void Awake()
        {
            circleLayoutGroup.OnTweenCompletedEvent += OnGridTweenCompleted;
            circleLayoutGroup.OnRepositionEvent += OnReposition;
        }

        private void OnReposition()
        {
            if(currentIdx != circleLayoutGroup.CenterIndex)
            {
                currentIdx = circleLayoutGroup.CenterIndex;
                OnSelectedForgeChanged?.Invoke(currentIdx);
            }
        }

        public void SelectItem(int idx)
        {
            circleLayoutGroup.MoveTo(idx);
        }

        public void SelectNextItem()
        {
            SelectItem(currentIdx + 1);
        }

        public void SelectPrevItem()
        {
            SelectItem(currentIdx - 1);
        }

        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            // A drag start counts as a press, and the IsPointDown guard makes a second call for
            // the same gesture do nothing.
            OnPointerDown(eventData);
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
            if (!IsPointDown)
            {
                // Covers a drag that arrives without a preceding press.
                OnPointerDown(eventData);
            }

            // Only the horizontal part of the drag moves the layout.
            MoveScrollview(eventData.delta.x);
        }

        public virtual void OnEndDrag(PointerEventData eventData)
        {
            OnPointerUp(eventData);
        }

        public virtual void OnPointerDown(PointerEventData eventData)
        {
            if (!IsPointDown)
            {
                pointDown = eventData.position;
                pointDownDateTimeUTC = DateTime.UtcNow;

                // A new press halts any flick still coasting from the previous gesture.
                StopInertiaForce();

                IsPointDown = true;
            }
        }

        public virtual void OnPointerUp(PointerEventData eventData)
        {
            if (IsPointDown)
            {
                pointUp = eventData.position;
                pointUpDateTimeUTC = DateTime.UtcNow;

                // Average velocity in pixels per second over the whole gesture: 300 pixels in 0.2
                // seconds gives 1500. A zero time span gives no inertia.
                inertiaForce = dragTimeSpanInSec > 0f ? (pointUp - pointDown) * (1 / dragTimeSpanInSec) : Vector2.zero;
                inertiaForceDirection = inertiaForce.normalized;

                // Registers UpdateInertiaForce as a repeating task and keeps the handle, so
                // StopInertiaForce can cancel it.
                inertiaForceTask = MonoSingleton<UnityTaskManager>.Instance.AddRepetableTask(UpdateInertiaForce, 0L, true);

                IsPointDown = false;
            }
        }

        protected virtual void OnInertiaForceUpdated(Vector2 moveInPixel)
        {
            MoveScrollview(moveInPixel.x);
        }

        protected virtual void OnInertiaForceComplete()
        {
            OnInertiaForceCompleteEvent?.Invoke();
        }

        protected virtual bool UpdateInertiaForce()
        {
            // Moves by the current velocity times the frame time before slowing it down.
            OnInertiaForceUpdated(inertiaForce * Time.deltaTime);

            // Cuts the speed by decelerationRate per second along the current direction. With rate
            // 1000 and a 0.2-second frame, (100, 0) becomes (-100, 0), and the flipped direction
            // stops the inertia.
            inertiaForce -= inertiaForce.normalized * decelerationRate * Time.deltaTime;

            var isRunning = IsInertiaForceRunning;

            if (isRunning == false)
            {
                OnInertiaForceComplete();
            }

            // Returns whether the inertia keeps running; OnInertiaForceComplete has already fired
            // when this is false.
            return isRunning;
        }


        protected virtual void StopInertiaForce()
        {
            if (inertiaForceTask != null)
            {
                inertiaForceTask.Cancel();
                inertiaForceTask = null;
            }

            // Zeroing the force makes IsInertiaForceRunning false.
            inertiaForce = Vector2.zero;
        }

        private void OnGridTweenCompleted()
        {
            OnScrollviewTweenCompleted?.Invoke();
        }

        private void MoveScrollview(float pixel)
        {
            circleLayoutGroup.MovePixel(pixel);
        }
    }
}
