/*
 * UI component that shows the coin balance on an odometer and the current win on a label, driven
 * by a Coins logic object passed to Initialize, which must run before the other methods because
 * they read it. Initialize also subscribes to the level popup's CoinsChanged to refresh the
 * odometer, and OnDestroy unsubscribes. The double button starts a doubler minigame with the
 * current win; its finish handler hands the result back to the coins logic, destroys the game and
 * shows the new win. ShowCoinsMoving, wrapped as an action, plays the coin animation, waits, then
 * finishes the win operation and refreshes the view.
 */
using System.Collections;
using System.Globalization;
using Dranera.Unity.Actions;
using UnityEngine;
using GameLogic;
using System.Collections.Generic;

public class CoinsController : MonoBehaviour {
	
	#region Fields
	[SerializeField]
	protected float animationDuration;

	[SerializeField]
	protected BuyCoinsController buyCoinsController;

	[SerializeField]
	protected CoinsAnimation coinsAnimation;

	[SerializeField]
	protected ParticleSystem coinsFX;

	[SerializeField]
	protected float delayBeforeFX;

	[SerializeField]
	protected DoublerButtonController doubleButton;

	/// <summary>
	/// The gift coins controller.
	/// </summary>
	[SerializeField]
	protected GiftCoinsController giftCoinsController;

	[SerializeField]
	protected Odometer odometer;

	[SerializeField]
	protected UILabel winLabel;

	/// <summary>
	/// The coins logic.
	/// Not owner.
	/// </summary>
	private Coins coins;

	/// <summary>
	/// Last value written to the win label; TryEnableDoubleButton requires it to be positive.
	/// </summary>
	private int winLabelValue;

	#endregion

	#region Unity
	protected void OnDestroy()
	{
		PopupsManager.Instance.levelPopup.CoinsChanged -= this.LevelPopup_CoinsChanged;
	}

	protected void Start()
	{
		// The button stays disabled until TryEnableDoubleButton finds a win that can be doubled.
		this.doubleButton.IsEnabled = false;
		this.doubleButton.Click += this.OnDoubleButtonClick;
	}
	#endregion

	#region Public
	public void AddCoins(int value)
	{
		this.coins.Add(value);
		this.ShowAddCoinsAnimation();
	}

    public Dranera.Unity.Actions.ExecutingAction GetShowCoinsMovingAction(List<GameTotalWinRecord> gameClassWin)
	{
        // The coroutine runs on this component, so it stops if the component is destroyed.
        return new CoroutineAction(this, this.ShowCoinsMoving(gameClassWin));
	}

	public void Initialize(Coins coinsLogic)
	{
		this.coins = coinsLogic;
		this.odometer.InitializeValue(this.coins.Value);
		this.SetWinText(coins.CurrentWin);

		this.giftCoinsController.Initialize(this.coins);
		PopupsManager.Instance.levelPopup.CoinsChanged += this.LevelPopup_CoinsChanged;
	}

	public void ShowAddCoinsAnimation()
	{
		MasterAudio.PlaySound(Constants.Audio.FX_COIN_ADD);
		this.coinsFX.Play();
		this.UpdateView();
	}

	public void ShowOutOfCoinsPopup()
	{
		buyCoinsController.ShowOutOfCoinsPopup();
	}

	/// <summary>
	/// Enables only when the feature is on, value is true, both the logic's win and the shown win
	/// are positive, and the doubler has not been played; e.g. a win of 50 with DoubleGamePlayed
	/// true leaves the button disabled.
	/// </summary>
	public void TryEnableDoubleButton(bool value) {
		if (Configuration.Instance.enableDoubleGame) {
			if (value)
			{
				if (coins.CurrentWin > 0 && this.winLabelValue > 0 && !coins.DoubleGamePlayed)
				{
					this.doubleButton.IsEnabled = true;
				} else {
					this.doubleButton.IsEnabled = false;
				}
			} else {
				this.doubleButton.IsEnabled = false;
			}
		} else {
			if (this.doubleButton.IsEnabled) {
				this.doubleButton.IsEnabled = false;
			}
		}
	}

	public void UpdateView()
	{
		int coinsValues = this.coins.Value;
		// The odometer only animates upward: with target 500 and balance 300 it jumps straight to
		// 300, while a balance of 700 counts up to it.
		if (this.odometer.TargetValue > coinsValues)
		{
			this.odometer.InitializeValue (coinsValues);
		} else {
			this.odometer.UpdateValue(coinsValues);
		}
	}

	public void UpdateWinResult()
	{
		SetWinText(this.coins.CurrentWin);
	}
	#endregion

	#region Privates

	/// <summary>
	/// The result goes to the coins logic first, then the button is disabled, the handler removed
	/// and the game destroyed before the label shows the doubled amount.
	/// </summary>
	private void Doubler_Finish (object sender, MiniGameFinishEventArgs e)
	{
		this.coins.FinishDoublerGame (e.Coins);

		TryEnableDoubleButton (false);
		var currentGameActor = (IMinigame)sender;
		currentGameActor.Finish -= this.Doubler_Finish;
		MinigamesManager.Instance.DestroyGame(currentGameActor);

		SetWinText(e.Coins);

		if (e.Coins > 0)
		{
			ShowAddCoinsAnimation ();
		}
	}

	private void LevelPopup_CoinsChanged ()
	{
		UpdateView();
	}

	private void OnDoubleButtonClick()
	{
		var minigameManager = MinigamesManager.Instance;
		// Only one minigame may exist at a time, so clicks while one is open are ignored.
		if (!minigameManager.MinigameCreated) {
			var game = minigameManager.CreateDoublerGame();
			game.Finish += this.Doubler_Finish;
			game.StartGame(coins.CurrentWin, 0);
			coins.StartDoublerGame();
			this.UpdateView();
		}
	}

	private void FinishOperationAnimation(int id)
	{
		MasterAudio.PlaySound(Constants.Audio.FX_COIN_ADD);
		this.coinsFX.Play(withChildren: true);
		this.coins.FinishOperation(id);
		this.UpdateView();
	}


	private void SetWinText(int value)
	{
		this.winLabelValue = value;
		this.winLabel.text = value.ToString(CultureInfo.InvariantCulture);
	}

    private IEnumerator ShowCoinsMoving(List<GameTotalWinRecord> gameClassWin)
	{
		// An id of zero or less means there is no win to show, and the coroutine ends at once
		// without animation.
		int id = this.coins.StartCoinsWin();
		if (id > 0)
		{
			this.coinsAnimation.Show(gameClassWin);
			yield return new WaitForSeconds(delayBeforeFX);
			this.FinishOperationAnimation(id);
			// Waiting here keeps the action running until the coin animation has played out.
			yield return new WaitForSeconds(animationDuration);
		}
	}

	#endregion
}
