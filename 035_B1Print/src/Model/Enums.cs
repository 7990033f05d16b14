using System;
using System.Linq;

namespace B1Print.Model
{
    /// <summary>
    /// Conditional statemens that can be performed
    /// </summary>
    public enum SqlStructures
    {
        /// <summary>
        /// No struture
        /// </summary>
        None = 0,

        /// <summary>
        /// Simple if statement
        /// </summary>
        If = 1,
        
        /// <summary>
        /// Simple If Else statement
        /// </summary>
        IfElse = 2,

        /// <summary>
        /// Simple Case statement.
        /// Compare with If
        /// </summary>
        CaseSimple = 3,

        /// <summary>
        /// Simple case advanced statement
        /// Compare with If
        /// </summary>
        CaseAdvanced = 4
    }

    /// <summary>
    /// Account balance age
    /// </summary>
    public enum AccountBalanceAgeMethod
    {
        /// <summary>
        /// PostingDate
        /// </summary>
        Posting = 1,

        /// <summary>
        /// Follow document
        /// </summary>
        Due = 2,

        /// <summary>
        /// Document date
        /// </summary>
        Document = 3
    }

    /// <summary>
    /// Account balance sorting
    /// </summary>
    public enum AccountBalanceSortingMethod
    {
        /// <summary>
        /// By balance ascending
        /// </summary>
        ByBalanceAsc = 0,

        /// <summary>
        /// By balance descending
        /// </summary>
        ByBalanceDesc = 1,

        /// <summary>
        /// By cardcode ascending
        /// </summary>
        ByCardCodeAsc = 2,

        /// <summary>
        /// By cardcode descending
        /// </summary>
        ByCardCodeDesc = 3,

        /// <summary>
        /// By cardname ascending
        /// </summary>
        ByCardNameAsc = 4,

        /// <summary>
        /// By cardname descending
        /// </summary>
        ByCardNameDesc = 5
    }

    /// <summary>
    /// Email body formats
    /// </summary>
    public enum EmailBodyFormat
    {
        /// <summary>
        /// Plain text
        /// </summary>
        PlainText = 1,

        /// <summary>
        /// Html
        /// </summary>
        Html = 2,

        /// <summary>
        /// Undefined
        /// </summary>
        Undefined = 3
    }

    /// <summary>
    /// Email delivery method
    /// </summary>
    public enum EmailDeliveryMethod
    {
        /// <summary>
        /// Pop3 and SMTP server (as the addin deisnged)
        /// </summary>
        Outlook = 1,

        /// <summary>
        /// Direct smtp protocol - no outlook installed
        /// </summary>
        Smtp = 2,

        /// <summary>
        /// Undefined, use Outlook as default (to make it backward compatible)
        /// </summary>
        Undefined = 3,

        /// <summary>
        /// Email server protocol - Using installed Microsoft Exchange server (2010+)
        /// </summary>
        Exchange = 4
    }

    /// <summary>
    /// Type of underlaying table to print - EX: Sales Owner, Employee, User etc
    /// </summary>
    public enum CreateActivityUserType
    {
        /// <summary>
        /// CRM team members = OUSR
        /// </summary>
        User = 1,

        /// <summary>
        /// Employee
        /// </summary>
        Employee
    }

    /// <summary>
    /// Contact Person type to add
    /// </summary>
    public enum CreateActivityContactPersonType
    {
        /// <summary>
        /// No contact person
        /// </summary>
        None = 0,

        /// <summary>
        /// Default contact person
        /// </summary>
        DefaultContactPerson = 1,

        /// <summary>
        /// Document selected contact person
        /// </summary>
        DocumentSelectedContactPerson = 2
    }

    /// <summary>
    /// Show results
    /// </summary>
    public enum ReportActionType
    {
        /// <summary>
        /// Not defined
        /// </summary>
        NotDefined = 0,

        /// <summary>
        /// No action type (search filters): same as NotDefined
        /// </summary>
        None = NotDefined,

        /// <summary>
        /// Show the report
        /// </summary>
        ShowReport = 1,

        /// <summary>
        /// Print the report
        /// </summary>
        PrintReport = 2,

        /// <summary>
        /// Save the report
        /// </summary>
        SaveReport = 3,

        /// <summary>
        /// Email the report
        /// </summary>
        EmailReport = 4,

        /// <summary>
        /// Execute a Sql statement
        /// </summary>
        SqlAction = 5,

        /// <summary>
        /// Execute multiple actions
        /// </summary>
        MultipleActions = 6,

        /// <summary>
        /// Create activity
        /// </summary>
        CreateActivity = 7,

        /// <summary>
        /// Conditional action
        /// </summary>
        ConditionalAction = 8,

        /// <summary>
        /// Create internal message
        /// </summary>
        InternalMessage = 9
    }

    /// <summary>
    /// Report export type
    /// </summary>
    public enum ReportExportType
    {
        /// <summary>
        /// No valid type
        /// Used with mainly reports with sub reports
        /// </summary>
        NoType = 999,

        /// <summary>
        /// Portabel Documnet Format
        /// </summary>
        Pdf = 01,

        /// <summary>
        /// Microsoft Excel
        /// </summary>
        Excel = 02,

        /// <summary>
        /// Microsoft Word
        /// </summary>
        Word = 03,

        /// <summary>
        /// Rich Text Format
        /// </summary>
        Rtf = 04,

        /// <summary>
        /// Comma Separated Values
        /// </summary>
        Csv = 05,

        /// <summary>
        /// Editable Rich Text Format
        /// </summary>
        EditableRtf = 06,

        /// <summary>
        /// Microsoft Excel Record format
        /// </summary>
        ExcelRecord = 07,

        /// <summary>
        /// Hypertext Mackup Language format
        /// </summary>
        Html = 08,

        /// <summary>
        /// Tab-separated strings format
        /// </summary>
        TabSeperatedText = 09,

        /// <summary>
        /// An ASCII text format
        /// </summary>
        Text = 10, 

        /// <summary>
        /// Microsoft Word for Windows
        /// </summary>
        WordForWindows = 11,

        /// <summary>
        /// Extensible Markup Language format
        /// </summary>
        Xml = 12,

        /// <summary>
        /// Used for saving as bitmap
        /// </summary>
        Undefinded = 13
    }
    
    /// <summary>
    /// Predefined reports supported
    /// </summary>
    public enum ReportEvent
    {
        /// <summary>
        /// Mapped to "PrintPreview"
        /// </summary>
        PrintButton = 001,

        /// <summary>
        /// Mapped to "Preview"
        /// </summary>
        PrintPreviewButton = 002,

        /// <summary>
        /// Mapped to "PrintAll"
        /// </summary>
        AddDocument = 003,

        /// <summary>
        /// Print to mail
        /// </summary>
        EmailButton = 004,

        /// <summary>
        /// Export to portable document format (must have pdf viewer etc)
        /// </summary>
        PdfButton = 005,

        /// <summary>
        /// Out standing, deliver documents etc. The IPrint.Core version
        /// </summary>
        DocumentPrinting = 006,

        /// <summary>
        /// Export to MS Doc
        /// </summary>
        WordButton = 007,

        /// <summary>
        /// Export to Excel
        /// </summary>
        ExcelButton = 008,

        /// <summary>
        /// Not used yet
        /// </summary>
        SmsButton = 009,

        /// <summary>
        /// Not used yet
        /// </summary>
        FaxButton = 010
    }

    /// <summary>
    /// Report datasource
    /// </summary>
    public enum ReportDatasource
    {
        /// <summary>
        /// Report datasource And data fields are as in report
        /// </summary>
        AsInReport = 01,

        /// <summary>
        /// Report datasource with server, user, pass from columns in base configuration,
        /// UseCompatibleConnection = False
        /// </summary>
        ThisDatabase,

        /// <summary>
        /// Report datasource with server, user, pass from columns in base configuration,
        /// UseCompatibleConnection = True
        /// </summary>
        ThisDatabaseCompatibleConnection = 3,

        /// <summary>
        /// Report with custom connection properties
        /// </summary>
        CustomConnection = 4,

        /// <summary>
        /// No datasource given (import of a definition without one)
        /// </summary>
        None = 0,

        /// <summary>
        /// The shipped reports read tables in a schema (HANA): the full connection is applied to every table
        /// </summary>
        Table = ThisDatabaseCompatibleConnection,

        /// <summary>
        /// The shipped reports read views of this database (Microsoft SQL Server)
        /// </summary>
        View = ThisDatabase
    }

    /// <summary>
    /// Report viewer.
    /// Internal or external - not in use yet
    /// </summary>
    public enum ReportViewerType
    {
        /// <summary>
        /// Standard Internal viewer
        /// </summary>
        InternalViewer = 01,

        /// <summary>
        /// external viewer, pdf, word, excel etc
        /// </summary>
        ExternalViewer = 02
    }

    /// <summary>
    /// Email to use
    /// </summary>
    public enum RecipientEmailType
    {
        /// <summary>
        /// The field EmailAddress from Business partner table
        /// </summary>
        BpHeader = 01,

        /// <summary>
        /// The field E_mail from ContactEmployee table
        /// </summary>
        SelectedContactPerson,

        /// <summary>
        /// The default contact person on ContactEmployee table
        /// </summary>
        BpDefaultContactPerson,

        /// <summary>
        /// Use contact person email
        /// </summary>
        BpEmailCategory,

        /// <summary>
        /// Use this optioni When reports are sorted on business partner grouping without consolidation
        /// </summary>
        BpConsolidateHeader,

        /// <summary>
        /// Use this optioni When reports are sorted on business partner grouping without consolidation
        /// </summary>
        BpConsolidateDeaultContactPerson,

        /// <summary>
        /// Use contact person email for sorted on business partner grouping without consolidation
        /// </summary>
        BpConsolidateEmailCategory,

        /// <summary>
        /// Use this optioni When reports are sorted on business partner grouping without consolidation
        /// The control will also try to look for other business partners email to use it. This
        /// email field could also be a consolidated email category
        /// </summary>
        BpConsolidateHeaderWithFallBack,

        /// <summary>
        /// Use this optioni When reports are sorted on business partner grouping without consolidation
        /// The control will also try to look for other business partners email to use it. This
        /// email field could also be a consolidated email category
        /// </summary>    
        BpConsolidateDeaultContactPersonWithFallBack,

        /// <summary>
        /// Use this optioni When reports are sorted on business partner grouping without consolidation
        /// The control will also try to look for other business partners email to use it. This
        /// email field could also be a consolidated email category
        /// </summary>        
        BpConsolidateEmailCategoryWithFallBack,

        /// <summary>
        /// Use direct mail
        /// </summary>
        Direct = 99,

        /// <summary>
        /// Undefinded
        /// </summary>
        Undefined = 100
    }

    /// <summary>
    /// CC or Bcc
    /// </summary>
    public enum RecipientType
    {
        /// <summary>
        /// To
        /// </summary>
        To = 01,

        /// <summary>
        /// Cc
        /// </summary>
        Cc,

        /// <summary>
        /// Bcc
        /// </summary>
        Bcc,

        /// <summary>
        /// Direct Mail has this type in report action line
        /// </summary>
        Undefined
    }

    /// <summary>
    /// Send type
    /// </summary>
    public enum EmailSendType
    {
        /// <summary>
        /// Send sigle emails for each recipient
        /// </summary>
        SingleEmail = 01,

        /// <summary>
        /// Send grouped email, one mail to many based on recipient email address
        /// </summary>
        GroupedEmail
    }

    /// <summary>
    /// GroupType for grouping emails
    /// </summary>
    public enum GroupType
    {
        /// <summary>
        /// Group on document level
        /// </summary>
        DocLevel = 01,

        /// <summary>
        /// Group on business partner level no consoledation
        /// </summary>
        BpLevel = 02,

        /// <summary>
        /// Group on business with consoledation
        /// </summary>
        BpLevelWithConsolidation = 03
    }

    /// <summary>
    /// Execution source
    /// </summary>
    public enum ExecutionSource
    {
        /// <summary>
        /// External
        /// </summary>
        External = 00,

        /// <summary>
        /// Direct from form = ok buttn
        /// </summary>
        Window = 01,

        /// <summary>
        /// Run by the add-on without a window (DI versions of the keywords): same as External
        /// </summary>
        Addon = External,

        /// <summary>
        /// Run by the scheduler component: same as External
        /// </summary>
        Scheduler = External
    }

    /// <summary>
    /// External print source
    /// </summary>
    public enum ExternalPrintSource
    {
        /// <summary>
        /// Document window , new button
        /// </summary>
        DocumentPrinting = 00,

        /// <summary>
        /// Account balance preview button
        /// </summary>
        AccountBalancePrinting = 01,

        /// <summary>
        /// Dunning wizard in financials
        /// </summary>
        DunningWizard = 02,

        /// <summary>
        /// Core created the print window. Line selected row
        /// </summary>       
        InternalPrinting = 03,

        /// <summary>
        /// Custom print window
        /// </summary>
        CustomPrinting = 04,

        /// <summary>
        /// Bill of materials from the mass delivery: printed as a document (item tree, key = item code)
        /// </summary>
        BoMPrinting = DocumentPrinting
    }

    /// <summary>
    /// Import result type
    /// </summary>
    public enum ImportResultType
    {
        /// <summary>
        /// Report definition
        /// </summary>
        ReportDefinition = 0,

        /// <summary>
        /// Report action
        /// </summary>
        ReportAction = 1
    }

    /// <summary>
    /// Notification type
    /// </summary>
    public enum NotificationType
    {
        /// <summary>
        /// Success
        /// </summary>
        Success = 001,

        /// <summary>
        /// Warning
        /// </summary>
        Warning = 002,

        /// <summary>
        /// Error
        /// </summary>
        Error = 003,

        /// <summary>
        /// Clear 
        /// </summary>
        Clear = 004
    }

    /// <summary>
    /// Category display filter
    /// </summary>
    public enum CategoryDisplayFilter
    {
        /// <summary>
        /// Show all
        /// </summary>
        ShowAll = 1,

        /// <summary>
        /// Exclude sales
        /// </summary>
        ExcludeSales = 2,

        /// <summary>
        /// Exclude purchase
        /// </summary>
        ExcludePurchase = 3
    }

    /// <summary>
    /// Translation types
    /// </summary>
    public enum TranslationTypes
    {
        /// <summary>
        /// Action email body
        /// </summary>
        ActionEmailBody = 1,

        /// <summary>
        /// ActionEmailSubject
        /// </summary>
        ActionEmailSubject = 2,

        /// <summary>
        /// Action email attachement file template
        /// </summary>
        ActionEmailAttachementFileTemplate = 3,

        /// <summary>
        /// Action save file template
        /// </summary>
        ActionSaveFileTemplate = 4,

        /// <summary>
        /// Undefined = 99
        /// </summary>
        Undefined = 99
    }

    /// <summary>
    /// Report configuration selection.
    /// Specific valie types to enum values 01-64
    /// </summary>
    public enum SelectionType
    {
        /// <summary>
        /// Not defined
        /// </summary>
        NotDefined = 0,

        /// <summary>
        /// CardCode
        /// </summary>
        BusinessPartnerCode = 65,

        /// <summary>
        /// Language
        /// </summary>
        Language,

        /// <summary>
        /// Business partner group
        /// </summary>
        BusinessPartnerGroup,

        /// <summary>
        /// UDF uid 01
        /// </summary>
        UdfUid01,

        /// <summary>
        /// UDF uid 02
        /// </summary>
        UdfUid02,

        /// <summary>
        /// UDF uid 03
        /// </summary>
        UdfUid03,

        /// <summary>
        /// UDF uid 04
        /// </summary>
        UdfUid04,

        /// <summary>
        /// UDF uid 05
        /// </summary>
        UdfUid05,

        /// <summary>
        /// UDF uid 06
        /// </summary>
        UdfUid06,

        /// <summary>
        /// UDF uid 07
        /// </summary>
        UdfUid07,

        /// <summary>
        /// UDF uid 08
        /// </summary>
        UdfUid08,

        /// <summary>
        /// UDF uid 09
        /// </summary>
        UdfUid09,

        /// <summary>
        /// UDF uid 10
        /// </summary>
        UdfUid10,

        /// <summary>
        /// Property 01
        /// </summary>
        Property01 = 01,

        /// <summary>
        /// Property 02
        /// </summary>
        Property02,

        /// <summary>
        /// Property 03
        /// </summary>
        Property03,

        /// <summary>
        /// Property 04
        /// </summary>
        Property04,

        /// <summary>
        /// Property 05
        /// </summary>
        Property05,

        /// <summary>
        /// Property 06
        /// </summary>
        Property06,

        /// <summary>
        /// Property 07
        /// </summary>
        Property07,

        /// <summary>
        /// Property 08
        /// </summary>
        Property08,

        /// <summary>
        /// Property 09
        /// </summary>
        Property09,

        /// <summary>
        /// Property 10
        /// </summary>
        Property10,

        /// <summary>
        /// Property 11
        /// </summary>
        Property11,

        /// <summary>
        /// Property 12
        /// </summary>
        Property12,

        /// <summary>
        /// Property 13
        /// </summary>
        Property13,

        /// <summary>
        /// Property 14
        /// </summary>
        Property14,

        /// <summary>
        /// Property 15
        /// </summary>
        Property15,

        /// <summary>
        /// Property 16
        /// </summary>
        Property16,

        /// <summary>
        /// Property 17
        /// </summary>
        Property17,

        /// <summary>
        /// Property 18
        /// </summary>
        Property18,

        /// <summary>
        /// Property 19
        /// </summary>
        Property19,

        /// <summary>
        /// Property 20
        /// </summary>
        Property20,

        /// <summary>
        /// Property 21
        /// </summary>
        Property21,

        /// <summary>
        /// Property 22
        /// </summary>
        Property22,

        /// <summary>
        /// Property 23
        /// </summary>
        Property23,

        /// <summary>
        /// Property 24
        /// </summary>
        Property24,

        /// <summary>
        /// Property 25
        /// </summary>
        Property25,

        /// <summary>
        /// Property 26
        /// </summary>
        Property26,

        /// <summary>
        /// Property 27
        /// </summary>
        Property27,

        /// <summary>
        /// Property 28
        /// </summary>
        Property28,

        /// <summary>
        /// Property 29
        /// </summary>
        Property29,

        /// <summary>
        /// Property 30
        /// </summary>
        Property30,

        /// <summary>
        /// Property 31
        /// </summary>
        Property31,

        /// <summary>
        /// Property 32
        /// </summary>
        Property32,

        /// <summary>
        /// Property 33
        /// </summary>
        Property33,

        /// <summary>
        /// Property 34
        /// </summary>
        Property34,

        /// <summary>
        /// Property 35
        /// </summary>
        Property35,

        /// <summary>
        /// Property 36
        /// </summary>
        Property36,

        /// <summary>
        /// Property 37
        /// </summary>
        Property37,

        /// <summary>
        /// Property 38
        /// </summary>
        Property38,

        /// <summary>
        /// Property 39
        /// </summary>
        Property39,

        /// <summary>
        /// Property 40
        /// </summary>
        Property40,

        /// <summary>
        /// Property 41
        /// </summary>
        Property41,

        /// <summary>
        /// Property 42
        /// </summary>
        Property42,

        /// <summary>
        /// Property 43
        /// </summary>
        Property43,

        /// <summary>
        /// Property 44
        /// </summary>
        Property44,

        /// <summary>
        /// Property 45
        /// </summary>
        Property45,

        /// <summary>
        /// Property 46
        /// </summary>
        Property46,

        /// <summary>
        /// Property 47
        /// </summary>
        Property47,

        /// <summary>
        /// Property 48
        /// </summary>
        Property48,

        /// <summary>
        /// Property 49
        /// </summary>
        Property49,

        /// <summary>
        /// Property 50
        /// </summary>
        Property50,

        /// <summary>
        /// Property 51
        /// </summary>
        Property51,

        /// <summary>
        /// Property 52
        /// </summary>
        Property52,

        /// <summary>
        /// Property 53
        /// </summary>
        Property53,

        /// <summary>
        /// Property 54
        /// </summary>
        Property54,

        /// <summary>
        /// Property 55
        /// </summary>
        Property55,

        /// <summary>
        /// Property 56
        /// </summary>
        Property56,

        /// <summary>
        /// Property 57
        /// </summary>
        Property57,

        /// <summary>
        /// Property 58
        /// </summary>
        Property58,

        /// <summary>
        /// Property 59
        /// </summary>
        Property59,

        /// <summary>
        /// Property 60
        /// </summary>
        Property60,

        /// <summary>
        /// Property 61
        /// </summary>
        Property61,

        /// <summary>
        /// Property 62
        /// </summary>
        Property62,

        /// <summary>
        /// Property 63
        /// </summary>
        Property63,

        /// <summary>
        /// Property 64
        /// </summary>
        Property64
    }
}
