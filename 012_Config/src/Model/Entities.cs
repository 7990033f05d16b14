/*
 * Plain data holders for plugins and update exclusions. PluginDatabaseInformation carries database
 * connection details, and DatabasePlugin describes a plugin with parsed Version objects.
 * PluginRegistrationXml is the XML registration form of the same plugin data, with versions still
 * as text. ExcludedVersion maps to table @BOY_B1UP_AUE and records one user's dismissed update
 * version, written by AddExcludedVersion and read by ShowForVersion.
 */
using System;
using System.Xml.Serialization;

namespace Config.Model
{
    public class PluginDatabaseInformation
    {
        public string Username { get; set; }
        public string Password { get; set; }
        public string ServerUrl { get; set; }
        public bool TrustedConnection { get; set; }
        public int Timeout { get; set; }

        /// <summary>
        /// Timeout is 30 when the caller omits it.
        /// </summary>
        public PluginDatabaseInformation(string username, string password, string serverUrl, bool trustedConnection,
            int timeout = 30)
        {
            Username = username;
            Password = password;
            ServerUrl = serverUrl;
            TrustedConnection = trustedConnection;
            Timeout = timeout;
        }
    }

    public class DatabasePlugin
    {
        public string Identifier { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string MoreInformation { get; set; }
        public string Dlls { get; set; }
        public Version Version { get; set; }
        public Version ParentMinVersion { get; set; }
        public string PartnerName { get; set; }
        public string PartnerEmail { get; set; }
        public bool IsElderixPlugin { get; set; }
        public bool RequireLicense { get; set; }
        public bool Is64BitPlugin { get; set; }

        public DatabasePlugin(
            string identifier,
            string name,
            string description,
            string moreInformation,
            string dlls,
            Version version,
            Version parentMinVersion,
            string partnerName,
            string partnerEmail,
            bool isElderixPlugin,
            bool requireLicense,
            bool is64BitAddon)
        {
            Identifier = identifier;
            Name = name;
            Description = description;
            MoreInformation = moreInformation;
            Dlls = dlls;
            Version = version;
            ParentMinVersion = parentMinVersion;
            PartnerName = partnerName;
            PartnerEmail = partnerEmail;
            IsElderixPlugin = isElderixPlugin;
            RequireLicense = requireLicense;
            // The constructor parameter is named is64BitAddon but sets Is64BitPlugin.
            Is64BitPlugin = is64BitAddon;
        }
    }

    [SBO.B1Table("@BOY_B1UP_AUE")]
    public class ExcludedVersion : SBO.IB1Object
    {
        [SBO.B1Field(@"U_BOY_USERNAME")]
        public string Username { get; private set; }

        /// <summary>
        /// Stored as text and matched by exact string equality, so the same version must always be
        /// written in the same form.
        /// </summary>
        [SBO.B1Field(@"U_BOY_VERSION")]
        public string Version { get; private set; }

        /// <summary>
        /// Built by AddExcludedVersion from the current username and the license's highest non-beta
        /// version.
        /// </summary>
        public ExcludedVersion(string username, string version)
        {
            Username = username;
            Version = version;
        }

        /// <summary>
        /// An empty constructor lets code create an instance before the field values are filled in,
        /// as generic or reflection-based creation requires.
        /// </summary>
        public ExcludedVersion() { }
    }

    /// <summary>
    /// Uses public fields, which XmlSerializer reads and writes like properties; PluginVersion and
    /// ParentMinVersion stay as strings here, whereas DatabasePlugin holds Version objects.
    /// </summary>
    [XmlRoot("Plugin")]
    public class PluginRegistrationXml
    {
        [XmlElement("PluginIdentifier")]
        public string PluginIdentifier;
        [XmlElement("PluginName")]
        public string PluginName;
        [XmlElement("PluginDescription")]
        public string PluginDescription;
        [XmlElement("PluginMoreInformation")]
        public string PluginMoreInformation;
        [XmlElement("PluginVersion")]
        public string PluginVersion;
        [XmlElement("PluginDlls")]
        public string PluginDlls;
        [XmlElement("PartnerName")]
        public string PartnerName;
        [XmlElement("PartnerEmail")]
        public string PartnerEmail;
        [XmlElement("ParentMinVersion")]
        public string ParentMinVersion;
        /// <summary>
        /// As XML booleans these elements must read true, false, 1 or 0, or deserialization fails.
        /// </summary>
        [XmlElement("IsElderixPlugin")]
        public bool IsElderixPlugin;
        [XmlElement("PluginRequireLicense")]
        public bool PluginRequireLicense;
        [XmlElement("Is64BitPlugin")]
        public bool Is64BitPlugin;
    }
}
