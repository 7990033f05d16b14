namespace UniversalFunctions.Functions.Macro.Model
{
    /// <summary>
    ///     Values found here:
    ///     1) http://wiki.sdn.sap.com/wiki/display/B1ADDONS/B1WizardBase.PrintAndDeliverReportEvent+Enum
    ///     2) https://api.sap.com/browse?contract=b1client/B1WizardBase&component=B1WizardBase.PrintAndDeliverReportEvent&page=overview
    /// </summary>
    public enum B1PrintAndDeliverReportEvent
    {
        PrintButton = 1,
        PrintPreviewButton = 2,
        AddDocument = 3,
        EmailButton = 4,
        PdfButton = 5,
        DocumentPrinting = 6,
        SmsButton = 7,
        FaxButton = 8,
        ExcelButton = 9,
        WordButton = 10
    }

    public enum ColorType
    {
        ForeColor,
        BackColor
    }

    public enum CommonSendKeys
    {
        /// <summary>
        /// CTRL + SHIFT + F - offers the user to perform a SQL query without the need for typning the SQL
        /// It is a shortcut to the diferent parameter types (Emplo, BP, A/R Invoice, A/R Invoice.Rows, Item etc.) in the Formatted search
        /// </summary>
        FormattedSearch = 1,

        /// <summary>
        /// Key code 27 - Sends the print command to the underlying SAP B1 form
        /// </summary>
        Print = 2
    }

    public enum Case
    {
        Uppercase = 0,
        Lowercase = 1,
        FirstCase = 2
    }
}
