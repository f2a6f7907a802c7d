/*
 * Fills one stat row in the UI with an icon, a title and a value, writing the value to whichever
 * of two text components are assigned.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class FishStatsParamView : MonoBehaviour
{
    public Image Icon;
    public Text Title;
    public TextMeshProUGUI Value;
    public Text ValueUI;

    public void SetSprite(Sprite sprite) {
        Icon.sprite = sprite;
    }

    public void SetTitle(string title) {
        Title.text = title;
    }

    public void SetValue(object val) {
        if (Value != null) Value.text = val.ToString();
        if (ValueUI != null) ValueUI.text = val.ToString();
    }

    /// <summary>
    /// For example, format "{0}/{1}" with 3 and 5 shows "3/5" in each assigned label.
    /// </summary>
    public void SetValueFormat(string format, params object[] val) {
        if (Value != null) Value.text = string.Format(format, val);
        if (ValueUI != null) ValueUI.text = string.Format(format, val);
    }
}
