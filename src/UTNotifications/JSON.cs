/*
 * Represents a JSON object node whose children are kept in a dictionary keyed by member name, plus
 * a static JSON.Parse entry point. Lookup by name returns a JSONLazyCreator for missing keys
 * instead of null. Lookup by position walks the dictionary's enumeration order with ElementAt. The
 * node writes compact text, indented text through a recursive prefix, or a binary form headed by a
 * type tag.
 */
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Runtime;
using System.Linq;

namespace UTNotifications
{
    public class JSONClass : JSONNode, IEnumerable
    {
        /// <summary>
        /// Holds the object's members; the key is the member name, and keys generated from a GUID
        /// stand in for unnamed additions.
        /// </summary>
        Dictionary<string, JSONNode> m_Dict = new Dictionary<string, JSONNode>();
        public JSONClass() {}

        #region common interface

        public override JSONNode this [string aKey]
        {
            get
            {
                // For a missing key, the getter returns a new JSONLazyCreator bound to this node
                // and key rather than null, so chained lookups do not return null at this step.
                if (m_Dict.ContainsKey(aKey))
                    return m_Dict[aKey];
                else
                    return new JSONLazyCreator(this, aKey);
            }
            set
            {
                // Overwrites an existing key in place or adds a new one, so the setter never
                // throws on a duplicate.
                if (m_Dict.ContainsKey(aKey))
                    m_Dict[aKey] = value;
                else
                    m_Dict.Add(aKey, value);
            }
        }

        public override JSONNode this [int aIndex]
        {
            get
            {
                // An out-of-range index returns null instead of throwing; the setter below
                // silently does nothing in the same case.
                if (aIndex < 0 || aIndex >= m_Dict.Count)
                    return null;
                return m_Dict.ElementAt(aIndex).Value;
            }
            set
            {
                if (aIndex < 0 || aIndex >= m_Dict.Count)
                    return;
                // Resolves the position to its key through enumeration, which costs O(n) on every
                // call.
                string key = m_Dict.ElementAt(aIndex).Key;
                m_Dict[key] = value;
            }
        }

        public override int Count
        {
            get { return m_Dict.Count; }
        }

        public override void Add (string aKey, JSONNode aItem)
        {
            // A null or empty key is replaced by a fresh GUID string, so the item is still stored
            // under a unique key; a repeated key overwrites the old value.
            if (!string.IsNullOrEmpty(aKey))
            {
                if (m_Dict.ContainsKey(aKey))
                    m_Dict[aKey] = aItem;
                else
                    m_Dict.Add(aKey, aItem);
            }
            else
                m_Dict.Add(Guid.NewGuid().ToString(), aItem);
        }

        public override JSONNode Remove (string aKey)
        {
            // An absent key returns null; otherwise the removed node is returned.
            if (!m_Dict.ContainsKey(aKey))
                return null;
            JSONNode tmp = m_Dict[aKey];
            m_Dict.Remove(aKey);
            return tmp;
        }

        public override JSONNode Remove (int aIndex)
        {
            if (aIndex < 0 || aIndex >= m_Dict.Count)
                return null;
            var item = m_Dict.ElementAt(aIndex);
            m_Dict.Remove(item.Key);
            return item.Value;
        }

        public override JSONNode Remove (JSONNode aNode)
        {
            try
            {
                // First() throws when no value matches; the catch turns that into a null return.
                // Only the first matching entry is removed.
                var item = m_Dict.Where(k => k.Value == aNode).First();
                m_Dict.Remove(item.Key);
                return aNode;
            }
            catch
            {
                return null;
            }
        }

        public override IEnumerable<JSONNode> Childs
        {
            get
            {
                foreach(KeyValuePair<string, JSONNode> N in m_Dict)
                    yield return N.Value;
            }
        }
        #endregion common interface
        #region enumerators

        /// <summary>
        /// Yields KeyValuePair entries, with keys and nodes, whereas Childs yields only the nodes.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            foreach(KeyValuePair<string, JSONNode> N in m_Dict)
                yield return N;
        }

        public override string ToString()
        {
            string result = "{";
            foreach (KeyValuePair<string, JSONNode> item in m_Dict)
            {
                // The result starts as "{" (length 1), so the first pair gets no comma; once a
                // pair is appended the length exceeds 2, and every later pair is preceded by ", ".
                if (result.Length > 2)
                    result += ", ";
                result += "\"" + Escape(item.Key) + "\":" + item.Value.ToString();
            }
            result += "}";
            return result;
        }

        public override string ToString(string aPrefix)
        {
            string result = "{ ";
            foreach (KeyValuePair<string, JSONNode> item in m_Dict)
            {
                // The same rule as in ToString(), but the opening "{ " has length 2, so the
                // threshold is 3.
                if (result.Length > 3)
                    result += ", ";
                // Each member goes on its own line, indented three spaces past aPrefix; nested
                // values get that longer prefix, so the depth grows by three spaces per level.
                result += "\n" + aPrefix + "   ";
                result += "\"" + Escape(item.Key) + "\" : " + item.Value.ToString(aPrefix + "   ");
            }
            result += "\n" + aPrefix + "}";
            return result;
        }
        #endregion enumerators

        #region serialization

        public override void Serialize(System.IO.BinaryWriter aWriter)
        {
            // Byte 2 tags this as an object, then come the member count and each key followed by
            // its value's own serialized form; a reader must consume them in that same order.
            aWriter.Write((byte)2);
            aWriter.Write((int)m_Dict.Count);
            foreach(string K in m_Dict.Keys)
            {
                aWriter.Write((string)K);
                m_Dict[K].Serialize(aWriter);
            }
        }
        #endregion serialization

    } // End of JSONClass
    public static class JSON
    {
        public static JSONNode Parse(string aJSON)
        {
            return JSONNode.Parse(aJSON);
        }
    }
}
