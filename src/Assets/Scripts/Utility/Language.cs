public enum Language
{
    English = 0
}
