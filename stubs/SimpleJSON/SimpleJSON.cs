// Stand-in for SimpleJSON (community JSON parser): a working replacement parsing with System.Text.Json.
using System.Globalization;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace SimpleJSON
{
	public static class JSON
	{
		public static JSONNode Parse(string aJSON)
		{
			return new JSONNode(JsonNode.Parse(aJSON, null, new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip }));
		}
	}

	// A missing key or index gives a node that reads as null, 0 or false, as in SimpleJSON.
	public class JSONNode
	{
		readonly JsonNode node;

		internal JSONNode(JsonNode node)
		{
			this.node = node;
		}

		/// <summary>
		/// Read-only here: neither indexer has a setter, unlike SimpleJSON, where assigning to a
		/// key adds or replaces the value.
		/// </summary>
		public JSONNode this[string aKey]
		{
			get { return new JSONNode(node is JsonObject o && o.TryGetPropertyValue(aKey, out JsonNode child) ? child : null); }
		}

		public JSONNode this[int aIndex]
		{
			get
			{
				if (node is JsonArray a)
					return new JSONNode(aIndex >= 0 && aIndex < a.Count ? a[aIndex] : null);
				if (node is JsonObject o)
					return new JSONNode(aIndex >= 0 && aIndex < o.Count ? o.ElementAt(aIndex).Value : null);
				return new JSONNode(null);
			}
		}

		public int Count
		{
			get { return node is JsonObject o ? o.Count : node is JsonArray a ? a.Count : 0; }
		}

		public string Value
		{
			get
			{
				if (node is JsonValue v)
					return v.GetValueKind() == JsonValueKind.String ? v.GetValue<string>() : v.ToJsonString();
				return node == null ? null : "";
			}
		}

		public int AsInt
		{
			get { return int.TryParse(Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out int v) ? v : 0; }
		}

		public float AsFloat
		{
			get { return float.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out float v) ? v : 0f; }
		}

		public bool AsBool
		{
			get { return bool.TryParse(Value, out bool v) ? v : !string.IsNullOrEmpty(Value); }
		}

		/// <summary>
		/// The only conversion operator here; SimpleJSON also converts nodes to and from numbers
		/// and bools, and from strings.
		/// </summary>
		public static implicit operator string(JSONNode d)
		{
			return d == null ? null : d.Value;
		}

		public override string ToString()
		{
			return node == null ? "" : node.ToJsonString();
		}
	}
}
