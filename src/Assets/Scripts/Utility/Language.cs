/// <summary>
/// The two languages, with fixed values 0 and 1.
/// </summary>
public enum Language
{
    English = 0,
    Russian = 1
}
