// Stand-in for Unity's Object.Instantiate: a deep copy of an object and its children with their components,
// serialized fields copied and every reference into the copied hierarchy remapped to the copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    /// <summary>
    /// Clone copies in two passes: CopyObjects rebuilds the tree with blank components and records
    /// each original-to-copy pair in map, then CopyFields fills the serialized fields of every
    /// component that is not a Transform, swapping any reference found in map for its copy.
    /// Anything that is neither a GameObject nor a Component goes through CopyAsset with an empty
    /// map.
    /// </summary>
    static class Cloner
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static T Clone<T>(T original, Transform parent, Vector3? position, Quaternion? rotation) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null) return (T)CopyAsset(original);
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyObjects(source, map);
            foreach (var pair in map.ToList())
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, map);
            copy.name = source.name + "(Clone)";
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            if (parent != null) copy.transform.SetParent(parent, false);
            if (position.HasValue)
            {
                copy.transform.position = position.Value;
                copy.transform.rotation = rotation.Value;
            }
            copy.SetActive(source.activeSelf);
            return (T)map[original];
        }

        static GameObject CopyObjects(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name) { tag = source.tag, layer = source.layer, active = false };
            map[source] = copy;
            foreach (var c in source.Components)
            {
                if (c is Transform t)
                {
                    map[t] = copy.transform;
                    copy.transform.localPosition = t.localPosition;
                    copy.transform.localRotation = t.localRotation;
                    copy.transform.localScale = t.localScale;
                    continue;
                }
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.gameObject = copy;
                copy.Components.Add(n);
                map[c] = n;
                if (c is Behaviour b) ((Behaviour)n).SetEnabledSilently(b.enabled);
            }
            foreach (Transform child in source.transform)
            {
                GameObject c = CopyObjects(child.gameObject, map);
                c.transform.SetParent(copy.transform, false);
                c.active = child.gameObject.active;
            }
            return copy;
        }

        static bool EngineType(Type t) => t.Assembly == typeof(Object).Assembly || t.Assembly.GetName().Name == "Photon";

        static IEnumerable<FieldInfo> Serialized(Type type)
        {
            for (Type k = type; k != null && k != typeof(Object); k = k.BaseType)
                foreach (var f in k.GetFields(Fields))
                    if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && !typeof(Delegate).IsAssignableFrom(f.FieldType)
                        && (EngineType(k) || f.IsPublic || f.IsDefined(typeof(SerializeField))))
                        yield return f;
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            foreach (var f in Serialized(from.GetType()))
                if (TryCopy(f.GetValue(from), f.FieldType, map, out object v)) f.SetValue(to, v);
        }

        // Copies one serialized value; false for types Unity does not serialize (the copy keeps its initializer).
        static bool TryCopy(object v, Type type, Dictionary<Object, Object> map, out object result)
        {
            result = v;
            // Any struct is copied whole, even one Unity would not serialize, and a null field of
            // a [Serializable] class stays null here. Unity leaves the first at its initial value
            // and fills the second with a new instance.
            if (v == null || v is string || type.IsPrimitive || type.IsEnum || v is ValueType) return true;
            if (v is Object o) { result = map.TryGetValue(o, out var c) ? c : o; return true; }
            if (v is Array a)
            {
                Type et = type.GetElementType();
                var arr = Array.CreateInstance(et, a.Length);
                for (int i = 0; i < a.Length; i++)
                    if (TryCopy(a.GetValue(i), et, map, out object e)) arr.SetValue(e, i);
                result = arr;
                return true;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type et = type.GetGenericArguments()[0];
                var list = (IList)Activator.CreateInstance(type);
                foreach (var item in (IList)v)
                    list.Add(TryCopy(item, et, map, out object e) ? e : null);
                result = list;
                return true;
            }
            if (v is UnityEventBase ev) { result = ev.CopyRemapped(x => map.TryGetValue(x, out var c) ? c : x); return true; }
            if (type.IsDefined(typeof(SerializableAttribute), false) && type.IsClass && !type.IsGenericType)
            {
                object n = Activator.CreateInstance(v.GetType(), true);
                CopyFields(v, n, map);
                result = n;
                return true;
            }
            return false;
        }

        // A plain asset (Material, Sprite...) is copied field for field.
        internal static Object CopyAsset(Object original)
        {
            var n = (Object)Activator.CreateInstance(original.GetType(), true);
            CopyFields(original, n, new Dictionary<Object, Object>());
            n.name = original.name + "(Clone)";
            return n;
        }
    }
}
