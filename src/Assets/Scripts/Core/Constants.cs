/// <summary>
/// Holds shared compile-time values: a scatter value of 0, a layer index of 9, an Errors table of
/// message strings numbered E_100 to E_117, and an Audio table of sound name strings. Being const,
/// these values are copied into the code that uses them when it is compiled. E_109 and E_111 carry
/// identical text, so a logged message alone does not tell them apart. Digits builds the ten
/// decimal digit characters on its first read and returns that same array on every later read, so a
/// caller that writes into it changes it for all later readers.
/// </summary>
public class Constants {

	public const int SCATTER_VALUE = 0;
	public const int NGUI_LAYER = 9;

	public class Errors {
		public const string E_100 = "Error during slib bridge function call";
		public const string E_101 = "Failed to read configuration from resources";
		public const string E_102 = "Error during HasOffers initialization";
		public const string E_103 = "Error during track event";
		public const string E_104 = "Error during payment manager initialization";
		public const string E_105 = "Error during billing connection";
		public const string E_106 = "Failed to consume product";
		public const string E_107 = "Failed to purchase product";
		public const string E_108 = "Failed to retrieve products";
		public const string E_109 = "Failed to send mail";
		public const string E_110 = "Failed to load configuration file";
		public const string E_111 = "Failed to send mail";
		public const string E_112 = "Sync info is null or empty";
		public const string E_113 = "Failed to deserialize json";
		public const string E_114 = "Name is null or empty";
		public const string E_115 = "Icon is null or empty";
		public const string E_116 = "Failed to load texture";
		public const string E_117 = "Transaction receipt is not valid";
	}

	private static char[] digits;

	public static char[] Digits {
		get { 
			if (digits == null){
				digits = new [] {
					'0','1','2',
					'3','4','5',
					'6','7','8',
					'9',
				};
			}
			return digits; 
		}
	}

	public class Audio {
		public const string NOTIFICATION_POPUP_1     = "win-long_4";
		public const string NOTIFICATION_POPUP_2     = "win-med_4";

		public const string CARDS_OF_FATE_MUSIC      = "CardsOfFateMusic";

		public const string MUSIC                    = "Music";

		public const string WHEEL_OF_FORTUNE         = "Wheel Of Fortune";

		public const string CARDS_OF_FATE_INTRO_FX   = "Cards of Fate - Intro FX";
		public const string CRYSTAL_MAGIC_04         = "Crystal_Magic_04";

		public const string FIREBALL_IMPACT          = "Fireball_Impact";

		public const string FX_DIAMONS_ADD           = "exp-appear";
		public const string FX_COIN_ADD              = "fx-coin-add";
		public const string REEL_STOP                = "reel-stop";
		public const string FX_REEL_STOP_BONUS       = "fx-reel-stop-bonus";
		public const string FX_REEL_STOP_DRUM_ROLL   = "fx-reel-stop-drum-roll";
		public const string AUTO_SPIN_ACTIVE         = "auto-spin-active";

		public const string FIVE_OF_KIND             = "five-of-kind";
		public const string MEGA_WIN                 = "mega-win";
		public const string FX_WIN                   = "fx-win";
		public const string BIG_WIN                  = "big-win";

		public const string WIN_SHORT                = "win-short";
		public const string WIN_MED                  = "win-med";
		public const string WIN_LONG                 = "win-long";
	}
}
