/*
 * Loads the "pay" config table and indexes it for win lookups. readConfig must run first and fills
 * the flat record list, a lookup keyed by symbol, count and win type, a list of records grouped by
 * symbol and count for every non-betline type, and the set of win types present. check and
 * check_not_betline then report whether a combination pays and hand back the match through a ref
 * parameter.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace GameLogic
{
    public class PayLine
    {
        private List<GamePayRecord> payCfg;
        private Hashtable hash;
        private Hashtable hash_not_betline;
        private GameTypeWin[] types;

        public PayLine()
        {
            payCfg = new List<GamePayRecord>();
            hash = new Hashtable();
            hash_not_betline = new Hashtable();
        }

        public void readConfig(IConfigmanager cm)
        {
            // Collects each distinct win type once; a HashSet gives no ordering guarantee, so the
            // types array order is not tied to row order.
            HashSet<GameTypeWin> lst_types = new HashSet<GameTypeWin>();
            string[][] cfg_payline = cm.getValues("pay");

            for (int i = 0; i < cfg_payline.Length; i++)
            {
                GamePayRecord rec;
                rec = new GamePayRecord();

                rec.id = i;
                // Row layout is symbol, count, type name, value; a cell that fails to parse leaves
                // that field at 0 instead of throwing.
                int.TryParse(cfg_payline[i][0], out rec.sym);
                int.TryParse(cfg_payline[i][1], out rec.num);
                int.TryParse(cfg_payline[i][3], out rec.value);

                string type = cfg_payline[i][2];
                if (type.Equals("freespin"))
                {
                    rec.type = GameTypeWin.wtFreespin;
                }
                else
                    if (type.Equals("advertise"))
                    {
                        rec.type = GameTypeWin.wtAdvertise;
                    }
                    else
                        if (type.Equals("multi"))
                        {
                            rec.type = GameTypeWin.wtMulti;
                        }
                        else
                            if (type.Equals("exp"))
                            {
                                rec.type = GameTypeWin.wtExperience;
                            }
                            else
                            {
                                // Any type string not matched above counts as an ordinary betline
                                // pay.
                                rec.type = GameTypeWin.wtBetline;
                            }

                payCfg.Add(rec);
                lst_types.Add(rec.type);

                // Key looks like "3_5_wtBetline", using the enum name; a later row with the same
                // symbol, count and type replaces the earlier one here, though both stay in
                // payCfg.
                hash[(rec.sym + "_" + rec.num + "_" + rec.type)] = rec;

                // Non-betline wins are also grouped by symbol and count alone, so one combination
                // can yield several special records, e.g. both a freespin and a multi.
                if (rec.type != GameTypeWin.wtBetline)
                {
                    List<GamePayRecord> l;
                    if (hash_not_betline.Contains(rec.sym + "_" + rec.num))
                    {
                        l = (List<GamePayRecord>)hash_not_betline[rec.sym + "_" + rec.num];
                    }
                    else
                    {
                        l = new List<GamePayRecord>();
                        hash_not_betline[rec.sym + "_" + rec.num] = l;
                    }
                    l.Add(rec);
                }
            }

            types = new GameTypeWin[lst_types.Count];
            lst_types.CopyTo(types);
        }

        public GameTypeWin[] getTypes()
        {
            return types;
        }

        public bool check(int sym, int num, GameTypeWin type, ref GamePayRecord rec)
        {
            string key;

            key = sym + "_" + num + "_" + type;
            if (hash.Contains(key))
            {
                // rec is written only on a hit; on a miss the caller's value is left unchanged.
                rec = (GamePayRecord)hash[key];
                return true;
            }

            return false;
        }

        public bool check_not_betline(int sym, int num, ref List<GamePayRecord> rec)
        {
            string key;
            key = sym + "_" + num;

            if (hash_not_betline.Contains(key))
            {
                rec = (List<GamePayRecord>)hash_not_betline[key];
                return true;
            }

            return false;
        }

        public List<GamePayRecord> getPayCfg()
        {
            return payCfg;
        }
    }
}
