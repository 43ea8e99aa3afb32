// Stands in for UnityEngine.JsonUtility: the engine's serialized-field rules, parsing by Newtonsoft.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Converts objects to and from JSON through the serialized-field list of Serialization,
    /// writing strings, enums as numbers, primitives, arrays, Lists and nested objects recursively,
    /// while reading fills a fresh instance field by field.
    /// </summary>
    public static class JsonUtility
    {
        public static string ToJson(object obj) => ToJson(obj, false);

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            return WriteObject(obj).ToString(prettyPrint ? Formatting.Indented : Formatting.None);
        }

        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));

        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return type.IsValueType ? Activator.CreateInstance(type) : null;
            // Any type is instantiated here, including classes derived from UnityEngine.Object,
            // which the engine's FromJson refuses with an ArgumentException.
            return ReadObject(JObject.Parse(json), Activator.CreateInstance(type, true));
        }

        private static JObject WriteObject(object obj)
        {
            JObject json = new JObject();
            foreach (FieldInfo field in Fields(obj.GetType()))
            {
                json[field.Name] = WriteValue(field.FieldType, field.GetValue(obj));
            }
            return json;
        }

        private static JToken WriteValue(Type type, object value)
        {
            // Every engine object reference is written with instanceID 0, where the engine writes
            // the referenced object's own instance ID.
            if (typeof(Object).IsAssignableFrom(type)) return new JObject { ["instanceID"] = 0 };
            if (type == typeof(string)) return new JValue((string)value ?? "");
            if (type.IsEnum) return new JValue(Convert.ToInt64(value));
            if (type.IsPrimitive) return new JValue(value);
            Type elementType = ElementType(type);
            if (elementType != null)
            {
                JArray array = new JArray();
                if (value != null)
                {
                    foreach (object item in (IEnumerable)value) array.Add(WriteValue(elementType, item));
                }
                return array;
            }
            return WriteObject(value ?? Activator.CreateInstance(type, true));
        }

        /// <summary>Fills the fields present in the json, leaves the others; returns obj (boxed again for structs).</summary>
        private static object ReadObject(JObject json, object obj)
        {
            foreach (FieldInfo field in Fields(obj.GetType()))
            {
                JToken token = json[field.Name];
                object current = field.GetValue(obj);
                if (token == null && IsComposite(field.FieldType))
                {
                    // Absent arrays, lists and nested objects are still never null after reading.
                    if (ElementType(field.FieldType) == null) token = new JObject();
                    else if (current == null) token = new JArray();
                }
                if (token != null)
                {
                    field.SetValue(obj, ReadValue(field.FieldType, token, current));
                }
            }
            return obj;
        }

        private static object ReadValue(Type type, JToken token, object current)
        {
            if (typeof(Object).IsAssignableFrom(type)) return null;
            if (type == typeof(string)) return token.Type == JTokenType.Null ? current : (string)token;
            if (type.IsEnum) return Enum.ToObject(type, token.ToObject<long>());
            if (type.IsPrimitive) return token.ToObject(type);
            Type elementType = ElementType(type);
            if (elementType != null)
            {
                JArray items = token as JArray ?? new JArray();
                IList list = type.IsArray ? Array.CreateInstance(elementType, items.Count) : (IList)Activator.CreateInstance(type);
                for (int i = 0; i < items.Count; i++)
                {
                    object item = ReadValue(elementType, items[i], null);
                    if (type.IsArray) list[i] = item; else list.Add(item);
                }
                return list;
            }
            return ReadObject(token as JObject ?? new JObject(), current ?? Activator.CreateInstance(type, true));
        }

        private static IEnumerable<FieldInfo> Fields(Type type) => Serialization.SerializedFields(type);

        private static bool IsComposite(Type type)
            => !type.IsPrimitive && !type.IsEnum && type != typeof(string) && !typeof(Object).IsAssignableFrom(type);

        /// <summary>The element type of an array or List, else null.</summary>
        private static Type ElementType(Type type)
        {
            if (type.IsArray) return type.GetElementType();
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return type.GetGenericArguments()[0];
            return null;
        }
    }
}
