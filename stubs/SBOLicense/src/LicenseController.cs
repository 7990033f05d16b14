// Stand-in for the licence-server client library (SBOLicense). It always refuses: no licence or
// component it creates, decrypts or validates is ever valid or active.

using System;
using System.Collections.Generic;
using System.Net;

namespace SBOLicense
{
    /// <summary>
    /// Creates, reads and checks licences. This stand-in has no licence server and no key, so it
    /// refuses everything: each licence it gives or checks ends in a status that is not valid,
    /// with no components, and no component is ever valid. The add-on still starts; only the
    /// licensed parts stay closed.
    /// </summary>
    public static class LicenseController
    {
        private const string RefusedReason = "The licence-server client is a stand-in that refuses every licence";

        /// <summary>The placeholder licence set until the server has answered; it is not valid either.</summary>
        public static License CreateTemporaryValidLicense()
        {
            return CreateRefused(SboLicenseStatus.Invalid, RefusedReason);
        }

        public static License CreateNotValidLicense(string reason)
        {
            return CreateRefused(SboLicenseStatus.Invalid, reason);
        }

        public static License CreateTimeoutLicense(string reason)
        {
            return CreateRefused(SboLicenseStatus.Timeout, reason);
        }

        public static License CreateLicenseDoesNotExistLicense(string reason)
        {
            return CreateRefused(SboLicenseStatus.NotFound, reason);
        }

        /// <summary>Reading a licence needs the server's key, which the stand-in lacks.</summary>
        public static License Decrypt(string encryptedLicense)
        {
            return CreateRefused(SboLicenseStatus.DecryptionFailed, RefusedReason);
        }

        public static License DecryptLicenseData(string encryptedLicense, out List<string> invalidReasons,
                                                 string licenseWasEmptyText, string malformedXmlText,
                                                 string notCorrectSchemaText, string parseErrorText)
        {
            var reason = string.IsNullOrEmpty(encryptedLicense) ? licenseWasEmptyText : parseErrorText;
            invalidReasons = new List<string> { string.Format("{0} ({1})", reason, RefusedReason) };
            return CreateRefused(SboLicenseStatus.DecryptionFailed, reason);
        }

        public static void ValidateLicense(License license, Version version, string productIdentifier, string username,
                                           string installationId, List<string> assignedUsers,
                                           string tooHighVersionText, string maxNumberOfDatabasesExceededText,
                                           string onlyValidFromToText, string userNotAssignedLicenseText,
                                           string invalidCustomerIdText, string invalidProductIdText,
                                           string invalidNumberOfAssignedUsersText)
        {
            Refuse(license, SboLicenseStatus.Invalid, RefusedReason);
        }

        public static void ValidateComponent(LicenseComponent component, bool userHasLicense)
        {
            component.Status = SboLicenseStatus.Invalid;
        }

        public static void SetComponentAsExpired(LicenseComponent component)
        {
            component.Status = SboLicenseStatus.LicenseExpired;
        }

        public static void SetComponentAsInvalidumberOfAssigedUsers(LicenseComponent component)
        {
            component.Status = SboLicenseStatus.InvalidNumberOfUsers;
        }

        public static void SetLicenseAsTimedOut(License license)
        {
            Refuse(license, SboLicenseStatus.Timeout, "The licence server did not answer in time");
        }

        public static void SetLicenseAsFailedByException(Exception exception, License license)
        {
            Refuse(license, SboLicenseStatus.Invalid, exception == null ? RefusedReason : exception.Message);
        }

        public static bool IsComponentValid(string componentIdentifier, License license)
        {
            return false;
        }

        /// <summary>Component activation is a licence-server request; the stand-in has no server.</summary>
        public static HttpWebRequest GetActivateComponentRequest(string productIdentifier, string customerIdentifier,
                                                                 string componentIdentifier, WebProxy proxy)
        {
            throw new NotSupportedException(RefusedReason);
        }

        private static License CreateRefused(SboLicenseStatus status, string reason)
        {
            // A refused licence names no product: it was never read from the server.
            var license = new License { ProductIdentifier = string.Empty, ProductName = string.Empty };
            Refuse(license, status, reason);
            return license;
        }

        private static void Refuse(License license, SboLicenseStatus status, string reason)
        {
            license.Status = status;
            license.InvalidReasonText = string.IsNullOrEmpty(reason) ? RefusedReason : reason;
            license.IsLicenseTemporary = false;
            license.DbValid = true;
            license.Components.Clear();
        }
    }
}
