/*
 * Converts text values, such as config fields, into numbers and back, never throwing on bad input:
 * null input gives null or zero, and unparseable entries become zero. The jagged-array helpers
 * pass each row through the single-array converters, and the comma-string helpers split on commas
 * first. It also converts between DateTime and seconds since 1970, and reads a leading "*" as a
 * flag that value_with_betlevel later uses to scale the number by the bet level.
 */
using System;
using System.Globalization;

namespace GameLogic
{
	public class Util
	{
        /// <summary>
        /// A null outer array returns null, and a null row stays null because a_intval2 passes null
        /// through.
        /// </summary>
        public static int[][] a_intval(string[][] list)
        {
            int[][] res = null;
            if (list != null)
            {
                res = new int[list.Length][];
                for (int i = 0; i < list.Length; i++)
                {
                    res[i] = a_intval2(list[i]);
                }
            }
            return res;
        }

        public static int[] a_intval2(string[] list)
        {
            int[] res = null;
            if (list != null)
            {
                res = new int[list.Length];
                for (int i = 0; i < list.Length; i++)
                {
                    // Parsing uses the current culture, and any failure leaves 0, so {"5","x",""}
                    // gives {5,0,0}.
                    if (!int.TryParse(list[i], out res[i]))
                        res[i] = 0;
                }
            }

            return res;
        }

        public static string[] a_stringval(int[] list)
        {
            string[] res = null;

            if (list != null)
            {
                res = new string[list.Length];
                for (int i = 0; i < list.Length; i++)
                {
                    res[i] = list[i].ToString();
                }
            }

            return res;
        }

        /// <summary>
        /// Splits on commas only, so "1, 2,x" gives {1,2,0}, because the default integer style
        /// allows surrounding spaces; an empty string gives {0}.
        /// </summary>
        public static int[] a_intval3(string v)
        {
            if (v != null)
            {
                string[] q = v.Split(new char[] { ',' });
                return a_intval2(q);
            }

            return null;
        }

        public static int intval(string v)
        {
            int i = 0;
            if (v != null)
            {
                int.TryParse(v, out i);
            }

            return i;
        }

        public static double floatval(string v)
        {
            double d = 0;
            if (v != null)
            {
                // Commas become dots so "1,5" reads as 1.5; for the same reason "1,000" reads as
                // 1.0, not a thousand.
                string s = v.Replace(",", ".");
                double.TryParse(s, NumberStyles.AllowDecimalPoint | NumberStyles.AllowExponent | NumberStyles.AllowLeadingSign | NumberStyles.AllowLeadingWhite | NumberStyles.AllowThousands | NumberStyles.AllowTrailingWhite, CultureInfo.InvariantCulture, out d);
            }

            return d;
        }

        public static double[][] a_floatval(string[][] list)
        {
            double[][] res = null;
            if (list != null)
            {
                res = new double[list.Length][];
                for (int i = 0; i < list.Length; i++)
                {
                    res[i] = a_floatval2(list[i]);
                }
            }
            return res;
        }

        public static double[] a_floatval2(string[] list)
        {
            double[] res = null;
            if (list != null)
            {
                res = new double[list.Length];
                for (int i = 0; i < list.Length; i++)
                {
                    // Commas are not replaced here, and AllowThousands with the invariant culture
                    // reads "1,5" as 15, so decimals must use a dot.
                    if (!double.TryParse(list[i], NumberStyles.AllowDecimalPoint | NumberStyles.AllowExponent | NumberStyles.AllowLeadingSign | NumberStyles.AllowLeadingWhite | NumberStyles.AllowThousands | NumberStyles.AllowTrailingWhite, CultureInfo.InvariantCulture, out res[i]))
                        res[i] = 0;
                }
            }

            return res;
        }

        public static double[] a_floatval3(string v)
        {
            if (v != null)
            {
                // Commas already separate the items, so only dots can mark decimals: "1.5,2" gives
                // {1.5,2}.
                string[] q = v.Split(new char[] { ',' });
                return a_floatval2(q);
            }

            return null;
        }

        /// <summary>
        /// Время UNIX в секундах
        /// </summary>
        public static double ToUnixTimeStamp(DateTime dtime)
        {
            // The epoch is converted to local time, and the subtraction ignores DateTime.Kind, so
            // dtime should be a local time for the result to be true UNIX seconds.
            DateTime epoh = new DateTime(1970, 1, 1).ToLocalTime();
            var ts = dtime - epoh;
            return ts.TotalSeconds;
        }

        /// <summary>
        /// UINX время
        /// </summary>
        public static DateTime FromUnixTimeStamp(double unixTimeStamp)
        {
            DateTime dtDateTime = new DateTime(1970, 1, 1, 0, 0, 0, 0);
            // Counts from the epoch as UTC, then converts to local time, matching what
            // ToUnixTimeStamp expects as input.
            dtDateTime = dtDateTime.AddSeconds(unixTimeStamp).ToLocalTime();
        
            return dtDateTime;
        }

        /// <summary>
        /// Обработка конфигов с учётом ставки
        /// </summary>
        public static void parseConfigWithBetLevel(string v, out bool is_betlevel, out int value)
        {
            // Null gives (false,0); "*3" gives (true,3), "3" gives (false,3), and "*" or "*x"
            // gives (true,0).
            if (v == null)
            {
                is_betlevel = false;
                value = 0;
            }
            else
            {
                is_betlevel = v.StartsWith("*");
                if (is_betlevel)
                {
                    value = intval(v.Substring(1));
                }
                else
                {
                    value = intval(v);
                }
            }
        }

		/// <summary>
        /// Цена с учётом ставки
        /// </summary>
        public static int value_with_betlevel(bool with_betlevel, int value, int betlevel)
        {
            // For example, (true,10,5) returns 50 and (false,10,5) returns 10.
            if (with_betlevel)
            {
                return value * betlevel;
            }
            else
            {
                return value;
            }
        }
    }
}
