/// <summary>
/// Replaces every existing click or change handler with a single callback.
/// </summary>
public static class GameObjectUtility
{
    public static void SetEventDelegate(this UIButton button, EventDelegate.Callback callback)
    {
        button.onClick.Clear();
        button.onClick.Add(new EventDelegate(callback));
    }

    public static void SetEventDelegate(this UIToggle toggle, EventDelegate.Callback callback)
    {
        toggle.onChange.Clear();
        toggle.onChange.Add(new EventDelegate(callback));
    }
}
