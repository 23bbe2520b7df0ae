/*
 * Splits each config line at its first '=' into a trimmed key and an untrimmed value; lines
 * without a key are skipped, and the section passes through unchanged.
 */
namespace GameLogic
{
    public class Configmanager_ini : Configmanager
    {
        public Configmanager_ini(IIOService iioService, string name)
            : base(iioService, name)
        {
        }

        protected override string readLine(string section, string line)
        {
            int index = line.IndexOf('=');
            if (index > 0)
            {
                addValue(line.Substring(0, index).Trim(), line.Substring(index + 1));
            }
            return section;
        }
    }
}
