// Stands in for SimpleJSON (Bunny83, MIT, the JSONClass-era file the library vendored); parsing is done by System.Text.Json.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json;

namespace com.zalrenix.server.simplejson
{
    /// <summary>
    /// Parses JSON text into a small tree of nodes and writes the tree back out as text. JSON.Parse
    /// runs System.Text.Json over the input, and JSONNode.From converts each element recursively.
    /// Objects become JSONClass, arrays become JSONArray, strings become JSONData, and JSON null
    /// becomes a bare JSONNode. Numbers and booleans become JSONData flagged raw, so ToString emits
    /// them unquoted. A bare JSONNode acts as the empty value: blank input, missing keys and
    /// out-of-range indexes return one instead of null, so a chained lookup on missing data keeps
    /// yielding empty nodes. The As* accessors convert a node's Value text and fall back to zero,
    /// false or a fresh empty container.
    /// </summary>
    public static class JSON
    {
        public static JSONNode Parse(string aJSON)
        {
            // Null, empty or whitespace-only text gives an empty node. Malformed non-blank text
            // still throws from JsonDocument.Parse.
            if (string.IsNullOrWhiteSpace(aJSON)) return new JSONNode();
            // From copies every value out as a string, so disposing the document when the using
            // block ends leaves the new tree intact.
            using (JsonDocument doc = JsonDocument.Parse(aJSON)) return JSONNode.From(doc.RootElement);
        }
    }

    /// <summary>
    /// Every virtual member of the base class returns an empty result, which is what lets a bare
    /// instance stand for a missing or null value.
    /// </summary>
    public class JSONNode
    {
        public virtual JSONNode this[string aKey] { get { return new JSONNode(); } }
        public virtual JSONNode this[int aIndex] { get { return new JSONNode(); } }
        public virtual string Value { get { return ""; } }
        public virtual int Count { get { return 0; } }
        public virtual IEnumerable<JSONNode> Childs { get { yield break; } }
        public virtual void Add(string aKey, JSONNode aItem) { }
        /// <summary>
        /// A keyless Add forwards an empty key. JSONArray ignores the key, but on a JSONClass
        /// repeated keyless adds keep overwriting the single "" entry.
        /// </summary>
        public virtual void Add(JSONNode aItem) { Add("", aItem); }

        public int AsInt { get { return (int)AsLong; } }
        /// <summary>
        /// An integer parse is tried first, then AsDouble truncated. For example, "42" gives 42,
        /// "1e3" gives 1000 through the double path, "3.9" gives 3, and "abc" gives 0.
        /// </summary>
        public long AsLong { get { long v; return long.TryParse(Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : (long)AsDouble; } }
        public double AsDouble { get { double v; return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : 0; } }
        public float AsFloat { get { return (float)AsDouble; } }
        /// <summary>
        /// bool.TryParse accepts true or false in any letter case. Any other non-empty text counts
        /// as true, so "0" gives true, while empty or null text gives false.
        /// </summary>
        public bool AsBool { get { bool v; return bool.TryParse(Value, out v) ? v : !string.IsNullOrEmpty(Value); } }
        /// <summary>
        /// When the node is not an array, a new empty JSONArray is returned, and anything added to
        /// it is not attached to the tree.
        /// </summary>
        public JSONArray AsArray { get { return this as JSONArray ?? new JSONArray(); } }
        public JSONClass AsObject { get { return this as JSONClass ?? new JSONClass(); } }

        public override string ToString() { return "null"; }
        /// <summary>
        /// Equality defers to the == operator below, so it is reference identity apart from the
        /// null case.
        /// </summary>
        public override bool Equals(object obj) { return this == obj; }
        public override int GetHashCode() { return base.GetHashCode(); }

        /// <summary>
        /// Text converted this way is not raw, so ToString quotes and escapes it.
        /// </summary>
        public static implicit operator JSONNode(string s) { return new JSONData(s); }
        /// <summary>
        /// A null node converts to null, while a bare JSONNode converts to an empty string.
        /// </summary>
        public static implicit operator string(JSONNode d) { return d is null ? null : d.Value; }
        /// <summary>
        /// Comparing with null is true both for a real null and for a node whose exact type is
        /// JSONNode, so node["missing"] == null holds. A JSONData holding null text is not equal to
        /// null. Every other comparison is reference identity.
        /// </summary>
        public static bool operator ==(JSONNode a, object b) { return b is null ? a is null || a.GetType() == typeof(JSONNode) : ReferenceEquals(a, b); }
        public static bool operator !=(JSONNode a, object b) { return !(a == b); }

        internal static JSONNode From(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    JSONClass obj = new JSONClass();
                    foreach (JsonProperty p in e.EnumerateObject()) obj.Add(p.Name, From(p.Value));
                    return obj;
                case JsonValueKind.Array:
                    JSONArray arr = new JSONArray();
                    foreach (JsonElement x in e.EnumerateArray()) arr.Add(From(x));
                    return arr;
                case JsonValueKind.String: return new JSONData(e.GetString());
                case JsonValueKind.Null: return new JSONNode();
                // Numbers, true and false keep their literal JSON text, so 1.50 serializes back as
                // 1.50 and not as 1.5.
                default: return new JSONData(e.GetRawText()) { raw = true };
            }
        }
    }

    public class JSONData : JSONNode
    {
        private string m_Data;
        internal bool raw;

        public JSONData(string aData) { m_Data = aData; }
        /// <summary>
        /// The int and bool constructors mark the data raw so the value prints unquoted.
        /// </summary>
        public JSONData(int aData) { m_Data = aData.ToString(CultureInfo.InvariantCulture); raw = true; }
        public JSONData(bool aData) { m_Data = aData ? "true" : "false"; raw = true; }

        public override string Value { get { return m_Data; } }
        /// <summary>
        /// Raw data is written as-is, and all other text is serialized as a quoted, escaped JSON
        /// string.
        /// </summary>
        public override string ToString() { return raw ? m_Data : JsonSerializer.Serialize(m_Data); }
    }

    public class JSONArray : JSONNode
    {
        private List<JSONNode> m_List = new List<JSONNode>();

        /// <summary>
        /// An index outside 0 to Count-1 yields an empty node rather than throwing.
        /// </summary>
        public override JSONNode this[int aIndex] { get { return aIndex >= 0 && aIndex < m_List.Count ? m_List[aIndex] : new JSONNode(); } }
        public override int Count { get { return m_List.Count; } }
        public override IEnumerable<JSONNode> Childs { get { return m_List; } }
        /// <summary>
        /// The key is discarded, and items keep their insertion order.
        /// </summary>
        public override void Add(string aKey, JSONNode aItem) { m_List.Add(aItem); }
        public IEnumerator GetEnumerator() { return m_List.GetEnumerator(); }
        /// <summary>
        /// string.Join calls each child's ToString, so nested arrays and objects serialize
        /// recursively.
        /// </summary>
        public override string ToString() { return "[" + string.Join(",", m_List) + "]"; }
    }

    public class JSONClass : JSONNode
    {
        private Dictionary<string, JSONNode> m_Dict = new Dictionary<string, JSONNode>();

        /// <summary>
        /// Reading a missing key returns an empty node and inserts nothing.
        /// </summary>
        public override JSONNode this[string aKey] { get { JSONNode v; return m_Dict.TryGetValue(aKey, out v) ? v : new JSONNode(); } }
        public override int Count { get { return m_Dict.Count; } }
        public override IEnumerable<JSONNode> Childs { get { return m_Dict.Values; } }
        /// <summary>
        /// Adding uses indexer assignment, so a duplicate key replaces the earlier value, and for
        /// JSON objects with repeated names the last one wins.
        /// </summary>
        public override void Add(string aKey, JSONNode aItem) { m_Dict[aKey] = aItem; }
        /// <summary>
        /// Returns the live dictionary, so changes made through it alter this node.
        /// </summary>
        public Dictionary<string, JSONNode> getDictionary() { return m_Dict; }
        /// <summary>
        /// Each key is quoted through the serializer, and pairs appear in the dictionary's
        /// enumeration order.
        /// </summary>
        public override string ToString() { return "{" + string.Join(",", m_Dict.Select(p => JsonSerializer.Serialize(p.Key) + ":" + p.Value.ToString())) + "}"; }
    }
}
