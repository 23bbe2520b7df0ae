/*
 * Picks a payout multiplier for each spin from text-configured scenarios. GameUserExpRoad reads
 * them with readConfig, which must run before calcPayOut. On each call it takes the scenario
 * matching the player's level and progress from GameExp. If a special scenario was set with
 * setCurrentScen, it blends that scenario's payout toward the level payout and drops it once its
 * spin count runs out. GameLevelScen parses one scenario string and computes its payout either as
 * a fixed fraction or from the player's coin balance.
 */
using System;

namespace GameLogic
{
    /// <summary>
    /// One parsed scenario. The spec's first part is either a percentage such as "85%", giving a
    /// fixed payout of 0.85, or a coin range such as "*100-300", where a leading star scales the
    /// range by bet level. An optional ":n" or ":min-max" suffix switches it to spin-count mode and
    /// keeps any coin range parsed before.
    /// </summary>
    internal class GameLevelScen
    {
        public GameLevelScenMode mode;
        public double payout;
        public int min_spin;
        public int max_spin;
        public bool use_betlevel;
        public int min_coins;
        public int max_coins;

        /// <summary>
        /// Priority used by setCurrentScen; readConfig gives the default scenario 0.
        /// </summary>
        public int level; //1 - base scen,2 - special scen

        /// <summary>
        /// Spin count drawn by start and spins still left; approx uses their ratio to measure
        /// progress.
        /// </summary>
        private int startCountSpin;
        private int currentSpin;
        private Random random;
        private double payout_min;
        private double payout_max;

        /// <summary>
        /// payout_min and payout_max are copied here and used by the coin curve and by the fallback
        /// for an unparsed spec.
        /// </summary>
        public GameLevelScen(string v, Random random, double payout_min, double payout_max)
        {
            this.random = random;
            this.payout_min = payout_min;
            this.payout_max = payout_max;
            mode = GameLevelScenMode.smEmpty;
            use_betlevel = false;
            min_coins = 0;
            max_coins = 0;
            min_spin = 0;
            max_spin = 0;
            v = v.Trim();
            string[] scen = v.Split(':');
            string v1 = scen[0].Trim();
            if (v1.EndsWith("%")) {
                v1 = v1.Substring(0, v1.Length - 1);
                // A bare "%" with no number leaves the mode at smEmpty.
                if (v1.Length > 0) {
                    mode = GameLevelScenMode.smPayout;
                    payout = Util.floatval(v1) / 100;
                }
            } else {
                mode = GameLevelScenMode.smCoins;
                if (v1.StartsWith("*")) {
                    v1 = v1.Substring(1);
                    use_betlevel = true;
                }
                string[] coins = v1.Split('-');
                if (coins.Length > 1) {
                    min_coins = Util.intval(coins[0]);
                    max_coins = Util.intval(coins[1]);
                    // Bounds written high-low are swapped, so "300-100" parses like "100-300".
                    if (min_coins > max_coins) {
                        int sw = min_coins;
                        min_coins = max_coins;
                        max_coins = sw;
                    }
                } else
                    min_coins = max_coins = Util.intval(coins[0]);
            }
            // The spin suffix overrides the mode set above; spin bounds are not reordered.
            if (scen.Length > 1) {
                mode = GameLevelScenMode.smSpin;
                string[] spin = scen[1].Split('-');
                if (spin.Length > 1) {
                    min_spin = Util.intval(spin[0]);
                    max_spin = Util.intval(spin[1]);
                } else
                    max_spin = min_spin = Util.intval(spin[0]);
            }
        }

        /// <summary>
        /// False only while a spin-mode scenario still has spins left; every other mode can end
        /// after a single calcPayOut.
        /// </summary>
        public bool is_can_end()
        {
            if (mode == GameLevelScenMode.smSpin && currentSpin > 0)
                return false;
            return true;
        }

        /// <summary>
        /// Counts down one spin in spin mode, stopping at zero; the result is always true.
        /// </summary>
        public bool turn()
        {
            if (mode == GameLevelScenMode.smSpin && currentSpin > 0)
                currentSpin--;
            return true;
        }

        public void start(int spin_min, int spin_max)
        {
            if (mode == GameLevelScenMode.smSpin) {
                // Zero arguments fall back to the spin range from the scenario's own config.
                if (spin_min == 0) spin_min = min_spin;
                if (spin_max == 0) spin_max = max_spin;
                // Round(r*n)%n gives each of 0..n-1 equal chance, because the half-width ends at 0
                // and n both map to 0. For the range 3-5, n is 3 and the count is 3, 4 or 5.
                startCountSpin = currentSpin = spin_min != spin_max ? (int)(Math.Round(random.NextDouble() * (spin_max - spin_min + 1)) % (spin_max - spin_min + 1) + spin_min) : spin_min;
            }
        }

        /// <summary>
        /// Percent mode, and spin mode without a coin range, return the fixed payout. Coin mode and
        /// spin mode with coins use the balance curve. smEmpty yields payout_min.
        /// </summary>
        public double calcPayOut(int betlevel, int coins)
        {
            if (mode == GameLevelScenMode.smPayout || mode == GameLevelScenMode.smSpin && max_coins == 0)
                return payout;
            else if (mode == GameLevelScenMode.smCoins || mode == GameLevelScenMode.smSpin)
                return calcPayoutCoins(betlevel, coins);
            return payout_min;
        }

        /// <summary>
        /// Maps the balance onto a curve: payout_max at or below the low bound, 1.0 at the
        /// midpoint, payout_min at or above the high bound, and linear in between. With range
        /// 100-300 and bounds 0.8 and 1.2, 250 coins gives 1 - 0.2*50/100 = 0.9 and 150 coins gives
        /// 1.1.
        /// </summary>
        public double calcPayoutCoins(int betlevel, int coins)
        {
            int min_coins = this.min_coins;
            int max_coins = this.max_coins;
            // With a star spec the range grows with the bet level: 100-300 at bet level 3 becomes
            // 300-900.
            if (use_betlevel) {
                min_coins *= betlevel;
                max_coins *= betlevel;
            }
            double payout;
            if (coins <= min_coins)
                payout = payout_max;
            else if (coins >= max_coins)
                payout = payout_min;
            else {
                // Reaching here needs max - min of at least 2, so mid lies strictly between the
                // bounds and neither divisor below is zero.
                int mid_coins = (max_coins + min_coins) / 2;
                if (coins > mid_coins) {
                    payout = 1 - ((1 - payout_min) * (coins - mid_coins) / (max_coins - mid_coins));
                    if (payout < payout_min) payout = payout_min;
                } else if (coins < mid_coins) {
                    payout = 1.0 + ((payout_max - 1) * (mid_coins - coins) / (mid_coins - min_coins));
                    if (payout > payout_max) payout = payout_max;
                } else
                    return 1.0;
            }
            return payout;
        }

        /// <summary>
        /// In spin mode, moves from the scenario payout toward to_payout by the square of the
        /// fraction of spins used. With 4 spins, after the first turn the fraction is 0.25 and the
        /// payout goes 6.25% of the way. On the last spin the fraction is 1 and to_payout comes
        /// back unchanged.
        /// </summary>
        public double approx(double payout, double to_payout)
        {
            if (mode == GameLevelScenMode.smSpin) {
                double revers = (double)(startCountSpin - currentSpin) / startCountSpin;
                double dpay = to_payout - payout;
                return dpay * revers * revers + payout;
            } else
                return payout;
        }

    }

    public class GameUserExpRoad
    {
        Random random;
        /// <summary>
        /// Per game level, a list of scenarios that split the level's progress into equal parts; a
        /// level whose key is missing holds null.
        /// </summary>
        private GameLevelScen[][] level_scen;
        /// <summary>
        /// Used when the level is out of range or has no scenarios; null if level.default is
        /// absent.
        /// </summary>
        private GameLevelScen level_default;
        private double payout_min;
        private double payout_max;
        private GameLevelScen scen_nointerest;
        private GameLevelScen scen_4day;
        private GameLevelScen scen_24h;
        private GameLevelScen scen_pay;
        /// <summary>
        /// levelScen is the scenario last used for the level; currentScen is the active special
        /// scenario, or null.
        /// </summary>
        private GameLevelScen levelScen;
        private GameLevelScen currentScen;
        private GameExp exp;

        public GameUserExpRoad(Random random, GameExp exp)
        {
            this.exp = exp;
            this.random = random;
            currentScen = null;
        }

        /// <summary>
        /// payout_min and payout_max must be read first because each GameLevelScen copies them when
        /// built. Level lists come from keys "level0" up to num.level - 1, each a comma-separated
        /// list of scenario specs.
        /// </summary>
        public void readConfig(IConfigmanager cm)
        {
            payout_min = Util.floatval(cm.getValue("level.payout.min"));
            payout_max = Util.floatval(cm.getValue("level.payout.max"));

            parseLevelScen(cm, "level.default", out level_default, 0);
            parseLevelScen(cm, "scen.nointerest", out scen_nointerest, 1);
            parseLevelScen(cm, "scen.4day", out scen_4day, 1);
            parseLevelScen(cm, "scen.24h", out scen_24h, 1);
            parseLevelScen(cm, "scen.pay", out scen_pay, 2);

            int levels = Util.intval(cm.getValue("num.level"));
            level_scen = new GameLevelScen[levels][];
            for (int i = 0; i < levels; i++) {
                string scen = cm.getValue("level" + i.ToString());
                if (scen != null) {
                    string[] scens = scen.Split(',');
                    level_scen[i] = new GameLevelScen[scens.Length];
                    for (int j = 0; j < scens.Length; j++) {
                        level_scen[i][j] = new GameLevelScen(scens[j], random, payout_min, payout_max);
                    }
                } else
                    level_scen[i] = null;
            }
            prepare();
        }

        private void prepare()
        {

        }

        /// <summary>
        /// Leaves value null and returns false when the key is missing.
        /// </summary>
        private bool parseLevelScen(IConfigmanager cm, string name, out GameLevelScen value, int level)
        {
            string scen = cm.getValue(name);
            if (scen != null) {
                value = new GameLevelScen(scen, random, payout_min, payout_max);
                value.level = level;
                return true;
            }
            value = null;
            return false;
        }

        /// <summary>
        /// setup current scen for part of level
        /// </summary>
        /// <param name="type">type of scen</param>
        /// <param name="spin_min">used for fixing spin count in scen, min count spin</param>
        /// <param name="spin_max">used for fixing spin count in scen, max count spin</param>
        public void setCurrentScen(GameLevelScenType type, int spin_min, int spin_max)
        {
            GameLevelScen scen = null;
            if (type == GameLevelScenType.smNoInterest) {
                scen = scen_nointerest;
            } else if (type == GameLevelScenType.sm24h) {
                scen = scen_24h;
            } else if (type == GameLevelScenType.sm4day) {
                scen = scen_4day;
            } else if (type == GameLevelScenType.smPay) {
                scen = scen_pay;
            }
            // Selecting the already active scenario again does nothing, so its countdown is not
            // restarted. A different scenario replaces it only with equal or higher priority, so
            // scen.pay (2) can cut short scen.24h (1) but not the reverse.
            if (scen != null && !(object.ReferenceEquals(scen, currentScen))) {
                if (currentScen == null || currentScen.level <= scen.level) {
                    currentScen = scen;
                    if (currentScen != null)
                        currentScen.start(spin_min, spin_max);
                }
            }
        }

        public void setCurrentScen(GameLevelScenType type)
        {
            // Zero bounds make start use the scenario's configured spin range.
            setCurrentScen(type, 0, 0);
        }

        /// <summary>
        /// Selects by progress within the level. With 4 scenarios and part level 0.6, floor(2.4)
        /// picks index 2; values below 0 or past the end clamp to the first or last entry.
        /// </summary>
        private GameLevelScen getLevelScen()
        {
            int level = exp.getCurrentLevel();
            if (level >= 0 && level < level_scen.Length && level_scen[level] != null && level_scen[level].Length > 0) {
                double part_level = exp.getCurrentPartLevel();
                int current_level = (int)Math.Floor(part_level * level_scen[level].Length);
                GameLevelScen sscen = null;
                if (current_level < 0) {
                    sscen = level_scen[level][0];
                } else if (current_level >= level_scen[level].Length) {
                    sscen = level_scen[level][level_scen[level].Length - 1];
                } else {
                    sscen = level_scen[level][current_level];
                }
                if (sscen != null)
                    return sscen;
            }
            return level_default;
        }

        /// <summary>
        /// Compute payout
        /// </summary>
        /// <param name="betlevel">bet level</param>
        /// <param name="coins">coins of the user</param>
        /// <returns>return computed payout</returns>
        public double calcPayOut(int betlevel, int coins)
        {
            levelScen = getLevelScen();
            // Stays payout_min when neither a level scenario nor a default exists.
            double payout = payout_min;
            if (levelScen != null) {
                levelScen.turn();
                payout = levelScen.calcPayOut(betlevel, coins);
            }
            if (currentScen != null) {
                // turn runs before approx, so the first spin already counts as progress. The last
                // spin returns the level payout exactly, after which is_can_end lets the scenario
                // be cleared.
                currentScen.turn();
                double cpayout = this.currentScen.calcPayOut(betlevel, coins);
                payout = currentScen.approx(cpayout, payout);
                if (currentScen.is_can_end())
                    currentScen = null;
            }
            return Math.Round(payout, 4);
        }
    }
}
