/*
 * Describes one asset bundle; its file path is Name plus ".unity3d", such as "minigames.unity3d".
 */
namespace Assets.Scripts.Controllers.AssetBundles
{
	public class AssetBundleData
	{
		private const string BUNDLE_EXTENSION = ".unity3d";

		public string Name { get; set; }

		public string Version { get; set; }

		/// <summary>
		/// Virtual so LocalizationAssetBundleData can fill the language into it.
		/// </summary>
		public virtual string Url { get; set; }

		public string RootPath { get; set; }

		public string[] IncludeAssets { get; set; }

		public virtual string GetBundlePath ()
		{
			return Name + BUNDLE_EXTENSION;
		}
	}
}
