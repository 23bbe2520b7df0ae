using System;

public class SceneLoadingController : BaseGenericSingleton<SceneLoadingController>
{
    public event Action LevelLoaded;

    protected void OnLevelWasLoaded(int level)
    {
        var handler = LevelLoaded;
        if (handler != null)
        {
            handler();
        }
    }
}
