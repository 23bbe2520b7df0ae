/*
 * Makes sure one named asset bundle is loaded before the actions that follow it run. Execute asks
 * ResourcesManager whether the bundle needs loading. If it does not, Progress jumps to 1 and the
 * next actions are invoked at once. Otherwise the action subscribes to the manager's progress and
 * loaded events, starts the load, and on the matching loaded event unsubscribes and continues the
 * chain.
 */
using Dranera.Unity.Actions;
using UnityEngine;

public class CheckAssetBundleAction : ExecutingAction
{
	private readonly string assetBundleName;
	private readonly ResourcesManager resourcesManager;
	private LoadBundleMode mode;

	public CheckAssetBundleAction (string assetBundleName, ResourcesManager resourcesManager, LoadBundleMode mode)
	{
		if (string.IsNullOrEmpty (assetBundleName)) {
			throw new System.ArgumentNullException (assetBundleName);
		}

		this.mode = mode;
		this.assetBundleName = assetBundleName;
		this.resourcesManager = resourcesManager;
	}

	public float Progress {
		get;
		private set;
	}

	public override void Execute ()
	{
		if (resourcesManager.IsAssetBundleNeedToBeLoaded (assetBundleName, mode)) {
			// Handlers are attached before LoadAssetBundle is called, so a loaded event raised
			// during that call still reaches this action.
			resourcesManager.AssetBundleLoaded += ResourcesManager_AssetBundleLoaded;
			resourcesManager.AssetBundleLoadProgress += ResourcesManager_AssetBundleLoadProgress;
			resourcesManager.LoadAssetBundle (assetBundleName, mode);
		} else {
			Progress = 1;
			InvokeNextActions ();
		}
	}

	private void ResourcesManager_AssetBundleLoadProgress (object sender, LoadAssetBundleProgressEventArgs e)
	{
		// The manager raises these events for every bundle it loads, so only events carrying this
		// action's bundle name update Progress.
		if (e.AssetBundleName.Equals (assetBundleName)) {
			Progress = e.Progress;
		}
	}

	private void ResourcesManager_AssetBundleLoaded (object sender, LoadAssetBundleEventArgs e)
	{
		if (e.AssetBundleName.Equals (assetBundleName)) {
			// Unsubscribing before continuing keeps events for later bundles from reaching this
			// finished action.
			resourcesManager.AssetBundleLoadProgress -= ResourcesManager_AssetBundleLoadProgress;
			resourcesManager.AssetBundleLoaded -= ResourcesManager_AssetBundleLoaded;
			Progress = 1;
			InvokeNextActions ();
		}

	}

}
