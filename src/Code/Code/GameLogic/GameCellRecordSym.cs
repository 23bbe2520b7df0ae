/*
 * A grid cell with a symbol; freeze_list stores these for roller overloads.
 */
namespace GameLogic
{
    public struct GameCellRecordSym
    {
        public int col;
        public int row;
        public int sym;
    }
}
