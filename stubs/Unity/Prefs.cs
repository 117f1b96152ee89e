// Stand-in for Unity's PlayerPrefs (in memory) and JsonUtility.ToJson (UnityEngine).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;

        public static void SetString(string key, string value) => values[key] = value;

        public static int GetInt(string key) => values.TryGetValue(key, out object v) && v is int i ? i : 0;

        public static void SetInt(string key, int value) => values[key] = value;
        public static void DeleteAll() => values.Clear();
        /// <summary>
        /// Does nothing here, unlike Unity, which writes the preferences to disk; these values live
        /// only in memory for the run.
        /// </summary>
        public static void Save() { }
    }

    public static class JsonUtility
    {
        /// <summary>Compact JSON of the public instance fields, base classes first; other field types are skipped.</summary>
        public static string ToJson(object obj)
        {
            if (obj == null) return "";
            var types = new List<Type>();
            for (Type t = obj.GetType(); t != null && t != typeof(object) && t != typeof(MonoBehaviour)
                 && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
            {
                types.Insert(0, t);
            }
            var sb = new StringBuilder("{");
            foreach (Type t in types)
            {
                // Private fields marked SerializeField, which Unity writes, are not read here.
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
                {
                    string v = Value(f.FieldType, f.GetValue(obj));
                    if (v == null) continue;
                    if (sb.Length > 1) sb.Append(',');
                    sb.Append(Quote(f.Name)).Append(':').Append(v);
                }
            }
            return sb.Append('}').ToString();
        }

        static string Value(Type type, object v)
        {
            if (type == typeof(string)) return Quote((string)v ?? "");
            if (type == typeof(bool)) return (bool)v ? "true" : "false";
            if (type == typeof(int)) return Convert.ToString(v, CultureInfo.InvariantCulture);
            if (type == typeof(double)) return Number(((double)v).ToString("R", CultureInfo.InvariantCulture));
            if (type == typeof(string[]))
            {
                var parts = new List<string>();
                foreach (string s in (string[])v ?? new string[0]) parts.Add(Quote(s ?? ""));
                return "[" + string.Join(",", parts) + "]";
            }
            // Other field types, float included, are skipped here, unlike Unity, which writes
            // floats, lists and serializable nested objects.
            return null;
        }

        static string Number(string s) => s.IndexOfAny(new[] { '.', 'E', 'e', 'N', 'I' }) >= 0 ? s : s + ".0";

        static string Quote(string s)
        {
            var sb = new StringBuilder("\"");
            foreach (char c in s)
            {
                switch (c)
                {
                    case '"': sb.Append("\\\""); break;
                    case '\\': sb.Append("\\\\"); break;
                    case '\n': sb.Append("\\n"); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\t': sb.Append("\\t"); break;
                    case '\b': sb.Append("\\b"); break;
                    case '\f': sb.Append("\\f"); break;
                    default:
                        if (c < ' ') sb.Append("\\u").Append(((int)c).ToString("x4")); else sb.Append(c);
                        break;
                }
            }
            return sb.Append('"').ToString();
        }
    }
}
