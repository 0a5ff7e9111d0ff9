// Stands in for UnityEngine.GameObject, Component and Transform: the scene hierarchy, active state and component lookup.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }

    public class GameObject : Object
    {
        internal static List<GameObject> roots = new List<GameObject>();
        internal List<Component> components = new List<Component>();
        internal bool asset;
        bool _active = true;
        public string tag = "Untagged";
        public int layer;
        public Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            roots.Add(this);
        }

        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return _active; } }
        public bool activeInHierarchy
        {
            get { return _active && !destroyed && (transform.parent == null ? !asset : transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (value == _active) return;
            bool was = activeInHierarchy;
            _active = value;
            if (was && !activeInHierarchy) Deactivate();
            else if (!was && activeInHierarchy) Activate();
        }

        internal void Activate()
        {
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour mb && activeInHierarchy) mb.Wake();
            foreach (Transform t in transform.children.ToArray())
                if (t.gameObject._active) t.gameObject.Activate();
        }

        internal void Deactivate()
        {
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour mb) mb.Sleep(true);
            foreach (Transform t in transform.children.ToArray())
                if (t.gameObject._active) t.gameObject.Deactivate();
        }

        internal void MakeAsset()
        {
            if (transform._parent != null) transform.SetParent(null, false);
            if (activeInHierarchy) Deactivate();
            roots.Remove(this);
            asset = _active = true;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
            if (type == typeof(RectTransform) && !(transform is RectTransform)) return transform.ToRect();
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour mb && activeInHierarchy) mb.Wake();
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type) { return components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed); }
        public Component GetComponent(string type) { return components.FirstOrDefault(c => c.GetType().Name == type && !c.destroyed); }

        public static GameObject Find(string name)
        {
            // A name that contains '/' is compared here as one whole name, whereas Unity's
            // GameObject.Find treats it as a path through the hierarchy.
            foreach (GameObject r in roots.ToArray())
                foreach (GameObject g in r.Walk())
                    if (g.name == name && g.activeInHierarchy) return g;
            return null;
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            // A tag that no object carries gives null here, whether or not it is defined, unlike
            // Unity, which throws a UnityException for a tag that is not defined in the tag
            // manager.
            foreach (GameObject r in roots.ToArray())
                foreach (GameObject g in r.Walk())
                    if (g.tag == tag && g.activeInHierarchy) return g;
            return null;
        }

        internal IEnumerable<GameObject> Walk()
        {
            yield return this;
            foreach (Transform t in transform.children.ToArray())
                foreach (GameObject g in t.gameObject.Walk()) yield return g;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
        public Component GetComponent(string type) { return gameObject.GetComponent(type); }

        public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T)); }
        public Component GetComponentInChildren(Type type)
        {
            return gameObject.Walk().Where(g => g.activeInHierarchy).Select(g => g.GetComponent(type)).FirstOrDefault(c => c != null);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return gameObject.Walk().Where(g => g.activeInHierarchy).SelectMany(g => g.components).Where(c => c is T && !c.destroyed).Cast<T>().ToArray();
        }

        public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }
        public Component GetComponentInParent(Type type)
        {
            for (Transform t = transform; t != null; t = t.parent)
                if (t.gameObject.activeInHierarchy && t.gameObject.GetComponent(type) != null) return t.gameObject.GetComponent(type);
            return null;
        }
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform _parent;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public IEnumerator GetEnumerator() { for (int i = 0; i < children.Count; i++) yield return children[i]; }
        public Transform root { get { return _parent == null ? this : _parent.root; } }

        public Transform parent { get { return _parent; } set { SetParent(value); } }
        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 pos = position; Quaternion rot = rotation;
            bool was = gameObject.activeInHierarchy;
            if (_parent != null) _parent.children.Remove(this); else GameObject.roots.Remove(gameObject);
            _parent = p;
            if (p != null) p.children.Add(this); else GameObject.roots.Add(gameObject);
            // Only world position and rotation are kept when worldPositionStays is true; Unity
            // also adjusts localScale so that the world scale stays the same, and this stub does
            // not.
            if (worldPositionStays) { position = pos; rotation = rot; }
            if (was && !gameObject.activeInHierarchy) gameObject.Deactivate();
            else if (!was && gameObject.activeInHierarchy) gameObject.Activate();
        }

        public void DetachChildren() { foreach (Transform t in children.ToArray()) t.SetParent(null); }
        public void SetAsFirstSibling() { Siblings().Remove(this); Siblings().Insert(0, this); }
        public void SetAsLastSibling() { Siblings().Remove(this); Siblings().Add(this); }
        System.Collections.IList Siblings() { return _parent != null ? (System.Collections.IList)_parent.children : GameObject.roots; }

        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.name == part && !c.destroyed);
                if (t == null) return null;
            }
            return t;
        }
        public Transform FindChild(string path) { return Find(path); }

        Vector3 lossyScale { get { return _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale); } }

        public Vector3 position
        {
            get { return _parent == null ? localPosition : _parent.rotation * Vector3.Scale(_parent.lossyScale, localPosition) + _parent.position; }
            set
            {
                if (_parent == null) { localPosition = value; return; }
                Vector3 s = _parent.lossyScale, p = Quaternion.Inverse(_parent.rotation) * (value - _parent.position);
                localPosition = new Vector3(s.x == 0 ? 0 : p.x / s.x, s.y == 0 ? 0 : p.y / s.y, s.z == 0 ? 0 : p.z / s.z);
            }
        }

        public Quaternion rotation
        {
            get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
            set { localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
        }

        public void Rotate(Vector3 eulers) { localRotation = localRotation * Quaternion.Euler(eulers); }
        public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }
        public void Rotate(Vector3 axis, float angle) { localRotation = localRotation * Quaternion.AngleAxis(angle, axis); }
        public void LookAt(Transform target) { Vector3 d = target.position - position; if (d != Vector3.zero) rotation = Quaternion.LookRotation(d); }

        internal RectTransform ToRect()
        {
            var r = new RectTransform { gameObject = gameObject, _parent = _parent, children = children, localPosition = localPosition, localRotation = localRotation, localScale = localScale };
            foreach (Transform c in children) c._parent = r;
            if (_parent != null) _parent.children[_parent.children.IndexOf(this)] = r;
            gameObject.components[gameObject.components.IndexOf(this)] = r;
            gameObject.transform = r;
            return r;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition, sizeDelta, pivot = new Vector2(0.5f, 0.5f);
        /// <summary>
        /// The size comes from sizeDelta alone, because this stub has no anchors. In Unity, rect
        /// size is sizeDelta plus the anchor spread times the parent's size, so the two agree only
        /// when anchorMin equals anchorMax.
        /// </summary>
        public Rect rect { get { return new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y); } }
    }
}
