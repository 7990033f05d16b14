using System;
using System.Resources;

namespace B1Print.IXVONIX
{
    [System.CodeDom.Compiler.GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [System.Diagnostics.DebuggerNonUserCode]
    internal class Translation
    {
        private static System.Resources.ResourceManager resourceMan;

        private static System.Globalization.CultureInfo resourceCulture;

        internal Translation()
        {
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new System.Resources.ResourceManager("B1Print.IXVONIX.Translation", typeof(Translation).Assembly);
                }
                return resourceMan;
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        internal static string AccountBalance
        {
            get
            {
                return ResourceManager.GetString("AccountBalance", resourceCulture);
            }
        }

        internal static string AccountBalanceAgeBy
        {
            get
            {
                return ResourceManager.GetString("AccountBalanceAgeBy", resourceCulture);
            }
        }

        internal static string AccountBalanceSortingMethod
        {
            get
            {
                return ResourceManager.GetString("AccountBalanceSortingMethod", resourceCulture);
            }
        }

        internal static string AccountBalancePreview
        {
            get
            {
                return ResourceManager.GetString("AccountBalancePreview", resourceCulture);
            }
        }

        internal static string AccountBalancePreviewIsDefault
        {
            get
            {
                return ResourceManager.GetString("AccountBalancePreviewIsDefault", resourceCulture);
            }
        }

        internal static string Action
        {
            get
            {
                return ResourceManager.GetString("Action", resourceCulture);
            }
        }

        internal static string ActionToExecute
        {
            get
            {
                return ResourceManager.GetString("ActionToExecute", resourceCulture);
            }
        }

        internal static string ActivitCannotStartOnThePast
        {
            get
            {
                return ResourceManager.GetString("ActivitCannotStartOnThePast", resourceCulture);
            }
        }

        internal static string Activity
        {
            get
            {
                return ResourceManager.GetString("Activity", resourceCulture);
            }
        }

        internal static string AddAndManageSelectionType
        {
            get
            {
                return ResourceManager.GetString("AddAndManageSelectionType", resourceCulture);
            }
        }

        internal static string Addbutton
        {
            get
            {
                return ResourceManager.GetString("Addbutton", resourceCulture);
            }
        }

        internal static string AddInternalLink
        {
            get
            {
                return ResourceManager.GetString("AddInternalLink", resourceCulture);
            }
        }

        internal static string AdditionalAttachments
        {
            get
            {
                return ResourceManager.GetString("AdditionalAttachments", resourceCulture);
            }
        }

        internal static string AdditionalColumns
        {
            get
            {
                return ResourceManager.GetString("AdditionalColumns", resourceCulture);
            }
        }

        internal static string AgeBy
        {
            get
            {
                return ResourceManager.GetString("AgeBy", resourceCulture);
            }
        }

        internal static string AllLinesNeedAConditionResult
        {
            get
            {
                return ResourceManager.GetString("AllLinesNeedAConditionResult", resourceCulture);
            }
        }

        internal static string AllLinesNeedACrystalReport
        {
            get
            {
                return ResourceManager.GetString("AllLinesNeedACrystalReport", resourceCulture);
            }
        }

        internal static string AllLinesNeedAnAction
        {
            get
            {
                return ResourceManager.GetString("AllLinesNeedAnAction", resourceCulture);
            }
        }

        internal static string AllowMultipleSelections
        {
            get
            {
                return ResourceManager.GetString("AllowMultipleSelections", resourceCulture);
            }
        }

        internal static string AllowTheUserToSelectADifferentReportConfigurationWhenRunningMassDelivery
        {
            get
            {
                return ResourceManager.GetString("AllowTheUserToSelectADifferentReportConfigurationWhenRunningMassDelivery", resourceCulture);
            }
        }

        internal static string AreYouSureYouWantToResetAllYourPersonalExchangeCredentials
        {
            get
            {
                return ResourceManager.GetString("AreYouSureYouWantToResetAllYourPersonalExchangeCredentials", resourceCulture);
            }
        }

        internal static string AreYouSureYouWishToApplyTheWizardsData
        {
            get
            {
                return ResourceManager.GetString("AreYouSureYouWishToApplyTheWizardsData", resourceCulture);
            }
        }

        internal static string AreYouSureYouWishToCancelTheWizard
        {
            get
            {
                return ResourceManager.GetString("AreYouSureYouWishToCancelTheWizard", resourceCulture);
            }
        }

        internal static string AreYouSureYouWishToRefreshCache
        {
            get
            {
                return ResourceManager.GetString("AreYouSureYouWishToRefreshCache", resourceCulture);
            }
        }

        internal static string AreYouSureYouWishToRemoveTheSelectedConfiguration
        {
            get
            {
                return ResourceManager.GetString("AreYouSureYouWishToRemoveTheSelectedConfiguration", resourceCulture);
            }
        }

        internal static string AsInReport
        {
            get
            {
                return ResourceManager.GetString("AsInReport", resourceCulture);
            }
        }

        internal static string Assembly
        {
            get
            {
                return ResourceManager.GetString("Assembly", resourceCulture);
            }
        }

        internal static string AssignedTo
        {
            get
            {
                return ResourceManager.GetString("AssignedTo", resourceCulture);
            }
        }

        internal static string AssignNewCode
        {
            get
            {
                return ResourceManager.GetString("AssignNewCode", resourceCulture);
            }
        }

        internal static string AtLeastOneDirectEmailrecipientsAreMissingAnEmail
        {
            get
            {
                return ResourceManager.GetString("AtLeastOneDirectEmailrecipientsAreMissingAnEmail", resourceCulture);
            }
        }

        internal static string AtLeastOneEmailCategoryIsMissingASelection
        {
            get
            {
                return ResourceManager.GetString("AtLeastOneEmailCategoryIsMissingASelection", resourceCulture);
            }
        }

        internal static string AtLeastOneRecipientIsNeeded
        {
            get
            {
                return ResourceManager.GetString("AtLeastOneRecipientIsNeeded", resourceCulture);
            }
        }

        internal static string AtLeastOneReportIsNeeded
        {
            get
            {
                return ResourceManager.GetString("AtLeastOneReportIsNeeded", resourceCulture);
            }
        }

        internal static string AtLeastTwoSubActionsAreNeeded
        {
            get
            {
                return ResourceManager.GetString("AtLeastTwoSubActionsAreNeeded", resourceCulture);
            }
        }

        internal static string AttachDocument
        {
            get
            {
                return ResourceManager.GetString("AttachDocument", resourceCulture);
            }
        }

        internal static string Attachments
        {
            get
            {
                return ResourceManager.GetString("Attachments", resourceCulture);
            }
        }

        internal static string AttachmentTemplate
        {
            get
            {
                return ResourceManager.GetString("AttachmentTemplate", resourceCulture);
            }
        }

        internal static string AttachmentTemplateIsMissing
        {
            get
            {
                return ResourceManager.GetString("AttachmentTemplateIsMissing", resourceCulture);
            }
        }

        internal static string AttachmentType
        {
            get
            {
                return ResourceManager.GetString("AttachmentType", resourceCulture);
            }
        }

        internal static string AvailableActions
        {
            get
            {
                return ResourceManager.GetString("AvailableActions", resourceCulture);
            }
        }

        internal static string B1Print
        {
            get
            {
                return ResourceManager.GetString("B1Print", resourceCulture);
            }
        }

        internal static string B1PrintAccountBalance
        {
            get
            {
                return ResourceManager.GetString("B1PrintAccountBalance", resourceCulture);
            }
        }

        internal static string B1PrintAndDelivery
        {
            get
            {
                return ResourceManager.GetString("B1PrintAndDelivery", resourceCulture);
            }
        }

        internal static string B1PrintAndDeliveryRequireYourCredentials
        {
            get
            {
                return ResourceManager.GetString("B1PrintAndDeliveryRequireYourCredentials", resourceCulture);
            }
        }

        internal static string B1PrintAndDeliveryWasUnableToSendTheMailAsOneOrMoreAddressesWasInvalid
        {
            get
            {
                return ResourceManager.GetString("B1PrintAndDeliveryWasUnableToSendTheMailAsOneOrMoreAddressesWasInvalid", resourceCulture);
            }
        }

        internal static string B1PrintDeliveryCannotHandleDunningWizardsThatAreNotExecutedYet
        {
            get
            {
                return ResourceManager.GetString("B1PrintDeliveryCannotHandleDunningWizardsThatAreNotExecutedYet", resourceCulture);
            }
        }

        internal static string B1PrintReportSelection
        {
            get
            {
                return ResourceManager.GetString("B1PrintReportSelection", resourceCulture);
            }
        }

        internal static string B1PrintStartupWizard
        {
            get
            {
                return ResourceManager.GetString("B1PrintStartupWizard", resourceCulture);
            }
        }

        internal static string Banking
        {
            get
            {
                return ResourceManager.GetString("Banking", resourceCulture);
            }
        }

        internal static string BillOfMaterials
        {
            get
            {
                return ResourceManager.GetString("BillOfMaterials", resourceCulture);
            }
        }

        internal static string Body
        {
            get
            {
                return ResourceManager.GetString("Body", resourceCulture);
            }
        }

        internal static string BodyIsMissing
        {
            get
            {
                return ResourceManager.GetString("BodyIsMissing", resourceCulture);
            }
        }

        internal static string BoMType
        {
            get
            {
                return ResourceManager.GetString("BoMType", resourceCulture);
            }
        }

        internal static string BpDefaultContactPerson
        {
            get
            {
                return ResourceManager.GetString("BpDefaultContactPerson", resourceCulture);
            }
        }

        internal static string BpHeader
        {
            get
            {
                return ResourceManager.GetString("BpHeader", resourceCulture);
            }
        }

        internal static string Branch
        {
            get
            {
                return ResourceManager.GetString("Branch", resourceCulture);
            }
        }

        internal static string BusinessPartnerLevel
        {
            get
            {
                return ResourceManager.GetString("BusinessPartnerLevel", resourceCulture);
            }
        }

        internal static string BusinessPartners
        {
            get
            {
                return ResourceManager.GetString("BusinessPartners", resourceCulture);
            }
        }

        internal static string ByBalanceAsc
        {
            get
            {
                return ResourceManager.GetString("ByBalanceAsc", resourceCulture);
            }
        }

        internal static string ByBalanceDesc
        {
            get
            {
                return ResourceManager.GetString("ByBalanceDesc", resourceCulture);
            }
        }

        internal static string ByCardCodeAsc
        {
            get
            {
                return ResourceManager.GetString("ByCardCodeAsc", resourceCulture);
            }
        }

        internal static string ByCardCodeDesc
        {
            get
            {
                return ResourceManager.GetString("ByCardCodeDesc", resourceCulture);
            }
        }

        internal static string ByCardNameAsc
        {
            get
            {
                return ResourceManager.GetString("ByCardNameAsc", resourceCulture);
            }
        }

        internal static string ByCardNameDesc
        {
            get
            {
                return ResourceManager.GetString("ByCardNameDesc", resourceCulture);
            }
        }

        internal static string Campaign
        {
            get
            {
                return ResourceManager.GetString("Campaign", resourceCulture);
            }
        }

        internal static string CannotExecuteB1PrintAndDeliveryInAddOrUpdateMode
        {
            get
            {
                return ResourceManager.GetString("CannotExecuteB1PrintAndDeliveryInAddOrUpdateMode", resourceCulture);
            }
        }

        internal static string CantDeleteLineSinceItIsInUseInTheFollowingReportActions
        {
            get
            {
                return ResourceManager.GetString("CantDeleteLineSinceItIsInUseInTheFollowingReportActions", resourceCulture);
            }
        }

        internal static string Caption
        {
            get
            {
                return ResourceManager.GetString("Caption", resourceCulture);
            }
        }

        internal static string CardCode
        {
            get
            {
                return ResourceManager.GetString("CardCode", resourceCulture);
            }
        }

        internal static string CategoryOther
        {
            get
            {
                return ResourceManager.GetString("CategoryOther", resourceCulture);
            }
        }

        internal static string CategoryPurchase
        {
            get
            {
                return ResourceManager.GetString("CategoryPurchase", resourceCulture);
            }
        }

        internal static string CategorySales
        {
            get
            {
                return ResourceManager.GetString("CategorySales", resourceCulture);
            }
        }

        internal static string CategoryService
        {
            get
            {
                return ResourceManager.GetString("CategoryService", resourceCulture);
            }
        }

        internal static string Checked
        {
            get
            {
                return ResourceManager.GetString("Checked", resourceCulture);
            }
        }

        internal static string ClearSelection
        {
            get
            {
                return ResourceManager.GetString("ClearSelection", resourceCulture);
            }
        }

        internal static string ClientDeliveryMethod
        {
            get
            {
                return ResourceManager.GetString("ClientDeliveryMethod", resourceCulture);
            }
        }

        internal static string Closed
        {
            get
            {
                return ResourceManager.GetString("Closed", resourceCulture);
            }
        }

        internal static string CodeNameAndDocumentTypeNeedToBeFilled
        {
            get
            {
                return ResourceManager.GetString("CodeNameAndDocumentTypeNeedToBeFilled", resourceCulture);
            }
        }

        internal static string CommonSqlStructures
        {
            get
            {
                return ResourceManager.GetString("CommonSqlStructures", resourceCulture);
            }
        }

        internal static string CompressAttachmentsToZip
        {
            get
            {
                return ResourceManager.GetString("CompressAttachmentsToZip", resourceCulture);
            }
        }

        internal static string ConditionalAction
        {
            get
            {
                return ResourceManager.GetString("ConditionalAction", resourceCulture);
            }
        }

        internal static string ConditionalResult
        {
            get
            {
                return ResourceManager.GetString("ConditionalResult", resourceCulture);
            }
        }

        internal static string ConsolidationBpDefaultContactperson
        {
            get
            {
                return ResourceManager.GetString("ConsolidationBpDefaultContactperson", resourceCulture);
            }
        }

        internal static string ConsolidationBpEmailCategory
        {
            get
            {
                return ResourceManager.GetString("ConsolidationBpEmailCategory", resourceCulture);
            }
        }

        internal static string ConsolidationBpHeader
        {
            get
            {
                return ResourceManager.GetString("ConsolidationBpHeader", resourceCulture);
            }
        }

        internal static string ContactCode
        {
            get
            {
                return ResourceManager.GetString("ContactCode", resourceCulture);
            }
        }

        internal static string Content
        {
            get
            {
                return ResourceManager.GetString("Content", resourceCulture);
            }
        }

        internal static string CouldNotCreateActivity
        {
            get
            {
                return ResourceManager.GetString("CouldNotCreateActivity", resourceCulture);
            }
        }

        internal static string CouldNotDeleteReportConfigurationAsItIsUsedByUniversalFunction
        {
            get
            {
                return ResourceManager.GetString("CouldNotDeleteReportConfigurationAsItIsUsedByUniversalFunction", resourceCulture);
            }
        }

        internal static string CouldNotSaveDuringCloseSinceDataIsNotValid
        {
            get
            {
                return ResourceManager.GetString("CouldNotSaveDuringCloseSinceDataIsNotValid", resourceCulture);
            }
        }

        internal static string CouldNotSendEmail
        {
            get
            {
                return ResourceManager.GetString("CouldNotSendEmail", resourceCulture);
            }
        }

        internal static string CouldNotUpdateBpSelectionSinceNoBpCodeWasEntered
        {
            get
            {
                return ResourceManager.GetString("CouldNotUpdateBpSelectionSinceNoBpCodeWasEntered", resourceCulture);
            }
        }

        internal static string CreateActivity
        {
            get
            {
                return ResourceManager.GetString("CreateActivity", resourceCulture);
            }
        }

        internal static string CreatedActivityWithNumber
        {
            get
            {
                return ResourceManager.GetString("CreatedActivityWithNumber", resourceCulture);
            }
        }

        internal static string CreateInternalMessage
        {
            get
            {
                return ResourceManager.GetString("CreateInternalMessage", resourceCulture);
            }
        }

        internal static string CreatingActivity
        {
            get
            {
                return ResourceManager.GetString("CreatingActivity", resourceCulture);
            }
        }

        internal static string CreatingEmail
        {
            get
            {
                return ResourceManager.GetString("CreatingEmail", resourceCulture);
            }
        }

        internal static string CreatingInternalMessage
        {
            get
            {
                return ResourceManager.GetString("CreatingInternalMessage", resourceCulture);
            }
        }

        internal static string CrystalDefinitionWithThisCodeAlreadyExistsYouCanImportAnyway
        {
            get
            {
                return ResourceManager.GetString("CrystalDefinitionWithThisCodeAlreadyExistsYouCanImportAnyway", resourceCulture);
            }
        }

        internal static string CrystalPathDoesNotExist
        {
            get
            {
                return ResourceManager.GetString("CrystalPathDoesNotExist", resourceCulture);
            }
        }

        internal static string CrystalReportDefinition
        {
            get
            {
                return ResourceManager.GetString("CrystalReportDefinition", resourceCulture);
            }
        }

        internal static string CrystalReportErrorMissingRuntime
        {
            get
            {
                return ResourceManager.GetString("CrystalReportErrorMissingRuntime", resourceCulture);
            }
        }

        internal static string Custom
        {
            get
            {
                return ResourceManager.GetString("Custom", resourceCulture);
            }
        }

        internal static string CustomCategoryNotFound
        {
            get
            {
                return ResourceManager.GetString("CustomCategoryNotFound", resourceCulture);
            }
        }

        internal static string CustomConnection
        {
            get
            {
                return ResourceManager.GetString("CustomConnection", resourceCulture);
            }
        }

        internal static string CustomerEquipmentCard
        {
            get
            {
                return ResourceManager.GetString("CustomerEquipmentCard", resourceCulture);
            }
        }

        internal static string DashDefineNew
        {
            get
            {
                return ResourceManager.GetString("DashDefineNew", resourceCulture);
            }
        }

        internal static string Days
        {
            get
            {
                return ResourceManager.GetString("Days", resourceCulture);
            }
        }

        internal static string DaysFromNow
        {
            get
            {
                return ResourceManager.GetString("DaysFromNow", resourceCulture);
            }
        }

        internal static string DaysFromTriggerDate
        {
            get
            {
                return ResourceManager.GetString("DaysFromTriggerDate", resourceCulture);
            }
        }

        internal static string DefaultAccountBalanceAction
        {
            get
            {
                return ResourceManager.GetString("DefaultAccountBalanceAction", resourceCulture);
            }
        }

        internal static string DefaultAddAction
        {
            get
            {
                return ResourceManager.GetString("DefaultAddAction", resourceCulture);
            }
        }

        internal static string DefaultBPSelection
        {
            get
            {
                return ResourceManager.GetString("DefaultBPSelection", resourceCulture);
            }
        }

        internal static string DefaultDunningWizardAction
        {
            get
            {
                return ResourceManager.GetString("DefaultDunningWizardAction", resourceCulture);
            }
        }

        internal static string DefaultMassDeliveryAction
        {
            get
            {
                return ResourceManager.GetString("DefaultMassDeliveryAction", resourceCulture);
            }
        }

        internal static string DefaultNameForColumn
        {
            get
            {
                return ResourceManager.GetString("DefaultNameForColumn", resourceCulture);
            }
        }

        internal static string DefaultPrinter
        {
            get
            {
                return ResourceManager.GetString("DefaultPrinter", resourceCulture);
            }
        }

        internal static string DefaultTexts
        {
            get
            {
                return ResourceManager.GetString("DefaultTexts", resourceCulture);
            }
        }

        internal static string DeliveryLog
        {
            get
            {
                return ResourceManager.GetString("DeliveryLog", resourceCulture);
            }
        }

        internal static string DidYouKnowThatYouCanRunTheseOnASchedule
        {
            get
            {
                return ResourceManager.GetString("DidYouKnowThatYouCanRunTheseOnASchedule", resourceCulture);
            }
        }

        internal static string DiFieldInfo
        {
            get
            {
                return ResourceManager.GetString("DiFieldInfo", resourceCulture);
            }
        }

        internal static string DirectEmail
        {
            get
            {
                return ResourceManager.GetString("DirectEmail", resourceCulture);
            }
        }

        internal static string DisplayBusinessPartnerWithZeroBalance
        {
            get
            {
                return ResourceManager.GetString("DisplayBusinessPartnerWithZeroBalance", resourceCulture);
            }
        }

        internal static string DisplayingReport
        {
            get
            {
                return ResourceManager.GetString("DisplayingReport", resourceCulture);
            }
        }

        internal static string DisplayReconciledTransactions
        {
            get
            {
                return ResourceManager.GetString("DisplayReconciledTransactions", resourceCulture);
            }
        }

        internal static string DocKey
        {
            get
            {
                return ResourceManager.GetString("DocKey", resourceCulture);
            }
        }

        internal static string Document
        {
            get
            {
                return ResourceManager.GetString("Document", resourceCulture);
            }
        }

        internal static string DocumentDate
        {
            get
            {
                return ResourceManager.GetString("DocumentDate", resourceCulture);
            }
        }

        internal static string DocumentLevel
        {
            get
            {
                return ResourceManager.GetString("DocumentLevel", resourceCulture);
            }
        }

        internal static string DocumentNo
        {
            get
            {
                return ResourceManager.GetString("DocumentNo", resourceCulture);
            }
        }

        internal static string DocumentPrinting
        {
            get
            {
                return ResourceManager.GetString("DocumentPrinting", resourceCulture);
            }
        }

        internal static string DocumentType
        {
            get
            {
                return ResourceManager.GetString("DocumentType", resourceCulture);
            }
        }

        internal static string Domain
        {
            get
            {
                return ResourceManager.GetString("Domain", resourceCulture);
            }
        }

        internal static string DoNothing
        {
            get
            {
                return ResourceManager.GetString("DoNothing", resourceCulture);
            }
        }

        internal static string DoNotReactToAddingDocuments
        {
            get
            {
                return ResourceManager.GetString("DoNotReactToAddingDocuments", resourceCulture);
            }
        }

        internal static string DoNotUseWizard
        {
            get
            {
                return ResourceManager.GetString("DoNotUseWizard", resourceCulture);
            }
        }

        internal static string DoubleClickACellToSelectAFile
        {
            get
            {
                return ResourceManager.GetString("DoubleClickACellToSelectAFile", resourceCulture);
            }
        }

        internal static string DueDate
        {
            get
            {
                return ResourceManager.GetString("DueDate", resourceCulture);
            }
        }

        internal static string DunningWizard
        {
            get
            {
                return ResourceManager.GetString("DunningWizard", resourceCulture);
            }
        }

        internal static string DuplicateNames
        {
            get
            {
                return ResourceManager.GetString("DuplicateNames", resourceCulture);
            }
        }

        internal static string Duration
        {
            get
            {
                return ResourceManager.GetString("Duration", resourceCulture);
            }
        }

        internal static string DurationCannotBeNegative
        {
            get
            {
                return ResourceManager.GetString("DurationCannotBeNegative", resourceCulture);
            }
        }

        internal static string Edit
        {
            get
            {
                return ResourceManager.GetString("Edit", resourceCulture);
            }
        }

        internal static string Editor
        {
            get
            {
                return ResourceManager.GetString("Editor", resourceCulture);
            }
        }

        internal static string Email
        {
            get
            {
                return ResourceManager.GetString("Email", resourceCulture);
            }
        }

        internal static string EmailAccountBalanceAttachment
        {
            get
            {
                return ResourceManager.GetString("EmailAccountBalanceAttachment", resourceCulture);
            }
        }

        internal static string EmailAccountBalanceBody
        {
            get
            {
                return ResourceManager.GetString("EmailAccountBalanceBody", resourceCulture);
            }
        }

        internal static string EmailAccountBalanceSubject
        {
            get
            {
                return ResourceManager.GetString("EmailAccountBalanceSubject", resourceCulture);
            }
        }

        internal static string EmailBcc
        {
            get
            {
                return ResourceManager.GetString("EmailBcc", resourceCulture);
            }
        }

        internal static string EmailButton
        {
            get
            {
                return ResourceManager.GetString("EmailButton", resourceCulture);
            }
        }

        internal static string EmailCategory
        {
            get
            {
                return ResourceManager.GetString("EmailCategory", resourceCulture);
            }
        }

        internal static string EmailCc
        {
            get
            {
                return ResourceManager.GetString("EmailCc", resourceCulture);
            }
        }

        internal static string EmailCompleted
        {
            get
            {
                return ResourceManager.GetString("EmailCompleted", resourceCulture);
            }
        }

        internal static string EmailDocumentAttachment
        {
            get
            {
                return ResourceManager.GetString("EmailDocumentAttachment", resourceCulture);
            }
        }

        internal static string EmailDocumentBody
        {
            get
            {
                return ResourceManager.GetString("EmailDocumentBody", resourceCulture);
            }
        }

        internal static string EmailDocumentSubject
        {
            get
            {
                return ResourceManager.GetString("EmailDocumentSubject", resourceCulture);
            }
        }

        internal static string EmailDunningWizardAttachment
        {
            get
            {
                return ResourceManager.GetString("EmailDunningWizardAttachment", resourceCulture);
            }
        }

        internal static string EmailDunningWizardBody
        {
            get
            {
                return ResourceManager.GetString("EmailDunningWizardBody", resourceCulture);
            }
        }

        internal static string EmailDunningWizardSubject
        {
            get
            {
                return ResourceManager.GetString("EmailDunningWizardSubject", resourceCulture);
            }
        }

        internal static string Emailing
        {
            get
            {
                return ResourceManager.GetString("Emailing", resourceCulture);
            }
        }

        internal static string EmailingReport
        {
            get
            {
                return ResourceManager.GetString("EmailingReport", resourceCulture);
            }
        }

        internal static string EmailReport
        {
            get
            {
                return ResourceManager.GetString("EmailReport", resourceCulture);
            }
        }

        internal static string EmailTo
        {
            get
            {
                return ResourceManager.GetString("EmailTo", resourceCulture);
            }
        }

        internal static string EmailToCcBcc
        {
            get
            {
                return ResourceManager.GetString("EmailToCcBcc", resourceCulture);
            }
        }

        internal static string EmailToUse
        {
            get
            {
                return ResourceManager.GetString("EmailToUse", resourceCulture);
            }
        }

        internal static string Employee
        {
            get
            {
                return ResourceManager.GetString("Employee", resourceCulture);
            }
        }

        internal static string ErrorCorruptedOutlook
        {
            get
            {
                return ResourceManager.GetString("ErrorCorruptedOutlook", resourceCulture);
            }
        }

        internal static string ErrorDuringEmailPleaseCheckErrorWindow
        {
            get
            {
                return ResourceManager.GetString("ErrorDuringEmailPleaseCheckErrorWindow", resourceCulture);
            }
        }

        internal static string ErrorDuringExecution
        {
            get
            {
                return ResourceManager.GetString("ErrorDuringExecution", resourceCulture);
            }
        }

        internal static string ErrorDuringImportOf
        {
            get
            {
                return ResourceManager.GetString("ErrorDuringImportOf", resourceCulture);
            }
        }

        internal static string ErrorDuringImportOfActionContinueImport
        {
            get
            {
                return ResourceManager.GetString("ErrorDuringImportOfActionContinueImport", resourceCulture);
            }
        }

        internal static string ErrorDuringValidation
        {
            get
            {
                return ResourceManager.GetString("ErrorDuringValidation", resourceCulture);
            }
        }

        internal static string ErrorGettingParameters
        {
            get
            {
                return ResourceManager.GetString("ErrorGettingParameters", resourceCulture);
            }
        }

        internal static string ErrorLog
        {
            get
            {
                return ResourceManager.GetString("ErrorLog", resourceCulture);
            }
        }

        internal static string ErrorMissingDotNetIntegration
        {
            get
            {
                return ResourceManager.GetString("ErrorMissingDotNetIntegration", resourceCulture);
            }
        }

        internal static string ErrorNoFileSelected
        {
            get
            {
                return ResourceManager.GetString("ErrorNoFileSelected", resourceCulture);
            }
        }

        internal static string ErrorRunningWizard
        {
            get
            {
                return ResourceManager.GetString("ErrorRunningWizard", resourceCulture);
            }
        }

        internal static string ErrorTheFormThatOpenedTheWindowHasBeenClosed
        {
            get
            {
                return ResourceManager.GetString("ErrorTheFormThatOpenedTheWindowHasBeenClosed", resourceCulture);
            }
        }

        internal static string ErrorUpdatingSelectionOrder
        {
            get
            {
                return ResourceManager.GetString("ErrorUpdatingSelectionOrder", resourceCulture);
            }
        }

        internal static string EveryWeekday
        {
            get
            {
                return ResourceManager.GetString("EveryWeekday", resourceCulture);
            }
        }

        internal static string Excel
        {
            get
            {
                return ResourceManager.GetString("Excel", resourceCulture);
            }
        }

        internal static string ExcelButton
        {
            get
            {
                return ResourceManager.GetString("ExcelButton", resourceCulture);
            }
        }

        internal static string Exchange
        {
            get
            {
                return ResourceManager.GetString("Exchange", resourceCulture);
            }
        }

        internal static string Exchange2007SP1
        {
            get
            {
                return ResourceManager.GetString("Exchange2007SP1", resourceCulture);
            }
        }

        internal static string Exchange2010
        {
            get
            {
                return ResourceManager.GetString("Exchange2010", resourceCulture);
            }
        }

        internal static string Exchange2010SP1
        {
            get
            {
                return ResourceManager.GetString("Exchange2010SP1", resourceCulture);
            }
        }

        internal static string Exchange2013
        {
            get
            {
                return ResourceManager.GetString("Exchange2013", resourceCulture);
            }
        }

        internal static string Exchange2013SP1
        {
            get
            {
                return ResourceManager.GetString("Exchange2013SP1", resourceCulture);
            }
        }

        internal static string ExchangeConfigIsMissing
        {
            get
            {
                return ResourceManager.GetString("ExchangeConfigIsMissing", resourceCulture);
            }
        }

        internal static string ExchangeConfigWasNotFound
        {
            get
            {
                return ResourceManager.GetString("ExchangeConfigWasNotFound", resourceCulture);
            }
        }

        internal static string ExchangeCredentials
        {
            get
            {
                return ResourceManager.GetString("ExchangeCredentials", resourceCulture);
            }
        }

        internal static string ExchangeVersion
        {
            get
            {
                return ResourceManager.GetString("ExchangeVersion", resourceCulture);
            }
        }

        internal static string ExcludeCanceledAndCancelationMarketingDocuments
        {
            get
            {
                return ResourceManager.GetString("ExcludeCanceledAndCancelationMarketingDocuments", resourceCulture);
            }
        }

        internal static string Execute_and
        {
            get
            {
                return ResourceManager.GetString("Execute_and", resourceCulture);
            }
        }

        internal static string Executed
        {
            get
            {
                return ResourceManager.GetString("Executed", resourceCulture);
            }
        }

        internal static string ExecutedAndEmailed
        {
            get
            {
                return ResourceManager.GetString("ExecutedAndEmailed", resourceCulture);
            }
        }

        internal static string ExecutedAndPrinted
        {
            get
            {
                return ResourceManager.GetString("ExecutedAndPrinted", resourceCulture);
            }
        }

        internal static string ExecutedAndPrintedWizard
        {
            get
            {
                return ResourceManager.GetString("ExecutedAndPrintedWizard", resourceCulture);
            }
        }

        internal static string ExecutedAndPrintPreviewed
        {
            get
            {
                return ResourceManager.GetString("ExecutedAndPrintPreviewed", resourceCulture);
            }
        }

        internal static string ExecutedAndSaved
        {
            get
            {
                return ResourceManager.GetString("ExecutedAndSaved", resourceCulture);
            }
        }

        internal static string FaxButton
        {
            get
            {
                return ResourceManager.GetString("FaxButton", resourceCulture);
            }
        }

        internal static string FieldIsMissingAValue
        {
            get
            {
                return ResourceManager.GetString("FieldIsMissingAValue", resourceCulture);
            }
        }

        internal static string FileDoesNotExist
        {
            get
            {
                return ResourceManager.GetString("FileDoesNotExist", resourceCulture);
            }
        }

        internal static string FileName
        {
            get
            {
                return ResourceManager.GetString("FileName", resourceCulture);
            }
        }

        internal static string FileTemplate
        {
            get
            {
                return ResourceManager.GetString("FileTemplate", resourceCulture);
            }
        }

        internal static string FileTemplateIsMissing
        {
            get
            {
                return ResourceManager.GetString("FileTemplateIsMissing", resourceCulture);
            }
        }

        internal static string FileType
        {
            get
            {
                return ResourceManager.GetString("FileType", resourceCulture);
            }
        }

        internal static string Filter
        {
            get
            {
                return ResourceManager.GetString("Filter", resourceCulture);
            }
        }

        internal static string FormatAdditionalColumns
        {
            get
            {
                return ResourceManager.GetString("FormatAdditionalColumns", resourceCulture);
            }
        }

        internal static string FormType
        {
            get
            {
                return ResourceManager.GetString("FormType", resourceCulture);
            }
        }

        internal static string FromEmail
        {
            get
            {
                return ResourceManager.GetString("FromEmail", resourceCulture);
            }
        }

        internal static string FromPage
        {
            get
            {
                return ResourceManager.GetString("FromPage", resourceCulture);
            }
        }

        internal static string GeneratingReportPleaseWait
        {
            get
            {
                return ResourceManager.GetString("GeneratingReportPleaseWait", resourceCulture);
            }
        }

        internal static string GenerationComplete
        {
            get
            {
                return ResourceManager.GetString("GenerationComplete", resourceCulture);
            }
        }

        internal static string GettingReportToUse
        {
            get
            {
                return ResourceManager.GetString("GettingReportToUse", resourceCulture);
            }
        }

        internal static string GoldenArrowNotEnabledForInternalDocuments
        {
            get
            {
                return ResourceManager.GetString("GoldenArrowNotEnabledForInternalDocuments", resourceCulture);
            }
        }

        internal static string GroupEmails
        {
            get
            {
                return ResourceManager.GetString("GroupEmails", resourceCulture);
            }
        }

        internal static string HelpNotFound
        {
            get
            {
                return ResourceManager.GetString("HelpNotFound", resourceCulture);
            }
        }

        internal static string High
        {
            get
            {
                return ResourceManager.GetString("High", resourceCulture);
            }
        }

        internal static string Hours
        {
            get
            {
                return ResourceManager.GetString("Hours", resourceCulture);
            }
        }

        internal static string Html
        {
            get
            {
                return ResourceManager.GetString("Html", resourceCulture);
            }
        }

        internal static string IgnoreMissingAttachments
        {
            get
            {
                return ResourceManager.GetString("IgnoreMissingAttachments", resourceCulture);
            }
        }

        internal static string IgnoreProperties
        {
            get
            {
                return ResourceManager.GetString("IgnoreProperties", resourceCulture);
            }
        }

        internal static string IgnoreSqlDistinct
        {
            get
            {
                return ResourceManager.GetString("IgnoreSqlDistinct", resourceCulture);
            }
        }

        internal static string ImportLanguageDataFile
        {
            get
            {
                return ResourceManager.GetString("ImportLanguageDataFile", resourceCulture);
            }
        }

        internal static string ImportSelectedConfigurations
        {
            get
            {
                return ResourceManager.GetString("ImportSelectedConfigurations", resourceCulture);
            }
        }

        internal static string Inactive
        {
            get
            {
                return ResourceManager.GetString("Inactive", resourceCulture);
            }
        }

        internal static string IncludeBusinessPartnersWithZeroBalance
        {
            get
            {
                return ResourceManager.GetString("IncludeBusinessPartnersWithZeroBalance", resourceCulture);
            }
        }

        internal static string IncludeDocumentsAlreadyHandledByB1PrintDelivery
        {
            get
            {
                return ResourceManager.GetString("IncludeDocumentsAlreadyHandledByB1PrintDelivery", resourceCulture);
            }
        }

        internal static string IncludeDocumentsAlreadyPrinted
        {
            get
            {
                return ResourceManager.GetString("IncludeDocumentsAlreadyPrinted", resourceCulture);
            }
        }

        internal static string IncommingPayments
        {
            get
            {
                return ResourceManager.GetString("IncommingPayments", resourceCulture);
            }
        }

        internal static string IncorrectNumberOfCopies
        {
            get
            {
                return ResourceManager.GetString("IncorrectNumberOfCopies", resourceCulture);
            }
        }

        internal static string Internal
        {
            get
            {
                return ResourceManager.GetString("Internal", resourceCulture);
            }
        }

        internal static string InternalMessage
        {
            get
            {
                return ResourceManager.GetString("InternalMessage", resourceCulture);
            }
        }

        internal static string InternalNumberFrom
        {
            get
            {
                return ResourceManager.GetString("InternalNumberFrom", resourceCulture);
            }
        }

        internal static string InternalPrint
        {
            get
            {
                return ResourceManager.GetString("InternalPrint", resourceCulture);
            }
        }

        internal static string Inventory
        {
            get
            {
                return ResourceManager.GetString("Inventory", resourceCulture);
            }
        }

        internal static string InventoryTransferRequest
        {
            get
            {
                return ResourceManager.GetString("InventoryTransferRequest", resourceCulture);
            }
        }

        internal static string ItIsNotAllowedToHaveSameTypeSubActionAsParentAction
        {
            get
            {
                return ResourceManager.GetString("ItIsNotAllowedToHaveSameTypeSubActionAsParentAction", resourceCulture);
            }
        }

        internal static string LanguageId
        {
            get
            {
                return ResourceManager.GetString("LanguageId", resourceCulture);
            }
        }

        internal static string Link
        {
            get
            {
                return ResourceManager.GetString("Link", resourceCulture);
            }
        }

        internal static string LinkDescription
        {
            get
            {
                return ResourceManager.GetString("LinkDescription", resourceCulture);
            }
        }

        internal static string LinkDocument
        {
            get
            {
                return ResourceManager.GetString("LinkDocument", resourceCulture);
            }
        }

        internal static string LinkTitle
        {
            get
            {
                return ResourceManager.GetString("LinkTitle", resourceCulture);
            }
        }

        internal static string ListOfReportActions
        {
            get
            {
                return ResourceManager.GetString("ListOfReportActions", resourceCulture);
            }
        }

        internal static string Low
        {
            get
            {
                return ResourceManager.GetString("Low", resourceCulture);
            }
        }

        internal static string ManageExchangeServer
        {
            get
            {
                return ResourceManager.GetString("ManageExchangeServer", resourceCulture);
            }
        }

        internal static string ManageSmtp
        {
            get
            {
                return ResourceManager.GetString("ManageSmtp", resourceCulture);
            }
        }

        internal static string MapFormForDynamicSyntax
        {
            get
            {
                return ResourceManager.GetString("MapFormForDynamicSyntax", resourceCulture);
            }
        }

        internal static string MappingDone
        {
            get
            {
                return ResourceManager.GetString("MappingDone", resourceCulture);
            }
        }

        internal static string MarkDocumentsAsPrinted
        {
            get
            {
                return ResourceManager.GetString("MarkDocumentsAsPrinted", resourceCulture);
            }
        }

        internal static string MassDelivery
        {
            get
            {
                return ResourceManager.GetString("MassDelivery", resourceCulture);
            }
        }

        internal static string MassDeliveryConfiguration
        {
            get
            {
                return ResourceManager.GetString("MassDeliveryConfiguration", resourceCulture);
            }
        }

        internal static string MassDeliveryInUse
        {
            get
            {
                return ResourceManager.GetString("MassDeliveryInUse", resourceCulture);
            }
        }

        internal static string MassDeliveryPreview
        {
            get
            {
                return ResourceManager.GetString("MassDeliveryPreview", resourceCulture);
            }
        }

        internal static string MassDeliverySqlVariablesWizard
        {
            get
            {
                return ResourceManager.GetString("MassDeliverySqlVariablesWizard", resourceCulture);
            }
        }

        internal static string Meeting
        {
            get
            {
                return ResourceManager.GetString("Meeting", resourceCulture);
            }
        }

        internal static string Message
        {
            get
            {
                return ResourceManager.GetString("Message", resourceCulture);
            }
        }

        internal static string Minutes
        {
            get
            {
                return ResourceManager.GetString("Minutes", resourceCulture);
            }
        }

        internal static string MissingCrystalReports
        {
            get
            {
                return ResourceManager.GetString("MissingCrystalReports", resourceCulture);
            }
        }

        internal static string MissingReportActions
        {
            get
            {
                return ResourceManager.GetString("MissingReportActions", resourceCulture);
            }
        }

        internal static string MoreCredentialsIsNeeded
        {
            get
            {
                return ResourceManager.GetString("MoreCredentialsIsNeeded", resourceCulture);
            }
        }

        internal static string MultipleActions
        {
            get
            {
                return ResourceManager.GetString("MultipleActions", resourceCulture);
            }
        }

        internal static string NameIsMissing
        {
            get
            {
                return ResourceManager.GetString("NameIsMissing", resourceCulture);
            }
        }

        internal static string NoActionWasRecordedDueToNotImplementedAtTheTimeOfTheLog
        {
            get
            {
                return ResourceManager.GetString("NoActionWasRecordedDueToNotImplementedAtTheTimeOfTheLog", resourceCulture);
            }
        }

        internal static string NoActiveAccountBalanceReportConfigurationsDetected
        {
            get
            {
                return ResourceManager.GetString("NoActiveAccountBalanceReportConfigurationsDetected", resourceCulture);
            }
        }

        internal static string NoAttachment
        {
            get
            {
                return ResourceManager.GetString("NoAttachment", resourceCulture);
            }
        }

        internal static string NoConfigurationsSelected
        {
            get
            {
                return ResourceManager.GetString("NoConfigurationsSelected", resourceCulture);
            }
        }

        internal static string NoneOfTheProperties
        {
            get
            {
                return ResourceManager.GetString("NoneOfTheProperties", resourceCulture);
            }
        }

        internal static string NoReportsFound
        {
            get
            {
                return ResourceManager.GetString("NoReportsFound", resourceCulture);
            }
        }

        internal static string Normal
        {
            get
            {
                return ResourceManager.GetString("Normal", resourceCulture);
            }
        }

        internal static string NoSelectionOrderPresentPleaseCreate
        {
            get
            {
                return ResourceManager.GetString("NoSelectionOrderPresentPleaseCreate", resourceCulture);
            }
        }

        internal static string NoSharedFolderDefined
        {
            get
            {
                return ResourceManager.GetString("NoSharedFolderDefined", resourceCulture);
            }
        }

        internal static string NoSubjectProvided
        {
            get
            {
                return ResourceManager.GetString("NoSubjectProvided", resourceCulture);
            }
        }

        internal static string NotChecked
        {
            get
            {
                return ResourceManager.GetString("NotChecked", resourceCulture);
            }
        }

        internal static string Note
        {
            get
            {
                return ResourceManager.GetString("Note", resourceCulture);
            }
        }

        internal static string NumberOfCopiesCouldNotBeDetermined
        {
            get
            {
                return ResourceManager.GetString("NumberOfCopiesCouldNotBeDetermined", resourceCulture);
            }
        }

        internal static string NumberOfErrorsOccured
        {
            get
            {
                return ResourceManager.GetString("NumberOfErrorsOccured", resourceCulture);
            }
        }

        internal static string NumberOfResults
        {
            get
            {
                return ResourceManager.GetString("NumberOfResults", resourceCulture);
            }
        }

        internal static string ObjectId
        {
            get
            {
                return ResourceManager.GetString("ObjectId", resourceCulture);
            }
        }

        internal static string OneOrMoreActionsDoesNotExists
        {
            get
            {
                return ResourceManager.GetString("OneOrMoreActionsDoesNotExists", resourceCulture);
            }
        }

        internal static string OneOrMoreRowsAreMissingAType
        {
            get
            {
                return ResourceManager.GetString("OneOrMoreRowsAreMissingAType", resourceCulture);
            }
        }

        internal static string OneOrMoreTypeAreUsedMoreThanOnce
        {
            get
            {
                return ResourceManager.GetString("OneOrMoreTypeAreUsedMoreThanOnce", resourceCulture);
            }
        }

        internal static string OneOrMoreUdfTypesAreMissingAnUdfUid
        {
            get
            {
                return ResourceManager.GetString("OneOrMoreUdfTypesAreMissingAnUdfUid", resourceCulture);
            }
        }

        internal static string OnlyDocumetsStillToBePrinted
        {
            get
            {
                return ResourceManager.GetString("OnlyDocumetsStillToBePrinted", resourceCulture);
            }
        }

        internal static string OpenDesigner
        {
            get
            {
                return ResourceManager.GetString("OpenDesigner", resourceCulture);
            }
        }

        internal static string OpenFileAfterGeneration
        {
            get
            {
                return ResourceManager.GetString("OpenFileAfterGeneration", resourceCulture);
            }
        }

        internal static string OpenOnly
        {
            get
            {
                return ResourceManager.GetString("OpenOnly", resourceCulture);
            }
        }

        internal static string OpportunityName
        {
            get
            {
                return ResourceManager.GetString("OpportunityName", resourceCulture);
            }
        }

        internal static string Options
        {
            get
            {
                return ResourceManager.GetString("Options", resourceCulture);
            }
        }

        internal static string OrderByCondition
        {
            get
            {
                return ResourceManager.GetString("OrderByCondition", resourceCulture);
            }
        }

        internal static string OriginalWindowWasClosedSoUnableToEmail
        {
            get
            {
                return ResourceManager.GetString("OriginalWindowWasClosedSoUnableToEmail", resourceCulture);
            }
        }

        internal static string Other
        {
            get
            {
                return ResourceManager.GetString("Other", resourceCulture);
            }
        }

        internal static string OutgoingPayments
        {
            get
            {
                return ResourceManager.GetString("OutgoingPayments", resourceCulture);
            }
        }

        internal static string Outlook
        {
            get
            {
                return ResourceManager.GetString("Outlook", resourceCulture);
            }
        }

        internal static string ParametersUpdatedSucessfully
        {
            get
            {
                return ResourceManager.GetString("ParametersUpdatedSucessfully", resourceCulture);
            }
        }

        internal static string ParentMassDeliveryWindowWasClosedCancellingExecution
        {
            get
            {
                return ResourceManager.GetString("ParentMassDeliveryWindowWasClosedCancellingExecution", resourceCulture);
            }
        }

        internal static string ParentWindowWasClosed
        {
            get
            {
                return ResourceManager.GetString("ParentWindowWasClosed", resourceCulture);
            }
        }

        internal static string PartiallyDelivered
        {
            get
            {
                return ResourceManager.GetString("PartiallyDelivered", resourceCulture);
            }
        }

        internal static string PartiallyExecuted
        {
            get
            {
                return ResourceManager.GetString("PartiallyExecuted", resourceCulture);
            }
        }

        internal static string PartiallyPicked
        {
            get
            {
                return ResourceManager.GetString("PartiallyPicked", resourceCulture);
            }
        }

        internal static string Path
        {
            get
            {
                return ResourceManager.GetString("Path", resourceCulture);
            }
        }

        internal static string PathToFile
        {
            get
            {
                return ResourceManager.GetString("PathToFile", resourceCulture);
            }
        }

        internal static string Payments
        {
            get
            {
                return ResourceManager.GetString("Payments", resourceCulture);
            }
        }

        internal static string Pdf
        {
            get
            {
                return ResourceManager.GetString("Pdf", resourceCulture);
            }
        }

        internal static string PdfButton
        {
            get
            {
                return ResourceManager.GetString("PdfButton", resourceCulture);
            }
        }

        internal static string Personal
        {
            get
            {
                return ResourceManager.GetString("Personal", resourceCulture);
            }
        }

        internal static string PhoneCall
        {
            get
            {
                return ResourceManager.GetString("PhoneCall", resourceCulture);
            }
        }

        internal static string Picked
        {
            get
            {
                return ResourceManager.GetString("Picked", resourceCulture);
            }
        }

        internal static string Picker
        {
            get
            {
                return ResourceManager.GetString("Picker", resourceCulture);
            }
        }

        internal static string Picklist
        {
            get
            {
                return ResourceManager.GetString("Picklist", resourceCulture);
            }
        }

        internal static string PlainText
        {
            get
            {
                return ResourceManager.GetString("PlainText", resourceCulture);
            }
        }

        internal static string PLD
        {
            get
            {
                return ResourceManager.GetString("PLD", resourceCulture);
            }
        }

        internal static string PleaseCheckDatabaseInformationBeforeProceeding
        {
            get
            {
                return ResourceManager.GetString("PleaseCheckDatabaseInformationBeforeProceeding", resourceCulture);
            }
        }

        internal static string PleaseInputAToDate
        {
            get
            {
                return ResourceManager.GetString("PleaseInputAToDate", resourceCulture);
            }
        }

        internal static string PleaseProvideALinkTitleAndALinkDescription
        {
            get
            {
                return ResourceManager.GetString("PleaseProvideALinkTitleAndALinkDescription", resourceCulture);
            }
        }

        internal static string PleaseProvideANameForTheAttachment
        {
            get
            {
                return ResourceManager.GetString("PleaseProvideANameForTheAttachment", resourceCulture);
            }
        }

        internal static string PleaseProvideAnEmail
        {
            get
            {
                return ResourceManager.GetString("PleaseProvideAnEmail", resourceCulture);
            }
        }

        internal static string PleaseSelectACustomConnectionToUse
        {
            get
            {
                return ResourceManager.GetString("PleaseSelectACustomConnectionToUse", resourceCulture);
            }
        }

        internal static string PleaseSelectAReportConfiguration
        {
            get
            {
                return ResourceManager.GetString("PleaseSelectAReportConfiguration", resourceCulture);
            }
        }

        internal static string PleaseSelectARow
        {
            get
            {
                return ResourceManager.GetString("PleaseSelectARow", resourceCulture);
            }
        }

        internal static string PleaseSelectDocumentAndAction
        {
            get
            {
                return ResourceManager.GetString("PleaseSelectDocumentAndAction", resourceCulture);
            }
        }

        internal static string Port
        {
            get
            {
                return ResourceManager.GetString("Port", resourceCulture);
            }
        }

        internal static string PostingDate
        {
            get
            {
                return ResourceManager.GetString("PostingDate", resourceCulture);
            }
        }

        internal static string PostingDateFrom
        {
            get
            {
                return ResourceManager.GetString("PostingDateFrom", resourceCulture);
            }
        }

        internal static string PreparingSQL
        {
            get
            {
                return ResourceManager.GetString("PreparingSQL", resourceCulture);
            }
        }

        internal static string Preview
        {
            get
            {
                return ResourceManager.GetString("Preview", resourceCulture);
            }
        }

        internal static string PreviewBeforeExecution
        {
            get
            {
                return ResourceManager.GetString("PreviewBeforeExecution", resourceCulture);
            }
        }

        internal static string Print
        {
            get
            {
                return ResourceManager.GetString("Print", resourceCulture);
            }
        }

        internal static string PrintButton
        {
            get
            {
                return ResourceManager.GetString("PrintButton", resourceCulture);
            }
        }

        internal static string PrintedOnPrinterCopies
        {
            get
            {
                return ResourceManager.GetString("PrintedOnPrinterCopies", resourceCulture);
            }
        }

        internal static string PrintFromPageCouldNotBeDeterminedBasedOnPleaseCheckTheConfiguration
        {
            get
            {
                return ResourceManager.GetString("PrintFromPageCouldNotBeDeterminedBasedOnPleaseCheckTheConfiguration", resourceCulture);
            }
        }

        internal static string PrintingComplete
        {
            get
            {
                return ResourceManager.GetString("PrintingComplete", resourceCulture);
            }
        }

        internal static string PrintingReport
        {
            get
            {
                return ResourceManager.GetString("PrintingReport", resourceCulture);
            }
        }

        internal static string PrintPreview
        {
            get
            {
                return ResourceManager.GetString("PrintPreview", resourceCulture);
            }
        }

        internal static string PrintPreviewButton
        {
            get
            {
                return ResourceManager.GetString("PrintPreviewButton", resourceCulture);
            }
        }

        internal static string PrintReport
        {
            get
            {
                return ResourceManager.GetString("PrintReport", resourceCulture);
            }
        }

        internal static string PrintToPageCouldNotBeDeterminedBasedOnPleaseCheckTheConfiguration
        {
            get
            {
                return ResourceManager.GetString("PrintToPageCouldNotBeDeterminedBasedOnPleaseCheckTheConfiguration", resourceCulture);
            }
        }

        internal static string Priority
        {
            get
            {
                return ResourceManager.GetString("Priority", resourceCulture);
            }
        }

        internal static string Production
        {
            get
            {
                return ResourceManager.GetString("Production", resourceCulture);
            }
        }

        internal static string ProductionOrder
        {
            get
            {
                return ResourceManager.GetString("ProductionOrder", resourceCulture);
            }
        }

        internal static string PurchasingAP
        {
            get
            {
                return ResourceManager.GetString("PurchasingAP", resourceCulture);
            }
        }

        internal static string Recipients
        {
            get
            {
                return ResourceManager.GetString("Recipients", resourceCulture);
            }
        }

        internal static string RecommendedWizard
        {
            get
            {
                return ResourceManager.GetString("RecommendedWizard", resourceCulture);
            }
        }

        internal static string RefreshCache
        {
            get
            {
                return ResourceManager.GetString("RefreshCache", resourceCulture);
            }
        }

        internal static string RefreshOfCacheCompleted
        {
            get
            {
                return ResourceManager.GetString("RefreshOfCacheCompleted", resourceCulture);
            }
        }

        internal static string RefreshParameters
        {
            get
            {
                return ResourceManager.GetString("RefreshParameters", resourceCulture);
            }
        }

        internal static string Released
        {
            get
            {
                return ResourceManager.GetString("Released", resourceCulture);
            }
        }

        internal static string ReleasedOnly
        {
            get
            {
                return ResourceManager.GetString("ReleasedOnly", resourceCulture);
            }
        }

        internal static string Remarks
        {
            get
            {
                return ResourceManager.GetString("Remarks", resourceCulture);
            }
        }

        internal static string Reminder
        {
            get
            {
                return ResourceManager.GetString("Reminder", resourceCulture);
            }
        }

        internal static string ReminderPeriod
        {
            get
            {
                return ResourceManager.GetString("ReminderPeriod", resourceCulture);
            }
        }

        internal static string ReportAction
        {
            get
            {
                return ResourceManager.GetString("ReportAction", resourceCulture);
            }
        }

        internal static string ReportActionOverrideOption
        {
            get
            {
                return ResourceManager.GetString("ReportActionOverrideOption", resourceCulture);
            }
        }

        internal static string ReportActionWithThisCodeAllreadyExist
        {
            get
            {
                return ResourceManager.GetString("ReportActionWithThisCodeAllreadyExist", resourceCulture);
            }
        }

        internal static string ReportActionWithThisCodeAllreadyExistYouCanImportAnyway
        {
            get
            {
                return ResourceManager.GetString("ReportActionWithThisCodeAllreadyExistYouCanImportAnyway", resourceCulture);
            }
        }

        internal static string ReportConfiguration
        {
            get
            {
                return ResourceManager.GetString("ReportConfiguration", resourceCulture);
            }
        }

        internal static string ReportFileDoesNotExist
        {
            get
            {
                return ResourceManager.GetString("ReportFileDoesNotExist", resourceCulture);
            }
        }

        internal static string ReportIsMissing
        {
            get
            {
                return ResourceManager.GetString("ReportIsMissing", resourceCulture);
            }
        }

        internal static string ReportOptions
        {
            get
            {
                return ResourceManager.GetString("ReportOptions", resourceCulture);
            }
        }

        internal static string ReportSelection
        {
            get
            {
                return ResourceManager.GetString("ReportSelection", resourceCulture);
            }
        }

        internal static string ReportSelectionOrderManager
        {
            get
            {
                return ResourceManager.GetString("ReportSelectionOrderManager", resourceCulture);
            }
        }

        internal static string ResetPersonalExchangeCredentials
        {
            get
            {
                return ResourceManager.GetString("ResetPersonalExchangeCredentials", resourceCulture);
            }
        }

        internal static string Rtf
        {
            get
            {
                return ResourceManager.GetString("Rtf", resourceCulture);
            }
        }

        internal static string Sales
        {
            get
            {
                return ResourceManager.GetString("Sales", resourceCulture);
            }
        }

        internal static string SalesAR
        {
            get
            {
                return ResourceManager.GetString("SalesAR", resourceCulture);
            }
        }

        internal static string SalesOpportunities
        {
            get
            {
                return ResourceManager.GetString("SalesOpportunities", resourceCulture);
            }
        }

        internal static string SalesOpportunity
        {
            get
            {
                return ResourceManager.GetString("SalesOpportunity", resourceCulture);
            }
        }

        internal static string SaveAccountBalanceFile
        {
            get
            {
                return ResourceManager.GetString("SaveAccountBalanceFile", resourceCulture);
            }
        }

        internal static string SaveAsDraft
        {
            get
            {
                return ResourceManager.GetString("SaveAsDraft", resourceCulture);
            }
        }

        internal static string SaveAsDraftAndDisplay
        {
            get
            {
                return ResourceManager.GetString("SaveAsDraftAndDisplay", resourceCulture);
            }
        }

        internal static string SaveAsFile
        {
            get
            {
                return ResourceManager.GetString("SaveAsFile", resourceCulture);
            }
        }

        internal static string SaveDocumentFile
        {
            get
            {
                return ResourceManager.GetString("SaveDocumentFile", resourceCulture);
            }
        }

        internal static string SavedParameters
        {
            get
            {
                return ResourceManager.GetString("SavedParameters", resourceCulture);
            }
        }

        internal static string SaveDunningWizardFile
        {
            get
            {
                return ResourceManager.GetString("SaveDunningWizardFile", resourceCulture);
            }
        }

        internal static string SaveReport
        {
            get
            {
                return ResourceManager.GetString("SaveReport", resourceCulture);
            }
        }

        internal static string SavingReport
        {
            get
            {
                return ResourceManager.GetString("SavingReport", resourceCulture);
            }
        }

        internal static string Schedule
        {
            get
            {
                return ResourceManager.GetString("Schedule", resourceCulture);
            }
        }

        internal static string Schedules
        {
            get
            {
                return ResourceManager.GetString("Schedules", resourceCulture);
            }
        }

        internal static string SelectBusinessPartners
        {
            get
            {
                return ResourceManager.GetString("SelectBusinessPartners", resourceCulture);
            }
        }

        internal static string SelectDocument
        {
            get
            {
                return ResourceManager.GetString("SelectDocument", resourceCulture);
            }
        }

        internal static string SelectedContactPerson
        {
            get
            {
                return ResourceManager.GetString("SelectedContactPerson", resourceCulture);
            }
        }

        internal static string SelectionType
        {
            get
            {
                return ResourceManager.GetString("SelectionType", resourceCulture);
            }
        }

        internal static string SelectMasDelivery
        {
            get
            {
                return ResourceManager.GetString("SelectMasDelivery", resourceCulture);
            }
        }

        internal static string SelectPrinter
        {
            get
            {
                return ResourceManager.GetString("SelectPrinter", resourceCulture);
            }
        }

        internal static string SelectReportAction
        {
            get
            {
                return ResourceManager.GetString("SelectReportAction", resourceCulture);
            }
        }

        internal static string SelectReportConfiguration
        {
            get
            {
                return ResourceManager.GetString("SelectReportConfiguration", resourceCulture);
            }
        }

        internal static string SendDirectly
        {
            get
            {
                return ResourceManager.GetString("SendDirectly", resourceCulture);
            }
        }

        internal static string SendEmail
        {
            get
            {
                return ResourceManager.GetString("SendEmail", resourceCulture);
            }
        }

        internal static string SendTestEmailTo
        {
            get
            {
                return ResourceManager.GetString("SendTestEmailTo", resourceCulture);
            }
        }

        internal static string Server
        {
            get
            {
                return ResourceManager.GetString("Server", resourceCulture);
            }
        }

        internal static string ServerDeliveryMethod
        {
            get
            {
                return ResourceManager.GetString("ServerDeliveryMethod", resourceCulture);
            }
        }

        internal static string Service
        {
            get
            {
                return ResourceManager.GetString("Service", resourceCulture);
            }
        }

        internal static string ServiceCall
        {
            get
            {
                return ResourceManager.GetString("ServiceCall", resourceCulture);
            }
        }

        internal static string ServiceContract
        {
            get
            {
                return ResourceManager.GetString("ServiceContract", resourceCulture);
            }
        }

        internal static string SetDatabaseInformation
        {
            get
            {
                return ResourceManager.GetString("SetDatabaseInformation", resourceCulture);
            }
        }

        internal static string Setup
        {
            get
            {
                return ResourceManager.GetString("Setup", resourceCulture);
            }
        }

        internal static string SharedFolder
        {
            get
            {
                return ResourceManager.GetString("SharedFolder", resourceCulture);
            }
        }

        internal static string SharedFolderIsNotValid
        {
            get
            {
                return ResourceManager.GetString("SharedFolderIsNotValid", resourceCulture);
            }
        }

        internal static string SharedFolderLocation
        {
            get
            {
                return ResourceManager.GetString("SharedFolderLocation", resourceCulture);
            }
        }

        internal static string ShowAccountBalanceMenuitemUnderBusinessPartners
        {
            get
            {
                return ResourceManager.GetString("ShowAccountBalanceMenuitemUnderBusinessPartners", resourceCulture);
            }
        }

        internal static string ShowAsAOptionInTheMassDeliveryForm
        {
            get
            {
                return ResourceManager.GetString("ShowAsAOptionInTheMassDeliveryForm", resourceCulture);
            }
        }

        internal static string ShowDeliveries
        {
            get
            {
                return ResourceManager.GetString("ShowDeliveries", resourceCulture);
            }
        }

        internal static string ShowErrors
        {
            get
            {
                return ResourceManager.GetString("ShowErrors", resourceCulture);
            }
        }

        internal static string ShowInExternalViewer
        {
            get
            {
                return ResourceManager.GetString("ShowInExternalViewer", resourceCulture);
            }
        }

        internal static string ShowInInternalViewer
        {
            get
            {
                return ResourceManager.GetString("ShowInInternalViewer", resourceCulture);
            }
        }

        internal static string ShowMassDeliveryMenuitemUnderBanking
        {
            get
            {
                return ResourceManager.GetString("ShowMassDeliveryMenuitemUnderBanking", resourceCulture);
            }
        }

        internal static string ShowMassDeliveryMenuitemUnderPurchasing
        {
            get
            {
                return ResourceManager.GetString("ShowMassDeliveryMenuitemUnderPurchasing", resourceCulture);
            }
        }

        internal static string ShowMassDeliveryMenuitemUnderSales
        {
            get
            {
                return ResourceManager.GetString("ShowMassDeliveryMenuitemUnderSales", resourceCulture);
            }
        }

        internal static string ShowMassDeliveryMenuitemUnderSalesOpportunities
        {
            get
            {
                return ResourceManager.GetString("ShowMassDeliveryMenuitemUnderSalesOpportunities", resourceCulture);
            }
        }

        internal static string ShowMassDeliveryMenuitemUnderService
        {
            get
            {
                return ResourceManager.GetString("ShowMassDeliveryMenuitemUnderService", resourceCulture);
            }
        }

        internal static string ShowReport
        {
            get
            {
                return ResourceManager.GetString("ShowReport", resourceCulture);
            }
        }

        internal static string ShowReportHaveNoAdditionalSettings
        {
            get
            {
                return ResourceManager.GetString("ShowReportHaveNoAdditionalSettings", resourceCulture);
            }
        }

        internal static string SMSbutton
        {
            get
            {
                return ResourceManager.GetString("SMSbutton", resourceCulture);
            }
        }

        internal static string Smtp
        {
            get
            {
                return ResourceManager.GetString("Smtp", resourceCulture);
            }
        }

        internal static string SmtpConfigIsMissing
        {
            get
            {
                return ResourceManager.GetString("SmtpConfigIsMissing", resourceCulture);
            }
        }

        internal static string SmtpConfigWasNotFound
        {
            get
            {
                return ResourceManager.GetString("SmtpConfigWasNotFound", resourceCulture);
            }
        }

        internal static string SmtpFromEmailIsMissing
        {
            get
            {
                return ResourceManager.GetString("SmtpFromEmailIsMissing", resourceCulture);
            }
        }

        internal static string SmtpServerIsMissing
        {
            get
            {
                return ResourceManager.GetString("SmtpServerIsMissing", resourceCulture);
            }
        }

        internal static string Solution
        {
            get
            {
                return ResourceManager.GetString("Solution", resourceCulture);
            }
        }

        internal static string SolutionsKnowledgeBase
        {
            get
            {
                return ResourceManager.GetString("SolutionsKnowledgeBase", resourceCulture);
            }
        }

        internal static string SQL
        {
            get
            {
                return ResourceManager.GetString("SQL", resourceCulture);
            }
        }

        internal static string SQLAction
        {
            get
            {
                return ResourceManager.GetString("SQLAction", resourceCulture);
            }
        }

        internal static string SqlCondition
        {
            get
            {
                return ResourceManager.GetString("SqlCondition", resourceCulture);
            }
        }

        internal static string SQLIsMissing
        {
            get
            {
                return ResourceManager.GetString("SQLIsMissing", resourceCulture);
            }
        }

        internal static string SQLReturnedNoData
        {
            get
            {
                return ResourceManager.GetString("SQLReturnedNoData", resourceCulture);
            }
        }

        internal static string SqlVariables
        {
            get
            {
                return ResourceManager.GetString("SqlVariables", resourceCulture);
            }
        }

        internal static string SSL
        {
            get
            {
                return ResourceManager.GetString("SSL", resourceCulture);
            }
        }

        internal static string Start
        {
            get
            {
                return ResourceManager.GetString("Start", resourceCulture);
            }
        }

        internal static string StartDate
        {
            get
            {
                return ResourceManager.GetString("StartDate", resourceCulture);
            }
        }

        internal static string StartingMapping
        {
            get
            {
                return ResourceManager.GetString("StartingMapping", resourceCulture);
            }
        }

        internal static string StartingMapping1
        {
            get
            {
                return ResourceManager.GetString("StartingMapping1", resourceCulture);
            }
        }

        internal static string StartTime
        {
            get
            {
                return ResourceManager.GetString("StartTime", resourceCulture);
            }
        }

        internal static string StartupWizardWelcome1
        {
            get
            {
                return ResourceManager.GetString("StartupWizardWelcome1", resourceCulture);
            }
        }

        internal static string StartupWizardWelcome2
        {
            get
            {
                return ResourceManager.GetString("StartupWizardWelcome2", resourceCulture);
            }
        }

        internal static string Status
        {
            get
            {
                return ResourceManager.GetString("Status", resourceCulture);
            }
        }

        internal static string SubActions
        {
            get
            {
                return ResourceManager.GetString("SubActions", resourceCulture);
            }
        }

        internal static string Subject
        {
            get
            {
                return ResourceManager.GetString("Subject", resourceCulture);
            }
        }

        internal static string SubjectBodyAndAttachmentByPressingTheSmallGlobeInTheField
        {
            get
            {
                return ResourceManager.GetString("SubjectBodyAndAttachmentByPressingTheSmallGlobeInTheField", resourceCulture);
            }
        }

        internal static string SubjectIsMissing
        {
            get
            {
                return ResourceManager.GetString("SubjectIsMissing", resourceCulture);
            }
        }

        internal static string SubReportParameterWarning
        {
            get
            {
                return ResourceManager.GetString("SubReportParameterWarning", resourceCulture);
            }
        }

        internal static string Symptom
        {
            get
            {
                return ResourceManager.GetString("Symptom", resourceCulture);
            }
        }

        internal static string Table
        {
            get
            {
                return ResourceManager.GetString("Table", resourceCulture);
            }
        }

        internal static string Task
        {
            get
            {
                return ResourceManager.GetString("Task", resourceCulture);
            }
        }

        internal static string Template
        {
            get
            {
                return ResourceManager.GetString("Template", resourceCulture);
            }
        }

        internal static string TestExchange
        {
            get
            {
                return ResourceManager.GetString("TestExchange", resourceCulture);
            }
        }

        internal static string TestSelectedSMTP
        {
            get
            {
                return ResourceManager.GetString("TestSelectedSMTP", resourceCulture);
            }
        }

        internal static string TestSMTP
        {
            get
            {
                return ResourceManager.GetString("TestSMTP", resourceCulture);
            }
        }

        internal static string TheCustomMassDeliveryDoesNotExist
        {
            get
            {
                return ResourceManager.GetString("TheCustomMassDeliveryDoesNotExist", resourceCulture);
            }
        }

        internal static string TheCustomMassDeliveryIsAlreadyInUse
        {
            get
            {
                return ResourceManager.GetString("TheCustomMassDeliveryIsAlreadyInUse", resourceCulture);
            }
        }

        internal static string TheCustomReportConnectionWithCodeNoLongerExist
        {
            get
            {
                return ResourceManager.GetString("TheCustomReportConnectionWithCodeNoLongerExist", resourceCulture);
            }
        }

        internal static string TheFollowingDataIsMissing
        {
            get
            {
                return ResourceManager.GetString("TheFollowingDataIsMissing", resourceCulture);
            }
        }

        internal static string TheLanguageDataFileYouSelectedForImportIsInvalid
        {
            get
            {
                return ResourceManager.GetString("TheLanguageDataFileYouSelectedForImportIsInvalid", resourceCulture);
            }
        }

        internal static string ThereAreNoMassDeliveryConfigurationsOfTypeCustom
        {
            get
            {
                return ResourceManager.GetString("ThereAreNoMassDeliveryConfigurationsOfTypeCustom", resourceCulture);
            }
        }

        internal static string ThereIsNoActiveB1PrintDeliveryReportConfigurationsForThisTypePleaseCreateAConfiguration
        {
            get
            {
                return ResourceManager.GetString("ThereIsNoActiveB1PrintDeliveryReportConfigurationsForThisTypePleaseCreateAConfiguration", resourceCulture);
            }
        }

        internal static string ThisAttachmentIsMandatory
        {
            get
            {
                return ResourceManager.GetString("ThisAttachmentIsMandatory", resourceCulture);
            }
        }

        internal static string ThisConfigurationIsUsedByAScheduleWithTheName0TheConfigurationCannotBeDeletedUntilItIsNoLongerInUse
        {
            get
            {
                return ResourceManager.GetString("ThisConfigurationIsUsedByAScheduleWithTheName0TheConfigurationCannotBeDeletedUntilItIsNoLongerInUse", resourceCulture);
            }
        }

        internal static string ThisDatabase
        {
            get
            {
                return ResourceManager.GetString("ThisDatabase", resourceCulture);
            }
        }

        internal static string ThisDatabaseCompatibleConnection
        {
            get
            {
                return ResourceManager.GetString("ThisDatabaseCompatibleConnection", resourceCulture);
            }
        }

        internal static string ThisWillAlsoRemoveAnyLayoutSelections
        {
            get
            {
                return ResourceManager.GetString("ThisWillAlsoRemoveAnyLayoutSelections", resourceCulture);
            }
        }

        internal static string TipIfMultiLanguageSupportIsActivateItIsPossibleToTranslate
        {
            get
            {
                return ResourceManager.GetString("TipIfMultiLanguageSupportIsActivateItIsPossibleToTranslate", resourceCulture);
            }
        }

        internal static string TipIfNoPrinterIsSelectedTheDefaultPrinterWillBeUsed
        {
            get
            {
                return ResourceManager.GetString("TipIfNoPrinterIsSelectedTheDefaultPrinterWillBeUsed", resourceCulture);
            }
        }

        internal static string TLS
        {
            get
            {
                return ResourceManager.GetString("TLS", resourceCulture);
            }
        }

        internal static string ToDate
        {
            get
            {
                return ResourceManager.GetString("ToDate", resourceCulture);
            }
        }

        internal static string ToGetMoreOptionsPleaseUpgradeTheCrystalReportLayout
        {
            get
            {
                return ResourceManager.GetString("ToGetMoreOptionsPleaseUpgradeTheCrystalReportLayout", resourceCulture);
            }
        }

        internal static string ToPage
        {
            get
            {
                return ResourceManager.GetString("ToPage", resourceCulture);
            }
        }

        internal static string ToSubjectAttachments
        {
            get
            {
                return ResourceManager.GetString("ToSubjectAttachments", resourceCulture);
            }
        }

        internal static string TotalLC
        {
            get
            {
                return ResourceManager.GetString("TotalLC", resourceCulture);
            }
        }

        internal static string Type
        {
            get
            {
                return ResourceManager.GetString("Type", resourceCulture);
            }
        }

        internal static string UdfUid
        {
            get
            {
                return ResourceManager.GetString("UdfUid", resourceCulture);
            }
        }

        internal static string UdfValue
        {
            get
            {
                return ResourceManager.GetString("UdfValue", resourceCulture);
            }
        }

        internal static string UIFormTypeIsRequired
        {
            get
            {
                return ResourceManager.GetString("UIFormTypeIsRequired", resourceCulture);
            }
        }

        internal static string UiItemInfo
        {
            get
            {
                return ResourceManager.GetString("UiItemInfo", resourceCulture);
            }
        }

        internal static string UnableToRemoveSinceItIsInUse
        {
            get
            {
                return ResourceManager.GetString("UnableToRemoveSinceItIsInUse", resourceCulture);
            }
        }

        internal static string UpdateDataBeforeProceeding
        {
            get
            {
                return ResourceManager.GetString("UpdateDataBeforeProceeding", resourceCulture);
            }
        }

        internal static string UpdatingParametersPleaseWait
        {
            get
            {
                return ResourceManager.GetString("UpdatingParametersPleaseWait", resourceCulture);
            }
        }

        internal static string UseAuthentication
        {
            get
            {
                return ResourceManager.GetString("UseAuthentication", resourceCulture);
            }
        }

        internal static string UseDeliveryLog
        {
            get
            {
                return ResourceManager.GetString("UseDeliveryLog", resourceCulture);
            }
        }

        internal static string UseErrorLog
        {
            get
            {
                return ResourceManager.GetString("UseErrorLog", resourceCulture);
            }
        }

        internal static string UseExchange2013CompatiableOutlookSendMethod
        {
            get
            {
                return ResourceManager.GetString("UseExchange2013CompatiableOutlookSendMethod", resourceCulture);
            }
        }

        internal static string UsePrinterDialog
        {
            get
            {
                return ResourceManager.GetString("UsePrinterDialog", resourceCulture);
            }
        }

        internal static string User
        {
            get
            {
                return ResourceManager.GetString("User", resourceCulture);
            }
        }

        internal static string UserCanceledPrinterSelectionAbortingPrinting
        {
            get
            {
                return ResourceManager.GetString("UserCanceledPrinterSelectionAbortingPrinting", resourceCulture);
            }
        }

        internal static string UsersToSendTo
        {
            get
            {
                return ResourceManager.GetString("UsersToSendTo", resourceCulture);
            }
        }

        internal static string UserThatTriggerTheReportAction
        {
            get
            {
                return ResourceManager.GetString("UserThatTriggerTheReportAction", resourceCulture);
            }
        }

        internal static string ViewerType
        {
            get
            {
                return ResourceManager.GetString("ViewerType", resourceCulture);
            }
        }

        internal static string WelcomeToTheB1PrintAndDeliveryWizard
        {
            get
            {
                return ResourceManager.GetString("WelcomeToTheB1PrintAndDeliveryWizard", resourceCulture);
            }
        }

        internal static string WhereCondition
        {
            get
            {
                return ResourceManager.GetString("WhereCondition", resourceCulture);
            }
        }

        internal static string WhichLayoutDesignerWouldYouLikeToOpen
        {
            get
            {
                return ResourceManager.GetString("WhichLayoutDesignerWouldYouLikeToOpen", resourceCulture);
            }
        }

        internal static string WithConsolidation
        {
            get
            {
                return ResourceManager.GetString("WithConsolidation", resourceCulture);
            }
        }

        internal static string WithFallback
        {
            get
            {
                return ResourceManager.GetString("WithFallback", resourceCulture);
            }
        }

        internal static string WizardCompletedPleaseVerifyConfigurations
        {
            get
            {
                return ResourceManager.GetString("WizardCompletedPleaseVerifyConfigurations", resourceCulture);
            }
        }

        internal static string Word
        {
            get
            {
                return ResourceManager.GetString("Word", resourceCulture);
            }
        }

        internal static string WordButton
        {
            get
            {
                return ResourceManager.GetString("WordButton", resourceCulture);
            }
        }

        internal static string WorkWithTheFollowingDocuments
        {
            get
            {
                return ResourceManager.GetString("WorkWithTheFollowingDocuments", resourceCulture);
            }
        }

        internal static string YouAreNotAllowedToManageSelectionTypeWhileInUpdateMode
        {
            get
            {
                return ResourceManager.GetString("YouAreNotAllowedToManageSelectionTypeWhileInUpdateMode", resourceCulture);
            }
        }

        internal static string YouAreTryingToImportALanguageDataFileToAPleaseSelectAValidLanguageDataFileForthe
        {
            get
            {
                return ResourceManager.GetString("YouAreTryingToImportALanguageDataFileToAPleaseSelectAValidLanguageDataFileForthe", resourceCulture);
            }
        }

        internal static string YouCannotCloseThisWindowWhileExecutingBatchRun
        {
            get
            {
                return ResourceManager.GetString("YouCannotCloseThisWindowWhileExecutingBatchRun", resourceCulture);
            }
        }

        internal static string YouCannotRemoveReportConfigWhileASelectionIsOpen
        {
            get
            {
                return ResourceManager.GetString("YouCannotRemoveReportConfigWhileASelectionIsOpen", resourceCulture);
            }
        }

        internal static string YouCannotSelectAUdfUidForATypeThatIsNotUDF
        {
            get
            {
                return ResourceManager.GetString("YouCannotSelectAUdfUidForATypeThatIsNotUDF", resourceCulture);
            }
        }

        internal static string YouCannotStartAnotherBatchWhilePreviousIsRunning
        {
            get
            {
                return ResourceManager.GetString("YouCannotStartAnotherBatchWhilePreviousIsRunning", resourceCulture);
            }
        }

        internal static string YouCantCreateACreateActivityActionOnAnObjectThatDoesNotHaveABusinessPartnerAttached
        {
            get
            {
                return ResourceManager.GetString("YouCantCreateACreateActivityActionOnAnObjectThatDoesNotHaveABusinessPartnerAttached", resourceCulture);
            }
        }

        internal static string YouDoNotHaveAnyExchangeCredentialsToClear
        {
            get
            {
                return ResourceManager.GetString("YouDoNotHaveAnyExchangeCredentialsToClear", resourceCulture);
            }
        }

        internal static string YouHaveNotProvidedCredentialsForConnectingToTheSqlServerPleaseProvideCredentialsUsingSetDatabaseInformation
        {
            get
            {
                return ResourceManager.GetString("YouHaveNotProvidedCredentialsForConnectingToTheSqlServerPleaseProvideCredentialsUsingSetDatabaseInformation", resourceCulture);
            }
        }

        internal static string YouHaveNotProvidedCredentialsForThisDatabaseOnTheServerPleaseRunTheElderixItServiceConfigurationToolOnTheServerAndProvideCredentials
        {
            get
            {
                return ResourceManager.GetString("YouHaveNotProvidedCredentialsForThisDatabaseOnTheServerPleaseRunTheElderixItServiceConfigurationToolOnTheServerAndProvideCredentials", resourceCulture);
            }
        }

        internal static string YouHaveNotSetupTheServerServiceYetPleaseSetupTheServerFirst
        {
            get
            {
                return ResourceManager.GetString("YouHaveNotSetupTheServerServiceYetPleaseSetupTheServerFirst", resourceCulture);
            }
        }

        internal static string YouNeedAtLeastOneConditionResult
        {
            get
            {
                return ResourceManager.GetString("YouNeedAtLeastOneConditionResult", resourceCulture);
            }
        }

        internal static string YouNeedToProvideASqlSentence
        {
            get
            {
                return ResourceManager.GetString("YouNeedToProvideASqlSentence", resourceCulture);
            }
        }

        internal static string YouNeedToSelectAtleastOneUser
        {
            get
            {
                return ResourceManager.GetString("YouNeedToSelectAtleastOneUser", resourceCulture);
            }
        }

        internal static string YourExchangeCredentialsHaveBeenReset
        {
            get
            {
                return ResourceManager.GetString("YourExchangeCredentialsHaveBeenReset", resourceCulture);
            }
        }

        internal static string YourUsernameOrPasswordIsInvalidTryAgain
        {
            get
            {
                return ResourceManager.GetString("YourUsernameOrPasswordIsInvalidTryAgain", resourceCulture);
            }
        }
    }
}
