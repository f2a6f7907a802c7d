/*
 * Defines localization-key bundles for generic popups and the view that shows a title, a message
 * and up to three buttons, each of which also asks to close the popup.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using BranoVex.Util;

namespace EatMe.UI.Generic
{
    public struct GenericPopupTextKeys
    {
        public readonly string TitleKey;
        public readonly string MessageKey;
        public readonly string ButtonKeyOk;
        public readonly string ButtonKeyCancel;
        public readonly object[] MessageParams;

        /// <summary>
        /// Cancel defaults to the Default_Cancel key, and any extra arguments are stored as
        /// MessageParams.
        /// </summary>
        public GenericPopupTextKeys(string titleKey, string messageKey, string buttonKeyOk,
            string buttonKeyCancel = "Default_Cancel", params object[] textObjects)
        {
            TitleKey = titleKey;
            MessageKey = messageKey;
            ButtonKeyOk = buttonKeyOk;
            ButtonKeyCancel = buttonKeyCancel;
            MessageParams = textObjects;
        }
    }
}

public class GenericPopupView : MonoBehaviour, IView {

    public Text titleText;
    public Text msgText;

    public Button CloseButton;
    public GameObject ButtonsParent;
    public GenericButtonView ButtonPrefab;

    private GenericButtonView leftButton;
    private GenericButtonView middleButton;
    private GenericButtonView rightButton;

    public event System.Action OnRequestClosePopupEvent;

    void Awake()
    {
        // Three buttons are created once, from the same prefab, under ButtonsParent.
        leftButton = GameObjectUtil.InstantiatePrefabInChildren<GenericButtonView>(ButtonsParent, ButtonPrefab);
        middleButton = GameObjectUtil.InstantiatePrefabInChildren<GenericButtonView>(ButtonsParent, ButtonPrefab);
        rightButton = GameObjectUtil.InstantiatePrefabInChildren<GenericButtonView>(ButtonsParent, ButtonPrefab);

        CloseButton.onClick.AddListener(OnCloseClicked);

        // A click on any of the three buttons, or on the close button, raises
        // OnRequestClosePopupEvent.
        leftButton.OnClickedEvent += OnCloseClicked;
        middleButton.OnClickedEvent += OnCloseClicked;
        rightButton.OnClickedEvent += OnCloseClicked;
    }

    public void DisplayPopup(string title, string msg, GenericButtonData left, GenericButtonData middle = null, GenericButtonData right = null)
    {
        titleText.text = title;
        msgText.text = msg;
        leftButton.SetupButton(left);
        middleButton.SetupButton(middle);
        rightButton.SetupButton(right);

        // The left button is never hidden here, while middle and right show only when given data;
        // a null left keeps its previous text and colour.
        middleButton.gameObject.SetActive(middle != null);
        rightButton.gameObject.SetActive(right != null);

    }

    void OnCloseClicked()
    {  
        if (OnRequestClosePopupEvent != null)
            OnRequestClosePopupEvent();
    }
}
