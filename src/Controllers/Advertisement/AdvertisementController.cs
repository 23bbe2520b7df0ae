/*
 * Base for card presenters: the last instance to run Awake becomes the static Instance, and
 * subclasses call OnHided to pass a coin count to Hided subscribers.
 */
using System;
using UnityEngine;

public abstract class AdvertisementController : MonoBehaviour
{
    public static AdvertisementController Instance { get; private set; }

    public event Action<int> Hided; 

    public abstract void ShowCoinsAnimations(int coins);
    public abstract void ShowMiniGameAnimations();

    protected void Awake()
    {
        Instance = this;
    }

    protected void OnHided(int obj)
    {
        var handler = Hided;
        if (handler != null) {
            handler(obj);
        }
    }
}
