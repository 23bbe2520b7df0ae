/*
 * Runs a double-or-nothing minigame. StartGame stores the stake and shows it, and betLevel is
 * ignored. Clicking red or black then draws a colour. A match shows the win popup and reports
 * twice the stake. A miss shows the loss popup with the stake but reports 0.
 */
using System.Globalization;
using UnityEngine;

public class DoublerGame : Minigame
{
    #region Fields

    [SerializeField]
    protected UIButton blackButton;

    [SerializeField]
    protected UILabel coinsLabel;

    [SerializeField]
    protected UIButton redButton;

    private int coins;

    #endregion

    #region Unity

    protected void Start()
    {
        GameObjectUtility.SetEventDelegate(redButton, RedButtonClick);
        GameObjectUtility.SetEventDelegate(blackButton, BlackButtonClick);
    }

    #endregion

    #region Public

    public override void StartGame(int coins, int betLevel)
    {
        this.coins = coins;
        coinsLabel.text = coins.ToString(CultureInfo.InvariantCulture);
    }

    #endregion

    #region Privates

    private void BlackButtonClick()
    {
        Choose(1);
    }

    private void RedButtonClick()
    {
        Choose(0);
    }

    private void Choose(int color)
    {
        // The int overload of Random.Range excludes its upper bound, so the draw is 0 (red) or 1
        // (black), each with probability one half.
        if (Random.Range(0, 2) == color)
        {
            ShowResult(PopupsManager.Instance.minigameWinPopup, coins * 2, coins * 2);
        }
        else
        {
            ShowResult(PopupsManager.Instance.minigameLossPopup, coins, 0);
        }
    }

    #endregion
}
