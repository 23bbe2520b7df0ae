/// <summary>
/// A card of fate that also carries a FateItem, which the coins description view reads.
/// </summary>
public class CoinsCardOfFate : CardOfFate
{
    public FateItem fateItem;
}
