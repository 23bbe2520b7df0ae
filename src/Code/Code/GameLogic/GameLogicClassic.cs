/*
 * Runs a classic slot: a col by row grid of symbols spun by a Roller, paid along configured bet
 * lines and by per-symbol counts, with a free-spin mode. The constructor sets the grid size before
 * it builds the roller. readConfig must then load bet lines, pay lines and reels before the
 * distribution roller is built from them. Each turn advances the state, reapplies frozen and held
 * cells and spins, using the distribution roller in basic play and the plain roller otherwise. It
 * then rebuilds the win list and totals and marks the winning cells as used on the roller.
 * Subclasses change behaviour through the virtual init and turn hooks.
 */
using System;
using System.Collections.Generic;

namespace GameLogic
{
    public class GameLogicClassic : IGameLogic
    {
        /// <summary>
        /// The state in which the distribution roller drives spins; readConfig also leaves the
        /// roller on this state.
        /// </summary>
        protected const GameState STT_WIN = GameState.gsBasic;

        /// <summary>
        /// Denominator for addGameBonus chances: a distribute of 250 wins 250 times in 1000.
        /// </summary>
        private const int max_distribute_precision = 1000;

        protected Random random;
        protected int col;
        protected int row;
        /// <summary>
        /// Reel positions copied from the roller at the end of each win evaluation.
        /// </summary>
        protected int[] pos;
        protected Roller roller;
        protected RollerDistributeClassic smart_roller;
        protected BetLine betline;
        protected PayLine payline;
        /// <summary>
        /// Which ends of a bet line are checked; a line can only pay from a checked side.
        /// </summary>
        protected bool check_left;
        protected bool check_right;
        /// <summary>
        /// Holds act per column; the row is only used by is_hold.
        /// </summary>
        protected List<GameCellRecord> hold_list;
        /// <summary>
        /// Cells forced to a symbol on the next spin through roller overloads.
        /// </summary>
        protected List<GameCellRecordSym> freeze_list;

        private GameState current_state;
        private GameState next_state;
        /// <summary>
        /// Free spins still owed; scatter pays add to it, and each free-spin turn takes one away.
        /// </summary>
        private int left_freespin;
        /// <summary>
        /// Starts at 1 and is replaced, not multiplied, by a multiplier pay.
        /// </summary>
        private int multiplier;
        private List<GameWinRecord> list_win;
        private List<GameTotalWinRecord> total_win;

        public GameLogicClassic(Random random)
        {
            this.random = random;
            list_win = new List<GameWinRecord>();
            total_win = new List<GameTotalWinRecord>();
            hold_list = new List<GameCellRecord>();
            freeze_list = new List<GameCellRecordSym>();
            // init_param must run before init_check_object, because the roller is built from col
            // and row.
            init_param();
            init_check_object();
            clearState();
        }

        #region init

        protected virtual void init_param()
        {
            col = 5;
            row = 3;
            pos = new int[col];
            check_left = true;
            check_right = false;
        }

        protected virtual void init_check_object()
        {
            roller = new Roller(random, col, row);
            betline = new BetLine();
            payline = new PayLine();
        }

        protected virtual void init_smart_roller()
        {
            // Needs bet lines, reels and pays already loaded, so readConfig calls it only after
            // loading them.
            smart_roller = new RollerDistribute(random, col, row, betline.getBetCfg(), roller.getRollerCfg(), payline.getPayCfg());
            smart_roller.SetCheckLeftRight(check_left, check_right);
        }

        public void readConfig(IConfigmanager cm)
        {
            betline.readConfig(cm);
            payline.readConfig(cm);
            roller.readConfig(cm);
            roller.setCurrent(STT_WIN);
            init_smart_roller();
        }

        public void start()
        {
            // Puts the roller on whatever state setState last stored before resetting it.
            roller.setCurrent(current_state);
            roller.reset();
            roller.clearFreeCell();
        }

        public void SetDebug(DebugManager debug)
        {
            roller.SetDebug(debug);
        }

        #endregion

        #region turn

        public virtual bool turn()
        {
            // Leaving free spins drops the frozen cells before the new state takes effect, so they
            // do not carry into basic play.
            if (current_state == GameState.gsFreespin && next_state == GameState.gsBasic)
            {
                freeze_list.Clear();
            }
            current_state = next_state;
            roller.setCurrent(current_state);
            // Counted at the start of each free-spin turn: with 3 left the turn runs and leaves 2,
            // and the turn that brings the count to 0 still spins in free-spin mode.
            if (current_state == GameState.gsFreespin && left_freespin > 0)
            {
                left_freespin--;
            }
            // Overloads are rebuilt from freeze_list every turn; perform_for_freeze clears the
            // list by default, so entries apply to the next spin only.
            roller.clearOverload();
            foreach (GameCellRecordSym each in freeze_list)
            {
                roller.addOverload(each.col, each.row, each.sym);
            }
            set_all_hold();
            // Falls back to a plain random spin outside basic play or when the distribution roller
            // gives no result.
            if (!do_smart_turn())
            {
                roller.turn();
            }
            // The hooks and the choice of next state run after wins are known, so free spins won
            // by a scatter pay this turn already count toward next_state.
            define_win();
            perform_for_hold();
            perform_for_freeze();
            after_turn_define_state();
            return true;
        }

        protected virtual void set_all_hold()
        {
            roller.clearHold();
            foreach (GameCellRecord each in hold_list)
            {
                // Holds the whole column; the stored row plays no part here.
                roller.setHold(each.col, true);
            }
        }

        protected virtual void set_all_smart_hold()
        {
            smart_roller.clearHold();
            foreach (GameCellRecord each in hold_list)
            {
                smart_roller.set_hold(each.col, true);
            }
        }

        protected virtual bool do_smart_turn()
        {
            if (getCurrentState() == STT_WIN && smart_roller != null)
            {
                set_all_smart_hold();
                if (smart_roller.turn())
                {
                    // Copies the chosen reel positions into the main roller, so the grid and
                    // positions are read from one place.
                    roller.setPos(smart_roller.getPos());
                    return true;
                }
            }
            return false;
        }

        protected virtual void perform_for_hold()
        {
        }

        protected virtual void perform_for_freeze()
        {
            freeze_list.Clear();
        }

        protected virtual void after_turn_define_state()
        {
            next_state = left_freespin > 0 ? GameState.gsFreespin : GameState.gsBasic;
        }

        public virtual bool is_can_define_payout()
        {
            return true;
        }

        public virtual bool is_must_addwin()
        {
            return true;
        }

        #endregion

        #region win

        /// <summary>
        /// Rebuilds list_win and total_win from the current grid: bet lines first, then per-symbol
        /// pays. Frozen cells are then marked used, and the reel positions are copied into pos.
        /// </summary>
        private void define_win()
        {
            list_win.Clear();
            total_win.Clear();
            roller.clearFreeCell();
            int[][] win_roller = roller.getRoller();
            int[][] betline_cfg = betline.getBetCfg();
            for (int i = 0; i < betline_cfg.Length; i++)
            {
                GameWinRecord left = check_left ? get_betline_win(win_roller, i, GameWinSideLine.wsLeft) : null;
                GameWinRecord right = check_right ? get_betline_win(win_roller, i, GameWinSideLine.wsRight) : null;
                // The right result wins only when strictly larger, so ties and left-only checks
                // keep the left one.
                GameWinRecord record = right != null && (left == null || right.value > left.value) ? right : left;
                if (record != null)
                {
                    add_win(record);
                }
            }
            define_scatter_win(win_roller);
            foreach (GameCellRecordSym each in freeze_list)
            {
                roller.setUseCell(each.col, each.row);
            }
            Array.Copy(roller.getPos(), pos, Math.Min(pos.Length, roller.getPos().Length));
        }

        private GameWinRecord get_betline_win(int[][] win_roller, int line, GameWinSideLine side)
        {
            // cfg[c] is the row the line crosses in column c; the grid is indexed [row][col].
            int[] cfg = betline.getBetCfg()[line];
            int sym_pay = (int)GameSym.symWild;
            // Counts matching columns from the chosen side: wilds match anything, and the first
            // non-wild fixes the paying symbol. From the left, W, 5, W, 5, 3 gives symbol 5 and
            // num 4; all wilds keep the wild symbol with num equal to col.
            int num = 0;
            for (; num < col; num++)
            {
                // From the right, num 0 maps to the last column.
                int c = side == GameWinSideLine.wsLeft ? num : col - num - 1;
                int sym = win_roller[cfg[c]][c];
                if (sym != (int)GameSym.symWild && sym_pay != (int)GameSym.symWild && sym != sym_pay)
                {
                    break;
                }
                if (sym_pay == (int)GameSym.symWild)
                {
                    sym_pay = sym;
                }
            }
            GamePayRecord pay = new GamePayRecord();
            // No record when the pay table has no entry for this symbol and count, or when the
            // entry pays nothing.
            if (!payline.check(sym_pay, num, GameTypeWin.wtBetline, ref pay) || pay.value <= 0)
            {
                return null;
            }
            GameWinRecord record = new GameWinRecord();
            record.betline_id = line;
            record.type = GameTypeWin.wtBetline;
            record.value = pay.value;
            // Only a full-width match counts as 5-of-a-kind; get_class_win still classes bet-line
            // totals as cwSmall.
            record.classWin = num == col ? GameClassWin.cw5OfKind : GameClassWin.cwSmall;
            record.lineSide = side;
            record.cells = new GameWinCellRecord[col];
            for (int c = 0; c < col; c++)
            {
                record.cells[c].col = c;
                record.cells[c].row = cfg[c];
                // Marks the matched run as winning: the first num columns from the left, or the
                // last num from the right.
                record.cells[c].win = side == GameWinSideLine.wsLeft ? c < num : c >= col - num;
            }
            return record;
        }

        /// <summary>
        /// Groups every cell of the grid by symbol in ascending symbol order and asks the pay table
        /// about each symbol's total count, wherever the cells lie. Every cell of a paying symbol
        /// is marked as winning.
        /// </summary>
        private void define_scatter_win(int[][] win_roller)
        {
            SortedDictionary<int, List<GameWinCellRecord>> syms = new SortedDictionary<int, List<GameWinCellRecord>>();
            for (int c = 0; c < col; c++)
            {
                for (int r = 0; r < row; r++)
                {
                    List<GameWinCellRecord> cells;
                    if (!syms.TryGetValue(win_roller[r][c], out cells))
                    {
                        cells = new List<GameWinCellRecord>();
                        syms[win_roller[r][c]] = cells;
                    }
                    GameWinCellRecord cell = new GameWinCellRecord();
                    cell.col = c;
                    cell.row = r;
                    cell.win = true;
                    cells.Add(cell);
                }
            }
            foreach (KeyValuePair<int, List<GameWinCellRecord>> each in syms)
            {
                List<GamePayRecord> pays = null;
                if (payline.check_not_betline(each.Key, each.Value.Count, ref pays))
                {
                    foreach (GamePayRecord pay in pays)
                    {
                        if (pay.type == GameTypeWin.wtFreespin)
                        {
                            // Free spins add up across symbols and turns, while a multiplier pay
                            // overwrites the current one, so when two symbols pay multipliers the
                            // higher symbol id's value stays.
                            left_freespin += pay.value;
                        }
                        else if (pay.type == GameTypeWin.wtMulti)
                        {
                            multiplier = pay.value;
                        }
                        add_win(pay.type, pay.value, each.Value.ToArray());
                    }
                }
            }
        }

        private void add_win(GameTypeWin type, int value, GameWinCellRecord[] cells)
        {
            GameWinRecord record = new GameWinRecord();
            record.type = type;
            record.value = value;
            record.cells = cells;
            record.classWin = get_class_win(type);
            add_win(record);
        }

        private void add_win(GameWinRecord record)
        {
            // id is the index in list_win and is valid until the next define_win clears the list.
            record.id = list_win.Count;
            list_win.Add(record);
            foreach (GameWinCellRecord cell in record.cells)
            {
                if (cell.win)
                {
                    roller.setUseCell(cell.col, cell.row);
                }
            }
            // Totals hold one entry per win type; the struct is copied out of the list, so it must
            // be written back.
            int index = total_win.FindIndex(each => each.type == record.type);
            GameTotalWinRecord total = index >= 0 ? total_win[index] : new GameTotalWinRecord();
            total.type = record.type;
            total.classWin = get_class_win(record.type);
            total.value += record.value;
            if (index >= 0)
            {
                total_win[index] = total;
            }
            else
            {
                total_win.Add(total);
            }
        }

        private GameClassWin get_class_win(GameTypeWin type)
        {
            switch (type)
            {
                case GameTypeWin.wtBetline:
                    return GameClassWin.cwSmall;
                case GameTypeWin.wtFreespin:
                    return GameClassWin.cwFreeSpin;
                case GameTypeWin.wtAdvertise:
                    return GameClassWin.cwAdvertise;
                case GameTypeWin.wtExperience:
                    return GameClassWin.cwExpDiamond;
                case GameTypeWin.wtBonusGame:
                    return GameClassWin.cwBonus;
            }
            return GameClassWin.cwNone;
        }

        /// <summary>
        /// Weighted pick of an index: with {5, 3, 2} the sum is 10, and draws 0-4 give 0, 5-7 give
        /// 1 and 8-9 give 2. A sum of 0 or less returns 0.
        /// </summary>
        private int select_distribute(int[] distribute)
        {
            int sum = 0;
            foreach (int each in distribute)
            {
                sum += each;
            }
            if (sum > 0)
            {
                int value = random.Next(sum);
                for (int i = 0; i < distribute.Length; i++)
                {
                    value -= distribute[i];
                    if (value < 0)
                    {
                        return i;
                    }
                }
            }
            return 0;
        }

        private bool add_overload_win(GameSym sym, GameTypeWin type, int value)
        {
            GameWinCellRecord cell = new GameWinCellRecord();
            // The roller chooses the cell; false when it finds no free one, and then no win is
            // added.
            if (!roller.overloadRandomFreeCell((int)sym, ref cell))
            {
                return false;
            }
            cell.win = true;
            add_win(type, value, new GameWinCellRecord[] { cell });
            return true;
        }

        /// <summary>
        /// The picked index is the crystal count. Placing stops early when no free cell is left, so
        /// the return can be lower than that count. Each crystal is a separate experience win worth
        /// value_exp.
        /// </summary>
        public int addExpCrystal(int[] distribute, int value_exp)
        {
            int count = select_distribute(distribute);
            int added = 0;
            while (added < count && add_overload_win(GameSym.symDiamond, GameTypeWin.wtExperience, value_exp))
            {
                added++;
            }
            return added;
        }

        public int addGameBonus(int nBonusGame, int distribute)
        {
            // The chance roll comes first, so a cell is only taken when the roll succeeds.
            if (random.Next(max_distribute_precision) < distribute && add_overload_win(GameSym.symBonus, GameTypeWin.wtBonusGame, nBonusGame))
            {
                return 1;
            }
            return 0;
        }

        public List<GameWinRecord> getListWin()
        {
            return list_win;
        }

        public List<GameTotalWinRecord> getTotalWin()
        {
            return total_win;
        }

        /// <summary>
        /// Counts scatters column by column from the left and returns the first column where the
        /// running count reaches 2, or -1; scatters in columns 1 and 3 give 3.
        /// </summary>
        public int getDramaticRoll()
        {
            int[][] win_roller = roller.getRoller();
            int count = 0;
            for (int c = 0; c < col; c++)
            {
                for (int r = 0; r < row; r++)
                {
                    if (win_roller[r][c] == (int)GameSym.symScatter)
                    {
                        count++;
                    }
                }
                if (count >= 2)
                {
                    return c;
                }
            }
            return -1;
        }

        #endregion

        #region distribute

        public void clearDistribute()
        {
            // These delegate to the distribution roller, which exists only after readConfig.
            smart_roller.clearDistribute();
        }

        public void setDistribute(GameClassWin type, int value, int min_value, int max_value)
        {
            smart_roller.setDistribute(type, value, min_value, max_value);
        }

        public void performDistribute()
        {
            smart_roller.performDistribute();
        }

        #endregion

        #region state

        public void setState(GameState currentState, GameState nextState)
        {
            current_state = currentState;
            next_state = nextState;
        }

        public void clearState()
        {
            // Resets to basic play with no free spins, multiplier 1 and no held or frozen cells.
            setState(GameState.gsBasic, GameState.gsBasic);
            left_freespin = 0;
            multiplier = 1;
            hold_list.Clear();
            freeze_list.Clear();
        }

        public GameState getCurrentState()
        {
            return current_state;
        }

        public GameState getNextState()
        {
            return next_state;
        }

        public void setLeftFreespin(int left_freespin)
        {
            this.left_freespin = left_freespin;
        }

        public int leftSpin()
        {
            return left_freespin;
        }

        public int getCurrentMultipier()
        {
            return multiplier;
        }

        public void setCurrentMultipier(int multiplier)
        {
            this.multiplier = multiplier;
        }

        public List<GameCellRecordSym> get_freeze_list()
        {
            return freeze_list;
        }

        public bool is_freeze(int col, int row)
        {
            return freeze_list.Exists(each => each.col == col && each.row == row);
        }

        public bool is_hold(int col, int row)
        {
            return hold_list.Exists(each => each.col == col && each.row == row);
        }

        #endregion

        #region roller

        public int[][] getRoller()
        {
            return roller.getRoller();
        }

        public int[][] getFullRoller()
        {
            return roller.getRollerCfg();
        }

        public int[] getOverload()
        {
            return roller.getOverload();
        }

        public int get_sym(int col, int row)
        {
            // Arguments are col then row, but the grid is indexed [row][col].
            return roller.getRoller()[row][col];
        }

        public int getRow()
        {
            return row;
        }

        public int getCol()
        {
            return col;
        }

        /// <summary>
        /// Live array that the next define_win overwrites.
        /// </summary>
        public int[] getPos()
        {
            return pos;
        }

        #endregion
    }
}
