/*
 * Keeps one reel position per grid cell rather than per column, with cell (col,row) mapped to
 * index col*row_count+row, plus a hold flag per position that stops turn_specsym and shift_col
 * from moving that cell. The turn_* and continue_turn overrides set these positions so that a
 * chosen symbol or win range lands on the grid.
 */
using System;
namespace GameLogic{
	public class RollerDistributeJackHammer : RollerDistributeClassic  {
		private bool[] hold;
	 
 
		public RollerDistributeJackHammer (Random random,int col,int row,int[][] betline_cfg,int[][] roller_cfg,System.Collections.Generic.List<GamePayRecord> payline_cfg):base(random,col,row,betline_cfg,roller_cfg,payline_cfg){
				hold = new bool[pos.Length];
		}
		public override void clearHold (){
			for (int ii=0;ii<hold.Length;ii++){
				set_hold(ii,false);
			}
		}
		
		public override void set_hold(int i,bool state){
			hold[i]=state;
		}
		
		public override bool get_hold(int i){
			return hold[i];
		}
		
		/// <summary>
		/// Retries random positions up to max_random_turn times until
		/// check_minmax_win_and_modify_last_roller accepts the min/max of the distribute entry for
		/// last_current; returns false at once when last_current is not a bet line or has no entry.
		/// </summary>
		public override bool continue_turn(){
			if (is_betline(last_current)){
				int index = get_index_distribute(last_current);
				if (index >=0 &&  index < distribute.Count){
					int loop = 0;
					int min = distribute[index].min_value;
					int max = distribute[index].max_value;
					do {
						setRandomPos();
						if (check_minmax_win_and_modify_last_roller(min,max,last_left)){
							return true;
						}
						loop++;
					}while(loop<max_random_turn);
				}
			}
			return false;
		}
		 
		protected override bool turn_betline(int sym,int num,bool is_left){
			setRandomPos();
			int line = (int)Math.Round(random.NextDouble() * betline_cfg.Length) % betline_cfg.Length;
			for (int ii=0;ii<num;ii++){
				int nj = get_nj(ii,is_left);
				int roll= win2roller (nj,betline_cfg[line][nj]);
				pos[roll]= getRandomPosOfRoll(roll,sym,is_random_usewild(roll));
			}
			return true;
		}
		
		protected override bool turn_specsym(int allow_specsym_roll_num,bool[] allow_specsym_roll,int sym,int num){
			if (allow_specsym_roll_num >= num){
				bool [] use_roll = get_use_roll(allow_specsym_roll_num,allow_specsym_roll,num);
				for (int ii=0;ii<pos.Length;ii++){
					if (get_hold(ii)==false){
						if ((use_roll != null) && use_roll[ii]){
							pos[ii]= getRandomPosOfRoll(ii,sym,false);
						}else{
							pos[ii]= getRandomPosOfRoll(ii);
						}
					}
				}
				return true;
			}else{
				return false;
			}
		}
		
		protected override void backup_col(int col){
			for (int ii=0;ii<row;ii++){
				int roll = win2roller (col,ii);
				b_pos[roll] = pos[roll];
			}
		}
		
		protected override void restore_col(int col){
			for (int ii=0;ii<row;ii++){
				int roll = win2roller (col,ii);
				pos[roll] = b_pos[roll];
			}
		}
		
		protected override void shift_col(int col,int shift){
			
				for (int ii=0;ii<row;ii++){
					int roll = win2roller (col,ii);
					if (get_hold(roll)==false){
						// Adding the strip length keeps the result non-negative for backward
						// shifts: pos 1, shift -3 and length 10 give 8.
						pos[roll]=(pos[roll] + (shift) + roller_cfg[roll].Length ) % roller_cfg[roll].Length;
					}
				}
		}
		
		protected override int get_sym(int x,int y){
		  	int roll = win2roller(x,y);
			return roller_cfg [roll] [pos [roll] % roller_cfg [roll].Length];
		}

		
		private int win2roller(int x,int y){
		  // With row 3, cell col 2 row 1 maps to position 7; roller2win inverts this mapping.
		  return x*row+y;
	    }
		
		private GameCellRecord roller2win (int roll){
			GameCellRecord result;
			result.row = roll % row;
			result.col = roll / row;
			return result;
		}		
		
		
	}
}
