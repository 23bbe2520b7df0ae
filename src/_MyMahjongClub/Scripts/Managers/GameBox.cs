/*
 * Runs a pick-a-box minigame. StartGame deals the prizes, each scaled by betLevel, into a random
 * order and ignores coins. Clicking a box shows the win popup with that box's prize as both the
 * shown and the reported amount.
 */
using UnityEngine;

public class GameBox : Minigame
{
    #region Fields

    [SerializeField]
    protected UIButton[] boxButtons;

    [SerializeField]
    protected int[] boxCoins = { 50, 100, 200 };

    private int[] boxes;

    #endregion

    #region Unity

    protected void Start()
    {
        for (var i = 0; i < boxButtons.Length; i++)
        {
            var box = i;
            GameObjectUtility.SetEventDelegate(boxButtons[i], () => OpenBox(box));
        }
    }

    #endregion

    #region Public

    public override void StartGame(int coins, int betLevel)
    {
        boxes = new int[boxCoins.Length];
        for (var i = 0; i < boxCoins.Length; i++)
        {
            // This is an inside-out Fisher–Yates shuffle: prize i goes to a random slot j ≤ i, and
            // whatever sat at j moves to i. For example, with betLevel 2 the boxes hold 100, 200
            // and 400 in an order drawn uniformly.
            var j = Random.Range(0, i + 1);
            boxes[i] = boxes[j];
            boxes[j] = boxCoins[i] * betLevel;
        }
    }

    #endregion

    #region Privates

    private void OpenBox(int box)
    {
        ShowResult(PopupsManager.Instance.minigameWinPopup, boxes[box], boxes[box]);
    }

    #endregion
}
