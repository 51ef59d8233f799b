// Stand-in for the Unity engine (UnityEngine): PlayerPrefs kept in a file, JsonUtility over serialized fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>Kept in PlayerPrefs.json under Application.persistentDataPath; loaded on first use, written on each change.</summary>
    public static class PlayerPrefs
    {
        /// <summary>
        /// Integer preferences are kept in a dictionary that is read once from a JSON file and
        /// rewritten whole after every SetInt. Public or [SerializeField] fields of any object are
        /// copied to and from JSON by reflection, recursing into nested objects, arrays and lists.
        /// UnityEngine.Object fields are resolved by name through ObjectResolver.
        /// </summary>
        static Dictionary<string, int> data;
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        static Dictionary<string, int> Data
        {
            get
            {
                if (data != null) return data;
                data = new Dictionary<string, int>();
                if (!File.Exists(FilePath)) return data;
                using var doc = JsonDocument.Parse(File.ReadAllText(FilePath));
                // Only ints are kept: each entry's "v" is read as an Int32, and Unity's float and
                // string preferences have no counterpart in this stub.
                foreach (var p in doc.RootElement.EnumerateObject()) data[p.Name] = p.Value.GetProperty("v").GetInt32();
                return data;
            }
        }

        internal static void ClearCache() => data = null;

        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) => Data.TryGetValue(key, out var i) ? i : defaultValue;
        public static bool HasKey(string key) => Data.ContainsKey(key);
        public static void SetInt(string key, int value) { Data[key] = value; Save(); }

        static void Save()
        {
            using var ms = new MemoryStream();
            using (var w = new Utf8JsonWriter(ms, new JsonWriterOptions { Indented = true }))
            {
                w.WriteStartObject();
                foreach (var kv in Data)
                {
                    w.WriteStartObject(kv.Key);
                    w.WriteString("t", "int");
                    w.WriteNumber("v", kv.Value);
                    w.WriteEndObject();
                }
                w.WriteEndObject();
            }
            File.WriteAllBytes(FilePath, ms.ToArray());
        }
    }

    /// <summary>Public and [SerializeField] fields (not properties), in declaration order. UnityEngine.Object
    /// references are read by name through ObjectResolver.</summary>
    public static class JsonUtility
    {
        /// <summary>Stand-in only: finds the object of a given type and name for a reference read from JSON.</summary>
        public static Func<Type, string, Object> ObjectResolver;

        public static string ToJson(object obj)
        {
            using var ms = new MemoryStream();
            using (var w = new Utf8JsonWriter(ms))
                WriteObject(w, obj);
            return Encoding.UTF8.GetString(ms.ToArray());
        }

        static void WriteObject(Utf8JsonWriter w, object obj)
        {
            w.WriteStartObject();
            foreach (var f in Engine.Fields(obj.GetType(), false))
            {
                w.WritePropertyName(f.Name);
                Write(w, f.GetValue(obj), f.FieldType);
            }
            w.WriteEndObject();
        }

        static void Write(Utf8JsonWriter w, object v, Type t)
        {
            if (t == typeof(string)) w.WriteStringValue((string)v ?? "");
            else if (t == typeof(bool)) w.WriteBooleanValue((bool)v);
            else if (t.IsPrimitive) w.WriteRawValue(Convert.ToString(v, CultureInfo.InvariantCulture));
            else if (t.IsArray || typeof(IList).IsAssignableFrom(t))
            {
                var et = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                w.WriteStartArray();
                if (v != null) foreach (var e in (IList)v) Write(w, e, et);
                w.WriteEndArray();
            }
            else WriteObject(w, v ?? Engine.New(t));
        }

        public static T FromJson<T>(string json)
        {
            object obj = Engine.New(typeof(T));
            FromJsonOverwrite(json, obj);
            return (T)obj;
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (string.IsNullOrEmpty(json)) return;
            using var doc = JsonDocument.Parse(json);
            Overwrite(doc.RootElement, objectToOverwrite);
        }

        static void Overwrite(JsonElement e, object target)
        {
            foreach (var f in Engine.Fields(target.GetType(), false))
                if (e.TryGetProperty(f.Name, out var v)) f.SetValue(target, Read(v, f.FieldType, f.GetValue(target)));
        }

        static object Read(JsonElement e, Type t, object existing)
        {
            if (typeof(Object).IsAssignableFrom(t))
            {
                if (e.ValueKind != JsonValueKind.String || e.GetString() == "") return null;
                return ObjectResolver(t, e.GetString());
            }
            if (t == typeof(string)) return e.GetString();
            if (t == typeof(bool)) return e.ValueKind == JsonValueKind.True || e.ValueKind == JsonValueKind.Number && e.GetDouble() != 0;
            if (t.IsEnum) return Enum.ToObject(t, e.GetInt64());
            if (t == typeof(long)) return e.GetInt64();
            if (t.IsPrimitive) return Convert.ChangeType(e.GetDouble(), t, CultureInfo.InvariantCulture);
            if (t.IsArray || typeof(IList).IsAssignableFrom(t))
            {
                var et = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                var items = new List<object>();
                foreach (var x in e.EnumerateArray()) items.Add(Read(x, et, et.IsValueType ? Activator.CreateInstance(et) : null));
                if (t.IsArray)
                {
                    var a = Array.CreateInstance(et, items.Count);
                    for (int i = 0; i < items.Count; i++) a.SetValue(items[i], i);
                    return a;
                }
                var l = (IList)Activator.CreateInstance(t);
                foreach (var x in items) l.Add(x);
                return l;
            }
            object obj = existing ?? Engine.New(t);
            Overwrite(e, obj);
            return obj;
        }
    }
}
