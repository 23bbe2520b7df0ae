// Stand-in for UnityEngine.Debug (Unity 4): log calls are kept in Debug.Messages (and errors also in Debug.Errors); warnings, errors and exceptions are also written to Console.Error.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Debug
    {
        private const int MaxMessages = 10000;

        /// <summary>Every logged line, prefixed with its kind ("[Log] ", "[Warning] ", "[Error] ", "[Exception] ").</summary>
        public static readonly List<string> Messages = new List<string>();

        /// <summary>The error and exception lines only.</summary>
        public static readonly List<string> Errors = new List<string>();

        public static void Log(object message)
        {
            Add("[Log] " + message, false, false);
        }

        public static void LogWarning(object message)
        {
            Add("[Warning] " + message, true, false);
        }

        public static void LogError(object message)
        {
            Add("[Error] " + message, true, true);
        }

        public static void LogException(Exception exception)
        {
            Add("[Exception] " + exception, true, true);
        }

        internal static void Clear()
        {
            Messages.Clear();
            Errors.Clear();
        }

        private static void Add(string line, bool echo, bool error)
        {
            Messages.Add(line);
            if (Messages.Count > MaxMessages)
            {
                Messages.RemoveRange(0, Messages.Count - MaxMessages);
            }
            if (error)
            {
                Errors.Add(line);
                if (Errors.Count > MaxMessages)
                {
                    Errors.RemoveRange(0, Errors.Count - MaxMessages);
                }
            }
            if (echo)
            {
                Console.Error.WriteLine(line);
            }
        }
    }
}
