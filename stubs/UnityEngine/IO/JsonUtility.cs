// Stand-in for UnityEngine.JsonUtility: Unity's field rules (public or [SerializeField] instance fields,
// lists/arrays, nested [Serializable] classes; no dictionaries, no properties, no object references).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine
{
    public static class JsonUtility
    {
        public static string ToJson(object obj)
        {
            if (obj == null)
            {
                return "";
            }
            MemoryStream stream = new MemoryStream();
            using (Utf8JsonWriter w = new Utf8JsonWriter(stream, new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
            {
                WriteObject(w, obj);
            }
            return Encoding.UTF8.GetString(stream.ToArray());
        }

        // Returns null (default) for an empty string, as Unity does.
        public static T FromJson<T>(string json)
        {
            if (string.IsNullOrEmpty(json))
            {
                return default(T);
            }
            // Malformed JSON throws a JsonException from this parser, while Unity's FromJson
            // throws an ArgumentException.
            using (JsonDocument doc = JsonDocument.Parse(json))
            {
                return (T)Read(typeof(T), doc.RootElement, null);
            }
        }

        // The fields Unity serializes, base class first.
        internal static List<FieldInfo> Fields(Type type)
        {
            List<FieldInfo> list = type.BaseType != null && type.BaseType != typeof(object) ? Fields(type.BaseType) : new List<FieldInfo>();
            foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                // Unity skips fields marked [NonSerialized], but this check has no such test, so a
                // public field with that attribute is still written and read here.
                if (!f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField))))
                {
                    list.Add(f);
                }
            }
            return list;
        }

        private static Type ElementType(Type type)
        {
            if (type.IsArray)
            {
                return type.GetElementType();
            }
            return type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) ? type.GetGenericArguments()[0] : null;
        }

        // Nested objects that Unity writes: [Serializable] classes and structs, and its own structs (Vector3, Color...).
        private static bool IsComposite(Type type)
        {
            return !type.IsPrimitive && !type.IsEnum && !typeof(Object).IsAssignableFrom(type) && !typeof(IDictionary).IsAssignableFrom(type)
                && (type.IsDefined(typeof(SerializableAttribute), false) || type.IsValueType && type.Namespace == "UnityEngine");
        }

        private static bool IsWritable(Type type)
        {
            Type element = ElementType(type);
            if (element != null)
            {
                return ElementType(element) == null && IsWritable(element);
            }
            return type.IsPrimitive || type.IsEnum || type == typeof(string) || IsComposite(type);
        }

        private static void WriteObject(Utf8JsonWriter w, object obj)
        {
            w.WriteStartObject();
            foreach (FieldInfo f in Fields(obj.GetType()))
            {
                if (IsWritable(f.FieldType))
                {
                    w.WritePropertyName(f.Name);
                    WriteValue(w, f.FieldType, f.GetValue(obj));
                }
            }
            w.WriteEndObject();
        }

        private static void WriteValue(Utf8JsonWriter w, Type type, object value)
        {
            Type element = ElementType(type);
            if (element != null)
            {
                w.WriteStartArray();
                if (value != null)
                {
                    foreach (object item in (IEnumerable)value)
                    {
                        WriteValue(w, element, item);
                    }
                }
                w.WriteEndArray();
            }
            else if (type == typeof(string))
            {
                w.WriteStringValue((string)value ?? "");
            }
            else if (type == typeof(bool))
            {
                w.WriteBooleanValue((bool)value);
            }
            else if (type == typeof(float))
            {
                w.WriteNumberValue((float)value);
            }
            else if (type == typeof(double))
            {
                w.WriteNumberValue((double)value);
            }
            else if (type == typeof(ulong))
            {
                w.WriteNumberValue((ulong)value);
            }
            else if (type.IsPrimitive || type.IsEnum)
            {
                w.WriteNumberValue(Convert.ToInt64(value, CultureInfo.InvariantCulture));
            }
            else
            {
                WriteObject(w, value ?? Activator.CreateInstance(type));
            }
        }

        // JSON value -> value of the given type. Shared with the layout loader, which passes a resolver for
        // strings given to UnityEngine.Object fields ("@path" references, resource paths); JsonUtility leaves those null.
        internal static object Read(Type type, JsonElement e, Func<string, Type, object> resolve)
        {
            if (e.ValueKind == JsonValueKind.Null)
            {
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            }
            if (type == typeof(string))
            {
                return e.ValueKind == JsonValueKind.String ? e.GetString() : e.GetRawText();
            }
            if (type == typeof(bool))
            {
                return e.ValueKind == JsonValueKind.Number ? e.GetDouble() != 0 : e.GetBoolean();
            }
            if (type.IsEnum)
            {
                return e.ValueKind == JsonValueKind.String ? Enum.Parse(type, e.GetString()) : Enum.ToObject(type, e.GetInt64());
            }
            if (type == typeof(float) || type == typeof(double))
            {
                return Convert.ChangeType(e.GetDouble(), type, CultureInfo.InvariantCulture);
            }
            if (type.IsPrimitive)
            {
                long l;
                return Convert.ChangeType(e.TryGetInt64(out l) ? l : (long)e.GetDouble(), type, CultureInfo.InvariantCulture);
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                return resolve != null && e.ValueKind == JsonValueKind.String ? resolve(e.GetString(), type) : null;
            }
            Type element = ElementType(type);
            if (element != null)
            {
                List<object> items = new List<object>();
                foreach (JsonElement item in e.EnumerateArray())
                {
                    items.Add(Read(element, item, resolve));
                }
                IList list = type.IsArray ? Array.CreateInstance(element, items.Count) : (IList)Activator.CreateInstance(type);
                for (int i = 0; i < items.Count; i++)
                {
                    if (type.IsArray)
                    {
                        list[i] = items[i];
                    }
                    else
                    {
                        list.Add(items[i]);
                    }
                }
                return list;
            }
            if (e.ValueKind == JsonValueKind.Array)
            {
                return ReadArrayStruct(type, e);
            }
            object obj = Activator.CreateInstance(type);
            Populate(obj, e, resolve);
            return obj;
        }

        // Sets the fields named in a JSON object on an existing object.
        internal static void Populate(object obj, JsonElement e, Func<string, Type, object> resolve)
        {
            foreach (FieldInfo f in Fields(obj.GetType()))
            {
                JsonElement v;
                if (e.TryGetProperty(f.Name, out v))
                {
                    f.SetValue(obj, Read(f.FieldType, v, resolve));
                }
            }
        }

        // [x, y, z] -> Vector3; [x, y, z] -> Quaternion from euler angles; [r, g, b(, a)] -> Color.
        private static object ReadArrayStruct(Type type, JsonElement e)
        {
            float[] a = new float[e.GetArrayLength()];
            for (int i = 0; i < a.Length; i++)
            {
                a[i] = e[i].GetSingle();
            }
            if (type == typeof(Quaternion) && a.Length == 3)
            {
                return Quaternion.Euler(a[0], a[1], a[2]);
            }
            if (type == typeof(Color))
            {
                return new Color(a[0], a[1], a[2], a.Length > 3 ? a[3] : 1f);
            }
            object obj = Activator.CreateInstance(type);
            List<FieldInfo> fields = Fields(type);
            for (int i = 0; i < a.Length && i < fields.Count; i++)
            {
                fields[i].SetValue(obj, Convert.ChangeType(a[i], fields[i].FieldType, CultureInfo.InvariantCulture));
            }
            return obj;
        }
    }
}
