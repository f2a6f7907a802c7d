/*
 * Shows the loading screen: a percentage bar, its label and a hint line, with a full-screen tap
 * that refreshes the hint. LoadingController drives the bar and hint text. Tapping shrinks the
 * hint, then raises OnHintTextUpdateRequestEvent so a new hint is set, and then scales the hint
 * back to full size.
 */
using EatMe.Scripts.Util;
using BranoVex.Util;
using TMPro;
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LoadingView : MonoSingleton<LoadingView>
{
	public event Action OnHintTextUpdateRequestEvent;
	public event Action OnLoadGameCompleted;
	public TextMeshProUGUI percentageText;
	public Slider slider;
	public Text hintText;

    public Button fullScreenButton;

    private AsyncOperation op;

    #region PRIVATE_METHOD
    private void Awake()
	{
        fullScreenButton.onClick.AddListener(OnTapped);
	}

	void Start () 
	{
		transform.SetAsLastSibling ();
	}
		
	public void ShowLoading(bool flag){
		// Moving to the last sibling draws the screen above the other UI under the same parent
		// each time it is shown or hidden.
		transform.SetAsLastSibling ();
		gameObject.SetActive (flag);
	}

    #endregion

    #region UI_ACTION
    public void UpdatePercentageBar(float percent)
	{
		slider.value = percent;
		// The format pads to two digits, so 5 shows as "05%" and 100 as "100%".
		percentageText.text = string.Format ("{0:00}%", percent);
	}

	public void UpdateHintText(string text)
	{
		hintText.text = text;
	}

	private void OnTapped()
	{
        // The new hint is requested only once the 0.2 s shrink completes, so the text changes
        // while it is small.
        iTween.ScaleTo(hintText.gameObject, iTween.Hash("scale", Vector3.one * 0.8f, "time", 0.2f, "oncomplete", new Action(ResetHintText), "easetype", iTween.EaseType.easeInBounce));
	}

    private void ResetHintText()
    {
        if(OnHintTextUpdateRequestEvent != null)
        {
            OnHintTextUpdateRequestEvent();
        }
        iTween.ScaleTo(hintText.gameObject, iTween.Hash("scale", Vector3.one, "time", 0.2f));
    }

	public void SetLoadingBarActive(bool flag){
		slider.gameObject.SetActive (flag);
		percentageText.gameObject.SetActive (flag);
	}
    #endregion
}
