// Stand-in for the Unity engine's scene objects: Object, GameObject, Component, Behaviour,
// MonoBehaviour and Transform, with only the members the game calls. There is no scene asset,
// so Transform.Find and GetComponent make a blank child or component when none is there.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = !a, bNull = !b;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return o is Object other ? this == other : o == null && !this; }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name; }

        public static void Destroy(Object obj, float t = 0f) { Engine.Destroy(obj, t); }

        public static T FindObjectOfType<T>() where T : Component
        {
            return Engine.AllObjects().Where(g => g.activeInHierarchy).Select(g => g.FindComponent<T>()).FirstOrDefault(c => c != null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            // Only a GameObject original works here, because a component original fails this cast.
            // Unity's Instantiate also accepts a component: it clones that component's GameObject
            // and returns the matching component on the copy.
            GameObject copy = ((GameObject)(Object)original).Clone(null);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return (T)(Object)copy;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();
        internal bool isAsset;
        bool activeSelfFlag = true;

        public GameObject(string name = "New Game Object") : this(name, false) { }

        internal GameObject(string name, bool asset)
        {
            this.name = name;
            isAsset = asset;
            transform = new Transform();
            transform.Attach(this);
            components.Add(transform);
            if (!asset) Engine.roots.Add(this);
        }

        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return activeSelfFlag; } }
        public bool active { get { return activeSelfFlag; } set { SetActive(value); } }
        public bool activeInHierarchy { get { return activeSelfFlag && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
        /// <summary>
        /// Only the flag changes in this stub, whereas Unity's SetActive also sends OnEnable or
        /// OnDisable to the object's behaviours.
        /// </summary>
        public void SetActive(bool value) { activeSelfFlag = value; }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.Attach(this);
            components.Add(c);
            return c;
        }

        // Only what is there; null when none.
        public T FindComponent<T>() where T : class { return components.OfType<T>().FirstOrDefault(c => (c as Object)); }
        internal Component FindComponent(Type type) { return components.FirstOrDefault(c => c && type.IsInstanceOfType(c)); }

        public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            Component c = FindComponent(type);
            // When nothing matches, this stub adds and returns a new component of any non-abstract
            // type, whereas Unity's GetComponent returns null.
            if (c == null && !type.IsAbstract) c = AddComponent(type);
            return c;
        }

        public Component GetComponent(string typeName) { return GetComponent(Engine.FindType(typeName)); }

        public T[] GetComponents<T>() where T : class { return components.OfType<T>().Where(c => (c as Object)).ToArray(); }

        public T GetComponentInChildren<T>() where T : Component
        {
            foreach (GameObject go in transform.SelfAndDescendants())
            {
                T found = go.activeInHierarchy ? go.FindComponent<T>() : null;
                if (found != null) return found;
            }
            // When no active object in the hierarchy has one, this falls back to GetComponent,
            // which adds a component to this object. Unity returns null in that case.
            return GetComponent<T>();
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.AllObjects().Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
        }

        // Deep copy of this object and its children, as Instantiate makes it.
        internal GameObject Clone(Transform parent)
        {
            var copy = new GameObject(parent == null ? name + "(Clone)" : name, parent != null);
            copy.isAsset = false;
            copy.tag = tag;
            copy.activeSelfFlag = activeSelfFlag;
            copy.transform.CopyFrom(transform);
            if (parent != null) copy.transform.SetParentRaw(parent);
            foreach (Component c in components)
            {
                if (c is Transform || !c) continue;
                Component cc = (Component)Engine.CloneValue(c);
                cc.Attach(copy);
                if (cc is MonoBehaviour mb) mb.started = false;
                copy.components.Add(cc);
            }
            foreach (Transform child in transform.children.ToArray())
            {
                if (child) child.gameObject.Clone(copy.transform);
            }
            return copy;
        }
    }

    public class Component : Object
    {
        GameObject owner;

        internal void Attach(GameObject go) { owner = go; name = go.name; }

        public GameObject gameObject { get { return owner; } }
        public Transform transform { get { return owner.transform; } }
        public new string name { get { return owner != null ? owner.name : base.name; } set { if (owner != null) owner.name = value; else base.name = value; } }
        public string tag { get { return owner.tag; } set { owner.tag = value; } }
        public T GetComponent<T>() where T : Component { return owner.GetComponent<T>(); }
        public T[] GetComponents<T>() where T : class { return owner.GetComponents<T>(); }
        public T GetComponentInChildren<T>() where T : Component { return owner.GetComponentInChildren<T>(); }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
        public void Invoke(string methodName, float time) { Engine.Invoke(this, methodName, time); }
    }

    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Vector3 localEulerAngles;

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                // Unity keeps the world position when the parent changes.
                Vector3 world = position;
                SetParentRaw(value);
                position = world;
            }
        }

        internal void SetParentRaw(Transform value)
        {
            if (parentTransform != null) parentTransform.children.Remove(this);
            else Engine.roots.Remove(gameObject);
            parentTransform = value;
            if (value != null) value.children.Add(this);
            else if (!gameObject.isAsset) Engine.roots.Add(gameObject);
        }

        internal void CopyFrom(Transform t)
        {
            localPosition = t.localPosition;
            localScale = t.localScale;
            localEulerAngles = t.localEulerAngles;
        }

        // Parents move their children; their rotation and scale are left out of this stand-in.
        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
        }

        public Vector3 lossyScale
        {
            get
            {
                Vector3 p = parentTransform == null ? Vector3.one : parentTransform.lossyScale;
                return new Vector3(p.x * localScale.x, p.y * localScale.y, p.z * localScale.z);
            }
        }

        public Quaternion localRotation { get { return Quaternion.Euler(localEulerAngles); } set { localEulerAngles = value.eulerAngles; } }
        /// <summary>
        /// This stub returns the local rotation and ignores the parent, whereas Unity's rotation is
        /// the world rotation, combined with every parent's rotation.
        /// </summary>
        public Quaternion rotation { get { return localRotation; } set { localRotation = value; } }

        public void LookAt(Transform target) { LookAt(target.position); }

        public void LookAt(Vector3 worldPosition)
        {
            Vector3 d = worldPosition - position;
            double yaw = Math.Atan2(d.x, d.z) * 180 / Math.PI;
            double pitch = -Math.Atan2(d.y, Math.Sqrt(d.x * d.x + d.z * d.z)) * 180 / Math.PI;
            localEulerAngles = new Vector3((float)pitch, (float)yaw, 0f);
        }

        // Finds a descendant by a slash path; a missing part is made as a blank active child.
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                Transform next = t.children.FirstOrDefault(c => c && c.gameObject.name == part);
                // Unity's Find returns null when a part is missing, whereas this stub builds the
                // missing child instead.
                if (next == null)
                {
                    next = new GameObject(part, true).transform;
                    next.gameObject.isAsset = gameObject.isAsset;
                    next.SetParentRaw(t);
                }
                t = next;
            }
            return t;
        }

        public IEnumerator GetEnumerator() { return children.Where(c => c).ToList().GetEnumerator(); }

        internal IEnumerable<GameObject> SelfAndDescendants()
        {
            yield return gameObject;
            foreach (Transform c in children.ToArray())
            {
                if (!c) continue;
                foreach (GameObject g in c.SelfAndDescendants()) yield return g;
            }
        }
    }

    public class Coroutine { }
}
