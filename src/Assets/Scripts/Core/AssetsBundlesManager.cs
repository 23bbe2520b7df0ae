/*
 * Downloads Unity asset bundles described by an AssetBundlesMap, keeps them in memory by name and
 * loads assets from them by path. LoadAssetBundle starts the Download coroutine, which reports
 * progress each frame and stores the bundle. In network mode it also writes the bytes to a local
 * file and saves the bundle's version in PlayerPrefs for later checks. LoadAssetFromAssetBundle
 * resolves an asset name through the map and reads it from the loaded bundle, or falls back to a
 * path-based load. A language change from LocalizationManager unloads every loaded bundle and
 * passes the new language to the localization bundles. AssetBundleList merges ';'-separated bundle
 * name lists with a parent list.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers.AssetBundles;
using Assets.Scripts.Controllers.AssetBundles.Entities;	
using System;
using System.Collections;
using System.IO;
using UnityEngine;
using Object = UnityEngine.Object;

public class AssetsBundlesManager : MonoBehaviour
{
	private Dictionary<string, AssetBundle> assetBundles;
	private AssetBundlesMap assetBundlesMap;
	/// <summary>
	/// Names whose download coroutine is running; this prevents a second concurrent download of the
	/// same bundle and is cleared on success or on a WWW error.
	/// </summary>
	private readonly List<string> loadingBundles = new List<string>();

	public event EventHandler<LoadAssetBundleProgressEventArgs> AssetBundleLoadProgress;

	public event EventHandler<LoadAssetBundleEventArgs> AssetBundleLoaded;

	/// <summary>
	/// The version is stored under the bundle path as key; IsAssetBundleNeedToBeLoaded compares
	/// against it in network mode.
	/// </summary>
	public void SaveAssetBundlesVersion(AssetBundleData data){		
		PlayerPrefs.SetString(data.GetBundlePath(), data.Version);
		PlayerPrefs.Save();
	}

	public string GetAssetBundlesLocalVersion(AssetBundleData data) {
		return PlayerPrefs.GetString(data.GetBundlePath(), string.Empty);
	}

	public AssetBundlesMap AssetBundlesMap {
		get { return assetBundlesMap; }
	}



	/// <summary>
	/// Creates the loaded-bundle dictionary, which Start, SetLanguage and every load or unload use.
	/// </summary>
	protected void Awake ()
	{
		assetBundles = new Dictionary<string, AssetBundle> ();
	}

	/// <summary>
	/// Subscribing here makes every later language change unload all loaded bundles through
	/// SetLanguage.
	/// </summary>
	protected void Start ()
	{
		var localizationManager = LocalizationManager.Instance;
		SetLanguage (localizationManager.CurrentLanguage);
		localizationManager.Localize += LocalizationManager_Localize;
	}

	/// <summary>
	/// Must run before any load, lookup or unload of a loaded bundle, since those use the map built
	/// here. It applies the current language to localization bundles at once if the localization
	/// manager exists.
	/// </summary>
	public void Initialize (AssetBundlesConfigData config)
	{
		Logger.Log ("Initialization of asset bundles manager", "ASSET_BUNDLES");
		Logger.Log (config.ToString (), "ASSET_BUNDLES");
		assetBundlesMap = new AssetBundlesMap (config);
		var localizationManager = LocalizationManager.Instance;
		if (localizationManager != null) {
			SetLanguage (localizationManager.CurrentLanguage);
		}
	}

	public bool IsAssetBundleLoaded (string assetBundleName)
	{
		return assetBundles.ContainsKey (assetBundleName);
	}

	/// <summary>
	/// In network mode only the version counts: the result is true when the version saved by an
	/// earlier download differs from the configured one, whether or not the bundle is in memory.
	/// Otherwise a loaded bundle needs nothing, and a localization bundle is needed only if it
	/// supports the current language. Throws if the name is not configured.
	/// </summary>
	public bool IsAssetBundleNeedToBeLoaded (string assetBundleName, LoadBundleMode mode)
	{
		Logger.LogFormat("IsAssetBundleNeedToBeLoaded {0}", "ASSET_BUNDLES", assetBundleName);
		var bundle = assetBundlesMap.FindBundleByName (assetBundleName);

		if (mode == LoadBundleMode.Network) {
			string currentVersion = GetAssetBundlesLocalVersion(bundle);
			Logger.LogFormat("AssetBundle {0} local version {1}", "ASSET_BUNDLES", assetBundleName, currentVersion);
			if (!bundle.Version.Equals(currentVersion)){
				return true;
			}
			return false;
		}

		if (IsAssetBundleLoaded (assetBundleName)) {
			return false;
		}

		var localizationAssetBundle = bundle as LocalizationAssetBundleData;
		if (localizationAssetBundle != null) {
			var currentLanguageString = LocalizationManager.Instance.CurrentLanguage.ToString ();
			return localizationAssetBundle.IsSupportLanguage (currentLanguageString);
		}

		return true;
	}


	/// <summary>
	/// Throws if the bundle is already in memory, but ignores a repeat call while the same bundle
	/// is still downloading. Completion is signalled by AssetBundleLoaded.
	/// </summary>
	public void LoadAssetBundle (string assetBundleName, LoadBundleMode mode)
	{
		if (IsAssetBundleLoaded (assetBundleName)) {
			throw new Exception(string.Format("Asset bundle {0} already loaded", assetBundleName));
		}

		if (!loadingBundles.Contains(assetBundleName)){
			loadingBundles.Add(assetBundleName);
			var assetBundle = AssetBundlesMap.FindBundleByName(assetBundleName);
			StartCoroutine(Download(assetBundle, mode));
		}
	}

	/// <summary>
	/// For a localization bundle, RootPath is a format string filled with the bundle's current
	/// language, or with the manager's language when the bundle has none. The full asset name, not
	/// the bundle-relative path, is appended with ".prefab".
	/// </summary>
	private Object LoadAssetInDebugMode (AssetBundleData assetBundle, string assetName)
	{
		string rootPath;
		var localizationAssetBundle = assetBundle as LocalizationAssetBundleData;
		if (localizationAssetBundle != null) {
			var language = string.IsNullOrEmpty(localizationAssetBundle.CurrentLanguage) ?
				LocalizationManager.Instance.CurrentLanguage.ToString() :
				localizationAssetBundle.CurrentLanguage;
			rootPath = string.Format (localizationAssetBundle.RootPath, language);
		}
		else {
			rootPath = assetBundle.RootPath;
		}
			
		var filePath = string.Format("{0}/{1}.prefab", rootPath, assetName);
		Logger.LogFormat ("Load asset in debug mode at path {0}", "ASSET_BUNDLES", filePath);
		return Resources.LoadAssetAtPath(filePath, typeof(Object));
	}

	/// <summary>
	/// Outside the editor, or in the editor with debug off, the asset comes from the loaded bundle
	/// by its bundle-relative path. If that bundle is not in memory, or in editor debug mode, it
	/// falls back to the path-based load. Returns null when no bundle covers the name.
	/// </summary>
	public Object LoadAssetFromAssetBundle (string assetName)
	{
		string relativeAssetPath;
		var assetBundle = AssetBundlesMap.FindBundleByPath (assetName, out relativeAssetPath);
		if (assetBundle != null) {
			Logger.Log ("Asset loading: " + assetName + " from " + assetBundle.Name, "ASSET_BUNDLES");
			Logger.LogFormat ("relativeAssetPath {0}", "ASSET_BUNDLES", relativeAssetPath);
			if (!Application.isEditor || !Configuration.Instance.debug) {
				if (assetBundles != null && assetBundles.ContainsKey(assetBundle.Name)) {
					var bundle = assetBundles[assetBundle.Name];
					if (bundle != null) {
						return bundle.Load(relativeAssetPath);
					}
				}
			}
			return LoadAssetInDebugMode(assetBundle, assetName);
		}
		return null;
	}

	private void LocalizationManager_Localize (object sender, LocalizationManager.LocalizationArgs e)
	{
		SetLanguage (e.Language);
	}

	private string GetAssetBundleNetworkUrl (AssetBundleData assetBundleData)
	{
		return assetBundleData.Url;
	}


	private string GetAssetBundleUrl (AssetBundleData assetBundleData, LoadBundleMode mode)
	{
		switch (mode)
		{
		case LoadBundleMode.Local:
			return GetAssetBundleLocalUrl (assetBundleData);
		case LoadBundleMode.Network:
			return GetAssetBundleNetworkUrl (assetBundleData);

		default:
			throw new ArgumentOutOfRangeException("mode");
		}
	}

	/// <summary>
	/// Progress is raised once per frame while WWW runs and once more after it finishes, so
	/// listeners also receive the final value.
	/// </summary>
	protected IEnumerator Download (AssetBundleData assetBundleData, LoadBundleMode mode)
	{
		var bundleUrl = GetAssetBundleUrl (assetBundleData, mode);
		Logger.Log ("Start load asset bundle by url " + bundleUrl, "ASSET_BUNDLES");
		using(var www = new WWW(bundleUrl)) {
			var bundleName = assetBundleData.Name;
			while (!www.isDone) {
				OnAssetBundleLoadProgress (new LoadAssetBundleProgressEventArgs (www.progress, bundleName));
				yield return null;
			}
			OnAssetBundleLoadProgress (new LoadAssetBundleProgressEventArgs (www.progress, bundleName));
			// Removing the name before throwing lets a later LoadAssetBundle retry; the exception
			// ends the coroutine.
			if (www.error != null) {
				loadingBundles.Remove(bundleName);
				throw new Exception ("WWW download had an error:" + www.error);
			}

			var bundle = www.assetBundle;
			assetBundles [bundleName] = bundle;

			// Bundles not loaded from the local path are written there and their version saved, so
			// later local loads and version checks use this copy.
			if (mode != LoadBundleMode.Local){
				var localUrl = GetAssetBundleLocalPath(assetBundleData);
				var bytes = www.bytes;
				Logger.LogFormat("Save asset bundle {0} to local path {1}", "ASSET_BUNDLES", assetBundleData.Name, localUrl);
				var directory = Path.GetDirectoryName(localUrl);
				if (directory != null){
					Directory.CreateDirectory(directory);
				}
				File.WriteAllBytes(localUrl, bytes); 
				SaveAssetBundlesVersion(assetBundleData);
			}

			// The bundle is stored and no longer listed as loading before AssetBundleLoaded fires,
			// so handlers see IsAssetBundleLoaded return true.
			loadingBundles.Remove(bundleName);
			OnAssetBundleLoaded (new LoadAssetBundleEventArgs () { AssetBundleName = bundleName });
			Logger.Log ("Loaded asset bundle: " + bundleName, "ASSET_BUNDLES");
		}
	}

	private string GetAssetBundleLocalPath (AssetBundleData assetBundle)
	{

		string rootUrl;
		// The same root serves both saving and local loading, so useLocalBundles switches both to
		// StreamingAssets instead of the persistent data folder.
		if (Configuration.Instance.useLocalBundles) {
			rootUrl = Application.streamingAssetsPath;
		} else {
			rootUrl = Application.persistentDataPath;
		}
		return rootUrl + "/" + assetBundle.GetBundlePath();
	}

	private string GetAssetBundleLocalUrl (AssetBundleData assetBundle)
	{
		var localPath = GetAssetBundleLocalPath (assetBundle);
		return localPath.Contains ("://") ? localPath : "file://" + localPath;
	}

	private void OnAssetBundleLoadProgress (LoadAssetBundleProgressEventArgs e)
	{
		// The delegate is copied first so a handler removed between the null check and the call
		// cannot leave a null to invoke.
		var handler = AssetBundleLoadProgress;
		if (handler != null) {
			handler (this, e);
		}
	}

	private void OnAssetBundleLoaded (LoadAssetBundleEventArgs e)
	{
		var handler = AssetBundleLoaded;
		if (handler != null) {
			handler (this, e);
		}
	}

	/// <summary>
	/// Bundles are unloaded first so none loaded for the old language stays in memory. Before
	/// Initialize the map is null, but no bundle can be loaded then either.
	/// </summary>
	private void SetLanguage (Language language)
	{
		UnloadBundles();
		if (AssetBundlesMap != null) {
			AssetBundlesMap.SetLanguage (language);
		}
	}

	/// <summary>
	/// Names are collected first because removing entries while enumerating the dictionary would
	/// throw. Unload(true) also destroys objects already loaded from each bundle. Each loaded name
	/// must be in the map, or FindBundleByName throws.
	/// </summary>
	public void UnloadBundles ()
	{
		var bundlesToRemove = new List<AssetBundleData>();
		foreach (var assetBundleData in assetBundles) {
			var name = assetBundleData.Key;
			var bundleData = AssetBundlesMap.FindBundleByName(name);
			bundlesToRemove.Add(bundleData);
		}

		foreach (var ab in bundlesToRemove) {
			var assetBundle = assetBundles [ab.Name];
			assetBundle.Unload (true);
			assetBundles.Remove(ab.Name);
		}
	}
}

public class LoadAssetBundleProgressEventArgs : LoadAssetBundleEventArgs
{
	public LoadAssetBundleProgressEventArgs (float progress, string bundleName)
	{
		Progress = progress;
		AssetBundleName = bundleName;
	}

	public float Progress { get; private set; }
}

public class LoadAssetBundleEventArgs : EventArgs
{
	public LoadAssetBundleEventArgs ()
	{
	}

	public string AssetBundleName { get; set; }
}



public class AssetBundleList {

	private static readonly char[] splitChar = new[] { ';' };

	public string[] ConfiguredAssetBundles { get; private set; }

	public AssetBundleList ParentList { get; private set; }

	public bool SkipParentList { get; private set; }

	public AssetBundleList (string configuredAssetBundles, bool skipParentList,  AssetBundleList parentList){
		ConfiguredAssetBundles = ExtractAssetBundleNames (configuredAssetBundles);
		SkipParentList = skipParentList;
		ParentList = parentList;
	}

	/// <summary>
	/// Parent names come first, gathered recursively, then this list's own names, keeping only the
	/// first occurrence of each. Example: parent "a;b" and own "b;c" give a, b, c; with
	/// SkipParentList set, the result is only b, c.
	/// </summary>
	public string[] GetAll(){
		var parentBundles = ParentList != null && !SkipParentList 
			? ParentList.GetAll()
			: new string[0];
		var count = parentBundles.Length + ConfiguredAssetBundles.Length;

		var bundlesSet = new HashSet<string> ();
		var bundlesList = new List<string> (count);

		foreach (var bundle in parentBundles) {
			if (bundlesSet.Add (bundle)) {
				bundlesList.Add(bundle);
			}
		}

		foreach (var bundle in ConfiguredAssetBundles) {
			if (bundlesSet.Add(bundle)){
				bundlesList.Add(bundle);
			}
		}

		return bundlesList.ToArray ();
	}

	/// <summary>
	/// Null or empty input yields no names. Empty entries such as those in "a;;b" are dropped, but
	/// spaces around names inside the string are kept.
	/// </summary>
	private static string[] ExtractAssetBundleNames (string attributeValue)
	{
		if (string.IsNullOrEmpty (attributeValue)) {
			return new string[0];
		}

		return attributeValue.Trim ().Split (splitChar, StringSplitOptions.RemoveEmptyEntries);
	}
}
