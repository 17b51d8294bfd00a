// Stands in for the phone screen and touch of FairyGUI: the visible UI as text, taps and drags by path.
// PATH: keys from GRoot down, '/'-separated. A child's key is its name, or its type name when it has none;
// 'key[N]' is the N-th (0-based) child with that key, a bare key the first. A drag moves the object's xy to the
// target's centre. Type fills the focused text input.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace FairyGUI
{
    public static class TextScreen
    {
        public static string Tree(string path)
        {
            GObject obj = Find(path);
            if (obj == null) return "error: no object at " + path;
            var sb = new StringBuilder();
            Write(sb, obj, string.IsNullOrEmpty(path) ? "GRoot" : Key(obj), 0);
            return sb.ToString().TrimEnd('\n');
        }

        public static string Tap(string path)
        {
            GObject obj = Find(path);
            string err = Check(obj, path);
            if (err != null) return err;
            TouchSim.Tap(obj);
            return "tapped " + path;
        }

        public static string Drag(string path, string targetPath)
        {
            GObject obj = Find(path), target = Find(targetPath);
            string err = Check(obj, path) ?? (target == null ? "error: no object at " + targetPath : null);
            if (err != null) return err;
            if (!obj.draggable) return "error: " + path + " is not draggable";
            Vector2 pos = target.TransformPoint(target.size / 2, obj.parent);
            TouchSim.Drag(obj, pos);
            return "dragged " + path + " to " + targetPath;
        }

        // The phone keyboard: replaces the focused input's text, then "done" submits and closes the keyboard.
        public static string Type(string text)
        {
            var input = GRoot.inst.focus as GTextInput;
            if (input == null) return "error: no text field has focus";
            input.text = text;
            input.inputTextField.onSubmit.Call();
            GRoot.inst.focus = null;
            input.onFocusOut.Call();
            return "typed " + text;
        }

        static string Check(GObject obj, string path)
        {
            if (obj == null) return "error: no object at " + path;
            for (GObject o = obj; o != null; o = o.parent)
            {
                if (!o.visible) return "error: " + path + " is not visible";
                if (!o.touchable) return "error: " + path + " is not touchable";
                if (o.parent == GRoot.inst && GRoot.inst.modalLayer.parent == GRoot.inst
                    && GRoot.inst.GetChildIndex(o) < GRoot.inst.GetChildIndex(GRoot.inst.modalLayer))
                    return "error: " + path + " is under a modal window";
            }
            return null;
        }

        static string Name(GObject o)
        {
            return string.IsNullOrEmpty(o.name) ? Name(o.GetType()) : o.name;
        }

        static string Name(System.Type t)
        {
            int i = t.Name.IndexOf('`');
            return i < 0 ? t.Name : t.Name.Substring(0, i);
        }

        static string Key(GObject o)
        {
            string n = Name(o);
            if (o.parent == null) return n;
            int k = 0, count = 0;
            foreach (GObject c in o.parent._children)
            {
                if (Name(c) != n) continue;
                if (c == o) k = count;
                count++;
            }
            return count > 1 ? n + "[" + k + "]" : n;
        }

        public static GObject Find(string path)
        {
            GObject cur = GRoot.inst;
            if (path == "GRoot" || (path ?? "").StartsWith("GRoot/")) path = path.Substring(5);
            if (string.IsNullOrEmpty(path)) return cur;
            foreach (string seg in path.Split('/'))
            {
                if (seg.Length == 0) continue;
                var com = cur as GComponent;
                if (com == null) return null;
                string n = seg; int idx = 0;
                int b = seg.IndexOf('[');
                if (b >= 0 && seg.EndsWith("]"))
                {
                    n = seg.Substring(0, b);
                    if (!int.TryParse(seg.Substring(b + 1, seg.Length - b - 2), out idx)) return null;
                }
                GObject next = null;
                foreach (GObject c in com._children)
                    if (Name(c) == n && idx-- == 0) { next = c; break; }
                if (next == null) return null;
                cur = next;
            }
            return cur;
        }

        static void Write(StringBuilder sb, GObject o, string key, int depth)
        {
            sb.Append(' ', depth * 2).Append(key);
            if (!string.IsNullOrEmpty(o.name)) sb.Append(" (").Append(Name(o.GetType())).Append(')');
            string text = o.DescribeText();
            if (!string.IsNullOrEmpty(text)) sb.Append(" \"").Append(text.Replace("\n", "\\n")).Append('"');
            if (!o.touchable) sb.Append(" untouchable");
            if (o.alpha == 0) sb.Append(" transparent");
            if (o is GComponent com)
            {
                var pages = new List<string>();
                foreach (Controller c in com._controllers) pages.Add(c.name + "=" + c.selectedPage);
                if (pages.Count > 0) sb.Append(" [").Append(string.Join(", ", pages)).Append(']');
                sb.Append('\n');
                foreach (GObject c in com._children)
                    if (c.visible) Write(sb, c, Key(c), depth + 1);
            }
            else sb.Append('\n');
        }
    }
}
