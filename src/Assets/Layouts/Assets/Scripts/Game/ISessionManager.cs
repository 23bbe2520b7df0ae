/*
 * Declares a named session holding string and integer values by name, with explicit save and read
 * calls and a new-session check.
 */
using System;
namespace GameLogic
{
    public interface ISessionManager
    {
        bool startSession(String name);
        bool save();
        bool read();

        String getValue(String name);
        int getIntValue(String name);

        void setValue(String name, String value);
        void setValue(String name, int value);

        bool is_newSession();
    }
}
