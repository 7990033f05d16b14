// Stand-in for the licence-server client library (SBOLicense). It always refuses: no licence or
// component it creates, decrypts or validates is ever valid or active.

namespace SBOLicense
{
    /// <summary>
    /// The state of a licence or licence component: the union of the names the parts use. Names
    /// meaning "valid" share Valid's value and names meaning "not found" share NotFound's, because
    /// LicenseChecker.ConvertSboLicenseStatus maps only Valid and NotFound and the add-on passes it
    /// Active, DoesNotExist and Uninstalled. Every other name has its own value. InitialValue is
    /// the default.
    /// </summary>
    public enum SboLicenseStatus
    {
        InitialValue = 0,

        Valid = 1,
        Active = Valid,
        LicenseIsValid = Valid,
        LicensedComponent = Valid,

        NotFound = 2,
        DoesNotExist = NotFound,
        Uninstalled = NotFound,

        Inactive = 3,
        Retrieved = 4,
        Invalid = 5,
        Timeout = 6,
        LicenseIsUnusable = 7,
        LicenseDoesNotContainAddon = 8,
        DecryptionFailed = 9,
        UserNotAssignedLicense = 10,
        InvalidNumberOfUsers = 11,
        InvalidProductId = 12,
        InvalidCustomerId = 13,
        LicenseExpired = 14,
        InvalidData = 15,
        EXPIRED = 16,
        UnknownUnit_AnnualLicenseServerIssue = 17,
        Demo = 18,
        TrialLicense = 19,
        TrialLicenseExpired = 20,
        Unlicenced = 21,
        BestDemoUsed = 22,
        DemoExpired = 23,
        DemoUsed = 24,
        Expired = 25,
        FileFromFuture = 26,
        NotInstalled = 27,
        Blocked = 28,
        AllreadyUsingUserAssignmentOnComponent = 29,
        InvalidCustomerInformation = 30,
        InvalidLicenseKey = 31,
        InvalidSystemInformation = 32,
        Upgradable = 33,
        ClosedSystem = 34,
        InactiveLicense = 35,
        NoLicenseOrVersion = 36
    }
}
