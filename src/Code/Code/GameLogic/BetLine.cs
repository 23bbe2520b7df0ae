/*
 * Holds the "betline" section of a configuration as integers.
 */
namespace GameLogic
{
    public class BetLine
    {
        private int[][] betCfg;

        public void readConfig(IConfigmanager cm)
        {
            betCfg = Util.a_intval(cm.getValues("betline"));
        }

        public int[][] getBetCfg()
        {
            // Null until readConfig has run.
            return betCfg;
        }
    }
}
