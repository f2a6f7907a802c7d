/*
 * Formats the text stored under localizedKey with caller arguments and writes the result to the
 * required Text component.
 */
using SmartLocalization;
using SmartLocalization.Editor;
using UnityEngine;
using UnityEngine.UI;

namespace TelreVel.Localization
{
    [RequireComponent(typeof (Text))]
    public class RALDADEXLocalizedText : LocalizedText
    {
        public void UpdateParams(params object[] args)
        {
            uiText.text = string.Format(LanguageManager.Instance.GetTextValue(localizedKey), args);
        }
    }
}
