using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Runtime.ExceptionServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace JsonCSharpClassGenerator
{
	/// <summary>
	/// Readers for the JSON model classes, over Newtonsoft's JToken tree; every reader also reads
	/// as an extension of the token. A missing key and a JSON null are the same: GetJToken gives
	/// null for both. The reference readers (string, object, array) give null for null; the value
	/// readers (integer, long, float, boolean) throw JsonReaderException, since the value cannot be
	/// read. A token of the wrong kind throws InvalidCastException, e.g. ReadInteger of "5" or of
	/// 5.5. The ReadOptional* readers give null for a missing key.
	/// </summary>
	public static class JsonClassHelper
	{
		public delegate T ValueReader<T>(JToken token);

		/// <summary>
		/// True only for text that parses as one JSON object; null, empty text, arrays and bare
		/// values ("401") are not.
		/// </summary>
		public static bool IsValidJson(string json)
		{
			if (string.IsNullOrEmpty(json))
				return false;
			try
			{
				JObject.Parse(json);
				return true;
			}
			catch (JsonException)
			{
				return false;
			}
		}

		/// <summary>
		/// The token under the key, or null when the object is null, the key is missing or its
		/// value is JSON null.
		/// </summary>
		public static T GetJToken<T>(this JObject obj, string key) where T : JToken
		{
			JToken token;
			if (obj == null || !obj.TryGetValue(key, out token))
				return null;
			return AsToken<T>(token);
		}

		public static string ReadString(this JToken token)
		{
			JValue value = AsToken<JValue>(token);
			if (value == null)
				return null;
			// JObject.Parse turns ISO date strings into dates; they are given back in ISO form.
			if (value.Value is DateTime)
				return ((DateTime)value.Value).ToString("yyyy-MM-dd'T'HH:mm:ss.FFFFFFFK", CultureInfo.InvariantCulture);
			return Convert.ToString(value.Value, CultureInfo.InvariantCulture);
		}

		public static int ReadInteger(this JToken token)
		{
			return checked((int)(long)RequiredValue(token).Value);
		}

		public static long ReadLong(this JToken token)
		{
			return (long)RequiredValue(token).Value;
		}

		public static float ReadFloat(this JToken token)
		{
			JValue value = RequiredValue(token);
			if (value.Type != JTokenType.Float && value.Type != JTokenType.Integer)
				throw new InvalidCastException("Not a number: " + value);
			return Convert.ToSingle(value.Value, CultureInfo.InvariantCulture);
		}

		public static bool ReadBoolean(this JToken token)
		{
			return (bool)RequiredValue(token).Value;
		}

		public static JObject ReadObject(this JToken token)
		{
			return AsToken<JObject>(token);
		}

		/// <summary>
		/// A new T made by its (JObject) constructor; null for a missing object.
		/// </summary>
		public static T ReadStronglyTypedObject<T>(this JToken token) where T : class
		{
			JObject obj = AsToken<JObject>(token);
			if (obj == null)
				return null;
			try
			{
				return (T)Activator.CreateInstance(typeof(T), obj);
			}
			catch (TargetInvocationException e)
			{
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				throw;
			}
		}

		/// <summary>
		/// Each element read by the reader, in order; null for a missing array. arrayType, when
		/// given, must be T[].
		/// </summary>
		public static T[] ReadArray<T>(this JArray array, ValueReader<T> reader, Type arrayType = null)
		{
			IxleNor.Debug.Assert(arrayType == null || arrayType == typeof(T[]), "Array type must be the element type's array", "arrayType:{0}, element:{1}", arrayType, typeof(T));
			if (array == null)
				return null;
			T[] result = new T[array.Count];
			for (int i = 0; i < result.Length; i++)
				result[i] = reader(array[i]);
			return result;
		}

		/// <summary>
		/// The key must be present: a missing key throws JsonReaderException; a JSON null gives null.
		/// </summary>
		public static List<T> ReadListOfStronglyTypedObject<T>(this JObject obj, string key) where T : class
		{
			if (obj[key] == null)
				throw new JsonReaderException("Missing list: " + key);
			return ReadOptionalListOfStronglyTypedObject<T>(obj, key);
		}

		public static List<T> ReadOptionalListOfStronglyTypedObject<T>(this JObject obj, string key) where T : class
		{
			T[] items = ReadArray<T>(GetJToken<JArray>(obj, key), ReadStronglyTypedObject<T>);
			return items == null ? null : new List<T>(items);
		}

		public static List<string> ReadOptionalListOfStrings(this JObject obj, string key)
		{
			string[] items = ReadArray<string>(GetJToken<JArray>(obj, key), ReadString);
			return items == null ? null : new List<string>(items);
		}

		public static string ReadOptionalString(this JObject obj, string key)
		{
			return ReadString(GetJToken<JValue>(obj, key));
		}

		public static int? ReadOptionalInt(this JObject obj, string key)
		{
			JValue value = GetJToken<JValue>(obj, key);
			return value == null ? (int?)null : ReadInteger(value);
		}

		public static float? ReadOptionalFloat(this JObject obj, string key)
		{
			JValue value = GetJToken<JValue>(obj, key);
			return value == null ? (float?)null : ReadFloat(value);
		}

		public static bool? ReadOptionalBoolean(this JObject obj, string key)
		{
			JValue value = GetJToken<JValue>(obj, key);
			return value == null ? (bool?)null : ReadBoolean(value);
		}

		private static T AsToken<T>(JToken token) where T : JToken
		{
			if (token == null || token.Type == JTokenType.Null || token.Type == JTokenType.Undefined)
				return null;
			return (T)token;
		}

		private static JValue RequiredValue(JToken token)
		{
			JValue value = AsToken<JValue>(token);
			if (value == null)
				throw new JsonReaderException("Missing value" + (token == null ? "" : " at " + token.Path));
			return value;
		}
	}
}
