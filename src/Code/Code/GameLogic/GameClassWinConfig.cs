/*
 * Holds one int for each of six win classes, plus an average and a percentage double for each of
 * those classes and for freespin and normal play. Only the int group has no freespin or normal
 * entry.
 */
namespace GameLogic
{
    public struct GameClassWinConfig
    {
        public int cwSmall;
        public int cwMedium;
        public int cwBig;
        public int cwExtraBig;
        public int cwUltraBig;
        public int cw5OfKind;

        public double avgSmall;
        public double avgMedium;
        public double avgBig;
        public double avgExtraBig;
        public double avgUltraBig;
        public double avg5OfKind;
        public double avgFreespin;
        public double avgNormal;

        public double percSmall;
        public double percMedium;
        public double percBig;
        public double percExtraBig;
        public double percUltraBig;
        public double perc5OfKind;
        public double percFreespin;
        public double percNormal;
    }
}
