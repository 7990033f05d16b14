namespace SBO.UI.Dialogs
{
    /// <summary>
    /// The file filter of an open/save dialog (CommonDialogFunctions.GetFilter). Other spellings
    /// used by the parts share the value of the filter they mean.
    /// </summary>
    public enum CommonDialogFilterTypes
    {
        Xml,
        Txt,
        Csv,
        Pdf,
        Word,
        CrystalReport,
        CrystalReportExportTypes,
        SapSupportedImageTypes,
        ElderixPluginFile,
        All,
        // 029's search customizations are exported to and imported from XML files.
        Backup = Xml,
        // The plug-in administration chooses the plug-in file to register (012 PluginForm.RegisterPlugin).
        DynamicLinkLibraries = ElderixPluginFile,

        xml = Xml, XmlFiles = Xml, XmlDocuments = Xml,
        WordDocument = Word,
        RPTFiles = CrystalReport,
        Pictures = SapSupportedImageTypes, ImageFilesFilter = SapSupportedImageTypes,
        AllFiles = All, AllFilesFilter = All, FilterAll = All,
    }
}
