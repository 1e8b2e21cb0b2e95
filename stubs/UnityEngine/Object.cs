// Stand-in for the Unity engine's Object: names, Unity's null rules for destroyed objects, Instantiate (deep copy), Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.Events;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }

        internal static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static implicit operator bool(Object o) => !IsNull(o);
        public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;
        public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);

        public static void Destroy(Object obj, float t = 0f) => EngineHost.QueueDestroy(obj, t);
        public static void DestroyImmediate(Object obj) => EngineHost.DestroyNow(obj);

        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            // A non-root object marks its root to be kept here, whereas Unity warns that
            // DontDestroyOnLoad only works for root GameObjects or components on them.
            if (go != null) go.transform.root.gameObject.keep = true;
        }

        public static T Instantiate<T>(T original) where T : Object => Instantiate(original, null);

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            var srcGo = original as GameObject ?? (original as Component)?.gameObject;
            // A null original ends in a NullReferenceException here, where Unity throws an
            // ArgumentException, and any other Object gets only a shallow MemberwiseClone.
            if (srcGo == null) return (T)original.MemberwiseClone();
            var map = new Dictionary<Object, Object>();
            EngineHost.defer++;
            GameObject copy;
            try
            {
                copy = CloneTree(srcGo, map);
                foreach (var pair in map)
                    if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, map);
                copy.name = srcGo.name + "(Clone)";
                var t = copy.transform;
                if (parent != null) t.SetParent(parent, false);
                else { t.localPosition = srcGo.transform.position; t.localRotation = srcGo.transform.rotation; }
            }
            finally { EngineHost.defer--; }
            if (EngineHost.defer == 0) EngineHost.RefreshTree(copy);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name) { tag = src.tag };
            go.active = src.active;
            map[src] = go;
            RectTransform st = (RectTransform)src.transform, nt = (RectTransform)go.transform;
            map[st] = nt;
            nt.localPosition = st.localPosition; nt.localRotation = st.localRotation; nt.localScale = st.localScale;
            nt.offsetMin = st.offsetMin; nt.offsetMax = st.offsetMax; nt.sizeDelta = st.sizeDelta;
            foreach (var c in src.comps)
            {
                if (c is Transform) continue;
                var n = go.Attach((Component)Activator.CreateInstance(c.GetType(), true));
                if (c is Behaviour b) ((Behaviour)n).en = b.en;
                map[c] = n;
            }
            foreach (var child in st.children.ToArray())
                CloneTree(child.gameObject, map).transform.SetParent(nt, false);
            return go;
        }

        // Copies the instance fields declared below the engine's own base classes (or all, for plain objects).
        static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            for (var t = src.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    f.SetValue(dst, CopyValue(f.GetValue(src), map));
        }

        static object CopyValue(object v, Dictionary<Object, Object> map)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            if (v is UnityEventBase e) return e.CloneKeepingPersistent();
            var t = v.GetType();
            if (v is Array a)
            {
                var n = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), map), i);
                return n;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var n = (IList)Activator.CreateInstance(t);
                foreach (var x in (IList)v) n.Add(CopyValue(x, map));
                return n;
            }
            if (t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && !(v is Delegate) && !(t.Namespace ?? "").StartsWith("System"))
            {
                var n = RuntimeHelpers.GetUninitializedObject(t);
                CopyFields(v, n, map);
                return n;
            }
            return v;
        }
    }
}
