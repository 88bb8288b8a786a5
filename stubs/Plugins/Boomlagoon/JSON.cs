// Replacement for Boomlagoon's JSON plug-in: parsing handed to System.Text.Json.
// Written from the game's callers: server answers are parsed with JSONObject.Parse / JSONArray.Parse,
// read with indexers, Str, Number, Array, Obj and the Get* helpers, and requests are built with Add and ToString.
// Reading rules the callers rely on:
// - Str of a number is its text as it stands in the JSON ("12", "0.5"); Str of null, an object or an array is null.
// - Number of a string that holds a number is that number; anything else that is not a number gives NaN.
// - A missing key (or an index outside an array) reads as a JSON null value, never as a C# null:
//   its Str is null, its Number NaN, its Array and Obj null, and it prints "null".
// - GetArray / GetObject / GetString answer null when the key is missing or of another kind; GetNumber answers NaN.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace Boomlagoon.JSON
{
	internal enum JSONValueType
	{
		String,
		Number,
		Object,
		Array,
		Boolean,
		Null
	}

	public class JSONValue
	{
		private readonly string text;
		private readonly double number;
		private readonly bool boolean;
		private readonly JSONObject obj;
		private readonly JSONArray array;

		public JSONValue(string str)
		{
			number = double.NaN;
			if (str == null)
			{
				Type = JSONValueType.Null;
				return;
			}
			Type = JSONValueType.String;
			text = str;
		}

		private JSONValue(double value)
		{
			Type = JSONValueType.Number;
			number = value;
			text = value.ToString("R", CultureInfo.InvariantCulture);
		}

		private JSONValue(bool value)
		{
			Type = JSONValueType.Boolean;
			boolean = value;
			number = value ? 1 : 0;
		}

		private JSONValue(JSONObject value)
		{
			number = double.NaN;
			Type = value == null ? JSONValueType.Null : JSONValueType.Object;
			obj = value;
		}

		private JSONValue(JSONArray value)
		{
			number = double.NaN;
			Type = value == null ? JSONValueType.Null : JSONValueType.Array;
			array = value;
		}

		// The value read for JSON null, a missing key or an index outside an array.
		internal static JSONValue Null()
		{
			return new JSONValue((string)null);
		}

		// A number read from JSON: keeps its text as written.
		private JSONValue(string numberText, double value)
		{
			Type = JSONValueType.Number;
			text = numberText;
			number = value;
		}

		internal JSONValueType Type { get; private set; }

		// The string, or the text of a number or boolean; null for null, objects and arrays.
		public string Str
		{
			get
			{
				if (Type == JSONValueType.String || Type == JSONValueType.Number)
				{
					return text;
				}
				if (Type == JSONValueType.Boolean)
				{
					return boolean ? "true" : "false";
				}
				return null;
			}
		}

		// The number, or the number a string holds; NaN when there is none.
		public double Number
		{
			get
			{
				if (Type == JSONValueType.String)
				{
					double parsed;
					if (double.TryParse(text.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out parsed))
					{
						return parsed;
					}
					return double.NaN;
				}
				return number;
			}
		}

		public JSONObject Obj
		{
			get { return obj; }
		}

		public JSONArray Array
		{
			get { return array; }
		}

		public static implicit operator JSONValue(string value)
		{
			return new JSONValue(value);
		}

		public static implicit operator JSONValue(double value)
		{
			return new JSONValue(value);
		}

		public static implicit operator JSONValue(bool value)
		{
			return new JSONValue(value);
		}

		public static implicit operator JSONValue(JSONObject value)
		{
			return new JSONValue(value);
		}

		public static implicit operator JSONValue(JSONArray value)
		{
			return new JSONValue(value);
		}

		public override string ToString()
		{
			return JSONText.Print(Write);
		}

		internal static JSONValue FromElement(JsonElement element)
		{
			switch (element.ValueKind)
			{
				case JsonValueKind.String:
					return new JSONValue(element.GetString());
				case JsonValueKind.Number:
					string raw = element.GetRawText();
					return new JSONValue(raw, double.Parse(raw, NumberStyles.Float, CultureInfo.InvariantCulture));
				case JsonValueKind.True:
					return new JSONValue(true);
				case JsonValueKind.False:
					return new JSONValue(false);
				case JsonValueKind.Object:
					return new JSONValue(JSONObject.FromElement(element));
				case JsonValueKind.Array:
					return new JSONValue(JSONArray.FromElement(element));
				default:
					return JSONValue.Null();
			}
		}

		internal void Write(Utf8JsonWriter writer)
		{
			switch (Type)
			{
				case JSONValueType.String:
					writer.WriteStringValue(text);
					break;
				case JSONValueType.Number:
					if (double.IsNaN(number) || double.IsInfinity(number))
					{
						writer.WriteNullValue();
					}
					else
					{
						writer.WriteRawValue(text);
					}
					break;
				case JSONValueType.Boolean:
					writer.WriteBooleanValue(boolean);
					break;
				case JSONValueType.Object:
					obj.Write(writer);
					break;
				case JSONValueType.Array:
					array.Write(writer);
					break;
				default:
					writer.WriteNullValue();
					break;
			}
		}
	}

	public class JSONObject
	{
		private readonly OrderedDictionary<string, JSONValue> values = new OrderedDictionary<string, JSONValue>();

		public JSONObject()
		{
		}

		// The object the text holds; null (and an error in the log) when the text is not a JSON object.
		public static JSONObject Parse(string text)
		{
			return JSONText.Read(text, JsonValueKind.Object, "JSONObject", FromElement);
		}

		// A missing key reads as a JSON null value (see the top of this file).
		public JSONValue this[string key]
		{
			// Boomlagoon's indexer gives a C# null for a missing key. This stub gives a JSON null
			// value instead, so a caller's check of the result against null never catches a
			// missing key here.
			get
			{
				JSONValue value;
				if (key != null && values.TryGetValue(key, out value) && value != null)
				{
					return value;
				}
				return JSONValue.Null();
			}
		}

		public bool ContainsKey(string key)
		{
			return key != null && values.ContainsKey(key);
		}

		// Adds the pair, or replaces the value of a key already there.
		public void Add(string key, JSONValue value)
		{
			values[key] = value ?? JSONValue.Null();
		}

		public string GetString(string key)
		{
			return this[key].Str;
		}

		public double GetNumber(string key)
		{
			return this[key].Number;
		}

		public JSONObject GetObject(string key)
		{
			return this[key].Obj;
		}

		public JSONArray GetArray(string key)
		{
			return this[key].Array;
		}

		public override string ToString()
		{
			return JSONText.Print(Write);
		}

		internal static JSONObject FromElement(JsonElement element)
		{
			JSONObject result = new JSONObject();
			foreach (JsonProperty property in element.EnumerateObject())
			{
				result.values[property.Name] = JSONValue.FromElement(property.Value);
			}
			return result;
		}

		internal void Write(Utf8JsonWriter writer)
		{
			writer.WriteStartObject();
			foreach (KeyValuePair<string, JSONValue> pair in values)
			{
				writer.WritePropertyName(pair.Key);
				pair.Value.Write(writer);
			}
			writer.WriteEndObject();
		}
	}

	public class JSONArray : IEnumerable<JSONValue>
	{
		private readonly List<JSONValue> values = new List<JSONValue>();

		public JSONArray()
		{
		}

		// The array the text holds; null (and an error in the log) when the text is not a JSON array.
		public static JSONArray Parse(string text)
		{
			return JSONText.Read(text, JsonValueKind.Array, "JSONArray", FromElement);
		}

		// An index outside the array reads as a JSON null value (see the top of this file).
		public JSONValue this[int index]
		{
			get
			{
				// Boomlagoon's JSONArray indexer throws for an index outside the list. This stub
				// gives a JSON null value instead, so reading past the end of a short row does not
				// fail here.
				if (index < 0 || index >= values.Count || values[index] == null)
				{
					return JSONValue.Null();
				}
				return values[index];
			}
		}

		public int Length
		{
			get { return values.Count; }
		}

		public void Add(JSONValue value)
		{
			values.Add(value ?? JSONValue.Null());
		}

		public IEnumerator<JSONValue> GetEnumerator()
		{
			return values.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		public override string ToString()
		{
			return JSONText.Print(Write);
		}

		internal static JSONArray FromElement(JsonElement element)
		{
			JSONArray result = new JSONArray();
			foreach (JsonElement item in element.EnumerateArray())
			{
				result.values.Add(JSONValue.FromElement(item));
			}
			return result;
		}

		internal void Write(Utf8JsonWriter writer)
		{
			writer.WriteStartArray();
			foreach (JSONValue value in values)
			{
				value.Write(writer);
			}
			writer.WriteEndArray();
		}
	}

	// Reading and printing through System.Text.Json.
	internal static class JSONText
	{
		// Quotes, backslashes and control characters are escaped; other text (Chinese names...) is kept as it is.
		private static readonly JsonWriterOptions WriterOptions = new JsonWriterOptions
		{
			Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
			Indented = false
		};

		// The converted root of the text; null (and an error in the log) when the text is not JSON of the asked kind.
		internal static T Read<T>(string text, JsonValueKind kind, string typeName, Func<JsonElement, T> convert) where T : class
		{
			if (string.IsNullOrEmpty(text))
			{
				UnityEngine.Debug.LogError(typeName + ".Parse: no text to parse");
				return null;
			}
			if (text[0] == '\uFEFF')
			{
				// A byte order mark left in front of the answer.
				text = text.Substring(1);
			}
			try
			{
				using (JsonDocument document = JsonDocument.Parse(text))
				{
					if (document.RootElement.ValueKind != kind)
					{
						UnityEngine.Debug.LogError(typeName + ".Parse: the text is a JSON " + document.RootElement.ValueKind + ", not " + kind + ": " + Shorten(text));
						return null;
					}
					return convert(document.RootElement);
				}
			}
			catch (JsonException e)
			{
				UnityEngine.Debug.LogError(typeName + ".Parse: not valid JSON (" + e.Message + "): " + Shorten(text));
				return null;
			}
			catch (ArgumentException e)
			{
				UnityEngine.Debug.LogError(typeName + ".Parse: not valid text (" + e.Message + "): " + Shorten(text));
				return null;
			}
		}

		internal static string Print(Action<Utf8JsonWriter> write)
		{
			using (MemoryStream stream = new MemoryStream())
			{
				using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, WriterOptions))
				{
					write(writer);
				}
				return Encoding.UTF8.GetString(stream.ToArray());
			}
		}

		private static string Shorten(string text)
		{
			return text.Length <= 200 ? text : text.Substring(0, 200) + "...";
		}
	}
}
