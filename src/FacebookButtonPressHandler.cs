/*
 * Raises OnPress as soon as a pointer goes down on this object, through Unity's
 * IPointerDownHandler, rather than waiting for a full click.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class FacebookButtonPressHandler : MonoBehaviour, IPointerDownHandler
{
    public ButtonPressEvent OnPress = new ButtonPressEvent();

    public void OnPointerDown(PointerEventData eventData)
    {
        OnPress.Invoke();
    }

    [System.Serializable]
    public class ButtonPressEvent : UnityEvent { }
}
