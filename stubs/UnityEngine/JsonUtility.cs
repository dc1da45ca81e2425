// Stand-in for Unity's JsonUtility (+ ISerializationCallbackReceiver): Unity's serialization rules by
// reflection over System.Text.Json. Serialized: public or [SerializeField] fields (not static, readonly,
// const or [NonSerialized]) of primitive, string, enum (as int), UnityEngine.Object (as instanceID),
// [Serializable] class/struct, and List<T> / T[] of those. No properties, no dictionaries, no nesting
// deeper than 10; a null class field is written as a default instance, a null string as "".
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Serializes by reflection. Fields lists each type's serializable fields once, base class
    /// first, and caches the list. WriteObject and WriteValue recurse over those fields into a
    /// Utf8JsonWriter, while ReadInto and ReadValue walk a parsed JsonDocument and set only the
    /// fields whose names match. ReadValue returns the Skip marker for a JSON value of the wrong
    /// kind or one that fails to parse, which leaves that field as it was. Objects nested deeper
    /// than 10 are written and read as empty. ISerializationCallbackReceiver hooks run before each
    /// object is written and after each is read.
    /// </summary>
    public interface ISerializationCallbackReceiver
    {
        void OnBeforeSerialize();
        void OnAfterDeserialize();
    }

    public static class JsonUtility
    {
        const int MaxDepth = 10;
        const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly object Skip = new object();
        static readonly ConcurrentDictionary<Type, FieldInfo[]> fieldCache = new ConcurrentDictionary<Type, FieldInfo[]>();

        public static string ToJson(object obj) => ToJson(obj, false);

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            Type t = obj.GetType();
            if (IsLeaf(t) || ElementType(t) != null) return "{}";
            var ms = new MemoryStream();
            var options = new JsonWriterOptions { Indented = prettyPrint, IndentSize = 4, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
            using (var w = new Utf8JsonWriter(ms, options))
                WriteObject(w, obj, t, 0);
            return Encoding.UTF8.GetString(ms.ToArray());
        }

        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));

        public static object FromJson(string json, Type type)
        {
            if (typeof(Object).IsAssignableFrom(type))
                throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
            if (string.IsNullOrWhiteSpace(json)) return type.IsValueType ? Activator.CreateInstance(type) : null;
            using var doc = Parse(json);
            object obj = Create(type);
            if (doc.RootElement.ValueKind == JsonValueKind.Object) ReadInto(doc.RootElement, obj, type, 0);
            return obj;
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (objectToOverwrite == null) throw new ArgumentNullException(nameof(objectToOverwrite));
            if (string.IsNullOrWhiteSpace(json)) return;
            using var doc = Parse(json);
            if (doc.RootElement.ValueKind == JsonValueKind.Object) ReadInto(doc.RootElement, objectToOverwrite, objectToOverwrite.GetType(), 0);
        }

        static JsonDocument Parse(string json)
        {
            try { return JsonDocument.Parse(json, new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip }); }
            catch (JsonException e) { throw new ArgumentException("JSON parse error: " + e.Message, e); }
        }

        // ---- which fields and types Unity serializes

        static FieldInfo[] Fields(Type type) => fieldCache.GetOrAdd(type, t =>
        {
            var chain = new List<Type>();
            for (Type c = t; c != null && c.Assembly != typeof(object).Assembly; c = c.BaseType)
            {
                if (typeof(Object).IsAssignableFrom(c) && c.Assembly == typeof(Object).Assembly) break; // engine classes hold nothing
                chain.Add(c);
            }
            chain.Reverse(); // base class fields first, as Unity writes them
            return chain.SelectMany(c => c.GetFields(Declared)).Where(IsSerializedField).ToArray();
        });

        static bool IsSerializedField(FieldInfo f) =>
            !f.IsStatic && !f.IsInitOnly && !f.IsLiteral && !f.IsDefined(typeof(NonSerializedAttribute), false)
            && (f.IsPublic || f.IsDefined(typeof(SerializeField), true))
            && CanSerialize(f.FieldType, true);

        static bool IsLeaf(Type t) => t.IsPrimitive || t == typeof(string) || t.IsEnum;

        static Type ElementType(Type t)
        {
            if (t.IsArray && t.GetArrayRank() == 1) return t.GetElementType();
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return t.GetGenericArguments()[0];
            return null;
        }

        static bool CanSerialize(Type t, bool allowList)
        {
            if (IsLeaf(t)) return t != typeof(IntPtr) && t != typeof(UIntPtr);
            if (typeof(Object).IsAssignableFrom(t)) return true;
            Type e = ElementType(t);
            if (e != null) return allowList && CanSerialize(e, false);
            if (t.IsAbstract || t.IsInterface || t.IsPointer || t.IsGenericTypeDefinition || typeof(Delegate).IsAssignableFrom(t)) return false;
            if (t.Assembly == typeof(object).Assembly) return false; // Dictionary, DateTime, Nullable ...
            return t.IsDefined(typeof(SerializableAttribute), false);
        }

        static object Create(Type t)
        {
            if (t.IsValueType) return Activator.CreateInstance(t);
            ConstructorInfo ctor = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            return ctor != null ? ctor.Invoke(null) : RuntimeHelpers.GetUninitializedObject(t);
        }

        // ---- writing

        static void WriteObject(Utf8JsonWriter w, object obj, Type type, int depth)
        {
            if (obj is ISerializationCallbackReceiver r) r.OnBeforeSerialize();
            w.WriteStartObject();
            if (depth <= MaxDepth)
                foreach (FieldInfo f in Fields(type))
                {
                    w.WritePropertyName(f.Name);
                    WriteValue(w, f.FieldType, f.GetValue(obj), depth);
                }
            w.WriteEndObject();
        }

        static void WriteValue(Utf8JsonWriter w, Type t, object v, int depth)
        {
            if (t == typeof(string)) w.WriteStringValue((string)v ?? "");
            else if (t == typeof(bool)) w.WriteBooleanValue((bool)v);
            else if (t.IsEnum) w.WriteNumberValue(Convert.ToInt64(v, CultureInfo.InvariantCulture));
            else if (t == typeof(float)) { float f = (float)v; w.WriteNumberValue(float.IsFinite(f) ? f : 0f); }
            else if (t == typeof(double)) { double d = (double)v; w.WriteNumberValue(double.IsFinite(d) ? d : 0d); }
            else if (t == typeof(char)) w.WriteNumberValue((int)(char)v);
            else if (t == typeof(ulong)) w.WriteNumberValue((ulong)v);
            else if (t.IsPrimitive) w.WriteNumberValue(Convert.ToInt64(v, CultureInfo.InvariantCulture));
            else if (typeof(Object).IsAssignableFrom(t))
            {
                var o = v as Object;
                w.WriteStartObject();
                w.WriteNumber("instanceID", o ? o.GetInstanceID() : 0);
                w.WriteEndObject();
            }
            else if (ElementType(t) is Type e)
            {
                w.WriteStartArray();
                if (v != null) foreach (object item in (IEnumerable)v) WriteValue(w, e, item, depth);
                w.WriteEndArray();
            }
            else WriteObject(w, v ?? Create(t), t, depth + 1);
        }

        // ---- reading

        static void ReadInto(JsonElement json, object obj, Type type, int depth)
        {
            if (depth <= MaxDepth)
            {
                FieldInfo[] fields = Fields(type);
                foreach (JsonProperty p in json.EnumerateObject())
                {
                    FieldInfo f = Array.Find(fields, x => x.Name == p.Name);
                    if (f == null) continue;
                    object v = ReadValue(p.Value, f.FieldType, depth);
                    if (v != Skip) f.SetValue(obj, v);
                }
            }
            if (obj is ISerializationCallbackReceiver r) r.OnAfterDeserialize();
        }

        // Returns the value read, or Skip to keep the field as it is.
        static object ReadValue(JsonElement j, Type t, int depth)
        {
            try
            {
                if (t == typeof(string))
                    return j.ValueKind == JsonValueKind.String ? j.GetString()
                         : j.ValueKind is JsonValueKind.Number or JsonValueKind.True or JsonValueKind.False ? j.GetRawText() : Skip;
                if (t == typeof(bool))
                    return j.ValueKind switch { JsonValueKind.True => true, JsonValueKind.False => false, JsonValueKind.Number => j.GetDouble() != 0, _ => Skip };
                if (t.IsPrimitive || t.IsEnum)
                {
                    if (j.ValueKind != JsonValueKind.Number && j.ValueKind != JsonValueKind.String) return Skip;
                    string raw = j.ValueKind == JsonValueKind.String ? j.GetString() : j.GetRawText();
                    if (t.IsEnum)
                        return long.TryParse(raw, NumberStyles.Integer, CultureInfo.InvariantCulture, out long el) ? Enum.ToObject(t, el)
                             : Enum.TryParse(t, raw, true, out object ev) ? ev : Skip;
                    if (!double.TryParse(raw, NumberStyles.Float, CultureInfo.InvariantCulture, out double d)) return Skip;
                    if (t == typeof(float)) return (float)d;
                    if (t == typeof(double)) return d;
                    if (t == typeof(char)) return (char)(long)d;
                    if (t == typeof(ulong)) return ulong.TryParse(raw, NumberStyles.Integer, CultureInfo.InvariantCulture, out ulong ul) ? ul : (ulong)d;
                    long l = long.TryParse(raw, NumberStyles.Integer, CultureInfo.InvariantCulture, out long li) ? li : (long)d;
                    return Convert.ChangeType(l, t, CultureInfo.InvariantCulture);
                }
                if (typeof(Object).IsAssignableFrom(t)) return Skip; // references are not restored
                if (ElementType(t) is Type e)
                {
                    if (j.ValueKind != JsonValueKind.Array) return Skip;
                    var items = new List<object>();
                    foreach (JsonElement item in j.EnumerateArray())
                    {
                        object v = ReadValue(item, e, depth);
                        items.Add(v != Skip ? v : e.IsValueType ? Activator.CreateInstance(e) : IsLeaf(e) || typeof(Object).IsAssignableFrom(e) ? null : Create(e));
                    }
                    if (t.IsArray)
                    {
                        Array a = Array.CreateInstance(e, items.Count);
                        for (int i = 0; i < items.Count; i++) a.SetValue(items[i], i);
                        return a;
                    }
                    var list = (IList)Activator.CreateInstance(t);
                    foreach (object item in items) list.Add(item);
                    return list;
                }
                if (j.ValueKind != JsonValueKind.Object) return Skip;
                object obj = Create(t);
                ReadInto(j, obj, t, depth + 1);
                return obj;
            }
            catch (Exception ex) when (ex is FormatException || ex is OverflowException || ex is InvalidCastException)
            {
                return Skip;
            }
        }
    }
}
