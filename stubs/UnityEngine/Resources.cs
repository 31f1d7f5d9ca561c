// Stand-in for Unity's Resources, prefabs and scene objects. What Unity keeps in its own asset files stands here as JSON:
// a prefab (Assets/Resources/PATH.prefab) or a scene's root object is
//   { "name": "...", "active": true, "position": [x,y,z], "rotation": [x,y,z], "scale": [x,y,z],
//     "components": [ { "type": "Namespace.Type", "enabled": true, "field": value, ... } ], "children": [ ... ] }
// A value "#a/b" names an object of the same prefab by its path from the root, "@path" another prefab under Resources.
// Each inspector field of a component or game object type left empty gets a blank child named after the field.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public static class Resources
    {
        private static readonly Dictionary<string, Object> _loaded = new Dictionary<string, Object>();

        /// <summary>The folder that Resources reads: UNITY_RESOURCES_PATH, else Assets/Resources beside the program.</summary>
        public static string Folder
        {
            get { return Environment.GetEnvironmentVariable("UNITY_RESOURCES_PATH") ?? Path.Combine(AppContext.BaseDirectory, "Assets", "Resources"); }
        }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        /// <summary>
        /// A prefab is tried first, then a text file, so a path that has both gives the prefab;
        /// Unity's untyped Load returns the first asset of any type at the path.
        /// </summary>
        public static Object Load(string path) { return Load(path, typeof(GameObject)) ?? Load(path, typeof(TextAsset)); }

        public static Object Load(string path, Type type)
        {
            string key = type.Name + ":" + path;
            Object found;
            if (_loaded.TryGetValue(key, out found)) return found;
            string file = Path.Combine(Folder, path);
            string dir = Path.GetDirectoryName(file);
            if (typeof(GameObject) == type || typeof(Component).IsAssignableFrom(type))
            {
                if (File.Exists(file + ".prefab"))
                {
                    var go = Prefabs.Build(File.ReadAllText(file + ".prefab"));
                    found = type == typeof(GameObject) ? go : (Object)go.GetComponent(type);
                }
            }
            else if (Directory.Exists(dir))
            {
                // Any file other than a prefab that has this name and some extension counts as
                // text here, whereas Unity makes text assets only from its known text extensions,
                // such as .txt, .json and .bytes.
                var text = Directory.GetFiles(dir, Path.GetFileName(file) + ".*").FirstOrDefault(f => !f.EndsWith(".prefab"));
                if (text != null) found = new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(text) };
            }
            if (found != null) _loaded[key] = found;
            return found;
        }
    }

    public static class Prefabs
    {
        private const int PlaceholderDepth = 3;
        private static readonly Dictionary<string, Type> _types = new Dictionary<string, Type>();

        /// <summary>Builds an object tree from its JSON text as an asset: no messages until Engine.GoLive or Instantiate.</summary>
        public static GameObject Build(string json)
        {
            using (var doc = JsonDocument.Parse(json))
            {
                var fields = new List<Action<GameObject>>();
                var root = BuildObject(doc.RootElement, fields);
                foreach (var set in fields) set(root);
                foreach (var c in root.GetComponentsInChildren<Component>(true)) FillInspectorFields(c, 0);
                return root;
            }
        }

        private static GameObject BuildObject(JsonElement e, List<Action<GameObject>> fields)
        {
            var go = new GameObject(Str(e, "name") ?? "GameObject", true);
            JsonElement v;
            if (e.TryGetProperty("active", out v)) go.SetActiveSilently(v.GetBoolean());
            if (e.TryGetProperty("tag", out v)) go.tag = v.GetString();
            if (e.TryGetProperty("position", out v)) go.transform.localPosition = (Vector3)Convert(v, typeof(Vector3), null);
            if (e.TryGetProperty("rotation", out v)) go.transform.localRotation = Quaternion.Euler((Vector3)Convert(v, typeof(Vector3), null));
            if (e.TryGetProperty("scale", out v)) go.transform.localScale = (Vector3)Convert(v, typeof(Vector3), null);
            if (e.TryGetProperty("components", out v))
            {
                foreach (var ce in v.EnumerateArray())
                {
                    var type = FindType(Str(ce, "type"));
                    if (type == null) throw new ArgumentException("prefab " + go.name + ": no type " + Str(ce, "type"));
                    var c = type == typeof(Transform) ? go.transform : go.AddComponent(type);
                    foreach (var p in ce.EnumerateObject())
                    {
                        if (p.Name == "type") continue;
                        if (p.Name == "enabled") { ((Behaviour)c).SetEnabledSilently(p.Value.GetBoolean()); continue; }
                        var prop = p;
                        fields.Add(root => SetMember(c, prop.Name, prop.Value, root));
                    }
                }
            }
            if (e.TryGetProperty("children", out v))
                foreach (var child in v.EnumerateArray())
                    BuildObject(child, fields).transform.SetParentSilently(go.transform);
            return go;
        }

        private static string Str(JsonElement e, string name)
        {
            JsonElement v;
            return e.TryGetProperty(name, out v) ? v.GetString() : null;
        }

        public static Type FindType(string name)
        {
            Type t;
            if (_types.TryGetValue(name, out t)) return t;
            var all = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException x) { return x.Types.Where(y => y != null).ToArray(); } });
            t = all.FirstOrDefault(x => x.FullName == name) ?? all.FirstOrDefault(x => x.Name == name);
            return _types[name] = t;
        }

        private static void SetMember(object target, string name, JsonElement value, GameObject root)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            for (var t = target.GetType(); t != null; t = t.BaseType)
            {
                var f = t.GetField(name, flags | BindingFlags.DeclaredOnly);
                if (f != null) { f.SetValue(target, Convert(value, f.FieldType, root)); return; }
                var p = t.GetProperty(name, flags | BindingFlags.DeclaredOnly);
                if (p != null && p.CanWrite) { p.SetValue(target, Convert(value, p.PropertyType, root)); return; }
            }
            throw new ArgumentException(target.GetType().Name + " has no field " + name);
        }

        private static object Convert(JsonElement v, Type type, GameObject root)
        {
            if (v.ValueKind == JsonValueKind.Null) return null;
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                string path = v.GetString();
                GameObject go = path.StartsWith("@") ? Resources.Load<GameObject>(path.Substring(1))
                    : path == "#" ? root : root.transform.Find(path.TrimStart('#'))?.gameObject;
                if (go == null) throw new ArgumentException("prefab: nothing at " + path);
                return type == typeof(GameObject) ? go : (object)go.GetComponent(type);
            }
            if (type == typeof(string)) return v.GetString();
            if (type == typeof(bool)) return v.GetBoolean();
            if (type.IsEnum) return Enum.Parse(type, v.GetString());
            if (type.IsPrimitive) return System.Convert.ChangeType(v.GetDouble(), type);
            if (type == typeof(Vector3) || type == typeof(Vector2) || type == typeof(Color))
            {
                var n = v.EnumerateArray().Select(x => x.GetSingle()).ToArray();
                if (type == typeof(Vector2)) return new Vector2(n[0], n[1]);
                if (type == typeof(Color)) return new Color(n[0], n[1], n[2], n.Length > 3 ? n[3] : 1f);
                return new Vector3(n[0], n[1], n[2]);
            }
            if (type.IsArray)
            {
                var items = v.EnumerateArray().Select(x => Convert(x, type.GetElementType(), root)).ToArray();
                var arr = Array.CreateInstance(type.GetElementType(), items.Length);
                Array.Copy(items, arr, items.Length);
                return arr;
            }
            if (typeof(IList).IsAssignableFrom(type) && type.IsGenericType)
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (var x in v.EnumerateArray()) list.Add(Convert(x, type.GetGenericArguments()[0], root));
                return list;
            }
            var obj = Activator.CreateInstance(type);
            foreach (var p in v.EnumerateObject()) SetMember(obj, p.Name, p.Value, root);
            return obj;
        }

        /// <summary>Gives the inspector fields Unity never leaves null a value: lists and strings empty,
        /// and a component or game object field a blank child named after the field.</summary>
        public static void FillInspectorFields(Component c, int depth)
        {
            // Unity leaves an unassigned object-reference field null, shown as None in the
            // inspector; here such a field instead gets a new child, down to PlaceholderDepth
            // levels, each with its own fields filled the same way.
            foreach (var f in Engine.SerializedFields(c.GetType()))
            {
                if (f.DeclaringType.Assembly == typeof(Engine).Assembly || f.IsDefined(typeof(HideInInspector)) || f.GetValue(c) != null) continue;
                var type = f.FieldType;
                if (type == typeof(string)) f.SetValue(c, "");
                else if (type.IsArray) f.SetValue(c, Array.CreateInstance(type.GetElementType(), 0));
                else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(type));
                else if (depth < PlaceholderDepth && (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type) && !type.IsAbstract))
                {
                    var child = new GameObject(f.Name, c.gameObject.asset);
                    child.asset = c.gameObject.asset;
                    child.transform.SetParentSilently(c.transform);
                    if (type == typeof(GameObject)) { f.SetValue(c, child); continue; }
                    var added = type == typeof(Transform) ? child.transform : child.AddComponent(type);
                    f.SetValue(c, added);
                    foreach (var other in child.LiveComponents()) FillInspectorFields(other, depth + 1);
                }
            }
        }
    }
}
