/*
 * A free-spin intro splash. After the base show, it activates the one child object matching 10, 15
 * or 30 spins and deactivates the other two. Any other count deactivates all three.
 */
using UnityEngine;

public class FreeSpinIntro : AnimatedWinPopup
{
    [SerializeField]
    protected GameObject amount10;

    [SerializeField]
    protected GameObject amount15;

    [SerializeField]
    protected GameObject amount30;

    public override void Show(int value)
    {
        // base.Show does nothing if the splash is already shown, but the switch below still runs,
        // so the visible count follows the latest value.
        base.Show(value);
        switch (value)
        {
            case 10:
                amount10.SetActive(true);
                amount15.SetActive(false);
                amount30.SetActive(false);
                break;
            
            case 15:
                amount15.SetActive(true);
                amount10.SetActive(false);
                amount30.SetActive(false);
                break;
            
            case 30:
                amount15.SetActive(false);
                amount10.SetActive(false);
                amount30.SetActive(true);
                break;
            
            default:
                amount10.SetActive(false);
                amount15.SetActive(false);
                amount30.SetActive(false);
                break; 
        }
    }
}
