/*
 * Declares the contract for a game engine that reads configuration, runs turns, tracks current and
 * next state, configures win distribution, multipliers and free spins, and answers per-cell symbol
 * queries addressed by column and row.
 */
using System.Collections.Generic;

namespace GameLogic
{
    public interface IGameLogic
    {
        void readConfig(IConfigmanager cm);
        bool turn();
        void start();
        /// <summary>
        /// Sets both the current and the next state in one call.
        /// </summary>
        void setState(GameState currentState,GameState nextState);
        void clearState();
        GameState getCurrentState();
        GameState getNextState();
        List<GameCellRecordSym> get_freeze_list();

       
        void clearDistribute();

        /// <summary>
        /// Each win class gets a value plus a minimum and a maximum bound.
        /// </summary>
        void setDistribute(GameClassWin type,int value,int min_value, int max_value);
        void performDistribute();
        
        bool is_can_define_payout();
        bool is_must_addwin();

        int addExpCrystal(int[] distribute,int value_exp);

        int addGameBonus(int nBonusGame, int distribute);

        int getCurrentMultipier();

        void setCurrentMultipier(int multiplier);

        int[][] getRoller();

        int[][] getFullRoller();

        int getDramaticRoll();

        int[] getOverload();

        /// <summary>
        /// Cell queries take the column before the row.
        /// </summary>
        bool is_freeze(int col,int row);
        bool is_hold(int col, int row);

        int get_sym(int col, int row);

        List<GameWinRecord> getListWin();
        List<GameTotalWinRecord> getTotalWin();

        void setLeftFreespin(int left_freespin);
        int leftSpin();

        int getRow();
        int getCol();
        int[] getPos();

        void SetDebug(DebugManager debug);
    }
}
