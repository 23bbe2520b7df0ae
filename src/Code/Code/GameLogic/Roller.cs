/*
 * Models slot reels: each reel is a strip of symbol ids, and a position per reel selects which
 * symbols fill a row-by-column window. readConfig loads basic and freespin strips, setCurrent
 * picks one and sizes the position and hold arrays, turn moves unheld reels at random or restores
 * positions from the debug manager, and getRoller builds the visible grid. Overload cells replace
 * single visible symbols, and overloadRandomFreeCell places one on a random cell not yet used.
 * setCurrent must run before reset, turn or getRoller, and clearFreeCell before the free-cell
 * methods.
 */
using System;

namespace GameLogic
{
    public class Roller
    {
        protected Random random;
        protected DebugManager debug;
        /// <summary>
        /// Active strip set, indexed by reel then strip position; points at basic_roller or
        /// freespin_roller after setCurrent.
        /// </summary>
        protected int[][] roller;
        protected bool[] hold;
        protected int[] pos;
        protected int[][] basic_roller;
        protected int[][] freespin_roller;

        protected int row;
        protected int col;
        /// <summary>
        /// Indexed [row, col]; -1 means no override, any other value replaces the reel symbol at
        /// that cell.
        /// </summary>
        protected int[,] overload;
        protected int count_overload;
        protected int[][] roller_win;

        /// <summary>
        /// Count of cells not yet marked in use_cell, which is indexed row * col + column.
        /// </summary>
        protected int free_cell;
        protected bool[] use_cell;

        public Roller(Random random, int col, int row)
        {
            this.random = random;
            this.col = col;
            this.row = row;
            this.count_overload = 0;
            overload = new int[row, col];
            // Set to 1 so clearOverload, which skips its work at zero, fills the new array with -1
            // rather than leaving zeros that would read as symbol 0 overrides.
            count_overload = 1;
            clearOverload();

            roller_win = new int[row][];
            for (int i = 0; i < row; i++)
            {
                roller_win[i] = new int[col];
            }
        }

        public void SetDebug(DebugManager debug)
        {
            this.debug = debug;
        }

        public void setCurrent(GameState gameState)
        {
            if (gameState == GameState.gsFreespin)
            {
                roller = freespin_roller;
            }
            else
            {
                roller = basic_roller;
            }

            if (roller != null)
            {
                // Arrays are reallocated only when the new strip set has more reels; otherwise
                // existing positions and holds are kept.
                if (pos == null || pos.Length < roller.Length)
                {
                    pos = new int[roller.Length];
                    hold = new bool[roller.Length];
                }
            }
        }

        public void reset()
        {
            if (pos != null && roller != null)
            {
                for (int i = 0; i < roller.Length; i++)
                {
                    pos[i] = 0;
                }
            }
        }

        public int[] getPos()
        {
            return pos;
        }

        public void setPos(int[] npos)
        {
            for (int i = 0; i < pos.Length && i < npos.Length; i++)
            {
                pos[i] = npos[i];
            }
        }

        public void clearHold()
        {
            for (int i = 0; i < hold.Length; i++)
            {
                hold[i] = false;
            }
        }

        public bool getHold(int i)
        {
            return hold[i];
        }

        public void setHold(int i, bool state)
        {
            hold[i] = state;
        }

        public void turn()
        {
            if (pos != null && roller != null)
            {
                bool is_debug = false;

                if (debug != null)
                {
                    int[] tmp_pos;
                    tmp_pos = debug.a_restore("roller");
                    // A restored array of two or more entries replaces the random spin; reels past
                    // its end get 0 and holds are not consulted.
                    if (tmp_pos != null && tmp_pos.Length > 1)
                    {
                        is_debug = true;
                        for (int i = 0; i < roller.Length; i++)
                        {
                            if (i < tmp_pos.Length)
                            {
                                pos[i] = tmp_pos[i];
                            }
                            else
                            {
                                pos[i] = 0;
                            }
                        }
                    }
                }

                if (!is_debug)
                {
                    for (int i = 0; i < roller.Length; i++)
                    {
                        if (!getHold(i))
                        {
                            // Rounding NextDouble() * length can give length itself, which the
                            // modulo maps to 0: on a 10-symbol strip, 0.97 gives 9.7, rounds to
                            // 10, and lands on position 0.
                            pos[i] = ((int)(Math.Round(random.NextDouble() * roller[i].Length))) % roller[i].Length;
                        }
                    }
                }
            }
        }

        public void readConfig(IConfigmanager cm)
        {
            basic_roller = Util.a_intval(cm.getValues("roller"));
            freespin_roller = Util.a_intval(cm.getValues("freespin_roller"));
        }

        public void clearOverload()
        {
            if (count_overload > 0)
            {
                for (int j = 0; j < row; j++)
                {
                    for (int i = 0; i < col; i++)
                    {
                        overload[j, i] = -1;
                    }
                }
                count_overload = 0;
            }
        }

        public int[] getOverload()
        {
            int k;
            int[] res;
            k = 0;
            // Result is flat triples of column, row and symbol, reels in order and rows within
            // each reel.
            res = new int[count_overload * 3];
            for (int i = 0; i < roller.Length && i < col; i++)
            {
                for (int j = 0; j < row; j++)
                {
                    if (overload[j, i] != -1)
                    {
                        res[k++] = i;
                        res[k++] = j;
                        res[k++] = overload[j, i];
                    }
                }
            }
            return res;
        }

        public void addOverload(int col, int row, int sym)
        {
            // Only a cell going from -1 to a symbol raises the count; overwriting an existing
            // override does not.
            if (overload[row, col] == -1)
            {
                count_overload++;
            }
            overload[row, col] = sym;
        }

        public virtual int[][] getRoller()
        {
            for (int i = 0; i < roller.Length && i < col; i++)
            {
                for (int j = 0; j < row; j++)
                {
                    if (i >= col || overload[j, i] == -1)
                    {
                        // Row j shows the symbol j places past the reel position, wrapping:
                        // position 5 on a 6-symbol strip gives (5 + 2) % 6 = 1 for row 2.
                        roller_win[j][i] = roller[i][(pos[i] + j) % roller[i].Length];
                    }
                    else
                    {
                        roller_win[j][i] = overload[j, i];
                    }
                }
            }

            return roller_win;
        }

        public int[][] getRollerCfg()
        {
            return roller;
        }

        public void clearFreeCell()
        {
            // Allocates use_cell with every cell free, so it must be called before setUseCell or
            // overloadRandomFreeCell.
            free_cell = row * col;

            use_cell = new bool[row * col];
        }

        public void setUseCell(int col, int row)
        {
            // A cell is counted once, so marking it again leaves free_cell unchanged.
            if (!use_cell[row * this.col + col])
            {
                use_cell[row * this.col + col] = true;
                free_cell--;
            }
        }

        public int getFreeCell()
        {
            return free_cell;
        }

        public bool overloadRandomFreeCell(int sym, ref GameWinCellRecord cell)
        {
            int pos;
            if (free_cell > 0)
            {
                // Picks a rank among free cells, then walks the grid row by row counting down over
                // unused cells only; with 3 free cells and pos 2, the third free cell is taken,
                // marked used and overridden with sym.
                pos = ((int)(Math.Round(random.NextDouble() * free_cell))) % free_cell;
                for (int i = 0; i < row; i++)
                {
                    for (int j = 0; j < col; j++)
                    {
                        if (!use_cell[i * col + j])
                        {
                            if (pos == 0)
                            {
                                cell.col = j;
                                cell.row = i;
                                setUseCell(j, i);
                                addOverload(j, i, sym);
                                return true;
                            }
                            else
                            {
                                pos--;
                            }
                        }
                    }
                }
            }
            // Returns false with cell untouched when no free cell remains.
            return false;
        }
    }
}
