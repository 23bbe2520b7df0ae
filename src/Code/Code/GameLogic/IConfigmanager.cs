namespace GameLogic
{
    /// <summary>
    /// Named config lookups that return a string or a string[][] table.
    /// </summary>
    public interface IConfigmanager
    {
        string[][] getValues(string name);
        string getValue(string name);
        string getValue(string name, string value);
    }
}
