/*
 * XML root element GameFlow whose AssetBundles attribute is handed on to a GlobalGameFlow.
 */
using System.Xml.Serialization;

[XmlRoot("GameFlow")]
public class GameFlowData
{
    [XmlAttribute]
    public string AssetBundles;

    public GlobalGameFlow ToGlobalGameFlow()
    {
        return new GlobalGameFlow(new AssetBundleList(AssetBundles, false, null));
    }
}
