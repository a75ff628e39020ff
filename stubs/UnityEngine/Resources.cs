// Stand-in for UnityEngine.Resources (Unity engine): loads from the "Resources" folder beside the binaries (a copy of src/Resources);
// a path with no file whose last segment names a MonoBehaviour type gives a prefab: an inactive template carrying that script;
// a file PATH.prefab (art left out) names the scripts its template carries, one a line.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly string[] TextExtensions = { ".xml", ".txt", ".json", ".bytes", ".csv", ".html", ".htm", ".yaml", "" };
        static readonly string[] ImageExtensions = { ".png", ".jpg", ".jpeg", ".tga", ".psd", ".gif", ".bmp" };
        static readonly string[] FontExtensions = { ".ttf", ".otf", ".fontsettings" };
        static readonly Dictionary<string, Object> s_loaded = new Dictionary<string, Object>();

        public static string Folder { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        /// <summary>The asset at the path (extension left out), if it is of the asked type; null when nothing matches.</summary>
        public static Object Load(string path, Type systemType)
        {
            Object asset;
            if (!s_loaded.TryGetValue(path, out asset))
            {
                asset = LoadFile(path) ?? LoadPrefab(path);
                if (asset != null) s_loaded[path] = asset;
            }
            return asset != null && systemType.IsInstanceOfType(asset) ? asset : null;
        }

        static Object LoadFile(string path)
        {
            string full = Path.Combine(Folder, path.Replace('\\', '/'));
            string dir = Path.GetDirectoryName(full), stem = Path.GetFileName(full);
            if (!Directory.Exists(dir)) return null;
            string file = Directory.GetFiles(dir)
                .Where(f => !f.EndsWith(".meta", StringComparison.OrdinalIgnoreCase))
                .FirstOrDefault(f => string.Equals(Path.GetFileNameWithoutExtension(f), stem, StringComparison.OrdinalIgnoreCase)
                                  || string.Equals(Path.GetFileName(f), stem, StringComparison.OrdinalIgnoreCase));
            if (file == null) return null;
            string ext = Path.GetExtension(file).ToLowerInvariant();
            Object asset = null;
            if (TextExtensions.Contains(ext)) asset = new TextAsset(File.ReadAllBytes(file));
            else if (ImageExtensions.Contains(ext)) { var t = new Texture2D(2, 2); t.LoadImage(File.ReadAllBytes(file)); asset = t; }
            else if (FontExtensions.Contains(ext)) asset = new Font();
            if (asset != null) asset.name = Path.GetFileNameWithoutExtension(file);
            return asset;
        }

        static Object LoadPrefab(string path)
        {
            string typeName = path.Substring(path.LastIndexOfAny(new[] { '/', '\\' }) + 1);
            string listed = Path.Combine(Folder, path + ".prefab");
            Type[] types = (File.Exists(listed) ? File.ReadAllLines(listed).Where(l => l.Trim() != "") : new[] { typeName })
                .Select(n => Engine.FindScriptType(n.Trim())).ToArray();
            if (types.Length == 0 || types.Contains(null)) return null;
            var template = new GameObject(typeName, true);
            template.m_activeSelf = false;
            foreach (Type type in types) Engine.AddComponent(template, type, false);
            return template;
        }
    }
}
