// Stand-in for the licence-server client library (SBOLicense). It always refuses: no licence or
// component it creates, decrypts or validates is ever valid or active.

using System;
using System.Collections.Generic;

namespace SBOLicense
{
    /// <summary>A licence as the licence server describes it.</summary>
    public class License
    {
        public License()
        {
            Components = new Dictionary<string, LicenseComponent>();
            AdditionalData = new LicenseAdditionalData();
            ValidFrom = DateTime.MinValue;
            ValidTo = DateTime.MinValue;
        }

        public SboLicenseStatus Status { get; set; }

        /// <summary>Why the licence is not valid.</summary>
        public string InvalidReasonText { get; set; }

        /// <summary>True for a placeholder licence used until the server has answered.</summary>
        public bool IsLicenseTemporary { get; set; }

        /// <summary>False when the licence is refused because too many databases use it.</summary>
        public bool DbValid { get; set; }

        public DateTime ValidFrom { get; set; }
        public DateTime ValidTo { get; set; }
        public Version Version { get; set; }

        /// <summary>The newest released version the licence covers; null when unknown.</summary>
        public Version HighestVersionNotInBeta { get; set; }

        public int NumberOfUsers { get; set; }
        public string ProductIdentifier { get; set; }
        public string ProductName { get; set; }
        public bool MaintenanceWarning { get; set; }
        public LicenseAdditionalData AdditionalData { get; private set; }

        /// <summary>The licensed components by product identifier.</summary>
        public IDictionary<string, LicenseComponent> Components { get; private set; }
    }

    public class LicenseAdditionalData
    {
        public LicenseAdditionalData()
        {
            MaintenanceFrom = DateTime.MaxValue;
            MaintenanceTo = DateTime.MaxValue;
        }

        /// <summary>DateTime.MaxValue means no maintenance period.</summary>
        public DateTime MaintenanceFrom { get; set; }

        /// <summary>DateTime.MaxValue means no maintenance end.</summary>
        public DateTime MaintenanceTo { get; set; }
    }
}
