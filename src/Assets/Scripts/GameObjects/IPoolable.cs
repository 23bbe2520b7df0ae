/*
 * A pooled object: Pool reuses it while FreeToUse and matches it by Prefab.
 */
using UnityEngine;

public interface IPoolable
{
    bool FreeToUse { get; }

    GameObject Prefab { get; set; }

    void Use();

    void Free();
}
