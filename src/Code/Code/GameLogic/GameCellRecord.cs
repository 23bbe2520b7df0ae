/*
 * A grid cell by column and row; hold_list stores these.
 */
namespace GameLogic
{
    public struct GameCellRecord
    {
        public int col;
        public int row;
    }
}
