// Stand-in for UnityEngine (engine core): Object, GameObject, Component, Behaviour, MonoBehaviour, Transform, RectTransform.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum FindObjectsSortMode { None }
    public enum FindObjectsInactive { Exclude, Include }
    public enum Space { World, Self }

    public class Object
    {
        static int nextId;
        internal int id = ++nextId;
        internal bool destroyed, dying;
        string objName = "";
        public virtual string name { get => objName; set => objName = value; }
        public int GetInstanceID() => id;
        public override string ToString() => name + " (" + GetType().FullName + ")";
        internal static bool Alive(Object o) => (object)o != null && !o.destroyed;
        public static implicit operator bool(Object o) => Alive(o);

        public static bool operator ==(Object a, Object b)
        {
            bool an = !Alive(a), bn = !Alive(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object other ? this == other : o == null && !Alive(this);
        public override int GetHashCode() => id;

        internal void Live()
        {
            if (destroyed) throw new MissingReferenceException("The object of type '" + GetType().Name + "' has been destroyed but you are still trying to access it.");
        }

        internal Object CloneAsset()
        {
            var c = (Object)MemberwiseClone();
            c.id = ++nextId;
            return c;
        }

        public static T Instantiate<T>(T original) where T : Object => EngineLoop.Clone(original, null, false, null, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => EngineLoop.Clone(original, parent, false, null, null);
        public static void Destroy(Object obj) => EngineLoop.DestroyLater(obj);
        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (Alive(go)) go.transform.root.gameObject.keep = true;
        }

        public static T FindFirstObjectByType<T>() where T : Object => FindFirstObjectByType<T>(FindObjectsInactive.Exclude);
        public static T FindFirstObjectByType<T>(FindObjectsInactive findObjectsInactive) where T : Object => EngineLoop.FindAll<T>(findObjectsInactive == FindObjectsInactive.Include).FirstOrDefault();
        public static T[] FindObjectsByType<T>(FindObjectsSortMode sortMode) where T : Object => EngineLoop.FindAll<T>(false).ToArray();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal bool activeFlag = true, keep, asset;
        public Transform transform { get; internal set; }
        /// <summary>
        /// Any string is accepted here; Unity throws a UnityException when a tag that is not
        /// defined in the project is assigned.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }

        public GameObject(string name) : this(name, false) { }
        internal GameObject(string name, bool detached)
        {
            this.name = name;
            transform = new Transform { go = this };
            comps.Add(transform);
            asset = detached;
            if (!detached) EngineLoop.roots.Add(transform);
        }

        public GameObject gameObject => this;
        public bool activeSelf => activeFlag;
        public bool activeInHierarchy => !destroyed && !asset && activeFlag && (transform.parentT == null || transform.parentT.go.activeInHierarchy);
        public void SetActive(bool value)
        {
            Live();
            if (value == activeFlag) return;
            if (!value)
            {
                var was = EngineLoop.ActiveSubtree(this);
                activeFlag = false;
                EngineLoop.Dormant(was);
            }
            else
            {
                activeFlag = true;
                EngineLoop.Awaken(this);
            }
        }

        public Component AddComponent(Type type) => EngineLoop.AddComponent(this, type);
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public T GetComponent<T>()
        {
            Live();
            foreach (var c in comps)
            {
                if (c is T t && !c.destroyed) return t;
            }
            return default;
        }

        public Component GetComponent(Type type)
        {
            Live();
            foreach (var c in comps)
            {
                if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            Live();
            return comps.Where(c => !c.destroyed).OfType<T>().ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            Live();
            return EngineLoop.Subtree(this).Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.GetComponents<T>()).ToArray();
        }

        public T GetComponentInParent<T>(bool includeInactive = false)
        {
            Live();
            for (var t = transform; t != null; t = t.parentT)
            {
                if (includeInactive || t.go.activeInHierarchy)
                {
                    var c = t.go.GetComponent<T>();
                    if (c != null) return c;
                }
            }
            return default;
        }

        public static GameObject Find(string name)
        {
            if (name.Contains('/'))
            {
                var parts = name.TrimStart('/').Split('/', 2);
                foreach (var r in EngineLoop.roots.ToArray())
                {
                    if (r.go.name == parts[0])
                    {
                        var f = parts.Length > 1 ? r.Find(parts[1]) : r;
                        if (f != null && f.go.activeInHierarchy) return f.go;
                    }
                }
                return null;
            }
            return EngineLoop.AllObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }

        /// <summary>
        /// A tag that is not defined gives null in this stub, unlike Unity, which throws a
        /// UnityException.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => EngineLoop.AllObjects().FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
    }

    public class Component : Object
    {
        internal GameObject go;

        public Component()
        {
            go = EngineLoop.constructing;
        }

        public GameObject gameObject => go;
        public Transform transform => go?.transform;

        public override string name
        {
            get => go?.name ?? "";
            set
            {
                if (go != null) go.name = value;
            }
        }

        public bool CompareTag(string tag) => go.tag == tag;

        GameObject G
        {
            get
            {
                Live();
                return go;
            }
        }

        public T GetComponent<T>() => G.GetComponent<T>();
        public T[] GetComponents<T>() => G.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => G.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => G.GetComponentsInChildren<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        internal bool enabledFlag = true;
        public bool enabled
        {
            get => enabledFlag;
            set
            {
                if (value == enabledFlag) return;
                enabledFlag = value;
                if (this is MonoBehaviour mb && !destroyed && go != null && go.activeInHierarchy && mb.awoken)
                {
                    if (value)
                    {
                        EngineLoop.Wake(mb);
                    }
                    else
                    {
                        EngineLoop.Disable(mb);
                    }
                }
            }
        }

        public bool isActiveAndEnabled => enabledFlag && !destroyed && go != null && go.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, onEnabled, started;
        public Coroutine StartCoroutine(IEnumerator routine) => EngineLoop.StartCoroutine(this, routine);

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null && routine.owner == this) routine.done = true;
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (var c in EngineLoop.coroutines)
            {
                if (c.owner == this && c.root == routine) c.done = true;
            }
        }

        public void StopAllCoroutines()
        {
            foreach (var c in EngineLoop.coroutines)
            {
                if (c.owner == this) c.done = true;
            }
        }
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent { get => parentT; set => SetParent(value, true); }

        public Transform root
        {
            get
            {
                var t = this;
                while (t.parentT != null) t = t.parentT;
                return t;
            }
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
        List<Transform> Siblings => parentT != null ? parentT.children : EngineLoop.roots;
        public int GetSiblingIndex() => Siblings.IndexOf(this);

        public void SetSiblingIndex(int index)
        {
            var s = Siblings;
            s.Remove(this);
            s.Insert(Math.Clamp(index, 0, s.Count), this);
        }

        public bool IsChildOf(Transform parent)
        {
            for (var t = this; t != null; t = t.parentT)
            {
                if (t == parent) return true;
            }
            return false;
        }

        public Transform Find(string n)
        {
            var t = this;
            foreach (var part in n.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.go.name == part && !c.destroyed);
                if (t == null) return null;
            }
            return t;
        }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == this.parentT || p != null && p.IsChildOf(this)) return;
            var pos = position;
            var rot = rotation;
            var sc = lossyScale;
            bool wasActive = go.activeInHierarchy;
            var was = wasActive ? EngineLoop.ActiveSubtree(go) : null;
            Siblings.Remove(this);
            parentT = p;
            if (p != null)
            {
                p.children.Add(this);
            }
            else if (!go.asset)
            {
                EngineLoop.roots.Add(this);
            }
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                var ps = p != null ? p.lossyScale : Vector3.one;
                localScale = new Vector3(Div(sc.x, ps.x), Div(sc.y, ps.y), Div(sc.z, ps.z));
            }
            if (wasActive && !go.activeInHierarchy)
            {
                EngineLoop.Dormant(was);
            }
            else if (!wasActive && go.activeInHierarchy)
            {
                EngineLoop.Awaken(go);
            }
        }

        static float Div(float a, float b) => b == 0 ? a : a / b;

        public Vector3 lossyScale
        {
            get
            {
                var s = localScale;
                if (parentT == null) return s;
                var p = parentT.lossyScale;
                return new Vector3(s.x * p.x, s.y * p.y, s.z * p.z);
            }
        }

        public Vector3 position
        {
            get
            {
                if (parentT == null) return localPosition;
                var s = parentT.lossyScale;
                var l = localPosition;
                return parentT.position + parentT.rotation * new Vector3(l.x * s.x, l.y * s.y, l.z * s.z);
            }
            set
            {
                if (parentT == null)
                {
                    localPosition = value;
                    return;
                }
                var s = parentT.lossyScale;
                var l = Quaternion.Inverse(parentT.rotation) * (value - parentT.position);
                localPosition = new Vector3(Div(l.x, s.x), Div(l.y, s.y), Div(l.z, s.z));
            }
        }

        public Quaternion rotation
        {
            get => parentT == null ? localRotation : parentT.rotation * localRotation;
            set => localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value;
        }

        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 up => rotation * Vector3.up;
        public void Rotate(Vector3 axis, float angle, Space relativeTo = Space.Self)
        {
            var q = Quaternion.AngleAxis(angle, axis);
            if (relativeTo == Space.World)
            {
                rotation = q * rotation;
            }
            else
            {
                localRotation = localRotation * q;
            }
        }

        internal virtual void CopyFrom(Transform t)
        {
            localPosition = t.localPosition;
            localRotation = t.localRotation;
            localScale = t.localScale;
        }
    }

    public sealed class RectTransform : Transform
    {
        public Vector2 anchoredPosition { get; set; }
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
        /// <summary>
        /// Rect size comes from sizeDelta alone, so it matches Unity only while anchorMin equals
        /// anchorMax; Unity also adds the parent's size across stretched anchors.
        /// </summary>
        public Rect rect => new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y);
        internal override void CopyFrom(Transform t)
        {
            base.CopyFrom(t);
            if (t is RectTransform r)
            {
                anchoredPosition = r.anchoredPosition;
                sizeDelta = r.sizeDelta;
                anchorMin = r.anchorMin;
                anchorMax = r.anchorMax;
                pivot = r.pivot;
            }
        }
    }

    public class ScriptableObject : Object { }

    public struct LayerMask
    {
        /// <summary>
        /// Only these fixed names resolve, and any other name gives -1; Unity reads the layer names
        /// from the project's tag and layer settings.
        /// </summary>
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "UI Player 1", "UI Player 2" };
        public int value { get; set; }
        public static int NameToLayer(string layerName) => string.IsNullOrEmpty(layerName) ? -1 : Array.IndexOf(names, layerName);
    }
}
