/*
 * Fills a panel from a coin card: the localized description, the item's title and sprite, and a
 * coin-bonus text built from the given coin count. Clicks on the OK button are passed on as
 * OkButtonClick. Show activates the object before filling it, and Hide only deactivates it.
 */
using System;
using UnityEngine;

public class CoinsCardDescriptionView : MonoBehaviour
{
    [SerializeField]
    protected UILabel coinsBonusLabel;

    [SerializeField]
    protected UILabel descriptionLabel;

    [SerializeField]
    protected UILabel itemTitleLabel;

    [SerializeField]
    protected UIButton okButton;

    [SerializeField]
    protected UISprite itemSprite;

    public event Action OkButtonClick;

    protected void Start()
    {
        okButton.onClick.Add(new EventDelegate(OnOkButtonClick));
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void Show(CoinsCardOfFate card, int coins)
    {
        gameObject.SetActive(true);

        var localizationManager = BaseGenericSingleton<LocalizationManager>.Instance;

        descriptionLabel.text = localizationManager.GetTranslationText(card.descriptionKey);

        var fateItem = card.fateItem; 
        itemTitleLabel.text = localizationManager.GetTranslationText(fateItem.titleKey);
        itemSprite.spriteName = fateItem.spriteName;

        // The bonus is fetched as a translation object rather than plain text, so that its
        // formatted text can take the coin count.
        var coinsBonusTranslation = localizationManager.GetTranslation(fateItem.coinsBonusKey);
        coinsBonusLabel.text = coinsBonusTranslation.GetFormatedText(coins);
    }

    private void OnOkButtonClick()
    {
        // Copying the delegate before the null check keeps an unsubscribe between the check and
        // the call from causing a null invocation.
        var eh = OkButtonClick;
        if (eh != null)
        {
            eh();
        }
    }
}
