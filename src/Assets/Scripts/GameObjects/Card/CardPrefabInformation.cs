/*
 * Serializable pair of a card GameObject and its integer key.
 */
using System;

[Serializable]
public class CardPrefabInformation
{
    public UnityEngine.GameObject card;
    public int key;
}
