// Stand-in for UnityEngine.Debug (Unity 4): Log writes nothing; warnings, errors and exceptions are written to Console.Error, prefixed with their kind.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
        }

        public static void LogWarning(object message)
        {
            Console.Error.WriteLine("[Warning] " + message);
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine("[Error] " + message);
        }

        public static void LogException(Exception exception)
        {
            Console.Error.WriteLine("[Exception] " + exception);
        }
    }
}
