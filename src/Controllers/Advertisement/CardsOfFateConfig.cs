/// <summary>
/// Holds a card's name and description keys and its sprite name.
/// </summary>
public class CardOfFate
{
    public string descriptionKey;
    public string nameKey;
    public string spriteName;
}

public class CardsConfig
{
    public CardOfFate[] bonusGameCards;
    public CoinsCardOfFate[] coinsCards;
}
