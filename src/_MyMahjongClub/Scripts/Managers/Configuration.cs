/*
 * Supplies app settings through Instance, which loads them from the JSON resource at
 * CONFIGURATION_PATH on first access. If loading throws, the error is logged, reported as E_101,
 * and a Configuration with every field at its default is cached instead, so the failed load is not
 * retried on later accesses.
 */
using System;

public class Configuration {
	private const string CONFIGURATION_PATH = "Configuration/Configuration";
	private static Configuration instance;

	#region Fields

	public string androidBase64EncodedPublicKey;
	public bool enableDoubleGame;
	public bool debug;
	public bool useLocalBundles;
	public Language defaultLanguage;

	#endregion

	#region Properties

	public static Configuration Instance {
		get {
			if (instance == null) {
				instance = Load();
			}
			return instance;
		}
	}

	#endregion

	#region Privates

	private static Configuration Load() {
		try {
			return ResourcesManager.LoadDataFromJson<Configuration>(CONFIGURATION_PATH);
		} catch (Exception e) {
			Logger.LogError(Constants.Errors.E_101 + ": " + e.Message);
			SlibBridge.SendEvent(Constants.Errors.E_101, 101L);
			return new Configuration();
		}
	}

	#endregion
}
