/*
 * Tests for the asset bundle managers, which run against a local HTTP server. TestManagers builds
 * the managers as a level, and NewData gives each run a fresh persistent-data folder. The
 * BundleTests constructor picks a free loopback port and serves zipped bundles from the files
 * table, recording every requested path. StartLevel points the bundles config at that server and
 * waits for the level to finish loading. The tests check four things: downloads are saved and
 * reused on the next start, local and debug sources work, a failed download is retried, and the
 * bundle map resolves paths.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Assets.Scripts.Controllers.AssetBundles;
using Assets.Scripts.Controllers.AssetBundles.Entities;
using UnityEngine;
using Xunit;

namespace MultiSlot.Tests
{
    // The managers as the scene holds them, loaded as a level.
    public static class TestManagers
    {
        /// <summary>
        /// Creates ResourcesManager with its AssetsBundlesManager, a LocalizationManager and, if
        /// asked, a SceneLoadingController, all as level 0. Callers read
        /// SceneLoadingController.Instance straight after this call, so the objects must exist when
        /// it returns.
        /// </summary>
        public static void Load(bool languageFromPlayerPrefs, bool sceneLoading)
        {
            Engine.LoadLevel(0, () =>
            {
                var go = new GameObject("ResourcesManager");
                // The private field is filled by reflection. GetField gives null for a name that
                // does not match the class, and SetValue then throws, so these strings must follow
                // any rename.
                Set(go.AddComponent<ResourcesManager>(), "assetsBundlesManager", go.AddComponent<AssetsBundlesManager>());
                Set(new GameObject("LocalizationManager").AddComponent<LocalizationManager>(), "loadLanguageFromPlayerPrevs", languageFromPlayerPrefs);
                if (sceneLoading)
                {
                    new GameObject("SceneLoadingController").AddComponent<SceneLoadingController>();
                }
            });
        }

        public static string NewData()
        {
            // A new GUID folder on each call means saved bundles and prefs from another test are
            // never seen. The assignment's value is the path, which is returned so a test can come
            // back to the same folder later.
            return Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "MultiSlotTests", Guid.NewGuid().ToString());
        }

        private static void Set(object target, string field, object value)
        {
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
        }
    }

    public class BundleTests : IDisposable
    {
        private readonly HttpListener server = new HttpListener();
        private readonly List<string> requests = new List<string>();
        /// <summary>
        /// Keys are URL paths as the server sees them, and a missing key gives a 404. Each entry is
        /// a zip: minigames is built from the shipped StreamingAssets folder, and the others hold
        /// one text entry each.
        /// </summary>
        private readonly Dictionary<string, byte[]> files = new Dictionary<string, byte[]>
        {
            { "/minigames.unity3d", Shipped("minigames.unity3d") },
            { "/gameskins.unity3d", Zip("Classic/Reel.txt", "network reel") },
            { "/English/prefabs.unity3d", Zip("Title.txt", "network title") },
            { "/Russian/prefabs.unity3d", Zip("Title.txt", "сетевой заголовок") }
        };
        private readonly string prefix;
        private readonly string data;

        public BundleTests()
        {
            // Port 0 makes the OS choose a free loopback port. The TcpListener is stopped again so
            // HttpListener can bind that same port under the prefix.
            var port = new TcpListener(IPAddress.Loopback, 0);
            port.Start();
            prefix = "http://127.0.0.1:" + ((IPEndPoint)port.LocalEndpoint).Port + "/";
            port.Stop();
            server.Prefixes.Add(prefix);
            server.Start();
            // Serve loops on a pool thread for as long as the listener is open.
            Task.Run(Serve);
            Engine.Reset();
            data = TestManagers.NewData();
            Application.streamingAssetsPath = Path.Combine(data, "StreamingAssets");
            // Configuration.Instance is shared by all tests. Network mode is set here, and Dispose
            // puts useLocalBundles and debug back.
            Configuration.Instance.useLocalBundles = false;
        }

        public void Dispose()
        {
            server.Close();
            Application.streamingAssetsPath = null;
            Configuration.Instance.useLocalBundles = true;
            Configuration.Instance.debug = false;
        }

        private void Serve()
        {
            while (server.IsListening)
            {
                var context = server.GetContext();
                byte[] bytes;
                // The lock is needed because requests is filled on the server thread and read by
                // the test thread.
                lock (requests) requests.Add(context.Request.Url.AbsolutePath);
                // An unknown path answers 404. A_failed_download relies on this when it removes a
                // file.
                if (files.TryGetValue(context.Request.Url.AbsolutePath, out bytes)) context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                else context.Response.StatusCode = 404;
                context.Response.Close();
            }
        }

        private static byte[] Zip(string entry, string text)
        {
            var stream = new MemoryStream();
            // The archive is disposed before ToArray, so its central directory is written.
            // MemoryStream.ToArray still works after the archive has closed the stream.
            using (var archive = new ZipArchive(stream, ZipArchiveMode.Create))
            using (var writer = new StreamWriter(archive.CreateEntry(entry).Open())) writer.Write(text);
            return stream.ToArray();
        }

        private static byte[] Shipped(string bundlePath)
        {
            var stream = new MemoryStream();
            // The shipped bundle is a folder beside the Resources root, and it is zipped whole.
            ZipFile.CreateFromDirectory(Path.Combine(Resources.Root, "..", "StreamingAssets", bundlePath), stream);
            return stream.ToArray();
        }

        private bool StartLevel()
        {
            var config = Resources.Load<TextAsset>("Configuration/AssetBundlesConfig").text;
            Resources.Register("Configuration/AssetBundlesConfig", new TextAsset("AssetBundlesConfig", Encoding.UTF8.GetBytes(Regex.Replace(config, "http://[^/]+/", prefix))));
            var loaded = false;
            TestManagers.Load(true, true);
            SceneLoadingController.Instance.LevelLoaded += () => loaded = true;
            // Gives false when LevelLoaded has not fired within 5 simulated seconds. A missing
            // download shows up this way.
            return Engine.RunUntil(() => loaded, 5f);
        }

        private static string Text(string asset)
        {
            // Null when no loaded bundle holds the asset; otherwise the asset is read as a
            // TextAsset.
            var found = ResourcesManager.Instance.GetComponent<AssetsBundlesManager>().LoadAssetFromAssetBundle(asset);
            return found == null ? null : ((TextAsset)found).text;
        }

        private static GameObject Prefab(string name)
        {
            var prefab = new GameObject(name);
            Engine.MarkAsPrefab(prefab);
            return prefab;
        }

        /// <summary>
        /// Registers an in-memory bundle under its relative path. Tests call this before StartLevel
        /// so the load can find it.
        /// </summary>
        private static void Bundle(string path, string asset, GameObject prefab)
        {
            var bundle = new AssetBundle();
            bundle.AddAsset(asset, prefab);
            AssetBundle.Register(path, bundle);
        }

        [Fact]
        public void Network_bundles_are_saved_with_their_version_and_load_locally_on_the_next_start()
        {
            var doubler = Prefab("Doubler");
            Bundle("minigames.unity3d", "Doubler", doubler);
            Assert.True(StartLevel());
            // The first start downloads three bundles in this order, and only the English
            // localized one, since that is the language in effect.
            Assert.Equal(new[] { "/minigames.unity3d", "/gameskins.unity3d", "/English/prefabs.unity3d" }, requests);
            var resources = ResourcesManager.Instance;
            Assert.True(resources.IsAssetBundleLoaded("prefabs"));
            Assert.Equal("network reel", Text("GameSkins/Classic/Reel"));
            Assert.True(File.Exists(Path.Combine(data, "English", "prefabs.unity3d")));
            Assert.Same(doubler, resources.LoadMinigame("Minigames/Doubler"));

            Engine.Reset();
            // Engine.Reset starts a fresh engine. Pointing persistentDataPath back at the same
            // folder lets the second start find the saved bundles and versions.
            Application.persistentDataPath = data;
            doubler = Prefab("Doubler");
            Bundle("minigames.unity3d", "Doubler", doubler);
            Assert.True(StartLevel());
            // Still three requests, so nothing was downloaded again.
            Assert.Equal(3, requests.Count);
            Assert.False(resources.IsAssetBundleNeedToBeLoaded("minigames", LoadBundleMode.Network));
            Assert.Same(doubler, ResourcesManager.Instance.LoadMinigame("Minigames/Doubler"));
            Assert.Equal("network title", Text("Prefabs/Title"));

            LocalizationManager.Instance.SetLanguage(Language.Russian);
            Assert.True(StartLevel());
            // Changing the language makes the next start fetch only the Russian prefabs, as the
            // fourth request.
            Assert.Equal("/Russian/prefabs.unity3d", requests[3]);
            Assert.Equal("сетевой заголовок", Text("Prefabs/Title"));
        }

        [Fact]
        public void Local_bundles_load_once_and_the_localized_one_follows_the_language()
        {
            Configuration.Instance.useLocalBundles = true;
            var doubler = Prefab("Doubler");
            var english = Prefab("English title");
            var russian = Prefab("Russian title");
            Bundle("minigames.unity3d", "Doubler", doubler);
            Bundle("English/prefabs.unity3d", "Title", english);
            Bundle("Russian/prefabs.unity3d", "Title", russian);
            // In local mode, gameskins is read as a plain folder under streamingAssetsPath.
            Directory.CreateDirectory(Path.Combine(Application.streamingAssetsPath, "gameskins.unity3d", "Classic"));
            File.WriteAllText(Path.Combine(Application.streamingAssetsPath, "gameskins.unity3d", "Classic", "Reel.txt"), "local reel");

            Assert.True(StartLevel());
            // Local mode must not touch the server at all.
            Assert.Empty(requests);
            var resources = ResourcesManager.Instance;
            Assert.False(resources.IsAssetBundleNeedToBeLoaded("minigames", LoadBundleMode.Local));
            Assert.Same(doubler, resources.LoadMinigame("Minigames/Doubler"));
            Assert.Same(english, resources.LoadLocalizePrefab("Title"));
            Assert.Equal("local reel", Text("GameSkins/Classic/Reel"));
            // A missing asset gives null, while an unknown bundle name throws
            // InvalidOperationException.
            Assert.Null(resources.LoadSkinItem("Classic", "Nothing"));
            Assert.Null(resources.LoadMinigame("Nothing/Here"));
            Assert.Throws<InvalidOperationException>(() => resources.LoadAssetBundle("nothing", LoadBundleMode.Local));

            LocalizationManager.Instance.SetLanguage(Language.Russian);
            // The test expects a language change to unload minigames as well, not just the
            // localized bundle.
            Assert.False(resources.IsAssetBundleLoaded("minigames"));
            Assert.True(StartLevel());
            Assert.Same(russian, resources.LoadLocalizePrefab("Title"));
        }

        [Fact]
        public void Under_debug_assets_come_from_the_editor_path()
        {
            // With debug on, assets are looked up in Resources under "Assets/Bundles/" plus the
            // path and ".prefab".
            Configuration.Instance.debug = true;
            var doubler = Prefab("Doubler");
            var skin = Prefab("Reel");
            Resources.Register("Assets/Bundles/Minigames/Doubler.prefab", doubler);
            Resources.Register("Assets/Bundles/GameSkins/Classic/Reel.prefab", skin);
            Assert.True(StartLevel());

            Assert.Same(doubler, ResourcesManager.Instance.LoadMinigame("Minigames/Doubler"));
            Assert.Same(skin, ResourcesManager.Instance.LoadSkinItem("Classic", "Reel"));
        }

        [Fact]
        public void A_failed_download_is_tried_again_at_the_next_load()
        {
            var minigames = files["/minigames.unity3d"];
            files.Remove("/minigames.unity3d");
            // Without minigames the server answers 404, so the level never finishes loading.
            Assert.False(StartLevel());

            files["/minigames.unity3d"] = minigames;
            // Once the file is back, the next start succeeds, so the earlier failure was not kept.
            Assert.True(StartLevel());
            Assert.True(ResourcesManager.Instance.IsAssetBundleLoaded("minigames"));
        }

        [Fact]
        public void A_bundle_may_hold_several_folders_and_single_assets()
        {
            var skins = new AssetBundleData { Name = "gameskins", IncludeAssets = new[] { "GameSkins", "Backgrounds", "Minigames/Doubler.prefab" } };
            var bonus = new AssetBundleData { Name = "bonus", IncludeAssets = new[] { "Bonus/Doubler.prefab" } };
            var map = new AssetBundlesMap(new AssetBundlesConfigData { AssetBundles = new[] { skins, bonus }, LocalizationAssetBundles = new LocalizationAssetBundleData[0] });
            string relative;
            // A folder entry matches by prefix. The rest of the path comes back lowercased, so
            // "Backgrounds/Night" gives "night".
            Assert.Same(skins, map.FindBundleByPath("Backgrounds/Night", out relative));
            Assert.Equal("night", relative);
            Assert.Same(bonus, map.FindBundleByPath("Bonus/Doubler", out relative));
            // A single-asset entry such as "Minigames/Doubler.prefab" matches the path without its
            // extension.
            Assert.Same(skins, map.FindBundleByPath("Minigames/Doubler", out relative));
        }
    }
}
