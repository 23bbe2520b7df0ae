/*
 * Tries to make each spin land in a win class drawn at the configured rate, by choosing reel
 * offsets for a col by row window. Classes, weights and win bounds are added with setDistribute.
 * performDistribute then builds the tables turn reads: pay values by type, symbol and count,
 * symbol positions per reel, per-class symbol pools, and the reels carrying scatter or advertiser.
 * turn draws a class and either spins randomly while avoiding wins, or places a chosen symbol on a
 * bet line or on chosen reels and shifts a reel until the line win fits. The layout lives in pos
 * and is read through get_sym and getPos.
 */
using System;
using System.Collections.Generic;

namespace GameLogic
{
    public class RollerDistributeClassic
    {
        /// <summary>
        /// Size of distributeMap: a class's value is its number of slots out of 1000, so a value of
        /// 250 gives it a 25% chance per turn.
        /// </summary>
        protected const int max_distribute_precision = 1000;

        protected const int scatter = 0; // соответствует символу Scatter. 1ый сектор distributeClassWin

        protected const int wild = 1;    // соответствует символу Wild.

        protected const int advertiser = 21; // соответствует символу Advertiser.

        protected const int max_GameClassWin = 13; // максимальный выигрышной позиции, не включая GameTypeWin.wtFreespin и GameTypeWin.wtAdvertise.

        protected const int max_GameTypeWin = 4;   // максимальный элемент  GameTypeWin

        protected const int max_random_turn = 50; // максимальное количество попыток сгенерировать раскладку в соответствии с СКВ distributeClassWin

        protected const int max_shift_col = 3; // максимальный сдвиг по горизинтали для обеспечения заданного выигрыша (не должен превышать 3)

        protected const int max_shift_row = 3; // максимальный сдвиг по вертикали для обеспечения заданного выигрыша

        protected System.Random random; // генератор псевдослучайных чаисел

        protected int col;      // ширина барабанного поля

        protected int row;      // высота барабанного поля

        protected int[][] betline_cfg; // конфигурация ставочных линий

        protected int[][] roller_cfg; // конфигурация барабанов

        protected List<GamePayRecord> payline_cfg; // конфигурация аккумуляторов выигрыша

        protected List<GameClassWinAndValue> distribute; // настройка распределения классов выигрышных комбинаций

        /// <summary>
        /// Position of each class within distribute, or -1 when absent, indexed by the class's
        /// integer value.
        /// </summary>
        protected int[] index_distribute;

        protected GameClassWin[] distributeMap; // распределение классов выигрышной комбинации упакованных  в массив

        /// <summary>
        /// Offset of each reel; get_sym reads row y of reel x at pos[x] + y, so pos[x] is the
        /// position shown in the top row.
        /// </summary>
        protected int[] pos;

        /// <summary>
        /// One saved offset per reel, so a single shift can be undone by restore_col.
        /// </summary>
        protected int[] b_pos;

        protected int[][][] index_payline; // индекс конфигурации аккумулятора выигрыша. usage int sum = index_payline[type or squence][sym][num]. при type = squence - sym бесполезно. для scatter type = 0, для freespin type = 1

        protected int[][][] index_roller; // индекс роллера. 1-й индекс - номер роллера, 2-й - символ, 3-й номер позиици в роллере

        protected int max_num_sym; // максимальный номер символа

        protected int[][] index_select_WinClass_sym; // при заданном классе выигрышной комбинации индекс случайно выбранного символа. 1-й индекс класс выигрыша

        protected int[][] index_select_WinClass_num; // при заданном классе выигрышной комбинации индекс минимального количества символов, указанного в index_select_WinClass_sym. 1-й индекс класс выигрыша

        protected int allow_scatter_roll_num; // количество барабанов, в которых есть scatter

        protected bool[] allow_scatter_roll; // номера барабанов, в которых есть scatter

        protected int allow_advertiser_roll_num; // количество барабанов, в которых есть advertise

        protected bool[] allow_advertiser_roll; // номера барабанов, в которых есть advertise

        protected int[] num_syms; // количество встречающихся символов (временный кэш вычислений типа смотреть get_freespin_count) чтобы сохранить нагрузку на сборку мусора

        protected bool check_right = false; // при вычислении линейного выигрыша проавверяем ставочные линии идущие справа налево

        /// <summary>
        /// Class drawn and line direction chosen by the latest turn, kept for subclasses.
        /// </summary>
        protected GameClassWin last_current;

        protected bool last_left;

        protected bool check_left = true; // при вычислении линейного выигрыша проавверяем ставочные линии идущие слева направо

        /// <summary>
        /// performMaxSym must run before num_syms is sized. perform_indexDistribute sets every
        /// index to -1; left at zero, get_index_distribute would point absent classes at entry 0.
        /// The other tables are built only by performDistribute.
        /// </summary>
        public RollerDistributeClassic(System.Random random, int col, int row, int[][] betline_cfg, int[][] roller_cfg, List<GamePayRecord> payline_cfg)
        {
            this.random = random;
            this.col = col;
            this.row = row;
            this.betline_cfg = betline_cfg;
            this.roller_cfg = roller_cfg;
            this.payline_cfg = payline_cfg;
            distribute = new List<GameClassWinAndValue>();
            distributeMap = null;
            index_distribute = new int[max_GameClassWin + 1];
            pos = new int[roller_cfg.Length];
            b_pos = new int[roller_cfg.Length];
            allow_scatter_roll_num = 0;
            allow_scatter_roll = new bool[col];
            performMaxSym();
            perform_indexDistribute();
            num_syms = new int[max_num_sym + 1];
        }

        public virtual void clearHold()
        {

        }

        public virtual void set_hold(int i, bool state)
        {

        }

        /// <summary>
        /// Hold hooks: the base never holds a reel, so setRandomPos moves every reel.
        /// </summary>
        public virtual bool get_hold(int i)
        {
            return false;
        }

        /// <summary>
        /// Функция устанавливает как проверятся межбарабанный выигрых справа налево или слева направо или в обе стороны.
        /// </summary>
        /// <param name="check_left">проверять межбарабанный выигрых от левого к правому</param>
        /// <param name="check_right">проверять межбарабанный выигрых от правого к левому</param>
        public void SetCheckLeftRight(bool check_left, bool check_right)
        {
            this.check_left = check_left;
            this.check_right = check_right;
        }

        /// <summary>
        /// Builds index_payline[type][sym][num] = value for types 0 to max_GameTypeWin. Each type
        /// is sized by the largest symbol and count seen for it, and a type with no records stays
        /// null. A later duplicate record overwrites an earlier one.
        /// </summary>
        private void performPayline()
        {
            index_payline = new int[max_GameTypeWin + 1][][];

            for (int i = 0; i <= max_GameTypeWin; i++) {
                int maxs = -1;
                int maxn = -1;
                for (int j = 0; j < payline_cfg.Count; j++) {
                    if ((int)payline_cfg[j].type == i) {
                        maxs = Math.Max(maxs, payline_cfg[j].sym);
                        maxn = Math.Max(maxn, payline_cfg[j].num);
                    }
                }
                if (maxs >= 0 && maxn >= 0) {
                    index_payline[i] = new int[maxs + 1][];
                    for (int j = 0; j <= maxs; j++) {
                        index_payline[i][j] = new int[maxn + 1];
                    }
                }
            }
            for (int i = 0; i < payline_cfg.Count; i++) {
                index_payline[(int)payline_cfg[i].type][payline_cfg[i].sym][payline_cfg[i].num] = payline_cfg[i].value;
            }
        }

        private void performMaxSym()
        {
            max_num_sym = 0;
            for (int i = 0; i < roller_cfg.Length; i++) {
                for (int j = 0; j < roller_cfg[i].Length; j++) {
                    max_num_sym = Math.Max(max_num_sym, roller_cfg[i][j]);
                }
            }
        }

        /// <summary>
        /// index_roller[reel][sym] lists, in increasing order, the positions holding sym on that
        /// reel, or null if the reel lacks it. For a reel 3,1,3, symbol 3 maps to {0,2} and symbol
        /// 1 to {1}.
        /// </summary>
        private void performRoller()
        {
            index_roller = new int[roller_cfg.Length][][];
            for (int ri = 0; ri < index_roller.Length; ri++) {
                index_roller[ri] = new int[max_num_sym + 1][];
                int[] num_syms = new int[max_num_sym + 1];
                for (int i = 0; i < roller_cfg[ri].Length; i++) {
                    num_syms[roller_cfg[ri][i]]++;
                }
                for (int i = 0; i < index_roller[ri].Length; i++) {
                    if (num_syms[i] > 0)
                        index_roller[ri][i] = new int[num_syms[i]];
                    else
                        index_roller[ri][i] = null;
                }
                int[] ind_syms = new int[max_num_sym + 1];
                for (int i = 0; i < roller_cfg[ri].Length; i++) {
                    int nSym = roller_cfg[ri][i];
                    index_roller[ri][nSym][ind_syms[nSym]++] = i;
                }
            }
        }

        /// <summary>
        /// For each configured class, collects the symbols whose pay records fall in the class's
        /// value range (min inclusive, max exclusive) and the smallest count that reaches it.
        /// </summary>
        private void performClassWinDistribute()
        {
            index_select_WinClass_sym = new int[max_GameClassWin + 1][];
            index_select_WinClass_num = new int[max_GameClassWin + 1][];
            bool[,] roll_symbols = new bool[max_GameClassWin + 1, max_num_sym + 1];
            int[,] min_symbols = new int[max_GameClassWin + 1, max_num_sym + 1];
            for (int i = 0; i < payline_cfg.Count; i++) {
                if (payline_cfg[i].sym <= max_num_sym) {
                    for (int j = 0; j < distribute.Count; j++) {
                        bool in_class_win = false;
                        // Line pay records join the five size classes by value alone.
                        if (payline_cfg[i].type == GameTypeWin.wtPayline) {
                            if (distribute[j].type == GameClassWin.cwSmall || distribute[j].type == GameClassWin.cwMedium || distribute[j].type == GameClassWin.cwBig || distribute[j].type == GameClassWin.cwExtraBig || distribute[j].type == GameClassWin.cwUltraBig) {
                                if (payline_cfg[i].value >= distribute[j].min_value && payline_cfg[i].value < distribute[j].max_value) {
                                    in_class_win = true;
                                }
                            }
                        }

                        if (payline_cfg[i].type == GameTypeWin.wtPayline) {
                            if (distribute[j].type == GameClassWin.cw5OfKind) {
                                if (payline_cfg[i].value >= distribute[j].min_value && payline_cfg[i].value < distribute[j].max_value) {
                                    // cw5OfKind takes only records whose count equals the number
                                    // of reels.
                                    if (payline_cfg[i].num == col) {
                                        in_class_win = true;
                                    }
                                }
                            }
                        }

                        if (((payline_cfg[i].type == GameTypeWin.wtFreespin) && (distribute[j].type == GameClassWin.cwFreeSpin)) ||
                            ((payline_cfg[i].type == GameTypeWin.wtAdvertise) && (distribute[j].type == GameClassWin.cwAdvertise))) {
                            if (payline_cfg[i].value >= distribute[j].min_value && payline_cfg[i].value < distribute[j].max_value) {
                                in_class_win = true;
                            }
                        }

                        if (in_class_win) {
                            roll_symbols[(int)distribute[j].type, payline_cfg[i].sym] = true;
                            // Zero means not yet set, so the first matching count is taken and
                            // later ones can only lower it.
                            min_symbols[(int)distribute[j].type, payline_cfg[i].sym] = min_symbols[(int)distribute[j].type, payline_cfg[i].sym] == 0 ? payline_cfg[i].num : Math.Min(min_symbols[(int)distribute[j].type, payline_cfg[i].sym], payline_cfg[i].num);
                        }
                    }
                }
            }
            // The symbol pool holds one entry per occurrence on every reel. A symbol found 3 times
            // on one reel and 2 times on another fills 5 entries and is drawn that much more
            // often.
            for (int p = 0; p <= max_GameClassWin; p++) {
                int num_roll_sym = 0;
                for (int s = 0; s <= max_num_sym; s++) {
                    if (roll_symbols[p, s]) {
                        for (int r = 0; r < index_roller.Length; r++) {
                            num_roll_sym += index_roller[r][s] != null ? index_roller[r][s].Length : 0;
                        }
                    }
                }
                if (num_roll_sym > 0) {
                    index_select_WinClass_sym[p] = new int[num_roll_sym];
                    num_roll_sym = 0;
                    for (int s = 0; s <= max_num_sym; s++) {
                        if (roll_symbols[p, s]) {
                            for (int r = 0; r < index_roller.Length; r++) {
                                for (int i = index_roller[r][s] != null ? index_roller[r][s].Length : 0, j = 0; j < i; j++) {
                                    index_select_WinClass_sym[p][num_roll_sym++] = s;
                                }
                            }
                        }
                    }
                }
                // Filled for every class, including classes with no symbols.
                index_select_WinClass_num[p] = new int[max_num_sym + 1];
                for (int s = 0; s <= max_num_sym; s++) {
                    index_select_WinClass_num[p][s] = min_symbols[p, s];
                }
            }
        }

        /// <summary>
        /// The chance equals the reel's share of wilds: a reel of 20 with 2 wilds returns true 10%
        /// of the time.
        /// </summary>
        protected bool is_random_usewild(int roll)
        {
            int ind_size = index_roller[roll][wild] != null ? index_roller[roll][wild].Length : 0;
            if (ind_size > 0) {
                // Round(r*n)%n yields 0..n-1 with equal chance, since the half-width ends at 0 and
                // n both map to 0; the same draw is used throughout this class.
                int rn = (int)Math.Round(random.NextDouble() * roller_cfg[roll].Length) % roller_cfg[roll].Length;
                if (rn < ind_size)
                    return true;
                else
                    return false;
            } else
                return false;
        }

        /// <summary>
        /// Найти распределение в барабанах для заданного специального символа 
        /// </summary>
        /// <param name="sym">заданный спец. символ</param>
        /// <param name="allow_specsym_roll_num">обнаруженное количество барабанов</param>
        /// <param name="allow_specsym_roll">символы обнаруженных барабанов - true</param>
        private void performForSpecSymRandom(int sym, out int allow_specsym_roll_num, out bool[] allow_specsym_roll)
        {
            allow_specsym_roll_num = 0;
            allow_specsym_roll = new bool[index_roller.Length];
            for (int i = 0; i < allow_specsym_roll.Length; i++) {
                // A symbol beyond the table, or missing on a reel, counts as absent there.
                int num_sym = index_roller[i] != null && sym < index_roller[i].Length && index_roller[i][sym] != null ? index_roller[i][sym].Length : 0;
                allow_specsym_roll[i] = num_sym > 0;
                if (num_sym > 0) {
                    allow_specsym_roll_num++;
                }
            }
        }

        private void performForScatterRandom()
        {
            performForSpecSymRandom(scatter, out allow_scatter_roll_num, out allow_scatter_roll);
        }

        private void performForAdvertiserRandom()
        {
            performForSpecSymRandom(advertiser, out allow_advertiser_roll_num, out allow_advertiser_roll);
        }

        /// <summary>
        /// With only one direction enabled it is always used; with neither enabled, left to right
        /// is returned.
        /// </summary>
        protected bool getLeftOrRight()
        {
            if (check_left && check_right) {
                return random.NextDouble() < 0.5;
            } else if (check_right) {
                return false;
            } else {
                return true;
            }
        }

        /// <summary>
        /// Respins up to max_random_turn times until no line win and no freespin shows. If every
        /// try wins, the last layout is kept; true is returned either way.
        /// </summary>
        protected bool turn_nowin()
        {
            int count_turn = 0;
            do {
                setRandomPos();
                count_turn++;
            } while (count_turn < max_random_turn && (check_betline() || check_freespin()));
            return true;
        }

        /// <summary>
        /// Same loop, but only freespin triggers are avoided; line wins may remain.
        /// </summary>
        protected bool turn_nofreespin()
        {
            int count_turn = 0;
            do {
                setRandomPos();
                count_turn++;
            } while (count_turn < max_random_turn && check_freespin());
            return true;
        }

        public virtual bool continue_turn()
        {
            return false;
        }

        protected bool is_betline(GameClassWin current)
        {
            return current == GameClassWin.cwSmall || current == GameClassWin.cwMedium || current == GameClassWin.cwBig || current == GameClassWin.cwExtraBig || current == GameClassWin.cwUltraBig || current == GameClassWin.cw5OfKind;
        }

        protected bool is_specsym(GameClassWin current)
        {
            return current == GameClassWin.cwFreeSpin || current == GameClassWin.cwAdvertise;
        }

        /// <summary>
        /// Крутить заранее определенный класс выигрышной комбинации
        /// </summary>
        public virtual bool turn()
        {
            GameClassWin current = getRandomClassWin();
            last_current = current;
            if (current == GameClassWin.cwNoWin)
                return turn_nowin();
            if (current == GameClassWin.cwNoFreespin)
                return turn_nofreespin();
            int select_sym = -1;
            int select_min_num = 0;
            int[] select_WinClass_sym = index_select_WinClass_sym[(int)current];
            int index = get_index_distribute(current);
            // A class missing from distribute has index -1, falls through and returns false
            // without moving the reels.
            if (index >= 0 && index < distribute.Count) {
                if (is_betline(current)) {
                    if (select_WinClass_sym != null && select_WinClass_sym.Length > 0) {
                        int random_turn = 0;
                        int min_value = distribute[index].min_value;
                        int max_value = distribute[index].max_value;
                        // Each attempt picks a symbol weighted by reel frequency and lays out its
                        // minimum winning count on a random line. It then tries shifting one reel
                        // until the total line win fits the class bounds. After max_random_turn
                        // failures it returns false with the last attempt left in pos.
                        do {
                            select_sym = select_WinClass_sym[(int)Math.Round(random.NextDouble() * select_WinClass_sym.Length) % select_WinClass_sym.Length];
                            select_min_num = index_select_WinClass_num[(int)current][select_sym];
                            if (select_sym >= 0 && select_min_num > 0) {
                                bool left = getLeftOrRight();
                                last_left = left;
                                if (turn_betline(select_sym, select_min_num, left) && check_minmax_win_and_modify_last_roller(min_value, max_value, left)) {
                                    return true;
                                }
                            }
                            random_turn++;
                        } while (random_turn < max_random_turn);
                    }
                } else if (is_specsym(current)) {
                    if (select_WinClass_sym != null && select_WinClass_sym.Length > 0) {
                        // Special symbols get a single attempt, with no check on the resulting
                        // win.
                        select_sym = select_WinClass_sym[(int)Math.Round(random.NextDouble() * select_WinClass_sym.Length) % select_WinClass_sym.Length];
                        select_min_num = index_select_WinClass_num[(int)current][select_sym];
                        if (select_sym >= 0 && select_min_num > 0) {
                            return turn_specsym(select_sym, select_min_num);
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Walks line i from the chosen side while symbols match, with wilds matching anything. The
        /// first non-wild symbol that has a pay entry in row 0 fixes the line symbol. Returns true
        /// as soon as the run so far, of length j + 1, has a positive pay.
        /// </summary>
        private bool check_betline_one(int i, bool is_left)
        {
            int[][] index_payline_scatter = index_payline[0];
            int sym_payline = (int)GameSym.symWild;
            int[] index_psym = null;
            for (int j = 0; j < betline_cfg[i].Length; j++) {
                int nj = get_nj(j, is_left);
                int sym = get_sym(nj, betline_cfg[i][nj]);
                if ((sym == (int)GameSym.symWild) || (sym_payline == (int)GameSym.symWild) || (sym_payline == sym)) {
                    if ((sym_payline == (int)GameSym.symWild) && (sym != (int)GameSym.symWild) && index_payline_scatter != null && sym >= 0 && sym < index_payline_scatter.Length && index_payline_scatter[sym] != null) {
                        sym_payline = sym;
                        index_psym = index_payline_scatter[sym_payline];
                    }
                    if (sym_payline != (int)GameSym.symWild && index_psym != null && j + 1 < index_psym.Length && index_psym[j + 1] > 0) {
                        return true;
                    }
                } else
                    break;
            }
            return false;
        }

        /// <summary>
        /// True when any line pays in an enabled direction.
        /// </summary>
        protected bool check_betline()
        {
            for (int i = 0; i < betline_cfg.Length; i++) {
                if (check_left && check_betline_one(i, true) || check_right && check_betline_one(i, false))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Wraps around the reel: with reel length 10, offset 8 and row 3, position 1 is read.
        /// </summary>
        protected virtual int get_sym(int x, int y)
        {
            return roller_cfg[x][(pos[x] + y) % roller_cfg[x].Length];
        }

        /// <summary>
        /// Measures the run of matching symbols from the chosen side and prices it as
        /// index_payline[0][sym][run length]. For A, W, A, B, A read from the left, the run is 3
        /// with symbol A; a line of only wilds is priced as the wild symbol.
        /// </summary>
        private int get_betline_win_one(int i, bool is_left)
        {
            int win = 0;
            int sym_pay_betline = (int)GameSym.symWild;
            int j = 0;
            for (j = 0; j < betline_cfg[i].Length; j++) {
                int nj = get_nj(j, is_left);
                int sym = get_sym(nj, betline_cfg[i][nj]);
                if ((sym == (int)GameSym.symWild) || (sym_pay_betline == (int)GameSym.symWild) || (sym_pay_betline == sym)) {
                    if ((sym_pay_betline == (int)GameSym.symWild) && (sym != (int)GameSym.symWild))
                        sym_pay_betline = sym;
                } else
                    break;
            }
            if (sym_pay_betline >= 0 && sym_pay_betline < index_payline[0].Length) {
                int[] index_pay_betline = index_payline[0][sym_pay_betline];
                if (j >= 0 && j < index_pay_betline.Length) {
                    win += index_pay_betline[j];
                }
            }
            return win;

        }

        /// <summary>
        /// Each line counts once, at its better enabled direction, and the lines are summed.
        /// </summary>
        protected int get_betline_win()
        {
            int win = 0;
            for (int i = 0; i < betline_cfg.Length; i++) {
                int max_win = 0;
                if (check_left)
                    max_win = Math.Max(max_win, get_betline_win_one(i, true));
                if (check_right)
                    max_win = Math.Max(max_win, get_betline_win_one(i, false));
                win += max_win;
            }
            return win;
        }

        protected virtual void backup_col(int col)
        {
            b_pos[col] = pos[col];
        }

        protected virtual void restore_col(int col)
        {
            pos[col] = b_pos[col];
        }

        /// <summary>
        /// Adding the reel length before the modulo keeps negative shifts in range: length 10,
        /// offset 1 and shift -3 give 8.
        /// </summary>
        protected virtual void shift_col(int col, int shift)
        {
            pos[col] = (pos[col] + shift + roller_cfg[col].Length) % roller_cfg[col].Length;
        }

        /// <summary>
        /// True when the total line win already lies in min..max (both inclusive), or when shifting
        /// a single reel by up to max_shift_col steps either way brings it there. If both bounds
        /// are zero or below, the check is skipped.
        /// </summary>
        protected virtual bool check_minmax_win_and_modify_last_roller(int min_value, int max_value, bool is_left)
        {
            if ((min_value <= 0) && (max_value <= 0))
                return true;
            int win = get_betline_win();
            if (win >= min_value && win <= max_value)
                return true;
            // Only reels at the far end from the line start are tried. With five reels read from
            // the left these are reels 4 and 3; read from the right, reels 0 and 1. Each trial is
            // undone before the next, so on false pos is back to the layout it was given.
            int ncol = is_left ? col - 1 : 0;
            while (is_left ? (ncol >= max_shift_col) : (ncol < col - max_shift_col)) {
                for (int i = 1; i <= max_shift_col; i++) {
                    backup_col(ncol);
                    shift_col(ncol, i);
                    win = get_betline_win();
                    if (win >= min_value && win <= max_value)
                        return true;
                    restore_col(ncol);
                    // сдвиг типа росчерка пера в другую сторону
                    shift_col(ncol, -i);
                    win = get_betline_win();
                    if (win >= min_value && win <= max_value)
                        return true;
                    restore_col(ncol);
                }
                ncol = is_left ? (ncol - 1) : (ncol + 1);
            }
            return false;
        }
        /// <summary>
        /// Проверка наличия фриспинов
        /// </summary>
        /// <returns>
        /// true - выпал фриспин
        /// false - нет фриспина
        /// </returns>
        protected bool check_freespin()
        {
            // num_syms is a shared buffer, so it is cleared before each count.
            for (int i = 0; i < num_syms.Length; i++) {
                num_syms[i] = 0;
            }
            // Counts every visible cell, not just bet lines, so a trigger depends on how often a
            // symbol shows anywhere in the window.
            for (int j = 0; j < col; j++) {
                for (int k = 0; k < row; k++) {
                    int nSym = get_sym(j, k);
                    num_syms[nSym]++;
                }
            }
            for (int i = 0; i < num_syms.Length; i++) {
                // Row 1 of index_payline gives pay by symbol count; a trigger needs a positive
                // entry for the exact count seen.
                if (index_payline != null && 1 < index_payline.Length && index_payline[1] != null && i < index_payline[1].Length) {
                    int[] index_s = index_payline[1][i];
                    if (num_syms[i] > 0 && index_s != null && num_syms[i] < index_s.Length && index_s[num_syms[i]] > 0) {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Maps step j to a reel; read from the right with 5 reels, step 0 is reel 4.
        /// </summary>
        protected int get_nj(int j, bool is_left)
        {
            return is_left ? j : col - j - 1;
        }

        /// <summary>
        /// создание комбинации по ставочной линии
        /// </summary>
        /// <param name="sym">идентификатор символа</param>
        /// <param name="num">количество символов на ставочной линии</param>
        /// <param name="is_left">true - расположены слева-направо, false - раположены спава-налево</param>
        protected virtual bool turn_betline(int sym, int num, bool is_left)
        {
            int i = 0;
            // выбрать случайную ставочную линию
            int sel_betline = (int)Math.Round(random.NextDouble() * betline_cfg.Length) % betline_cfg.Length;
            for (; i < num; i++) { // Для выбранной ставчоной линии распроделить искомые символы
                int nj = get_nj(i, is_left);
                // Picks a position holding sym (or a wild) and moves the offset back by the line's
                // row on this reel, so get_sym at that row reads the picked symbol. With position
                // 7 and row 2 the offset becomes 5, and 5 + 2 reads position 7 again.
                pos[nj] = getRandomPosOfRoll(nj, sym, is_random_usewild(nj));
                shift_col(nj, -betline_cfg[sel_betline][nj]);
            }
            // Reels past the run are random and may lengthen it, which is why turn then checks the
            // win against the class bounds.
            for (; i < roller_cfg.Length; i++) { // распределить оставшиеся комбинации
                int nj = get_nj(i, is_left);
                pos[nj] = getRandomPosOfRoll(nj);
            }
            return true;
        }

        protected bool turn_advertiser(int sym, int num)
        {
            return turn_specsym(allow_advertiser_roll_num, allow_advertiser_roll, sym, num);
        }

        protected bool turn_specsym(int sym, int num)
        {
            if (sym == scatter) {
                return turn_specsym(allow_scatter_roll_num, allow_scatter_roll, sym, num);
            } else if (sym == advertiser) {
                return turn_specsym(allow_advertiser_roll_num, allow_advertiser_roll, sym, num);
            }
            return false;
        }

        /// <summary>
        /// Chooses num distinct allowed reels: each round draws sel among the reels still free and
        /// walks to the sel-th free allowed reel. With allowed reels 0, 2 and 4 and sel 1 in the
        /// first round, reel 2 is taken. Returns null when fewer than num reels carry the symbol.
        /// </summary>
        protected bool[] get_use_roll(int allow_specsym_roll_num, bool[] allow_specsym_roll, int num)
        {
            bool[] use_roll = null;
            if (allow_specsym_roll_num >= num) {
                int ind;
                int i = 0;
                use_roll = new bool[pos.Length];
                while (i < num) {
                    ind = 0;
                    int sel = (int)Math.Round(random.NextDouble() * (allow_specsym_roll_num - i)) % (allow_specsym_roll_num - i);
                    while (sel >= 0) {
                        if (allow_specsym_roll[ind] && !use_roll[ind]) {
                            sel--;
                        }
                        ind++;
                    }
                    i++;
                    use_roll[ind - 1] = true;
                }
            }
            return use_roll;
        }

        protected virtual bool turn_specsym(int allow_specsym_roll_num, bool[] allow_specsym_roll, int sym, int num)
        {
            // Places the symbol without wilds on the num reels from get_use_roll and spins the
            // rest freely; returns false when too few reels carry the symbol.
            if (allow_specsym_roll_num >= num) {
                bool[] use_roll = get_use_roll(allow_specsym_roll_num, allow_specsym_roll, num);
                // распределить scatter барабанам
                for (int i = 0; i < col; i++) {
                    if (use_roll != null && use_roll[i])
                        pos[i] = getRandomPosOfRoll(i, sym, false);
                    else
                        pos[i] = getRandomPosOfRoll(i);
                }
                // пврированные барабанам сдвинуть по позициям (но не выше кол. рядов на любую сторону иначе появятся новые фриспины)
                applyPosOfRollUseMaxShift(row);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Moves each offset back by a random 0..shift-1, so a symbol placed at the offset shows on
        /// a random row rather than always the top one. A draw not smaller than the reel length
        /// leaves that reel as it was.
        /// </summary>
        private void applyPosOfRollUseMaxShift(int shift)
        {
            for (int i = 0; i < pos.Length; i++) {
                int sel = (int)Math.Round(random.NextDouble() * shift) % shift;
                if (sel < roller_cfg[i].Length)
                    pos[i] = (pos[i] - sel + roller_cfg[i].Length) % roller_cfg[i].Length;
            }
        }

        protected void setRandomPos()
        {
            for (int i = 0; i < pos.Length; i++) {
                // Held reels keep their offset.
                if (!get_hold(i)) {
                    pos[i] = getRandomPosOfRoll(i);
                }
            }
        }

        protected int getRandomPosOfRoll(int roll)
        {
            return (int)Math.Round(random.NextDouble() * roller_cfg[roll].Length) % roller_cfg[roll].Length;
        }

        /// <summary>
        /// Picks uniformly among the positions of sym and, when use_wild is set, of wild; with 3 of
        /// sym and 1 wild, the wild comes up 25% of the time. A reel with neither gets a plain
        /// random position.
        /// </summary>
        protected int getRandomPosOfRoll(int roll, int sym, bool use_wild)
        {
            int ind_size = index_roller[roll][sym] != null ? index_roller[roll][sym].Length : 0;
            int ind_size_wild = use_wild && index_roller[roll][wild] != null ? index_roller[roll][wild].Length : 0;
            int roll_size = ind_size + ind_size_wild;
            if (roll_size == 0)
                return getRandomPosOfRoll(roll);
            int rn = (int)Math.Round(random.NextDouble() * roll_size) % roll_size;
            if (rn < ind_size)
                return index_roller[roll][sym][rn];
            else
                return index_roller[roll][wild][rn - ind_size];
        }

        /// <summary>
        /// Returns the live offset array, so later turns change what the caller holds.
        /// </summary>
        public int[] getPos()
        {
            return pos;
        }

        /// <summary>
        /// Only the list and its index are reset; the tables built by performDistribute stay until
        /// it runs again.
        /// </summary>
        public void clearDistribute()
        {
            distribute.Clear();
            perform_indexDistribute();
        }

        /// <summary>
        /// Must run after the setDistribute calls and before turn. performRoller has to precede
        /// performClassWinDistribute and the two special-symbol scans, which all read index_roller.
        /// </summary>
        public void performDistribute()
        {
            perform_indexDistribute();
            performDistributeMap();
            performPayline();
            performRoller();
            performClassWinDistribute();
            performForScatterRandom();
            performForAdvertiserRandom();
        }

        /// <summary>
        /// Adding a class already present adds to its weight and replaces its bounds: cwSmall with
        /// 100 and then 50 ends with weight 150 and the later bounds.
        /// </summary>
        public void setDistribute(GameClassWin type, int value, int min_value, int max_value)
        {
            int index = get_index_distribute(type);
            if (index < 0) {
                GameClassWinAndValue tmp = new GameClassWinAndValue();
                tmp.type = type;
                tmp.value = value;
                tmp.min_value = min_value;
                tmp.max_value = max_value;
                distribute.Add(tmp);
                index_distribute[(int)type] = distribute.Count - 1;
            } else {
                GameClassWinAndValue tmp = distribute[index];
                tmp.value += value;
                tmp.min_value = min_value;
                tmp.max_value = max_value;
                distribute[index] = tmp;
            }
        }

        protected int get_index_distribute(GameClassWin type)
        {
            return index_distribute[(int)type];
        }

        private void perform_indexDistribute()
        {
            for (int i = 0; i < index_distribute.Length; i++) {
                index_distribute[i] = -1;
            }
            for (int i = 0; i < distribute.Count; i++) {
                index_distribute[(int)distribute[i].type] = i;
            }
        }

        /// <summary>
        /// Fills slots in list order, each class taking value consecutive slots, cut off at 1000 in
        /// total, with cwNone in the remainder. With cwSmall 300 then cwNoWin 600, slots 0-299 are
        /// small, 300-899 are no-win and 900-999 are cwNone.
        /// </summary>
        private void performDistributeMap()
        {
            int icnt = 0;
            distributeMap = new GameClassWin[max_distribute_precision];
            for (int i = 0; i < distribute.Count; i++) {
                int jj = 0;
                while (jj < distribute[i].value) {
                    if (icnt >= distributeMap.Length)
                        break;
                    distributeMap[icnt++] = distribute[i].type;
                    jj++;
                }
            }
            while (icnt < distributeMap.Length) {
                distributeMap[icnt++] = GameClassWin.cwNone;
            }
        }

        /// <summary>
        /// Draws one slot uniformly; returns cwNone if the map has not been built.
        /// </summary>
        protected GameClassWin getRandomClassWin()
        {
            if (distributeMap != null && distributeMap.Length > 0) {
                return distributeMap[(int)Math.Round(random.NextDouble() * distributeMap.Length) % distributeMap.Length];
            }
            return GameClassWin.cwNone;
        }

    }
}
