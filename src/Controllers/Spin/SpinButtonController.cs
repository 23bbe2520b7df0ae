/*
 * Tracks whether the spin button was clicked: a click sets Pressed and calls
 * TryEnableDoubleButton(false) on the coins controller, while disabling the button clears Pressed.
 */
using UnityEngine;

public class SpinButtonController : MonoBehaviour
{
    [SerializeField]
    protected UIButton button;

    public bool IsButtonEnable
    {
        get { return button.isEnabled; }
        set
        {
            button.isEnabled = value;
            if (!value) {
                Pressed = false;
            }
        }
    }

    public bool Pressed { get; set; }

    protected void Start()
    {
        button.SetEventDelegate(OnButtonClick);
    }

    private void OnButtonClick()
    {
        UIBridge.Instance.coinsController.TryEnableDoubleButton(false);

        Pressed = true;
    }
}
