// Stand-in for Unity's scene and prefab files: reads a JSON layout (shared/DESIGN.md section 3) into a GameObject tree.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    internal static class LayoutLoader
    {
        internal static string SceneName = "";
        private static GameObject prefabHolder;
        private static Dictionary<string, Type> types;

        // The tree is built inactive and activated at the end, so Awake/OnEnable see it whole.
        internal static GameObject LoadScene(string path)
        {
            SceneName = Path.GetFileNameWithoutExtension(path);
            return Load(Path.Combine(AppContext.BaseDirectory, path), null);
        }

        // A prefab is a template under an inactive holder: outside the scene, never updated or found.
        internal static GameObject LoadPrefab(string resourcePath)
        {
            string file = Path.Combine(Resources.Root, resourcePath + ".prefab");
            if (!File.Exists(file))
            {
                return null;
            }
            if (prefabHolder == null)
            {
                prefabHolder = new GameObject("PrefabHolder");
                prefabHolder.SetActive(false);
                Object.DontDestroyOnLoad(prefabHolder);
            }
            return Load(file, prefabHolder.transform);
        }

        private static GameObject Load(string file, Transform holder)
        {
            using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file)))
            {
                JsonElement node = doc.RootElement;
                List<KeyValuePair<Component, JsonElement>> pending = new List<KeyValuePair<Component, JsonElement>>();
                GameObject root = new GameObject(Str(node, "name") ?? Path.GetFileNameWithoutExtension(file));
                if (holder == null)
                {
                    root.SetActive(false);
                }
                else
                {
                    root.transform.SetParent(holder, false);
                }
                Build(root, node, pending);
                // Field values go in after every object exists, so "@path" finds any node of the file.
                foreach (KeyValuePair<Component, JsonElement> p in pending)
                {
                    SetMembers(p.Key, p.Value, root);
                }
                JsonElement active;
                root.SetActive(!node.TryGetProperty("active", out active) || active.GetBoolean());
                return root;
            }
        }

        private static string Str(JsonElement node, string key)
        {
            JsonElement v;
            return node.TryGetProperty(key, out v) ? v.GetString() : null;
        }

        private static void Build(GameObject go, JsonElement node, List<KeyValuePair<Component, JsonElement>> pending)
        {
            JsonElement v;
            if (node.TryGetProperty("tag", out v))
            {
                go.tag = v.GetString();
            }
            if (node.TryGetProperty("layer", out v))
            {
                go.layer = v.GetInt32();
            }
            if (node.TryGetProperty("position", out v))
            {
                go.transform.localPosition = (Vector3)JsonUtility.Read(typeof(Vector3), v, null);
            }
            if (node.TryGetProperty("rotation", out v))
            {
                go.transform.localRotation = (Quaternion)JsonUtility.Read(typeof(Quaternion), v, null);
            }
            if (node.TryGetProperty("scale", out v))
            {
                go.transform.localScale = (Vector3)JsonUtility.Read(typeof(Vector3), v, null);
            }
            bool fromPrefab = node.TryGetProperty("prefab", out v);
            if (node.TryGetProperty("components", out v))
            {
                foreach (JsonElement c in v.EnumerateArray())
                {
                    Type type = FindType(Str(c, "type"));
                    if (type == null)
                    {
                        // A component type that can't be found is logged and skipped. Unity
                        // instead keeps a missing-script placeholder on the object.
                        Debug.LogError("Layout: no component type " + Str(c, "type"));
                        continue;
                    }
                    // A Transform is already there; a placed prefab's own components take the overrides.
                    Component comp = typeof(Transform).IsAssignableFrom(type) || fromPrefab ? go.GetComponent(type) : null;
                    pending.Add(new KeyValuePair<Component, JsonElement>(comp ?? go.AddComponent(type), c));
                }
            }
            if (node.TryGetProperty("children", out v))
            {
                foreach (JsonElement child in v.EnumerateArray())
                {
                    GameObject cgo;
                    string prefab = Str(child, "prefab");
                    if (prefab != null)
                    {
                        GameObject template = Resources.Load<GameObject>(prefab);
                        if (template == null)
                        {
                            Debug.LogError("Layout: no prefab " + prefab);
                            continue;
                        }
                        cgo = Object.Instantiate(template, go.transform);
                        cgo.name = Str(child, "name") ?? template.name;
                    }
                    else
                    {
                        cgo = new GameObject(Str(child, "name") ?? "GameObject");
                        cgo.transform.SetParent(go.transform, false);
                    }
                    Build(cgo, child, pending);
                    JsonElement active;
                    if (child.TryGetProperty("active", out active))
                    {
                        cgo.SetActive(active.GetBoolean());
                    }
                }
            }
        }

        // Component types by simple or full name, from the stubs assembly and those that use it (the game).
        internal static Type FindType(string name)
        {
            if (types == null)
            {
                types = new Dictionary<string, Type>();
                try
                {
                    Assembly.Load("Game");
                }
                catch (Exception)
                {
                }
                string stubs = typeof(GameObject).Assembly.GetName().Name;
                foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                {
                    if (a == typeof(GameObject).Assembly || a.GetReferencedAssemblies().Any(n => n.Name == stubs))
                    {
                        foreach (Type t in a.GetTypes().Where(t => typeof(Component).IsAssignableFrom(t)))
                        {
                            types.TryAdd(t.Name, t);
                            types.TryAdd(t.FullName, t);
                        }
                    }
                }
            }
            Type type;
            return name != null && types.TryGetValue(name, out type) ? type : null;
        }

        // Every key but "type" sets a serialized field or a public settable property.
        private static void SetMembers(Component comp, JsonElement json, GameObject root)
        {
            Func<string, Type, object> resolve = (s, t) => Resolve(s, t, root);
            foreach (JsonProperty p in json.EnumerateObject())
            {
                if (p.Name == "type")
                {
                    continue;
                }
                FieldInfo field = JsonUtility.Fields(comp.GetType()).FirstOrDefault(f => f.Name == p.Name);
                PropertyInfo prop = field == null ? comp.GetType().GetProperty(p.Name, BindingFlags.Public | BindingFlags.Instance) : null;
                Type type = field != null ? field.FieldType : prop != null && prop.CanWrite ? prop.PropertyType : null;
                if (type == null)
                {
                    Debug.LogError("Layout: " + comp.GetType().Name + " has no field " + p.Name);
                }
                else if (type.GetMethod("AddListener") != null && p.Value.ValueKind == JsonValueKind.Array)
                {
                    object evt = field != null ? field.GetValue(comp) : prop.GetValue(comp);
                    foreach (JsonElement call in p.Value.EnumerateArray())
                    {
                        AddListener(evt, call.GetString(), root);
                    }
                }
                else if (field != null)
                {
                    field.SetValue(comp, JsonUtility.Read(type, p.Value, resolve));
                }
                else
                {
                    prop.SetValue(comp, JsonUtility.Read(type, p.Value, resolve));
                }
            }
        }

        // "@path:Component.Method" -> a listener that calls that method, as a persistent call in Unity's inspector.
        private static void AddListener(object evt, string call, GameObject root)
        {
            int colon = call.LastIndexOf(':');
            int dot = call.LastIndexOf('.');
            GameObject target = (GameObject)Resolve(call.Substring(0, colon), typeof(GameObject), root);
            Component comp = target == null ? null : target.GetComponent(FindType(call.Substring(colon + 1, dot - colon - 1)));
            // Only a method with no parameters is looked up. Unity's persistent calls can also
            // pass one argument.
            MethodInfo method = comp == null ? null : comp.GetType().GetMethod(call.Substring(dot + 1), BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, Type.EmptyTypes, null);
            if (method == null)
            {
                Debug.LogError("Layout: no listener " + call);
                return;
            }
            MethodInfo add = evt.GetType().GetMethod("AddListener");
            Action action = () => method.Invoke(comp, null);
            add.Invoke(evt, new object[] { Delegate.CreateDelegate(add.GetParameters()[0].ParameterType, action.Target, action.Method) });
        }

        // "@path" -> the object at that path under the file's root ("@" is the root) or its component of the
        // wanted type; any other string is a resource path (a prefab, or its component, or an asset).
        private static object Resolve(string s, Type type, GameObject root)
        {
            GameObject go;
            if (s.StartsWith("@"))
            {
                Transform t = s.Length == 1 ? root.transform : root.transform.Find(s.Substring(1));
                go = t == null ? null : t.gameObject;
            }
            else if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                go = Resources.Load<GameObject>(s);
            }
            else
            {
                return Resources.Load(s, type);
            }
            if (go == null)
            {
                Debug.LogError("Layout: nothing at " + s);
                return null;
            }
            return type == typeof(GameObject) || type == typeof(Object) ? go : (object)go.GetComponent(type);
        }
    }
}
