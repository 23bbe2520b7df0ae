/*
 * Keeps instances of prefabs for reuse. GetObject returns a free item made from the same prefab,
 * or instantiates a new one, and marks it used. Items go back by their own Free. Destroyed items
 * are dropped from the list on each lookup.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

public class Pool<T> where T : Component, IPoolable
{
    #region Fields

    private readonly List<T> objects;

    #endregion

    #region Constructors

    public Pool(int capacity)
    {
        objects = new List<T>(capacity);
    }

    #endregion

    #region Public Methods

    public T GetObject(GameObject prefab)
    {
        if (prefab == null)
        {
            // A null prefab throws rather than instantiating.
            throw new ArgumentNullException("prefab");
        }

        var item = FindFreeObject(prefab);
        if (item == null)
        {
            item = CreateObject(prefab);
        }

        item.Use();

        return item;
    }

    #endregion

    #region Private Methods

    private T CreateObject(GameObject prefab)
    {
        var instance = (GameObject)Object.Instantiate(prefab);
        // Unity gives new instances a "(Clone)" suffix; the prefab's name is kept instead.
        instance.name = prefab.name;

        var item = instance.GetComponent<T>();
        if (item == null)
        {
            // The instance is destroyed before throwing, so a bad prefab leaves nothing behind.
            Object.Destroy(instance);
            throw new Exception(string.Format("Prefab {0} has no {1} component", prefab.name, typeof(T).Name));
        }

        // Recorded so FindFreeObject can match items to the prefab they came from.
        item.Prefab = prefab;
        objects.Add(item);

        return item;
    }

    private T FindFreeObject(GameObject prefab)
    {
        // Unity's == reports destroyed objects as null, so destroyed items are dropped here.
        objects.RemoveAll(item => item == null);

        foreach (var item in objects)
        {
            if (item.FreeToUse && item.Prefab == prefab)
            {
                return item;
            }
        }

        return null;
    }

    #endregion
}
