/*
 * Abstract grid-based scroll view that turns pointer and drag input into a decaying inertia
 * movement. A press records position and time and stops any running inertia. A release computes a
 * velocity from drag distance over elapsed seconds, then schedules UpdateInertiaForce as a
 * repeatable task that reports each frame's movement to subclasses. Subclasses implement selection
 * and positioning, and receive movement and completion through the two virtual hooks.
 */
using System;
using UnityEngine;
using EatMe.Scripts.Util;
using BranoVex.Util.TaskManager;
using UnityEngine.EventSystems;

namespace BranoVex.CustomScrollview
{
	public abstract class ACustomScrollview<T,U> : GridView<T,U>, ICustomScrollview, IPointerDownHandler, IPointerUpHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
		where T : MonoBehaviour, ICustomScrollviewItem
	{
		/// <summary>
		/// Subtracted from the velocity's magnitude once per second of frame time, in pixels per
		/// second squared.
		/// </summary>
		public float decelerationRate;		// inertia deceleration in pixel per second

		protected bool IsPointDown;
		protected Vector2 pointDown;
		protected Vector2 pointUp;
		protected DateTime pointDownDateTimeUTC;
		protected DateTime pointUpDateTimeUTC;
		protected Vector2 inertiaForce;
		/// <summary>
		/// Unit direction captured at release. Inertia counts as running only while the current
		/// force still points this way.
		/// </summary>
		protected Vector2 inertiaForceDirection;	// normalize
		protected RepeatableTask inertiaForceTask;

		protected float dragTimeSpanInSec
		{
			get { return (float)(pointUpDateTimeUTC - pointDownDateTimeUTC).TotalSeconds; }
		}

		protected virtual bool IsInertiaForceRunning
		{
			// When deceleration overshoots past zero, the force flips direction and no longer
			// matches, so this turns false. A zero force normalizes to zero and also reads false.
			get { return inertiaForceDirection == inertiaForce.normalized && inertiaForceDirection.magnitude > 0; }
		}

		protected virtual void OnInertiaForceUpdated(Vector2 moveInPixel)
		{
		}

		protected virtual void OnInertiaForceComplete()
		{
		}

		public virtual void UpdateScrollviewItems(U[] arr)
		{
			base.UpdateGrid(arr);
		}

		public virtual void OnBeginDrag(PointerEventData eventData)
		{
			// Both drag entry points go through OnPointerDown, whose IsPointDown guard makes
			// repeated calls harmless.
			OnPointerDown(eventData);
		}
		public virtual void OnDrag(PointerEventData eventData)
		{
			if (!IsPointDown)
				OnPointerDown(eventData);
		}
		public virtual void OnEndDrag(PointerEventData eventData)
		{
			OnPointerUp(eventData);
		}

		public virtual void OnPointerDown(PointerEventData eventData)
		{
			// Keeps the first press's position and time when begin-drag and pointer-down both
			// arrive.
			if (IsPointDown)
				return;

			pointDown = eventData.position;
			pointDownDateTimeUTC = DateTime.UtcNow;
			StopInertiaForce();
			IsPointDown = true;
		}

		public virtual void OnPointerUp(PointerEventData eventData)
		{
			if (!IsPointDown)
				return;

			pointUp = eventData.position;
			pointUpDateTimeUTC = DateTime.UtcNow;
			// Example: a move of (300, 0) pixels over 0.5 s gives (600, 0) px/s. A zero time span
			// gives zero force instead of dividing by zero.
			inertiaForce = dragTimeSpanInSec > 0f ? ((pointUp - pointDown) * (1.0f / (dragTimeSpanInSec))) : Vector2.zero;
			inertiaForceDirection = inertiaForce.normalized;
			// Scheduled even for zero force. In that case the first update finds inertia not
			// running, calls OnInertiaForceComplete and returns false.
			inertiaForceTask = MonoSingleton<UnityTaskManager>.Instance.AddRepetableTask(UpdateInertiaForce, 0, true);
			IsPointDown = false;
		}

		public abstract void Reposition();
		public abstract void SelectItemById(int itemId);
		public abstract void SelectItem(int idx);
		public abstract void SelectNextItem();
		public abstract void SelectPrevItem();

		public virtual void SetActive(bool flag)
		{
			this.gameObject.SetActive(flag);
		}

		protected virtual bool UpdateInertiaForce()
		{
			// This frame's movement is velocity times deltaTime and is reported before
			// deceleration. Example: 600 px/s at 0.02 s moves 12 px; with decelerationRate 1000
			// the force then drops by 20 to 580.
			OnInertiaForceUpdated(inertiaForce * Time.deltaTime);
			inertiaForce -= inertiaForce.normalized * decelerationRate * Time.deltaTime;
			if (!IsInertiaForceRunning)
				OnInertiaForceComplete();
			return IsInertiaForceRunning;
		}

		protected virtual void StopInertiaForce()
		{
			// Cancels any scheduled inertia and zeroes the force, without calling
			// OnInertiaForceComplete.
			if (inertiaForceTask != null)
			{
				inertiaForceTask.Cancel();
				inertiaForceTask = null;
			}

			inertiaForce = Vector2.zero;
		}
	}
}
