// Stand-in for NGUI's EventDelegate: a callback kept in lists such as UIButton.onClick and UITweener.onFinished; Execute runs a list safely while the callbacks change it.
using System.Collections.Generic;

public class EventDelegate
{
    public delegate void Callback();

    private Callback callback;

    public EventDelegate(Callback call)
    {
        callback = call;
    }

    public void Execute()
    {
        if (callback != null)
        {
            callback();
        }
    }

    /// <summary>Runs each delegate of the list that is still in it when its turn comes.</summary>
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null)
        {
            return;
        }
        foreach (var del in list.ToArray())
        {
            if (del != null && list.Contains(del))
            {
                del.Execute();
            }
        }
    }

    /// <summary>A copy bound to the cloned target when the callback's target was cloned by Instantiate.</summary>
    internal EventDelegate CloneFor(Dictionary<object, object> map)
    {
        object target;
        if (callback != null && callback.Target != null && map.TryGetValue(callback.Target, out target))
        {
            return new EventDelegate((Callback)System.Delegate.CreateDelegate(typeof(Callback), target, callback.Method));
        }
        return new EventDelegate(callback);
    }
}
