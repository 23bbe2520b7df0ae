/*
 * Plain data holding localization keys and a sprite name for one reward item.
 */
using UnityEngine;

public class FateItem
{
    public string coinsBonusKey;
    public string spriteName;
    public string titleKey;
}
