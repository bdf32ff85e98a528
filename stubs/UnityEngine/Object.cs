// Stand-in for the Unity engine: UnityEngine.Object (names, Instantiate, Destroy, Unity's null rule).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string objName;
        [NonCopied] internal bool destroyed;

        public virtual string name { get { return objName; } set { objName = value; } }

        internal virtual bool IsNull { get { return destroyed; } }

        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        static bool Dead(Object o) { return (object)o == null || o.IsNull; }

        public static bool operator ==(Object a, Object b)
        {
            if (Dead(a) || Dead(b)) return Dead(a) && Dead(b);
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return !Dead(o); }

        public override bool Equals(object o) { return o is Object ? this == (Object)o : o == null && IsNull; }

        public override int GetHashCode() { return base.GetHashCode(); }

        public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, null); }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Clone(original, t => { t.position = position; t.rotation = rotation; });
        }

        static Object Clone(Object original, Action<Transform> place)
        {
            GameObject src = original is Component ? ((Component)original).gameObject : (GameObject)original;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyTree(src, null, map);
            foreach (object clone in map.Values)
                if (clone is Component)
                    Remap(clone, map);
            if (place != null) place(copy.transform);
            if (copy.activeSelf) PlayerLoop.Activate(copy);
            return (Object)map[original];
        }

        static GameObject CopyTree(GameObject src, Transform parent, Dictionary<object, object> map)
        {
            // The copy keeps the source name unchanged, whereas Unity names the clone after the
            // original with "(Clone)" appended.
            var go = new GameObject(src.name, false);
            map[src] = go;
            go.tag = src.tag;
            go.activeSelfValue = src.activeSelf;
            map[src.transform] = go.transform;
            CopyFields(src.transform, go.transform);
            foreach (Component c in src.components)
            {
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                CopyFields(c, n);
                n.gameObject = go;
                go.components.Add(n);
                map[c] = n;
            }
            if (parent is not null) go.transform.AttachTo(parent);
            foreach (Transform child in src.transform.children)
                CopyTree(child.gameObject, go.transform, map);
            return go;
        }

        static void CopyFields(object from, object to)
        {
            for (Type t = from.GetType(); t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonCopiedAttribute), false)) continue;
                    object v = f.GetValue(from);
                    if (v is Array)
                        v = ((Array)v).Clone();
                    else if (v is IList && v.GetType().IsGenericType)
                        v = Activator.CreateInstance(v.GetType(), v);
                    f.SetValue(to, v);
                }
        }

        static void Remap(object o, Dictionary<object, object> map)
        {
            for (Type t = o.GetType(); t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonCopiedAttribute), false)) continue;
                    object v = f.GetValue(o);
                    object n;
                    if (v is Object && map.TryGetValue(v, out n))
                        f.SetValue(o, n);
                    else if (v is IList && (v is Array || v.GetType().IsGenericType))
                    {
                        var list = (IList)v;
                        for (int i = 0; i < list.Count; i++)
                            if (list[i] is Object && map.TryGetValue(list[i], out n))
                                list[i] = n;
                    }
                }
        }

        public static void Destroy(Object obj) { PlayerLoop.QueueDestroy(obj); }

        /// <summary>
        /// Empty body, so the target is not kept through a scene load, unlike Unity, which keeps it
        /// alive across loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    internal class NonCopiedAttribute : Attribute { }
}
