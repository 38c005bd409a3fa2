// Stand-in for UnityEngine's object model: Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform and RectTransform. The frame loop that drives them is in Host.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        private string _name;
        internal bool destroyed;

        public virtual string name { get => _name; set => _name = value; }

        /// <summary>Only prefabs that the host registered are instantiated: the prefab's builder makes the copy.</summary>
        public static Object Instantiate(Object original, Transform parent)
        {
            var prefab = (GameObject)original;
            GameObject copy = prefab.factory();
            copy.name = prefab.name + "(Clone)";
            copy.transform.SetParent(parent, false);
            return copy;
        }

        /// <summary>Destroyed at the end of the frame, as Unity does.</summary>
        public static void Destroy(Object obj)
        {
            if (!(obj is null)) Host.destroyQueue.Add(obj);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (!(obj is null)) Host.DestroyNow(obj);
        }

        // Unity's "fake null": a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            if (a is null) return b is null || b.destroyed;
            if (b is null) return a.destroyed;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => o != null;
        /// <summary>
        /// Equals is plain reference identity here, so a destroyed object's Equals(null) is false,
        /// whereas Unity's Equals treats a destroyed object as null, as == does.
        /// </summary>
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => base.GetHashCode();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Func<GameObject> factory;
        private bool _active = true;

        public GameObject(string name)
        {
            this.name = name;
            Attach(new Transform());
            Host.roots.Add(this);
        }

        public GameObject(string name, params Type[] types) : this(name)
        {
            foreach (var t in types) AddComponent(t);
        }

        public Transform transform { get; private set; }
        public GameObject gameObject => this;
        public bool activeSelf => _active;
        public bool activeInHierarchy => _active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Only a flag changes here: no OnEnable, OnDisable or Awake runs, as it would in Unity.
        /// </summary>
        public void SetActive(bool value) => _active = value;

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        /// <summary>A RectTransform replaces the plain Transform, keeping parent and children.</summary>
        public Component AddComponent(Type type)
        {
            // No Awake or OnEnable runs on the new component, unlike Unity's AddComponent.
            var c = (Component)Activator.CreateInstance(type, true);
            if (c is RectTransform rt)
            {
                Transform old = transform;
                rt.localScale = old.localScale;
                rt.localRotation = old.localRotation;
                components.Remove(old);
                rt.gameObject = this;
                transform = rt;
                components.Insert(0, rt);
                foreach (Transform child in old.children.ToList()) child.SetParent(rt, false);
                if (old.parent != null) { int i = old.parent.children.IndexOf(old); old.parent.children[i] = rt; rt.parentT = old.parent; }
                return rt;
            }
            Attach(c);
            return c;
        }

        private void Attach(Component c)
        {
            c.gameObject = this;
            if (c is Transform t) transform = t;
            components.Add(c);
        }

        public T GetComponent<T>() => components.Where(c => !c.destroyed).OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.Where(c => !c.destroyed).OfType<T>().ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain flag here; setting it calls no OnEnable or OnDisable, as Unity does.
        /// </summary>
        public bool enabled { get; set; } = true;
        public bool isActiveAndEnabled => enabled && !destroyed && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine) => Host.StartCoroutine(this, routine);
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();
        private Vector3 _localPosition;

        public Transform parent => parentT;
        public int childCount => children.Count;
        public virtual Vector3 localPosition { get => _localPosition; set => _localPosition = value; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public Quaternion localRotation { get; set; } = Quaternion.identity;

        /// <summary>
        /// worldPositionStays is ignored and the local values are kept either way, whereas Unity by
        /// default adjusts them to keep the world position, rotation and scale.
        /// </summary>
        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            if (parentT != null) parentT.children.Remove(this);
            else Host.roots.Remove(gameObject);
            parentT = newParent;
            if (newParent != null) newParent.children.Add(this);
            else Host.roots.Add(gameObject);
        }

        public Transform GetChild(int index) => children[index];

        /// <summary>A direct child by name; a path "a/b" walks down the children.</summary>
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (var part in path.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }

        /// <summary>Walks the live child list by index, as Unity does.</summary>
        public IEnumerator GetEnumerator()
        {
            for (int i = 0; i < children.Count; i++) yield return children[i];
        }
    }

    /// <summary>
    /// A UI rectangle laid out against its parent's rect (the root against the screen): size from the
    /// anchors' spread plus sizeDelta, placed by anchoredPosition and pivot.
    /// </summary>
    public class RectTransform : Transform, IDumpable
    {
        private float _z;
        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchoredPosition { get; set; }

        private Rect ParentRect
        {
            get
            {
                if (parentT is RectTransform p) return p.rect;
                return new Rect(-Screen.width / 2f, -Screen.height / 2f, Screen.width, Screen.height);
            }
        }

        private Vector2 Size
        {
            get
            {
                // A rect with no RectTransform parent is always screen-sized here, like an overlay
                // canvas root, and its anchors and sizeDelta are ignored; Unity sizes any other
                // parentless rect from its sizeDelta.
                if (!(parentT is RectTransform)) return new Vector2(Screen.width, Screen.height);
                Rect p = ParentRect;
                return new Vector2(p.width * (anchorMax.x - anchorMin.x) + sizeDelta.x, p.height * (anchorMax.y - anchorMin.y) + sizeDelta.y);
            }
        }

        public Rect rect
        {
            get
            {
                Vector2 s = Size;
                return new Rect(-pivot.x * s.x, -pivot.y * s.y, s.x, s.y);
            }
        }

        public Vector2 offsetMin
        {
            get => anchoredPosition - new Vector2(sizeDelta.x * pivot.x, sizeDelta.y * pivot.y);
            set
            {
                Vector2 max = offsetMax;
                sizeDelta = max - value;
                anchoredPosition = value + new Vector2(sizeDelta.x * pivot.x, sizeDelta.y * pivot.y);
            }
        }

        public Vector2 offsetMax
        {
            get => anchoredPosition + new Vector2(sizeDelta.x * (1 - pivot.x), sizeDelta.y * (1 - pivot.y));
            set
            {
                Vector2 min = offsetMin;
                sizeDelta = value - min;
                anchoredPosition = min + new Vector2(sizeDelta.x * pivot.x, sizeDelta.y * pivot.y);
            }
        }

        /// <summary>The pivot's place relative to the parent's pivot.</summary>
        public override Vector3 localPosition
        {
            get
            {
                // A parentless rect reports only its stored z here, unlike Unity, which keeps the
                // whole position set on it.
                if (!(parentT is RectTransform)) return new Vector3(0, 0, _z);
                Rect p = ParentRect;
                Vector2 reference = new Vector2(p.x + p.width * (anchorMin.x + (anchorMax.x - anchorMin.x) * pivot.x),
                    p.y + p.height * (anchorMin.y + (anchorMax.y - anchorMin.y) * pivot.y));
                Vector2 pos = reference + anchoredPosition;
                return new Vector3(pos.x, pos.y, _z);
            }
            set
            {
                _z = value.z;
                anchoredPosition += (Vector2)value - (Vector2)localPosition;
            }
        }

        string IDumpable.DumpInfo() => anchorMin == anchorMax && anchorMin != new Vector2(0.5f, 0.5f) ? "anchor=" + anchorMin : null;

        /// <summary>Screen rectangle (pixels, origin bottom-left), with scales applied and rotations left out.</summary>
        public Rect GetScreenRect()
        {
            Vector2 centre = new Vector2(Screen.width / 2f, Screen.height / 2f);
            Vector2 scale = Vector2.one;
            var chain = new List<RectTransform>();
            for (Transform t = this; t is RectTransform rt; t = t.parentT) chain.Insert(0, rt);
            Vector2 origin = centre;
            foreach (var rt in chain)
            {
                if (rt != chain[0]) origin += new Vector2(rt.localPosition.x * scale.x, rt.localPosition.y * scale.y);
                scale = new Vector2(scale.x * rt.localScale.x, scale.y * rt.localScale.y);
            }
            Rect r = rect;
            return new Rect(origin.x + r.x * scale.x, origin.y + r.y * scale.y, r.width * scale.x, r.height * scale.y);
        }
    }

    public static class RectTransformUtility
    {
        /// <summary>A screen point in the rect's local space (from its pivot, its own scale undone); the canvas is an overlay.</summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            // The camera is ignored and the result is always true, as for an overlay canvas; Unity
            // projects through the camera when one is given.
            Rect s = rect.GetScreenRect(), r = rect.rect;
            localPoint = new Vector2(r.x + (screenPoint.x - s.x) * r.width / s.width, r.y + (screenPoint.y - s.y) * r.height / s.height);
            return true;
        }
    }
}
