// Stand-in for SimpleJSON (the old single-file JSON library with JSONClass): a small JSON tree.
// JSON.Parse hands the text on to System.Text.Json and turns it into JSONClass / JSONArray / JSONData
// nodes; indexers by key and index, AsInt, string conversion, and ToString writing JSON text back.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace SimpleJSON
{
	public abstract class JSONNode
	{
		public virtual JSONNode this[string aKey]
		{
			get { return null; }
			set { }
		}

		public virtual JSONNode this[int aIndex]
		{
			get { return null; }
		}

		// The node's text as a plain value: a string's characters, a number's digits; empty for
		// objects and arrays.
		internal virtual string Value
		{
			get { return string.Empty; }
		}

		public int AsInt
		{
			get
			{
				int result;
				int.TryParse(Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out result);
				return result;
			}
		}

		public static implicit operator string(JSONNode aNode)
		{
			return ReferenceEquals(aNode, null) ? null : aNode.Value;
		}

		public static implicit operator JSONNode(string aValue)
		{
			return new JSONData(aValue);
		}

		internal abstract void Write(Utf8JsonWriter aWriter);

		public override string ToString()
		{
			using (MemoryStream stream = new MemoryStream())
			{
				JsonWriterOptions options = new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
				using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, options))
				{
					Write(writer);
				}
				return Encoding.UTF8.GetString(stream.ToArray());
			}
		}

		internal static void Write(Utf8JsonWriter aWriter, JSONNode aNode)
		{
			if (ReferenceEquals(aNode, null))
				aWriter.WriteNullValue();
			else
				aNode.Write(aWriter);
		}
	}

	public class JSONClass : JSONNode
	{
		private readonly Dictionary<string, JSONNode> m_Dict = new Dictionary<string, JSONNode>();

		public override JSONNode this[string aKey]
		{
			get
			{
				JSONNode node;
				// A missing key gives a plain null here. SimpleJSON instead returns a lazy-creator
				// node, which compares equal to null and adds itself to the object once something
				// is assigned to it.
				return m_Dict.TryGetValue(aKey, out node) ? node : null;
			}
			set { m_Dict[aKey] = value; }
		}

		internal override void Write(Utf8JsonWriter aWriter)
		{
			aWriter.WriteStartObject();
			foreach (KeyValuePair<string, JSONNode> pair in m_Dict)
			{
				aWriter.WritePropertyName(pair.Key);
				Write(aWriter, pair.Value);
			}
			aWriter.WriteEndObject();
		}
	}

	public class JSONArray : JSONNode
	{
		private readonly List<JSONNode> m_List = new List<JSONNode>();

		public override JSONNode this[int aIndex]
		{
			// An index out of range likewise gives a plain null, not SimpleJSON's lazy-creator
			// node.
			get { return (aIndex < 0 || aIndex >= m_List.Count) ? null : m_List[aIndex]; }
		}

		internal void Add(JSONNode aItem)
		{
			m_List.Add(aItem);
		}

		internal override void Write(Utf8JsonWriter aWriter)
		{
			aWriter.WriteStartArray();
			foreach (JSONNode item in m_List)
				Write(aWriter, item);
			aWriter.WriteEndArray();
		}
	}

	// A plain value: a string, or the text of a number, true, false or null.
	public class JSONData : JSONNode
	{
		private readonly string m_Data;
		private readonly bool m_IsString;

		public JSONData(string aData)
			: this(aData, true)
		{
		}

		internal JSONData(string aData, bool aIsString)
		{
			m_Data = aData;
			m_IsString = aIsString;
		}

		internal override string Value
		{
			get { return m_Data; }
		}

		/// <summary>
		/// Numbers, true, false and null go out unquoted here, while SimpleJSON's JSONData writes
		/// every value as a quoted string.
		/// </summary>
		internal override void Write(Utf8JsonWriter aWriter)
		{
			if (m_Data == null)
				aWriter.WriteNullValue();
			else if (m_IsString)
				aWriter.WriteStringValue(m_Data);
			else
				aWriter.WriteRawValue(m_Data);
		}
	}

	public static class JSON
	{
		public static JSONNode Parse(string aJSON)
		{
			JsonDocumentOptions options = new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip };
			using (JsonDocument document = JsonDocument.Parse(aJSON.TrimStart('\uFEFF'), options))
			{
				return FromElement(document.RootElement);
			}
		}

		private static JSONNode FromElement(JsonElement aElement)
		{
			switch (aElement.ValueKind)
			{
				case JsonValueKind.Object:
				{
					JSONClass node = new JSONClass();
					foreach (JsonProperty property in aElement.EnumerateObject())
						node[property.Name] = FromElement(property.Value);
					return node;
				}
				case JsonValueKind.Array:
				{
					JSONArray node = new JSONArray();
					foreach (JsonElement item in aElement.EnumerateArray())
						node.Add(FromElement(item));
					return node;
				}
				case JsonValueKind.String:
					return new JSONData(aElement.GetString());
				default:
					return new JSONData(aElement.GetRawText(), false);
			}
		}
	}
}
