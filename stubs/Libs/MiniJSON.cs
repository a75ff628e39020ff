// Stand-in for the MiniJSON script (global static class MiniJSON); Newtonsoft.Json writes the text.
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public static class MiniJSON
{
	/// <summary>Dictionaries, lists, arrays, strings, numbers, bools and null; an ObscuredInt as its number.</summary>
	public static string JsonEncode(object json)
	{
		return toToken(json).ToString(Formatting.None);
	}

	private static JToken toToken(object value)
	{
		if (value == null)
			return JValue.CreateNull();
		if (value is ObscuredInt)
			return new JValue((int)(ObscuredInt)value);
		if (value is string)
			return new JValue((string)value);
		IDictionary dictionary = value as IDictionary;
		if (dictionary != null)
		{
			JObject obj = new JObject();
			foreach (DictionaryEntry entry in dictionary)
				obj[entry.Key.ToString()] = toToken(entry.Value);
			return obj;
		}
		IEnumerable list = value as IEnumerable;
		if (list != null)
		{
			JArray array = new JArray();
			foreach (object item in list)
				array.Add(toToken(item));
			return array;
		}
		return JToken.FromObject(value);
	}
}
