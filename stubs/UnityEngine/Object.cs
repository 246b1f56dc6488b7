// Stand-in for the Unity engine: UnityEngine.Object (destroyed-object null semantics, Destroy,
// DontDestroyOnLoad, Instantiate as a deep copy, FindObjectOfType) and the copying of
// serialized fields that Instantiate and AddComponent rest on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] internal bool destroyed;
        [NonSerialized] string objectName = "";
        [NonSerialized] static int nextId;
        [NonSerialized] readonly int instanceId = ++nextId;

        public string name
        {
            get { if (destroyed) throw new MissingReferenceException("The object of type '" + GetType().Name + "' has been destroyed but you are still trying to access it."); return NameOf(); }
            set { SetName(value); }
        }
        internal virtual string NameOf() { return objectName; }
        internal virtual void SetName(string value) { objectName = value ?? ""; }

        static bool Alive(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            if (ReferenceEquals(a, b)) return true;
            if (ReferenceEquals(b, null)) return !Alive(a);
            if (ReferenceEquals(a, null)) return !Alive(b);
            return false;
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return Alive(o); }
        public override bool Equals(object other)
        {
            if (other == null) return destroyed;
            return ReferenceEquals(this, other);
        }
        public override int GetHashCode() { return instanceId; }
        public override string ToString() { return destroyed ? "null" : NameOf() + " (" + GetType().FullName + ")"; }

        /// <summary>Removed at the end of the frame (OnDisable/OnDestroy then); a delay waits in virtual time.</summary>
        public static void Destroy(Object obj, float t = 0)
        {
            if (!Alive(obj)) return;
            EngineHost.QueueDestroy(obj, t);
        }
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target is Component ? ((Component)target).gameObject : null);
            if (go == null) return;
            go = go.transform.root.gameObject;
            go.dontDestroy = true;
        }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static Object FindObjectOfType(Type type)
        {
            foreach (GameObject root in EngineHost.Roots())
                foreach (Transform t in root.transform.SelfAndDescendants())
                    if (t.gameObject.activeInHierarchy)
                    {
                        if (type.IsInstanceOfType(t.gameObject)) return t.gameObject;
                        foreach (Component c in t.gameObject.components)
                            if (type.IsInstanceOfType(c) && !c.destroyed) return c;
                    }
            return null;
        }

        public static T Instantiate<T>(T original) where T : Object { return (T)Serializer.Clone(original, null, false); }
        public static T Instantiate<T>(T original, Transform parent, bool instantiateInWorldSpace) where T : Object { return (T)Serializer.Clone(original, parent, instantiateInWorldSpace); }
    }

    public class MissingReferenceException : Exception
    {
        public MissingReferenceException(string message) : base(message) { }
    }

    /// <summary>Unity's serialization rules, as far as Instantiate and AddComponent need them.</summary>
    internal static class Serializer
    {
        const int MaxDepth = 7;

        internal static Object Clone(Object original, Transform parent, bool worldSpace)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is Material) return new Material((Material)original) { name = original.name + "(Clone)" };
            if (original is ScriptableObject || !(original is GameObject || original is Component))
            {
                Object copy = (Object)Create(original.GetType());
                copy.name = original.name + "(Clone)";
                CopyFields(original, copy, new Dictionary<Object, Object>(), IsEngineType(original.GetType()));
                return copy;
            }
            GameObject srcRoot = original is GameObject ? (GameObject)original : ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject root = CloneTree(srcRoot, null, map);
            root.name = srcRoot.name + "(Clone)";
            foreach (var pair in map)
                if (pair.Key is Component && !(pair.Key is Transform))
                    CopyFields(pair.Key, pair.Value, map, IsEngineType(pair.Key.GetType()));
            if (parent != null) root.transform.SetParent(parent, worldSpace);
            Object result = original is GameObject ? root : map[original];
            if (root.IsLive) EngineHost.ActivateTree(root.transform);
            return result;
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(src.name, parent);
            go.activeSelfField = src.activeSelf;
            go.tag = src.tag;
            go.layer = src.layer;
            map[src] = go;
            map[src.transform] = go.transform;
            src.transform.CopyTo(go.transform);
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component copy = go.AttachRaw(c.GetType());
                if (c is Behaviour) ((Behaviour)copy).enabledField = ((Behaviour)c).enabledField;
                map[c] = copy;
            }
            foreach (Transform child in src.transform.children)
                CloneTree(child.gameObject, go.transform, map);
            return go;
        }

        internal static bool IsEngineType(Type t) { return t.Assembly == typeof(Object).Assembly; }

        internal static object Create(Type t)
        {
            try { return Activator.CreateInstance(t, true); }
            catch (MissingMethodException) { return RuntimeHelpers.GetUninitializedObject(t); }
        }

        /// <summary>Fields Unity serializes: public or [SerializeField], not static/readonly/[NonSerialized].
        /// For the engine's own stand-in classes every instance field holds native state and is copied.</summary>
        static IEnumerable<FieldInfo> Fields(Type t, bool all)
        {
            for (; t != null && t != typeof(object) && t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.IsInitOnly || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if (all || f.IsPublic || f.IsDefined(typeof(SerializeField), true)) yield return f;
                }
        }

        static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            // Jagged arrays such as int[][] pass this check because only the element type is
            // tested, and List<List<int>> passes the next one the same way. Unity does not
            // serialize nested container types, so Instantiate copies such fields here but not in
            // Unity.
            if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            if (IsEngineType(t)) return true;
            return t.IsSerializable && !t.IsGenericTypeDefinition && !typeof(Delegate).IsAssignableFrom(t) && !typeof(IDictionary).IsAssignableFrom(t);
        }

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map, bool all, int depth = 0)
        {
            foreach (FieldInfo f in Fields(src.GetType(), all))
                if (all || Serializable(f.FieldType))
                    f.SetValue(dst, CopyValue(f.GetValue(src), map, all, depth));
        }

        static object CopyValue(object v, Dictionary<Object, Object> map, bool all, int depth)
        {
            if (v == null) return null;
            Type t = v.GetType();
            if (v is Object)
            {
                Object mapped;
                return map.TryGetValue((Object)v, out mapped) ? mapped : v;
            }
            if (t.IsPrimitive || t.IsEnum || v is string || v is Type) return v;
            if (t.Namespace == "UnityEngine.Events") return Create(t); // runtime listeners are not copied
            if (t.IsArray)
            {
                Array a = (Array)v;
                Array b = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) b.SetValue(CopyValue(a.GetValue(i), map, all, depth + 1), i);
                return b;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList a = (IList)v, b = (IList)Activator.CreateInstance(t);
                foreach (object e in a) b.Add(CopyValue(e, map, all, depth + 1));
                return b;
            }
            if (t.IsValueType)
            {
                if (IsEngineType(t) || depth >= MaxDepth) return v;
                object boxed = RuntimeHelpers.GetUninitializedObject(t);
                CopyFields(v, boxed, map, false, depth + 1);
                return boxed;
            }
            if (depth < MaxDepth && (IsEngineType(t) || (!all && Serializable(t))))
            {
                object copy = Create(t);
                CopyFields(v, copy, map, IsEngineType(t), depth + 1);
                return copy;
            }
            return all ? v : null;
        }

        /// <summary>What a fresh serialized field holds in Unity: "" for strings, empty arrays and
        /// lists, new [Serializable] classes, down to a bounded depth.</summary>
        internal static void InitFields(object o, int depth = 0)
        {
            if (depth >= MaxDepth) return;
            foreach (FieldInfo f in Fields(o.GetType(), false))
            {
                Type t = f.FieldType;
                if (!Serializable(t) || typeof(Object).IsAssignableFrom(t) || t.IsValueType || f.GetValue(o) != null) continue;
                object v;
                if (t == typeof(string)) v = "";
                else if (t.IsArray) v = Array.CreateInstance(t.GetElementType(), 0);
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) v = Activator.CreateInstance(t);
                else if (t.IsAbstract || t.IsInterface) continue;
                else { v = Create(t); InitFields(v, depth + 1); }
                f.SetValue(o, v);
            }
        }
    }
}
