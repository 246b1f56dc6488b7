// Stand-in for the Unity engine: GameObject, Component and Behaviour (components, activation,
// GetComponent* searches, Find, tags, SendMessage).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        [NonSerialized] internal bool activeSelfField = true;
        [NonSerialized] internal bool dontDestroy;
        [NonSerialized] internal bool isAsset;
        [NonSerialized] internal int sceneIndex = -1;
        [NonSerialized] Transform transformField;

        public GameObject(string name) : this(name, (Transform)null) { }
        /// <summary>Every object gets a RectTransform (the game is all UI), so a transform never gets
        /// swapped under references held to it.</summary>
        internal GameObject(string name, Transform parent)
        {
            this.name = name;
            transformField = new RectTransform();
            transformField.gameObjectField = this;
            components.Add(transformField);
            if (parent == null) EngineHost.AddRoot(this);
            else transformField.Attach(parent, -1);
        }

        public Transform transform { get { return transformField; } }
        public GameObject gameObject { get { return this; } }
        /// <summary>
        /// Any string is accepted as a tag in this stub, while Unity throws when a tag that is not
        /// defined in the project's tag list is assigned.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool activeSelf { get { return activeSelfField; } }
        public bool activeInHierarchy { get { return activeSelfField && (transformField.parent == null || transformField.parent.gameObject.activeInHierarchy); } }

        /// <summary>Whether the engine runs its behaviours: active and not part of a prefab asset.</summary>
        internal bool IsLive { get { return !destroyed && activeInHierarchy && !transform.root.gameObject.isAsset; } }

        public void SetActive(bool value)
        {
            if (activeSelfField == value) return;
            bool was = IsLive;
            activeSelfField = value;
            bool now = IsLive;
            if (!was && now) EngineHost.ActivateTree(transform);
            else if (was && !now) EngineHost.DeactivateTree(transform);
        }

        internal Component AttachRaw(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type)) return transformField;
            Component c = (Component)Serializer.Create(type);
            c.gameObjectField = this;
            components.Add(c);
            if (c is Animator) EngineHost.animators.Add((Animator)c);
            if (c is MonoBehaviour) EngineHost.Register((MonoBehaviour)c);
            return c;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            if (type.IsDefined(typeof(DisallowMultipleComponent), true) && GetComponent(type) != null) return null;
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type req in new[] { rc.m_Type0, rc.m_Type1 })
                    if (req != null && GetComponent(req) == null) AddComponent(req);
            if (typeof(Transform).IsAssignableFrom(type)) return transformField;
            Component c = AttachRaw(type);
            Serializer.InitFields(c);
            if (c is MonoBehaviour && IsLive) EngineHost.Activate((MonoBehaviour)c);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type) { return components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c)); }
        public T[] GetComponents<T>() { return components.Where(c => !c.destroyed).OfType<T>().ToArray(); }
        public Component[] GetComponents(Type type) { return components.Where(c => !c.destroyed && type.IsInstanceOfType(c)).ToArray(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray(); }
        public void GetComponentsInChildren<T>(List<T> results) { GetComponentsInChildren(false, results); }
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results) { results.Clear(); results.AddRange(GetComponentsInChildren<T>(includeInactive)); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
        {
            return transform.SelfAndDescendants().Where(t => includeInactive || t.gameObject.activeInHierarchy)
                .SelectMany(t => t.gameObject.GetComponents(type)).ToArray();
        }
        public T GetComponentInParent<T>() { return GetComponentsInParent<T>().FirstOrDefault(); }
        public T[] GetComponentsInParent<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            for (Transform t = transform; t != null; t = t.parent)
                if (includeInactive || t.gameObject.activeInHierarchy) found.AddRange(t.gameObject.GetComponents<T>());
            return found.ToArray();
        }

        /// <summary>Calls the method of that name, if any, on each of the object's behaviours.</summary>
        public void SendMessage(string methodName)
        {
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour && !c.destroyed) EngineHost.Send(c, methodName);
        }

        /// <summary>A name finds an active object anywhere; a path ("/Root/Child" or "Root/Child") goes down from a root.</summary>
        public static GameObject Find(string name)
        {
            if (name == null) return null;
            string[] parts = name.TrimStart('/').Split('/');
            foreach (GameObject root in EngineHost.Roots())
            {
                if (parts.Length > 1 || name.StartsWith("/"))
                {
                    if (root.name != parts[0] || !root.activeInHierarchy) continue;
                    Transform t = parts.Length == 1 ? root.transform : root.transform.Find(string.Join("/", parts, 1, parts.Length - 1));
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
                else
                {
                    Transform t = root.transform.SelfAndDescendants().FirstOrDefault(x => x.name == name && x.gameObject.activeInHierarchy);
                    if (t != null) return t.gameObject;
                }
            }
            return null;
        }
        public static GameObject FindGameObjectWithTag(string tag)
        {
            // A tag that is not defined gives null in this stub, unlike Unity, which throws;
            // otherwise the first active object in root order, then depth-first under each root,
            // that carries the tag is returned.
            return EngineHost.Roots().SelectMany(r => r.transform.SelfAndDescendants())
                .Where(t => t.gameObject.tag == tag && t.gameObject.activeInHierarchy).Select(t => t.gameObject).FirstOrDefault();
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject gameObjectField;

        public GameObject gameObject { get { return gameObjectField; } }
        public Transform transform { get { return gameObjectField.transform; } }
        internal override string NameOf() { return gameObjectField != null ? gameObjectField.name : ""; }
        internal override void SetName(string value) { if (gameObjectField != null) gameObjectField.name = value; }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
        public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentsInChildren<T>(includeInactive); }
        public void GetComponentsInChildren<T>(List<T> results) { gameObject.GetComponentsInChildren(results); }
        public T GetComponentInParent<T>() { return gameObject.GetComponentInParent<T>(); }
        public T[] GetComponentsInParent<T>(bool includeInactive = false) { return gameObject.GetComponentsInParent<T>(includeInactive); }
    }

    public class Behaviour : Component
    {
        [NonSerialized] internal bool enabledField = true;

        public bool enabled
        {
            get { return enabledField; }
            set
            {
                if (enabledField == value) return;
                enabledField = value;
                MonoBehaviour mb = this as MonoBehaviour;
                if (mb == null || !mb.awoken || !gameObject.IsLive) return;
                if (value) EngineHost.Activate(mb);
                else EngineHost.Disable(mb);
            }
        }
        public bool isActiveAndEnabled { get { return enabledField && gameObject.activeInHierarchy; } }
    }
}
