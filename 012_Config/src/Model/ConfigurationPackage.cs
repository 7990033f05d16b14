/*
 * XML-serializable metadata for a configuration package, under root element Information, plus the
 * options chosen when importing one. The required version is kept as raw text and parsed only on
 * request.
 */
using System;
using System.Xml.Serialization;
using Shared.Model;

namespace Config.Model
{
    [XmlRoot("Information")]
    public class ConfigurationPackageInformation
    {
        /// <summary>
        /// XmlSerializer needs a public parameterless constructor to create the object while
        /// reading XML.
        /// </summary>
        public ConfigurationPackageInformation() { }
        public ConfigurationPackageInformation(
            string creatorName,
            string creatorEmail,
            string creatorWeb,
            string description,
            string requiredB1UpVersionRaw)
        {
            CreatorName = creatorName;
            CreatorEmail = creatorEmail;
            CreatorWeb = creatorWeb;
            Description = description;
            RequiredB1UpVersionRaw = requiredB1UpVersionRaw;
        }

        [XmlElement("CreatorName")]
        public string CreatorName { get; set; }

        [XmlElement("CreatorEmail")]
        public string CreatorEmail { get; set; }

        [XmlElement("CreatorWeb")]
        public string CreatorWeb { get; set; }

        [XmlElement("Description")]
        public string Description { get; set; }

        [XmlElement("RequiredB1UpVersionRaw")]
        public string RequiredB1UpVersionRaw { get; set; }

        public Version GetRequiredVersion()
        {
            // Parses on each call; "4.5.0" gives 4.5.0, while null or malformed text throws
            // instead of returning a default.
            return new Version(RequiredB1UpVersionRaw);
        }
    }

    public class ConfigurationPackageImportOptions
    {
        /// <summary>
        /// Both options are fixed at construction and cannot be changed afterwards.
        /// </summary>
        public ConfigurationPackageImportOptions(bool clearUserSettings, bool assignNewUfUids)
        {
            ClearUserSettings = clearUserSettings;
            AssignNewUfUids = assignNewUfUids;
        }

        public bool ClearUserSettings { get; private set; }

        public bool AssignNewUfUids { get; private set; }
    }
}
