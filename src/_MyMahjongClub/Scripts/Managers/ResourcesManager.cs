/*
 * Singleton that forwards asset bundle work to a serialized AssetsBundlesManager and loads
 * configuration and localization text from Unity Resources. On awake it reads the game flow from
 * an XML resource into GameContext, then reads the asset bundle config from JSON and hands it to
 * the bundle manager's Initialize, which the bundle calls here depend on. The two events have no
 * storage of their own: handlers attach straight to the bundle manager's events. Every text asset
 * is unloaded as soon as its text has been read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using Assets.Scripts.Controllers.AssetBundles;
using UnityEngine;

public class ResourcesManager : BaseGenericSingleton<ResourcesManager>
{
	#region Fields

	[SerializeField]
	protected AssetsBundlesManager assetsBundlesManager;

	#endregion

	#region Public

	/// <summary>
	/// Add and remove go to the bundle manager's event, so the serialized field must be assigned
	/// before anyone subscribes, and removal must reach that same manager instance.
	/// </summary>
	public event EventHandler<LoadAssetBundleEventArgs> AssetBundleLoaded
	{
		add
		{
			this.assetsBundlesManager.AssetBundleLoaded += value;
		}
		remove
		{
			this.assetsBundlesManager.AssetBundleLoaded -= value;
		}
	}

	public event EventHandler<LoadAssetBundleProgressEventArgs> AssetBundleLoadProgress
	{
		add
		{
			this.assetsBundlesManager.AssetBundleLoadProgress += value;
		}
		remove
		{
			this.assetsBundlesManager.AssetBundleLoadProgress -= value;
		}
	}

	public void UnloadBundles()
	{
		this.assetsBundlesManager.UnloadBundles();
	}

	public void SaveAssetBundlesVersion(AssetBundleData data)
	{
		this.assetsBundlesManager.SaveAssetBundlesVersion(data);
	}

	public string GetAssetBundlesLocalVersion(AssetBundleData data)
	{
		return this.assetsBundlesManager.GetAssetBundlesLocalVersion(data);
	}

	public GlobalGameFlow LoadGlobalGameFlow()
	{
		// The cast assumes the XmlSerializer built for GameFlowData returned that type; the data
		// is then converted into the runtime flow object.
		GameFlowData data = (GameFlowData)LoadDataFromXml("Configuration/GameFlow", typeof(GameFlowData));
		return data.ToGlobalGameFlow();
	}

	public bool IsAssetBundleLoaded(string assetBundleName)
	{
		return this.assetsBundlesManager.IsAssetBundleLoaded(assetBundleName);
	}

	public bool IsAssetBundleNeedToBeLoaded(string assetBundleName, LoadBundleMode mode)
	{
		return this.assetsBundlesManager.IsAssetBundleNeedToBeLoaded(assetBundleName, mode);
	}

	public void LoadAssetBundle(string assetBundleName, LoadBundleMode mode)
	{
		Logger.Log("LoadAssetBundle " + assetBundleName, "ASSET_BUNDLES");
		this.assetsBundlesManager.LoadAssetBundle(assetBundleName, mode);
	}

	public List<LocalizationFile> LoadCommonLocalizationFiles(Language language)
	{
		// The language is formatted through its string form, so a language whose string form is
		// "English" reads every text file under "Localization/English".
		string pathToLocalizationFile = String.Format("Localization/{0}", language);
		List<LocalizationFile> localizationFiles = this.LoadLocalizationFilesFromFolder(pathToLocalizationFile);
		return localizationFiles;
	}

	public GameObject LoadMinigame(string minigameName)
	{
		return (GameObject)this.assetsBundlesManager.LoadAssetFromAssetBundle(minigameName);
	}

	public GameObject LoadLocalizePrefab(string prefab)
	{
		return (GameObject)this.assetsBundlesManager.LoadAssetFromAssetBundle(String.Format("Prefabs/{0}", prefab));
	}

	public GameObject LoadSkinItem(string skin, string prefab)
	{
		// Builds a path from skin and prefab, e.g. skin "Dark" and prefab "Tile" give
		// "GameSkins/Dark/Tile".
		return (GameObject)this.assetsBundlesManager.LoadAssetFromAssetBundle(String.Format("GameSkins/{0}/{1}", skin, prefab));
	}
	#endregion

	#region Overrided

	protected override void UniqueAwake()
	{
		// The game flow is set before the bundle manager is initialized.
		GameContext.CurrentGameFlow = this.LoadGlobalGameFlow();
		AssetBundlesConfigData data = LoadDataFromJson<AssetBundlesConfigData>("Configuration/AssetBundlesConfig");
		this.Initialize(data);
	}

    public void Initialize(AssetBundlesConfigData config) {
        this.assetsBundlesManager.Initialize(config);
    }
	#endregion

	#region Privates
	public static T LoadDataFromJson<T>(String path) {
		TextAsset jsonTextFile = (TextAsset)Resources.Load(path);
		JSONSerializer serializer = new JSONSerializer();

		// Every backslash-quote pair in the file is replaced by a plain quote before parsing, so
		// escaped quotes in the resource are read as ordinary quotes.
		T deserialized = serializer.Deserialize<T>(jsonTextFile.text.Replace (@"\""", @""""));
		Resources.UnloadAsset(jsonTextFile);
		return deserialized;
	}

	private static object LoadDataFromXml(String path, Type type)
	{
		TextAsset xmlTextFile = (TextAsset)Resources.Load(path);
		XmlSerializer serializer = new XmlSerializer(type);
		object deserialized = serializer.Deserialize(new StringReader(xmlTextFile.text));
		Resources.UnloadAsset(xmlTextFile);
		return deserialized;
	}

	private List<LocalizationFile> LoadLocalizationFilesFromFolder(String path)
	{
		// Loads every TextAsset in the folder; an empty or missing folder gives an empty list.
		TextAsset[] textFiles = Resources.LoadAll<TextAsset>(path);

		List<LocalizationFile> loadedFiles = new List<LocalizationFile>();
		foreach(TextAsset textFile in textFiles)
		{
			string text = textFile.text;
			// The text is copied into a string first, so the asset can be released while the
			// LocalizationFile reads from that string.
			Resources.UnloadAsset(textFile);
			loadedFiles.Add(new LocalizationFile(new StringReader(text)));
		}

		return loadedFiles;
	}
	#endregion
}
