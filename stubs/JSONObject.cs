// Replacement for the JSONObject library, written from its callers; parses with System.Text.Json.
// A container that gets a named field becomes an OBJECT; repeated names are kept in order.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Json;

public class JSONObject
{
	public enum Type {NULL, STRING, NUMBER, OBJECT, ARRAY, BOOL}

	public Type type;
	public List<JSONObject> list = new List<JSONObject>();
	public List<string> keys = new List<string>();
	public string str;
	public float f;
	public bool b;

	public JSONObject(Type t)
	{
		type = t;
	}

	/// <summary>
	/// Text that does not parse gives type NULL.
	/// </summary>
	public JSONObject(string text, bool strict)
	{
		try
		{
			using(var doc = JsonDocument.Parse(text))
			{
				Read(doc.RootElement);
			}
		}
		catch(JsonException)
		{
			type = Type.NULL;
		}
	}

	private JSONObject(JsonElement e)
	{
		Read(e);
	}

	private void Read(JsonElement e)
	{
		switch(e.ValueKind)
		{
		case JsonValueKind.Object:
			type = Type.OBJECT;
			foreach(var p in e.EnumerateObject()) AddField(p.Name, new JSONObject(p.Value));
			break;
		case JsonValueKind.Array:
			type = Type.ARRAY;
			foreach(var v in e.EnumerateArray()) list.Add(new JSONObject(v));
			break;
		case JsonValueKind.String: type = Type.STRING; str = e.GetString(); break;
		case JsonValueKind.Number: type = Type.NUMBER; f = e.GetSingle(); break;
		case JsonValueKind.True:
		case JsonValueKind.False: type = Type.BOOL; b = e.GetBoolean(); break;
		default: type = Type.NULL; break;
		}
	}

	public void AddField(string name, bool value)
	{
		AddField(name, new JSONObject(Type.BOOL) { b = value });
	}

	public void AddField(string name, string value)
	{
		AddField(name, new JSONObject(Type.STRING) { str = value });
	}

	public void AddField(string name, float value)
	{
		AddField(name, new JSONObject(Type.NUMBER) { f = value });
	}

	public void AddField(string name, int value)
	{
		AddField(name, (float)value);
	}

	public void AddField(string name, JSONObject value)
	{
		type = Type.OBJECT;
		keys.Add(name);
		list.Add(value);
	}

	public void SetField(string name, int value)
	{
		RemoveField(name);
		AddField(name, value);
	}

	public JSONObject GetField(string name)
	{
		int i = keys.IndexOf(name);
		return i < 0 ? null : list[i];
	}

	public void RemoveField(string name)
	{
		for(int i; (i = keys.IndexOf(name)) >= 0;)
		{
			keys.RemoveAt(i);
			list.RemoveAt(i);
		}
	}

	public JSONObject this[string name]
	{
		get { return GetField(name); }
	}

	public int Count
	{
		get { return list.Count; }
	}

	public string print(bool pretty)
	{
		var stream = new MemoryStream();
		using(var w = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = pretty }))
		{
			Write(w);
		}
		return Encoding.UTF8.GetString(stream.ToArray());
	}

	private void Write(Utf8JsonWriter w)
	{
		switch(type)
		{
		case Type.OBJECT:
			w.WriteStartObject();
			for(int i = 0; i < list.Count; i++)
			{
				w.WritePropertyName(keys[i]);
				list[i].Write(w);
			}
			w.WriteEndObject();
			break;
		case Type.ARRAY:
			w.WriteStartArray();
			foreach(var v in list) v.Write(w);
			w.WriteEndArray();
			break;
		case Type.STRING: w.WriteStringValue(str); break;
		case Type.NUMBER: w.WriteRawValue(f.ToString(CultureInfo.InvariantCulture)); break;
		case Type.BOOL: w.WriteBooleanValue(b); break;
		default: w.WriteNullValue(); break;
		}
	}
}
