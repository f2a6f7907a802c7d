/*
 * Wires a button so each click captures a screenshot as bytes and shares it with a fixed caption.
 */
using UnityEngine;
using BranoVex.Share;
using BranoVex.Util;
using UnityEngine.UI;

public class ShareImage : MonoBehaviour 
{
    public Button shareButton;

    void Start()
    {
        shareButton.onClick.AddListener(OnClickShareImage);
    }

    void OnClickShareImage()
    {        
        byte[] screenshot = ScreenShot.TakeScreenShot();
        Share.ShareImage(screenshot, "Test Image");
    }
}
