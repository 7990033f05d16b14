namespace B1Budget.LRF {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Translation {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Translation() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("B1Budget.LRF.Translation", typeof(Translation).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string Actual {
            get {
                return ResourceManager.GetString("Actual", resourceCulture);
            }
        }
        
        internal static string AddingNewEntries {
            get {
                return ResourceManager.GetString("AddingNewEntries", resourceCulture);
            }
        }
        
        internal static string ALineNeedToBeIncludedInOrderToDisplayDetails {
            get {
                return ResourceManager.GetString("ALineNeedToBeIncludedInOrderToDisplayDetails", resourceCulture);
            }
        }
        
        internal static string Amount {
            get {
                return ResourceManager.GetString("Amount", resourceCulture);
            }
        }
        
        internal static string AreYouSureYouWishToDeleteThisBudget {
            get {
                return ResourceManager.GetString("AreYouSureYouWishToDeleteThisBudget", resourceCulture);
            }
        }
        
        internal static string AscendingOrder {
            get {
                return ResourceManager.GetString("AscendingOrder", resourceCulture);
            }
        }
        
        internal static string B1Budget {
            get {
                return ResourceManager.GetString("B1Budget", resourceCulture);
            }
        }
        
        internal static string Budget {
            get {
                return ResourceManager.GetString("Budget", resourceCulture);
            }
        }
        
        internal static string BudgetDistribution {
            get {
                return ResourceManager.GetString("BudgetDistribution", resourceCulture);
            }
        }
        
        internal static string BudgetEntry {
            get {
                return ResourceManager.GetString("BudgetEntry", resourceCulture);
            }
        }
        
        internal static string BudgetReport {
            get {
                return ResourceManager.GetString("BudgetReport", resourceCulture);
            }
        }
        
        internal static string BudgetSetup {
            get {
                return ResourceManager.GetString("BudgetSetup", resourceCulture);
            }
        }
        
        internal static string BudgetType {
            get {
                return ResourceManager.GetString("BudgetType", resourceCulture);
            }
        }
        
        internal static string BusinessPartnerGroupCode {
            get {
                return ResourceManager.GetString("BusinessPartnerGroupCode", resourceCulture);
            }
        }
        
        internal static string BusinessPartnerGroupName {
            get {
                return ResourceManager.GetString("BusinessPartnerGroupName", resourceCulture);
            }
        }
        
        internal static string CannotBeChangedOnExistingBudget {
            get {
                return ResourceManager.GetString("CannotBeChangedOnExistingBudget", resourceCulture);
            }
        }
        
        internal static string ConfigurationHasTheFollowingErrors {
            get {
                return ResourceManager.GetString("ConfigurationHasTheFollowingErrors", resourceCulture);
            }
        }
        
        internal static string Credit {
            get {
                return ResourceManager.GetString("Credit", resourceCulture);
            }
        }
        
        internal static string Debit {
            get {
                return ResourceManager.GetString("Debit", resourceCulture);
            }
        }
        
        internal static string DescendingOrder {
            get {
                return ResourceManager.GetString("DescendingOrder", resourceCulture);
            }
        }
        
        internal static string DisplayDataWithNoBudget {
            get {
                return ResourceManager.GetString("DisplayDataWithNoBudget", resourceCulture);
            }
        }
        
        internal static string Empty {
            get {
                return ResourceManager.GetString("Empty", resourceCulture);
            }
        }
        
        internal static string Equal {
            get {
                return ResourceManager.GetString("Equal", resourceCulture);
            }
        }
        
        internal static string Factor {
            get {
                return ResourceManager.GetString("Factor", resourceCulture);
            }
        }
        
        internal static string ForReconciliation {
            get {
                return ResourceManager.GetString("ForReconciliation", resourceCulture);
            }
        }
        
        internal static string GettingData {
            get {
                return ResourceManager.GetString("GettingData", resourceCulture);
            }
        }
        
        internal static string GettingDataForSave {
            get {
                return ResourceManager.GetString("GettingDataForSave", resourceCulture);
            }
        }
        
        internal static string GlAccountName {
            get {
                return ResourceManager.GetString("GlAccountName", resourceCulture);
            }
        }
        
        internal static string HelpNotFound {
            get {
                return ResourceManager.GetString("HelpNotFound", resourceCulture);
            }
        }
        
        internal static string Item {
            get {
                return ResourceManager.GetString("Item", resourceCulture);
            }
        }
        
        internal static string ItemGroupCode {
            get {
                return ResourceManager.GetString("ItemGroupCode", resourceCulture);
            }
        }
        
        internal static string ItemGroupName {
            get {
                return ResourceManager.GetString("ItemGroupName", resourceCulture);
            }
        }
        
        internal static string Manual {
            get {
                return ResourceManager.GetString("Manual", resourceCulture);
            }
        }
        
        internal static string Method {
            get {
                return ResourceManager.GetString("Method", resourceCulture);
            }
        }
        
        internal static string MonthlyReport {
            get {
                return ResourceManager.GetString("MonthlyReport", resourceCulture);
            }
        }
        
        internal static string MonthlyTotalDoesNotMatchTotal {
            get {
                return ResourceManager.GetString("MonthlyTotalDoesNotMatchTotal", resourceCulture);
            }
        }
        
        internal static string NoBudgetSelected {
            get {
                return ResourceManager.GetString("NoBudgetSelected", resourceCulture);
            }
        }
        
        internal static string NoBudgetTypeSelected {
            get {
                return ResourceManager.GetString("NoBudgetTypeSelected", resourceCulture);
            }
        }
        
        internal static string NoEntrySelected {
            get {
                return ResourceManager.GetString("NoEntrySelected", resourceCulture);
            }
        }
        
        internal static string NoNameEntered {
            get {
                return ResourceManager.GetString("NoNameEntered", resourceCulture);
            }
        }
        
        internal static string NoProfitCenterSelected {
            get {
                return ResourceManager.GetString("NoProfitCenterSelected", resourceCulture);
            }
        }
        
        internal static string NoProjectSelected {
            get {
                return ResourceManager.GetString("NoProjectSelected", resourceCulture);
            }
        }
        
        internal static string NoSalesEmployeeSelected {
            get {
                return ResourceManager.GetString("NoSalesEmployeeSelected", resourceCulture);
            }
        }
        
        internal static string ParentFormHasBeenClosed {
            get {
                return ResourceManager.GetString("ParentFormHasBeenClosed", resourceCulture);
            }
        }
        
        internal static string Percentage {
            get {
                return ResourceManager.GetString("Percentage", resourceCulture);
            }
        }
        
        internal static string QuarterlyReport {
            get {
                return ResourceManager.GetString("QuarterlyReport", resourceCulture);
            }
        }
        
        internal static string RemovingEntriesMarkedForDeletion {
            get {
                return ResourceManager.GetString("RemovingEntriesMarkedForDeletion", resourceCulture);
            }
        }
        
        internal static string SameNameUsedMultipleTimes {
            get {
                return ResourceManager.GetString("SameNameUsedMultipleTimes", resourceCulture);
            }
        }
        
        internal static string SetDatabaseInformation {
            get {
                return ResourceManager.GetString("SetDatabaseInformation", resourceCulture);
            }
        }
        
        internal static string StartMonth {
            get {
                return ResourceManager.GetString("StartMonth", resourceCulture);
            }
        }
        
        internal static string ThisEntryCannotBeRemovedSinceItIsInUse {
            get {
                return ResourceManager.GetString("ThisEntryCannotBeRemovedSinceItIsInUse", resourceCulture);
            }
        }
        
        internal static string ThisEntryIsNowDefault {
            get {
                return ResourceManager.GetString("ThisEntryIsNowDefault", resourceCulture);
            }
        }
        
        internal static string TipDoubleClickRowHeaderToDefineOnMonthLevel {
            get {
                return ResourceManager.GetString("TipDoubleClickRowHeaderToDefineOnMonthLevel", resourceCulture);
            }
        }
        
        internal static string Total {
            get {
                return ResourceManager.GetString("Total", resourceCulture);
            }
        }
        
        internal static string TotalCannotBeZero {
            get {
                return ResourceManager.GetString("TotalCannotBeZero", resourceCulture);
            }
        }
        
        internal static string TotalCredit {
            get {
                return ResourceManager.GetString("TotalCredit", resourceCulture);
            }
        }
        
        internal static string TotalDebit {
            get {
                return ResourceManager.GetString("TotalDebit", resourceCulture);
            }
        }
        
        internal static string UpdateBeforeSwitch {
            get {
                return ResourceManager.GetString("UpdateBeforeSwitch", resourceCulture);
            }
        }
        
        internal static string UpdateDifferences {
            get {
                return ResourceManager.GetString("UpdateDifferences", resourceCulture);
            }
        }
        
        internal static string UpdatingExistingEntries {
            get {
                return ResourceManager.GetString("UpdatingExistingEntries", resourceCulture);
            }
        }
        
        internal static string UseProfitCenter {
            get {
                return ResourceManager.GetString("UseProfitCenter", resourceCulture);
            }
        }
        
        internal static string UseProject {
            get {
                return ResourceManager.GetString("UseProject", resourceCulture);
            }
        }
        
        internal static string UseSalesEmployee {
            get {
                return ResourceManager.GetString("UseSalesEmployee", resourceCulture);
            }
        }
    }
}
