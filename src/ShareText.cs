using UnityEngine;
using BranoVex.Share;
using BranoVex.Util;
using UnityEngine.UI;

public class ShareText : MonoBehaviour 
{
    public Button shareText;

    /// <summary>
    /// Fixed message handed to the share call on every click of the button wired in Start.
    /// </summary>
    string text = "Checkout the awesome EatMe game from Calleza Games, super addictive and fun!";

    void Start()
    {
        shareText.onClick.AddListener(OnClickShareText);
    }

    void OnClickShareText()
    {
        Share.ShareText(text);
    }
}
