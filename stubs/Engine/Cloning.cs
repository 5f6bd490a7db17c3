// Stand-in for Unity's engine API (UnityEngine): Instantiate's cloning and the serializer's rules for fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        static readonly Assembly Stubs = typeof(Object).Assembly;
        static readonly Assembly CoreLib = typeof(object).Assembly;
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
        const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        static bool EngineBase(Type t) =>
            t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour)
            || t == typeof(Transform) || t == typeof(RectTransform) || t == typeof(object);

        // The fields a type itself declares that a clone copies: all of a stand-in type's (but [NonSerialized]),
        // and of a game type what Unity serializes (public or [SerializeField], of a serializable type).
        static FieldInfo[] Fields(Type t)
        {
            if (fieldCache.TryGetValue(t, out FieldInfo[] fs)) return fs;
            var list = new List<FieldInfo>();
            if (!EngineBase(t))
                foreach (FieldInfo f in t.GetFields(Declared))
                {
                    if (f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    if (t.Assembly == Stubs || IsSerialized(f)) list.Add(f);
                }
            return fieldCache[t] = list.ToArray();
        }

        static bool IsSerialized(FieldInfo f) =>
            !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && SerializableType(f.FieldType, true);

        static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

        static bool SerializableType(Type t, bool allowCollection)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
            if (typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return allowCollection && t.GetArrayRank() == 1 && SerializableType(t.GetElementType(), false);
            if (IsList(t)) return allowCollection && SerializableType(t.GetGenericArguments()[0], false);
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract || t.IsGenericType || t.IsPointer) return false;
            if (t.Assembly == Stubs) return t.IsValueType || t.IsDefined(typeof(SerializableAttribute), false);
            return t.Assembly != CoreLib && t.IsDefined(typeof(SerializableAttribute), false);
        }

        // AddComponent: null serialized fields get values, as Unity's serializer gives them.
        internal static void InitSerialized(object o, int depth = 0)
        {
            if (depth > 7) return;
            for (Type t = o.GetType(); t != null && !EngineBase(t); t = t.BaseType)
            {
                if (t.Assembly == Stubs) continue;
                foreach (FieldInfo f in Fields(t))
                {
                    if (f.GetValue(o) != null) continue;
                    Type ft = f.FieldType;
                    object v = null;
                    if (ft == typeof(string)) v = "";
                    else if (ft.IsArray) v = Array.CreateInstance(ft.GetElementType(), 0);
                    else if (IsList(ft)) v = Activator.CreateInstance(ft);
                    else if (!ft.IsValueType && !typeof(Object).IsAssignableFrom(ft) && ft.GetConstructor(Type.EmptyTypes) != null)
                    {
                        v = Activator.CreateInstance(ft);
                        if (ft.Assembly != Stubs) InitSerialized(v, depth + 1);
                    }
                    if (v != null) f.SetValue(o, v);
                }
            }
        }

        internal static Object Instantiate(Object original, Transform parent, Vector3? position, Quaternion? rotation)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null)
            {
                // An original that is neither a game object nor a component is copied member by
                // member here, so its arrays, lists and class-typed fields stay shared with the
                // original. Unity copies serialized fields into new instances.
                Object copy = original.CloneRaw();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component, Component)>();
            GameObject root = CloneTree(src, null, map, pairs);
            foreach (var (s, d) in pairs) CopyComponent(s, d, map);
            root.name = src.name + "(Clone)";
            Transform rt = root.tr;
            if (parent != null) { rt.parentT = parent; parent.children.Add(rt); }
            if (position.HasValue) { rt.position = position.Value; rt.rotation = rotation.Value; }
            else if (parent == null) { rt.lp = src.tr.position; rt.lr = src.tr.rotation; }
            World.RefreshTree(root);
            return original is GameObject ? root : (Object)map[original];
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            var go = new GameObject(src.name, src.tr.GetType()) { tag = src.tag, layer = src.layer };
            go.active = src.active;
            map[src] = go;
            map[src.tr] = go.tr;
            go.tr.CopyLocal(src.tr);
            if (parent != null) { go.tr.parentT = parent; parent.children.Add(go.tr); }
            foreach (Component c in src.comps)
            {
                if (c is Transform || c.destroyed) continue;
                var d = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(d);
                map[c] = d;
                pairs.Add((c, d));
            }
            foreach (Transform child in src.tr.children) CloneTree(child.go, go.tr, map, pairs);
            return go;
        }

        static void CopyComponent(Component s, Component d, Dictionary<object, object> map)
        {
            CopyFields(s, d, map, 0);
            if (s is Behaviour sb) ((Behaviour)d).m_Enabled = sb.m_Enabled;
        }

        static void CopyFields(object s, object d, Dictionary<object, object> map, int depth)
        {
            for (Type t = s.GetType(); t != null && !EngineBase(t); t = t.BaseType)
                foreach (FieldInfo f in Fields(t))
                    f.SetValue(d, Copy(f.GetValue(s), map, depth));
        }

        // A field's value in the clone: objects inside the cloned hierarchy re-pointed, collections and serializable classes deep-copied.
        static object Copy(object v, Dictionary<object, object> map, int depth)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out object m) ? m : o;
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || v is Delegate || v is Type || t.IsValueType) return v;
            // A collection or serializable object reached twice is cloned once here, and both
            // fields get the same copy. Unity's serializer stores plain serializable classes by
            // value, so each field gets its own copy.
            if (map.TryGetValue(v, out object done)) return done;
            if (depth > 10) return null;
            if (v is Array a)
            {
                Array n = Array.CreateInstance(t.GetElementType(), a.Length);
                map[v] = n;
                for (int i = 0; i < a.Length; i++) n.SetValue(Copy(a.GetValue(i), map, depth + 1), i);
                return n;
            }
            if (IsList(t))
            {
                var n = (IList)Activator.CreateInstance(t);
                map[v] = n;
                foreach (object e in (IList)v) n.Add(Copy(e, map, depth + 1));
                return n;
            }
            if (v is IDictionary dict && t.GetConstructor(Type.EmptyTypes) != null)
            {
                var n = (IDictionary)Activator.CreateInstance(t);
                map[v] = n;
                foreach (DictionaryEntry e in dict) n[Copy(e.Key, map, depth + 1)] = Copy(e.Value, map, depth + 1);
                return n;
            }
            if (t.Assembly == Stubs || (t.Assembly != CoreLib && t.IsDefined(typeof(SerializableAttribute), false)))
            {
                object n = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
                    ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
                map[v] = n;
                CopyFields(v, n, map, depth + 1);
                return n;
            }
            return v;
        }
    }
}
