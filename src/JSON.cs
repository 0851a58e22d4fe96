using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Json;

/// <summary>
/// A JSON object: fields keyed by name. Nested objects are JSON, arrays are object[], numbers are
/// long or double. The To* readers convert on demand and give a default for a missing key.
/// </summary>
public class JSON
{
	public Dictionary<string, object> fields = new Dictionary<string, object>();

	public JSON() {
	}

	// Text that is not a JSON object gives an empty object.
	public JSON(string text) {
		// Null or empty text gives an empty object without parsing.
		if (string.IsNullOrEmpty(text)) return;
		try {
			// Read copies every value out, so the fields outlive the disposed document.
			using (JsonDocument doc = JsonDocument.Parse(text)) {
				if (doc.RootElement.ValueKind == JsonValueKind.Object)
					fields = ((JSON)Read(doc.RootElement)).fields;
			}
		} catch (JsonException) {
		}
	}

	public string serialized {
		get {
			using (MemoryStream stream = new MemoryStream()) {
				// Disposing the writer flushes it, so the stream is read only after that.
				using (Utf8JsonWriter writer = new Utf8JsonWriter(stream))
					Write(writer, this);
				return Encoding.UTF8.GetString(stream.ToArray());
			}
		}
	}

	/// <summary>
	/// A missing key gives 0 or false.
	/// </summary>
	public int ToInt(string key) { return (int)Convert(Get(key), typeof(int)); }
	public long ToLong(string key) { return (long)Convert(Get(key), typeof(long)); }
	public float ToFloat(string key) { return (float)Convert(Get(key), typeof(float)); }
	public bool ToBoolean(string key) { return (bool)Convert(Get(key), typeof(bool)); }
	// A missing key gives null.
	public string ToString(string key) { return (string)Convert(Get(key), typeof(string)); }
	// A missing key gives an empty object.
	public JSON ToJSON(string key) { return (JSON)Convert(Get(key), typeof(JSON)); }
	// A missing key gives an empty array.
	public T[] ToArray<T>(string key) { return (T[])Convert(Get(key), typeof(T[])); }

	object Get(string key) {
		object value;
		fields.TryGetValue(key, out value);
		return value;
	}

	static object Read(JsonElement e) {
		switch (e.ValueKind) {
			case JsonValueKind.Object:
				JSON json = new JSON();
				foreach (JsonProperty p in e.EnumerateObject()) json.fields[p.Name] = Read(p.Value);
				return json;
			case JsonValueKind.Array:
				List<object> list = new List<object>();
				foreach (JsonElement item in e.EnumerateArray()) list.Add(Read(item));
				return list.ToArray();
			case JsonValueKind.String: return e.GetString();
			case JsonValueKind.Number:
				long l;
				// Integers that fit a long stay long, and others become double: 3 stays 3L, while
				// 3.5 and 1e20 become double.
				if (e.TryGetInt64(out l)) return l;
				return e.GetDouble();
			case JsonValueKind.True: return true;
			case JsonValueKind.False: return false;
			default: return null;
		}
	}

	static double Number(object v) {
		double d;
		if (v is bool) return (bool)v ? 1 : 0;
		if (v is string) return double.TryParse((string)v, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? d : 0;
		if (v is IConvertible) return System.Convert.ToDouble(v, CultureInfo.InvariantCulture);
		return 0;
	}

	static object Convert(object v, Type t) {
		// A value already of the asked type comes back unchanged.
		if (v != null && t.IsInstanceOfType(v)) return v;
		long l;
		if (t == typeof(long) || t == typeof(int)) {
			// A string integer is parsed exactly. Anything else is rounded away from zero: 2.5
			// gives 3, -2.5 gives -3 and "2.5" gives 3.
			if (!(v is string && long.TryParse((string)v, NumberStyles.Integer, CultureInfo.InvariantCulture, out l)))
				l = v is long ? (long)v : v is int ? (int)v : (long)Math.Round(Number(v), MidpointRounding.AwayFromZero);
			return t == typeof(int) ? (object)(int)l : l;
		}
		if (t == typeof(float)) return (float)Number(v);
		// "TRUE" and "1" give true, while "0" and "yes" give false.
		if (t == typeof(bool)) return v is string ? ((string)v).ToLowerInvariant() == "true" || Number(v) != 0 : Number(v) != 0;
		if (t == typeof(string)) {
			if (v == null) return null;
			if (v is JSON) return ((JSON)v).serialized;
			if (v is bool) return (bool)v ? "true" : "false";
			// Numbers use the invariant culture, so 1.5 gives "1.5".
			return v is IFormattable ? ((IFormattable)v).ToString(null, CultureInfo.InvariantCulture) : v.ToString();
		}
		// Any value that is not a JSON gives an empty object.
		if (t == typeof(JSON)) return new JSON();
		if (t.IsArray) {
			List<object> items = new List<object>();
			// A non-array value, a string included, gives an empty array. Items are converted one
			// by one, so ToArray<int> of [1, "2", 2.6] gives {1, 2, 3}.
			if (v is IEnumerable && !(v is string))
				foreach (object item in (IEnumerable)v) items.Add(item);
			Array array = Array.CreateInstance(t.GetElementType(), items.Count);
			for (int i = 0; i < items.Count; i++) array.SetValue(Convert(items[i], t.GetElementType()), i);
			return array;
		}
		return v;
	}

	static void Write(Utf8JsonWriter w, object v) {
		if (v == null) w.WriteNullValue();
		else if (v is JSON) {
			w.WriteStartObject();
			foreach (KeyValuePair<string, object> field in ((JSON)v).fields) {
				w.WritePropertyName(field.Key);
				Write(w, field.Value);
			}
			w.WriteEndObject();
		}
		else if (v is string) w.WriteStringValue((string)v);
		else if (v is bool) w.WriteBooleanValue((bool)v);
		else if (v is float) w.WriteNumberValue((float)v);
		else if (v is double) w.WriteNumberValue((double)v);
		else if (v is decimal) w.WriteNumberValue((decimal)v);
		else if (v is IConvertible && !(v is Enum) && !(v is char)) w.WriteNumberValue(System.Convert.ToInt64(v, CultureInfo.InvariantCulture));
		else if (v is IEnumerable) {
			w.WriteStartArray();
			foreach (object item in (IEnumerable)v) Write(w, item);
			w.WriteEndArray();
		}
		else w.WriteStringValue(v.ToString());
	}
}
