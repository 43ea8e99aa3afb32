// Stand-in for the engine's Instantiate: fresh clones, serialized fields copied, references inside the hierarchy remapped.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    internal static class Cloner
    {
        private const int MaxDepth = 10;

        internal static Object Clone(Object original, Transform parent, bool worldPositionStays, Vector3? position = null, Quaternion? rotation = null)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                var copy = (Object)New(original.GetType());
                map[original] = copy;
                CopyFields(original, copy, map, 0);
                copy.name = original.name + " (Clone)";
                return copy;
            }
            GameObject root = Build(source, parent != null ? parent._go._scene : SceneManager.ActiveHandle, map);
            // The engine adds "(Clone)" with no space before it, as in "Cube(Clone)", but this
            // stub puts a space in, so code matching clone names differs.
            root.name = source.name + " (Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
                if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map, 0);
            Transform t = root.transform;
            if (parent != null) t.SetParentRaw(parent, false);
            if (position.HasValue)
            {
                t.position = position.Value;
                t.rotation = rotation.Value;
            }
            else if (worldPositionStays || parent == null)
            {
                t.position = source.transform.position;
            }
            if (root.IsLive && root.activeInHierarchy) Engine.RefreshTree(root);
            return map[original];
        }

        private static GameObject Build(GameObject source, int scene, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name, scene, source.transform is RectTransform) { _activeSelf = source._activeSelf };
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (Component c in source._components)
                if (c is not Transform) map[c] = Engine.CreateComponent(c.GetType(), go);
            foreach (Transform child in source.transform._children)
            {
                Transform clone = Build(child._go, scene, map).transform;
                clone._parent = go.transform;
                go.transform._children.Add(clone);
            }
            return go;
        }

        private static void CopyFields(object source, object target, Dictionary<Object, Object> map, int depth)
        {
            foreach (FieldInfo f in Serialization.Fields(source.GetType()))
                f.SetValue(target, Copy(f.GetValue(source), f.FieldType, map, depth));
        }

        /// <summary>A serialized value copied as the engine would: by value, engine objects remapped, collections never null.</summary>
        private static object Copy(object value, Type type, Dictionary<Object, Object> map, int depth)
        {
            // A null string field is copied as null here, while the engine's serializer gives the
            // clone an empty string instead.
            if (type.IsPrimitive || type.IsEnum || type == typeof(string)) return value;
            if (typeof(Object).IsAssignableFrom(type))
                return value is Object o && map.TryGetValue(o, out Object clone) ? clone : value;
            Type element = Serialization.ElementType(type);
            if (element != null)
            {
                var items = (IList)value ?? Array.Empty<object>();
                if (type.IsArray)
                {
                    Array array = Array.CreateInstance(element, items.Count);
                    for (int i = 0; i < items.Count; i++) array.SetValue(Copy(items[i], element, map, depth), i);
                    return array;
                }
                var list = (IList)Activator.CreateInstance(type);
                foreach (object item in items) list.Add(Copy(item, element, map, depth));
                return list;
            }
            if (type.IsValueType ? value == null : depth >= MaxDepth) return null;
            object result = type.IsValueType ? value : New(type);
            foreach (FieldInfo f in Serialization.Fields(type))
                if (!f.FieldType.IsPrimitive || !type.IsValueType)
                    f.SetValue(result, Copy(value == null ? null : f.GetValue(value), f.FieldType, map, depth + 1));
            return result;
        }

        private static object New(Type type) =>
            type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
                ? Activator.CreateInstance(type, true)
                : RuntimeHelpers.GetUninitializedObject(type);
    }
}
