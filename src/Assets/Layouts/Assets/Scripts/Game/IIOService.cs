/*
 * Declares storage access: configuration streams by name, or by path and name, and in-memory
 * profiles keyed by session name.
 */
using System;
using System.IO;

namespace GameLogic
{
    public interface IIOService
    {
        Stream GetConfigByName(String name);
        Stream GetConfigByName(String path, String name);
        void SaveProfile(MemoryStream fs,String sessionName);
        MemoryStream GetProfile(String sessionName);

    }
}
