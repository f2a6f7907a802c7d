// Stand-in for the Ultimate Joystick plug-in (global UltimateJoystick): an on-screen stick that takes
// the pointer events the event system (or a test) gives it and holds the stick position (-1..1 on each
// axis, at most 1 long) and whether a pointer is down. Nothing is drawn.
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public class UltimateJoystick : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler
{
	public enum Anchor
	{
		Left,
		Right
	}

	/// <summary>How far (in screen pixels) the pointer moves the stick to its edge.</summary>
	private const float RADIUS = 100f;

	/// <summary>The side of the screen the stick sits on.</summary>
	public Anchor anchor = Anchor.Left;

	/// <summary>When set, the stick centres where the pointer goes down; otherwise it stays where it is.</summary>
	public bool touchBasedPositioning;

	private Vector2 centre;

	public event Action OnPointerDownEvent;

	public event Action OnPointerUpEvent;

	public Vector2 JoystickPosition { get; private set; }

	public bool isPointerDown { get; private set; }

	public void OnPointerDown(PointerEventData eventData)
	{
		isPointerDown = true;
		centre = touchBasedPositioning ? eventData.position : (Vector2)transform.position;
		UpdatePosition(eventData.position);
		if (OnPointerDownEvent != null)
			OnPointerDownEvent();
	}

	public void OnDrag(PointerEventData eventData)
	{
		if (isPointerDown)
			UpdatePosition(eventData.position);
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		ResetPosition();
		if (OnPointerUpEvent != null)
			OnPointerUpEvent();
	}

	/// <summary>Lets go of the stick: back to the centre, no pointer down.</summary>
	public void ResetPosition()
	{
		isPointerDown = false;
		JoystickPosition = Vector2.zero;
	}

	private void UpdatePosition(Vector2 pointer)
	{
		Vector2 offset = (pointer - centre) * (1f / RADIUS);
		JoystickPosition = offset.magnitude > 1f ? offset.normalized : offset;
	}
}
