/*
 * Holds a profile as string key/value pairs in memory and stores it through IIOService as UTF-8
 * text with one key=value line per pair. startSession sets the profile name and loads it. Get and
 * set calls then work on the in-memory dictionary, and nothing reaches storage until save.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace GameLogic
{
    public class SessionManager : ISessionManager
    {
        private readonly IIOService iioService;
        private Dictionary<string, string> values = new Dictionary<string, string>();
        private string name;
        private bool newSession;

        public SessionManager(IIOService iioService)
        {
            this.iioService = iioService;
        }

        public bool startSession(String name)
        {
            this.name = name;
            // A missing profile marks the session as new and leaves the values empty, since read
            // clears them first.
            newSession = !read();
            return !newSession;
        }

        public bool save()
        {
            StringBuilder text = new StringBuilder();
            foreach (KeyValuePair<string, string> each in values)
            {
                text.Append(each.Key).Append('=').Append(each.Value).Append('\n');
            }
            using (MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(text.ToString())))
            {
                iioService.SaveProfile(stream, name);
            }
            // Always true; any failure would have to surface from SaveProfile itself.
            return true;
        }

        public bool read()
        {
            values.Clear();
            MemoryStream stream = iioService.GetProfile(name);
            if (stream == null)
            {
                return false;
            }
            using (StreamReader reader = new StreamReader(stream, Encoding.UTF8))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    int index = line.IndexOf('=');
                    // Splits at the first '=', so values may hold '=' while lines without a key
                    // are skipped; unlike the config line reader, keys here are not trimmed.
                    if (index > 0)
                    {
                        values[line.Substring(0, index)] = line.Substring(index + 1);
                    }
                }
            }
            return true;
        }

        public String getValue(String name)
        {
            string value;
            // Null for keys never read or set.
            return values.TryGetValue(name, out value) ? value : null;
        }

        public int getIntValue(String name)
        {
            return Util.intval(getValue(name));
        }

        public void setValue(String name, String value)
        {
            values[name] = value;
        }

        public void setValue(String name, int value)
        {
            setValue(name, value.ToString());
        }

        public bool is_newSession()
        {
            return newSession;
        }
    }
}
