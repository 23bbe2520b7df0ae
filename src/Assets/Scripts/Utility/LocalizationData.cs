/*
 * XML shape of localization: Localization, Group and Record elements. Each Record has Key, Audio
 * and Prefab attributes and its text as the value. The lists start empty, so a document without
 * groups or records gives empty lists, not null.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

[XmlRoot("Localization")]
public class LocalizationData
{
    [XmlElement("Group")]
    public List<Group> Groups = new List<Group>();

    public class Group
    {
        [XmlElement("Record")]
        public List<Record> Records = new List<Record>();
    }

    public class Record
    {
        [XmlAttribute]
        public string Key;

        [XmlAttribute]
        public string Audio;

        [XmlAttribute]
        public string Prefab;

        [XmlText]
        public string TextValue;
    }
}
