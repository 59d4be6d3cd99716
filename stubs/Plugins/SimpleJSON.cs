// Stand-in for the SimpleJSON plug-in: a node over System.Text.Json's JsonNode. A missing key reads
// as an empty node (Value "", AsBool false, AsInt 0) and is not added.
using System.Text.Json.Nodes;

namespace SimpleJSON
{
	public static class JSON
	{
		public static JSONNode Parse(string text) { return new JSONNode(JsonNode.Parse(text)); }
	}

	public class JSONNode
	{
		readonly JsonNode node;
		public JSONNode(JsonNode node) { this.node = node; }

		public JSONNode this[string key]
		{
			get { return new JSONNode(node is JsonObject o && o.TryGetPropertyValue(key, out JsonNode child) ? child : null); }
		}

		public string Value
		{
			get { return node is JsonValue v ? (v.TryGetValue(out string s) ? s : v.ToJsonString()) : ""; }
		}

		public bool AsBool { get { return bool.TryParse(Value, out bool b) && b; } }
		public int AsInt { get { return int.TryParse(Value, out int i) ? i : 0; } }

		/// <summary>Sets the key, replacing what it held.</summary>
		public void Add(string key, JSONNode item)
		{
			JsonNode value = item == null ? null : item.node;
			((JsonObject)node)[key] = value == null || value.Parent == null ? value : value.DeepClone();
		}

		public static implicit operator JSONNode(string s) { return new JSONNode(JsonValue.Create(s)); }
		public override string ToString() { return node == null ? "" : node.ToJsonString(); }
	}
}
