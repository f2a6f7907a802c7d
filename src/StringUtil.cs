/*
 * Text helpers: ColorToHex builds an RGBA hex string, and GetPluralString replaces
 * "(s)singular/plural(/s)" groups one at a time, taking the form for each group from a list of
 * counts.
 */
using System.Collections.Generic;
using UnityEngine;

public class StringUtil: MonoBehaviour {

	private const string plualStartSeparator = "(s)";

	private const string plualEndSeparator = "(/s)";

	public static string ColorToHex(Color32 c)
	{
		// Each channel becomes two uppercase hex digits, so Color32(255, 128, 0, 255) gives
		// "#FF8000FF".
		return "#" + c.r.ToString("X2")+c.g.ToString("X2")+ c.b.ToString("X2")+c.a.ToString("X2");
	}

	public static string GetPluralString(string sourceString, float count)
	{
		List<float> counts = new List<float> ();
		counts.Add (count);
		return FormStringByPluralSeparator(sourceString, counts);
	}

	public static string GetPluralString(string sourceString, List<float> counts)
	{
		if (counts.Count == 0)
		{
			Debug.LogError("Counts array is empty");
			return string.Empty;
		}
		return FormStringByPluralSeparator (sourceString, counts);
	}

	private static string FormStringByPluralSeparator(string sourceString, List<float> counts)
	{
		// Only counts above 1 are plural, so 0 and 1 both pick the singular form. The first count
		// is dropped only while others remain, which makes the last count cover every leftover
		// group and shortens the caller's list in place.
		bool isPlural = counts [0] > 1;
		if (counts.Count > 1)
			counts.RemoveAt (0);

		int separatorStartIndex = sourceString.IndexOf (plualStartSeparator);
		int separatorEndIndex = sourceString.IndexOf (plualEndSeparator);

		if (separatorStartIndex != -1 && separatorEndIndex != -1)
		{
			string sourceSubString = sourceString.Substring (separatorStartIndex, separatorEndIndex - separatorStartIndex + plualEndSeparator.Length);
			string pluralSubString = sourceSubString.Replace (plualStartSeparator, string.Empty);
			pluralSubString = pluralSubString.Replace (plualEndSeparator, string.Empty);
			// For example, "(s)fish/fishes(/s)" with count 2 becomes "fishes"; the group must
			// contain a '/' for the plural index to exist.
			pluralSubString = pluralSubString.Split ('/')[isPlural ? 1 : 0];
			return FormStringByPluralSeparator (sourceString.Replace (sourceSubString, pluralSubString), counts);
		}

		return sourceString;
	}
}
