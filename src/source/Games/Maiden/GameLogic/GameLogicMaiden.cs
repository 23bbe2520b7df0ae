/*
 * Uses the classic logic unchanged and only passes on the random source.
 */
using System;
namespace GameLogic {
	public class GameLogicMaiden :GameLogicClassic {
		public GameLogicMaiden (Random random):base(random){
 
		}
	}
}
