/*
 * Reads a text configuration into named sections of rows. Blank lines and lines starting with "#"
 * are skipped after trimming. A line in square brackets opens a section, and every other line is
 * split on commas into trimmed fields and added to the current section. getValues returns a
 * section's rows and getValue the first row joined again. With "[reels]" then " 1, 2 ,3",
 * getValues("reels") holds the row "1","2","3" and getValue("reels") gives "1,2,3".
 */
using System.Collections.Generic;
using System.IO;

namespace GameLogic
{
    public class Configmanager : IConfigmanager
    {
        private Dictionary<string, List<string[]>> values = new Dictionary<string, List<string[]>>();

        public Configmanager(IIOService iioService, string name)
        {
            Stream stream = iioService.GetConfigByName(name);
            // With no stream the manager stays empty and every lookup gives null or the default.
            if (stream != null)
            {
                using (StreamReader reader = new StreamReader(stream))
                {
                    string line;
                    // Rows before any header go to the section named "".
                    string section = "";
                    while ((line = reader.ReadLine()) != null)
                    {
                        line = line.Trim();
                        if (line.Length > 0 && !line.StartsWith("#"))
                        {
                            section = readLine(section, line);
                        }
                    }
                }
            }
        }

        protected virtual string readLine(string section, string line)
        {
            // Only a whole line in brackets is a header: "[ a ]" names section "a", while "[a" is
            // stored as data.
            if (line.StartsWith("[") && line.EndsWith("]"))
            {
                return line.Substring(1, line.Length - 2).Trim();
            }
            addValue(section, line);
            return section;
        }

        protected void addValue(string name, string line)
        {
            List<string[]> rows;
            // A section appearing twice keeps adding to the same rows.
            if (!values.TryGetValue(name, out rows))
            {
                rows = new List<string[]>();
                values[name] = rows;
            }
            // Empty fields are kept: "1,,2" gives three fields, the middle one "".
            string[] row = line.Split(',');
            for (int i = 0; i < row.Length; i++)
            {
                row[i] = row[i].Trim();
            }
            rows.Add(row);
        }

        public string[][] getValues(string name)
        {
            List<string[]> rows;
            if (values.TryGetValue(name, out rows))
            {
                // A new array each call, but the row arrays inside are the stored ones.
                return rows.ToArray();
            }
            return null;
        }

        public string getValue(string name)
        {
            return getValue(name, null);
        }

        public string getValue(string name, string value)
        {
            string[][] rows = getValues(name);
            if (rows != null && rows.Length > 0)
            {
                // Fields are rejoined with bare commas, so spaces trimmed on reading do not come
                // back.
                return string.Join(",", rows[0]);
            }
            return value;
        }
    }
}
