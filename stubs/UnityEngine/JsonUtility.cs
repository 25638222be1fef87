// Stand-in for UnityEngine.JsonUtility (Unity is not on this machine): reads JSON as Unity writes it
// (objects by field name, enums as ints, arrays and List<T> as arrays) into fields through reflection,
// using System.Text.Json for the parsing. Members the JSON does not name keep their values.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public static class JsonUtility
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            using (var doc = JsonDocument.Parse(json))
                Fill(objectToOverwrite, doc.RootElement);
        }

        static object New(Type t)
        {
            if (t.IsValueType || t.GetConstructor(Flags, null, Type.EmptyTypes, null) != null)
                return Activator.CreateInstance(t, true);
            return System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
        }

        // Sets the fields the JSON names (public or private, as Unity's serialized fields).
        static void Fill(object target, JsonElement obj)
        {
            if (obj.ValueKind != JsonValueKind.Object)
                return;
            foreach (JsonProperty p in obj.EnumerateObject())
            {
                for (Type t = target.GetType(); t != null && t != typeof(object); t = t.BaseType)
                {
                    FieldInfo f = t.GetField(p.Name, Flags | BindingFlags.DeclaredOnly);
                    if (f != null && !f.IsInitOnly)
                    {
                        f.SetValue(target, Read(p.Value, f.FieldType, f.GetValue(target)));
                        break;
                    }
                }
            }
        }

        static object Read(JsonElement e, Type t, object current = null)
        {
            if (e.ValueKind == JsonValueKind.Null)
                return t.IsValueType ? Activator.CreateInstance(t) : null;
            if (t == typeof(string))
                return e.ValueKind == JsonValueKind.String ? e.GetString() : e.GetRawText();
            if (t == typeof(bool))
                return e.ValueKind == JsonValueKind.Number ? e.GetDouble() != 0 : e.GetBoolean();
            if (t.IsEnum)
                return e.ValueKind == JsonValueKind.String ? Enum.Parse(t, e.GetString(), true) : Enum.ToObject(t, e.GetInt64());
            if (t.IsPrimitive || t == typeof(decimal))
                return Convert.ChangeType(e.GetDouble(), t, System.Globalization.CultureInfo.InvariantCulture);
            if (typeof(Object).IsAssignableFrom(t))
                return null; // references to other assets are not kept in these files
            if (t.IsArray || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)))
            {
                Type et = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(et));
                if (e.ValueKind == JsonValueKind.Array)
                    foreach (JsonElement item in e.EnumerateArray())
                        list.Add(Read(item, et));
                if (!t.IsArray)
                    return list;
                Array a = Array.CreateInstance(et, list.Count);
                list.CopyTo(a, 0);
                return a;
            }
            object o = current ?? New(t);
            Fill(o, e);
            return o;
        }
    }
}
