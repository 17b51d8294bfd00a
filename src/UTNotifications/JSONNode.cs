/*
 * JSON nodes whose base class answers every read with null, 0 or nothing and ignores every write.
 * Parse reads text with System.Text.Json and copies it into JSONData leaves and JSONClass
 * containers. JSONLazyCreator lets a write through a key that is not there add the member to its
 * parent.
 */
using System.Collections.Generic;
using System.Text;
using System.Text.Json;

namespace UTNotifications
{
    /// <summary>
    /// Base node of the plugin's JSON fork (JSONClass in JSON.cs is its object node). Values are kept
    /// as strings; array items are kept as keyless members of an object node.
    /// </summary>
    public class JSONNode
    {
        /// <summary>
        /// The base indexers ignore writes and read as null, so these calls do something only on a
        /// node type that overrides them.
        /// </summary>
        public virtual JSONNode this[string aKey] { get { return null; } set { } }
        public virtual JSONNode this[int aIndex] { get { return null; } set { } }
        public virtual int Count { get { return 0; } }
        public virtual void Add(string aKey, JSONNode aItem) { }
        public virtual JSONNode Remove(string aKey) { return null; }
        public virtual JSONNode Remove(int aIndex) { return null; }
        /// <summary>
        /// The base holds no members, so it removes nothing and hands the node back unchanged.
        /// </summary>
        public virtual JSONNode Remove(JSONNode aNode) { return aNode; }
        public virtual IEnumerable<JSONNode> Childs { get { yield break; } }
        /// <summary>
        /// The prefix is ignored here, so the output is the same as the plain ToString.
        /// </summary>
        public virtual string ToString(string aPrefix) { return ToString(); }
        public virtual void Serialize(System.IO.BinaryWriter aWriter) { }

        /// <summary>
        /// Only the backslash, the double quote and the control characters \n \r \t \b \f are
        /// escaped; every other character, '/' included, is copied as it is. For example, a"b
        /// becomes a\"b.
        /// </summary>
        internal static string Escape(string aText)
        {
            var result = new StringBuilder();
            foreach (char c in aText)
            {
                switch (c)
                {
                    case '\\': result.Append("\\\\"); break;
                    case '\"': result.Append("\\\""); break;
                    case '\n': result.Append("\\n"); break;
                    case '\r': result.Append("\\r"); break;
                    case '\t': result.Append("\\t"); break;
                    case '\b': result.Append("\\b"); break;
                    case '\f': result.Append("\\f"); break;
                    default: result.Append(c); break;
                }
            }
            return result.ToString();
        }

        public static JSONNode Parse(string aJSON)
        {
            // Parse throws JsonException on invalid text. Disposing the document here does no
            // harm, because From copies every value into new strings and nodes.
            using (var doc = JsonDocument.Parse(aJSON))
            {
                return From(doc.RootElement);
            }
        }

        static JSONNode From(JsonElement e)
        {
            // Scalars become JSONData. A JSON string keeps its unescaped value, and any other
            // value keeps its raw text: 1.50 stays "1.50", true stays "true" and null stays
            // "null".
            if (e.ValueKind != JsonValueKind.Object && e.ValueKind != JsonValueKind.Array)
                return new JSONData(e.ValueKind == JsonValueKind.String ? e.GetString() : e.GetRawText());
            var node = new JSONClass();
            if (e.ValueKind == JsonValueKind.Object)
                foreach (var p in e.EnumerateObject()) node.Add(p.Name, From(p.Value));
            else
                foreach (var item in e.EnumerateArray()) node.Add(null, From(item));
            return node;
        }
    }

    public class JSONData : JSONNode
    {
        public string Value;
        public JSONData(string aData) { Value = aData; }
        /// <summary>
        /// The value is always quoted, so a number parsed from 5 is printed as "5".
        /// </summary>
        public override string ToString() { return "\"" + Escape(Value) + "\""; }
        public override void Serialize(System.IO.BinaryWriter aWriter)
        {
            // Writes tag byte 3, then the value as a length-prefixed UTF-8 string, as
            // BinaryWriter.Write(string) does.
            aWriter.Write((byte)3);
            aWriter.Write(Value);
        }
    }

    /// <summary>
    /// Stands for a member that is not there yet: writing through it creates the member in its parent.
    /// </summary>
    public class JSONLazyCreator : JSONNode
    {
        JSONNode m_Node;
        string m_Key;
        public JSONLazyCreator(JSONNode aNode, string aKey) { m_Node = aNode; m_Key = aKey; }

        /// <summary>
        /// After the member is added the parent reference is cleared, so a placeholder can create
        /// its member only once.
        /// </summary>
        void Set(JSONNode aVal)
        {
            m_Node.Add(m_Key, aVal);
            m_Node = null;
        }

        public override JSONNode this[string aKey]
        {
            // Reading through a placeholder gives another placeholder whose parent is this one.
            // Nothing is created until something is assigned.
            get { return new JSONLazyCreator(this, aKey); }
            set
            {
                // Given p as the placeholder for key "x", p["y"] = v builds {"y": v} and adds it
                // to p's parent under "x".
                var tmp = new JSONClass();
                tmp.Add(aKey, value);
                Set(tmp);
            }
        }

        /// <summary>
        /// A missing member prints as empty text, not as a quoted value.
        /// </summary>
        public override string ToString() { return ""; }
    }
}
