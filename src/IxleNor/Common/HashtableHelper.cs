using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using CodeStage.AntiCheat.ObscuredTypes;

namespace IxleNor.Common
{
	public static class HashtableHelper
	{
		/// <summary>
		/// Turns an object into a Dictionary&lt;string, object&gt; of its public instance fields,
		/// for MiniJSON.JsonEncode. Strings, numbers, booleans and null are kept; an ObscuredInt
		/// becomes its int; enums become their number; lists and arrays become List&lt;object&gt;;
		/// dictionaries keep their keys as text; any other object is converted the same way.
		/// [NonSerialized] fields are left out.
		/// </summary>
		public static object ConvertObject(object value)
		{
			if (value == null || value is string || value.GetType().IsPrimitive || value is decimal)
				return value;
			if (value is ObscuredInt)
				return (int)(ObscuredInt)value;
			if (value is Enum)
				return Convert.ToInt32(value);
			IDictionary dictionary = value as IDictionary;
			if (dictionary != null)
			{
				Dictionary<string, object> converted = new Dictionary<string, object>();
				foreach (DictionaryEntry entry in dictionary)
					converted[entry.Key.ToString()] = ConvertObject(entry.Value);
				return converted;
			}
			IEnumerable list = value as IEnumerable;
			if (list != null)
			{
				List<object> converted = new List<object>();
				foreach (object item in list)
					converted.Add(ConvertObject(item));
				return converted;
			}
			Dictionary<string, object> fields = new Dictionary<string, object>();
			foreach (FieldInfo field in value.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
			{
				if (!field.IsNotSerialized)
					fields[field.Name] = ConvertObject(field.GetValue(value));
			}
			return fields;
		}

		/// <summary>
		/// Follows the keys through nested dictionaries; null when a key is missing or a step is
		/// not a dictionary.
		/// </summary>
		public static object GetObjectAtPath(Dictionary<string, object> table, string[] path)
		{
			object current = table;
			foreach (string key in path)
			{
				Dictionary<string, object> level = current as Dictionary<string, object>;
				if (level == null || !level.TryGetValue(key, out current))
					return null;
			}
			return current;
		}

		/// <summary>
		/// "{key: value, ...}" with nested dictionaries and lists written out, for logs.
		/// </summary>
		public static string DictionaryToString(Dictionary<string, object> table)
		{
			StringBuilder result = new StringBuilder();
			AppendValue(result, table);
			return result.ToString();
		}

		private static void AppendValue(StringBuilder result, object value)
		{
			IDictionary dictionary = value as IDictionary;
			IEnumerable list = value as IEnumerable;
			if (value == null)
			{
				result.Append("null");
			}
			else if (dictionary != null)
			{
				result.Append("{");
				string separator = "";
				foreach (DictionaryEntry entry in dictionary)
				{
					result.Append(separator).Append(entry.Key).Append(": ");
					AppendValue(result, entry.Value);
					separator = ", ";
				}
				result.Append("}");
			}
			else if (list != null && !(value is string))
			{
				result.Append("[");
				string separator = "";
				foreach (object item in list)
				{
					result.Append(separator);
					AppendValue(result, item);
					separator = ", ";
				}
				result.Append("]");
			}
			else
			{
				result.Append(value);
			}
		}
	}
}
