// Stand-in for NGUI's NGUITools (AddChild, SetChildLayer) and UIRoot.Broadcast (sends a message to every active object under a UIRoot).
using UnityEngine;

public static class NGUITools
{
    /// <summary>Instantiates the prefab under the parent, at the parent's origin, with the parent's layer.</summary>
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        var go = (GameObject)Object.Instantiate(prefab);
        go.name = prefab.name;
        if (parent != null)
        {
            var t = go.transform;
            t.parent = parent.transform;
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;
            go.layer = parent.layer;
        }
        return go;
    }

    /// <summary>Sets the layer of the transform's children, recursively.</summary>
    public static void SetChildLayer(Transform t, int layer)
    {
        for (var i = 0; i < t.childCount; i++)
        {
            var child = t.GetChild(i);
            child.gameObject.layer = layer;
            SetChildLayer(child, layer);
        }
    }
}

public class UIRoot : MonoBehaviour
{
    public static void Broadcast(string funcName, object param)
    {
        foreach (var go in Engine.LiveObjects())
        {
            if (go.activeInHierarchy && UnderRoot(go.transform))
            {
                go.SendMessage(funcName, param, SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    private static bool UnderRoot(Transform t)
    {
        return t != null && (t.GetComponent<UIRoot>() != null || UnderRoot(t.parent));
    }
}
