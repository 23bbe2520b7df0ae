/*
 * Builds the visible symbol grid from per-cell strips in column-major order, and any overload
 * value other than -1 replaces the strip symbol.
 */
using System;
namespace GameLogic{
	public class RollerJackHammer : Roller  {
		
	public RollerJackHammer(Random random, int col, int row):base(random,col,row){
 
		 
	}
		
	  public override int [][] getRoller(){
	 		for (int ii=0;ii<roller.Length;ii++){
				int row = ii% this.row;
				int col = ii / this.row;
			 
				if (overload[row,col]==-1){
	                // The modulo wraps a position past the strip's end back onto the strip.
	                roller_win[row][col]=roller[ii][pos[ii]%roller[ii].Length];
				}else{
					roller_win[row][col]=overload[row,col];
				}
			}
			return roller_win;
		}

	}
}
