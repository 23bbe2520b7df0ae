/*
 * Collects log lines in memory, with errors marked "ERROR ", and gives the text back through
 * GetText. A lock on the shared builder keeps appends and reads from several threads apart.
 */
using System;
using System.Text;

public static class Logger
{
    private static readonly StringBuilder text = new StringBuilder();

    public static void Log(string message, string tag = "")
    {
        // Lines look like "12:00:00 [tag] message"; with no tag the brackets stay empty.
        Write("", message, tag);
    }

    public static void LogFormat(string format, string tag, params object[] args)
    {
        // Format arguments go through string.Format, so braces in format must follow its rules.
        Log(string.Format(format, args), tag);
    }

    public static void LogError(string message, string tag = "")
    {
        Write("ERROR ", message, tag);
    }

    public static void LogErrorFormat(string format, string tag, params object[] args)
    {
        LogError(string.Format(format, args), tag);
    }

    public static string GetText()
    {
        lock (text)
        {
            // Returns a copy of everything logged so far.
            return text.ToString();
        }
    }

    private static void Write(string level, string message, string tag)
    {
        // The line is built before taking the lock, so the time is when Write was called.
        string line = string.Format("{0:HH:mm:ss} {1}[{2}] {3}", DateTime.Now, level, tag, message);
        lock (text)
        {
            text.AppendLine(line);
        }
    }
}
