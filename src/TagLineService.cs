/*
 * Loads localized hint lines once in Awake and returns a random one on request, avoiding the last
 * index shown whenever more than one line exists.
 */
using EatMe.Scripts.Util;
using BranoVex.Util;
using SmartLocalization;
using System.Collections.Generic;
using UnityEngine;
using Debug = BranoVex.Util.Debug;
public class TagLineService : MonoSingleton<TagLineService> {

	public bool LogEnabled;
	private int lastShown = -1;

	private List<string> hintLines = new List<string>();

	private string hintLineKey = "hintLine_{0}";
	private int hintLineCounts = 15;
	private string key = string.Empty;

	protected override void Awake()
	{
		base.Awake();
		LoadFromLocalization();
	}

	private void LoadFromLocalization()
	{
		// Keys run from hintLine_1 to hintLine_15. Missing keys and empty values are logged and
		// skipped, so the list may hold fewer than fifteen lines.
		for (int i = 1; i <= hintLineCounts; i++)
		{
			key = string.Format(hintLineKey, i);

			if (LanguageManager.Instance.HasKey(key))
			{
				if (!string.IsNullOrEmpty(LanguageManager.Instance.GetTextValue(key)))
				{
					hintLines.Add(LanguageManager.Instance.GetTextValue(key));
				}
				else
				{
					Debug.Log("#HintText Value for the Key : " + key + " is Null!");
				}
			}
			else
			{
				Debug.Log("#HintText Can't find the localization Key : " + key);
			}
		}
	}

	public string GetRandomHintLine() {
		if (hintLines.Count > 0 ) {
			var findRandomIndex = Random.Range (0, hintLines.Count);
			// Random.Range with ints excludes the upper bound. The re-roll loop only runs when at
			// least two lines exist, so another index can always be drawn.
			while (lastShown == findRandomIndex && hintLines.Count > 1) {
				findRandomIndex = Random.Range (0, hintLines.Count);
			}
			lastShown = findRandomIndex;
			return hintLines [findRandomIndex];
		} 
		Debug.Log ("#HintText No Hint text found, hence returning empty string.");
		return string.Empty;
	}
}
