// Stand-in for the Unity engine (UnityEngine.Object): names, Instantiate as a deep copy of a whole tree,
// Destroy at the end of the frame, DontDestroyOnLoad, and the "destroyed equals null" comparison.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Equality through ==, != and the bool conversion treats an object whose destroyed flag
    /// PlayerLoop has set as null. Instantiate copies through Serialization.Clone, and Destroy only
    /// queues work in PlayerLoop.
    /// </summary>
    public class Object
    {
        internal bool destroyed;
        string objectName = "";

        public virtual string name { get { return objectName; } set { objectName = value; } }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.destroyed, bNull = ReferenceEquals(b, null) || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return o != null; }
        public override bool Equals(object other) { return other is Object o ? this == o : other == null && this == null; }
        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        public static Object Instantiate(Object original) { return Serialization.Clone(original, null); }
        public static Object Instantiate(Object original, Transform parent) { return Serialization.Clone(original, parent); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            Object copy = Serialization.Clone(original, null);
            Transform t = copy is GameObject g ? g.transform : (copy as Component)?.transform;
            if (t != null) { t.position = position; t.rotation = rotation; }
            return copy;
        }
        public static T Instantiate<T>(T original) where T : Object { return (T)Serialization.Clone(original, null); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Serialization.Clone(original, parent); }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float delay)
        {
            if (obj == null) return;
            if (delay > 0f) PlayerLoop.After(delay, () => Destroy(obj, 0f));
            else PlayerLoop.QueueDestroy(obj);
        }
        public static void DestroyImmediate(Object obj) { if (obj != null) PlayerLoop.DestroyNow(obj); }
        public static void DontDestroyOnLoad(Object obj)
        {
            GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
            // The root of the tree is marked, so a child passed in keeps its whole tree, where
            // Unity accepts only root objects.
            if (go != null) go.transform.root.gameObject.keepOnLoad = true;
        }

        public static T FindObjectOfType<T>() where T : Object { return FindObjectsOfType<T>().FirstOrDefault(); }
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return GameObject.Live().Where(g => g.activeInHierarchy)
                .SelectMany(g => g is T t ? new[] { t } : g.components.OfType<T>()).ToArray();
        }
    }

    /// <summary>An asset type whose fields the game sets in the editor; loaded from JSON in Resources.</summary>
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new() { return new T(); }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class DisallowMultipleComponent : Attribute { }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute { public Type type; public RequireComponent(Type type) { this.type = type; } }
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menu) { } }

    /// <summary>
    /// Marks the add-on stand-ins (stubs/Plugins): their unassigned serialized reference fields, like the engine's own
    /// types, get a blank placeholder, and they are copied whole by Instantiate.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = true)] public sealed class AddOnAttribute : Attribute { }
}
