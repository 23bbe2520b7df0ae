// Stand-in for UnityEngine.AssetBundle (Unity 4): a set of named assets (names compared ignoring case); built by the host (new AssetBundle(), AddAsset, Register under its bundle path), or read from a folder or from a bundle file's bytes (a zip archive), their files by path without extension as TextAssets. WWW.assetBundle gives a new bundle at each load: of the one registered under a bundle path that the URL or local path ends in (wherever the file is fetched from or kept), else of the folder at the path, else of the bytes read or downloaded (null when they are no archive).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public sealed class AssetBundle : Object
    {
        private static readonly Dictionary<string, AssetBundle> registered = new Dictionary<string, AssetBundle>();
        private readonly Dictionary<string, Object> assets = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);

        public AssetBundle()
        {
        }

        /// <summary>A bundle of this folder's files.</summary>
        public AssetBundle(string folder)
        {
            name = Path.GetFileName(folder.TrimEnd('/', '\\'));
            foreach (var file in Directory.GetFiles(folder, "*", SearchOption.AllDirectories))
            {
                AddFile(Path.GetRelativePath(folder, file), File.ReadAllBytes(file));
            }
        }

        /// <summary>Host API: WWW(url).assetBundle loads this bundle at every URL or local path that is or ends in bundlePath (as "minigames.unity3d").</summary>
        public static void Register(string bundlePath, AssetBundle bundle)
        {
            registered[Key(bundlePath)] = bundle;
        }

        internal static void ClearRegistrations()
        {
            registered.Clear();
        }

        internal static AssetBundle Find(string url, string localPath, byte[] bytes)
        {
            foreach (var bundle in registered)
            {
                if (EndsIn(url, bundle.Key) || EndsIn(localPath, bundle.Key))
                {
                    var loaded = new AssetBundle { name = bundle.Value.name };
                    foreach (var pair in bundle.Value.assets)
                    {
                        loaded.assets[pair.Key] = pair.Value;
                    }
                    return loaded;
                }
            }
            if (localPath != null && Directory.Exists(localPath))
            {
                return new AssetBundle(localPath);
            }
            return bytes != null && bytes.Length > 0 ? FromArchive(bytes) : null;
        }

        private static AssetBundle FromArchive(byte[] bytes)
        {
            try
            {
                using (var archive = new ZipArchive(new MemoryStream(bytes)))
                {
                    var bundle = new AssetBundle();
                    foreach (var entry in archive.Entries)
                    {
                        using (var stream = entry.Open())
                        using (var data = new MemoryStream())
                        {
                            stream.CopyTo(data);
                            bundle.AddFile(entry.FullName, data.ToArray());
                        }
                    }
                    return bundle;
                }
            }
            catch (InvalidDataException)
            {
                return null;
            }
        }

        private static string Key(string url)
        {
            return (url ?? string.Empty).Replace('\\', '/');
        }

        private static bool EndsIn(string path, string bundlePath)
        {
            path = Key(path);
            return path == bundlePath || path.EndsWith("/" + bundlePath, StringComparison.Ordinal);
        }

        private void AddFile(string path, byte[] bytes)
        {
            if (Path.GetFileName(path).Length > 0 && !path.EndsWith(".meta", StringComparison.OrdinalIgnoreCase))
            {
                assets[Key(Path.ChangeExtension(path, null))] = new TextAsset(Path.GetFileNameWithoutExtension(path), bytes);
            }
        }

        /// <summary>Host API: adds an asset under a path without extension, as Load finds it.</summary>
        public void AddAsset(string path, Object asset)
        {
            assets[Key(path)] = asset;
            var go = asset as GameObject;
            if (go != null)
            {
                Engine.MarkAsPrefab(go);
            }
        }

        public Object Load(string name)
        {
            Object asset;
            return !isDestroyed && assets.TryGetValue(Key(name), out asset) ? asset : null;
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
            isDestroyed = true;
        }
    }
}
