// Stand-in for Dark Tonic's Master Audio (the MasterAudio class): the static calls the scripts make; nothing is heard, the state they set is kept and what plays is logged in MasterAudio.Played (and Debug.Log).
using System.Collections.Generic;
using UnityEngine;

public static class MasterAudio
{
    /// <summary>Each sound played, in order ("name").</summary>
    public static readonly List<string> Played = new List<string>();

    private static readonly List<string> playing = new List<string>();

    /// <summary>The sounds started and not stopped or faded out.</summary>
    public static IList<string> Playing
    {
        get { return playing.AsReadOnly(); }
    }

    /// <summary>The playlist the music plays from.</summary>
    public static string CurrentPlaylist { get; private set; }

    /// <summary>The volume the playlist was last faded to.</summary>
    public static float PlaylistVolume { get; private set; }

    public static float PlaylistMasterVolume { get; set; }

    public static float MasterVolumeLevel { get; set; }

    static MasterAudio()
    {
        ResetState();
    }

    public static void PlaySound(string sType)
    {
        Played.Add(sType);
        playing.Add(sType);
        Debug.Log("MasterAudio: play " + sType);
    }

    public static void StopAllOfSound(string sType)
    {
        playing.RemoveAll(s => s == sType);
        Debug.Log("MasterAudio: stop " + sType);
    }

    public static void FadeOutAllOfSound(string sType, float fadeTime)
    {
        playing.RemoveAll(s => s == sType);
        Debug.Log("MasterAudio: fade out " + sType + " in " + fadeTime + " s");
    }

    public static void ChangePlaylistByName(string playlistName, bool playFirstClip)
    {
        CurrentPlaylist = playlistName;
        Debug.Log("MasterAudio: playlist " + playlistName);
    }

    public static void FadePlaylistToVolume(float targetVolume, float fadeTime)
    {
        PlaylistVolume = targetVolume;
        Debug.Log("MasterAudio: fade playlist to " + targetVolume + " in " + fadeTime + " s");
    }

    internal static void ResetState()
    {
        Played.Clear();
        playing.Clear();
        CurrentPlaylist = null;
        PlaylistVolume = 1f;
        PlaylistMasterVolume = 1f;
        MasterVolumeLevel = 1f;
    }
}
