// Stands in for FairyGUI.Utils: XML (an element of a layout file, over System.Xml) and ToolSet.
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using UnityEngine;

namespace FairyGUI.Utils
{
    /// <summary>
    /// Wraps one System.Xml element. Attribute reads fall back to defaults when an attribute is
    /// missing or unparsable, and lookups see direct child elements only.
    /// </summary>
    public class XML
    {
        readonly XmlElement _e;

        public XML(string text)
        {
            var doc = new XmlDocument();
            doc.LoadXml(text);
            _e = doc.DocumentElement;
        }

        XML(XmlElement e) { _e = e; }

        public string name => _e.Name;
        public string text => _e.InnerText;
        public bool HasAttribute(string attrName) => _e.HasAttribute(attrName);
        public string GetAttribute(string attrName) => _e.HasAttribute(attrName) ? _e.GetAttribute(attrName) : null;
        public string GetAttribute(string attrName, string defValue) => GetAttribute(attrName) ?? defValue;

        public int GetAttributeInt(string attrName, int defValue = 0) =>
            int.TryParse(GetAttribute(attrName), NumberStyles.Integer, CultureInfo.InvariantCulture, out int v) ? v : defValue;

        public float GetAttributeFloat(string attrName, float defValue = 0) =>
            float.TryParse(GetAttribute(attrName), NumberStyles.Float, CultureInfo.InvariantCulture, out float v) ? v : defValue;

        public bool GetAttributeBool(string attrName, bool defValue = false) =>
            bool.TryParse(GetAttribute(attrName), out bool v) ? v : defValue;

        public string[] GetAttributeArray(string attrName)
        {
            string s = GetAttribute(attrName);
            return string.IsNullOrEmpty(s) ? new string[0] : s.Split(',');
        }

        // "a,b" -> {a, b}; null when the attribute is missing.
        public float[] GetAttributeFloats(string attrName)
        {
            string[] parts = GetAttributeArray(attrName);
            if (parts.Length < 2) return null;
            return new[] { float.Parse(parts[0], CultureInfo.InvariantCulture), float.Parse(parts[1], CultureInfo.InvariantCulture) };
        }

        public XML GetNode(string selector)
        {
            foreach (XmlNode n in _e.ChildNodes)
                if (n is XmlElement e && e.Name == selector) return new XML(e);
            return null;
        }

        public List<XML> Elements() => Elements(null);

        public List<XML> Elements(string selector)
        {
            var list = new List<XML>();
            foreach (XmlNode n in _e.ChildNodes)
                if (n is XmlElement e && (selector == null || e.Name == selector)) list.Add(new XML(e));
            return list;
        }
    }

    public static class ToolSet
    {
        public static void SetParent(Transform t, Transform parent) => t.SetParent(parent);
    }
}
