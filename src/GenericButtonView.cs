/*
 * Button that takes its text and colour from GenericButtonData and, on click, raises its event and
 * then runs the data's callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class GenericButtonView : MonoBehaviour
{
    public Color[] buttonColors;
    public Image buttonImage;
    public Button button;
    public Text buttonText;

    private GenericButtonData buttonData;
    public event Action OnClickedEvent;

    private void Awake()
    {
        button.onClick.AddListener(OnButtonClicked);
    }

    void OnButtonClicked()
    {
        if (OnClickedEvent != null) {
            OnClickedEvent();
        }

        if (buttonData != null) {
            if (buttonData.callback != null) {
                buttonData.callback.Invoke();
            }
        }

        // Clearing the data makes the callback fire at most once per SetupButton call; a later
        // click still raises OnClickedEvent.
        buttonData = null;
    }

    public void SetupButton(GenericButtonData data)
    {
        buttonData = data;
        if (buttonData != null)
        {
            SetText(data.text);
            // The ButtonColor value indexes buttonColors, so the array needs an entry for every
            // value used.
            SetColor(buttonColors[(int)data.color]);
        }
    }

    public void SetText(string text)
    {
        buttonText.text = text;
    }

    public void SetColor(Color color)
    {
        buttonImage.color = color;
    }
}

public class GenericButtonData
{
    public ButtonColor color;
    public string text;
    public Action callback;
}
