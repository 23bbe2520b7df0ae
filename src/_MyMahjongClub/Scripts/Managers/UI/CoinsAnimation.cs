/*
 * Plays a particle burst of coins whose emission rate grows with the size of a win.
 */
using System.Collections.Generic;
using GameLogic;
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class CoinsAnimation : MonoBehaviour {

	#region Public
	public void Show(float size)
	{
		// Mathf.Lerp clamps its factor, so size 0.5 gives 20 coins and values above 1 stay at 40.
		int coinsCount = (int)Mathf.Lerp(0, 40, size);
		Show (coinsCount);
	}

    public void Show(List<GameTotalWinRecord> winSize)
	{
		int coinsCount = 0;
        // Each record overwrites the count, so the last record's class decides it; an empty list
        // leaves 0 and nothing plays.
        foreach (var winRecord in winSize) {
            switch (winRecord.classWin) {
                case GameClassWin.cwSmall:
                    coinsCount = 3;
                    break;
                case GameClassWin.cwMedium:
                    coinsCount = 9;
                    break;
                case GameClassWin.cwBig:
                    coinsCount = 18;
                    break;
                case GameClassWin.cwExtraBig:
                    coinsCount = 30;
                    break;
                case GameClassWin.cwUltraBig:
                    coinsCount = 40;
                    break;
            }
        }
		Show (coinsCount);
	}
	#endregion

	#region Privates
	private void Show(int coinsCount)
	{
		if(coinsCount > 0)
		{
            // Emission rate is the coin count plus one, for example 9 coins emit 10 per second.
            particleSystem.emissionRate = coinsCount + 1;
			particleSystem.Play(withChildren: true);
		}
	}
	#endregion
}
