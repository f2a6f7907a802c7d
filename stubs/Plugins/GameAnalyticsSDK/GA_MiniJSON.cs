// Stand-in for the GameAnalytics SDK's JSON helper (GameAnalyticsSDK.Utilities.GA_MiniJSON). It
// really parses: the auth reply is read through it. Built on System.Text.Json.
using System.Collections;
using System.Text.Json;

namespace GameAnalyticsSDK.Utilities
{
	public class GA_MiniJSON
	{
		/// <summary>
		/// Parses JSON text: an object gives a Hashtable, an array an ArrayList, a string a string,
		/// a number a long (integral) or a double, true/false a bool and null null. Text that is
		/// not JSON gives null.
		/// </summary>
		public static object JsonDecode(string json)
		{
			if (json == null)
				return null;

			try
			{
				using (JsonDocument document = JsonDocument.Parse(json))
				{
					return ToValue(document.RootElement);
				}
			}
			catch (JsonException)
			{
				return null;
			}
		}

		private static object ToValue(JsonElement element)
		{
			switch (element.ValueKind)
			{
				case JsonValueKind.Object:
					Hashtable table = new Hashtable();
					foreach (JsonProperty property in element.EnumerateObject())
						table[property.Name] = ToValue(property.Value);
					return table;

				case JsonValueKind.Array:
					ArrayList list = new ArrayList();
					foreach (JsonElement item in element.EnumerateArray())
						list.Add(ToValue(item));
					return list;

				case JsonValueKind.String:
					return element.GetString();

				case JsonValueKind.Number:
					long integral;
					if (element.TryGetInt64(out integral))
						return integral;
					return element.GetDouble();

				case JsonValueKind.True:
					return true;

				case JsonValueKind.False:
					return false;

				default:
					return null;
			}
		}
	}
}
