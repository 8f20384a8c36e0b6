// Stand-in for UnityEngine's object model: Object, GameObject, Component, MonoBehaviour and
// Transform, with only the members the game's scripts and the host call.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        string ownName;
        public virtual string name { get => ownName; set => ownName = value; }

        public static void Destroy(Object obj)
        {
            // Destruction is immediate here, with no OnDestroy; Unity defers it until after the
            // current Update loop.
            if (obj is GameObject go) go.Remove();
            else if (obj is Component c) c.gameObject.components.Remove(c);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            foreach (var each in go.transform.Tree()) each.gameObject.kept = true;
        }

        // Clones the object with its children and components (field values copied); Awake and
        // Main run on the clone before it is returned.
        public static Object Instantiate(Object original)
        {
            var source = original as GameObject ?? ((Component)original).gameObject;
            var clone = Copy(source, null);
            clone.name = source.name + "(Clone)";
            Engine.Wake(clone.transform.Tree().Select(t => t.gameObject).ToList());
            if (original is Component part) return clone.GetComponent(part.GetType());
            return clone;
        }

        static GameObject Copy(GameObject source, Transform parent)
        {
            var go = new GameObject(source.name) { tag = source.tag, layer = source.layer };
            go.transform.parent = parent;
            go.transform.localPosition = source.transform.localPosition;
            go.transform.rotation = source.transform.rotation;
            go.transform.localScale = source.transform.localScale;
            foreach (var c in source.components.Where(c => !(c is Transform)))
            {
                // MemberwiseClone is shallow: a field pointing at a component of the original
                // still points there, where Unity remaps references inside the copied hierarchy to
                // the clone.
                var copy = c.Copy();
                copy.gameObject = go;
                copy.started = false;
                go.components.Add(copy);
            }
            foreach (var child in source.transform.children.ToList()) Copy(child.gameObject, go.transform);
            return go;
        }

        public override string ToString() => name + " (UnityEngine." + GetType().Name + ")";
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        internal readonly List<Component> components = new List<Component>();
        internal bool kept, destroyed;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public Transform transform { get; }
        public Rigidbody rigidbody => (Rigidbody)GetComponent(typeof(Rigidbody));

        // The constructor runs with the engine closed to it; an exception there is printed and the
        // component is kept, as the engine does.
        public T AddComponent<T>() where T : Component, new()
        {
            // No Awake is sent here, so a component a script adds later gets Start first; Unity
            // calls Awake inside AddComponent.
            var c = (T)RuntimeHelpers.GetUninitializedObject(typeof(T));
            Engine.constructing = true;
            try { typeof(T).GetConstructor(Type.EmptyTypes).Invoke(c, null); }
            catch (TargetInvocationException e) { Engine.Report(e); }
            finally { Engine.constructing = false; }
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
        public Component[] GetComponents(Type type) => components.Where(type.IsInstanceOfType).ToArray();

        /// <summary>
        /// Only an exact name matches here; Unity reads a '/' as a hierarchy path.
        /// </summary>
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(go => go.name == name);

        /// <summary>
        /// A tag that is not defined gives an empty array here; Unity throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.Where(go => go.tag == tag).ToArray();

        internal void Remove()
        {
            foreach (var t in transform.Tree().ToList())
            {
                t.gameObject.destroyed = true;
                Engine.objects.Remove(t.gameObject);
            }
            transform.parent = null;
        }
    }

    public class Component : Object
    {
        internal bool started;
        public GameObject gameObject { get; internal set; }
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public Transform transform => gameObject.transform;
        public Rigidbody rigidbody => gameObject.rigidbody;
        public Collider collider => (Collider)GetComponent(typeof(Collider));
        public Animation animation => (Animation)GetComponent(typeof(Animation));
        public Component GetComponent(Type type) => gameObject.GetComponent(type);
        internal Component Copy() => (Component)MemberwiseClone();
    }

    public class Behaviour : Component { }

    public class MonoBehaviour : Behaviour
    {
        public static void print(object message) => Engine.Out.WriteLine(message?.ToString() ?? "Null");
    }

    // World position is the parent's position plus the local position; rotation and scale are
    // the object's own.
    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        internal Vector3 localPosition;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public Vector3 eulerAngles
        {
            get => rotation.eulerAngles;
            set => rotation = Quaternion.Euler(value);
        }

        public Transform Find(string name) => children.FirstOrDefault(c => c.name == name);

        internal IEnumerable<Transform> Tree() => new[] { this }.Concat(children.SelectMany(c => c.Tree()));
    }
}
