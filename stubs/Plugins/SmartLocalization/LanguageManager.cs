// Stand-in for the SmartLocalization plug-in (SmartLocalization.LanguageManager). Keys are looked
// up in the language resource the game ships, if any: Resources "Localization/Language.en"
// (.xml or .txt), in the .resx layout SmartLocalization uses (<data name="KEY"><value>text</value></data>).
// A key the resource lacks (or every key, when the game ships none) comes back as the key itself.
using System.Collections.Generic;
using System.Xml;
using System.Xml.Linq;
using UnityEngine;

namespace SmartLocalization
{
	public class LanguageManager
	{
		private const string LANGUAGE_RESOURCE = "Localization/Language.en";

		private static LanguageManager instance;

		private readonly Dictionary<string, string> texts = new Dictionary<string, string>();

		public static LanguageManager Instance
		{
			get
			{
				if (instance == null)
					instance = new LanguageManager();
				return instance;
			}
		}

		private LanguageManager()
		{
			TextAsset language = Resources.Load<TextAsset>(LANGUAGE_RESOURCE);
			if (language == null)
				return;

			try
			{
				foreach (XElement data in XDocument.Parse(language.text).Descendants("data"))
				{
					XAttribute name = data.Attribute("name");
					XElement value = data.Element("value");
					if (name != null)
						texts[name.Value] = value != null ? value.Value : string.Empty;
				}
			}
			catch (XmlException e)
			{
				Debug.LogWarning("Language resource " + LANGUAGE_RESOURCE + " is not valid: " + e.Message);
			}
		}

		public bool HasKey(string key)
		{
			return key != null && texts.ContainsKey(key);
		}

		/// <summary>The text for the key, or the key itself when the language has none.</summary>
		public string GetTextValue(string key)
		{
			string value;
			if (key != null && texts.TryGetValue(key, out value))
				return value;
			return key;
		}
	}
}
