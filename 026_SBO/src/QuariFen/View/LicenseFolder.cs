namespace SBO.QuariFen.View
{
    /// <summary>
    /// The folders (tabs) of the licence form; each number is the pane its items sit on.
    /// </summary>
    internal enum LicenseFolder
    {
        LicenseData = 1,
        ComponentLicenseData = 2,
    }
}
