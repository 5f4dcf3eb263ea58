// Stand-in for the Unity engine (UnityEngine): Instantiate's deep copy. Clones a GameObject hierarchy and copies each
// component's serialized fields (public or [SerializeField], incl. inherited, not [NonSerialized]); references into the
// cloned hierarchy are remapped to the clones, others kept; arrays, lists and [Serializable] classes are copied.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<Type, FieldInfo[]> s_fields = new Dictionary<Type, FieldInfo[]>();

        static bool IsEngineBase(Type t)
        {
            return t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour)
                || t == typeof(ScriptableObject) || t == typeof(Transform) || t == typeof(GameObject) || t == typeof(object)
                || t == typeof(ValueType);
        }

        static bool IsEngineType(Type t) { return t.Namespace != null && (t.Namespace.StartsWith("UnityEngine") || t.Namespace.StartsWith("TMPro")); }

        // The fields Unity would serialize for this type, base classes included.
        internal static FieldInfo[] SerializedFields(Type type)
        {
            if (s_fields.TryGetValue(type, out var cached)) return cached;
            var list = new List<FieldInfo>();
            for (var t = type; t != null && !IsEngineBase(t); t = t.BaseType)
                foreach (var f in t.GetFields(Fields))
                {
                    if (f.IsNotSerialized || f.IsLiteral || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if (f.IsInitOnly || !IsSerializableType(f.FieldType)) continue;
                    if (!IsEngineType(t) && !f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
                    list.Add(f);
                }
            return s_fields[type] = list.ToArray();
        }

        internal static bool IsSerializableType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            // This check and the List case below recurse on the element type, so nested containers
            // such as an array of lists or a list of lists pass here, while Unity does not
            // serialize nested containers at all.
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializableType(t.GetGenericArguments()[0]);
            if (t.IsInterface || t.IsAbstract || t.IsGenericType || t.Assembly == typeof(object).Assembly) return false;
            return t.IsValueType || t.IsDefined(typeof(SerializableAttribute), false);
        }

        // ---- GameObject clone ----

        internal static GameObject CloneGameObject(GameObject original, Dictionary<Object, Object> map = null)
        {
            map = map ?? new Dictionary<Object, Object>();
            var clone = CloneStructure(original, null, map);
            clone.name = original.name + "(Clone)";
            clone.m_scene = SceneManagement.SceneManager.ActiveSceneData;
            foreach (var pair in map.ToList())
                if (pair.Key is Component src && !(pair.Key is Transform && pair.Key.GetType() == typeof(Transform)))
                    CopyFields(src, pair.Value, map, 0);
            if (clone.activeInHierarchy) PlayerLoop.HierarchyActivationChanged(clone, true);
            return clone;
        }

        static GameObject CloneStructure(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name, false);
            go.SetActiveSilently(src.activeSelf);
            go.tag = src.tag;
            go.layer = src.layer;
            go.hideFlags = src.hideFlags;
            map[src] = go;
            if (src.transform.GetType() != typeof(Transform)) go.AddComponent(src.transform.GetType());
            var t = go.transform;
            t.CopyLocal(src.transform);
            if (parent != null) { t.m_parent = parent; parent.m_children.Add(t); }
            map[src.transform] = t;
            foreach (var c in src.m_components)
            {
                if (c is Transform || c.m_destroyed) continue;
                var cc = (Component)Activator.CreateInstance(c.GetType(), true);
                cc.m_gameObject = go;
                if (c is Behaviour b) ((Behaviour)cc).m_Enabled = b.m_Enabled;
                go.m_components.Add(cc);
                map[c] = cc;
            }
            foreach (var child in src.transform.m_children.ToArray())
                CloneStructure(child.gameObject, t, map);
            return go;
        }

        // ---- asset clone (ScriptableObject, Material, ...) ----

        internal static Object CloneAsset(Object original)
        {
            var map = new Dictionary<Object, Object>();
            Object clone = original is ScriptableObject ? ScriptableObject.CreateUnawakened(original.GetType())
                : (Object)Activator.CreateInstance(original.GetType(), true);
            map[original] = clone;
            CopyFields(original, clone, map, 0);
            clone.name = original.name + "(Clone)";
            if (clone is ScriptableObject so) so.SendCreate();
            return clone;
        }

        // ---- field copy ----

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth)
        {
            foreach (var f in SerializedFields(src.GetType()))
                f.SetValue(dst, CopyValue(f.GetValue(src), map, depth));
        }

        static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
        {
            // A null field stays null in the clone here, while Unity's serializer gives the clone
            // an empty array or list, or a new instance of a serializable class.
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out var c) ? c : o;
            var t = v.GetType();
            // Every struct is copied whole without walking its fields. Object references inside a
            // struct are therefore not remapped to the clones, and lists or arrays inside it are
            // shared with the original. Unity instead serializes the fields of a serializable
            // struct.
            if (t.IsPrimitive || t.IsEnum || v is string || t.IsValueType) return v;
            if (depth > 8) return v;
            if (v is Array arr)
            {
                var copy = Array.CreateInstance(t.GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++) copy.SetValue(CopyValue(arr.GetValue(i), map, depth + 1), i);
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(t);
                foreach (var e in (IList)v) list.Add(CopyValue(e, map, depth + 1));
                return list;
            }
            if (!IsSerializableType(t)) return v;
            object inst;
            try { inst = Activator.CreateInstance(t, true); }
            catch (MissingMethodException) { inst = RuntimeHelpers.GetUninitializedObject(t); }
            CopyFields(v, inst, map, depth + 1);
            return inst;
        }
    }
}
