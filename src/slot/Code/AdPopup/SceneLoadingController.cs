/*
 * A persistent singleton that, after each scene load, waits one frame and then loads asset
 * bundles. With useLocalBundles it loads locally only. Otherwise it runs a LinearMultyAction of a
 * network load and a local load. NextActions is set to OnLevelLoaded, which raises LevelLoaded.
 */
using System;
using System.Collections;
using Dranera.Unity.Actions;

public class SceneLoadingController : BaseGenericSingleton<SceneLoadingController>
{
    public event Action LevelLoaded;

    protected void OnLevelWasLoaded(int level)
    {
        StartCoroutine(LoadAssetBundles());
    }

    private IEnumerator LoadAssetBundles()
    {
        yield return null;

        var resourcesManager = ResourcesManager.Instance;
        var gameFlow = GameContext.CurrentGameFlow;
        ExecutingAction load = new LoadAssetBundlesAction(gameFlow, resourcesManager, LoadBundleMode.Local);
        if (!Configuration.Instance.useLocalBundles)
        {
            load = new LinearMultyAction(new LoadAssetBundlesAction(gameFlow, resourcesManager, LoadBundleMode.Network), load);
        }
        load.NextActions = new ExecutingAction[] { new FunctionalityAction(OnLevelLoaded) };
        load.Execute();
    }

    private void OnLevelLoaded()
    {
        var handler = LevelLoaded;
        if (handler != null)
        {
            handler();
        }
    }
}
