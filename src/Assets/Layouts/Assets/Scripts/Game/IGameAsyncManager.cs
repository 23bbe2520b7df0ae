/*
 * Declares a contract for coin balance, win and loss counts, game state, experience and level
 * progress.
 */
namespace GameLogic
{
    public interface IGameAsyncManager
    {
        int addCoins(int coins);
        void setCoins(int coins);
        int getCoins();
        int getCurrentWin();
        int getCurrentLoss();
        GameState getCurrentState();
        int getCurrentLevel();
        double getCurrentPartLevel();
        /// <summary>
        /// Returns the whole level for an experience amount and passes the fractional part out
        /// through partLevel.
        /// </summary>
        int getLevelAndPart(int exp, out double partLevel);
        bool is_move_to_next_level();
        int getExp();
        int getCurrentExpDiamond(int index_diamond);
        int getCurrentExpSpin();

    }
}
