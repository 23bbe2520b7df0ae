/*
 * Shows a popup that advertises the game described by SlibBridge's last sync info. Show activates
 * the popup, fills in the name and icon, plays the "Open" clip on the tryNewSlot panel and plays a
 * sound. Close runs the popup's own "Hide" clip, deactivates it and raises Hided. Install raises
 * InstallButtonClick, hides the popup and launches the sync. Subclasses override the virtual
 * handlers to add analytics events after the base behaviour.
 */
using System;
using System.Collections;
using UnityEngine;

public class BonusGamePopup : MonoBehaviour
{
    [SerializeField]
    protected UIButton closeButton;
    [SerializeField]
    protected UIButton installButton;
    [SerializeField]
    protected UITexture slotsIcon;
    [SerializeField]
    protected UILabel slotsName;
    [SerializeField]
    protected Animation tryNewSlot;

    public event Action InstallButtonClick;
    public event Action Hided;

    private void OnHided()
    {
        var handler = Hided;
        if (handler != null)
            handler();
    }

    protected void SetSyncInfo()
    {
        // If there is no sync info, the name and icon keep whatever they last showed.
        var info = SlibBridge.Instance.LastSyncInfo;
        if (info != null)
        {
            slotsName.text = info.name;
            if (info.texture != null)
            {
                slotsIcon.mainTexture = info.texture;
            }
            else
            {
                // The icon may still be loading, so a coroutine assigns it once it arrives.
                StartCoroutine(UpdateTexture(info));
            }
        }
    }

    private IEnumerator UpdateTexture(SyncGameInfo info)
    {
        // Checks once per frame until the texture exists, or until Hide stops all coroutines.
        while (info.texture == null)
        {
            yield return null;
        }
        slotsIcon.mainTexture = info.texture;
    }

    protected void FireInstallButtonClickEvent()
    {
        var handler = InstallButtonClick;
        if (handler != null)
        {
            handler();
        }
    }

    protected void Hide()
    {
        // Stops any pending icon polling and show sequence before the hide animation starts.
        StopAllCoroutines();
        StartCoroutine(AnimateAndHide(animation, "Hide"));
    }

    protected IEnumerator AnimateAndHide(Animation component, string animationName)
    {
        component.Play(animationName);
        // Waits exactly the clip's length, so code that yields on this coroutine resumes only
        // after the object is deactivated.
        yield return new WaitForSeconds(component[animationName].length);
        component.gameObject.SetActive(false);
        // Hided is raised only when the popup's own Animation finished. Hiding an inner panel, as
        // NotificationPopup does between its stages, does not report the popup as closed.
        if (component == animation)
        {
            OnHided();
        }
    }

    protected virtual void Start()
    {
        GameObjectUtility.SetEventDelegate(closeButton, OnCloseButtonClick);
        GameObjectUtility.SetEventDelegate(installButton, OnInstallButtonClick);
    }

    protected virtual void OnCloseButtonClick()
    {
        Hide();
    }

    protected virtual void OnInstallButtonClick()
    {
        // Subscribers are notified before the popup starts hiding and before the sync launches.
        FireInstallButtonClickEvent();
        Hide();
        SlibBridge.LaunchSync();
    }

    public virtual void Show()
    {
        gameObject.SetActive(true);
        SetSyncInfo();
        StartCoroutine(AnimateAndShow(tryNewSlot, "Open"));
        MasterAudio.PlaySound("Ad Popup Sound");
    }

    protected IEnumerator AnimateAndShow(Animation component, string animationName)
    {
        // The object is activated first, because an Animation on an inactive object will not play.
        component.gameObject.SetActive(true);
        component.Play(animationName);
        yield return new WaitForSeconds(component[animationName].length);
    }
}
