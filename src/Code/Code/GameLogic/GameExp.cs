/*
 * Tracks experience points and maps them onto levels and per-level tables read from configuration.
 * readConfig must run first, because every lookup indexes the arrays it fills. The current level
 * is recomputed from exp by getLevelAndPart on each call. Bet-level limits, allowed bet levels and
 * spin or crystal prices are then picked by that level through valueOfLevel, so any change to exp
 * shifts all of them at once.
 */
using System;
using System.Collections.Generic;

namespace GameLogic
{
    public class GameExp
    {
        public int[] wheel_of_fortune;

        /// <summary>
        /// Exp thresholds in ascending order; entry i is the exp at which level i starts, as
        /// getLevelAndPart reads it.
        /// </summary>
        private int[] levels;
        /// <summary>
        /// Every bet level in configured order; getAllowBetlevels filters them by the current
        /// level's min and max.
        /// </summary>
        private int[] betlevels;
        private int[] betlevel_min;
        private int[] betlevel_max;
        private int[] price_spin;
        private int[] price_crystal;
        private int[] crystal_win;
        private int[] crystal_nowin;
        private int[] bonusgame_win;
        private int[] bonusgame_nowin;

        private int exp;
        /// <summary>
        /// Set only by addExp and left as is until the next addExp call.
        /// </summary>
        private bool move_to_next_level;

        public void readConfig(IConfigmanager cm)
        {
            levels = Util.a_intval3(cm.getValue("levels"));
            betlevels = Util.a_intval3(cm.getValue("betlevels"));
            betlevel_min = Util.a_intval3(cm.getValue("betlevel.min"));
            betlevel_max = Util.a_intval3(cm.getValue("betlevel.max"));
            price_spin = Util.a_intval3(cm.getValue("price.spin"));
            price_crystal = Util.a_intval3(cm.getValue("price.crystal"));
            crystal_win = Util.a_intval3(cm.getValue("crystal.win"));
            crystal_nowin = Util.a_intval3(cm.getValue("crystal.nowin"));
            bonusgame_win = Util.a_intval3(cm.getValue("bonusgame.win"));
            bonusgame_nowin = Util.a_intval3(cm.getValue("bonusgame.nowin"));
            wheel_of_fortune = Util.a_intval3(cm.getValue("wheel_of_fortune"));
        }

        #region exp and levels

        public int getExp()
        {
            return exp;
        }

        public void setExp(int exp)
        {
            this.exp = exp;
        }

        /// <summary>
        /// Compares the level before and after adding, so the flag is true only when this call
        /// crossed a threshold; with levels {0,100,300}, exp 90 plus 20 moves from level 0 to 1.
        /// </summary>
        public int addExp(int value)
        {
            int level = getCurrentLevel();
            exp += value;
            move_to_next_level = getCurrentLevel() > level;
            return exp;
        }

        public bool is_move_to_next_level()
        {
            return move_to_next_level;
        }

        /// <summary>
        /// Walks up while the next threshold is reached. With levels {0,100,300} and exp 150 it
        /// stops at level 1, and partLevel = (150-100)/(300-100) = 0.25. On the top level partLevel
        /// is 0.
        /// </summary>
        public int getLevelAndPart(int exp, out double partLevel)
        {
            int level = 0;
            while (level + 1 < levels.Length && exp >= levels[level + 1])
            {
                level++;
            }
            partLevel = level + 1 < levels.Length ? (double)(exp - levels[level]) / (levels[level + 1] - levels[level]) : 0;
            return level;
        }

        public int getCurrentLevel()
        {
            double partLevel;
            return getLevelAndPart(exp, out partLevel);
        }

        public double getCurrentPartLevel()
        {
            double partLevel;
            getLevelAndPart(exp, out partLevel);
            return partLevel;
        }

        /// <summary>
        /// Inverse of getLevelAndPart: with levels {0,100,300}, level 1.5 gives 100 + round(0.5 *
        /// 200) = 200 exp.
        /// </summary>
        public void setLevel2Exp(double level)
        {
            int start = (int)Math.Floor(level);
            exp = getExpOfLevel(start) + (int)Math.Round((level - start) * (getExpOfLevel(start + 1) - getExpOfLevel(start)));
        }

        /// <summary>
        /// Clamps the index into the table, so a level past the top returns the top threshold.
        /// </summary>
        public int getExpOfLevel(int level)
        {
            return levels[Math.Max(0, Math.Min(level, levels.Length - 1))];
        }

        /// <summary>
        /// Threshold of the next level, which is the exp that ends the current one; on the top
        /// level the clamp returns the top threshold itself.
        /// </summary>
        public int getExpOfLevel()
        {
            return getExpOfLevel(getCurrentLevel() + 1);
        }

        public int getExpOfStartLevel()
        {
            return getExpOfLevel(getCurrentLevel());
        }

        /// <summary>
        /// Never below 0, so on level 0 the previous-level values equal the current ones.
        /// </summary>
        private int getPrevLevel()
        {
            return Math.Max(0, getCurrentLevel() - 1);
        }

        /// <summary>
        /// Clamps only at the top, so a table shorter than the level list repeats its last entry
        /// for all higher levels.
        /// </summary>
        private static int valueOfLevel(int[] values, int level)
        {
            return values[Math.Min(level, values.Length - 1)];
        }

        #endregion

        #region bet levels

        public int get_MaxBetlevelOfLevel()
        {
            return valueOfLevel(betlevel_max, getCurrentLevel());
        }

        public int get_MinBetlevelOfLevel()
        {
            return valueOfLevel(betlevel_min, getCurrentLevel());
        }

        public int get_MaxBetlevelOfPrevLevel()
        {
            return valueOfLevel(betlevel_max, getPrevLevel());
        }

        public int get_MinBetlevelOfPrevLevel()
        {
            return valueOfLevel(betlevel_min, getPrevLevel());
        }

        /// <summary>
        /// Keeps the configured order; the min and max are recomputed from the current level for
        /// every entry.
        /// </summary>
        public int[] getAllowBetlevels()
        {
            List<int> allow = new List<int>();
            foreach (int each in betlevels)
            {
                if (each >= get_MinBetlevelOfLevel() && each <= get_MaxBetlevelOfLevel())
                {
                    allow.Add(each);
                }
            }
            return allow.ToArray();
        }

        /// <summary>
        /// Returns the first allowed entry greater than betlevel in configured order, which is the
        /// next step up when betlevels ascend; at the top, betlevel comes back unchanged.
        /// </summary>
        public int setNextBetLevel(int betlevel)
        {
            foreach (int each in getAllowBetlevels())
            {
                if (each > betlevel)
                {
                    return each;
                }
            }
            return betlevel;
        }

        /// <summary>
        /// Mirror of setNextBetLevel: scans backwards for the first allowed entry below betlevel,
        /// else returns betlevel unchanged.
        /// </summary>
        public int setPrevBetLevel(int betlevel)
        {
            int[] allow = getAllowBetlevels();
            for (int i = allow.Length - 1; i >= 0; i--)
            {
                if (allow[i] < betlevel)
                {
                    return allow[i];
                }
            }
            return betlevel;
        }

        /// <summary>
        /// Snaps betlevel down to the last allowed entry not above it, or to the first allowed one
        /// if none is; with allowed {1,2,5,10}, 4 gives 2 and 0 gives 1.
        /// </summary>
        public int realBetlevel(int betlevel)
        {
            int[] allow = getAllowBetlevels();
            int real = allow[0];
            foreach (int each in allow)
            {
                if (each <= betlevel)
                {
                    real = each;
                }
            }
            return real;
        }

        /// <summary>
        /// Position of the snapped bet level across the allowed list, from 0 to 1. With {1,2,5,10}
        /// and 4, index 1 of 3 gives 0.333; with fewer than two entries the result is 1.
        /// </summary>
        public double getCurrentPartIndexBetLevel(int betlevel)
        {
            int[] allow = getAllowBetlevels();
            if (allow.Length < 2)
            {
                return 1;
            }
            return (double)Array.IndexOf(allow, realBetlevel(betlevel)) / (allow.Length - 1);
        }

        #endregion

        #region prices and distributions

        /// <summary>
        /// Per-level price times bet level; a price of 3 at bet level 5 gives 15.
        /// </summary>
        public int getPriceExpOfSpin(int betlevel)
        {
            return valueOfLevel(price_spin, getCurrentLevel()) * betlevel;
        }

        public int getPrevPriceExpOfSpin(int betlevel)
        {
            return valueOfLevel(price_spin, getPrevLevel()) * betlevel;
        }

        public int getPriceExpOfCrystal(int betlevel)
        {
            return valueOfLevel(price_crystal, getCurrentLevel()) * betlevel;
        }

        public int getPrevPriceExpOfCrystal(int betlevel)
        {
            return valueOfLevel(price_crystal, getPrevLevel()) * betlevel;
        }

        /// <summary>
        /// Returns the configured array itself rather than a copy.
        /// </summary>
        public int[] getDistributeBonusCrystal(bool with_win)
        {
            return with_win ? crystal_win : crystal_nowin;
        }

        public int getDistributeGameBonus(int index_game, bool with_win)
        {
            int[] distribute = with_win ? bonusgame_win : bonusgame_nowin;
            // Game indexes past the end of the table get 0.
            return index_game < distribute.Length ? distribute[index_game] : 0;
        }

        #endregion
    }
}
