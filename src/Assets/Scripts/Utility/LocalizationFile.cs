/*
 * Reads an XML localization document into a dictionary keyed by record key. The reader constructor
 * deserializes LocalizationData with XmlSerializer and flattens every group's records into one
 * dictionary. The parameterless constructor starts with an empty one. Each Translation holds its
 * text, audio name and prefab name.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;

public class LocalizationFile
{
    public LocalizationFile(TextReader textReader)
    {
        var data = DeserializeLocalizationData(textReader);
        DialogsDictionary = CreateDialogsDictionary(data);
    }

    public LocalizationFile()
    {
        DialogsDictionary = new Dictionary<string, Translation>();
    }

    public Dictionary<string, Translation> DialogsDictionary { get; private set; }

    private Dictionary<string, Translation> CreateDialogsDictionary(LocalizationData data)
    {
        var dialogs = new Dictionary<string, Translation>();
        foreach (var group in data.Groups)
        {
            foreach (var record in group.Records)
            {
                // Indexer assignment means a key that is repeated within or across groups keeps
                // the last record instead of throwing as Add would.
                dialogs[record.Key] = new Translation(record.TextValue, record.Audio, record.Prefab);
            }
        }
        return dialogs;
    }

    private LocalizationData DeserializeLocalizationData(TextReader textReader)
    {
        var serializer = new XmlSerializer(typeof(LocalizationData));
        return (LocalizationData)serializer.Deserialize(textReader);
    }

    public class Translation
    {
        public Translation(string text, string audio, string prefab)
        {
            Audio = audio;
            Prefab = prefab;
            // Literal backslash-n sequences become real line breaks, and null text becomes an
            // empty string.
            Text = text != null ? text.Replace("\\n", "\n") : String.Empty;
        }

        public string Text { get; set; }
        public string Prefab { get; private set; }
        public string Audio { get; private set; }
        public bool HasAudio { get { return !String.IsNullOrEmpty(Audio); } }

        public string GetFormatedText(params object[] parameters)
        {
            // For example, Text "{0} of {1}" with arguments 3 and 5 gives "3 of 5"; a placeholder
            // index beyond the arguments throws FormatException.
            return String.Format(Text, parameters);
        }
    }
}
