using System.Text;

namespace Assets.Scripts.Controllers.AssetBundles
{
	public class AssetBundlesConfigData
	{
		public AssetBundleData[] AssetBundles { get; set; }

		public LocalizationAssetBundleData[] LocalizationAssetBundles { get; set; }

		public override string ToString ()
		{
			var builder = new StringBuilder ("Asset bundles:");
			foreach (var assetBundle in AssetBundles) {
				builder.Append (' ').Append (assetBundle);
			}
			foreach (var assetBundle in LocalizationAssetBundles) {
				builder.Append (' ').Append (assetBundle);
			}
			return builder.ToString ();
		}
	}
}
