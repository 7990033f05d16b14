// Stand-in for the licence-server client library (SBOLicense). It always refuses: no licence or
// component it creates, decrypts or validates is ever valid or active.

using System;

namespace SBOLicense
{
    /// <summary>A licensed part of the product (a module), with its own period and seats.</summary>
    public class LicenseComponent
    {
        public SboLicenseStatus Status { get; set; }
        public DateTime ValidFrom { get; set; }
        public DateTime ValidTo { get; set; }
        public string ProductIdentifier { get; set; }
        public string ProductName { get; set; }
        public int NumberOfUsers { get; set; }
    }
}
