/*
 * In Start, replaces the click handlers of every child named exactly "Button", including inactive
 * ones. A click then raises BuyCoinsButtonClick and afterwards runs the base popup's ButtonClick.
 */
using System;

public class OutOfCoinsPopup : PopupWithButton
{
    public event Action BuyCoinsButtonClick;

    protected void Start()
    {
        var buttons = GetComponentsInChildren<UIButton>(true);
        foreach (var uiButton in buttons)
        {
            if (uiButton.gameObject.name.Equals("Button"))
            {
                // Clearing first drops any handlers already set on the button, so only
                // BuyCoinsClick runs.
                uiButton.onClick.Clear();
                uiButton.onClick.Add(new EventDelegate(BuyCoinsClick));    
            }
        }
    }

    private void OnButtonClick()
    {
        var eh = BuyCoinsButtonClick;
        if (eh != null)
        {
            eh();
        }
    }

    public void BuyCoinsClick()
    {
        OnButtonClick();
        ButtonClick();
    }
}
