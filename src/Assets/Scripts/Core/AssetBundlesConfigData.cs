/*
 * Holds the lists of plain and localized bundle descriptions.
 */
namespace Assets.Scripts.Controllers.AssetBundles
{
	public class AssetBundlesConfigData
	{
		public AssetBundleData[] AssetBundles { get; set; }

		public LocalizationAssetBundleData[] LocalizationAssetBundles { get; set; }
	}
}
