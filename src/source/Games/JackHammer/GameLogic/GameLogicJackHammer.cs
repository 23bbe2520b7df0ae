/*
 * Extends the classic slot logic with a hold-and-respin rule: each hold step adds every winning
 * cell not yet held to hold_list, and the list is mapped to column-major roller indices before the
 * plain or smart roller spins. turn clears the holds and returns true only when the last hold step
 * left the hold count unchanged. Payout can be defined only with no holds, and the win is added
 * only when the count did not change.
 */
using System;
namespace GameLogic
{
    public class GameLogicJackHammer:GameLogicClassic
    {
		/// <summary>
		/// Size of hold_list when perform_for_hold starts; is_change_hold compares it with the
		/// current size.
		/// </summary>
		private int before_count_hold=0;
        public GameLogicJackHammer(Random random):base(random){
 
		  
		}
		protected override void init_check_object(){
              base.init_check_object();
              roller = new RollerJackHammer (random,col,row);
        }

		protected override void init_param(){
           base.init_param();
 
			 pos = new int[col * row];
		}

		protected override void init_smart_roller(){
			smart_roller = new RollerDistributeJackHammer (random,col,row, betline.getBetCfg(),roller.getRollerCfg(),payline.getPayCfg());
			smart_roller.SetCheckLeftRight (check_left, check_right);
		}

		private int win2roller(int x,int y){
		  // Column-major index: with row=3, col 2 and row 1 give 2*3+1=7.
		  return x*row+y;
	    }
		
		/// <summary>
		/// Inverse of win2roller: with row=3, index 7 gives row 7%3=1 and col 7/3=2.
		/// </summary>
		private GameCellRecord roller2win (int roll){
			GameCellRecord result;
			result.row = roll % row;
			result.col = roll / row;
			return result;
		}		
		
		protected override void set_all_smart_hold(){
            smart_roller.clearHold ();
	        foreach (GameCellRecord each in hold_list){
                 smart_roller.set_hold(win2roller (each.col,each.row),true);
			}
		}

		protected override void set_all_hold(){
			roller.clearHold ();
			foreach (GameCellRecord each in hold_list){
					roller.setHold (win2roller (each.col,each.row),true);
			}
		}

		protected override bool do_smart_turn(){
			// With holds, a smart respin happens only in STT_WIN, and the smart roller's positions
			// are copied to the real roller only when continue_turn succeeds.
			if (hold_list.Count == 0) {
				return base.do_smart_turn ();
			}
			bool result = false;
			if (getCurrentState() == STT_WIN) {
				if (smart_roller != null) {
					set_all_smart_hold ();
					if (smart_roller.continue_turn()) {
						roller.setPos (smart_roller.getPos ());
						result = true;
					}
					
				}
			}
			return result;
		}

		public override bool is_can_define_payout(){
			return hold_list.Count == 0;
		}
		
		public override bool turn(){
			 
			base.turn();
			// An unchanged count means this spin added no new held cells, so the holds are dropped
			// and true is returned.
			if (is_change_hold() == false){
				hold_list.Clear();
				return true;
			}
			return false;
		}

		protected override void after_turn_define_state(){
			if (is_change_hold()==false){
				base.after_turn_define_state();
			}
		}

		protected override void perform_for_hold(){
			// Captured before the base call, so changes from the base step and from the merge
			// below both count.
			before_count_hold = hold_list.Count;
			base.perform_for_hold ();
		     foreach (GameWinRecord record_win in getListWin ()) {
				if (record_win.cells != null) {
					foreach (GameWinCellRecord cell_win in record_win.cells) {
						if (cell_win.win) {
							
							bool is_sym = false;
							// Already held cells are skipped, so a cell that wins on several lines
							// adds to the count only once.
							foreach (GameCellRecord each in hold_list) {
								if (each.col == cell_win.col && each.row == cell_win.row) {
									is_sym = true;
									break;
								}
							}
							if (is_sym == false) {
								GameCellRecord cell = new GameCellRecord ();
								cell.col = cell_win.col;
								cell.row = cell_win.row;
								hold_list.Add (cell);
							}
							 
						}
					}
				}
			}
		}

		private bool is_change_hold(){
			return !(before_count_hold == hold_list.Count);
		}
		
		public override bool is_must_addwin(){
			return !is_change_hold();
		}
		
	}
}
