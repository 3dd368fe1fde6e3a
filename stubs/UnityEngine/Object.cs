// Stand-in for the Unity engine: objects, game objects, components and behaviours.
// Written from what the game's scripts call; the messages they rely on are sent by Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Mimics Unity's object model: destroyed objects compare equal to null, and creation, copying,
    /// destruction, activation and coroutines are passed on to Engine.
    /// </summary>
    public class Object
    {
        public virtual string name { get; set; }
        internal bool destroyed;

        internal virtual bool Gone => destroyed;

        // A destroyed object equals null and is false, as in the engine.
        public static bool operator ==(Object a, Object b)
        {
            bool noA = a is null || a.Gone, noB = b is null || b.Gone;
            return noA || noB ? noA && noB : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !(o is null) && !o.Gone;
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();

        public static GameObject Instantiate(GameObject original) => Engine.Copy(original, null);
        public static GameObject Instantiate(GameObject original, Transform parent) => Engine.Copy(original, parent);
        /// <summary>
        /// Casts to GameObject, so a component passed here throws, unlike Unity, which destroys
        /// just that component.
        /// </summary>
        public static void Destroy(Object obj) => Engine.Destroy((GameObject)obj);
        /// <summary>
        /// Unity also accepts a component here and keeps its game object across loads; this cast
        /// throws for one.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) => ((GameObject)target).persistent = true;

        internal Object Clone() => (Object)MemberwiseClone();
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();
        internal bool asset, persistent;

        public GameObject(string name)
        {
            this.name = name;
            transform = new RectTransform { gameObject = this };
            components.Add(transform);
            Engine.Created(this);
        }

        public bool activeSelf { get; internal set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            activeSelf = value;
            if (was != activeInHierarchy)
                Engine.Activated(this, !was);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            Engine.Added(component);
            return component;
        }

        public T GetComponent<T>() where T : Component => (T)components.Find(c => c is T);
        public T[] GetComponents<T>() where T : Component => components.OfType<T>().ToArray();
        public bool CompareTag(string value) => tag == value;
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public Transform transform => gameObject.transform;
        internal override bool Gone => destroyed || gameObject.destroyed;

        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
        public bool CompareTag(string value) => gameObject.CompareTag(value);

        // Called on an Instantiate copy whose fields were copied from the original.
        internal virtual void Copied() { }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
        public void StopCoroutine(Coroutine routine) => routine.stopped = true;

        internal override void Copied() => awoken = started = false;
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Transform parent { get; private set; }
        internal readonly List<Transform> children = new List<Transform>();

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }
    }

    // Every object here carries the UI fields, so that any of them can be laid out as a UI object.
    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition, sizeDelta;
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal int frame;
        internal float until;
        internal bool stopped;
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public sealed class SerializeField : Attribute { }

    public sealed class TextAreaAttribute : Attribute
    {
        public TextAreaAttribute(int minLines, int maxLines) { }
    }

    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string fileName, menuName;
    }

    public sealed class RequireComponent : Attribute
    {
        /// <summary>
        /// The required type is ignored, so AddComponent here does not add it, unlike Unity, which
        /// adds a missing required component automatically.
        /// </summary>
        public RequireComponent(Type requiredComponent) { }
    }
}
