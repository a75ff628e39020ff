// Stand-in for Prime31's JSON string extensions; Newtonsoft.Json parses.
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Prime31
{
	public static class JsonExtensions
	{
		/// <summary>
		/// Objects become Dictionary&lt;string, object&gt;, arrays List&lt;object&gt;, values their plain
		/// value; null when the text is not JSON or not an object, as in Prime31.
		/// </summary>
		public static Dictionary<string, object> dictionaryFromJson(this string json)
		{
			try
			{
				return toPlain(JToken.Parse(json)) as Dictionary<string, object>;
			}
			catch (JsonReaderException)
			{
				return null;
			}
		}

		private static object toPlain(JToken token)
		{
			JObject obj = token as JObject;
			if (obj != null)
				return obj.Properties().ToDictionary(property => property.Name, property => toPlain(property.Value));
			JArray array = token as JArray;
			if (array != null)
				return array.Select(toPlain).ToList();
			return ((JValue)token).Value;
		}
	}
}
