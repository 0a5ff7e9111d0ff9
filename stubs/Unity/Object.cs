// Stands in for UnityEngine.Object: identity, Unity's null rule, Destroy and Instantiate (a copy of the hierarchy).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public enum HideFlags { None = 0, HideAndDontSave = 61 }

    public class Object
    {
        string _name;
        internal bool destroyed, destroyQueued;
        public HideFlags hideFlags;

        public string name
        {
            get { return this is Component c ? c.gameObject.name : _name; }
            set { if (this is Component c) c.gameObject.name = value; else _name = value; }
        }

        public override string ToString() { return name + " (" + GetType().Name + ")"; }
        public override bool Equals(object o) { return ReferenceEquals(this, o) || (o == null && destroyed); }
        public override int GetHashCode() { return base.GetHashCode(); }
        public static bool operator ==(Object a, Object b)
        {
            bool an = ReferenceEquals(a, null) || a.destroyed, bn = ReferenceEquals(b, null) || b.destroyed;
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return o != null; }

        public static void Destroy(Object obj)
        {
            if (obj == null || obj.destroyQueued) return;
            obj.destroyQueued = true;
            Loop.destroyQueue.Add(obj);
        }
        public static void DestroyObject(Object obj) { Destroy(obj); }

        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }

        public static Object Instantiate(Object original)
        {
            // Anything that is neither a GameObject nor a Component fails this cast in this stub,
            // unlike Unity, which can also clone other objects such as a ScriptableObject.
            GameObject go = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var clones = new List<Object>();
            CloneTree(go, map, clones);
            foreach (Object c in clones) Remap(c, map, 0);
            GameObject copy = (GameObject)map[go];
            copy.name = go.name + "(Clone)";
            copy.asset = false;
            copy.transform._parent = null;
            GameObject.roots.Add(copy);
            if (copy.activeInHierarchy) copy.Activate();
            return (Object)map[original];
        }

        static void CloneTree(GameObject go, Dictionary<object, object> map, List<Object> clones)
        {
            var c = (GameObject)go.MemberwiseClone();
            map[go] = c; clones.Add(c);
            foreach (Component comp in go.components)
            {
                var cc = (Component)comp.MemberwiseClone();
                if (cc is MonoBehaviour mb) mb.ResetLoopState();
                map[comp] = cc; clones.Add(cc);
            }
            foreach (Transform t in go.transform) CloneTree(t.gameObject, map, clones);
        }

        static void Remap(object o, Dictionary<object, object> map, int depth)
        {
            for (Type t = o.GetType(); t != null && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.FieldType.IsPrimitive || f.FieldType == typeof(string)) continue;
                    object v = f.GetValue(o), n = Copy(v, map, depth);
                    if (!ReferenceEquals(v, n)) f.SetValue(o, n);
                }
        }

        static object Copy(object v, Dictionary<object, object> map, int depth)
        {
            if (v == null || depth > 7) return v;
            object m;
            if (map.TryGetValue(v, out m)) return m;
            if (v is Object || v is Delegate) return v;
            Type t = v.GetType();
            if (v is Array a)
            {
                if (t.GetElementType().IsPrimitive) return a.Clone();
                var na = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) na.SetValue(Copy(a.GetValue(i), map, depth + 1), i);
                return na;
            }
            if (v is IList l && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(t);
                foreach (object e in l) nl.Add(Copy(e, map, depth + 1));
                return nl;
            }
            if (t.IsClass && (t.IsDefined(typeof(SerializableAttribute), false) || v is Events.UnityEventBase))
            {
                object c = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(v, null);
                Remap(c, map, depth + 1);
                return c;
            }
            return v;
        }
    }
}
