// Replacement of the Boomlagoon.JSON library (JSONObject, JSONArray, JSONValue), written from how src/ calls it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.Json;

namespace Boomlagoon.JSON
{
	internal enum JSONKind { String, Number, Boolean, Object, Array, Null }

	// One JSON value: what JSONArray's indexer gives. ToString() is its JSON text.
	public sealed class JSONValue
	{
		internal readonly JSONKind Kind;
		internal readonly string Text;        // a string's value, or a number's JSON literal
		internal readonly double Number;
		internal readonly bool Boolean;
		internal readonly JSONObject Obj;
		internal readonly JSONArray Array;

		private JSONValue(JSONKind kind, string text, double number, bool boolean, JSONObject obj, JSONArray array)
		{
			Kind = kind; Text = text; Number = number; Boolean = boolean; Obj = obj; Array = array;
		}

		internal static readonly JSONValue NullValue = new JSONValue(JSONKind.Null, null, double.NaN, false, null, null);

		internal static JSONValue FromString(string s)
		{
			return s == null ? NullValue : new JSONValue(JSONKind.String, s, double.NaN, false, null, null);
		}
		internal static JSONValue FromBoolean(bool b) { return new JSONValue(JSONKind.Boolean, null, double.NaN, b, null, null); }
		internal static JSONValue FromLong(long n)
		{
			return new JSONValue(JSONKind.Number, n.ToString(CultureInfo.InvariantCulture), n, false, null, null);
		}
		internal static JSONValue FromFloat(float f)
		{
			// JSON has no NaN nor infinity.
			if (float.IsNaN(f) || float.IsInfinity(f)) return NullValue;
			// Shortest text that reads back as the same float; whole values come without a decimal point.
			return new JSONValue(JSONKind.Number, f.ToString("R", CultureInfo.InvariantCulture), f, false, null, null);
		}
		internal static JSONValue FromNumberLiteral(string literal)
		{
			return new JSONValue(JSONKind.Number, literal, double.Parse(literal, NumberStyles.Float, CultureInfo.InvariantCulture), false, null, null);
		}
		internal static JSONValue FromObject(JSONObject o) { return o == null ? NullValue : new JSONValue(JSONKind.Object, null, double.NaN, false, o, null); }
		internal static JSONValue FromArray(JSONArray a) { return a == null ? NullValue : new JSONValue(JSONKind.Array, null, double.NaN, false, null, a); }

		internal static JSONValue FromElement(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.String: return FromString(e.GetString());
				case JsonValueKind.Number: return FromNumberLiteral(e.GetRawText());
				case JsonValueKind.True: return FromBoolean(true);
				case JsonValueKind.False: return FromBoolean(false);
				case JsonValueKind.Object: return FromObject(JSONObject.FromElement(e));
				case JsonValueKind.Array: return FromArray(JSONArray.FromElement(e));
				default: return NullValue;
			}
		}

		// Number of this value; a string that holds a number counts as that number; NaN otherwise.
		internal double AsNumber()
		{
			if (Kind == JSONKind.Number) return Number;
			double d;
			if (Kind == JSONKind.String && double.TryParse(Text.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out d)) return d;
			if (Kind == JSONKind.Boolean) return Boolean ? 1 : 0;
			return double.NaN;
		}

		// Text of this value: a string as it is, a number or boolean as its JSON text; null for null.
		internal string AsString()
		{
			switch (Kind)
			{
				case JSONKind.String: return Text;
				case JSONKind.Null: return null;
				default: return ToString();
			}
		}

		internal bool AsBoolean()
		{
			switch (Kind)
			{
				case JSONKind.Boolean: return Boolean;
				case JSONKind.Number: return Number != 0;
				case JSONKind.String:
					{
						bool b;
						if (bool.TryParse(Text.Trim(), out b)) return b;
						double d;
						return double.TryParse(Text.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out d) && d != 0;
					}
				default: return false;
			}
		}

		internal void Write(StringBuilder sb)
		{
			switch (Kind)
			{
				case JSONKind.String: WriteString(sb, Text); break;
				case JSONKind.Number: sb.Append(Text); break;
				case JSONKind.Boolean: sb.Append(Boolean ? "true" : "false"); break;
				case JSONKind.Object: Obj.Write(sb); break;
				case JSONKind.Array: Array.Write(sb); break;
				default: sb.Append("null"); break;
			}
		}

		internal static void WriteString(StringBuilder sb, string s)
		{
			sb.Append('"');
			foreach (char c in s)
			{
				switch (c)
				{
					case '"': sb.Append("\\\""); break;
					case '\\': sb.Append("\\\\"); break;
					case '\b': sb.Append("\\b"); break;
					case '\f': sb.Append("\\f"); break;
					case '\n': sb.Append("\\n"); break;
					case '\r': sb.Append("\\r"); break;
					case '\t': sb.Append("\\t"); break;
					default:
						if (c < 0x20 || c == '\u2028' || c == '\u2029')
							sb.Append("\\u").Append(((int)c).ToString("x4", CultureInfo.InvariantCulture));
						else
							sb.Append(c);
						break;
				}
			}
			sb.Append('"');
		}

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			Write(sb);
			return sb.ToString();
		}

		internal static JsonDocument ParseDocument(string text)
		{
			if (text == null) return null;
			text = text.TrimStart('\uFEFF');
			if (text.Trim().Length == 0) return null;
			try { return JsonDocument.Parse(text); }
			catch (JsonException) { return null; }
		}
	}

	// A JSON object whose keys keep the order they were added (or read) in.
	public class JSONObject
	{
		private readonly List<string> mKeys = new List<string>();
		private readonly Dictionary<string, JSONValue> mValues = new Dictionary<string, JSONValue>();

		public JSONObject() { }

		private void Set(string key, JSONValue value)
		{
			if (key == null) throw new ArgumentNullException("key");
			if (!mValues.ContainsKey(key)) mKeys.Add(key);
			mValues[key] = value;
		}

		// Adding a key that is already there replaces its value where it stands.
		public void Add(string key, int value) { Set(key, JSONValue.FromLong(value)); }
		public void Add(string key, long value) { Set(key, JSONValue.FromLong(value)); }
		public void Add(string key, float value) { Set(key, JSONValue.FromFloat(value)); }
		public void Add(string key, string value) { Set(key, JSONValue.FromString(value)); }
		public void Add(string key, bool value) { Set(key, JSONValue.FromBoolean(value)); }

		private JSONValue Get(string key)
		{
			JSONValue v;
			return key != null && mValues.TryGetValue(key, out v) ? v : null;
		}

		// The number at key (a string holding a number counts); NaN when missing or not a number.
		public double GetNumber(string key)
		{
			JSONValue v = Get(key);
			return v == null ? double.NaN : v.AsNumber();
		}

		// The string at key (a number or boolean gives its JSON text); null when missing or null.
		public string GetString(string key)
		{
			JSONValue v = Get(key);
			return v == null ? null : v.AsString();
		}

		// The boolean at key ("true"/"false" strings and non-zero numbers count); false when missing.
		public bool GetBoolean(string key)
		{
			JSONValue v = Get(key);
			return v != null && v.AsBoolean();
		}

		// Reads an object; null when the text is not valid JSON or not an object.
		public static JSONObject Parse(string jsonString)
		{
			using (JsonDocument doc = JSONValue.ParseDocument(jsonString))
			{
				if (doc == null || doc.RootElement.ValueKind != JsonValueKind.Object) return null;
				return FromElement(doc.RootElement);
			}
		}

		internal static JSONObject FromElement(JsonElement e)
		{
			JSONObject o = new JSONObject();
			foreach (JsonProperty p in e.EnumerateObject()) o.Set(p.Name, JSONValue.FromElement(p.Value));
			return o;
		}

		internal void Write(StringBuilder sb)
		{
			sb.Append('{');
			for (int i = 0; i < mKeys.Count; i++)
			{
				if (i > 0) sb.Append(',');
				JSONValue.WriteString(sb, mKeys[i]);
				sb.Append(':');
				mValues[mKeys[i]].Write(sb);
			}
			sb.Append('}');
		}

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			Write(sb);
			return sb.ToString();
		}
	}

	// A JSON array.
	public class JSONArray
	{
		private readonly List<JSONValue> mValues = new List<JSONValue>();

		public int Length { get { return mValues.Count; } }

		public JSONValue this[int index] { get { return mValues[index]; } }

		// Reads an array; null when the text is not valid JSON or not an array.
		public static JSONArray Parse(string jsonString)
		{
			using (JsonDocument doc = JSONValue.ParseDocument(jsonString))
			{
				if (doc == null || doc.RootElement.ValueKind != JsonValueKind.Array) return null;
				return FromElement(doc.RootElement);
			}
		}

		internal static JSONArray FromElement(JsonElement e)
		{
			JSONArray a = new JSONArray();
			foreach (JsonElement item in e.EnumerateArray()) a.mValues.Add(JSONValue.FromElement(item));
			return a;
		}

		internal void Write(StringBuilder sb)
		{
			sb.Append('[');
			for (int i = 0; i < mValues.Count; i++)
			{
				if (i > 0) sb.Append(',');
				mValues[i].Write(sb);
			}
			sb.Append(']');
		}

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			Write(sb);
			return sb.ToString();
		}
	}
}
