// Stand-in for UnityEngine.AssetBundle (Unity 4): a set of named assets; built by the host (new AssetBundle(), AddAsset, Register under a URL or path) or from a folder (its files, by path without extension, as TextAssets). WWW.assetBundle gives the one registered under the URL, else the folder at the URL's path.
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public sealed class AssetBundle : Object
    {
        private static readonly Dictionary<string, AssetBundle> registered = new Dictionary<string, AssetBundle>();
        private readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        private readonly string folder;

        public AssetBundle()
        {
        }

        /// <summary>A bundle whose assets are also the files of this folder.</summary>
        public AssetBundle(string folder)
        {
            this.folder = folder;
            name = Path.GetFileName(folder.TrimEnd('/', '\\'));
        }

        /// <summary>Host API: WWW(url).assetBundle returns this bundle (url compared as given, and as a local path).</summary>
        public static void Register(string url, AssetBundle bundle)
        {
            registered[Key(url)] = bundle;
        }

        internal static void ClearRegistrations()
        {
            registered.Clear();
        }

        internal static AssetBundle Find(string url, string localPath)
        {
            AssetBundle bundle;
            if (registered.TryGetValue(Key(url), out bundle) || (localPath != null && registered.TryGetValue(Key(localPath), out bundle)))
            {
                return bundle;
            }
            if (localPath != null && Directory.Exists(localPath))
            {
                return new AssetBundle(localPath);
            }
            return null;
        }

        private static string Key(string url)
        {
            return (url ?? string.Empty).Replace('\\', '/');
        }

        /// <summary>Host API: adds an asset under a path without extension, as Load finds it.</summary>
        public void AddAsset(string path, Object asset)
        {
            assets[path.Replace('\\', '/')] = asset;
            var go = asset as GameObject;
            if (go != null)
            {
                Engine.MarkAsPrefab(go);
            }
        }

        public Object Load(string name)
        {
            Object asset;
            if (isDestroyed)
            {
                return null;
            }
            if (assets.TryGetValue(name.Replace('\\', '/'), out asset))
            {
                return asset;
            }
            if (folder != null)
            {
                var file = Resources.FindFile(Path.Combine(folder, name));
                if (file != null)
                {
                    return TextAsset.FromFile(file);
                }
            }
            return null;
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
            isDestroyed = true;
        }
    }
}
