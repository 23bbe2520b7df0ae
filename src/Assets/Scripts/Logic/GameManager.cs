/*
 * Drives one slot-machine play session on top of a pluggable IGameLogic. It loads class edges and
 * experience settings, builds the win-class probability table the game draws from, runs each spin,
 * and converts the game's raw wins into coins and experience. turn() is the per-spin pipeline:
 * optional payout retuning, the spin, bet deduction, win and level-up accounting, then writing
 * state into the session. Coins are kept only in the session under a key, while experience, level
 * and bet limits go through GameExp. Turn counters schedule advert offers, and an advert spin
 * replaces the probability table for one spin before the same turn restores it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;


namespace GameLogic {
public class GameManager : IGameAsyncManager {
	private const int version = 1;
    /// <summary>
    /// With betvalue 100 and bet2value 0.01, getBetValue() is round(betlevel * 100 * 0.01), so bet
    /// level 5 costs 5 coins. getBet2Value(betvalue) is 1, which makes setPayout's return target
    /// equal to the payout fraction itself.
    /// </summary>
    private const int betvalue = 100; // value * (bet level * bet2value)
	private const double bet2value = 0.01;// betvalue * bet2value;
	/// <summary>
	/// Top of the ultra-big class: setDistribute passes max_win + 1 as its upper bound.
	/// </summary>
	private const int max_win = 10000;	// in point
	/// <summary>
	/// Scale for turning probability fractions into integer shares: 0.1429 becomes 142, and
	/// setDistributeOnlyOneClass passes the full 1000.
	/// </summary>
	private const int max_distribute_precision = 1000;
	private const double payout_part_small = 0.5;
	/// <summary>
	/// Advert timing in turns: isNeedAdvertiser first asks from turn 4, and turn 8 separates the
	/// early coin-offer phase from the later ones.
	/// </summary>
	private const int minAdvertiseTurn = 4;
	private const int middleAdvertiseTurn = 8;
	/// <summary>
	/// Threshold against a rounded 0..1000 random draw in isNeedAdvertiserCoins, so a coin offer is
	/// picked about half the time.
	/// </summary>
	private const int advertise_disdribe_win_coins = 500;
	private const int win_advertise = 2;
	/// <summary>
	/// Values stored in current_advertise_mode and prev_advertise_mode.
	/// </summary>
	private const int advertise_mode_none = 0;
	private const int advertise_mode_advert = 1;
	private const int advertise_mode_coins = 2;

    /// <summary>
    /// Length of distribute; its entries are built from GameClassWin values 0 to 7 by casting the
    /// index.
    /// </summary>
    private const int max_distribute	= 8; // count class 
	/// <summary>
	/// Highest distribute index that setPayout treats as a regular class; indexes 0 to 2 share
	/// whatever return and probability the fixed classes leave over.
	/// </summary>
	private const int regular_distribute = 2; // class none, small, medium 

	private readonly IIOService iioService;

	/// <summary>
	/// Key of the session that setGameLogic starts; a change takes effect on the next setGameLogic
	/// call.
	/// </summary>
	public string session_name = "default";
	private int 	betlevel = 1 ; // from 1 to bets1.len]
	private ISessionManager session;
	private IConfigmanager config;		
	private IGameLogic game;
	private GameClassWinConfig classWinEdge;
	private List<GameWinRecord> list_win;
	private List<GameTotalWinRecord> total_win;
	private Random random;
	/// <summary>
	/// subtotalwin accumulates currentwin across turns and is reset only when turn() sees the
	/// game's current and next states differ; currentwin and currentloss cover a single turn.
	/// </summary>
	private int subtotalwin;
	private int currentwin;
	private int currentloss;
    /// <summary>
    /// Payout last applied by setPayout. RestoreFromAdvertiser reapplies it after an advert-only
    /// spin, and define_payout compares against it to skip needless rebuilds.
    /// </summary>
    private double currentPayout = 0.95; // 0..1
	private int currentexp;
	/// <summary>
	/// Incremented once per turn() and saved under indexturn; all advert timing is measured against
	/// it.
	/// </summary>
	private int indexturn;
	/// <summary>
	/// index_advertise is the turn of the last advert shown, persisted under advertise.
	/// num_advertise counts adverts since construction, and its parity picks which step/pad pair
	/// applies.
	/// </summary>
	private int index_advertise;
	private int num_advertise;
	private int prev_advertise_mode;
	private int current_advertise_mode;
	private bool current_advertise_rand;
	/// <summary>
	/// Turn at which isNeedAdvertiser last answered yes; while it is newer than index_advertise,
	/// the request repeats until an advert is actually shown.
	/// </summary>
	private int last_need_advertise_index;

	public GameExp exp;
	private GameUserExpRoad userExpRoad;
	private bool	active_scen;
   	
	/// <summary>
	/// Set by SetNextAdvertiser so the next turn() neither retunes the payout before the advert
	/// spin nor leaves the advert table in place afterwards.
	/// </summary>
	private bool must_be_skip_scen;
	private bool must_restore_from_advertise_mode;

	private int advertise_step;
	private int advertise_pad;
	private int advertise_step2;
	private int advertise_pad2;

	private int last_need_advertise_turn;

	/// <summary>
	/// coins_start seeds new sessions and setStartCoins; coins_gift_time is the gift interval in
	/// seconds, compared against Unix timestamps.
	/// </summary>
	private int coins_start;
	private int coins_gift_time;
	private bool coins_gift_add_with_maxbetlevel;
	private int coins_gift_add;

	private List<GameBonusRecord> list_bonus;

	private bool nextlevel_gift_coins_with_maxbetlevel;
	private int nextlevel_gift_coins;

	private bool move_to_next_level;

	/// <summary>
	/// Coin balance after the bet was taken but before this turn's wins were added.
	/// </summary>
	private int coinsAfterTurn;

	private DebugManager debug;

    /// <summary>
    /// Initialize builds every service from iioService, so the field must be assigned first.
    /// </summary>
    public GameManager(IIOService iioService)
    {
	    this.iioService = iioService;
		Initialize ( );
    }

	/// <summary>
	/// Leaves iioService at its default value, which Initialize then hands to every service it
	/// creates.
	/// </summary>
	public GameManager ( )
	{
		Initialize();
	}

	/// <summary>
	/// Builds the services, reads experience and advert settings from the exp config, then selects
	/// the default game. distribute must exist before setGameLogic, which fills it. The final
	/// setPayout(1) overrides the 0.95 that setGameLogic applies, so a new manager starts at payout
	/// 1.
	/// </summary>
	private void Initialize()
	{
		random 	= new Random();
		list_win = new List<GameWinRecord>();
		total_win = new List<GameTotalWinRecord>();
		list_bonus = new List<GameBonusRecord>();
		betlevel = 1;
		session = new SessionManager(iioService);

		exp = new GameExp();
		IConfigmanager config_exp = new Configmanager_ini(iioService, "exp");
		exp.readConfig(config_exp);		
		
		userExpRoad = new GameUserExpRoad(random, exp);
		userExpRoad.readConfig(config_exp);		
		
		
		// Missing keys fall back to steps of 30 and 10 and pads of 20 and 10; the first pair is
		// used while num_advertise is even, the second while it is odd.
		advertise_step	= Util.intval( config_exp.getValue("advertise", "30"));
		advertise_pad 	= Util.intval( config_exp.getValue("advertise_pad", "20"));
		
		advertise_step2	= Util.intval( config_exp.getValue("advertise2", "10"));
		advertise_pad2 	= Util.intval( config_exp.getValue("advertise_pad2", "10"));
		
		coins_start		= Util.intval( config_exp.getValue("coins_start"));
		coins_gift_time	= Util.intval( config_exp.getValue("coins_gift_time")); 
		
		
		// Each setting yields a flag and a number, which Util.value_with_betlevel later combines
		// with the current level's maximum bet level.
		Util.parseConfigWithBetLevel(config_exp.getValue("coins_gift_add"), out coins_gift_add_with_maxbetlevel, out coins_gift_add);
		
		Util.parseConfigWithBetLevel(config_exp.getValue("nextlevel_gift_coins"), out nextlevel_gift_coins_with_maxbetlevel, out nextlevel_gift_coins);
		
		distribute = new GameClassWinAndPerc[max_distribute];		
		setActiveScen(true);
		setGameLogic(GameLogicList.glMythicMaiden);
		subtotalwin = 0;
		currentwin = 0 ;
		currentloss = 0;
		setPayout(1);
		must_be_skip_scen = false;
		must_restore_from_advertise_mode = false;
	}
	
	/// <summary>
	/// Replaces the game and its config, then rebuilds in a fixed order. Class edges are read
	/// before the default table is derived from them, the session is restored into the new game
	/// before game.start(), and the probability table is built last at 0.95. An id not listed in
	/// the switch keeps the previous game and config.
	/// </summary>
	public void setGameLogic(GameLogicList gamelogic_id)
	{
		switch (gamelogic_id)
		{
			case GameLogicList.glMythicMaiden:
				game 	= new GameLogicMaiden(random);
				config 	= new Configmanager(iioService, "mythicmaiden");
			break;
			
			case GameLogicList.glAngler:
				game 	= new GameLogicAngler(random);
				config 	= new Configmanager(iioService,"angler");
			break;
			
			case GameLogicList.glJackHammer:
				game 	= new GameLogicJackHammer(random);
				config 	= new Configmanager(iioService,"jackhammer");
			break;
			
			case GameLogicList.glStarburst:
				game 	= new GameLogicStarburst(random);
				config 	= new Configmanager(iioService,"starburst");
			break;

		}		
		readConfig(config);
		fillDistributeDefault();
		game.readConfig(config);
		startSession(session_name);
		
		
		game.start();
        setPayout(0.95);
	}
	
	private void fillDistributeDefault()
	{
		for (int i = 0; i < max_distribute; i++)
		{
			distribute[i] = getDefaultDistribute((GameClassWin)i);
		}
	}
	
	public List<GameCellRecordSym> getFreezeList()
	{
		return game.get_freeze_list();
	}

    /// <summary>
    /// Rebuilds the game's class table so that the expected return per unit bet equals perc. md is
    /// the return still to place, starting at perc, and mdsum is the probability still free,
    /// starting at 1. Classes with a configured share are placed first and their perc*avgWin
    /// deducted. The rest is spread over indexes 0..2, and any probability left goes to cwNoWin.
    /// </summary>
    public void setPayout(double perc)
    {
        double md = getBet2Value(betvalue) * perc;
        double mdsum = 1;
		game.clearDistribute();
		
		int i = 0;		
		while (i < distribute.Length)
		{
			if (distribute[i].perc > 0)
			{
				setDistribute(distribute[i].type, distribute[i].perc );
				md -= distribute[i].perc* distribute[i].avgWin;
				mdsum -= distribute[i].perc;
			}
			i++;
		}
		
		// Spreads the leftover with weights 3, 2 and 1 for indexes 0, 1 and 2, so lower indexes
		// get proportionally more probability.
		if (mdsum > 0 && md > 0)
		{
			// check every psc[i] 
			int i_mpsum = -1;
			double psum = 0;
			int cpsum = 0;
			// Finds psum, the probability per weight unit that exactly pays md; if the total
			// probability this needs exceeds mdsum, it drops the lowest index and retries.
			// Example: avgWin 0.5, 2 and 5 with md 0.5 and mdsum 0.8 gives md_psum 10.5, cpsum 6
			// and psum 0.0476, needing only 0.286, so all three indexes stay.
			do
			{
				double md_psum = 0;
				i_mpsum ++; 
				i = i_mpsum;
				cpsum = 0;
				while (i <= regular_distribute)
				{
					md_psum += (regular_distribute - i + 1)*distribute[i].avgWin;
					cpsum += regular_distribute - i + 1;
					i++;
				}
				psum = md / md_psum;
			} while (cpsum > 0 && psum*cpsum > mdsum && i_mpsum<regular_distribute );

			if (cpsum >0 && i_mpsum < regular_distribute+1)
			{
				i = i_mpsum;
				// Continuing the example: index 0 gets 3*0.0476 = 0.143 and uses 0.071 of md,
				// index 1 gets 0.095, and index 2 gets 0.048, leaving md near 0 and mdsum about
				// 0.514. Each share is capped by the probability left and by the return left.
				while (i <= regular_distribute && md > 0 && mdsum > 0)
				{
					int cc = regular_distribute - i +1;
					double mc = cc*psum;
					if (mc > mdsum) mc = mdsum;
					if (mc*distribute[i].avgWin > md) mc = md/distribute[i].avgWin;
					setDistribute(distribute[i].type, mc);
					md -= mc*distribute[i].avgWin;
					mdsum -= mc;
					i++;
				}
			} else {
				// Otherwise the whole remaining return goes to index regular_distribute, as md
				// divided by its average win.
				psum = md/ distribute[regular_distribute].avgWin;
				setDistribute(distribute[regular_distribute].type, psum);
				md -= md;
				mdsum -= psum;
			}
			
			// Remaining probability becomes no-win spins, such as the 0.514 above, so the placed
			// shares add up to 1.
			if (mdsum > 0)
			{
				setDistribute(GameClassWin.cwNoWin, mdsum);
				mdsum -= mdsum;
			}
		}
		game.performDistribute();
		
		currentPayout = perc;
	}

    public double getPayout()
    {
        return currentPayout;
    }

	/// <summary>
	/// Gives one class the full 1000 share; currentPayout is left unchanged so
	/// RestoreFromAdvertiser can return to it.
	/// </summary>
	public void setDistributeOnlyOneClass(GameClassWin type)
	{
		game.clearDistribute();
		setDistribute(type, max_distribute_precision);
		game.performDistribute();
	}
	
	/// <summary>
	/// Fractions are truncated to thousandths, so 0.0476 becomes 47.
	/// </summary>
	public void setDistribute(GameClassWin type, double dist)
	{
		setDistribute(type, (int)(dist * max_distribute_precision));
	}
	
	/// <summary>
	/// Copies the configured probability and average win for a class. Any class outside the eight
	/// handled becomes cwNoWin with a zero share, which setPayout skips.
	/// </summary>
	private GameClassWinAndPerc getDefaultDistribute(GameClassWin type)
	{
		GameClassWinAndPerc c;
		c = new GameClassWinAndPerc();
		c.type = type;
		
		switch (type)
		{
			case GameClassWin.cw5OfKind:
				c.perc = classWinEdge.perc5OfKind;
				c.avgWin = classWinEdge.avg5OfKind;
			break;
				
			case GameClassWin.cwNone:
				c.perc = classWinEdge.percNormal;
				c.avgWin = classWinEdge.avgNormal;
			break;
				
			case GameClassWin.cwSmall:
				c.perc = classWinEdge.percSmall;
				c.avgWin = classWinEdge.avgSmall;
			break;
				
			case GameClassWin.cwMedium:
				c.perc = classWinEdge.percMedium;
				c.avgWin = classWinEdge.avgMedium;
			break;
				
			case GameClassWin.cwBig:
				c.perc = classWinEdge.percBig;
				c.avgWin = classWinEdge.avgBig;
			break;
				
			case GameClassWin.cwExtraBig:
				c.perc = classWinEdge.percExtraBig;
				c.avgWin = classWinEdge.avgExtraBig;
			break;
				
			case GameClassWin.cwUltraBig:
				c.perc = classWinEdge.percUltraBig;
				c.avgWin = classWinEdge.avgUltraBig;
			break;
			
			case GameClassWin.cwFreeSpin:
				c.perc = classWinEdge.percFreespin;
				c.avgWin = classWinEdge.avgFreespin;
			break;
			
			default:
				c.type = GameClassWin.cwNoWin;
				c.perc = 0;
				c.avgWin = 0;
			break;			
		}
		return c;
	}
	
	/// <summary>
	/// Pairs a class with the win bounds the game may draw from, taken from consecutive edges
	/// (small runs from cwSmall to cwMedium, and so on). Free spins and adverts use fixed bounds;
	/// classes not listed, such as cwNone, pass 0 and 0.
	/// </summary>
	public void setDistribute(GameClassWin type, int dist)
	{
		int minw = 0;
		int maxw = 0;
		switch (type)
		{
			case GameClassWin.cw5OfKind:
				minw = 0;
				maxw = classWinEdge.cw5OfKind;
			break;
			
			case GameClassWin.cwSmall:
				minw = classWinEdge.cwSmall;
				maxw = classWinEdge.cwMedium;
			break;
			
			case GameClassWin.cwMedium:
				minw = classWinEdge.cwMedium;
				maxw = classWinEdge.cwBig;
			break;
			
			case GameClassWin.cwBig:
				minw = classWinEdge.cwBig;
				maxw = classWinEdge.cwExtraBig;
			break;
			
			case GameClassWin.cwExtraBig:
				minw = classWinEdge.cwExtraBig;
				maxw = classWinEdge.cwUltraBig;
			break;
			
			case GameClassWin.cwUltraBig:
				minw = classWinEdge.cwUltraBig;
				maxw = max_win + 1;
			break;
			
			case GameClassWin.cwFreeSpin:
				minw = 10;
				maxw = 11;
			break;
			
			case GameClassWin.cwAdvertise:
				minw = 0;
				maxw = 10;
			break;
			
		}
		game.setDistribute(type, dist, minw, maxw);
	}
	
	/// <summary>
	/// Default class table with one entry per GameClassWin value 0..7, filled by
	/// fillDistributeDefault from classWinEdge and read by setPayout.
	/// </summary>
	private GameClassWinAndPerc[] distribute;
	/// <summary>
	/// Result of the last inner_turn; charging the bet, crediting coins and adding experience all
	/// check it.
	/// </summary>
	protected bool last_stop_turn;

/// <summary>
/// Reads the class key as three rows: row 0 holds six integer edges, row 1 eight average wins, and
/// row 2 eight probabilities, each in the order of the assignments below. Missing trailing values
/// within a row become 0.
/// </summary>
private void readConfig(IConfigmanager cm)
{
	
	string[][] str = cm.getValues("class");
	int[][] iarr = Util.a_intval(str);
	
	int i;
	i = 0;
	classWinEdge.cwSmall 	= (i<iarr[0].Length) ? iarr[0][i++] : 0;
	classWinEdge.cwMedium 	= (i<iarr[0].Length) ? iarr[0][i++] : 0;
	classWinEdge.cwBig 		= (i<iarr[0].Length) ? iarr[0][i++] : 0;
	classWinEdge.cwExtraBig = (i<iarr[0].Length) ? iarr[0][i++] : 0;
	classWinEdge.cwUltraBig = (i<iarr[0].Length) ? iarr[0][i++] : 0;
	classWinEdge.cw5OfKind = (i<iarr[0].Length) ? iarr[0][i++] : 0;
	
	double[][] fl = Util.a_floatval(str);
	
	i = 0;
	classWinEdge.avgSmall 	= (i<fl[1].Length) ? fl[1][i++] : 0;
	classWinEdge.avgMedium 	= (i<fl[1].Length) ? fl[1][i++] : 0;
	classWinEdge.avgBig 	= (i<fl[1].Length) ? fl[1][i++] : 0;
	classWinEdge.avgExtraBig= (i<fl[1].Length) ? fl[1][i++] : 0;
	classWinEdge.avgUltraBig= (i<fl[1].Length) ? fl[1][i++] : 0;
	classWinEdge.avg5OfKind= (i<fl[1].Length) ? fl[1][i++] : 0;
	classWinEdge.avgFreespin= (i<fl[1].Length) ? fl[1][i++] : 0;
	classWinEdge.avgNormal= (i<fl[1].Length) ? fl[1][i++] : 0;
	
	i = 0;
	classWinEdge.percSmall 	= (i<fl[2].Length) ? fl[2][i++] : 0;
	classWinEdge.percMedium 	= (i<fl[2].Length) ? fl[2][i++] : 0;
	classWinEdge.percBig 	= (i<fl[2].Length) ? fl[2][i++] : 0;
	classWinEdge.percExtraBig= (i<fl[2].Length) ? fl[2][i++] : 0;
	classWinEdge.percUltraBig= (i<fl[2].Length) ? fl[2][i++] : 0;
	classWinEdge.perc5OfKind= (i<fl[2].Length) ? fl[2][i++] : 0;
	classWinEdge.percFreespin= (i<fl[2].Length) ? fl[2][i++] : 0;
	classWinEdge.percNormal= (i<fl[2].Length) ? fl[2][i++] : 0;
}


	/// <summary>
	/// A new session gets the start coins, zero experience and the highest allowed bet level, and
	/// is written back at once. An existing one restores the turn and advert counters, experience,
	/// free spins, multiplier, subtotal and states; a value that fails to parse leaves the game's
	/// current value alone. Experience is restored before the level check and the bet level, since
	/// both depend on it.
	/// </summary>
	void startSession (string session_name)	
	{
		session.startSession(session_name);
		
		
		if (session.is_newSession())
		{
			session.setValue("coins", coins_start);
			session.setValue("exp", 0);
			setBetLevel(get_MaxBetlevelOfLevel());
			save2session();
		} else {
			int c = 0;
			int bl = 1;
			int mp = 1;
			int subtotal = 0;
			int ins_exp = 0;
			GameState state_current = GameState.gsBasic;
			GameState state_next = GameState.gsBasic;
			
			indexturn = session.getIntValue("indexturn");
			index_advertise = session.getIntValue("advertise");
			if (int.TryParse(session.getValue("exp"), out ins_exp))
			{
				exp.setExp(ins_exp);
			}
			
			if (int.TryParse(session.getValue("left_freespin"), out c))
			{
				game.setLeftFreespin(c);
			}
			
			if (int.TryParse(session.getValue("multiplier"), out mp))
			{
				game.setCurrentMultipier(mp);
			}
			
			if (int.TryParse(session.getValue("subtotalwin"), out subtotal))
			{
				subtotalwin = subtotal;
			}
			
			// States are applied only when both names parse, so the game never pairs one saved
			// state with a default.
			if (TryParseGameState(session.getValue("currentstate"), out state_current)
			    && TryParseGameState(session.getValue("nextstate"), out state_next))
			{
				game.setState(state_current, state_next);
			}
			
			double level = Util.floatval(session.getValue("level"));
			TryCurrentLevel2Exp(level);

			
			if (int.TryParse(session.getValue("betlevel"), out bl))
			{				
				setBetLevel(bl);
			} else {
				setBetLevel(get_MaxBetlevelOfLevel());
			}
			
			int ver = session.getIntValue("version");
			TryUpdateDifferentVersion(ver);

		}
	}
	
	/// <summary>
	/// Reconciles a saved fractional level with the restored experience, comparing at one decimal.
	/// Saved 3.47 and computed 3.52 both round to 3.5, so nothing changes; a saved 3.44 rounds to
	/// 3.4 and resets experience from the level. A saved level of 0 or less is ignored.
	/// </summary>
	private void TryCurrentLevel2Exp(double level)
	{
		if (level > 0 && Math.Round(getPartLevel(), 1) != Math.Round(level, 1))
		{
			exp.setLevel2Exp(level);
		}
	}
	
	private void TryUpdateDifferentVersion(int ver)
	{
	}
	
	/// <summary>
	/// Accepts only exact enum member names, so numbers or wrongly cased text are rejected rather
	/// than parsed; on rejection the state is gsBasic.
	/// </summary>
	private bool TryParseGameState(string value, out GameState state)
	{
		List<string> ls = new List<string>(Enum.GetNames(typeof(GameState)));
		
		if (ls.Contains(value))
		{
			state = (GameState) Enum.Parse (typeof(GameState), value);
			return true;
		}		
		state = GameState.gsBasic;
		return false;
	}

	public void SetDebug(DebugManager debug)
	{
		this.debug = debug;
		game.SetDebug(debug);

	}
	/// <summary>
	/// Charges one bet only when last_stop_turn is set and the game is in the basic state. It must
	/// run after inner_turn, which sets that flag, and before define_turn_win adds the wins, so
	/// that coinsAfterTurn holds the balance between the two steps.
	/// </summary>
	private void takePayForSpin()
	{
		if (last_stop_turn)
		{
			if (game.getCurrentState () == GameState.gsBasic)
			{
				currentloss += getBetValue();
				this.addCoins(-getBetValue());
			}
			coinsAfterTurn = getCoins();
		}
	}

	public int getCoinsStartCalcWin()
	{
		return coinsAfterTurn;
	}
	
	/// <summary>
	/// Thresholds are checked from the top down. With cwMedium 20 and cwBig 50, a win of 30 is
	/// medium, any positive win under cwMedium is small (cwSmall itself is not consulted), and 0 or
	/// less is cwNone.
	/// </summary>
	public GameClassWin getClassWin(int win)
	{
		if (win >= classWinEdge.cwUltraBig)
		{
			return GameClassWin.cwUltraBig;
		}
		if (win >= classWinEdge.cwExtraBig)
		{
			return GameClassWin.cwExtraBig;
		}
		if (win >= classWinEdge.cwBig)
		{
			return GameClassWin.cwBig;
		}
		if (win >= classWinEdge.cwMedium)
		{
			return GameClassWin.cwMedium;
		}
		if (win > 0)
		{
			return GameClassWin.cwSmall;
		}
		return GameClassWin.cwNone;
	}
	
	/// <summary>
	/// Converts the game's raw wins for this turn into the lists callers read. On a stopped basic
	/// spin, crystals and a game bonus are added first so they appear in the totals. Coin totals
	/// are classed on value*multiplier before bet scaling, then scaled by multiplier and bet level
	/// and divided by 100: raw 150 with multiplier 2 and bet level 5 is classed on 300 and becomes
	/// 15 coins. Experience is only multiplied.
	/// </summary>
	private void define_turn_win()
	{
		if (last_stop_turn && game.getCurrentState() == GameState.gsBasic)
		{
			bool with_win = game.getTotalWin ().Count > 0;
			game.addExpCrystal(exp.getDistributeBonusCrystal(with_win), exp.getPriceExpOfCrystal(betlevel));
			game.addGameBonus(0, exp.getDistributeGameBonus(0, with_win));			
		}
		
		list_win.Clear();
		total_win.Clear();
		int index_exp_total = -1;
		int mp = game.getCurrentMultipier();
		foreach (GameTotalWinRecord rec in game.getTotalWin())
		{
			GameTotalWinRecord trec = rec;
			
			if (trec.type == GameTypeWin.wtCoins)
			{
				trec.classWin = getClassWin(trec.value*mp);
				trec.value *= mp*betlevel;
				trec.value = getBet2Value(trec.value);
			} else 
			if (trec.type == GameTypeWin.wtExperience)
			{
				trec.value *= mp;
				index_exp_total = total_win.Count;
			}
			if (trec.type == GameTypeWin.wtBonusGame)
			{
				trec.classWin = GameClassWin.cwBonus;
			}			
			total_win.Add(trec);
		}
		
		currentexp = 0;
		foreach (GameWinRecord rec in game.getListWin())
		{
			
			GameWinRecord trec = rec;
			
			// Coins go into the session balance only on a stopped turn or when the game asks for
			// it. currentwin counts them either way, and currentValue snapshots the balance after
			// each record.
			if (trec.type == GameTypeWin.wtCoins)
			{
				trec.value *= mp*betlevel;
				trec.value = getBet2Value(trec.value);
				currentwin += trec.value;
				if (last_stop_turn || is_must_addwin()) 
				{
					this.addCoins(trec.value);
				}
				trec.currentValue = getCoins();
			} else 
			if (trec.type == GameTypeWin.wtExperience)
			{
				trec.value *= mp;
				currentexp += trec.value;
				if (last_stop_turn)
				{
					this.addExp(trec.value);
				}
				trec.currentValue = getExp();
				trec.currentLevel = getCurrentLevel();
				trec.currentPartLevel = getCurrentPartLevel();
				
			}
			list_win.Add(trec);

		}
		
		int price_exp_spin = 0;
		
		// Each basic-state spin also earns experience priced by bet level. It is merged into the
		// last experience total or added as a new one, and listed as a record with no cells, which
		// getCurrentExpSpin relies on.
		if (game.getCurrentState() == GameState.gsBasic)
		{
			price_exp_spin += exp.getPriceExpOfSpin (betlevel) * mp;
			if (index_exp_total >= 0)
			{
				GameTotalWinRecord trec = total_win[index_exp_total];
				trec.value += price_exp_spin;
				total_win[index_exp_total] = trec;
				
			} else {
				GameTotalWinRecord trec = new GameTotalWinRecord();
				trec.type = GameTypeWin.wtExperience;
				trec.value += price_exp_spin;
				total_win.Add(trec);	
			}
			GameWinRecord wrec = new GameWinRecord();
			wrec.type = GameTypeWin.wtExperience;
			wrec.classWin = GameClassWin.cwExpSpin;
			wrec.value = price_exp_spin;
			wrec.cells = new GameWinCellRecord[0];
			
			if (last_stop_turn)
			{
				this.addExp(wrec.value);
			}
			wrec.currentValue = getExp();
			wrec.currentLevel = getCurrentLevel();
			wrec.currentPartLevel = getCurrentPartLevel();
			list_win.Add(wrec);
		}
		currentexp += price_exp_spin;
		
		subtotalwin += currentwin;
	}
	
	/// <summary>
	/// move_to_next_level stays true once any addition in the turn crosses a level; turn() clears
	/// it at the start.
	/// </summary>
	public int addExp(int exp)
	{
		int e = this.exp.addExp(exp);
		
		move_to_next_level = move_to_next_level || this.exp.is_move_to_next_level();
		
		return e;
	}
	
	public double getPartLevel()
	{
		return getCurrentLevel() + getCurrentPartLevel();
	}
	
	/// <summary>
	/// Only sets values; nothing here calls session.save(), which is left to save(). Coins and the
	/// gift time are written where they change, not here.
	/// </summary>
	private void save2session()
	{		
			session.setValue("exp", getExp());
			session.setValue("level", getPartLevel().ToString()); 
			
			session.setValue("left_freespin", game.leftSpin());
			session.setValue("betlevel", getBetLevel());
			session.setValue("multiplier", game.getCurrentMultipier());
			session.setValue("subtotalwin", subtotalwin);
			session.setValue("currentstate", game.getCurrentState().ToString());
			session.setValue("nextstate", game.getNextState().ToString());
			session.setValue("indexturn", getCurrentTurn());
			session.setValue("version", getVersion());
		
	}
	
	/// <summary>
	/// Retunes the table only when scenarios are active and the game allows it, and skips setPayout
	/// when the computed value equals the current one.
	/// </summary>
	private void define_payout()
	{
		if (getActiveScen())
		{
			if (game.is_can_define_payout())
			{
				double cp = userExpRoad.calcPayOut(getBetLevel(), getCoins());
				if (cp != currentPayout)
				{
					setPayout(cp);
				}
			}
		}
	}
	
	private int getBet2Value(int betlevel)
	{
		return (int) Math.Round(betlevel*bet2value);
	}
	
	/// <summary>
	/// On a stopped turn that reached a new level, records a bet-level bonus if the maximum bet
	/// level grew and an experience bonus if the crystal price at maximum bet rose. It always
	/// records a coin gift, adds it to the balance at once, and stores the balance before and
	/// after.
	/// </summary>
	private void define_turn_bonus()
	{
		if (last_stop_turn && is_move_to_next_level())
		{
			if (get_MaxBetlevelOfLevel() != get_MaxBetlevelOfPrevLevel())
			{
				GameBonusRecord rec;
				rec = new GameBonusRecord();
				rec.type = GameClassBonus.cbBigBetlevel;
				rec.value = get_MaxBetlevelOfLevel();
				rec.lastValue = get_MaxBetlevelOfPrevLevel();
				list_bonus.Add(rec);
			}
			
			if (getCurrentCrystalPriceExp_MaxBetLevel() > getPrevCrystalPriceExp_MaxBetLevel())
			{
				GameBonusRecord rec;
				rec = new GameBonusRecord();
				rec.type = GameClassBonus.cbExp;
				rec.value = getCurrentCrystalPriceExp_MaxBetLevel();
				rec.lastValue = getPrevCrystalPriceExp_MaxBetLevel();
				list_bonus.Add(rec);
			}
			
			GameBonusRecord rec2;
			rec2 = new GameBonusRecord();
			rec2.type = GameClassBonus.cbCoins;
			rec2.value = Util.value_with_betlevel(nextlevel_gift_coins_with_maxbetlevel, nextlevel_gift_coins, get_MaxBetlevelOfLevel());
			rec2.lastValue = getCoins();
			addCoins(rec2.value);
			rec2.currentValue = getCoins();
			list_bonus.Add(rec2);
		}
	}
	
	/// <summary>
	/// Runs one spin, and the order matters. The payout is retuned before the spin unless an advert
	/// spin was queued. The bet is taken after the spin, and wins are booked before level bonuses
	/// so a level-up from this spin's experience is seen. The advert table is undone after
	/// accounting, and the session is updated last. Returns the game's stop flag, which also gates
	/// charging and crediting.
	/// </summary>
	public bool turn()
	{
		move_to_next_level = false;
		
		if (!must_be_skip_scen)
		{		
			define_payout();
		} else {
			must_be_skip_scen = false;
		}
		
		currentwin = 0;
		currentloss = 0;
		// When the game's current and next states differ, the subtotal and multiplier start over.
		if (game.getCurrentState() != game.getNextState()) // make new turn
		{
			subtotalwin = 0;
			game.setCurrentMultipier(1);
		}
		
		list_bonus.Clear();
		last_stop_turn = inner_turn();
		indexturn++;
		this.takePayForSpin();
		define_turn_win();
		define_turn_bonus();
		if (must_restore_from_advertise_mode)
		{
			RestoreFromAdvertiser();
		}
		win2log();
		save2session();
		return last_stop_turn;
	}
	
	/// <summary>
	/// Only when a debug manager is set, logs reel positions and overloads as comma lists separated
	/// by a bar, such as 3,7,1|0,0,2.
	/// </summary>
	private void win2log()
	{
		if (debug != null)
		{
			int[] arr = game.getPos();
			int[] over = game.getOverload();
			string fmt = string.Join(",", Util.a_stringval(arr)) + "|"+ string.Join(",", Util.a_stringval(over));

			Logger.LogFormat(fmt, "GameLogic", "roller");
		}
	}
	
	private bool inner_turn()
	{
		return game.turn();
	}
	
	/// <summary>
	/// Reads the game's raw totals rather than total_win, so it reflects the last game.turn().
	/// </summary>
	private bool is_inner_advertise()
	{
		List<GameTotalWinRecord> win = game.getTotalWin();
		
		foreach (GameTotalWinRecord rec in win)
		{
			if (rec.type == GameTypeWin.wtAdvertise)
			{
				return true;
			}
		}
		return false;
	}

	public List<GameBonusRecord> getBonus()
	{
		return list_bonus;
	}
	
	public int getCurrentMultipier()
	{
		return game.getCurrentMultipier();
	}

	public void save()
	{
		this.session.save();
	}

	public void clearState()
	{
		game.clearState();
	}
	
	public GameState getCurrentState()
	{
		return game.getCurrentState();
	}
	
	public GameState getNextState()
	{
		return game.getNextState();
	}
	
	public int[][] getRoller()
	{
		return game.getRoller();
	}
	
	public int[] getPos()
	{
		return game.getPos();
	}
	
	public int getRow()
	{
		return game.getRow();
	}
	
	public int getCol()
	{
		return game.getCol();
	}
	
	public List<GameWinRecord> getListWin()
	{
		return list_win;
	}

	public List<GameTotalWinRecord> getTotalWin()
	{
		return total_win;
	}
	
	public int getSubTotalWin()
	{
		return subtotalwin;
	}
	
	public int getCurrentWinExp()
	{
		return currentexp;
	}
	
	public int getCurrentWin()
	{
		return currentwin;
	}
	
	public int getCurrentLoss()
	{
		return currentloss;
	}
	
	public void setBetLevel(int betlevel)
	{
		this.betlevel = betlevel;
	}
	
	public int getBetLevel()
	{
		return betlevel;
	}
	
	public int getBetValue()
	{
		return getBet2Value(betlevel*betvalue);
	}
	
	public int[][] getFullRoller()
	{
		return game.getFullRoller();
	}
	
	public int leftSpin()
	{
		return game.leftSpin();
	}
	
	public int getDramaticRoll()
	{
		return game.getDramaticRoll();
	}

		/// <summary>
		/// Coins have no field; every read and write goes through the session under the coins key.
		/// </summary>
		public int getCoins()
	{
		return session.getIntValue("coins");
	}

	public void setStartCoins()
	{
		setCoins(coins_start);
	}

	public void setCoins(int coins)
	{
		session.setValue("coins", coins);
	}
	
	/// <summary>
	/// Returns the balance re-read from the session after the write.
	/// </summary>
	public int addCoins(int coins)
	{
		setCoins(getCoins() + coins);
		return getCoins();
	}
	
	public int getExp()
	{
		return exp.getExp();
	}
	
	public void setExp(int v)
	{
		exp.setExp(v);
	}
	
	public int getCurrentLevel()
	{
		return exp.getCurrentLevel();
	}
	
	public bool is_move_to_next_level()
	{
		return move_to_next_level;
	}
	
	public int[] getAllowBetlevels()
	{
		return exp.getAllowBetlevels();
	}
	
	public void setActiveScen(bool active)
	{
		active_scen = active;
	}
	public bool getActiveScen()
	{
		return active_scen;
	}

	public int get_MaxBetlevelOfPrevLevel()
	{
		return exp.get_MaxBetlevelOfPrevLevel();
	}

	public int get_MaxBetlevelOfLevel()
	{
		return exp.get_MaxBetlevelOfLevel();
	}

	public int get_MinBetlevelOfLevel()
	{
		return exp.get_MinBetlevelOfLevel();
	}

	public int get_MinBetlevelOfPrevLevel()
	{
		return exp.get_MinBetlevelOfPrevLevel();
	}
	
	public bool is_allow_PrevBetLevel()
	{
		return getBetLevel() > get_MinBetlevelOfLevel() ;
	}

	public bool is_allow_NextBetLevel()
	{
		return getBetLevel() < get_MaxBetlevelOfLevel();
	}
	public int setPrevBetLevel()
	{
		setBetLevel(exp.setPrevBetLevel(getBetLevel()));
		return getBetLevel();        
	}
	
	public int setNextBetLevel()
	{
		setBetLevel(exp.setNextBetLevel(getBetLevel()));
		return getBetLevel();
	}

	public int getCurrentSpinPriceExp()
	{
		return exp.getPriceExpOfSpin(getBetLevel());
	}
	
	public int getPrevSpinPriceExp()
	{
		return exp.getPrevPriceExpOfSpin(getBetLevel());
	}

	public int getCurrentSpinPriceExp_MaxBetLevel()
	{
		return exp.getPriceExpOfSpin(get_MaxBetlevelOfLevel());
	}
	
	public int getPrevSpinPriceExp_MaxBetLevel()
	{
		return exp.getPrevPriceExpOfSpin(get_MaxBetlevelOfPrevLevel());
	}

	public int getCurrentCrystalPriceExp()
	{
		return exp.getPriceExpOfCrystal(getBetLevel());
	}
	
	public int getCurrentCrystalPriceExp_MaxBetLevel()
	{
		return exp.getPriceExpOfCrystal(get_MaxBetlevelOfLevel());
	}
	
	public int getPrevCrystalPriceExp_MaxBetLevel()
	{
		return exp.getPrevPriceExpOfCrystal(get_MaxBetlevelOfPrevLevel());
	}
	
	public double getCurrentPartIndexBetLevel()
	{
		return exp.getCurrentPartIndexBetLevel(getBetLevel());
	}
	
	/// <summary>
	/// Ratio to the level's maximum: bet level 5 with a maximum of 10 gives 0.5.
	/// </summary>
	public double getCurrentBetLevel2MaxBetLevel()
	{
		return (double) getBetLevel() / get_MaxBetlevelOfLevel();
	}
	
	public double getCurrentBetLevel2MinBetLevel()
	{
		return (double) getBetLevel() / get_MinBetlevelOfLevel();
	}
	
	public int realBetlevel()
	{
		setBetLevel(exp.realBetlevel(getBetLevel()));
		return getBetLevel();
	}

	/// <summary>
	/// True when the balance cannot cover one bet at the current level.
	/// </summary>
	public bool is_DescreaseCoins()
	{
		return getCoins() < getBetValue();
	}

	/// <summary>
	/// Steps the bet level down through exp.setPrevBetLevel until the balance covers the bet or the
	/// minimum is reached, so betlevel changes as a side effect. Example: with 3 coins at level 5,
	/// it steps down until the bet is at most 3. If even the minimum bet is too high, that bet
	/// value is still returned.
	/// </summary>
	public int getMaxAllowedBetValue()
	{
		if (getCoins() < getBetValue())
		{
			while (is_allow_PrevBetLevel() && getCoins() < getBetValue())
			{
				setPrevBetLevel();

			}
		}
		return getBetValue();
	}
	
	public double getCurrentPartLevel(int currentExp)
	{
		double partLevel;
		exp.getLevelAndPart(currentExp, out partLevel);
		return partLevel;
	}
	
	public double getCurrentPartLevel()
	{
		return exp.getCurrentPartLevel() ;
	}
	
	
	public int getExpOfStartLevel()
	{
		return exp.getExpOfStartLevel();
	}

	/// <summary>
	/// At level 0 there is no previous level, so it falls back to the current level's value.
	/// </summary>
	public int getExpOfPrevLevel()
	{
		if (getCurrentLevel() > 0)
		{
			return exp.getExpOfLevel(getCurrentLevel() - 1);			
		}
		return exp.getExpOfLevel();
	}
	
	public int getExpOfLevel()
	{
		return exp.getExpOfLevel();
	}
	
	public bool get_current_advertise_rand()
	{
		return current_advertise_rand;
	}

	/// <summary>
	/// Decides whether the next advert offer pays coins and returns the amount, or 0 for a plain
	/// advert. It acts only when more than the pad of turns has passed since its last acting call,
	/// or early on (turn under pad + 8); otherwise it returns 0 and keeps the previous mode. Before
	/// turn 8 it offers coins, and until step + 8 plain adverts. After that, an even advert count
	/// draws about 50/50 and an odd count alternates against prev_advertise_mode.
	/// </summary>
	public int isNeedAdvertiserCoins()
	{
		int addc = 0;
		if (getCurrentTurn() - last_need_advertise_turn > get_advertise_pad() || getCurrentTurn() < get_advertise_pad() + middleAdvertiseTurn)
		{
			current_advertise_rand = false;
			if (getCurrentTurn() < middleAdvertiseTurn)
			{
				addc = Util.value_with_betlevel(true, win_advertise, getBetLevel());
				current_advertise_mode = advertise_mode_coins;
			} else if (getCurrentTurn() >= middleAdvertiseTurn && getCurrentTurn() < get_advertise_step() + middleAdvertiseTurn)
			{
				addc = 0;
				current_advertise_mode = advertise_mode_advert;
			}
			else if (num_advertise % 2  == 0)
			{
				current_advertise_rand = true;
				// NextDouble()*1000 rounded gives 0..1000, so values below 500 pick coins about
				// half the time.
				int rnd1 = (int) Math.Round(random.NextDouble()*1000);
				if (rnd1 < advertise_disdribe_win_coins)
				{
					addc = Util.value_with_betlevel(true, win_advertise, getBetLevel());
					current_advertise_mode = advertise_mode_coins;
				} else {
					addc = 0;
					current_advertise_mode = advertise_mode_advert;
				}
			} else {
				if (prev_advertise_mode == advertise_mode_coins)
				{
					addc = 0;
					current_advertise_mode = advertise_mode_advert;
				} else {
					addc = Util.value_with_betlevel(true, win_advertise, getBetLevel());
					current_advertise_mode = advertise_mode_coins;
				}
			}
			last_need_advertise_turn = getCurrentTurn();
		}
		return addc;
	}

	private int get_advertise_step()
	{
		return (num_advertise % 2  == 0) ? advertise_step : advertise_step2;
	}

	private int get_advertise_pad()
	{
		return (num_advertise % 2  == 0) ? advertise_pad : advertise_pad2;
	}
	
	/// <summary>
	/// Only asks in the basic state. Before any advert, it asks from turn 4 on; after one shown
	/// before turn 8, it asks again at turn 8. Later, once more than the pad of turns has passed,
	/// the chance grows as the step window closes: num = step - (elapsed - pad), and
	/// NextDouble()*num rounds to 0 with a probability of about 0.5/num.
	/// </summary>
	public bool isNeedAdvertiser()
	{
		bool is_need = false;
		if (getCurrentState() == GameState.gsBasic)
		{
			if (index_advertise == 0)
			{
				if ( getCurrentTurn() >= minAdvertiseTurn)
				{
					is_need = true;
				}
			} else {
				if (getCurrentTurn() >= middleAdvertiseTurn && index_advertise < middleAdvertiseTurn) // coins scen
				{
					is_need = true;
				} else
				if (get_advertise_step() > 0 && getCurrentTurn() - index_advertise > get_advertise_pad())	
				{
					if (last_need_advertise_index > index_advertise)
					{
						is_need = true;
					} else {
						// Example with step 30 and pad 20 and the last advert at turn 100: at turn
						// 125 num is 25 and the chance about 2%; from turn 150 num is 0 or less
						// and the advert is forced.
						int num = get_advertise_step() - (getCurrentTurn() - index_advertise - get_advertise_pad());
						if (num > 0)
						{
							is_need = ((int) Math.Round(random.NextDouble()*num) == 0);
						} else {
							is_need = true;
						}
						if (is_need)
						{
							last_need_advertise_index = getCurrentTurn();
						}
					}
				}				
			}
		}			
		return is_need;
	}
	
	/// <summary>
	/// Called after a turn. When the game produced an advert result, it shifts the mode, bumps the
	/// count that flips step and pad, and stores the turn in the session so startSession can
	/// restore it.
	/// </summary>
	public bool isAdvertiser()
	{
		
		if (is_inner_advertise())
		{
			prev_advertise_mode = current_advertise_mode;
			current_advertise_mode = advertise_mode_none;
			num_advertise += 1;
			index_advertise = getCurrentTurn();
			session.setValue("advertise", index_advertise);
			return true;
		}
		return false;
	}

	/// <summary>
	/// Queues an advert spin, only in the basic state: the next turn() skips payout retuning, spins
	/// with a table holding only the advert class, and then restores the payout table.
	/// </summary>
	public void SetNextAdvertiser()
	{
		if (getCurrentState() == GameState.gsBasic)
		{
			must_be_skip_scen = true;
			setDistributeOnlyOneClass(GameClassWin.cwAdvertise);
			must_restore_from_advertise_mode = true;
		}
	}

	/// <summary>
	/// Rebuilds the table at currentPayout, which setDistributeOnlyOneClass left unchanged.
	/// </summary>
	public void RestoreFromAdvertiser()
	{
		if (must_restore_from_advertise_mode)
		{
            setPayout(currentPayout);
		}
		must_restore_from_advertise_mode = false;
	}
	
	public int getCurrentTurn()
	{
		return  indexturn;
	}

	/// <summary>
	/// Determines whether this instance is gift coins.
	/// </summary>
	/// <returns><c>true</c> if this instance is gift coins; otherwise, <c>false</c>.</returns>
	public bool isGiftCoins()
	{
		return getGiftTimeSec() == 0;
	}
	
	/// <summary>
	/// Gets the gift time in string
	/// </summary>
	/// <returns>The gift time</returns>
	public string getGiftTimeStr()
	{
		// Example: 3725 seconds is 1 hour, 2 minutes and 5 seconds, shown as 01:02:05.
		int seconds = getGiftTimeSec();
		int hours = seconds / 3600;
		int minutes = (seconds - hours*3600) / 60;
		int secs = seconds - hours * 3600 - minutes * 60;
		
		return string.Format ("{0:00}:{1:00}:{2:00}", hours, minutes, secs);
	}
	
	/// <summary>
	/// Gets the time gift in seconds
	/// </summary> 
	/// <returns>The gift time in seconds</returns>
	public int getGiftTimeSec()
	{
		// A stored 0 means there is no timer yet, so the first call starts the countdown from now.
		int timestamp = session.getIntValue("gift_time");
		
		if (timestamp == 0)
		{
			timestamp = (int) Util.ToUnixTimeStamp(DateTime.Now);
			
			session.setValue("gift_time", timestamp);
		}
		
		// With coins_gift_time 3600 and 1000 seconds elapsed, 2600 remain. Past the interval the
		// result is clamped to 0, which isGiftCoins treats as ready.
		int seconds = coins_gift_time - ((int)Util.ToUnixTimeStamp( DateTime.Now ) - timestamp);
		
		return (seconds > 0) ? seconds : 0;
	}
	
	/// <summary>
	/// Do gift coins
	/// </summary>
	/// <returns>count gifts coins</returns>
	public int takeGiftCoins()
	{
		int gc = 0;
		
		// Grants coins only when the countdown is at 0, then restarts it from now; otherwise
		// returns 0.
		if (isGiftCoins())
		{
			gc = Util.value_with_betlevel(coins_gift_add_with_maxbetlevel, coins_gift_add, get_MaxBetlevelOfLevel());
			addCoins(gc);
			session.setValue("gift_time", (int) Util.ToUnixTimeStamp(DateTime.Now));
		}

		return gc;
	}
	
	public int getLevelAndPart(int exp, out double partLevel)
	{
		return this.exp.getLevelAndPart(exp, out partLevel);
	}
	
	/// <summary>
	/// Counts experience records that have cells. A negative index returns the total, and an index
	/// below the count returns the integer average, so records of 10, 20 and 31 give 20 each; any
	/// other index returns 0.
	/// </summary>
	public int getCurrentExpDiamond(int index_diamond)
	{
		int exp = 0;
		int num = 0;
		foreach(GameWinRecord rec in getListWin())
		{
			if (rec.type == GameTypeWin.wtExperience && rec.cells != null && rec.cells.Length > 0)
			{
				exp += rec.value;
				num += 1;
			}
		}
		
		if (index_diamond >= 0)
		{
			if (index_diamond < num)
			{
				return exp / num;
			} else return 0;
		}
		return exp;
	}
	
	/// <summary>
	/// Sums experience records without cells, which includes the per-spin price record added by
	/// define_turn_win.
	/// </summary>
	public int getCurrentExpSpin()
	{
		int exp = 0;
		foreach (GameWinRecord rec in getListWin ())
		{
			if (rec.type == GameTypeWin.wtExperience)
			{
				if (rec.cells == null || rec.cells.Length == 0)
				{
					exp += rec.value;
				}
			}
		}
		return exp;
	}

	public int getVersion()
	{
		return version;
	}
	
	public bool is_freeze(int col, int row)
	{
		return game.is_freeze(col, row);
	}
	
	public bool is_hold(int col, int row)
	{
		return game.is_hold(col, row);
	}
	
	public bool is_must_addwin()
	{
		return game.is_must_addwin();
	}
}

}
