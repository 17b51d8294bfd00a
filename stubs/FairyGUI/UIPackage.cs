// Stands in for FairyGUI's UIPackage and UIObjectFactory: packages are folders of XML layouts, one per component.
//
// Layout format: AppContext.BaseDirectory/Resources/UI/<Package>/<Component>.xml
// <component url="ui://<8-char package id><item id>" size="w,h" overflow="scroll" (gets a scrollPane)
//            extension="Button|Label|ProgressBar|ComboBox" mode="Common|Check|Radio" dropdown="ui://...">
//   <controller name="button" pages="up,down" selected="0"/>      controllers, in GetControllerAt order
//   <displayList>                                                 children, in GetChildAt order
//     <ELEMENT name="x" xy="x,y" size="w,h" scale="sx,sy" pivot="px,py" anchor="true" rotation="r" alpha="a"
//              visible="false" touchable="false" text="" title="" icon="" url="" selected="true" value="" max=""
//              gear="ctrl:page,page"  (shown only on these pages, by name or index, of the owner's controller ctrl)
//              page="ctrl:page"  (button: a click selects this page of the owner's controller ctrl, as a tab)
//              src="Package/Component" or "ui://..."  (component: a nested layout, built the same way)
//              defaultItem="ui://..." layout="row" lineGap="n"  (list) />
//   </displayList>
//   <transition name="t0" hooks="label1,label2"/>                 transitions, in GetTransitionAt order
// </component>
// ELEMENT: image GImage, graph GGraph, group GGroup, movieclip GMovieClip, text GTextField, richtext GRichTextField,
// input GTextInput, loader GLoader, list GList, button GButton, label GLabel, progressbar GProgressBar,
// combobox GComboBox, component (with src: its layout; without: an empty GComponent).
// The class of a component is the one registered for its url (UIObjectFactory.SetPackageItemExtension), else by
// its extension, else GComponent. Buttons and labels use the children named title and icon and the controller
// named button (pages up, down). After the children, controllers and transitions are built the component gets
// ConstructFromResource, which calls ConstructFromXML(xml) with the layout's root element.
using System;
using System.Collections.Generic;
using System.IO;
using FairyGUI.Utils;
using UnityEngine;

namespace FairyGUI
{
    public class UIPackage
    {
        static readonly Dictionary<string, UIPackage> _byName = new Dictionary<string, UIPackage>();
        static readonly Dictionary<string, UIPackage> _byId = new Dictionary<string, UIPackage>();

        public string name { get; private set; }
        public string id { get; private set; }
        public string assetPath { get; private set; }
        readonly Dictionary<string, string> _itemToComp = new Dictionary<string, string>();
        readonly Dictionary<string, string> _compToUrl = new Dictionary<string, string>();
        readonly Dictionary<string, XML> _xml = new Dictionary<string, XML>();

        public static UIPackage AddPackage(string assetPath)
        {
            string pkgName = assetPath.TrimEnd('/').Substring(assetPath.TrimEnd('/').LastIndexOf('/') + 1);
            if (_byName.TryGetValue(pkgName, out var pkg)) return pkg;
            pkg = new UIPackage { name = pkgName, assetPath = assetPath };
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources", "UI", pkgName);
            // When the package folder is missing, this stub still registers an empty package with
            // a null id. FairyGUI throws when it cannot load a package.
            if (Directory.Exists(dir))
                foreach (string file in Directory.GetFiles(dir, "*.xml"))
                {
                    string comp = Path.GetFileNameWithoutExtension(file);
                    var xml = new XML(File.ReadAllText(file));
                    pkg._xml[comp] = xml;
                    string url = xml.GetAttribute("url");
                    if (url == null || !url.StartsWith("ui://") || url.Length < 14) continue;
                    pkg.id ??= url.Substring(5, 8);
                    pkg._itemToComp[url.Substring(13)] = comp;
                    pkg._compToUrl[comp] = url;
                }
            _byName[pkgName] = pkg;
            if (pkg.id != null) _byId[pkg.id] = pkg;
            return pkg;
        }

        public static void RemovePackage(string packageIdOrName)
        {
            UIPackage pkg = GetByName(packageIdOrName) ?? GetById(packageIdOrName);
            // An unknown id or name is ignored here, whereas FairyGUI's RemovePackage throws for
            // it.
            if (pkg == null) return;
            _byName.Remove(pkg.name);
            if (pkg.id != null) _byId.Remove(pkg.id);
        }

        public static UIPackage GetByName(string name) => name != null && _byName.TryGetValue(name, out var p) ? p : null;
        public static UIPackage GetById(string id) => id != null && _byId.TryGetValue(id, out var p) ? p : null;

        public static GObject CreateObject(string pkgName, string resName)
        {
            UIPackage pkg = GetByName(pkgName);
            if (pkg == null) { Debug.LogError("FairyGUI: package not found - " + pkgName); return null; }
            return pkg.Build(resName);
        }

        public static GObject CreateObjectFromURL(string url)
        {
            if (!Resolve(url, out var pkg, out var comp)) { Debug.LogError("FairyGUI: resource not found - " + url); return null; }
            return pkg.Build(comp);
        }

        // "ui://Package/Item" -> "ui://<package id><item id>" when the package has that component; other urls unchanged.
        public static string NormalizeURL(string url)
        {
            if (url == null || !url.StartsWith("ui://")) return url;
            int slash = url.IndexOf('/', 5);
            if (slash < 0) return url;
            UIPackage pkg = GetByName(url.Substring(5, slash - 5));
            return pkg != null && pkg._compToUrl.TryGetValue(url.Substring(slash + 1), out var u) ? u : url;
        }

        public static string GetItemURL(string pkgName, string resName)
        {
            UIPackage pkg = GetByName(pkgName);
            return pkg != null && pkg._compToUrl.TryGetValue(resName, out var u) ? u : null;
        }

        static bool Resolve(string url, out UIPackage pkg, out string comp)
        {
            pkg = null; comp = null;
            url = NormalizeURL(url);
            if (url == null || !url.StartsWith("ui://") || url.Length < 14) return false;
            pkg = GetById(url.Substring(5, 8));
            return pkg != null && pkg._itemToComp.TryGetValue(url.Substring(13), out comp);
        }

        GObject Build(string comp)
        {
            // Only component layouts are loaded, so asking for an image or any other non-component
            // item logs an error and gives null in this stub. FairyGUI creates the matching object
            // instead.
            if (!_xml.TryGetValue(comp, out XML xml)) { Debug.LogError("FairyGUI: no layout " + name + "/" + comp); return null; }
            _compToUrl.TryGetValue(comp, out string url);
            GObject obj = UIObjectFactory.NewObject(url, xml.GetAttribute("extension"));
            obj.resourceURL = url;
            var com = (GComponent)obj;
            SetSize(com, xml);
            if (xml.GetAttribute("overflow") == "scroll") com.scrollPane = new ScrollPane(com);
            foreach (XML c in xml.Elements("controller"))
            {
                var ctrl = new Controller { name = c.GetAttribute("name", "") };
                ctrl.SetPages(c.GetAttributeArray("pages"), c.GetAttributeInt("selected", 0));
                com.AddController(ctrl);
            }
            XML list = xml.GetNode("displayList");
            if (list != null)
                foreach (XML e in list.Elements())
                {
                    GObject child = CreateChild(e);
                    if (child == null) continue;
                    com.AddChild(child);
                    Setup(child, e, com);
                }
            foreach (XML t in xml.Elements("transition"))
            {
                var tr = new Transition(com) { name = t.GetAttribute("name", "") };
                tr.hookLabels.AddRange(t.GetAttributeArray("hooks"));
                com._transitions.Add(tr);
            }
            com._xml = xml;
            com.ConstructExtension(xml);
            com.ConstructFromResource();
            return com;
        }

        static GObject CreateChild(XML e)
        {
            switch (e.name)
            {
                case "image": return new GImage();
                case "graph": return new GGraph();
                case "group": return new GGroup();
                case "movieclip": return new GMovieClip();
                case "text": return new GTextField();
                case "richtext": return new GRichTextField();
                case "input": return new GTextInput();
                case "loader": return new GLoader();
                case "list": return new GList();
                case "button": return new GButton();
                case "label": return new GLabel();
                case "progressbar": return new GProgressBar();
                case "combobox": return new GComboBox();
                case "component":
                    string src = e.GetAttribute("src");
                    if (src == null) return new GComponent();
                    if (!src.StartsWith("ui://")) src = "ui://" + src;
                    return CreateObjectFromURL(src);
                default: Debug.LogError("FairyGUI: unknown layout element " + e.name); return null;
            }
        }

        static void SetSize(GObject obj, XML e)
        {
            float[] v = e.GetAttributeFloats("size");
            if (v != null) { obj.SetSize(v[0], v[1]); obj.initWidth = (int)v[0]; obj.initHeight = (int)v[1]; }
        }

        static void Setup(GObject obj, XML e, GComponent owner)
        {
            obj.name = e.GetAttribute("name", "");
            SetSize(obj, e);
            float[] v;
            if ((v = e.GetAttributeFloats("xy")) != null) obj.xy = new Vector2(v[0], v[1]);
            if ((v = e.GetAttributeFloats("scale")) != null) obj.SetScale(v[0], v[1]);
            if ((v = e.GetAttributeFloats("pivot")) != null) obj.SetPivot(v[0], v[1], e.GetAttributeBool("anchor", false));
            string s;
            if (e.HasAttribute("rotation")) obj.rotation = e.GetAttributeFloat("rotation", 0);
            if (e.HasAttribute("alpha")) obj.alpha = e.GetAttributeFloat("alpha", 1);
            if (e.HasAttribute("visible")) obj.visible = e.GetAttributeBool("visible", true);
            if (e.HasAttribute("touchable")) obj.touchable = e.GetAttributeBool("touchable", true);
            if ((s = e.GetAttribute("gear")) != null)
            {
                int colon = s.IndexOf(':');
                obj.gearController = owner.GetController(s.Substring(0, colon));
                obj.gearPages = s.Substring(colon + 1).Split(',');
            }
            if ((s = e.GetAttribute("text")) != null) obj.text = s;
            if ((s = e.GetAttribute("icon")) != null) obj.icon = s;
            if (obj is GButton b)
            {
                if ((s = e.GetAttribute("title")) != null) b.title = s;
                if (e.HasAttribute("selected")) b.selected = e.GetAttributeBool("selected", false);
                if ((s = e.GetAttribute("page")) != null)
                {
                    var ctrl = owner.GetController(s.Substring(0, s.IndexOf(':')));
                    string page = s.Substring(s.IndexOf(':') + 1);
                    b.onClick.Add(() => ctrl.selectedPage = page);
                }
            }
            else if (obj is GLabel l && (s = e.GetAttribute("title")) != null) l.title = s;
            else if (obj is GLoader ld && (s = e.GetAttribute("url")) != null) ld.url = s;
            else if (obj is GProgressBar p)
            {
                if (e.HasAttribute("max")) p.max = e.GetAttributeFloat("max", 100);
                if (e.HasAttribute("value")) p.value = e.GetAttributeFloat("value", 0);
            }
            else if (obj is GList list)
            {
                list.defaultItem = e.GetAttribute("defaultItem");
                list.isRow = e.GetAttribute("layout") == "row";
                list.lineGap = e.GetAttributeInt("lineGap", 0);
            }
        }
    }

    public enum ObjectType { Image, MovieClip, Graph, Loader, Group, Text, RichText, InputText, Component, List, Label, Button, ComboBox, ProgressBar }

    public static class UIObjectFactory
    {
        static readonly Dictionary<string, Type> _extensions = new Dictionary<string, Type>();

        public static void SetPackageItemExtension(string url, Type type) => _extensions[url] = type;

        public static GObject NewObject(ObjectType type)
        {
            switch (type)
            {
                case ObjectType.Image: return new GImage();
                case ObjectType.MovieClip: return new GMovieClip();
                case ObjectType.Graph: return new GGraph();
                case ObjectType.Loader: return new GLoader();
                case ObjectType.Group: return new GGroup();
                case ObjectType.Text: return new GTextField();
                case ObjectType.RichText: return new GRichTextField();
                case ObjectType.InputText: return new GTextInput();
                case ObjectType.List: return new GList();
                case ObjectType.Label: return new GLabel();
                case ObjectType.Button: return new GButton();
                case ObjectType.ComboBox: return new GComboBox();
                case ObjectType.ProgressBar: return new GProgressBar();
                default: return new GComponent();
            }
        }

        internal static GObject NewObject(string url, string extension)
        {
            if (url != null && _extensions.TryGetValue(url, out Type t)) return (GObject)Activator.CreateInstance(t);
            switch (extension)
            {
                case "Button": return new GButton();
                case "Label": return new GLabel();
                case "ProgressBar": return new GProgressBar();
                case "ComboBox": return new GComboBox();
                // Any extension other than these four, such as Slider or ScrollBar, gives a plain
                // GComponent in this stub. FairyGUI builds a GSlider or GScrollBar for those.
                default: return new GComponent();
            }
        }
    }
}
