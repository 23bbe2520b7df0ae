// Stand-in for Dark Tonic's Master Audio (the MasterAudio class): the static calls the scripts make; nothing is heard, the volumes they set are kept and what plays is logged with Debug.Log.
using UnityEngine;

public static class MasterAudio
{
    public static float PlaylistMasterVolume { get; set; }

    public static float MasterVolumeLevel { get; set; }

    static MasterAudio()
    {
        ResetState();
    }

    public static void PlaySound(string sType)
    {
        Debug.Log("MasterAudio: play " + sType);
    }

    public static void StopAllOfSound(string sType)
    {
        Debug.Log("MasterAudio: stop " + sType);
    }

    public static void FadeOutAllOfSound(string sType, float fadeTime)
    {
        Debug.Log("MasterAudio: fade out " + sType + " in " + fadeTime + " s");
    }

    public static void ChangePlaylistByName(string playlistName, bool playFirstClip)
    {
        Debug.Log("MasterAudio: playlist " + playlistName);
    }

    public static void FadePlaylistToVolume(float targetVolume, float fadeTime)
    {
        Debug.Log("MasterAudio: fade playlist to " + targetVolume + " in " + fadeTime + " s");
    }

    internal static void ResetState()
    {
        PlaylistMasterVolume = 1f;
        MasterVolumeLevel = 1f;
    }
}
