// Stand-in for the Unity engine's serialization: Instantiate's deep copy (references inside the copied tree point
// into the copy), the plain JSON prefab and asset forms read from Resources and asset bundles, and the blank
// placeholders for unassigned serialized reference fields of engine and add-on types (missing art and layout).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    internal static class Serialization
    {
        const BindingFlags Instance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        /// <summary>Engine types (this assembly) and add-on stand-ins; the project's own scripts are neither.</summary>
        internal static bool IsStandIn(Type t)
        {
            return t.Assembly == typeof(Object).Assembly || t.GetCustomAttributes(typeof(AddOnAttribute), true).Length > 0;
        }

        /// <summary>The fields Unity would save for a type: for the project's scripts the public and [SerializeField]
        /// fields of serializable types; for stand-ins every field, so that a copy holds all their state.</summary>
        internal static IEnumerable<FieldInfo> Fields(Type type)
        {
            bool all = IsStandIn(type);
            var result = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(Object) && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Instance | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || typeof(Delegate).IsAssignableFrom(f.FieldType) || f.IsDefined(typeof(NonSerializedAttribute))) continue;
                    if (all || ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && Serializable(f.FieldType))) result.Add(f);
                }
            return result;
        }

        static bool Serializable(Type t)
        {
            // A container of containers, such as List<int[]> or int[][], passes here and is kept,
            // unlike Unity, which does not serialize nested arrays or lists.
            if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
                   || (t.IsValueType && t.Namespace == "UnityEngine") || (t.IsSerializable && !t.IsAbstract && !t.IsGenericType && !typeof(Delegate).IsAssignableFrom(t) && !t.IsInterface);
        }

        // ---- Instantiate ---------------------------------------------------------------------------------

        internal static Object Clone(Object original, Transform parent)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                Object copy = (Object)New(original.GetType());
                CopyFields(original, copy, new Dictionary<object, object>());
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<object, object>();
            GameObject root = null;
            PlayerLoop.Batch(() =>
            {
                root = CopyTree(source.transform, parent, map);
                root.name = source.name + "(Clone)";
                foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)).ToArray())
                    CopyFields(pair.Key, pair.Value, map);
                foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)).ToArray())
                    PlayerLoop.Added((Component)pair.Value);
            });
            return original is GameObject ? root : (Object)map[original];
        }

        static GameObject CopyTree(Transform source, Transform parent, Dictionary<object, object> map)
        {
            var go = new GameObject(source.name, false) { tag = source.gameObject.tag, layer = source.gameObject.layer };
            map[source.gameObject] = go;
            map[source] = go.transform;
            if (!source.gameObject.activeSelf) go.SetActiveRaw(false);
            go.transform.localPosition = source.localPosition;
            go.transform.localRotation = source.localRotation;
            go.transform.localScale = source.localScale;
            if (parent != null) go.transform.SetParent(parent, false);
            foreach (Component c in source.gameObject.components)
            {
                if (c is Transform) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(copy);
                if (c is Behaviour b && !b.enabled) ((Behaviour)copy).SetEnabledRaw(false);
                map[c] = copy;
            }
            foreach (Transform child in source.children) CopyTree(child, go.transform, map);
            return go;
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map, int depth = 0)
        {
            foreach (FieldInfo f in Fields(from.GetType())) f.SetValue(to, CopyValue(f.GetValue(from), map, depth));
        }

        static object CopyValue(object v, Dictionary<object, object> map, int depth)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out object mapped) ? mapped : o;
                case string _: return v;
                case Array a:
                    Array arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) arr.SetValue(CopyValue(a.GetValue(i), map, depth), i);
                    return arr;
                case IList list when v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    var copy = (IList)Activator.CreateInstance(v.GetType());
                    foreach (object item in list) copy.Add(CopyValue(item, map, depth));
                    return copy;
            }
            Type t = v.GetType();
            if (t.IsValueType || !t.IsSerializable || depth > 8 || typeof(Delegate).IsAssignableFrom(t)) return v;
            object inner = New(t);
            CopyFields(v, inner, map, depth + 1);
            return inner;
        }

        // ---- placeholders -------------------------------------------------------------------------------

        /// <summary>Gives a project script's unassigned serialized fields what Unity's loading gives them: empty
        /// strings, arrays and lists, and a blank placeholder for a reference of an engine or add-on type.</summary>
        internal static void FillPlaceholders(Component c)
        {
            if (IsStandIn(c.GetType())) return;
            Fill(c, c, 0);
        }

        static void Fill(object target, Component owner, int depth)
        {
            foreach (FieldInfo f in Fields(target.GetType()))
            {
                object v = f.GetValue(target);
                Type t = f.FieldType;
                if (v == null || (v is Object o && o.destroyed && !(v is GameObject)))
                {
                    if (t == typeof(string)) f.SetValue(target, "");
                    else if (t.IsArray) f.SetValue(target, Array.CreateInstance(t.GetElementType(), 0));
                    else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(target, Activator.CreateInstance(t));
                    else if (typeof(Object).IsAssignableFrom(t)) { if (v == null) f.SetValue(target, Placeholder(t, f.Name, owner)); }
                    else if (!t.IsAbstract && !t.IsInterface && t.GetConstructor(Type.EmptyTypes) != null && depth < 4)
                    {
                        object inner = Activator.CreateInstance(t);
                        Fill(inner, owner, depth + 1);
                        f.SetValue(target, inner);
                    }
                    continue;
                }
                if (v is IList list && !(v is Object))
                {
                    for (int i = 0; i < list.Count; i++)
                    {
                        Type element = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                        if (list[i] == null && typeof(Object).IsAssignableFrom(element)) list[i] = Placeholder(element, f.Name + i, owner);
                        else if (list[i] != null && !(list[i] is Object) && !element.IsValueType && element != typeof(string) && depth < 4) Fill(list[i], owner, depth + 1);
                    }
                }
                else if (!(v is Object) && !(v is string) && !t.IsValueType && t.IsSerializable && depth < 4) Fill(v, owner, depth + 1);
            }
        }

        /// <summary>
        /// An unassigned reference of an engine or add-on type gets a blank object here, and for a
        /// GameObject or component that object is a new child of the owner, unlike Unity, where
        /// such a field stays null after loading. An abstract type is replaced by the first
        /// concrete type in its assembly that derives from it.
        /// </summary>
        static object Placeholder(Type t, string name, Component owner)
        {
            if (!IsStandIn(t) || t == typeof(TextAsset) || (typeof(ScriptableObject).IsAssignableFrom(t) && !t.IsDefined(typeof(AddOnAttribute), true))) return null;
            if (t.IsAbstract)
            {
                t = t.Assembly.GetTypes().FirstOrDefault(x => t.IsAssignableFrom(x) && !x.IsAbstract);
                if (t == null) return null;
            }
            if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t))
            {
                var go = new GameObject(name, false);
                go.transform.SetParent(owner.transform, false);
                if (t == typeof(GameObject)) return go;
                if (t == typeof(Transform)) return go.transform;
                return go.AddComponent(t);
            }
            var asset = (Object)New(t);
            asset.name = name;
            return asset;
        }

        // ---- the plain JSON forms ------------------------------------------------------------------------

        /// <summary>Reads a prefab: {name, active, position, rotation, scale, tag, layer, components:[{type, field: value}], children:[...]}.
        /// A value {"ref": "Child/Path"} points at an object inside the prefab ("" is its root), {"asset": "path"} at a Resources asset.</summary>
        internal static GameObject ReadPrefab(string json, Func<string, Type, Object> loadAsset)
        {
            using JsonDocument doc = JsonDocument.Parse(json, new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true });
            var pending = new List<(object target, JsonElement spec)>();
            bool wasAsset = PlayerLoop.creatingAsset;
            PlayerLoop.creatingAsset = true;
            GameObject root;
            try { root = ReadObject(doc.RootElement, null, pending); }
            finally { PlayerLoop.creatingAsset = wasAsset; }
            foreach (var (target, spec) in pending) SetMembers(target, spec, root, loadAsset);
            return root;
        }

        static GameObject ReadObject(JsonElement e, Transform parent, List<(object, JsonElement)> pending)
        {
            var go = new GameObject(e.TryGetProperty("name", out JsonElement n) ? n.GetString() : "GameObject", true);
            if (parent != null) go.transform.SetParent(parent, false);
            if (e.TryGetProperty("active", out JsonElement a) && !a.GetBoolean()) go.SetActiveRaw(false);
            if (e.TryGetProperty("tag", out JsonElement tag)) go.tag = tag.GetString();
            if (e.TryGetProperty("layer", out JsonElement layer)) go.layer = layer.GetInt32();
            if (e.TryGetProperty("position", out JsonElement p)) go.transform.localPosition = (Vector3)Convert(p, typeof(Vector3), null, null);
            if (e.TryGetProperty("rotation", out JsonElement r)) go.transform.localRotation = Quaternion.Euler((Vector3)Convert(r, typeof(Vector3), null, null));
            if (e.TryGetProperty("scale", out JsonElement s)) go.transform.localScale = (Vector3)Convert(s, typeof(Vector3), null, null);
            if (e.TryGetProperty("components", out JsonElement comps))
                foreach (JsonElement spec in comps.EnumerateArray())
                {
                    Type type = FindType(spec.GetProperty("type").GetString());
                    Component c = type == typeof(Transform) ? go.transform : (Component)Activator.CreateInstance(type, true);
                    if (c.gameObject == null) go.Attach(c);
                    pending.Add((c, spec));
                }
            if (e.TryGetProperty("children", out JsonElement children))
                foreach (JsonElement child in children.EnumerateArray()) ReadObject(child, go.transform, pending);
            return go;
        }

        /// <summary>Reads a ScriptableObject asset: {"type": name, field: value, ...}.</summary>
        internal static Object ReadAsset(string json, Func<string, Type, Object> loadAsset)
        {
            using JsonDocument doc = JsonDocument.Parse(json, new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true });
            var asset = (Object)Activator.CreateInstance(FindType(doc.RootElement.GetProperty("type").GetString()), true);
            SetMembers(asset, doc.RootElement, null, loadAsset);
            return asset;
        }

        static void SetMembers(object target, JsonElement spec, GameObject root, Func<string, Type, Object> loadAsset)
        {
            foreach (JsonProperty prop in spec.EnumerateObject())
            {
                if (prop.Name == "type") continue;
                FieldInfo f = null;
                for (Type t = target.GetType(); t != null && f == null; t = t.BaseType) f = t.GetField(prop.Name, Instance | BindingFlags.DeclaredOnly);
                // This writes any instance field that matches by name, private or not and
                // serialized or not. A name with no field may instead set a writable property, and
                // a name that matches neither throws FormatException. Unity's loading differs: it
                // writes only serialized fields and silently drops data with no matching field.
                if (f != null) { f.SetValue(target, Convert(prop.Value, f.FieldType, root, loadAsset)); continue; }
                PropertyInfo pi = target.GetType().GetProperty(prop.Name, Instance);
                if (pi != null && pi.CanWrite) pi.SetValue(target, Convert(prop.Value, pi.PropertyType, root, loadAsset));
                else throw new FormatException(target.GetType().Name + " has no field " + prop.Name);
            }
        }

        static object Convert(JsonElement v, Type t, GameObject root, Func<string, Type, Object> loadAsset)
        {
            if (v.ValueKind == JsonValueKind.Null) return null;
            if (t == typeof(string)) return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
            if (t.IsEnum) return v.ValueKind == JsonValueKind.String ? Enum.Parse(t, v.GetString()) : Enum.ToObject(t, v.GetInt64());
            if (t == typeof(bool)) return v.GetBoolean();
            if (t.IsPrimitive || t == typeof(decimal)) return System.Convert.ChangeType(v.GetDouble(), t, System.Globalization.CultureInfo.InvariantCulture);
            if (typeof(Object).IsAssignableFrom(t))
            {
                if (v.TryGetProperty("asset", out JsonElement path)) return loadAsset(path.GetString(), t);
                string refPath = v.GetProperty("ref").GetString();
                Transform target = refPath == "" || refPath == "." ? root.transform : root.transform.Find(refPath);
                if (target == null) throw new FormatException("no object " + refPath + " in prefab " + root.name);
                if (t == typeof(GameObject)) return target.gameObject;
                if (t == typeof(Transform)) return target;
                return target.gameObject.GetComponent(t);
            }
            if (t.IsArray)
            {
                Type element = t.GetElementType();
                JsonElement[] items = v.EnumerateArray().ToArray();
                Array arr = Array.CreateInstance(element, items.Length);
                for (int i = 0; i < items.Length; i++) arr.SetValue(Convert(items[i], element, root, loadAsset), i);
                return arr;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(t);
                foreach (JsonElement item in v.EnumerateArray()) list.Add(Convert(item, t.GetGenericArguments()[0], root, loadAsset));
                return list;
            }
            if (v.ValueKind == JsonValueKind.Array)
            {
                float[] n = v.EnumerateArray().Select(x => x.GetSingle()).ToArray();
                if (t == typeof(Vector3)) return new Vector3(n[0], n[1], n.Length > 2 ? n[2] : 0f);
                if (t == typeof(Vector2)) return new Vector2(n[0], n[1]);
                if (t == typeof(Color)) return new Color(n[0], n[1], n[2], n.Length > 3 ? n[3] : 1f);
                if (t == typeof(Quaternion)) return Quaternion.Euler(n[0], n[1], n[2]);
                if (t == typeof(Rect)) return new Rect(n[0], n[1], n[2], n[3]);
            }
            object inner = New(t);
            SetMembers(inner, v, root, loadAsset);
            return inner;
        }

        /// <summary>A new object as Unity's loading makes one: by its parameterless constructor if it has one.</summary>
        static object New(Type t)
        {
            return t.GetConstructor(Instance, Type.EmptyTypes) != null || t.IsValueType ? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
        }

        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        internal static Type FindType(string name)
        {
            lock (types)
            {
                if (types.TryGetValue(name, out Type found)) return found;
                found = AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic)
                    .SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(x => x != null); } })
                    .Where(x => typeof(Object).IsAssignableFrom(x) || x.IsSerializable)
                    .OrderBy(x => x.FullName == name ? 0 : 1)
                    .FirstOrDefault(x => x.FullName == name || x.Name == name);
                return types[name] = found ?? throw new TypeLoadException("no type " + name);
            }
        }
    }
}
