// Stand-in for FairyGUI's UIPackage: packages are folders Resources/UI/<package>/ of plain XML views, one per component.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;
using FairyGUI.Utils;
using UnityEngine;

namespace FairyGUI
{
    public class UIPackage
    {
        static readonly Dictionary<string, UIPackage> _packages = new Dictionary<string, UIPackage>();
        static readonly Dictionary<string, XElement> _views = new Dictionary<string, XElement>();

        public string name { get; private set; }

        static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources", "UI"); } }

        // "Main" and "UI/Main" both name the folder Resources/UI/Main.
        public static UIPackage AddPackage(string assetPath)
        {
            string pkgName = Path.GetFileName(assetPath.TrimEnd('/'));
            if (!_packages.TryGetValue(pkgName, out UIPackage pkg))
            {
                // This stub only checks that the folder exists and reads nothing from it, unlike
                // FairyGUI, which loads the package's description from Resources and throws when
                // that load fails.
                if (!Directory.Exists(Path.Combine(Root, pkgName)))
                {
                    throw new Exception("FairyGUI: Cannot load ui package in '" + assetPath + "'");
                }
                _packages[pkgName] = pkg = new UIPackage { name = pkgName };
            }
            return pkg;
        }

        public static UIPackage GetByName(string name)
        {
            return _packages.TryGetValue(name, out UIPackage pkg) ? pkg : null;
        }

        public static string GetItemURL(string pkgName, string resName)
        {
            // In this stub the URL is built from the two names with no lookup, so it is never
            // null, unlike FairyGUI, which gives null for an unknown package or resource and
            // builds the URL from their ids.
            return "ui://" + pkgName + "/" + resName;
        }

        // As in FairyGUI, the package must have been added.
        public static GObject CreateObject(string pkgName, string resName)
        {
            if (GetByName(pkgName) == null)
            {
                Debug.LogWarning("FairyGUI: package not found - " + pkgName);
                return null;
            }
            return Create(pkgName, resName);
        }

        public static GObject CreateObjectFromURL(string url)
        {
            return Split(url, null, out string pkgName, out string resName) ? CreateObject(pkgName, resName) : null;
        }

        internal static string NormalizeURL(string url)
        {
            return Split(url, null, out string pkgName, out string resName) ? GetItemURL(pkgName, resName) : url;
        }

        // A view whose root is <movieclip frames="8" interval="0.1"/> is a movie clip for loaders.
        internal static MovieClip LoadMovieClip(string url)
        {
            XElement e = Split(url, null, out string pkgName, out string resName) ? LoadView(pkgName, resName) : null;
            if (e == null || e.Name.LocalName != "movieclip")
            {
                return null;
            }
            return new MovieClip((int)ToolSet.Num(e, "frames", 1), ToolSet.Num(e, "interval", 0.1f));
        }

        // "ui://Pkg/Name", "Pkg/Name", or "Name" in the package inPkg.
        static bool Split(string reference, string inPkg, out string pkgName, out string resName)
        {
            pkgName = resName = null;
            if (string.IsNullOrEmpty(reference))
            {
                return false;
            }
            string s = reference.StartsWith("ui://") ? reference.Substring(5) : reference;
            int slash = s.IndexOf('/');
            pkgName = slash < 0 ? inPkg : s.Substring(0, slash);
            resName = s.Substring(slash + 1);
            return pkgName != null;
        }

        static XElement LoadView(string pkgName, string resName)
        {
            string key = pkgName + "/" + resName;
            if (!_views.TryGetValue(key, out XElement e))
            {
                string file = Path.Combine(Root, pkgName, resName + ".xml");
                _views[key] = e = File.Exists(file) ? XElement.Load(file) : null;
            }
            return e;
        }

        static GObject Create(string pkgName, string resName)
        {
            XElement e = LoadView(pkgName, resName);
            if (e == null || e.Name.LocalName == "movieclip")
            {
                Debug.LogWarning("FairyGUI: resource not found - " + resName + " in " + pkgName);
                return null;
            }
            GObject obj = NewObject(e.Name.LocalName);
            obj.name = resName;
            Build(obj, e, pkgName);
            obj.resourceURL = GetItemURL(pkgName, resName);
            return obj;
        }

        static GObject NewObject(string kind)
        {
            switch (kind)
            {
                case "component": return new GComponent();
                case "button": return new GButton();
                case "text": return new GTextField();
                case "input": return new GTextInput();
                case "image": return new GImage();
                case "loader": return new GLoader();
                case "graph": return new GGraph();
                case "list": return new GList();
                case "progressbar": return new GProgressBar();
                case "slider": return new GSlider();
                default: throw new Exception("FairyGUI: unknown view element <" + kind + ">");
            }
        }

        // A src component gives its contents first; then come this element's own contents and attributes.
        static void Build(GObject obj, XElement e, string pkgName)
        {
            string src = (string)e.Attribute("src");
            if (src != null)
            {
                Split(src, pkgName, out string srcPkg, out string srcName);
                XElement se = LoadView(srcPkg, srcName) ?? throw new Exception("FairyGUI: no view " + srcPkg + "/" + srcName);
                Build(obj, se, srcPkg);
                obj.resourceURL = GetItemURL(srcPkg, srcName);
            }
            foreach (XElement c in e.Elements())
            {
                AddContent(obj, c, pkgName);
            }
            Apply(obj, e, pkgName);
        }

        static void AddContent(GObject obj, XElement c, string pkgName)
        {
            GComponent com = obj as GComponent;
            string name = (string)c.Attribute("name");
            switch (c.Name.LocalName)
            {
                case "displayList":
                    foreach (XElement d in c.Elements())
                    {
                        AddContent(obj, d, pkgName);
                    }
                    break;
                case "controller":
                    // pages="3" gives three unnamed pages, pages="no,yes" two named ones.
                    Controller ctr = new Controller { name = name, parent = com };
                    string pages = (string)c.Attribute("pages") ?? "2";
                    ctr.pageNames.AddRange(int.TryParse(pages, out int count) ? new string[count] : pages.Split(','));
                    com._controllers.Add(ctr);
                    break;
                case "gearDisplay":
                    // <gearDisplay controller="state" pages="0,2"/>: the parent's controller and the page indexes.
                    obj.gearController = (string)c.Attribute("controller");
                    obj.gearPages = Array.ConvertAll(((string)c.Attribute("pages")).Split(','), int.Parse);
                    break;
                case "transition":
                    com._transitions.Add(new Transition { name = name, owner = com, duration = ToolSet.Num(c, "duration", 0) });
                    break;
                case "item":
                    // A list's item placed in the editor, made from the list's default item.
                    Split((string)c.Parent.Attribute("defaultItem"), pkgName, out string ip, out string iname);
                    com.AddChild(Create(ip, iname) ?? throw new Exception("FairyGUI: no view " + ip + "/" + iname));
                    break;
                default:
                    // A component element with a src takes the kind of its source view.
                    string kind = c.Name.LocalName;
                    string src = (string)c.Attribute("src");
                    if (kind == "component" && src != null && Split(src, pkgName, out string sp, out string sn))
                    {
                        kind = LoadView(sp, sn)?.Name.LocalName ?? kind;
                    }
                    GObject child = NewObject(kind);
                    Build(child, c, pkgName);
                    com.AddChild(child);
                    break;
            }
        }

        static void Apply(GObject obj, XElement e, string pkgName)
        {
            foreach (XAttribute a in e.Attributes())
            {
                switch (a.Name.LocalName)
                {
                    case "name": obj.name = a.Value; break;
                    case "x": obj.x = ToolSet.Num(e, "x", 0); break;
                    case "y": obj.y = ToolSet.Num(e, "y", 0); break;
                    case "width": obj.width = ToolSet.Num(e, "width", 0); break;
                    case "height": obj.height = ToolSet.Num(e, "height", 0); break;
                    case "lineGap": ((GList)obj).lineGap = ToolSet.Num(e, "lineGap", 0); break;
                    case "defaultItem":
                        Split(a.Value, pkgName, out string ip, out string iname);
                        ((GList)obj).defaultItem = GetItemURL(ip, iname);
                        break;
                }
            }
        }
    }
}

namespace FairyGUI.Utils
{
    internal static class ToolSet
    {
        // A number attribute of a view element, or defaultValue when it is absent.
        internal static float Num(XElement e, string attr, float defaultValue)
        {
            string v = (string)e.Attribute(attr);
            return v == null ? defaultValue : float.Parse(v, System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
