/*
 * View contract for a message bubble initialized from BubbleMsgViewData. Calls show it, set its
 * text, parent and local position, aim it at a Transform, toggle the fish and button, and bring it
 * to the front. Its OK button is reported through an event.
 */
using BranoVex.Util;
using System;
using UnityEngine;

namespace EatMe.UI.Bubble
{
    public interface IBubbleMsgView : IView
    {
        void Init(BubbleMsgViewData data);
        void Show(bool flag);
        void SetText(string text);
        void SetParent(Transform parent);
        void BringToFront();
        event Action OnOkButtonClicked;
        void SetFishAndButtonVisible(bool flag);
        void SetPointingTransform(Transform trm);
        void SetLocalPosition(Vector3 local);
    }
}
