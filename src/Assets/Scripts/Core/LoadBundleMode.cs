/// <summary>
/// Two ways a bundle can be loaded: Local or Network.
/// </summary>
public enum LoadBundleMode
{
	Local,
	Network
}
