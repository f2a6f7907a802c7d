// Stand-in for the SmartLocalization plug-in (SmartLocalization.Editor.LocalizedText): the component
// that shows the localized text of its key in the Text on the same object.
using UnityEngine;
using UnityEngine.UI;

namespace SmartLocalization.Editor
{
	public class LocalizedText : MonoBehaviour
	{
		public string localizedKey = "INSERT_KEY_HERE";

		public Text uiText;

		void Start()
		{
			uiText = GetComponent<Text>();
			if (uiText != null)
				uiText.text = LanguageManager.Instance.GetTextValue(localizedKey);
		}
	}
}
