/*
 * Holds the current language as a singleton, saves it in PlayerPrefs and serves translations from
 * the common localization files loaded for it. UniqueAwake picks the saved or configured default
 * language and calls SetLanguage. SetLanguage loads the files, broadcasts OnLocalize to the UI and
 * then raises the Localize event that other managers listen to.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LocalizationManager : BaseGenericSingleton<LocalizationManager>
{
    private const string PLAYER_PREFS_LANGUAGE_KEY = "Language";

    public event EventHandler<LocalizationArgs> Localize;

    [SerializeField]
    protected bool loadLanguageFromPlayerPrevs;

    public Language CurrentLanguage { get; private set; }

    private List<LocalizationFile> commonFiles;

    private void OnLocalize()
    {
        if (Localize != null)
        {
            Localize(this, new LocalizationArgs(CurrentLanguage));
        }
    }

    /// <summary>
    /// Files are searched in load order and the first one holding the key wins. A missing key
    /// yields a new Translation built from the key rather than null.
    /// </summary>
    public LocalizationFile.Translation GetTranslation(string key)
    {
        foreach (var file in commonFiles)
        {
            LocalizationFile.Translation translation;
            if (file.DialogsDictionary.TryGetValue(key, out translation))
            {
                return translation;
            }
        }
        return new LocalizationFile.Translation(key, null, null);
    }

    public string GetTranslationText(string key)
    {
        LocalizationFile.Translation translation = GetTranslation(key);
        return translation.Text;
    }

    public void SetLanguage(Language language)
    {
        CurrentLanguage = language;

        PlayerPrefs.SetInt(PLAYER_PREFS_LANGUAGE_KEY, (int) language);
        commonFiles = ResourcesManager.Instance.LoadCommonLocalizationFiles(language);

        UIRoot.Broadcast("OnLocalize", this);

        OnLocalize();
    }

    protected override void UniqueAwake()
    {
        base.UniqueAwake();

        var defaultLanguage = Configuration.Instance.defaultLanguage;
        Language language;
        if (loadLanguageFromPlayerPrevs)
        {
            // The saved integer is cast back to Language; the configured default is used when
            // nothing was saved.
            var languageValue = PlayerPrefs.GetInt(PLAYER_PREFS_LANGUAGE_KEY, (int)defaultLanguage);
            language = (Language) languageValue;
        }
        else
        {
            language = defaultLanguage;
        }

        SetLanguage(language);
    }

    public class LocalizationArgs : EventArgs
    {
        public LocalizationArgs(Language language)
        {
            Language = language;
        }

        public Language Language { get; private set; }
    }
}
