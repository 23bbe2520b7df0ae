/*
 * Plain data record for one win: id, betline, win type, value and progress fields, the winning
 * cells, class and line side.
 */
namespace GameLogic
{
    public class GameWinRecord
    {
        public int id;
        public int betline_id;
        public GameTypeWin type;
        public int value;
        public int currentValue;    // current win value
        public int currentLevel;
        public double currentPartLevel;
        public GameWinCellRecord[] cells;
        public GameClassWin classWin;
        public GameWinSideLine lineSide;
    }
}
