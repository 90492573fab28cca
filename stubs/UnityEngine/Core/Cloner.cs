// Stand-in for Unity's Instantiate: a deep copy of a GameObject tree with its components. Scripts copy their serialized
// fields (public or [SerializeField], of types Unity serializes: primitives, enums, strings, UnityEngine types, arrays,
// List<T> and [Serializable] classes); stand-in components copy all their fields but delegates.
// Lists, arrays and [Serializable] classes are copied, and references to objects inside the copied tree point to the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        internal static Object Instantiate(Object original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion rotation)
        {
            if (original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                Object o = original.Duplicate();
                o.name = original.name + "(Clone)";
                return o;
            }
            // The copy is built inactive so that Awake and OnEnable come after all of it is in place.
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(source, map);
            copy.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component c)
                {
                    CopyFields(c, (Component)pair.Value, map);
                }
            }
            Transform s = source.transform, t = copy.transform;
            if (position.HasValue)
            {
                t.SetParent(parent, false);
                t.position = position.Value;
                t.rotation = rotation;
            }
            else if (parent != null && !worldPositionStays)
            {
                t.SetParent(parent, false);
            }
            else
            {
                t.localPosition = s.position;
                t.localRotation = s.rotation;
                t.localScale = s.lossyScale;
                t.SetParent(parent, true);
            }
            copy.SetActive(source.activeSelf);
            return map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(source.name);
            go.SetActive(false);
            go.tag = source.tag;
            go.layer = source.layer;
            Transform s = source.transform;
            if (s.GetType() != typeof(Transform))
            {
                go.AddComponent(s.GetType());
            }
            go.transform.localPosition = s.localPosition;
            go.transform.localRotation = s.localRotation;
            go.transform.localScale = s.localScale;
            map[source] = go;
            map[s] = go.transform;
            foreach (Component c in source.components)
            {
                if (!(c is Transform))
                {
                    map[c] = go.AddComponent(c.GetType());
                }
            }
            foreach (Transform child in s.children)
            {
                GameObject c = CopyTree(child.gameObject, map);
                c.transform.SetParent(go.transform, false);
                c.SetActive(child.gameObject.activeSelf);
            }
            return go;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            if (from is Behaviour b)
            {
                ((Behaviour)to).enabled = b.enabled;
            }
            bool stub = from.GetType().Assembly == typeof(Object).Assembly;
            for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Transform); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (stub ? !typeof(Delegate).IsAssignableFrom(f.FieldType) : Serialized(f))
                    {
                        f.SetValue(to, Copy(f.GetValue(from), map, 0));
                    }
                }
            }
        }

        // As Unity's serializer does, a new script's serialized lists, arrays and [Serializable] classes are never null.
        internal static void FillSerialized(Component c)
        {
            for (Type t = c.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != null; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    Type ft = f.FieldType;
                    if (f.GetValue(c) == null && Serialized(f) && !typeof(Object).IsAssignableFrom(ft) && ft != typeof(string) && (ft.Namespace ?? "") != "UnityEngine" && (ft.IsArray || ft.GetConstructor(Type.EmptyTypes) != null))
                    {
                        f.SetValue(c, ft.IsArray ? Array.CreateInstance(ft.GetElementType(), 0) : Activator.CreateInstance(ft));
                    }
                }
            }
        }

        static bool Serialized(FieldInfo f)
        {
            return !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || f.IsDefined(typeof(SerializeField))) && Serializable(f.FieldType);
        }

        // The field types that Unity serializes.
        static bool Serializable(Type t)
        {
            if (typeof(Delegate).IsAssignableFrom(t))
            {
                return false;
            }
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || (t.Namespace ?? "").StartsWith("UnityEngine"))
            {
                return true;
            }
            if (t.IsArray)
            {
                return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                return Serializable(t.GetGenericArguments()[0]);
            }
            return t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && (t.Namespace == null || !t.Namespace.StartsWith("System"));
        }

        static object Copy(object value, Dictionary<Object, Object> map, int depth)
        {
            if (value == null || value is string || value.GetType().IsPrimitive || value.GetType().IsEnum)
            {
                return value;
            }
            if (value is Object o)
            {
                Object mapped;
                return map.TryGetValue(o, out mapped) ? mapped : o;
            }
            Type t = value.GetType();
            if (value is Array a)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++)
                {
                    copy.SetValue(Copy(a.GetValue(i), map, depth + 1), i);
                }
                return copy;
            }
            if (value is IList list && t.IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(t);
                foreach (object item in list)
                {
                    copy.Add(Copy(item, map, depth + 1));
                }
                return copy;
            }
            if (value is IDictionary dict && t.IsGenericType)
            {
                IDictionary copy = (IDictionary)Activator.CreateInstance(t);
                foreach (DictionaryEntry e in dict)
                {
                    copy[e.Key] = Copy(e.Value, map, depth + 1);
                }
                return copy;
            }
            // Structs come back as they are, so Object references inside a [Serializable] struct
            // still point at the originals, while Unity's Instantiate remaps such references to
            // the copies.
            if (t.IsValueType || depth > 10 || !Serializable(t) || t.GetConstructor(Type.EmptyTypes) == null)
            {
                return value;
            }
            // A stand-in class (UnityEvent and such) keeps all its fields, its listeners too.
            bool stub = t.Assembly == typeof(Object).Assembly;
            object inner = Activator.CreateInstance(t);
            for (Type bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
            {
                foreach (FieldInfo f in bt.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (stub || Serialized(f))
                    {
                        f.SetValue(inner, Copy(f.GetValue(value), map, depth + 1));
                    }
                }
            }
            return inner;
        }
    }
}
