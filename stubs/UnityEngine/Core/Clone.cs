// Stand-in for the Unity engine: the copying behind Object.Instantiate. As Unity's serializer does, it copies the serialized
// fields (public or [SerializeField], of serializable types; engine types: every field but readonly/[NonSerialized]/delegates),
// gives arrays, lists and [Serializable] classes fresh copies, and remaps references into the copied hierarchy to the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Assembly Engine = typeof(Object).Assembly;
        static readonly Dictionary<Type, List<FieldInfo>> s_Fields = new Dictionary<Type, List<FieldInfo>>();

        internal static Object Clone(Object original, Transform parent, bool worldSpace, bool hasPose, Vector3 pos, Quaternion rot)
        {
            if ((object)original == null || original.m_Destroyed) throw new ArgumentException("The Object you want to instantiate is null.");
            if ((object)parent != null && parent.m_Destroyed) parent = null;
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject srcGo = original as GameObject ?? (original as Component)?.m_GameObject;
            if ((object)srcGo == null)
            {
                Object copy = (Object)Blank(original.GetType());
                copy.m_Name = original.m_Name + "(Clone)";
                CopyFields(original, copy, map, 0);
                if (copy is ScriptableObject so) EngineHost.Register(so);
                return copy;
            }

            var pairs = new List<KeyValuePair<Component, Component>>();
            GameObject go = CopyTree(srcGo, map, pairs);
            go.m_Name = srcGo.m_Name + "(Clone)";
            foreach (var p in pairs) CopyFields(p.Key, p.Value, map, 0);

            Transform st = srcGo.m_Transform, ct = go.m_Transform;
            EngineHost.Adopt(go, parent);
            if (hasPose) { ct.position = pos; ct.rotation = rot; }
            else if ((object)parent == null || worldSpace)
            {
                ct.position = st.position;
                ct.rotation = st.rotation;
                if ((object)parent != null) ct.localScale = Vector3.Scale(st.lossyScale, Inv(parent.lossyScale));
            }
            EngineHost.RefreshHierarchy(go);
            return original is GameObject ? go : map[original];
        }

        static Vector3 Inv(Vector3 s) { return new Vector3(s.x == 0f ? 0f : 1f / s.x, s.y == 0f ? 0f : 1f / s.y, s.z == 0f ? 0f : 1f / s.z); }

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            Transform st = src.m_Transform;
            var tt = (Transform)Activator.CreateInstance(st.GetType(), true);
            var go = new GameObject(src.m_Name, tt, false)
            {
                m_ActiveSelf = src.m_ActiveSelf, tag = src.tag, layer = src.layer, isStatic = src.isStatic, hideFlags = src.hideFlags
            };
            tt.m_LocalPosition = st.m_LocalPosition; tt.m_LocalRotation = st.m_LocalRotation; tt.m_LocalScale = st.m_LocalScale;
            if (tt is RectTransform rt) rt.CopyRectFrom((RectTransform)st);
            map[src] = go; map[st] = tt;
            for (int i = 1; i < src.m_Components.Count; i++)
            {
                Component sc = src.m_Components[i];
                if (sc.m_Destroyed) continue;
                var c = (Component)Activator.CreateInstance(sc.GetType(), true);
                c.m_GameObject = go;
                c.hideFlags = sc.hideFlags;
                if (c is Behaviour b) b.m_Enabled = ((Behaviour)sc).m_Enabled;
                go.m_Components.Add(c);
                map[sc] = c;
                pairs.Add(new KeyValuePair<Component, Component>(sc, c));
            }
            foreach (var ch in st.m_Children)
            {
                if (ch.m_Destroyed) continue;
                GameObject cc = CopyTree(ch.m_GameObject, map, pairs);
                cc.m_Transform.m_Parent = tt;
                tt.m_Children.Add(cc.m_Transform);
            }
            return go;
        }

        static object Blank(Type t)
        {
            if (t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                return Activator.CreateInstance(t, true);
            object o = RuntimeHelpers.GetUninitializedObject(t);
            if (o is Object uo) { uo.m_InstanceID = EngineHost.NewInstanceID(); uo.m_Name = ""; }
            return o;
        }

        static List<FieldInfo> CopiedFields(Type type)
        {
            lock (s_Fields)
            {
                if (s_Fields.TryGetValue(type, out var list)) return list;
                list = new List<FieldInfo>();
                for (Type t = type; t != null && t != typeof(object) && t.Assembly != typeof(object).Assembly; t = t.BaseType)
                {
                    if (t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour)
                        || t == typeof(Transform) || t == typeof(RectTransform) || t == typeof(ScriptableObject) || t == typeof(GameObject)) continue;
                    foreach (var f in t.GetFields(Fields))
                    {
                        if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false) || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                        if (t.Assembly == Engine || ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && Serializable(f.FieldType))) list.Add(f);
                    }
                }
                return s_Fields[type] = list;
            }
        }

        static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }

        static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && !t.GetElementType().IsArray && !IsList(t.GetElementType()) && Serializable(t.GetElementType());
            if (IsList(t)) { Type e = t.GetGenericArguments()[0]; return !e.IsArray && !IsList(e) && Serializable(e); }
            if (t.IsInterface || t.IsAbstract || t.IsPointer || typeof(Delegate).IsAssignableFrom(t) || t.Assembly == typeof(object).Assembly) return false;
            if (t.Namespace != null && t.Namespace.StartsWith("System")) return false;
            return t.Assembly == Engine || t.IsDefined(typeof(SerializableAttribute), false);
        }

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth)
        {
            foreach (var f in CopiedFields(src.GetType())) f.SetValue(dst, CopyValue(f.GetValue(src), map, depth));
        }

        static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
        {
            // Null is copied as null for every field. Unity's serializer instead gives a null
            // array, list or [Serializable] class field an empty or new instance in the copy.
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out Object m) ? m : o;
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string) return v;
            if (v is Delegate) return null;
            if (v is Array a)
            {
                var n = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), map, depth), i);
                return n;
            }
            if (IsList(t))
            {
                var n = (IList)Activator.CreateInstance(t);
                foreach (var e in (IList)v) n.Add(CopyValue(e, map, depth));
                return n;
            }
            if (v is IDictionary d && t.GetConstructor(Type.EmptyTypes) != null)
            {
                var n = (IDictionary)Activator.CreateInstance(t);
                foreach (DictionaryEntry e in d) n[e.Key] = CopyValue(e.Value, map, depth);
                return n;
            }
            if (depth < 10 && (t.Assembly == Engine || t.IsDefined(typeof(SerializableAttribute), false)) && t.Assembly != typeof(object).Assembly
                && !(t.Namespace != null && t.Namespace.StartsWith("System")))
            {
                if (t.IsValueType && t.Assembly == Engine) return v;
                object n = t.IsValueType ? v : Blank(t);
                CopyFields(v, n, map, depth + 1);
                return n;
            }
            return v;
        }
    }
}
