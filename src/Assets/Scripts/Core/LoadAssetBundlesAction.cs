/*
 * Loads a set of asset bundles as one action. Both constructors reduce the given names to those
 * ResourcesManager reports as needing a load. They then build one CheckAssetBundleAction per name
 * and wrap them in a LinearMultyAction, or use an empty FunctionalityAction when nothing is
 * needed. Execute and NextActions forward to that inner action, so next actions set on this object
 * are held and run by the inner one. Progress averages the children's progress.
 */
using System.Collections.Generic;
using Dranera.Unity.Actions;
using UnityEngine;

public sealed class LoadAssetBundlesAction : ExecutingAction
{
	private readonly LoadBundleMode mode;
	private ExecutingAction executingAction;

	private bool allLoaded;

	private readonly List<CheckAssetBundleAction> assetBundleActions = new List<CheckAssetBundleAction>();

	public LoadAssetBundlesAction (IEnumerable<string> assetBundles, ResourcesManager resourcesManager, LoadBundleMode mode)
	{
		this.mode = mode;
		// The filter runs at construction, and each CheckAssetBundleAction asks again when it
		// executes, so a bundle that finishes loading in between is skipped with progress 1.
		var needToLoad = GetNeededAssetBundles (assetBundles, resourcesManager, mode);
		LoadAssetBundles (needToLoad, resourcesManager);
	}

	public LoadAssetBundlesAction (IAssetBundleDependent assetBundleRequired, ResourcesManager resourcesManager, LoadBundleMode mode)
	{
		this.mode = mode;
		var assetBundles = assetBundleRequired.AssetBundles.GetAll();

		var needToLoad = GetNeededAssetBundles (assetBundles, resourcesManager, mode);
		LoadAssetBundles (needToLoad, resourcesManager);
	}

	#region ExecutingAction members

	/// <summary>
	/// The inner action is always assigned by LoadAssetBundles in either constructor, so this
	/// forwarding works as soon as construction ends.
	/// </summary>
	public override ExecutingAction[] NextActions {
		get {
			return executingAction.NextActions;
		}
		set {
			executingAction.NextActions = value;
		}
	}

	#endregion

	public float Progress
	{
		get
		{
			// allLoaded is set only when no bundle needed loading.
			if (allLoaded)
			{
				return 1;
			}

			if (assetBundleActions.Count == 0)
			{
				return 0;
			}

			// Each child weighs equally: with four bundles at progress 1, 0.5, 0 and 0, the result
			// is 0.25 + 0.125 = 0.375.
			var onePieceValue = 1f/assetBundleActions.Count;
			var result = 0f;

			foreach (var bundleAction in assetBundleActions)
			{
				result += bundleAction.Progress*onePieceValue;
			}

			return result;
		}
	}

	public override void Execute ()
	{
		executingAction.Execute ();
	}

	private IList<string> GetNeededAssetBundles (IEnumerable<string> assetBundles, ResourcesManager resourcesManager, LoadBundleMode mode)
	{
		var needToLoad = new List<string> ();

		foreach (var bundle in assetBundles) {
			if (resourcesManager.IsAssetBundleNeedToBeLoaded (bundle, mode)) {
				needToLoad.Add (bundle);
			}
		}

		return needToLoad;
	}

	private void LoadAssetBundles (IList<string> assetBundles, ResourcesManager resourcesManager)
	{
		var assetBundlesCount = assetBundles.Count;
		if (assetBundlesCount == 0) {
			allLoaded = true;
			executingAction = new FunctionalityAction (null);
			return;
		}
		var loadBundleActions = new ExecutingAction[assetBundlesCount];
		for (int i = 0; i < assetBundlesCount; i++) {
			var action = new CheckAssetBundleAction (assetBundles [i], resourcesManager, mode);
			loadBundleActions [i] = action;
			assetBundleActions.Add (action);
		}

		executingAction = new LinearMultyAction (loadBundleActions);
	}




}
