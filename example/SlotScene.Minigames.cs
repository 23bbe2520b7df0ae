/*
 * Builds the minigames and serves them as a bundle. A MinigamesManager on the given object is
 * pointed at the scene's MinigamesRoot. Two prefabs are built in code and registered in an
 * AssetBundle named "minigames.unity3d". One is the double-up game, with a coin label and "red"
 * and "black" buttons; the other is the box game, with buttons "box 1" to "box 3". The bundle name
 * is a bundle Name plus the ".unity3d" that AssetBundleData.GetBundlePath adds.
 */
using UnityEngine;

namespace MultiSlot.Example
{
    // The minigames' prefabs in the shipped minigames bundle, as the editor builds it: the double-up game (red or black)
    // and the bonus box game (three boxes).
    public partial class SlotScene
    {
        private void BuildMinigames(GameObject go)
        {
            Add<MinigamesManager>(go, "minigamesRoot", Child(Root, "MinigamesRoot"));
            var bundle = new AssetBundle();
            bundle.AddAsset("DoublerGame", DoublerGamePrefab());
            bundle.AddAsset("GameBox", GameBoxPrefab());
            // Registered under the file name, so a lookup must use "minigames.unity3d" including
            // the extension.
            AssetBundle.Register("minigames.unity3d", bundle);
        }

        private GameObject DoublerGamePrefab()
        {
            var go = new GameObject("DoublerGame");
            var view = Child(go, "DoublerGameView");
            Add<DoublerGame>(go, "view", view, "coinsLabel", Widget<UILabel>(view, "DoubleCoins"),
                "redButton", Button(view, "red", null), "blackButton", Button(view, "black", null));
            return Prefab(go);
        }

        private GameObject GameBoxPrefab()
        {
            var go = new GameObject("GameBox");
            var view = Child(go, "GameBoxView");
            var boxes = new UIButton[3];
            // Three boxes; button names count from 1 while the array counts from 0.
            for (var box = 0; box < boxes.Length; box++)
            {
                boxes[box] = Button(view, "box " + (box + 1), null);
            }
            Add<GameBox>(go, "view", view, "boxButtons", boxes);
            return Prefab(go);
        }
    }
}
