/// <summary>
/// Picks a random element of an array through MathUtility.
/// </summary>
public static class ArrayExtensions
{
    public static T SelectRandomValue<T>(this T[] values)
    {
        return MathUtility.SelectRandomValue(values);
    }
}
