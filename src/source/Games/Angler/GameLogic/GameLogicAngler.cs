/*
 * Extends the classic game logic so that, after the base freezing step, every wild symbol cell
 * that took part in a win is added to the freeze list as a wild, once per cell.
 */
using System;
namespace GameLogic {
	public class GameLogicAngler : GameLogicClassic {	
		public GameLogicAngler(Random random) : base (random){
 
		}
		protected override void init_param(){
            base.init_param();
	 		// Set after the base defaults so this value is not overwritten by them.
	 		check_right=true;
 		}	

        protected override void perform_for_freeze(){
             base.perform_for_freeze();
		 	 foreach(GameWinRecord record_win in getListWin()){ 
		 		   if (record_win.cells!=null){
                       foreach(GameWinCellRecord cell_win in record_win.cells){
                           if (cell_win.win && (get_sym(cell_win.col,cell_win.row))==(int)GameSym.symWild){
                             bool is_sym=false;
                             // Linear scan of freeze_list so a wild cell shared by several winning
                             // lines, or already frozen, is added only once.
                             foreach (GameCellRecordSym each in freeze_list){
                                if (each.col==cell_win.col && each.row == cell_win.row){
                                    is_sym = true;
                                    break;
                               }
                             }
                             if (is_sym == false){   
                                  GameCellRecordSym cell = new GameCellRecordSym();
                                  cell.col =cell_win.col;
                                  cell.row=cell_win.row;
                                  cell.sym=(int)GameSym.symWild;
                                  freeze_list.Add(cell);
                             }                       
                           }
                       }
		 		    }
		 	 }
        }
	}
}
