/// <summary>
/// Holds the asset bundle list the game flow depends on.
/// </summary>
public class GlobalGameFlow : IAssetBundleDependent
{
    public GlobalGameFlow(AssetBundleList assetBundles)
    {
        AssetBundles = assetBundles;
    }

    public AssetBundleList AssetBundles { get; private set; }
}
