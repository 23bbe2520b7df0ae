/*
 * Keeps two on/off switches, one for music and one for sound effects, and applies each as a
 * MasterAudio volume of 1 or 0. Start reads the saved values from PlayerPrefs and applies them
 * without writing them back. The property setters apply and save a value only when it differs from
 * the current one. ChangePlaylist fades the playlist to 0, switches it by name, then fades it to
 * 0.5.
 */
using UnityEngine;

public class AudioManager : BaseGenericSingleton<AudioManager>
{
    public const string MUSIC_KEY = "Music";
    public const string SFX_KEY = "SFX";
    private bool music;
    private bool sound;

    public bool Music
    {
        get
        {
            return music;
        }
        set
        {
            // The equality check skips redundant writes to MasterAudio and PlayerPrefs when a
            // caller assigns the current value again.
            if (music != value)
            {
                SetMusic(value, true);
            }
        }
    }

    public bool Sound
    {
        get
        {
            return sound;
        }
        set
        {
            if (sound != value)
            {
                SetSFX(value, true);
            }
        }
    }

    protected void Start()
    {
        // A missing key reads as 1, so both switches start on when nothing has been saved; save is
        // false because the value already came from storage.
        var music = PlayerPrefs.GetInt(MUSIC_KEY, 1);
        SetMusic(music == 1, false);

        var sound = PlayerPrefs.GetInt(SFX_KEY, 1);
        SetSFX(sound == 1, false);
    }

    public void ChangePlaylist(string playlist)
    {
        MasterAudio.FadePlaylistToVolume(0, 1f);
        MasterAudio.ChangePlaylistByName(playlist, true);
        MasterAudio.FadePlaylistToVolume(0.5f, 1f);
    }

    private void SetMusic(bool value, bool save)
    {
        // The bool becomes a full or zero playlist volume, and the backing field is updated only
        // after the volume and the optional save.
        var number = value ? 1 : 0;
        MasterAudio.PlaylistMasterVolume = number;
        if (save)
        {
            PlayerPrefs.SetInt(MUSIC_KEY, number);
        }
        music = value;
    }

    private void SetSFX(bool value, bool save)
    {
        var number = value ? 1 : 0;
        MasterAudio.MasterVolumeLevel = number;
        if (save)
        {
            PlayerPrefs.SetInt(SFX_KEY, number);
        }
        sound = value;
    }

}
