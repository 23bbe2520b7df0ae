// Stand-in for UnityEngine.Resources and UnityEngine.TextAsset (Unity 4): assets the host registered (prefabs ...) first, else files under the resources root (src/Assets/Resources) read as TextAssets; paths have no extension.
//
// Host API: Resources.Root (the folder; default $MULTISLOT_RESOURCES, else the first src/Assets/Resources or
// Assets/Resources found above the program's folder or the current folder), Resources.Register(path, asset)
// (a GameObject registered becomes a prefab: see Engine.MarkAsPrefab). Registered paths are used as given,
// so an editor path like "Assets/Bundles/X/Y.prefab" works for LoadAssetAtPath too.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();
        private static string root;

        public static string Root
        {
            get
            {
                if (root == null)
                {
                    root = FindRoot();
                }
                return root;
            }
            set { root = value; }
        }

        public static void Register(string path, Object asset)
        {
            registered[Normalize(path)] = asset;
            var go = asset as GameObject;
            if (go != null)
            {
                Engine.MarkAsPrefab(go);
            }
        }

        internal static void ClearRegistrations()
        {
            registered.Clear();
        }

        public static Object Load(string path)
        {
            Object asset;
            if (registered.TryGetValue(Normalize(path), out asset))
            {
                return asset;
            }
            if (Root == null)
            {
                return null;
            }
            var file = FindFile(Path.Combine(Root, Normalize(path)));
            // Any file found on disk comes back as a TextAsset holding its raw bytes, whatever its
            // extension, unlike Unity, which loads the imported asset type (a texture or prefab
            // file, for example).
            return file != null ? TextAsset.FromFile(file) : null;
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path) as T;
        }

        /// <summary>All assets in the folder (and its subfolders): registered ones under it and its files.</summary>
        public static T[] LoadAll<T>(string path) where T : Object
        {
            var result = new List<T>();
            var prefix = Normalize(path).TrimEnd('/');
            foreach (var pair in registered)
            {
                if ((prefix.Length == 0 || pair.Key == prefix || pair.Key.StartsWith(prefix + "/", StringComparison.Ordinal)) && pair.Value is T)
                {
                    result.Add((T)pair.Value);
                }
            }
            if (Root != null && typeof(T).IsAssignableFrom(typeof(TextAsset)))
            {
                var folder = Path.Combine(Root, prefix);
                if (Directory.Exists(folder))
                {
                    var files = Directory.GetFiles(folder, "*", SearchOption.AllDirectories);
                    Array.Sort(files, StringComparer.Ordinal);
                    foreach (var file in files)
                    {
                        if (!file.EndsWith(".meta", StringComparison.OrdinalIgnoreCase))
                        {
                            // Every file under the folder except .meta files is added as a
                            // TextAsset, so a folder holding non-text files still yields
                            // TextAssets here, unlike Unity.
                            result.Add((T)(Object)TextAsset.FromFile(file));
                        }
                    }
                }
                else
                {
                    var file = FindFile(folder);
                    if (file != null)
                    {
                        result.Add((T)(Object)TextAsset.FromFile(file));
                    }
                }
            }
            return result.ToArray();
        }

        /// <summary>
        /// This stub does nothing here, so the asset stays usable after this call, unlike Unity,
        /// which unloads the asset from memory.
        /// </summary>
        public static void UnloadAsset(Object assetToUnload)
        {
        }

        /// <summary>Editor-only loading by project path (e.g. "Assets/.../X.prefab"): registered assets, else the file under the project folder (the parent of Assets/).</summary>
        public static Object LoadAssetAtPath(string assetPath, Type type)
        {
            // This lookup runs outside the editor too, unlike Unity 4, whose LoadAssetAtPath
            // always returns null in a standalone player.
            Object asset;
            if (registered.TryGetValue(Normalize(assetPath), out asset))
            {
                return type.IsInstanceOfType(asset) ? asset : null;
            }
            if (Root == null)
            {
                return null;
            }
            var assetsFolder = Path.GetDirectoryName(Path.GetFullPath(Root).TrimEnd(Path.DirectorySeparatorChar));
            var project = Path.GetDirectoryName(assetsFolder);
            var file = Path.Combine(project, Normalize(assetPath));
            // A file found under the project folder only ever loads as a TextAsset, so asking for
            // any other type gives null here, unlike Unity, which returns the asset of the
            // requested type.
            if (File.Exists(file) && type.IsAssignableFrom(typeof(TextAsset)))
            {
                return TextAsset.FromFile(file);
            }
            return null;
        }

        private static string Normalize(string path)
        {
            return (path ?? string.Empty).Replace('\\', '/').TrimStart('/');
        }

        internal static string FindFile(string pathWithoutExtension)
        {
            var folder = Path.GetDirectoryName(pathWithoutExtension);
            var name = Path.GetFileName(pathWithoutExtension);
            if (string.IsNullOrEmpty(folder) || !Directory.Exists(folder))
            {
                return null;
            }
            if (File.Exists(pathWithoutExtension))
            {
                return pathWithoutExtension;
            }
            var candidates = Directory.GetFiles(folder, name + ".*");
            Array.Sort(candidates, StringComparer.Ordinal);
            foreach (var candidate in candidates)
            {
                if (Path.GetFileNameWithoutExtension(candidate) == name && !candidate.EndsWith(".meta", StringComparison.OrdinalIgnoreCase))
                {
                    return candidate;
                }
            }
            return null;
        }

        private static string FindRoot()
        {
            var fromEnvironment = Environment.GetEnvironmentVariable("MULTISLOT_RESOURCES");
            if (!string.IsNullOrEmpty(fromEnvironment))
            {
                return fromEnvironment;
            }
            foreach (var start in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() })
            {
                for (var dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
                {
                    foreach (var candidate in new[] { Path.Combine(dir.FullName, "src", "Assets", "Resources"), Path.Combine(dir.FullName, "Assets", "Resources") })
                    {
                        if (Directory.Exists(candidate))
                        {
                            return candidate;
                        }
                    }
                }
            }
            return null;
        }
    }

    public class TextAsset : Object
    {
        [SerializeField]
        private byte[] data = new byte[0];

        public TextAsset()
        {
        }

        /// <summary>Host/stand-in constructor: an asset with these bytes.</summary>
        public TextAsset(string name, byte[] bytes)
        {
            this.name = name;
            data = bytes ?? new byte[0];
        }

        internal static TextAsset FromFile(string file)
        {
            return new TextAsset(Path.GetFileNameWithoutExtension(file), File.ReadAllBytes(file));
        }

        public byte[] bytes
        {
            get { return data; }
        }

        /// <summary>The bytes as UTF-8 (without a byte order mark).</summary>
        public string text
        {
            get
            {
                var s = Encoding.UTF8.GetString(data);
                return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s;
            }
        }

        public override string ToString()
        {
            return text;
        }
    }
}
