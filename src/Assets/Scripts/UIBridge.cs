/*
 * Lets other code reach the scene's bet, coins, diamonds, spin and background controllers through
 * a static instance, and shows or hides this panel by moving it.
 */
using UnityEngine;

public class UIBridge : MonoBehaviour
{
	public BetController betController;

	public CoinsController coinsController;

	public DiamondsController diamondsController;

	public SpinButtonController spinButtonController;

    public Background background;

    public static UIBridge Instance { get; private set; }

    protected void Awake()
    {
        Instance = this;
    }

	public void Show()
	{
		transform.localPosition = Vector3.zero;
	}

	public void Hide()
	{
		transform.localPosition = new Vector3(-10000, 0, 0);
	}
}
