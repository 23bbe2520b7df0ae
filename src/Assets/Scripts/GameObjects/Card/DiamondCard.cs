/*
 * A card whose label shows the bet's crystal price. The label is refreshed each time the card is
 * put into use and whenever the bet level changes, through a handler that Start subscribes and
 * OnDestroy removes.
 */
using System.Globalization;
using UnityEngine;

public class DiamondCard : Card
{
	[SerializeField] protected UILabel diamondsCountLabel;

	protected void Start()
	{
	    GameContext.GameLogic.Bet.LevelChanged += Bet_LevelChanged;
	}

    public override void Use()
    {
        base.Use();
        
        InitializeLabel();
    }

    protected void OnDestroy()
    {
        // The unsubscribe is skipped when GameLogic is already gone, which avoids a null reference
        // during teardown.
        if (GameContext.GameLogic != null)
        {
            GameContext.GameLogic.Bet.LevelChanged -= Bet_LevelChanged;
        }
    }

    private void Bet_LevelChanged()
    {
        InitializeLabel();
    }

    private void InitializeLabel()
    {
        if (diamondsCountLabel != null && GameContext.GameLogic != null)
        {
            diamondsCountLabel.text = GameContext.GameLogic.Bet.CrystalPrice.ToString(CultureInfo.InvariantCulture);
        }
    }
}
