/// <summary>
/// Anything that names the asset bundles it depends on.
/// </summary>
public interface IAssetBundleDependent
{
	AssetBundleList AssetBundles { get; }
}
