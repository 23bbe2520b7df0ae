/*
 * Holds a game's name and icon, plus a texture kept out of serialization.
 */
using System;
using UnityEngine;

public class SyncGameInfo {
	public string name;
	public string icon;

	[NonSerialized]
	public Texture2D texture;
}
