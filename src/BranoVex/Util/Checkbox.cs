using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System;

namespace BranoVex.Util
{
	/**
     *   Encapsulates a toggle control to work as a checkbox with a primitive checkmark image
     *   
     * Checkbox:
     *   - Uses a UI toggle control's pointer click event to trigger an event that other classes can listen to.  This helps
     *   to maintain a single-click checkbox with easy event handling.
     ***/
	public class Checkbox : Toggle, IPointerClickHandler
	{
		/// Delegate methods and events
		public event Action OnClickedEvent;

		/// Handles clicking
		public override void OnPointerClick (PointerEventData eventData)
		{
			// The base call runs first so the toggle state has already flipped when listeners are
			// told of the click.
			base.OnPointerClick (eventData);
			
			// Null check because an event with no subscribers is null; raised on every click,
			// whether the toggle turned on or off.
			if (OnClickedEvent != null)
				OnClickedEvent ();
		}
	}
}
