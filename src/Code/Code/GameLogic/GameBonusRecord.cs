/*
 * Pairs a bonus kind with a value and its last and current values.
 */
namespace GameLogic
{
    public struct GameBonusRecord
    {
        public GameClassBonus type;
        public int value;
        public int lastValue;
        public int currentValue;
    }
}
