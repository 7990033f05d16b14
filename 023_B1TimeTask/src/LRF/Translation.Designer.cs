// Strongly typed resource class for the part's strings (none existed; written from the keys the
// part uses). The strings are in Translation.resx beside it, embedded as B1TimeTask.LRF.Translation.resources.
namespace B1TimeTask.LRF {
    using System;

    internal class Translation {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Translation() {
        }

        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("B1TimeTask.LRF.Translation", typeof(Translation).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        internal static string AllChangesWasRolledBack {
            get {
                return ResourceManager.GetString("AllChangesWasRolledBack", resourceCulture);
            }
        }

        internal static string AllCustomers {
            get {
                return ResourceManager.GetString("AllCustomers", resourceCulture);
            }
        }

        internal static string AllEmployees {
            get {
                return ResourceManager.GetString("AllEmployees", resourceCulture);
            }
        }

        internal static string AllocatedHours {
            get {
                return ResourceManager.GetString("AllocatedHours", resourceCulture);
            }
        }

        internal static string AllOwners {
            get {
                return ResourceManager.GetString("AllOwners", resourceCulture);
            }
        }

        internal static string Approve {
            get {
                return ResourceManager.GetString("Approve", resourceCulture);
            }
        }

        internal static string Approved {
            get {
                return ResourceManager.GetString("Approved", resourceCulture);
            }
        }

        internal static string ApproveThisRegistration {
            get {
                return ResourceManager.GetString("ApproveThisRegistration", resourceCulture);
            }
        }

        internal static string ApproveWeek {
            get {
                return ResourceManager.GetString("ApproveWeek", resourceCulture);
            }
        }

        internal static string April {
            get {
                return ResourceManager.GetString("April", resourceCulture);
            }
        }

        internal static string AreYouSureYouWantToApproveDaysFor {
            get {
                return ResourceManager.GetString("AreYouSureYouWantToApproveDaysFor", resourceCulture);
            }
        }

        internal static string AreYouSureYouWantToCreateDocuments {
            get {
                return ResourceManager.GetString("AreYouSureYouWantToCreateDocuments", resourceCulture);
            }
        }

        internal static string AreYouSureYouWantToDeleteThisEntry {
            get {
                return ResourceManager.GetString("AreYouSureYouWantToDeleteThisEntry", resourceCulture);
            }
        }

        internal static string AreYouSureYouWantToDeleteThisTask {
            get {
                return ResourceManager.GetString("AreYouSureYouWantToDeleteThisTask", resourceCulture);
            }
        }

        internal static string AreYouSureYouWantToRemove {
            get {
                return ResourceManager.GetString("AreYouSureYouWantToRemove", resourceCulture);
            }
        }

        internal static string AreYouSureYouWantToRemovedSelectedTemplate {
            get {
                return ResourceManager.GetString("AreYouSureYouWantToRemovedSelectedTemplate", resourceCulture);
            }
        }

        internal static string AreYouSureYouWantToRevertAllApprovals {
            get {
                return ResourceManager.GetString("AreYouSureYouWantToRevertAllApprovals", resourceCulture);
            }
        }

        internal static string AreYouSureYouWillCreateTheIncludedLinesAsTasks {
            get {
                return ResourceManager.GetString("AreYouSureYouWillCreateTheIncludedLinesAsTasks", resourceCulture);
            }
        }

        internal static string August {
            get {
                return ResourceManager.GetString("August", resourceCulture);
            }
        }

        internal static string AutomaticApproval {
            get {
                return ResourceManager.GetString("AutomaticApproval", resourceCulture);
            }
        }

        internal static string B1TimeTask {
            get {
                return ResourceManager.GetString("B1TimeTask", resourceCulture);
            }
        }

        internal static string Billable {
            get {
                return ResourceManager.GetString("Billable", resourceCulture);
            }
        }

        internal static string BillableTransportationTime {
            get {
                return ResourceManager.GetString("BillableTransportationTime", resourceCulture);
            }
        }

        internal static string BillableTransportationUnit {
            get {
                return ResourceManager.GetString("BillableTransportationUnit", resourceCulture);
            }
        }

        internal static string BilledAmount {
            get {
                return ResourceManager.GetString("BilledAmount", resourceCulture);
            }
        }

        internal static string Billing {
            get {
                return ResourceManager.GetString("Billing", resourceCulture);
            }
        }

        internal static string BillingComplete {
            get {
                return ResourceManager.GetString("BillingComplete", resourceCulture);
            }
        }

        internal static string BillingFormat {
            get {
                return ResourceManager.GetString("BillingFormat", resourceCulture);
            }
        }

        internal static string BillingOptions {
            get {
                return ResourceManager.GetString("BillingOptions", resourceCulture);
            }
        }

        internal static string BillingType {
            get {
                return ResourceManager.GetString("BillingType", resourceCulture);
            }
        }

        internal static string BillingWizard {
            get {
                return ResourceManager.GetString("BillingWizard", resourceCulture);
            }
        }

        internal static string BudgetHours {
            get {
                return ResourceManager.GetString("BudgetHours", resourceCulture);
            }
        }

        internal static string CanBeBilled {
            get {
                return ResourceManager.GetString("CanBeBilled", resourceCulture);
            }
        }

        internal static string CannotRemoveTemplateAsItIsInUse {
            get {
                return ResourceManager.GetString("CannotRemoveTemplateAsItIsInUse", resourceCulture);
            }
        }

        internal static string CannotRemoveThisEmployeeAsItIsUsedByB1TimeTask {
            get {
                return ResourceManager.GetString("CannotRemoveThisEmployeeAsItIsUsedByB1TimeTask", resourceCulture);
            }
        }

        internal static string CanRegisterTime {
            get {
                return ResourceManager.GetString("CanRegisterTime", resourceCulture);
            }
        }

        internal static string ChooseRegistration {
            get {
                return ResourceManager.GetString("ChooseRegistration", resourceCulture);
            }
        }

        internal static string ChooseTask {
            get {
                return ResourceManager.GetString("ChooseTask", resourceCulture);
            }
        }

        internal static string Clear {
            get {
                return ResourceManager.GetString("Clear", resourceCulture);
            }
        }

        internal static string Closed {
            get {
                return ResourceManager.GetString("Closed", resourceCulture);
            }
        }

        internal static string ColorLegend {
            get {
                return ResourceManager.GetString("ColorLegend", resourceCulture);
            }
        }

        internal static string ConnectedObjectId {
            get {
                return ResourceManager.GetString("ConnectedObjectId", resourceCulture);
            }
        }

        internal static string Connection {
            get {
                return ResourceManager.GetString("Connection", resourceCulture);
            }
        }

        internal static string ConnectionType {
            get {
                return ResourceManager.GetString("ConnectionType", resourceCulture);
            }
        }

        internal static string Create {
            get {
                return ResourceManager.GetString("Create", resourceCulture);
            }
        }

        internal static string CreateDocuments {
            get {
                return ResourceManager.GetString("CreateDocuments", resourceCulture);
            }
        }

        internal static string CreatingInvoicesPleaseWait {
            get {
                return ResourceManager.GetString("CreatingInvoicesPleaseWait", resourceCulture);
            }
        }

        internal static string CreatingOfInvoicesCompletedOpeningDocumentPrinting {
            get {
                return ResourceManager.GetString("CreatingOfInvoicesCompletedOpeningDocumentPrinting", resourceCulture);
            }
        }

        internal static string CurrentDate {
            get {
                return ResourceManager.GetString("CurrentDate", resourceCulture);
            }
        }

        internal static string CurrentUser0IsNotSetUpToLogHoursPleaseAssociateAnEemployeeWithCurrentUsernameAndAssignAWorkWeekTemplate {
            get {
                return ResourceManager.GetString("CurrentUser0IsNotSetUpToLogHoursPleaseAssociateAnEemployeeWithCurrentUsernameAndAssignAWorkWeekTemplate", resourceCulture);
            }
        }

        internal static string CurrentWeek {
            get {
                return ResourceManager.GetString("CurrentWeek", resourceCulture);
            }
        }

        internal static string DateSelection {
            get {
                return ResourceManager.GetString("DateSelection", resourceCulture);
            }
        }

        internal static string December {
            get {
                return ResourceManager.GetString("December", resourceCulture);
            }
        }

        internal static string DeleteTimeRegistration {
            get {
                return ResourceManager.GetString("DeleteTimeRegistration", resourceCulture);
            }
        }

        internal static string Difference {
            get {
                return ResourceManager.GetString("Difference", resourceCulture);
            }
        }

        internal static string DocumentLines {
            get {
                return ResourceManager.GetString("DocumentLines", resourceCulture);
            }
        }

        internal static string Done {
            get {
                return ResourceManager.GetString("Done", resourceCulture);
            }
        }

        internal static string DoNotInclude {
            get {
                return ResourceManager.GetString("DoNotInclude", resourceCulture);
            }
        }

        internal static string EmpId {
            get {
                return ResourceManager.GetString("EmpId", resourceCulture);
            }
        }

        internal static string EntryAutomaticallyApproved {
            get {
                return ResourceManager.GetString("EntryAutomaticallyApproved", resourceCulture);
            }
        }

        internal static string EntryNotAutomaticallyApprovedPleaseRememberToApproveItLater {
            get {
                return ResourceManager.GetString("EntryNotAutomaticallyApprovedPleaseRememberToApproveItLater", resourceCulture);
            }
        }

        internal static string ErrorSettingTaskId {
            get {
                return ResourceManager.GetString("ErrorSettingTaskId", resourceCulture);
            }
        }

        internal static string ErrorUpdatingFavorites {
            get {
                return ResourceManager.GetString("ErrorUpdatingFavorites", resourceCulture);
            }
        }

        internal static string ErrorUpdatingTsskStatus {
            get {
                return ResourceManager.GetString("ErrorUpdatingTsskStatus", resourceCulture);
            }
        }

        internal static string ErrorWhenUpdatingTimeRegistration {
            get {
                return ResourceManager.GetString("ErrorWhenUpdatingTimeRegistration", resourceCulture);
            }
        }

        internal static string ErrorWithField {
            get {
                return ResourceManager.GetString("ErrorWithField", resourceCulture);
            }
        }

        internal static string Expected {
            get {
                return ResourceManager.GetString("Expected", resourceCulture);
            }
        }

        internal static string ExpectedBillingDate {
            get {
                return ResourceManager.GetString("ExpectedBillingDate", resourceCulture);
            }
        }

        internal static string ExternalRemark {
            get {
                return ResourceManager.GetString("ExternalRemark", resourceCulture);
            }
        }

        internal static string February {
            get {
                return ResourceManager.GetString("February", resourceCulture);
            }
        }

        internal static string Filter {
            get {
                return ResourceManager.GetString("Filter", resourceCulture);
            }
        }

        internal static string FixedPrice {
            get {
                return ResourceManager.GetString("FixedPrice", resourceCulture);
            }
        }

        internal static string Friday {
            get {
                return ResourceManager.GetString("Friday", resourceCulture);
            }
        }

        internal static string FromDate {
            get {
                return ResourceManager.GetString("FromDate", resourceCulture);
            }
        }

        internal static string GoToTask {
            get {
                return ResourceManager.GetString("GoToTask", resourceCulture);
            }
        }

        internal static string HasBillableHours {
            get {
                return ResourceManager.GetString("HasBillableHours", resourceCulture);
            }
        }

        internal static string Holiday {
            get {
                return ResourceManager.GetString("Holiday", resourceCulture);
            }
        }

        internal static string HourlyRate {
            get {
                return ResourceManager.GetString("HourlyRate", resourceCulture);
            }
        }

        internal static string Hours {
            get {
                return ResourceManager.GetString("Hours", resourceCulture);
            }
        }

        internal static string HoursCannotBeChangedOnAFixedPriceTask {
            get {
                return ResourceManager.GetString("HoursCannotBeChangedOnAFixedPriceTask", resourceCulture);
            }
        }

        internal static string HoursMustBeGreaterThanZero {
            get {
                return ResourceManager.GetString("HoursMustBeGreaterThanZero", resourceCulture);
            }
        }

        internal static string HoursShouldBeDifferentFromZero {
            get {
                return ResourceManager.GetString("HoursShouldBeDifferentFromZero", resourceCulture);
            }
        }

        internal static string HoursToBeBilled {
            get {
                return ResourceManager.GetString("HoursToBeBilled", resourceCulture);
            }
        }

        internal static string IncludeInTaskWizard {
            get {
                return ResourceManager.GetString("IncludeInTaskWizard", resourceCulture);
            }
        }

        internal static string InternalRemark {
            get {
                return ResourceManager.GetString("InternalRemark", resourceCulture);
            }
        }

        internal static string January {
            get {
                return ResourceManager.GetString("January", resourceCulture);
            }
        }

        internal static string July {
            get {
                return ResourceManager.GetString("July", resourceCulture);
            }
        }

        internal static string June {
            get {
                return ResourceManager.GetString("June", resourceCulture);
            }
        }

        internal static string LineIsAlreadyConnectedToTask {
            get {
                return ResourceManager.GetString("LineIsAlreadyConnectedToTask", resourceCulture);
            }
        }

        internal static string LinkToTask {
            get {
                return ResourceManager.GetString("LinkToTask", resourceCulture);
            }
        }

        internal static string LoadingReport {
            get {
                return ResourceManager.GetString("LoadingReport", resourceCulture);
            }
        }

        internal static string LogAs {
            get {
                return ResourceManager.GetString("LogAs", resourceCulture);
            }
        }

        internal static string LogAsThisEmployee {
            get {
                return ResourceManager.GetString("LogAsThisEmployee", resourceCulture);
            }
        }

        internal static string Logged {
            get {
                return ResourceManager.GetString("Logged", resourceCulture);
            }
        }

        internal static string ManageFavorites {
            get {
                return ResourceManager.GetString("ManageFavorites", resourceCulture);
            }
        }

        internal static string ManualCorrection {
            get {
                return ResourceManager.GetString("ManualCorrection", resourceCulture);
            }
        }

        internal static string March {
            get {
                return ResourceManager.GetString("March", resourceCulture);
            }
        }

        internal static string May {
            get {
                return ResourceManager.GetString("May", resourceCulture);
            }
        }

        internal static string Monday {
            get {
                return ResourceManager.GetString("Monday", resourceCulture);
            }
        }

        internal static string MonthlyReport {
            get {
                return ResourceManager.GetString("MonthlyReport", resourceCulture);
            }
        }

        internal static string MoreThanOneRegistrationExistsOnThisDate {
            get {
                return ResourceManager.GetString("MoreThanOneRegistrationExistsOnThisDate", resourceCulture);
            }
        }

        internal static string Multi {
            get {
                return ResourceManager.GetString("Multi", resourceCulture);
            }
        }

        internal static string MyFavorites {
            get {
                return ResourceManager.GetString("MyFavorites", resourceCulture);
            }
        }

        internal static string MyRegistrations {
            get {
                return ResourceManager.GetString("MyRegistrations", resourceCulture);
            }
        }

        internal static string MyTasks {
            get {
                return ResourceManager.GetString("MyTasks", resourceCulture);
            }
        }

        internal static string NegDiff {
            get {
                return ResourceManager.GetString("NegDiff", resourceCulture);
            }
        }

        internal static string NoBillableHours {
            get {
                return ResourceManager.GetString("NoBillableHours", resourceCulture);
            }
        }

        internal static string NoDataWasFound {
            get {
                return ResourceManager.GetString("NoDataWasFound", resourceCulture);
            }
        }

        internal static string NoFixedPriceCurrencySet {
            get {
                return ResourceManager.GetString("NoFixedPriceCurrencySet", resourceCulture);
            }
        }

        internal static string NoFixedPriceSet {
            get {
                return ResourceManager.GetString("NoFixedPriceSet", resourceCulture);
            }
        }

        internal static string NoLinesWasMarkedToBeIncluded {
            get {
                return ResourceManager.GetString("NoLinesWasMarkedToBeIncluded", resourceCulture);
            }
        }

        internal static string NoOwner {
            get {
                return ResourceManager.GetString("NoOwner", resourceCulture);
            }
        }

        internal static string Normal {
            get {
                return ResourceManager.GetString("Normal", resourceCulture);
            }
        }

        internal static string NoRowsHaveBeenSelected {
            get {
                return ResourceManager.GetString("NoRowsHaveBeenSelected", resourceCulture);
            }
        }

        internal static string NoSalesOrderHasBeenSelected {
            get {
                return ResourceManager.GetString("NoSalesOrderHasBeenSelected", resourceCulture);
            }
        }

        internal static string NotAllowToHaveANegativeValue {
            get {
                return ResourceManager.GetString("NotAllowToHaveANegativeValue", resourceCulture);
            }
        }

        internal static string NotApproved {
            get {
                return ResourceManager.GetString("NotApproved", resourceCulture);
            }
        }

        internal static string NoTaskHasBeenSelected {
            get {
                return ResourceManager.GetString("NoTaskHasBeenSelected", resourceCulture);
            }
        }

        internal static string NoTasksFoundForCustomer {
            get {
                return ResourceManager.GetString("NoTasksFoundForCustomer", resourceCulture);
            }
        }

        internal static string NoTasksHaveBeenCreated {
            get {
                return ResourceManager.GetString("NoTasksHaveBeenCreated", resourceCulture);
            }
        }

        internal static string NotBillable {
            get {
                return ResourceManager.GetString("NotBillable", resourceCulture);
            }
        }

        internal static string NoTransportRegistrationItemDefined {
            get {
                return ResourceManager.GetString("NoTransportRegistrationItemDefined", resourceCulture);
            }
        }

        internal static string NoTransportTimeRegistrationItemDefined {
            get {
                return ResourceManager.GetString("NoTransportTimeRegistrationItemDefined", resourceCulture);
            }
        }

        internal static string November {
            get {
                return ResourceManager.GetString("November", resourceCulture);
            }
        }

        internal static string October {
            get {
                return ResourceManager.GetString("October", resourceCulture);
            }
        }

        internal static string OneOrMoreIncludedLinesIsMissingABillingType {
            get {
                return ResourceManager.GetString("OneOrMoreIncludedLinesIsMissingABillingType", resourceCulture);
            }
        }

        internal static string OneOrMoreIncludedLinesIsMissingAName {
            get {
                return ResourceManager.GetString("OneOrMoreIncludedLinesIsMissingAName", resourceCulture);
            }
        }

        internal static string OneOrMoreIncludedLinesIsMissingATransportRegistrationTimeItem {
            get {
                return ResourceManager.GetString("OneOrMoreIncludedLinesIsMissingATransportRegistrationTimeItem", resourceCulture);
            }
        }

        internal static string OneOrMoreIncludedLinesIsMissingATransportRegistrationUnitItem {
            get {
                return ResourceManager.GetString("OneOrMoreIncludedLinesIsMissingATransportRegistrationUnitItem", resourceCulture);
            }
        }

        internal static string OneOrMoreNamesAreTheSamePleaseMakeEachNameUnique {
            get {
                return ResourceManager.GetString("OneOrMoreNamesAreTheSamePleaseMakeEachNameUnique", resourceCulture);
            }
        }

        internal static string OnlyB1TimeTaskManagerCanOpenThisWindow {
            get {
                return ResourceManager.GetString("OnlyB1TimeTaskManagerCanOpenThisWindow", resourceCulture);
            }
        }

        internal static string OpenDocumentPrintingAfterBilling {
            get {
                return ResourceManager.GetString("OpenDocumentPrintingAfterBilling", resourceCulture);
            }
        }

        internal static string OpenNotReadyForBilling {
            get {
                return ResourceManager.GetString("OpenNotReadyForBilling", resourceCulture);
            }
        }

        internal static string OpenReadyForBilling {
            get {
                return ResourceManager.GetString("OpenReadyForBilling", resourceCulture);
            }
        }

        internal static string Overview {
            get {
                return ResourceManager.GetString("Overview", resourceCulture);
            }
        }

        internal static string OwnerCanSeeAllRegistrationsForTask {
            get {
                return ResourceManager.GetString("OwnerCanSeeAllRegistrationsForTask", resourceCulture);
            }
        }

        internal static string Planned {
            get {
                return ResourceManager.GetString("Planned", resourceCulture);
            }
        }

        internal static string PleaseRemoveDuplicates {
            get {
                return ResourceManager.GetString("PleaseRemoveDuplicates", resourceCulture);
            }
        }

        internal static string PleaseSelectADate {
            get {
                return ResourceManager.GetString("PleaseSelectADate", resourceCulture);
            }
        }

        internal static string PleaseSelectAEmployee {
            get {
                return ResourceManager.GetString("PleaseSelectAEmployee", resourceCulture);
            }
        }

        internal static string PleaseSelectATask {
            get {
                return ResourceManager.GetString("PleaseSelectATask", resourceCulture);
            }
        }

        internal static string PleaseSelectConnectionTypeFirst {
            get {
                return ResourceManager.GetString("PleaseSelectConnectionTypeFirst", resourceCulture);
            }
        }

        internal static string Price {
            get {
                return ResourceManager.GetString("Price", resourceCulture);
            }
        }

        internal static string RecordedHours {
            get {
                return ResourceManager.GetString("RecordedHours", resourceCulture);
            }
        }

        internal static string RefreshCache {
            get {
                return ResourceManager.GetString("RefreshCache", resourceCulture);
            }
        }

        internal static string RefreshComplete {
            get {
                return ResourceManager.GetString("RefreshComplete", resourceCulture);
            }
        }

        internal static string RefreshingCachedThisCanTakeSeveralSeconds {
            get {
                return ResourceManager.GetString("RefreshingCachedThisCanTakeSeveralSeconds", resourceCulture);
            }
        }

        internal static string Registrated {
            get {
                return ResourceManager.GetString("Registrated", resourceCulture);
            }
        }

        internal static string RegistrationNumber {
            get {
                return ResourceManager.GetString("RegistrationNumber", resourceCulture);
            }
        }

        internal static string RegistrationsOverview {
            get {
                return ResourceManager.GetString("RegistrationsOverview", resourceCulture);
            }
        }

        internal static string RemoteAccessCanOnlyBeSetUpInOkMode {
            get {
                return ResourceManager.GetString("RemoteAccessCanOnlyBeSetUpInOkMode", resourceCulture);
            }
        }

        internal static string RemoveLinkToTask {
            get {
                return ResourceManager.GetString("RemoveLinkToTask", resourceCulture);
            }
        }

        internal static string RemovePermanently {
            get {
                return ResourceManager.GetString("RemovePermanently", resourceCulture);
            }
        }

        internal static string RetrievingDataPleaseWait {
            get {
                return ResourceManager.GetString("RetrievingDataPleaseWait", resourceCulture);
            }
        }

        internal static string Revert {
            get {
                return ResourceManager.GetString("Revert", resourceCulture);
            }
        }

        internal static string RevertAllApprovals {
            get {
                return ResourceManager.GetString("RevertAllApprovals", resourceCulture);
            }
        }

        internal static string RevertApprovalOfThisRegistration {
            get {
                return ResourceManager.GetString("RevertApprovalOfThisRegistration", resourceCulture);
            }
        }

        internal static string SalesOrderTasks {
            get {
                return ResourceManager.GetString("SalesOrderTasks", resourceCulture);
            }
        }

        internal static string Saturday {
            get {
                return ResourceManager.GetString("Saturday", resourceCulture);
            }
        }

        internal static string Search {
            get {
                return ResourceManager.GetString("Search", resourceCulture);
            }
        }

        internal static string SelectedEmployeeDoesNotHaveAccessToSelectedTaskSoItIsTakenAway {
            get {
                return ResourceManager.GetString("SelectedEmployeeDoesNotHaveAccessToSelectedTaskSoItIsTakenAway", resourceCulture);
            }
        }

        internal static string SelectEmployee {
            get {
                return ResourceManager.GetString("SelectEmployee", resourceCulture);
            }
        }

        internal static string September {
            get {
                return ResourceManager.GetString("September", resourceCulture);
            }
        }

        internal static string SetupRemoteAccess {
            get {
                return ResourceManager.GetString("SetupRemoteAccess", resourceCulture);
            }
        }

        internal static string SetupStandardWorkHours {
            get {
                return ResourceManager.GetString("SetupStandardWorkHours", resourceCulture);
            }
        }

        internal static string SetupTaskTypes {
            get {
                return ResourceManager.GetString("SetupTaskTypes", resourceCulture);
            }
        }

        internal static string Specification {
            get {
                return ResourceManager.GetString("Specification", resourceCulture);
            }
        }

        internal static string SpecificCustomer {
            get {
                return ResourceManager.GetString("SpecificCustomer", resourceCulture);
            }
        }

        internal static string SpecificEmployee {
            get {
                return ResourceManager.GetString("SpecificEmployee", resourceCulture);
            }
        }

        internal static string SpecificOwner {
            get {
                return ResourceManager.GetString("SpecificOwner", resourceCulture);
            }
        }

        internal static string Standard {
            get {
                return ResourceManager.GetString("Standard", resourceCulture);
            }
        }

        internal static string StandardTime {
            get {
                return ResourceManager.GetString("StandardTime", resourceCulture);
            }
        }

        internal static string StartAndEndDateMustBeSelected {
            get {
                return ResourceManager.GetString("StartAndEndDateMustBeSelected", resourceCulture);
            }
        }

        internal static string StartDate {
            get {
                return ResourceManager.GetString("StartDate", resourceCulture);
            }
        }

        internal static string Summarized {
            get {
                return ResourceManager.GetString("Summarized", resourceCulture);
            }
        }

        internal static string Sunday {
            get {
                return ResourceManager.GetString("Sunday", resourceCulture);
            }
        }

        internal static string Target {
            get {
                return ResourceManager.GetString("Target", resourceCulture);
            }
        }

        internal static string TargetDocDate {
            get {
                return ResourceManager.GetString("TargetDocDate", resourceCulture);
            }
        }

        internal static string Task {
            get {
                return ResourceManager.GetString("Task", resourceCulture);
            }
        }

        internal static string TaskCannotBeDeletedDueToTimeRegistrations {
            get {
                return ResourceManager.GetString("TaskCannotBeDeletedDueToTimeRegistrations", resourceCulture);
            }
        }

        internal static string TaskId {
            get {
                return ResourceManager.GetString("TaskId", resourceCulture);
            }
        }

        internal static string TaskIsEditable {
            get {
                return ResourceManager.GetString("TaskIsEditable", resourceCulture);
            }
        }

        internal static string TasksIOwn {
            get {
                return ResourceManager.GetString("TasksIOwn", resourceCulture);
            }
        }

        internal static string TasksOverview {
            get {
                return ResourceManager.GetString("TasksOverview", resourceCulture);
            }
        }

        internal static string TaskStatus {
            get {
                return ResourceManager.GetString("TaskStatus", resourceCulture);
            }
        }

        internal static string TaskStatusManagement {
            get {
                return ResourceManager.GetString("TaskStatusManagement", resourceCulture);
            }
        }

        internal static string TasksWereCreatedSuccessfully {
            get {
                return ResourceManager.GetString("TasksWereCreatedSuccessfully", resourceCulture);
            }
        }

        internal static string TaskType {
            get {
                return ResourceManager.GetString("TaskType", resourceCulture);
            }
        }

        internal static string TaskWillBeIncludedInBillingProcess {
            get {
                return ResourceManager.GetString("TaskWillBeIncludedInBillingProcess", resourceCulture);
            }
        }

        internal static string TaskWillNotBeIncludedInBillingProcess {
            get {
                return ResourceManager.GetString("TaskWillNotBeIncludedInBillingProcess", resourceCulture);
            }
        }

        internal static string TheDayYouAreAddingAnEntryForHaveAlreadyBeenApprovedShouldThisRegistrationAutomaticallyBeMarkedAsApproved {
            get {
                return ResourceManager.GetString("TheDayYouAreAddingAnEntryForHaveAlreadyBeenApprovedShouldThisRegistrationAutomaticallyBeMarkedAsApproved", resourceCulture);
            }
        }

        internal static string TheFollowingEmployeesHaveBeenSelectedMoreThanOnce {
            get {
                return ResourceManager.GetString("TheFollowingEmployeesHaveBeenSelectedMoreThanOnce", resourceCulture);
            }
        }

        internal static string TheFollowingFieldsAreMissing {
            get {
                return ResourceManager.GetString("TheFollowingFieldsAreMissing", resourceCulture);
            }
        }

        internal static string ThereAreNoInvoicesToBeCreated {
            get {
                return ResourceManager.GetString("ThereAreNoInvoicesToBeCreated", resourceCulture);
            }
        }

        internal static string ThereAreNoPossibleLinesToCreateAsTasksTheyAreAlreadyLinkedOrClosed {
            get {
                return ResourceManager.GetString("ThereAreNoPossibleLinesToCreateAsTasksTheyAreAlreadyLinkedOrClosed", resourceCulture);
            }
        }

        internal static string TheSelectedStartDateLiesAfterTheSelectedEndDate {
            get {
                return ResourceManager.GetString("TheSelectedStartDateLiesAfterTheSelectedEndDate", resourceCulture);
            }
        }

        internal static string ThisFavoriteIsNotOpenForRegistrationDoYouWishToRemoveIt {
            get {
                return ResourceManager.GetString("ThisFavoriteIsNotOpenForRegistrationDoYouWishToRemoveIt", resourceCulture);
            }
        }

        internal static string ThisRegistrationWasNotMadeByYou {
            get {
                return ResourceManager.GetString("ThisRegistrationWasNotMadeByYou", resourceCulture);
            }
        }

        internal static string ThisTaskDoesNotExistDoYouWishToRemoveYourFavorite {
            get {
                return ResourceManager.GetString("ThisTaskDoesNotExistDoYouWishToRemoveYourFavorite", resourceCulture);
            }
        }

        internal static string ThisTaskIsNotConnectedToASalesOrderLine {
            get {
                return ResourceManager.GetString("ThisTaskIsNotConnectedToASalesOrderLine", resourceCulture);
            }
        }

        internal static string Thursday {
            get {
                return ResourceManager.GetString("Thursday", resourceCulture);
            }
        }

        internal static string TimeRegistration {
            get {
                return ResourceManager.GetString("TimeRegistration", resourceCulture);
            }
        }

        internal static string TimeTaskManagers {
            get {
                return ResourceManager.GetString("TimeTaskManagers", resourceCulture);
            }
        }

        internal static string ToDate {
            get {
                return ResourceManager.GetString("ToDate", resourceCulture);
            }
        }

        internal static string Today {
            get {
                return ResourceManager.GetString("Today", resourceCulture);
            }
        }

        internal static string Total {
            get {
                return ResourceManager.GetString("Total", resourceCulture);
            }
        }

        internal static string Transportation {
            get {
                return ResourceManager.GetString("Transportation", resourceCulture);
            }
        }

        internal static string TransportationTime {
            get {
                return ResourceManager.GetString("TransportationTime", resourceCulture);
            }
        }

        internal static string TransportationUnit {
            get {
                return ResourceManager.GetString("TransportationUnit", resourceCulture);
            }
        }

        internal static string TransportRegistrationItemcode {
            get {
                return ResourceManager.GetString("TransportRegistrationItemcode", resourceCulture);
            }
        }

        internal static string TransportTimeItem {
            get {
                return ResourceManager.GetString("TransportTimeItem", resourceCulture);
            }
        }

        internal static string TransportTimeRegistration {
            get {
                return ResourceManager.GetString("TransportTimeRegistration", resourceCulture);
            }
        }

        internal static string TransportTimeRegistrationItemcode {
            get {
                return ResourceManager.GetString("TransportTimeRegistrationItemcode", resourceCulture);
            }
        }

        internal static string TransportUnitItem {
            get {
                return ResourceManager.GetString("TransportUnitItem", resourceCulture);
            }
        }

        internal static string TransportUnitRegistration {
            get {
                return ResourceManager.GetString("TransportUnitRegistration", resourceCulture);
            }
        }

        internal static string Tuesday {
            get {
                return ResourceManager.GetString("Tuesday", resourceCulture);
            }
        }

        internal static string UnableToFindEmployeeWithUserId {
            get {
                return ResourceManager.GetString("UnableToFindEmployeeWithUserId", resourceCulture);
            }
        }

        internal static string UnableToFindEmployeeWithUsername {
            get {
                return ResourceManager.GetString("UnableToFindEmployeeWithUsername", resourceCulture);
            }
        }

        internal static string UnableToSaveApproval {
            get {
                return ResourceManager.GetString("UnableToSaveApproval", resourceCulture);
            }
        }

        internal static string UnexpectedError {
            get {
                return ResourceManager.GetString("UnexpectedError", resourceCulture);
            }
        }

        internal static string UnknownOwner {
            get {
                return ResourceManager.GetString("UnknownOwner", resourceCulture);
            }
        }

        internal static string Used {
            get {
                return ResourceManager.GetString("Used", resourceCulture);
            }
        }

        internal static string UsersCanNotRegisterTimeOnThisTask {
            get {
                return ResourceManager.GetString("UsersCanNotRegisterTimeOnThisTask", resourceCulture);
            }
        }

        internal static string UsersCanRegisterTimeOnThisTask {
            get {
                return ResourceManager.GetString("UsersCanRegisterTimeOnThisTask", resourceCulture);
            }
        }

        internal static string VehicleIdentificationNumber {
            get {
                return ResourceManager.GetString("VehicleIdentificationNumber", resourceCulture);
            }
        }

        internal static string Wednesday {
            get {
                return ResourceManager.GetString("Wednesday", resourceCulture);
            }
        }

        internal static string Week {
            get {
                return ResourceManager.GetString("Week", resourceCulture);
            }
        }

        internal static string WeekendOrHoliday {
            get {
                return ResourceManager.GetString("WeekendOrHoliday", resourceCulture);
            }
        }

        internal static string WorkSheetWeek {
            get {
                return ResourceManager.GetString("WorkSheetWeek", resourceCulture);
            }
        }

        internal static string WorkWeekSetup {
            get {
                return ResourceManager.GetString("WorkWeekSetup", resourceCulture);
            }
        }

        internal static string WorkWeekTemplate {
            get {
                return ResourceManager.GetString("WorkWeekTemplate", resourceCulture);
            }
        }

        internal static string YesBillable {
            get {
                return ResourceManager.GetString("YesBillable", resourceCulture);
            }
        }

        internal static string YouAreNotAllowedToRemoveThisTaskStatusAsItIsOneOfTheDefaultDeliveredWithTheProductYouCanInsteadReUseItByGivingItAnotherNameAndOptions {
            get {
                return ResourceManager.GetString("YouAreNotAllowedToRemoveThisTaskStatusAsItIsOneOfTheDefaultDeliveredWithTheProductYouCanInsteadReUseItByGivingItAnotherNameAndOptions", resourceCulture);
            }
        }

        internal static string YouAreNotAllowedToRemoveThisTaskStatusAsItIsUsedInOneOrMoreTasks {
            get {
                return ResourceManager.GetString("YouAreNotAllowedToRemoveThisTaskStatusAsItIsUsedInOneOrMoreTasks", resourceCulture);
            }
        }

        internal static string YouCannotRemoveATimeRegistrationThatHaveBeenClosed {
            get {
                return ResourceManager.GetString("YouCannotRemoveATimeRegistrationThatHaveBeenClosed", resourceCulture);
            }
        }

        internal static string YouDoNotHavePermissionToSeeThisRegistration {
            get {
                return ResourceManager.GetString("YouDoNotHavePermissionToSeeThisRegistration", resourceCulture);
            }
        }
    }
}
