/*
 * Runs a two-stage bonus popup. The first stage shows the bonus amount and counts an odometer up
 * to the coin total, keeping OK hidden until the count ends. On OK, if sync data is ready (always
 * in the editor), the bonus panel closes and the inherited ad panel opens. Otherwise preloading
 * stops and the popup hides. Each show, second show, install and cancel sends an analytics event
 * named with the current turn, using codes 4 to 7.
 */
using System;
using System.Collections;
using System.Globalization;
using UnityEngine;

public class NotificationPopup : BonusGamePopup
{
    [SerializeField]
    protected UILabel additionalCoins;
    [SerializeField]
    protected Odometer coinsOdometer;
    [SerializeField]
    protected UIButton okButton;
    [SerializeField]
    protected Animation youGotBonus;

    public event Action OkButtonClick;

    protected void FireOkButtonClickEvent()
    {
        var handler = OkButtonClick;
        if (handler != null)
        {
            handler();
        }
    }

    protected override void Start()
    {
        base.Start();
        GameObjectUtility.SetEventDelegate(okButton, OnOkButtonClick);
    }

    private IEnumerator ShowOdometer(int coins)
    {
        okButton.gameObject.SetActive(false);
        coinsOdometer.AnimationTime = 3;
        coinsOdometer.ShowNumber(coins);
        // Waits the same three seconds as the odometer's animation time, so OK reappears when the
        // count ends.
        yield return new WaitForSeconds(3);
        okButton.gameObject.SetActive(true);
    }

    /// <summary>
    /// Bypasses base.Show, so the ad info is not filled in until Rotate calls SetSyncInfo.
    /// </summary>
    public void Show(int coins, int bonusCoins)
    {
        gameObject.SetActive(true);
        StartCoroutine(AnimateAndShow(youGotBonus, "Open"));
        // Keeps the ad panel hidden while the bonus stage is showing.
        tryNewSlot.gameObject.SetActive(false);
        string coinsString = bonusCoins.ToString(CultureInfo.InvariantCulture);
        additionalCoins.text = coinsString;
        StartCoroutine(ShowOdometer(coins));
        MasterAudio.PlaySound(Constants.Audio.NOTIFICATION_POPUP_1);
        var spin = GameContext.GameLogic.Turn;
        // For example, on turn 12 the event is named "Notif_Ad_Show_12".
        SlibBridge.SendEvent(string.Format("Notif_Ad_Show_{0}", spin), 4);
    }

    protected override void OnCloseButtonClick()
    {
        base.OnCloseButtonClick();
        var spin = GameContext.GameLogic.Turn;
        SlibBridge.SendEvent(string.Format("Notif_Ad_Cancel_{0}", spin), 6);
    }

    protected override void OnInstallButtonClick()
    {
        base.OnInstallButtonClick();
        var spin = GameContext.GameLogic.Turn;
        SlibBridge.SendEvent(string.Format("Notif_Ad_Click_{0}", spin), 5);
    }

    private void OnOkButtonClick()
    {
        FireOkButtonClickEvent();
        if (Application.isEditor || SlibBridge.Instance.IsSyncDataReady())
        {
            StartCoroutine(Rotate());
        }
        else
        {
            SlibBridge.Instance.StopPreload();
            Hide();
        }
    }

    private IEnumerator Rotate()
    {
        // Each step is yielded, so the ad info, sound and open animation start only after the
        // bonus panel has fully closed and been deactivated.
        yield return StartCoroutine(AnimateAndHide(youGotBonus, "Close"));
        SetSyncInfo();
        MasterAudio.PlaySound(Constants.Audio.NOTIFICATION_POPUP_2);
        yield return StartCoroutine(AnimateAndShow(tryNewSlot, "Open"));
        var spin = GameContext.GameLogic.Turn;
        // This is sent after the ad panel's open clip has finished.
        SlibBridge.SendEvent(string.Format("Notif_Ad_Show_Second_{0}", spin), 7);
    }
}
