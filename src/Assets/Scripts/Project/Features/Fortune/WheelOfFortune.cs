/*
 * Runs a three-ring prize wheel. A show call picks coins mode or bonus-game mode and plays the
 * intro. The player's click then spins the rings through chained coroutines. Initialize fills the
 * sector labels with prizes scaled from the max bet. Each ring rotation writes the shared coins
 * field for where that ring stops, so the last write in a chain decides the payout. Coins mode
 * ends in the win popup and bonus mode in the bonus game popup; when that popup closes, its
 * handler unsubscribes itself, hides the view and reports coins through OnHided.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class WheelOfFortune : AdvertisementController
{
    [SerializeField]
    protected UIButton button;
    private Transform buttonTransform;

    [SerializeField]
    protected GameObject circle1;

    [SerializeField]
    protected GameObject circle2;

    [SerializeField]
    protected GameObject circle3;

    [SerializeField]
    protected Animation mainAnimation;

    [SerializeField]
    protected UILabel megaBonus;

    [SerializeField]
    protected UILabel[] sectors1;

    [SerializeField]
    protected UILabel[] sectors2;

    [SerializeField]
    protected UILabel[] sectors3;

    [SerializeField]
    protected UILabel[] sectors4;

    [SerializeField]
    protected UILabel[] sectors5;

    [SerializeField]
    protected UILabel[] sectors6;

    [SerializeField]
    protected GameObject view;

    private BonusGamePopup bonusGamePopup;
    /// <summary>
    /// Payout for the current round. It is overwritten by each ring rotation and by
    /// ActivateMegaBonus, then read by WinCoins and by Hide.
    /// </summary>
    private int coins;
    /// <summary>
    /// Set by the two show methods and read at click time to choose between CoinsGame and
    /// BonusGame.
    /// </summary>
    private Mode currentMode;
    /// <summary>
    /// Seven prize amounts: indices 0 to 5 feed the six sector label groups and index 6 is the mega
    /// bonus.
    /// </summary>
    private int[] prizes;
    private WinPopup winPopup;

    public override void ShowCoinsAnimations(int value)
    {
        currentMode = Mode.Coins;
        StartCoroutine(Intro());
    }

    public override void ShowMiniGameAnimations()
    {
        currentMode = Mode.Game;
        StartCoroutine(Intro());
    }

    protected void Start()
    {
        button.SetEventDelegate(ButtonClick);
        winPopup = PopupsManager.Instance.winPopup;
        bonusGamePopup = PopupsManager.Instance.bonusGamePopup;

        buttonTransform = button.transform;
    }

    private void BonusGamePopup_Hided()
    {
        // The handler removes itself before hiding, so it runs once per round and subscriptions do
        // not pile up over later rounds.
        bonusGamePopup.Hided -= BonusGamePopup_Hided;
        Hide();
    }

    private void WinPopup_HideWinPopup(object sender, WinPopup.HideWinPopupArgs e)
    {
        winPopup.HideWinPopup -= WinPopup_HideWinPopup;
        Hide();
    }

    private IEnumerator ActivateCircle1()
    {
        // Stopping circle2 on its arrow sets coins to 0, and only then does the animation hand
        // play on to circle1.
        yield return StartCoroutine(RotateCircle2Coroutine(Circle21.Arrow));

        mainAnimation.Play("ActiveCircle1");
        MasterAudio.PlaySound("Wheel Stop Sound");
        MasterAudio.PlaySound("Next Wheel Sound");
    }

    private IEnumerator ActivateCircle2()
    {
        // Circle3 must stop on an arrow slot before circle2 becomes active. The wait lets the
        // ActiveCircle2 clip finish before any following spin begins.
        yield return StartCoroutine(RotateCircle3Coroutine(Circle3.Arrow));

        mainAnimation.Play("ActiveCircle2");
        MasterAudio.PlaySound("Wheel Stop Sound");
        MasterAudio.PlaySound("Next Wheel Sound");

        yield return new WaitForSeconds(mainAnimation["ActiveCircle2"].length);
    }

    private IEnumerator ActivateMegaBonus()
    {
        yield return StartCoroutine(RotateCircle1Coroutine(Circle21.Arrow));

        mainAnimation.Play("ActiveMegaBonus");
        MasterAudio.PlaySound("Wheel Stop Sound");

        // This assignment must come after the rotation, because RotateCircle1Coroutine with Arrow
        // sets coins to 0; reversing the two would pay nothing.
        coins = prizes[6];
        yield return new WaitForSeconds(mainAnimation["ActiveMegaBonus"].length);
    }

    private IEnumerator BonusGame()
    {
        yield return StartCoroutine(RotateCircle3Coroutine(Circle3.Bonus));
        MasterAudio.PlaySound("Wheel Stop Sound");

        bonusGamePopup.Show();
        bonusGamePopup.Hided += BonusGamePopup_Hided;
    }

    private void ButtonClick()
    {
        RotateWheel();
        // Moves the button 10000 units along local x as soon as the spin starts.
        buttonTransform.localPosition = new Vector3(10000, 0, 0);
    }

    private IEnumerator CoinsGame()
    {
        yield return StartCoroutine(ActivateCircle2());

        var values = GameContext.GameLogic.WheelOfFortune;
        // Example: if values holds 50 and 30, a roll of 40 pays on circle2, a roll of 70 pays on
        // circle1, and a roll of 90 reaches the mega bonus.
        var value = MathUtility.GetRandom(0, 100);

        if (value <= values[0])
        {
            yield return StartCoroutine(CoinsOnCircle2());
        }
        else if (value <= values[0] + values[1])
        {
            yield return StartCoroutine(CoinsOnCircle1());
        }
        else
        {
            yield return StartCoroutine(ActivateCircle1());
            yield return StartCoroutine(ActivateMegaBonus());
        }

        WinCoins();
    }

    private IEnumerator CoinsOnCircle1()
    {
        yield return StartCoroutine(ActivateCircle1());

        // Circle1 pays prizes[3] to prizes[5]. ActivateCircle1 has already stopped circle2 on its
        // arrow, which set coins to 0, and this rotation then overwrites coins.
        var element = MathUtility.SelectRandomValue(Circle21.Coins1, Circle21.Coins2, Circle21.Coins3);

        yield return StartCoroutine(RotateCircle1Coroutine(element));

        yield return new WaitForSeconds(1);
    }

    private IEnumerator CoinsOnCircle2()
    {
        // Circle2 pays the lowest three prizes, prizes[0] to prizes[2], so no other ring spins on
        // this path.
        var element = MathUtility.SelectRandomValue(Circle21.Coins1, Circle21.Coins2, Circle21.Coins3);

        yield return StartCoroutine(RotateCircle2Coroutine(element));

        yield return new WaitForSeconds(1);
    }

    private void Hide()
    {
        // Switches the playlist back to the regular music that Intro replaced.
        BaseGenericSingleton<AudioManager>.Instance.ChangePlaylist(Constants.Audio.MUSIC);
        view.SetActive(false);
        OnHided(coins);
    }

    private void Initialize(int maxBet)
    {
        // Example: a maxBet of 100 gives 50, 100, 150, 200, 250, 300 and 500. Integer division and
        // the int casts round down, so a maxBet of 5 gives 2 and 7 for the first and third prizes.
        prizes = new[]
                 {maxBet/2, maxBet, (int) (maxBet*1.5f), maxBet*2, (int) (maxBet*2.5f), maxBet*3, maxBet*5};

        InitializeSectors(sectors1, prizes[0]);
        InitializeSectors(sectors2, prizes[1]);
        InitializeSectors(sectors3, prizes[2]);
        InitializeSectors(sectors4, prizes[3]);
        InitializeSectors(sectors5, prizes[4]);
        InitializeSectors(sectors6, prizes[5]);

        megaBonus.text = prizes[6].ToString(CultureInfo.InvariantCulture);
    }

    private void InitializeSectors(IEnumerable<UILabel> sectors, int value)
    {
        var text = value.ToString(CultureInfo.InvariantCulture);
        foreach (var label in sectors)
        {
            label.text = text;
        }
    }

    private IEnumerator Intro()
    {
        BaseGenericSingleton<AudioManager>.Instance.ChangePlaylist(Constants.Audio.WHEEL_OF_FORTUNE);
        
        view.SetActive(true);
        button.isEnabled = false;

        Initialize(GameContext.GameLogic.Bet.MaxBet);

        mainAnimation.Play("Intro");
        yield return new WaitForSeconds(mainAnimation["Intro"].length);
        button.isEnabled = true;
    }

    private IEnumerator RotateCircle1Coroutine(Circle21 element)
    {
        // The spin lasts 10 to 15 seconds over four full turns (-1440 degrees) plus an offset.
        // Each coin tier sits at several offsets, one of which is picked, and coins is set to that
        // tier's prize for circle1.
        var time = UnityEngine.Random.Range(10f, 15f);
        var angle = -1440f;
        switch (element)
        {
            case Circle21.Coins1:
                angle += MathUtility.SelectRandomValue(-120, -30, 60, 150, 240);
                coins = prizes[3];
                break;

            case Circle21.Coins2:
                angle += MathUtility.SelectRandomValue(-150, -60, 30, 120);
                coins = prizes[4];
                break;

            case Circle21.Coins3:
                angle += MathUtility.SelectRandomValue(-90, 0, 180);
                coins = prizes[5];
                break;

            case Circle21.Arrow:
                angle += 90;
                coins = 0;
                break;
            default:
                throw new ArgumentOutOfRangeException("element");
        }

        yield return StartCoroutine(StartTween(circle1, time, angle));
    }

    private IEnumerator RotateCircle2Coroutine(Circle21 element)
    {
        var time = UnityEngine.Random.Range(10f, 15f);
        // This works like circle1 with different offsets, and here the tiers map to prizes[0] to
        // prizes[2].
        var angle = -1440f;
        switch (element)
        {
            case Circle21.Coins1:
                angle += MathUtility.SelectRandomValue(-135, -120, -75, -30, 30, 75, 120);
                coins = prizes[0];
                break;

            case Circle21.Coins2:
                angle += MathUtility.SelectRandomValue(-150, -105, -45, 15, 60, 105);
                coins = prizes[1];
                break;

            case Circle21.Coins3:
                angle += MathUtility.SelectRandomValue(-120, -60, -15, 45, 135, 195);
                coins = prizes[2];
                break;

            case Circle21.Arrow:
                angle += MathUtility.SelectRandomValue(-180, -90, 0, 90, 180);
                coins = 0;
                break;
            default:
                throw new ArgumentOutOfRangeException("element");
        }

        yield return StartCoroutine(StartTween(circle2, time, angle));
    }

    private IEnumerator RotateCircle3Coroutine(Circle3 element)
    {
        var time = UnityEngine.Random.Range(10f, 15f);
        // The angle is negated when the tween starts, so circle3 turns the opposite way. Bonus
        // stops fall on multiples of 36 degrees and arrow stops 18 degrees past them. For example,
        // GetRandom returning 2 gives 1512 for bonus or 1530 for arrow.
        var angle = 1440f;
        switch (element)
        {
            case Circle3.Bonus:
                angle += MathUtility.GetRandom(0, 3)*18*2;
                break;

            case Circle3.Arrow:
                angle += MathUtility.GetRandom(0, 3)*18*2 + 18;
                break;

            default:
                throw new ArgumentOutOfRangeException("element");
        }

        yield return StartCoroutine(StartTween(circle3, time, -angle));
    }

    private void RotateWheel()
    {
        switch (currentMode)
        {
            case Mode.Coins:
                StartCoroutine(CoinsGame());
                break;
            
            case Mode.Game:
                StartCoroutine(BonusGame());
                break;
            
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    private IEnumerator StartTween(GameObject circle, float time, float angle)
    {
        // Three phases that add up to time: 1 second linear toward 2 degrees, then time-2 seconds
        // easing out from 2 to angle-2, then 1 second easing in to angle. For example, a time of
        // 12 gives 1 + 10 + 1 seconds.
        var tween = TweenRotationZ.Begin(circle, 1, 2);
        tween.method = UITweener.Method.Linear;
        yield return new WaitForSeconds(1);

        tween = TweenRotationZ.Begin(circle, time - 2, angle - 2);
        tween.from = 2;
        tween.method = UITweener.Method.EaseOut;
        yield return new WaitForSeconds(time - 2);

        tween = TweenRotationZ.Begin(circle, 1, angle);
        tween.from = angle - 2;
        tween.method = UITweener.Method.EaseIn;
        yield return new WaitForSeconds(1);
    }

    private void WinCoins()
    {
        MasterAudio.PlaySound("Wheel Stop Sound");
        // The hide handler is attached after the popup is told to show, and it fires Hide once the
        // popup closes.
        winPopup.FreeSpinsOutro(coins);
        winPopup.HideWinPopup += WinPopup_HideWinPopup;
    }

    #region Nested type: Circle21

    /// <summary>
    /// Stop targets for circle1 and circle2: three coin tiers, whose prize depends on the ring, and
    /// an arrow that pays 0 and passes play on.
    /// </summary>
    private enum Circle21
    {
        Coins1,
        Coins2,
        Coins3,
        Arrow
    }

    #endregion

    #region Nested type: Circle3

    private enum Circle3
    {
        Bonus,
        Arrow
    }

    #endregion

    #region Nested type: Mode

    private enum Mode
    {
        Coins,
        Game
    }

    #endregion
}
