/*
 * Passes the random source, grid size and betline, roller and pay configs unchanged to
 * RollerDistributeClassic, adding no behaviour.
 */
using System;
using System.Collections.Generic;

namespace GameLogic
{
    public class RollerDistribute : RollerDistributeClassic
    {
        public RollerDistribute(Random random, int col, int row, int[][] betline_cfg, int[][] roller_cfg, List<GamePayRecord> payline_cfg)
            : base(random, col, row, betline_cfg, roller_cfg, payline_cfg)
        {
        }
    }
}
