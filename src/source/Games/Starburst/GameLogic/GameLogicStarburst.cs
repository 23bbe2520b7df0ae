/*
 * Classic logic in which a wild freezes its whole column as wilds, up to three columns. A turn
 * that leaves frozen cells returns false and defers payout and end-of-turn state. Column flags
 * persist between turns and are cleared once a turn adds no new wild column.
 */
using System;

namespace GameLogic {
	public class GameLogicStarburst :GameLogicClassic {
		private const int  max_freeze_col =3;

		private bool [] freeze_col ;
		public GameLogicStarburst(Random random) : base(random){
 
			freeze_col = new bool [col];
		}
		
		
		protected override void init_param(){
            base.init_param();
	 		check_right=true;
 		}	
		
		public override bool is_can_define_payout(){
			return freeze_list.Count == 0;
		}

		public override bool turn(){
			
			base.turn();
			
			if (freeze_list.Count == 0){
				return true;
			}
			return false;
			
		}

		protected override void after_turn_define_state(){
			if (freeze_list.Count == 0){
				base.after_turn_define_state();
			}
		}

		protected override void perform_for_freeze(){
			
			base.perform_for_freeze();
			
			int count = get_num_freeze_col();
			bool b_add = false;
			for (int ii=0;ii<row;ii++){
				for (int jj=0;jj<col;jj++){
					// Scans row by row, left to right, so near the cap the first wild found wins:
					// with two columns frozen and new wilds in columns 0 and 4 of row 0, only
					// column 0 is added.
					if ((freeze_col[jj]==false) && (get_sym(jj,ii)==(int)GameSym.symWild) && (count<max_freeze_col)){
						count = count + 1;
						freeze_col[jj]=true;
						b_add = true;
					}
				}
			}
			if (b_add){
				for (int ii=0;ii<freeze_col.Length;ii++){
					if (freeze_col[ii]==true){
						for (int jj=0;jj<row;jj++){
							GameCellRecordSym cell = new GameCellRecordSym ();
							cell.col = ii;
							cell.row = jj;
							cell.sym = (int)GameSym.symWild;
							freeze_list.Add (cell);
						}
					}
				}
			}else{
				clear_freeze_col();
			}
		}

		private void clear_freeze_col(){
			for (int ii=0;ii<freeze_col.Length;ii++){
				freeze_col[ii]=false;
			}
		}
		
		private int get_num_freeze_col(){
		   int count = 0;
		   foreach (bool each in freeze_col){
				if (each==true){
					count= count+1;
				}
			}
		   return count;
		}

	}
}
