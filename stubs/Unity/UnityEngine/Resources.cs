// Stand-in for UnityEngine.Resources. Data: Resources/<path>.json or .txt beside the program. Art is a
// blank placeholder named after its path. A prefab is a blank view: the asked-for component on a
// GameObject named after the path, each serialized reference bound to a blank object of its type under
// it. Where only the prefab knows something (components, a list's length, a position or size), the file
// Resources/<path>.view.json (or <folder>.view.json, for every prefab under the folder) gives it: {"components":[type names], "position":[x,y], "size":[w,h],
// "active":bool, "text":string, "events":[names a skeleton's animations fire], "fields":{"field":count, "path/from/the/root", bool or [x,y]}, "children":{"name":{...the same...}}}.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> s_Assets = new Dictionary<string, Object>();

        public static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

        public static Object Load(string path, Type type)
        {
            if (type == typeof(TextAsset))
            {
                // Only .json and .txt files are looked up here. Unity also loads TextAssets from
                // other text extensions, such as .bytes, .xml and .csv.
                foreach (string ext in new[] { ".json", ".txt" })
                {
                    string file = Path.Combine(Root, path + ext);
                    if (File.Exists(file)) return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
                }
                return null;
            }
            // A prefab or component path with no asset behind it still gives an object in this
            // stub: a blank GameObject named after the path's last part, made once and kept for
            // later loads. Unity's Resources.Load returns null for a path with no asset.
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                if (!s_Assets.TryGetValue(path, out Object o) || !o)
                {
                    var go = new GameObject(Path.GetFileName(path), true);
                    s_Assets[path] = go;
                    if (type != typeof(GameObject)) AddBound(go, type);
                    ApplyView(go, ReadView(path), go.transform);
                }
                var prefab = (GameObject)s_Assets[path];
                if (type == typeof(GameObject)) return prefab;
                // A component type the prefab lacks is added to it here, so only an abstract type
                // without a concrete mapping gives null. In Unity, loading a prefab as a component
                // type it does not have returns null.
                return prefab.GetComponent(type) ?? AddBound(prefab, type);
            }
            // Any other type gives a blank instance named after the path, one per type and path,
            // whether or not a file exists. Unity returns null when the path holds no asset of
            // that type.
            string key = type.FullName + ":" + path;
            if (!s_Assets.TryGetValue(key, out Object asset))
                s_Assets[key] = asset = Blank(type, path);
            return asset;
        }

        /// <summary>A blank view of a component, not yet in the scene: how a scene file's object starts.</summary>
        internal static Component BlankView(string name, Type type) => AddBound(new GameObject(name, true), type);

        /// <summary>
        /// Nothing is unloaded, and the operation comes back already finished with progress 1. In
        /// Unity, the unload runs over later frames and frees assets that nothing references.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { m_Progress = 1f, m_Done = true };

        // The prefab's own view file, else the nearest folder's (<folder>.view.json) for all prefabs under it.
        static JObject ReadView(string path)
        {
            for (string p = path; !string.IsNullOrEmpty(p); p = Path.GetDirectoryName(p))
            {
                string file = Path.Combine(Root, p + ".view.json");
                if (File.Exists(file)) return JObject.Parse(File.ReadAllText(file));
            }
            return null;
        }

        static Object Blank(Type type, string name)
        {
            Object o = type == typeof(Material) ? new Material(new Shader { name = name }) : (Object)Activator.CreateInstance(type, true);
            o.name = name;
            return o;
        }

        // The concrete type a blank view takes for an abstract field type.
        static readonly Dictionary<Type, Type> s_Concrete = new Dictionary<Type, Type>
        {
            { typeof(UI.Graphic), typeof(UI.Image) }, { typeof(UI.MaskableGraphic), typeof(UI.Image) },
            { typeof(TMPro.TMP_Text), typeof(TMPro.TextMeshProUGUI) },
        };

        internal static Component AddBound(GameObject go, Type type)
        {
            if (type.IsAbstract && !s_Concrete.TryGetValue(type, out type)) return null;
            Component c = type == typeof(Transform) || type == typeof(RectTransform) ? go.transform : go.AddComponent(type);
            Bind(c, 0);
            return c;
        }

        static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.GetCustomAttribute<SerializeField>() != null))
                        yield return f;
        }

        /// <summary>Binds each serialized field of a blank view's component as Unity's loading leaves it.</summary>
        static void Bind(Component c, int depth)
        {
            foreach (FieldInfo f in SerializedFields(c.GetType()))
            {
                Type ft = f.FieldType;
                object value = f.GetValue(c);
                if (value != null && !(value is Object o && !o)) continue;
                if (ft == typeof(string)) f.SetValue(c, "");
                else if (ft.IsArray) f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
                else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(ft));
                else if (typeof(Object).IsAssignableFrom(ft) && depth < 6) f.SetValue(c, BlankReference(c.transform, f.Name, ft, depth));
                else if (ft.IsClass && ft.IsSerializable && !typeof(Delegate).IsAssignableFrom(ft) && ft.GetConstructor(Type.EmptyTypes) != null) f.SetValue(c, Activator.CreateInstance(ft));
            }
        }

        static Object BlankReference(Transform parent, string name, Type type, int depth)
        {
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                Transform child = parent.Find(name);
                GameObject go = child != null ? child.gameObject : new GameObject(name, true);
                go.transform.SetParent(parent, false);
                if (type == typeof(GameObject)) return go;
                Component existing = go.GetComponent(type);
                if (existing != null) return existing;
                if (type.IsAbstract && !s_Concrete.TryGetValue(type, out type)) return null;
                Component c = type == typeof(Transform) || type == typeof(RectTransform) ? go.transform : go.AddComponent(type);
                Bind(c, depth + 1);
                return c;
            }
            return type.IsAbstract ? null : Blank(type, name);
        }

        static void ApplyView(GameObject go, JObject view, Transform root)
        {
            if (view == null) return;
            foreach (JToken t in (JArray)view["components"] ?? new JArray())
            {
                Type type = FindType((string)t);
                if (type != null && go.GetComponent(type) == null) AddBound(go, type);
            }
            if (view["position"] is JArray p) go.transform.localPosition = new Vector3((float)p[0], (float)p[1], 0);
            if (view["size"] is JArray s) ((RectTransform)go.transform).sizeDelta = new Vector2((float)s[0], (float)s[1]);
            if (view["active"] != null) go.m_ActiveSelf = (bool)view["active"];
            if (view["events"] is JArray events)
            {
                // The animation's events are in the skeleton's art: the data asset, shared by copies, holds them.
                var graphic = go.GetComponent<Spine.Unity.SkeletonGraphic>();
                var renderer = go.GetComponent<Spine.Unity.SkeletonRenderer>();
                Spine.Unity.SkeletonDataAsset data = graphic != null ? graphic.skeletonDataAsset ??= new Spine.Unity.SkeletonDataAsset()
                    : renderer != null ? renderer.skeletonDataAsset ??= new Spine.Unity.SkeletonDataAsset() : null;
                foreach (JToken e in events) data?.GetSkeletonData().FindEvent((string)e);
            }
            if (view["text"] != null)
            {
                if (go.GetComponent<TMPro.TMP_Text>() is TMPro.TMP_Text tmp) tmp.text = (string)view["text"];
                if (go.GetComponent<UI.Text>() is UI.Text text) text.text = (string)view["text"];
            }
            if (view["fields"] is JObject fields)
                foreach (var pair in fields)
                    foreach (Component c in go.m_Components)
                    {
                        FieldInfo f = c.GetType().GetField(pair.Key, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                        if (f != null && pair.Value.Type == JTokenType.Integer) f.SetValue(c, BlankList(go.transform, f, (int)pair.Value));
                        if (f != null && pair.Value.Type == JTokenType.Boolean) f.SetValue(c, (bool)pair.Value);
                        if (f != null && pair.Value.Type == JTokenType.Array) f.SetValue(c, new Vector2((float)pair.Value[0], (float)pair.Value[1]));
                    }
            if (view["children"] is JObject children)
                foreach (var pair in children)
                {
                    Transform child = go.transform.Find(pair.Key);
                    if (child == null) { child = new GameObject(pair.Key, true).transform; child.SetParent(go.transform, false); }
                    ApplyView(child.gameObject, (JObject)pair.Value, root);
                }
            // A reference to another object of the prefab, by its path from the prefab's root, once the children are made.
            if (view["fields"] is JObject links)
                foreach (var pair in links)
                    foreach (Component c in go.m_Components)
                    {
                        FieldInfo f = c.GetType().GetField(pair.Key, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                        Transform t = pair.Value.Type == JTokenType.String ? root.Find((string)pair.Value) : null;
                        if (f == null || t == null) continue;
                        // The blank object made for the field goes.
                        GameObject blank = f.GetValue(c) is Component b ? b.gameObject : f.GetValue(c) as GameObject;
                        if (blank != null && blank.name == f.Name && blank.transform.parent == c.transform) Engine.DestroyNow(blank);
                        f.SetValue(c, f.FieldType == typeof(GameObject) ? t.gameObject : (object)t.GetComponent(f.FieldType));
                    }
        }

        static object BlankList(Transform parent, FieldInfo f, int count)
        {
            Type element = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType.GetGenericArguments()[0];
            IList items = f.FieldType.IsArray ? Array.CreateInstance(element, count) : (IList)Activator.CreateInstance(f.FieldType);
            for (int i = 0; i < count; i++)
            {
                object item = BlankReference(parent, f.Name + i, element, 0);
                if (f.FieldType.IsArray) items[i] = item; else items.Add(item);
            }
            return items;
        }

        internal static Type FindType(string name)
        {
            // The game's own copy: the one loaded beside this stand-in (a test may hold several).
            foreach (Assembly a in System.Runtime.Loader.AssemblyLoadContext.GetLoadContext(typeof(Resources).Assembly).Assemblies)
            {
                Type t = a.GetType(name);
                if (t != null) return t;
            }
            return null;
        }
    }
}
