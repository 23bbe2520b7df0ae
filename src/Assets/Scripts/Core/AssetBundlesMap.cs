/*
 * Maps configured asset bundles by name and by the asset paths they include. This lets an asset
 * path be resolved to its bundle and to a path inside that bundle. The constructor registers each
 * include path of the regular bundles, then the localization bundles, through AddBundleToMap,
 * which normalizes paths the same way lookups do. It then sorts the path list in descending order,
 * which FindBundleByPath relies on when it takes the first prefix match. SetLanguage forwards a
 * language to the localization bundles held in the name map.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Controllers.AssetBundles.Entities;
using System;
using System.IO;

namespace Assets.Scripts.Controllers.AssetBundles.Entities
{
	public class AssetBundlesMap
	{
		private readonly Dictionary<string, AssetBundleData> assetBundlesByName;
		private readonly Dictionary<string, AssetBundleData> assetBundlesByPath;
		private readonly List<string> assetBundlesPathList;
		private List<AssetBundleData> assetBundlesSearchList;
		private readonly char[] trimChars = new [] { '\\' };
	

		public AssetBundlesMap (AssetBundlesConfigData configData)
		{
			assetBundlesByName = new Dictionary<string, AssetBundleData> ();
			assetBundlesByPath = new Dictionary<string, AssetBundleData> ();
			assetBundlesPathList = new List<string>();
			foreach (var assetBundleData in configData.AssetBundles) {
				var includeAssets = assetBundleData.IncludeAssets;
				foreach (var includeAsset in includeAssets) {
					AddBundleToMap (includeAsset, assetBundleData);
				}
			}

			foreach (var assetBundleData in configData.LocalizationAssetBundles) {
				var includeAssets = assetBundleData.IncludeAssets;
				foreach (var includeAsset in includeAssets) {
					AddBundleToMap (includeAsset, assetBundleData);
				}
			}

			// Descending order puts a longer path such as "ui\icons" before its prefix "ui", so
			// the first StartsWith match in FindBundleByPath is the most specific include path.
			assetBundlesPathList = assetBundlesPathList.OrderByDescending(ab => ab).ToList();

		}

		public AssetBundleData FindBundleByName (string bundleName)
		{
			AssetBundleData assetBundleData;
			if (!assetBundlesByName.TryGetValue (bundleName, out assetBundleData)) {
				Logger.LogErrorFormat("Asset bundle {0} was not found in configuration.", "ASSET_BUNDLES", bundleName);
				throw new InvalidOperationException ("Asset bundle " + bundleName + " was not found.");
			}

			return assetBundleData;
		}

		/// <summary>
		/// Returns null and sets relativeAssetPath to null when no include path prefixes the
		/// normalized asset path. Example: with keys "ui" and "ui\icons", "UI/Icons/Star"
		/// normalizes to "ui\icons\star", matches "ui\icons" first and yields the relative path
		/// "star".
		/// </summary>
		public AssetBundleData FindBundleByPath (string assetPath, out string relativeAssetPath)
		{
			Logger.LogFormat ("FindBundleByPath {0}", "ASSET_BUNDLES", assetPath);
			var uniAssetPath = NormalizePath (assetPath);

			string assetBundleKey = null;
			foreach (var bundlePath in assetBundlesPathList) {
				if (uniAssetPath.StartsWith(bundlePath)){
					assetBundleKey = bundlePath;
					break;
				}
			}
			if (assetBundleKey == null) {
				relativeAssetPath = null;
				Logger.LogErrorFormat ("Could not find corresponding asset bundle for asset: {0}", "ASSET_BUNDLES",
					assetPath);
				return null;
			} else {
				// An asset path equal to an include path gets the whole normalized path as its
				// relative path, not an empty remainder.
				if (uniAssetPath.Equals (assetBundleKey)) {
					relativeAssetPath = assetBundleKey;
				} else {
					relativeAssetPath = uniAssetPath.Substring (assetBundleKey.Length)
					                     .Trim (trimChars);
				}
			}

			return assetBundlesByPath [assetBundleKey];
		}

		public void SetLanguage (Language language)
		{
			Logger.LogFormat ("SetLanguage {0}", "ASSET_BUNDLES", language.ToString());
			foreach (var pair in assetBundlesByName) {
				var localizationAssetBundle = pair.Value as LocalizationAssetBundleData;
				if (localizationAssetBundle != null) {
					localizationAssetBundle.SetLanguage (language.ToString ());
				}
			}
		}

		/// <summary>
		/// Include paths lose their file extension before normalizing, so "Prefabs/Hero.prefab" is
		/// keyed as "prefabs\hero". An include path may belong to only one bundle. A bundle listing
		/// several paths is stored under its name again each time, and only a different object with
		/// the same name throws.
		/// </summary>
		private void AddBundleToMap (string path, AssetBundleData assetBundleData)
		{
			if (Path.HasExtension(path)) {
				path = Path.ChangeExtension(path, null);
			}

			var normilizedPath = NormalizePath (path);
			if (assetBundlesByPath.ContainsKey (normilizedPath)) {
				throw new InvalidOperationException("There're multiple asset bundles which includes the same path: " + normilizedPath);
			}
			assetBundlesByPath [normilizedPath] = assetBundleData;
			assetBundlesPathList.Add (normilizedPath);

			if (assetBundlesByName.ContainsKey (assetBundleData.Name) && assetBundlesByName [assetBundleData.Name] != assetBundleData) {
				Logger.LogErrorFormat ("There're multiple asset bundles with the same name: {0}", "ASSET_BUNDLES", assetBundleData.Name);
				throw new InvalidOperationException("There're multiple asset bundles with the same name: " + assetBundleData.Name);
			}

			assetBundlesByName [assetBundleData.Name] = assetBundleData;
		}

		private string NormalizePath (string sourcePath)
		{
			return sourcePath.ToLowerInvariant ().Replace ('/', '\\').Trim().Trim (trimChars);
		}
	}
}
