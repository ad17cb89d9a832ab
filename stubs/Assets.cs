// Plain stand-in for the Unity engine: assets (AssetFiles, Resources, the JSON prefab and .asset
// formats, TextAsset, Texture2D, Sprite, AudioClip, ScriptableObject, AnimationClip) and the
// deep copy behind Object.Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        private readonly byte[] m_Bytes;

        internal TextAsset(byte[] bytes)
        {
            m_Bytes = bytes;
        }

        public string text => Encoding.UTF8.GetString(m_Bytes).TrimStart('\uFEFF');
        public override string ToString() => text;
    }

    public class Texture2D : Object
    {
        /// <summary>
        /// Only width and height are recorded here, with no pixel data, unlike Unity's Texture2D.
        /// </summary>
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        public int width { get; }
        public int height { get; }
    }

    public sealed class Sprite : Object
    {
        public Rect rect { get; private set; }
        public float pixelsPerUnit { get; private set; }

        /// <summary>
        /// The pivot argument is ignored in this stub, so bounds is always centred on zero, whereas
        /// Unity places a sprite's bounds by its pivot.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
        {
            return new Sprite { rect = rect, pixelsPerUnit = pixelsPerUnit, name = texture?.name };
        }

        /// <summary>Local bounds in world units: the rect over pixelsPerUnit.</summary>
        public Bounds bounds => new Bounds { size = new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0f) };
    }

    public class AudioClip : Object
    {
    }

    public class AnimationClip : Object
    {
        /// <summary>
        /// length can be set in this stub, while Unity's AnimationClip.length is read-only.
        /// </summary>
        public float length { get; set; }
    }

    public class ScriptableObject : Object
    {
    }

    public static class Resources
    {
        /// <summary>Loads the prefab Assets/Resources/&lt;path&gt;.prefab.</summary>
        public static Object Load(string path)
        {
            // Only .prefab files are found here, always built as a GameObject. Unity's
            // Resources.Load returns any asset type stored under a Resources folder.
            var full = Path.Combine(AssetFiles.Root, "Resources", path + ".prefab");
            return File.Exists(full) ? AssetFiles.LoadFile(full, typeof(GameObject)) : null;
        }
    }

    /// <summary>Host API (not Unity's): the project's asset files and the JSON formats of prefabs and .asset files.</summary>
    public static class AssetFiles
    {
        private static string s_Root;
        private static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();
        private static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();

        /// <summary>The project's Assets folder.</summary>
        public static string Root => s_Root ?? (s_Root = FindRoot());

        private static string FindRoot()
        {
            foreach (var start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
            {
                for (var d = new DirectoryInfo(start); d != null; d = d.Parent)
                {
                    if (Directory.Exists(Path.Combine(d.FullName, "Assets", "AssetsPackage")))
                    {
                        return Path.Combine(d.FullName, "Assets");
                    }
                }
            }

            return Path.Combine(Directory.GetCurrentDirectory(), "Assets");
        }

        /// <summary>Loads Assets/AssetsPackage/&lt;relPath&gt; as the given type; null when the file is missing.</summary>
        public static Object Load(string relPath, Type type)
        {
            var full = Path.Combine(Root, "AssetsPackage", relPath.TrimStart('/'));
            return File.Exists(full) ? LoadFile(full, type) : null;
        }

        internal static Object LoadFile(string file, Type type)
        {
            var key = Path.GetFullPath(file) + "|" + type.FullName;
            if (s_Cache.TryGetValue(key, out var cached) && cached != null)
            {
                return cached;
            }

            var asset = Build(file, type);
            if (asset != null && string.IsNullOrEmpty(asset.m_Name))
            {
                asset.m_Name = Path.GetFileNameWithoutExtension(file);
            }

            s_Cache[key] = asset;
            return asset;
        }

        private static Object Build(string file, Type kind)
        {
            if (kind == typeof(TextAsset))
            {
                return new TextAsset(File.ReadAllBytes(file));
            }

            if (kind == typeof(Texture2D))
            {
                return ReadTexture(file);
            }

            if (kind == typeof(Sprite))
            {
                var tex = ReadTexture(file);
                var sp = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
                sp.name = tex.name;
                return sp;
            }

            if (kind == typeof(GameObject))
            {
                using (var doc = JsonDocument.Parse(File.ReadAllText(file)))
                {
                    return new PrefabReader().Node(doc.RootElement, null);
                }
            }

            if (typeof(ScriptableObject).IsAssignableFrom(kind) || kind == typeof(AnimationClip))
            {
                using (var doc = JsonDocument.Parse(File.ReadAllText(file)))
                {
                    var asset = new PrefabReader().ReadObject(doc.RootElement, kind);
                    asset.m_Name = Path.GetFileNameWithoutExtension(file);
                    return asset;
                }
            }

            var obj = (Object)Activator.CreateInstance(kind, true);
            obj.m_Name = Path.GetFileNameWithoutExtension(file);
            return obj;
        }

        /// <summary>Width and height from a PNG header (1x1 for anything else).</summary>
        private static Texture2D ReadTexture(string file)
        {
            var h = new byte[24];
            int w = 1, ht = 1;
            using (var s = File.OpenRead(file))
            {
                if (s.Read(h, 0, 24) == 24 && h[0] == 0x89 && h[1] == 'P' && h[2] == 'N' && h[3] == 'G')
                {
                    w = (h[16] << 24) | (h[17] << 16) | (h[18] << 8) | h[19];
                    ht = (h[20] << 24) | (h[21] << 16) | (h[22] << 8) | h[23];
                }
            }

            return new Texture2D(w, ht) { name = Path.GetFileNameWithoutExtension(file) };
        }

        /// <summary>A type by full or simple name in the loaded assemblies that use the engine.</summary>
        internal static Type FindType(string name)
        {
            if (s_Types.TryGetValue(name, out var t) && t != null)
            {
                return t;
            }

            t = Search(name);
            s_Types[name] = t;
            return t;
        }

        private static Type Search(string name)
        {
            var engine = typeof(Object).Assembly;
            var asms = AppDomain.CurrentDomain.GetAssemblies()
                .Where(a => a == engine || a.GetReferencedAssemblies().Any(r => r.Name == engine.GetName().Name))
                .OrderBy(a => a == engine ? 0 : 1).ToList();
            foreach (var a in asms)
            {
                var t = a.GetType(name);
                if (t != null)
                {
                    return t;
                }
            }

            foreach (var a in asms)
            {
                var t = a.GetTypes().FirstOrDefault(x => x.Name == name && typeof(Object).IsAssignableFrom(x));
                if (t != null)
                {
                    return t;
                }
            }

            return null;
        }

        /// <summary>Builds objects from prefab JSON: the tree, its components and their fields.</summary>
        private sealed class PrefabReader
        {
            public Object ReadObject(JsonElement json, Type type)
            {
                if (json.TryGetProperty("type", out var tn))
                {
                    type = FindType(tn.GetString()) ?? throw new InvalidDataException("unknown type " + tn.GetString());
                }

                var obj = (Object)Activator.CreateInstance(type, true);
                Fill(obj, json);
                return obj;
            }

            public GameObject Node(JsonElement node, Transform parent)
            {
                var go = new GameObject(Str(node, "name") ?? "GameObject", false);
                if (parent != null)
                {
                    go.m_Transform.SetParent(parent, false);
                }

                if (node.TryGetProperty("active", out var a))
                {
                    go.m_ActiveSelf = a.GetBoolean();
                }

                go.tag = Str(node, "tag");
                if (node.TryGetProperty("layer", out var l))
                {
                    go.layer = l.GetInt32();
                }

                if (node.TryGetProperty("position", out var p))
                {
                    go.m_Transform.m_LocalPosition = (Vector3)Convert(p, typeof(Vector3));
                }

                if (node.TryGetProperty("scale", out var s))
                {
                    go.m_Transform.m_LocalScale = (Vector3)Convert(s, typeof(Vector3));
                }

                if (node.TryGetProperty("components", out var comps))
                {
                    foreach (var cj in comps.EnumerateArray())
                    {
                        Fill(go.AddComponent(FindType(Str(cj, "type"))), cj);
                    }
                }

                if (node.TryGetProperty("children", out var children))
                {
                    foreach (var cj in children.EnumerateArray())
                    {
                        Node(cj, go.m_Transform);
                    }
                }

                return go;
            }

            private static string Str(JsonElement e, string key) =>
                e.TryGetProperty(key, out var v) && v.ValueKind == JsonValueKind.String ? v.GetString() : null;

            /// <summary>Sets each key but "type" on the public field or settable property, or [SerializeField] field, of that name.</summary>
            private void Fill(object target, JsonElement json)
            {
                foreach (var prop in json.EnumerateObject())
                {
                    if (prop.Name == "type")
                    {
                        continue;
                    }

                    var (field, property) = Member(target.GetType(), prop.Name);
                    var mt = field?.FieldType ?? property.PropertyType;
                    var value = Convert(prop.Value, mt);
                    if (field != null)
                    {
                        field.SetValue(target, value);
                    }
                    else
                    {
                        property.SetValue(target, value);
                    }
                }
            }

            private static (FieldInfo, PropertyInfo) Member(Type t, string name)
            {
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                for (var c = t; c != null && c != typeof(object); c = c.BaseType)
                {
                    var f = c.GetField(name, flags);
                    if (f != null && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)))
                    {
                        return (f, null);
                    }

                    var p = c.GetProperty(name, flags);
                    if (p != null && p.SetMethod != null && p.SetMethod.IsPublic)
                    {
                        return (null, p);
                    }
                }

                return (null, null);
            }

            private object Convert(JsonElement v, Type t)
            {
                if (t == typeof(string))
                {
                    return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
                }

                if (t == typeof(bool))
                {
                    return v.GetBoolean();
                }

                if (t.IsEnum)
                {
                    return Enum.Parse(t, v.GetString(), true);
                }

                if (t.IsPrimitive)
                {
                    return System.Convert.ChangeType(v.GetDouble(), t, System.Globalization.CultureInfo.InvariantCulture);
                }

                if (t == typeof(Vector2) || t == typeof(Vector3) || t == typeof(Color))
                {
                    var f = v.EnumerateArray().Select(e => e.GetSingle()).ToArray();
                    float At(int i, float d) => i < f.Length ? f[i] : d;
                    if (t == typeof(Vector2))
                    {
                        return new Vector2(At(0, 0), At(1, 0));
                    }

                    if (t == typeof(Vector3))
                    {
                        return new Vector3(At(0, 0), At(1, 0), At(2, 0));
                    }

                    return new Color(At(0, 0), At(1, 0), At(2, 0), At(3, 1));
                }

                if (t == typeof(AnimationCurve))
                {
                    return new AnimationCurve(v.EnumerateArray()
                        .Select(k => new Keyframe(k[0].GetSingle(), k[1].GetSingle())).ToArray());
                }

                if (t.IsArray)
                {
                    var items = v.EnumerateArray().Select(e => Convert(e, t.GetElementType())).ToList();
                    var arr = Array.CreateInstance(t.GetElementType(), items.Count);
                    for (int i = 0; i < items.Count; i++)
                    {
                        arr.SetValue(items[i], i);
                    }

                    return arr;
                }

                if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                {
                    var list = (IList)Activator.CreateInstance(t);
                    foreach (var e in v.EnumerateArray())
                    {
                        list.Add(Convert(e, t.GetGenericArguments()[0]));
                    }

                    return list;
                }

                if (typeof(Object).IsAssignableFrom(t))
                {
                    return Load(v.GetString(), t);
                }

                var plain = Activator.CreateInstance(t, true);
                Fill(plain, v);
                return plain;
            }
        }
    }

    /// <summary>Object.Instantiate: a deep copy of an object tree, with references inside the tree remapped to the copy.</summary>
    internal static class Cloner
    {
        /// <summary>
        /// Only a GameObject, or a Component whose whole GameObject is copied, can be cloned in
        /// this stub. Unity's Instantiate also clones other Objects, such as a ScriptableObject.
        /// </summary>
        public static Object Instantiate(Object original, Transform parent, bool worldStays, (Vector3 pos, Quaternion rot)? place)
        {
            if (original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }

            var srcGo = original as GameObject ?? (original as Component)?.m_GameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var root = CopyTree(srcGo, map);
            foreach (var pair in map.ToArray())
            {
                if (pair.Key is Component src && !(pair.Key is Transform))
                {
                    var dst = (Component)pair.Value;
                    if (src is Behaviour sb)
                    {
                        ((Behaviour)dst).m_Enabled = sb.m_Enabled;
                    }

                    CopyFields(src, dst, map);
                }
            }

            root.m_Name = srcGo.m_Name + "(Clone)";
            var t = root.m_Transform;
            var srcT = srcGo.m_Transform;
            if (parent != null)
            {
                t.SetParent(parent, false);
            }

            if (place.HasValue)
            {
                t.position = place.Value.pos;
                t.rotation = place.Value.rot;
            }
            else if (parent != null && worldStays)
            {
                t.position = srcT.position;
                t.rotation = srcT.rotation;
            }

            if (parent == null || parent.m_GameObject.m_InScene)
            {
                Engine.EnterScene(root);
            }

            return original is GameObject ? root : (Object)map[original];
        }

        private static GameObject CopyTree(GameObject src, Dictionary<object, object> map)
        {
            var go = new GameObject(src.m_Name, false) { m_ActiveSelf = src.m_ActiveSelf, layer = src.layer, tag = src.tag };
            if (src.m_Transform is RectTransform rt)
            {
                go.AddComponent(typeof(RectTransform));
                CopyFields(rt, go.m_Transform, map);
            }

            var t = go.m_Transform;
            t.m_LocalPosition = src.m_Transform.m_LocalPosition;
            t.m_LocalRotation = src.m_Transform.m_LocalRotation;
            t.m_LocalScale = src.m_Transform.m_LocalScale;
            map[src] = go;
            map[src.m_Transform] = t;
            foreach (var c in src.m_Components)
            {
                if (!(c is Transform) && !c.m_Destroyed)
                {
                    var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                    go.Attach(copy);
                    map[c] = copy;
                }
            }

            foreach (var child in src.m_Transform.m_Children)
            {
                var cg = CopyTree(child.m_GameObject, map);
                cg.m_Transform.m_Parent = t;
                t.m_Children.Add(cg.m_Transform);
            }

            return go;
        }

        private static readonly Type[] s_Bases = { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform), typeof(object) };
        private static readonly Assembly s_Engine = typeof(Object).Assembly;

        /// <summary>
        /// Engine types copy all their fields; other types copy what Unity serializes (public or [SerializeField],
        /// not [NonSerialized] or readonly). Fields that cannot be copied keep the new object's own value.
        /// </summary>
        private static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            for (var t = src.GetType(); !s_Bases.Contains(t); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool engine = t.Assembly == s_Engine;
                    if (!engine && (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || !(f.IsPublic || f.IsDefined(typeof(SerializeField), true))))
                    {
                        continue;
                    }

                    if (TryCopy(f.GetValue(src), f.FieldType, map, out var value))
                    {
                        f.SetValue(dst, value);
                    }
                }
            }
        }

        private static bool TryCopy(object v, Type declared, Dictionary<object, object> map, out object result)
        {
            result = v;
            if (typeof(Delegate).IsAssignableFrom(declared))
            {
                return false;
            }

            if (v == null || v is string || declared.IsPrimitive || declared.IsEnum)
            {
                return true;
            }

            if (v is Object o)
            {
                if (map.TryGetValue(o, out var mapped))
                {
                    result = mapped;
                }

                return true;
            }

            var type = v.GetType();
            if (type.IsValueType)
            {
                return true;
            }

            if (map.TryGetValue(v, out var seen))
            {
                result = seen;
                return true;
            }

            if (v is Array arr)
            {
                var et = type.GetElementType();
                var copy = Array.CreateInstance(et, arr.Length);
                for (int i = 0; i < arr.Length; i++)
                {
                    if (!TryCopy(arr.GetValue(i), et, map, out var e))
                    {
                        return false;
                    }

                    copy.SetValue(e, i);
                }

                result = copy;
                return true;
            }

            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var et = type.GetGenericArguments()[0];
                var copy = (IList)Activator.CreateInstance(type);
                foreach (var item in (IList)v)
                {
                    if (!TryCopy(item, et, map, out var e))
                    {
                        return false;
                    }

                    copy.Add(e);
                }

                result = copy;
                return true;
            }

            if (type.Assembly == s_Engine || (type.IsDefined(typeof(SerializableAttribute), false) && !type.Assembly.GetName().Name.StartsWith("System")
                && type.Assembly != typeof(object).Assembly))
            {
                var copy = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
                    ? Activator.CreateInstance(type, true)
                    : RuntimeHelpers.GetUninitializedObject(type);
                map[v] = copy;
                CopyFields(v, copy, map);
                result = copy;
                return true;
            }

            return false;
        }
    }
}
