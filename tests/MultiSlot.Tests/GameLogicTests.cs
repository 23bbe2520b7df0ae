/*
 * Drives GameManager directly for each game, queuing forced reel results with TestGame.Force
 * before turns and checking coins, states, wins, freezes, holds, levels and bonuses.
 * TestGame.Restart rebuilds a manager from saved data, and TestGame.New with Config rewrites a
 * game's configuration before that rebuild. turn() returning false marks a respin still pending:
 * coins move without the bet taken, and the bet is charged once on the turn that returns true. Win
 * values scale with the bet level as value * level / 100.
 */
using System;
using System.Linq;
using System.Text;
using GameLogic;
using Xunit;

namespace MultiSlot.Tests
{
    public class GameLogicTests
    {
        /// <summary>
        /// Symbol id the tests use as the wild.
        /// </summary>
        private const int W = 1;

        private static GameWinRecord Line(GameManager manager, int betline)
        {
            // First betline win on the given line, or null if that line won nothing.
            return manager.getListWin().FirstOrDefault(r => r.type == GameTypeWin.wtBetline && r.betline_id == betline);
        }

        private static bool HasTotal(GameManager manager, GameTypeWin type)
        {
            return manager.getTotalWin().Any(r => r.type == type);
        }

        [Fact]
        public void Spin_takes_the_bet_and_pays_line_wins_by_bet_level()
        {
            var manager = TestGame.Start(GameLogicList.glMythicMaiden);
            var strips = TestGame.Strips("mythicmaiden", "roller");
            TestGame.Force(manager, TestGame.At(strips, 1, 3, W, W, W, W, W));
            int coins = manager.getCoins();
            int bet = manager.getBetValue();

            Assert.True(manager.turn());

            var line = Line(manager, 0);
            // A five-wild line pays 10000 per 100 of bet level, e.g. level 2 gives 200; integer
            // division drops any fraction.
            Assert.Equal(10000 * manager.getBetLevel() / 100, line.value);
            Assert.Equal(GameClassWin.cw5OfKind, line.classWin);
            Assert.True(line.cells.All(c => c.win && c.row == 1));
            // A basic spin subtracts the bet and adds the turn's win.
            Assert.Equal(coins - bet + manager.getCurrentWin(), manager.getCoins());
        }

        [Fact]
        public void Scatters_start_free_spins_that_cost_nothing_and_end_back_in_basic()
        {
            var manager = TestGame.Start(GameLogicList.glMythicMaiden);
            var strips = TestGame.Strips("mythicmaiden", "roller");
            // Three scatters (symbol 0) give 10 free spins, while the triggering turn itself still
            // counts as basic.
            TestGame.Force(manager, TestGame.At(strips, 0, 3, 0, 0, 0));

            manager.turn();

            Assert.Equal(10, manager.leftSpin());
            Assert.Equal(GameState.gsBasic, manager.getCurrentState());
            Assert.Equal(GameState.gsFreespin, manager.getNextState());
            Assert.Contains(manager.getTotalWin(), r => r.type == GameTypeWin.wtFreespin && r.value == 10 && r.classWin == GameClassWin.cwFreeSpin);

            // Free spins may retrigger, so the loop runs while the next state is free spins,
            // capped at 100 turns.
            for (int spin = 0; manager.getNextState() == GameState.gsFreespin; spin++)
            {
                Assert.True(spin < 100);
                int coins = manager.getCoins();
                manager.turn();
                Assert.Equal(GameState.gsFreespin, manager.getCurrentState());
                // Free spins cost no bet; only the win is added.
                Assert.Equal(coins + manager.getCurrentWin(), manager.getCoins());
            }
            Assert.Equal(0, manager.leftSpin());

            int before = manager.getCoins();
            // The first turn after the free spins is basic again and charges the bet.
            manager.turn();
            Assert.Equal(GameState.gsBasic, manager.getCurrentState());
            Assert.Equal(before - manager.getBetValue() + manager.getCurrentWin(), manager.getCoins());
        }

        [Fact]
        public void Multiplier_from_scatters_in_free_spins_multiplies_wins_until_they_end()
        {
            var manager = TestGame.Start(GameLogicList.glMythicMaiden);
            var basic = TestGame.Strips("mythicmaiden", "roller");
            var free = TestGame.Strips("mythicmaiden", "freespin_roller");
            // Queued in order: the basic trigger, a free spin with four scatters, then a five-wild
            // line.
            TestGame.Force(manager, TestGame.At(basic, 0, 3, 0, 0, 0), TestGame.At(free, 0, 3, 0, 0, 0, 0), TestGame.At(free, 1, 3, W, W, W, W, W));

            manager.turn();
            manager.turn();
            // Four scatters during free spins raise the multiplier to 2.
            Assert.Equal(2, manager.getCurrentMultipier());
            manager.turn();
            // Twice the plain line value, e.g. 2 * 10000 * 2 / 100 = 400 at level 2.
            Assert.Equal(2 * 10000 * manager.getBetLevel() / 100, Line(manager, 0).value);

            while (manager.getNextState() == GameState.gsFreespin) manager.turn();
            Assert.True(manager.getCurrentMultipier() >= 2);
            manager.turn();
            // The multiplier stays at 2 or more through the remaining free spins and drops to 1 on
            // the next basic turn.
            Assert.Equal(1, manager.getCurrentMultipier());
        }

        [Fact]
        public void Angler_keeps_winning_wilds_for_the_next_spin()
        {
            var manager = TestGame.Start(GameLogicList.glAngler);
            var strips = TestGame.Strips("angler", "roller");
            TestGame.Force(manager, TestGame.At(strips, 1, 3, 5, 5, W));

            manager.turn();
            // The wild that completes the win in column 2, row 1 is frozen.
            Assert.True(manager.is_freeze(2, 1));
            Assert.Contains(manager.getFreezeList(), c => c.col == 2 && c.row == 1 && c.sym == W);

            manager.turn();
            // The second turn is not forced, yet the frozen wild stays in its cell.
            Assert.Equal(W, manager.getRoller()[1][2]);
        }

        [Fact]
        public void Starburst_wild_expands_and_respins_for_one_bet()
        {
            var manager = TestGame.Start(GameLogicList.glStarburst);
            var strips = TestGame.Strips("starburst", "roller");
            TestGame.Force(manager, TestGame.At(strips, 1, 3, 5, 5, W, 7, 8), TestGame.At(strips, 1, 3, 5, 5, 5, 5, 5));
            int coins = manager.getCoins();

            // The wild in column 2 expands to all three rows and a respin follows, so turn()
            // returns false.
            Assert.False(manager.turn());
            Assert.Equal(3, manager.getFreezeList().Count);
            Assert.True(manager.getFreezeList().All(c => c.col == 2 && c.sym == W));
            Assert.True(manager.getCurrentWin() > 0);
            // The first turn adds its win without taking the bet.
            Assert.Equal(coins + manager.getCurrentWin(), manager.getCoins());
            coins = manager.getCoins();

            Assert.True(manager.turn());
            // On the respin the wild column stays, the freeze list clears and the bet is taken
            // once for both turns.
            Assert.Equal(new[] { W, W, W }, new[] { manager.getRoller()[0][2], manager.getRoller()[1][2], manager.getRoller()[2][2] });
            Assert.Empty(manager.getFreezeList());
            Assert.Equal(coins - manager.getBetValue() + manager.getCurrentWin(), manager.getCoins());
        }

        [Fact]
        public void Starburst_wild_on_the_last_free_spin_respins_free_with_its_column()
        {
            var manager = TestGame.Start(GameLogicList.glStarburst);
            var free = TestGame.Strips("starburst", "freespin_roller");
            var plain = TestGame.At(free, 1, 3);
            // One basic trigger, nine plain free spins, then a wild on the tenth free spin: eleven
            // turns in total.
            TestGame.Force(manager, new[] { TestGame.At(TestGame.Strips("starburst", "roller"), 0, 3, 0, 0, 0) }
                .Concat(Enumerable.Repeat(plain, 9)).Concat(new[] { TestGame.At(free, 1, 3, 5, 6, W, 7, 8), plain }).ToArray());
            for (int spin = 0; spin < 11; spin++) manager.turn();
            Assert.Equal(0, manager.leftSpin());
            // No free spins are left, yet the next state stays free spins because the wild's
            // respin is pending.
            Assert.Equal(GameState.gsFreespin, manager.getNextState());
            int coins = manager.getCoins();

            Assert.True(manager.turn());
            Assert.Equal(GameState.gsFreespin, manager.getCurrentState());
            Assert.Equal(new[] { W, W, W }, new[] { manager.getRoller()[0][2], manager.getRoller()[1][2], manager.getRoller()[2][2] });
            // That respin is free and keeps the wild column; afterwards play returns to basic.
            Assert.Equal(coins + manager.getCurrentWin(), manager.getCoins());
            Assert.Equal(GameState.gsBasic, manager.getNextState());
        }

        [Fact]
        public void JackHammer_holds_winning_cells_and_respins_until_nothing_new_wins()
        {
            var manager = TestGame.Start(GameLogicList.glJackHammer);
            var strips = TestGame.Strips("jackhammer", "roller");
            var syms = Enumerable.Repeat(-1, 15).ToArray();
            // Symbols are given column by column, three per column, so indices 1, 4 and 7 place 9s
            // in row 1 of columns 0 to 2.
            syms[1] = syms[4] = syms[7] = 9;
            TestGame.Force(manager, TestGame.At(strips, 0, 1, syms));
            int coins = manager.getCoins();

            bool last = manager.turn();
            Assert.False(last);
            Assert.True(manager.is_hold(0, 1) && manager.is_hold(1, 1) && manager.is_hold(2, 1));
            // While cells are held, the bet has not been taken yet.
            Assert.Equal(coins, manager.getCoins());

            // Respins go on while new cells win, capped at 20; the held 9s at both ends of the run
            // stay in place.
            for (int spin = 0; !last; spin++)
            {
                Assert.True(spin < 20);
                last = manager.turn();
                Assert.Equal(9, manager.getRoller()[1][0]);
                Assert.Equal(9, manager.getRoller()[1][2]);
            }
            Assert.False(manager.is_hold(0, 1));
            // Once play ends the hold is released and the whole sequence costs one bet.
            Assert.Equal(coins - manager.getBetValue() + manager.getCurrentWin(), manager.getCoins());
        }

        [Fact]
        public void Diamonds_and_spin_exp_raise_the_level_with_its_bonuses()
        {
            var manager = TestGame.Start(GameLogicList.glMythicMaiden);
            // Exp is reset before each turn so that getExp equals that turn's gain; the loop ends
            // on the first diamond win, capped at 300 turns.
            for (int spin = 0; !manager.getListWin().Any(r => r.classWin == GameClassWin.cwExpDiamond); spin++)
            {
                Assert.True(spin < 300);
                manager.setExp(0);
                manager.turn();
                Assert.Equal(manager.getCurrentWinExp(), manager.getExp());
            }
            var diamond = manager.getListWin().First(r => r.classWin == GameClassWin.cwExpDiamond);
            Assert.Equal(manager.getCurrentCrystalPriceExp(), diamond.value);
            // The diamond pays the current crystal price and lies on a cell holding symbol 20.
            Assert.Equal(20, manager.getRoller()[diamond.cells[0].row][diamond.cells[0].col]);

            while (manager.getNextState() == GameState.gsFreespin) manager.turn();
            // Exp set to 199 means this turn's gain moves the player to level 1.
            manager.setExp(199);
            int coins = manager.getCoins();
            manager.turn();
            Assert.True(manager.is_move_to_next_level());
            Assert.Equal(1, manager.getCurrentLevel());
            var bonus = manager.getBonus();
            // Level 1 raises the big bet level from 2 to 3 and exp from 10 to 15, and pays 60
            // coins on top of the turn's win.
            Assert.Contains(bonus, b => b.type == GameClassBonus.cbBigBetlevel && b.value == 3 && b.lastValue == 2);
            Assert.Contains(bonus, b => b.type == GameClassBonus.cbExp && b.value == 15 && b.lastValue == 10);
            Assert.Contains(bonus, b => b.type == GameClassBonus.cbCoins && b.value == 60);
            Assert.Equal(coins - manager.getBetValue() + manager.getCurrentWin() + 60, manager.getCoins());

            manager.turn();
            // The level-up flag lasts only for the turn that reached the new level.
            Assert.False(manager.is_move_to_next_level());
        }

        [Fact]
        public void Bet_moves_up_and_down_within_the_level()
        {
            var manager = TestGame.Start(GameLogicList.glMythicMaiden);
            Assert.Equal(2, manager.getBetLevel());
            Assert.False(manager.is_allow_NextBetLevel());
            // At exp 0 the bet level cannot go above 2; going down stops at 1.
            Assert.Equal(2, manager.setNextBetLevel());
            Assert.Equal(1, manager.setPrevBetLevel());
            Assert.Equal(1, manager.setPrevBetLevel());

            manager.setExp(600);
            // At exp 600 the levels 1, 2, 3 and 5 are allowed, and stepping up stops at 5.
            Assert.Equal(new[] { 1, 2, 3, 5 }, manager.getAllowBetlevels());
            Assert.Equal(2, manager.setNextBetLevel());
            Assert.Equal(3, manager.setNextBetLevel());
            Assert.Equal(5, manager.setNextBetLevel());
            Assert.Equal(5, manager.setNextBetLevel());

            manager.setExp(0);
            // With exp back at 0, the level in effect is 2 although 5 was selected.
            Assert.Equal(2, manager.realBetlevel());
            manager.setCoins(1);
            // One coin caps the largest bet value at 1.
            Assert.Equal(1, manager.getMaxAllowedBetValue());
        }

        [Fact]
        public void Gift_coins_wait_for_their_timer()
        {
            var manager = TestGame.Start(GameLogicList.glMythicMaiden);
            Assert.False(manager.isGiftCoins());
            Assert.Equal(0, manager.takeGiftCoins());
            // A new session has no gift ready and takeGiftCoins gives 0, with the full four hours
            // to wait.
            Assert.Equal("04:00:00", manager.getGiftTimeStr());
            manager.save();

            // 14401 seconds is four hours (14400) plus one, so the rewritten gift time is already
            // due.
            int past = (int)Util.ToUnixTimeStamp(DateTime.Now) - 14401;
            // Saved data under the "default" key is base64 of UTF-8 text, so it is decoded,
            // gift_time is rewritten and the text is encoded back.
            var text = Encoding.UTF8.GetString(Convert.FromBase64String(UnityEngine.PlayerPrefs.GetString("default", null)));
            text = System.Text.RegularExpressions.Regex.Replace(text, "gift_time=\\d+", "gift_time=" + past);
            UnityEngine.PlayerPrefs.SetString("default", Convert.ToBase64String(Encoding.UTF8.GetBytes(text)));

            manager = TestGame.Restart(GameLogicList.glMythicMaiden);
            int coins = manager.getCoins();
            Assert.True(manager.isGiftCoins());
            // A ready gift gives 100 coins once and then is no longer ready.
            Assert.Equal(100, manager.takeGiftCoins());
            Assert.Equal(coins + 100, manager.getCoins());
            Assert.False(manager.isGiftCoins());
        }

        [Fact]
        public void Advertise_spin_forces_an_advertise_win_then_restores_the_payout()
        {
            var manager = TestGame.Start(GameLogicList.glMythicMaiden);
            manager.turn();
            while (manager.getCurrentState() == GameState.gsFreespin || manager.getNextState() == GameState.gsFreespin) manager.turn();
            double payout = manager.getPayout();

            manager.SetNextAdvertiser();
            manager.turn();
            Assert.True(HasTotal(manager, GameTypeWin.wtAdvertise));
            Assert.True(manager.isAdvertiser());
            // The forced advert win leaves the payout as it was before.
            Assert.Equal(payout, manager.getPayout());

            // With the scenario turned off, adverts come up in fewer than 5 of 20 turns.
            manager.setActiveScen(false);
            int adverts = 0;
            for (int i = 0; i < 20; i++)
            {
                manager.turn();
                if (HasTotal(manager, GameTypeWin.wtAdvertise)) adverts++;
            }
            Assert.True(adverts < 5);
        }

        [Fact]
        public void Payout_follows_the_level_scenario()
        {
            var manager = TestGame.Start(GameLogicList.glMythicMaiden);
            manager.setCoins(100);
            manager.turn();
            // Payout depends on coins and exp: 100 coins give 1.2, 5000 coins 0.85, and exp 1400
            // gives 0.92.
            Assert.Equal(1.2, manager.getPayout());

            manager.setCoins(5000);
            manager.turn();
            Assert.Equal(0.85, manager.getPayout());

            manager.setExp(1400);
            manager.turn();
            Assert.Equal(0.92, manager.getPayout());

            TestGame.New(GameLogicList.glMythicMaiden);
            // A new game with an extra line placed ahead of the exp configuration still gives 1.2
            // at 100 coins.
            TestGame.Config("exp", text => "level0=*100-1000:10\n" + text);
            manager = TestGame.Restart(GameLogicList.glMythicMaiden);
            manager.setCoins(100);
            manager.turn();
            Assert.Equal(1.2, manager.getPayout());
        }

        [Fact]
        public void Line_wins_come_also_of_a_symbol_that_a_reel_lacks()
        {
            TestGame.New(GameLogicList.glMythicMaiden);
            // Three entries of one mythicmaiden strip are changed from 9 to 8, so that strip holds
            // fewer 9s.
            TestGame.Config("mythicmaiden", text => text.Replace("0,4,3,8,4,3,9,5,7,21,9,7,5,9,", "0,4,3,8,4,3,8,5,7,21,8,7,5,8,"));
            var manager = TestGame.Restart(GameLogicList.glMythicMaiden);
            manager.setActiveScen(false);
            // Only medium wins are dealt, and at least one betline win must still come in 20
            // turns.
            manager.setDistributeOnlyOneClass(GameClassWin.cwMedium);
            int wins = 0;
            for (int i = 0; i < 20; i++)
            {
                manager.turn();
                if (HasTotal(manager, GameTypeWin.wtBetline)) wins++;
            }
            Assert.True(wins > 0);
        }

        [Fact]
        public void Session_is_restored_also_during_free_spins()
        {
            var manager = TestGame.Start(GameLogicList.glAngler);
            TestGame.Force(manager, TestGame.At(TestGame.Strips("angler", "roller"), 0, 3, 0, 0, 0));
            // The bet level is lowered to 1 and exp set to 250 (level 1) before free spins start
            // and the session is saved.
            manager.setPrevBetLevel();
            manager.setExp(250);
            manager.turn();
            manager.save();

            var restored = TestGame.Restart(GameLogicList.glAngler);
            Assert.Equal(manager.getCoins(), restored.getCoins());
            Assert.Equal(manager.getExp(), restored.getExp());
            Assert.Equal(1, restored.getCurrentLevel());
            Assert.Equal(1, restored.getBetLevel());
            // The restored session still has all 10 free spins and free spins next.
            Assert.Equal(10, restored.leftSpin());
            Assert.Equal(GameState.gsFreespin, restored.getNextState());

            int coins = restored.getCoins();
            restored.turn();
            Assert.Equal(GameState.gsFreespin, restored.getCurrentState());
            // One free spin is used, plus any spins that this turn retriggered.
            Assert.Equal(9 + restored.getTotalWin().Where(t => t.type == GameTypeWin.wtFreespin).Sum(t => t.value), restored.leftSpin());
            Assert.Equal(coins + restored.getCurrentWin(), restored.getCoins());
        }

        [Fact]
        public void Coins_and_diamonds_shown_follow_the_fee_operations()
        {
            var game = TestGame.New(GameLogicList.glMythicMaiden);
            var manager = game.Manager;
            int coins = 0;
            int exp = 0;
            // Turns go on until one has both a coin win and an exp diamond without a level-up,
            // capped at 500; beforeTurn runs before each turn and coins and exp are read just
            // before it.
            for (int spin = 0; manager.getCurrentWin() == 0 || manager.getCurrentExpDiamond(-1) == 0 || manager.is_move_to_next_level(); spin++)
            {
                Assert.True(spin < 500);
                game.Fee.beforeTurn();
                coins = manager.getCoins();
                exp = manager.getExp();
                manager.turn();
            }
            // Until the fee operations run, the shown coins and diamonds keep their values from
            // before the turn.
            Assert.Equal(coins, game.Coins.Value);
            Assert.Equal(exp, game.Diamonds.Value);

            game.Coins.ProcessTurn();
            // ProcessTurn takes the bet; the Start calls return amounts without changing the shown
            // value until FinishOperation adds them.
            Assert.Equal(coins - manager.getBetValue(), game.Coins.Value);
            int win = game.Coins.StartCoinsWin();
            int diamonds = game.Diamonds.StartExpFromCards();
            int spinExp = game.Diamonds.StartExpFromSpin();
            Assert.Equal(coins - manager.getBetValue(), game.Coins.Value);
            game.Coins.FinishOperation(win);
            game.Diamonds.FinishOperation(diamonds);
            Assert.Equal(manager.getCoins(), game.Coins.Value);
            // Card diamonds are added first; spin exp then brings diamonds up to the manager's
            // exp, with level progress matching.
            Assert.Equal(exp + manager.getCurrentExpDiamond(-1), game.Diamonds.Value);
            game.Diamonds.FinishOperation(spinExp);
            Assert.Equal(manager.getExp(), game.Diamonds.Value);
            Assert.Equal((float)manager.getCurrentPartLevel(), game.Diamonds.LevelProgress);

            game.Coins.Add(50);
            // After Add(50) the shown coins and the manager's coins agree.
            Assert.Equal(manager.getCoins(), game.Coins.Value);
        }

        [Fact]
        public void Lines_pay_from_the_right_only_where_the_game_checks_both_ways()
        {
            var angler = TestGame.Start(GameLogicList.glAngler);
            TestGame.Force(angler, TestGame.At(TestGame.Strips("angler", "roller"), 1, 3, -1, -1, 7, 7, 7));
            angler.turn();
            var line = Line(angler, 0);
            // Angler pays three 7s in columns 2 to 4 from the right side; Mythic Maiden pays no
            // line for the same cells.
            Assert.Equal(GameWinSideLine.wsRight, line.lineSide);
            Assert.Equal(new[] { false, false, true, true, true }, line.cells.Select(c => c.win));

            var maiden = TestGame.Start(GameLogicList.glMythicMaiden);
            TestGame.Force(maiden, TestGame.At(TestGame.Strips("mythicmaiden", "roller"), 1, 3, -1, -1, 7, 7, 7));
            maiden.turn();
            Assert.Null(Line(maiden, 0));
        }

        [Fact]
        public void Wild_substitutes_for_the_line_symbol()
        {
            var manager = TestGame.Start(GameLogicList.glMythicMaiden);
            var strips = TestGame.Strips("mythicmaiden", "roller");
            TestGame.Force(manager, TestGame.At(strips, 1, 3, W, 9, W, 9, -1), TestGame.At(strips, 1, 3, W, W, 9, -1, -1));

            manager.turn();
            // W, 9, W, 9 counts as four 9s at 1500 per 100 of bet level, e.g. 30 at level 2; the
            // fifth cell does not win.
            Assert.Equal(1500 * manager.getBetLevel() / 100, Line(manager, 0).value);
            Assert.Equal(new[] { true, true, true, true, false }, Line(manager, 0).cells.Select(c => c.win));

            manager.turn();
            // W, W, 9 counts as three 9s at 500, e.g. 10 at level 2.
            Assert.Equal(500 * manager.getBetLevel() / 100, Line(manager, 0).value);
        }

        [Fact]
        public void Scatters_pay_by_their_count_anywhere()
        {
            var manager = TestGame.Start(GameLogicList.glMythicMaiden);
            var strips = TestGame.Strips("mythicmaiden", "roller");
            TestGame.Force(manager, TestGame.At(strips, 2, 3, -1, 0, -1, 0, -1), TestGame.At(strips, 0, 3, 0, 0, 0, 0, 0));

            manager.turn();
            // Two scatters start no free spins.
            Assert.False(HasTotal(manager, GameTypeWin.wtFreespin));

            manager.turn();
            // Five scatters give 30 free spins, a multiplier of 3 and a dramatic roll of 1.
            Assert.Equal(30, manager.leftSpin());
            Assert.Equal(3, manager.getCurrentMultipier());
            Assert.Equal(1, manager.getDramaticRoll());
        }
    }
}
