/*
 * Keeps a local coins and exp balance apart from the manager's. beforeTurn copies both from the
 * manager and drops pending operations. Each start call records a pending coin or exp change under
 * a new id, and stop applies that change to the local balance once. Level figures are computed
 * from the local exp through the manager.
 */
using System.Collections.Generic;

namespace GameLogic
{
    public class GameFeeAsync
    {
        private readonly IGameAsyncManager manager;
        private readonly Dictionary<int, int[]> operations = new Dictionary<int, int[]>();
        private int last_id;
        private int coins;
        private int exp;

        public GameFeeAsync(IGameAsyncManager manager)
        {
            this.manager = manager;
            beforeTurn();
        }

        public void beforeTurn()
        {
            operations.Clear();
            coins = manager.getCoins();
            exp = manager.getExp();
        }

        private int start(int coins, int exp)
        {
            // Zero changes get id 0 and are not stored, so stop(0) does nothing.
            if (coins == 0 && exp == 0)
            {
                return 0;
            }
            // Ids keep rising across turns, since beforeTurn does not reset last_id.
            last_id++;
            operations[last_id] = new int[] { coins, exp };
            return last_id;
        }

        public int startCoins(int coins)
        {
            return start(coins, 0);
        }

        public int startCoinsLoss()
        {
            // Negated so that stop subtracts the loss from the local coins.
            return start(-manager.getCurrentLoss(), 0);
        }

        public int startCoinsWin()
        {
            return start(manager.getCurrentWin(), 0);
        }

        public int startExpDiamond()
        {
            return start(0, manager.getCurrentExpDiamond(-1));
        }

        public int startExpSpin()
        {
            return start(0, manager.getCurrentExpSpin());
        }

        public void stop(int id)
        {
            int[] operation;
            if (operations.TryGetValue(id, out operation))
            {
                // Removed before applying, so a second stop with the same id is ignored.
                operations.Remove(id);
                coins += operation[0];
                exp += operation[1];
            }
        }

        public int getCoins()
        {
            return coins;
        }

        public int getExp()
        {
            return exp;
        }

        public int getLevel()
        {
            double partLevel;
            return manager.getLevelAndPart(exp, out partLevel);
        }

        public float getPartLevel()
        {
            double partLevel;
            manager.getLevelAndPart(exp, out partLevel);
            return (float)partLevel;
        }
    }
}
