// Written for the build: this part had no resource class; its keys are the ones the part uses.
namespace ValidationSystem.LRF {
    using System.Globalization;

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class Translation {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Translation() {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ValidationSystem.LRF.Translation", typeof(Translation).Assembly);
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

        internal static string ActiveWithShortcut {
            get {
                return ResourceManager.GetString("ActiveWithShortcut", resourceCulture);
            }
        }

        internal static string AddB1ValidationConfiguration {
            get {
                return ResourceManager.GetString("AddB1ValidationConfiguration", resourceCulture);
            }
        }

        internal static string AddLineWithShortcut {
            get {
                return ResourceManager.GetString("AddLineWithShortcut", resourceCulture);
            }
        }

        internal static string AddOkUpdate {
            get {
                return ResourceManager.GetString("AddOkUpdate", resourceCulture);
            }
        }

        internal static string AddTabWizard {
            get {
                return ResourceManager.GetString("AddTabWizard", resourceCulture);
            }
        }

        internal static string AddUpdate {
            get {
                return ResourceManager.GetString("AddUpdate", resourceCulture);
            }
        }

        internal static string AfterSap {
            get {
                return ResourceManager.GetString("AfterSap", resourceCulture);
            }
        }

        internal static string Alt {
            get {
                return ResourceManager.GetString("Alt", resourceCulture);
            }
        }

        internal static string AreYouSureYouWantRemoveThisConfiguration {
            get {
                return ResourceManager.GetString("AreYouSureYouWantRemoveThisConfiguration", resourceCulture);
            }
        }

        internal static string B1ValidationConfiguration {
            get {
                return ResourceManager.GetString("B1ValidationConfiguration", resourceCulture);
            }
        }

        internal static string B1Validations {
            get {
                return ResourceManager.GetString("B1Validations", resourceCulture);
            }
        }

        internal static string BeforeSap {
            get {
                return ResourceManager.GetString("BeforeSap", resourceCulture);
            }
        }

        internal static string CategoryWithCodeDoesNotExistInThisDatabase {
            get {
                return ResourceManager.GetString("CategoryWithCodeDoesNotExistInThisDatabase", resourceCulture);
            }
        }

        internal static string CharPressed {
            get {
                return ResourceManager.GetString("CharPressed", resourceCulture);
            }
        }

        internal static string CommonCharPressedTip {
            get {
                return ResourceManager.GetString("CommonCharPressedTip", resourceCulture);
            }
        }

        internal static string CommonFormTypeTip {
            get {
                return ResourceManager.GetString("CommonFormTypeTip", resourceCulture);
            }
        }

        internal static string CommonMenuUidTip {
            get {
                return ResourceManager.GetString("CommonMenuUidTip", resourceCulture);
            }
        }

        internal static string ComparetypeContainsCanOnlyUseFormatTypeString {
            get {
                return ResourceManager.GetString("ComparetypeContainsCanOnlyUseFormatTypeString", resourceCulture);
            }
        }

        internal static string ComparetypeEndsWithCanOnlyUseFormatTypeString {
            get {
                return ResourceManager.GetString("ComparetypeEndsWithCanOnlyUseFormatTypeString", resourceCulture);
            }
        }

        internal static string ComparetypeLessThanCannotBeUsedWithStrings {
            get {
                return ResourceManager.GetString("ComparetypeLessThanCannotBeUsedWithStrings", resourceCulture);
            }
        }

        internal static string ComparetypeNotContainsCanOnlyUseFormatTypeString {
            get {
                return ResourceManager.GetString("ComparetypeNotContainsCanOnlyUseFormatTypeString", resourceCulture);
            }
        }

        internal static string ComparetypeStartsWithCanOnlyUseFormatTypeString {
            get {
                return ResourceManager.GetString("ComparetypeStartsWithCanOnlyUseFormatTypeString", resourceCulture);
            }
        }

        internal static string ConditionResult {
            get {
                return ResourceManager.GetString("ConditionResult", resourceCulture);
            }
        }

        internal static string ContinueAnyway {
            get {
                return ResourceManager.GetString("ContinueAnyway", resourceCulture);
            }
        }

        internal static string Ctrl {
            get {
                return ResourceManager.GetString("Ctrl", resourceCulture);
            }
        }

        internal static string CurrentConfigurationDoesNotIncludeAFormtype {
            get {
                return ResourceManager.GetString("CurrentConfigurationDoesNotIncludeAFormtype", resourceCulture);
            }
        }

        internal static string DoesNotContain {
            get {
                return ResourceManager.GetString("DoesNotContain", resourceCulture);
            }
        }

        internal static string DoesNotEndWith {
            get {
                return ResourceManager.GetString("DoesNotEndWith", resourceCulture);
            }
        }

        internal static string DoesNotStartWith {
            get {
                return ResourceManager.GetString("DoesNotStartWith", resourceCulture);
            }
        }

        internal static string EditB1ValidationConfigurations {
            get {
                return ResourceManager.GetString("EditB1ValidationConfigurations", resourceCulture);
            }
        }

        internal static string EndWith {
            get {
                return ResourceManager.GetString("EndWith", resourceCulture);
            }
        }

        internal static string EqualsWith {
            get {
                return ResourceManager.GetString("EqualsWith", resourceCulture);
            }
        }

        internal static string ErrorDuringImportOfB1ValidationContinueImport {
            get {
                return ResourceManager.GetString("ErrorDuringImportOfB1ValidationContinueImport", resourceCulture);
            }
        }

        internal static string ErrorDuringUseOfB1ValidationSystem {
            get {
                return ResourceManager.GetString("ErrorDuringUseOfB1ValidationSystem", resourceCulture);
            }
        }

        internal static string ErrorDuringUseOfUniversalFunction {
            get {
                return ResourceManager.GetString("ErrorDuringUseOfUniversalFunction", resourceCulture);
            }
        }

        internal static string ErrorWhileDuplicatingData {
            get {
                return ResourceManager.GetString("ErrorWhileDuplicatingData", resourceCulture);
            }
        }

        internal static string Event {
            get {
                return ResourceManager.GetString("Event", resourceCulture);
            }
        }

        internal static string False {
            get {
                return ResourceManager.GetString("False", resourceCulture);
            }
        }

        internal static string FormMode {
            get {
                return ResourceManager.GetString("FormMode", resourceCulture);
            }
        }

        internal static string FunctionToExecute {
            get {
                return ResourceManager.GetString("FunctionToExecute", resourceCulture);
            }
        }

        internal static string HavingBeforeActionAndActionSuccessBothToIgnoreIsNormallyAnInvalidConfiguration {
            get {
                return ResourceManager.GetString("HavingBeforeActionAndActionSuccessBothToIgnoreIsNormallyAnInvalidConfiguration", resourceCulture);
            }
        }

        internal static string HavingBeforeActionAndActionSuccessBothToTrueIsInvalidConfiguration {
            get {
                return ResourceManager.GetString("HavingBeforeActionAndActionSuccessBothToTrueIsInvalidConfiguration", resourceCulture);
            }
        }

        internal static string HistoryMode {
            get {
                return ResourceManager.GetString("HistoryMode", resourceCulture);
            }
        }

        internal static string Modifier {
            get {
                return ResourceManager.GetString("Modifier", resourceCulture);
            }
        }

        internal static string NameOrASortNumberIsMissing {
            get {
                return ResourceManager.GetString("NameOrASortNumberIsMissing", resourceCulture);
            }
        }

        internal static string NoConditionJustExecuteFunction {
            get {
                return ResourceManager.GetString("NoConditionJustExecuteFunction", resourceCulture);
            }
        }

        internal static string NoConfigurationsSelected {
            get {
                return ResourceManager.GetString("NoConfigurationsSelected", resourceCulture);
            }
        }

        internal static string OkAndHistory {
            get {
                return ResourceManager.GetString("OkAndHistory", resourceCulture);
            }
        }

        internal static string OkAndHistoryAndReadOnly {
            get {
                return ResourceManager.GetString("OkAndHistoryAndReadOnly", resourceCulture);
            }
        }

        internal static string OkAndReadOnly {
            get {
                return ResourceManager.GetString("OkAndReadOnly", resourceCulture);
            }
        }

        internal static string OkUpdate {
            get {
                return ResourceManager.GetString("OkUpdate", resourceCulture);
            }
        }

        internal static string OneOrMoreUniversalFunctionsAreMissing {
            get {
                return ResourceManager.GetString("OneOrMoreUniversalFunctionsAreMissing", resourceCulture);
            }
        }

        internal static string Other {
            get {
                return ResourceManager.GetString("Other", resourceCulture);
            }
        }

        internal static string OtherEvent {
            get {
                return ResourceManager.GetString("OtherEvent", resourceCulture);
            }
        }

        internal static string PreventEventLooping {
            get {
                return ResourceManager.GetString("PreventEventLooping", resourceCulture);
            }
        }

        internal static string ReadOnly {
            get {
                return ResourceManager.GetString("ReadOnly", resourceCulture);
            }
        }

        internal static string RemoveLineWithShortcut {
            get {
                return ResourceManager.GetString("RemoveLineWithShortcut", resourceCulture);
            }
        }

        internal static string Row {
            get {
                return ResourceManager.GetString("Row", resourceCulture);
            }
        }

        internal static string Shift {
            get {
                return ResourceManager.GetString("Shift", resourceCulture);
            }
        }

        internal static string SimpleColumnOptional {
            get {
                return ResourceManager.GetString("SimpleColumnOptional", resourceCulture);
            }
        }

        internal static string SimpleCondition {
            get {
                return ResourceManager.GetString("SimpleCondition", resourceCulture);
            }
        }

        internal static string SimpleItem {
            get {
                return ResourceManager.GetString("SimpleItem", resourceCulture);
            }
        }

        internal static string SimpleUniversalFunctionToExecute {
            get {
                return ResourceManager.GetString("SimpleUniversalFunctionToExecute", resourceCulture);
            }
        }

        internal static string SimpleValueToCompare {
            get {
                return ResourceManager.GetString("SimpleValueToCompare", resourceCulture);
            }
        }

        internal static string Sort {
            get {
                return ResourceManager.GetString("Sort", resourceCulture);
            }
        }

        internal static string SqlCondition {
            get {
                return ResourceManager.GetString("SqlCondition", resourceCulture);
            }
        }

        internal static string StringAka0 {
            get {
                return ResourceManager.GetString("StringAka0", resourceCulture);
            }
        }

        internal static string TheMenuEventYouNeedToSpecifyAMenuUid {
            get {
                return ResourceManager.GetString("TheMenuEventYouNeedToSpecifyAMenuUid", resourceCulture);
            }
        }

        internal static string TheTriggerYouHaveCreatedMightBeInvalid {
            get {
                return ResourceManager.GetString("TheTriggerYouHaveCreatedMightBeInvalid", resourceCulture);
            }
        }

        internal static string Trigger {
            get {
                return ResourceManager.GetString("Trigger", resourceCulture);
            }
        }

        internal static string True {
            get {
                return ResourceManager.GetString("True", resourceCulture);
            }
        }

        internal static string UniversalFunctionDoesNotExist {
            get {
                return ResourceManager.GetString("UniversalFunctionDoesNotExist", resourceCulture);
            }
        }

        internal static string UniversalFunctionForNoConditionDoesNotExist {
            get {
                return ResourceManager.GetString("UniversalFunctionForNoConditionDoesNotExist", resourceCulture);
            }
        }

        internal static string UniversalFunctionForSimpleConditionDoesNotExist {
            get {
                return ResourceManager.GetString("UniversalFunctionForSimpleConditionDoesNotExist", resourceCulture);
            }
        }

        internal static string UniversalFunctionOnLinelevelDoesNotExist {
            get {
                return ResourceManager.GetString("UniversalFunctionOnLinelevelDoesNotExist", resourceCulture);
            }
        }

        internal static string UniversalFunctionToExecute {
            get {
                return ResourceManager.GetString("UniversalFunctionToExecute", resourceCulture);
            }
        }

        internal static string UseToTargetMultipleFormsItemsMenus {
            get {
                return ResourceManager.GetString("UseToTargetMultipleFormsItemsMenus", resourceCulture);
            }
        }

        internal static string ValidationSystem {
            get {
                return ResourceManager.GetString("ValidationSystem", resourceCulture);
            }
        }

        internal static string ValueTypeExecutionFunction {
            get {
                return ResourceManager.GetString("ValueTypeExecutionFunction", resourceCulture);
            }
        }

        internal static string WarningThisUniversalFunctionOfTypeContentCreator {
            get {
                return ResourceManager.GetString("WarningThisUniversalFunctionOfTypeContentCreator", resourceCulture);
            }
        }

        internal static string WhenAMenuitemIsPressedFromThisWindow {
            get {
                return ResourceManager.GetString("WhenAMenuitemIsPressedFromThisWindow", resourceCulture);
            }
        }

        internal static string WhenB1upIsFinishedLoading {
            get {
                return ResourceManager.GetString("WhenB1upIsFinishedLoading", resourceCulture);
            }
        }

        internal static string WhenChoosingNoConditionANoConditionUniversalFunctionMustBeSet {
            get {
                return ResourceManager.GetString("WhenChoosingNoConditionANoConditionUniversalFunctionMustBeSet", resourceCulture);
            }
        }

        internal static string WhenChoosingSimpleConditionAnItemAndAUniversalFunctionMustBeSet {
            get {
                return ResourceManager.GetString("WhenChoosingSimpleConditionAnItemAndAUniversalFunctionMustBeSet", resourceCulture);
            }
        }

        internal static string WhenChoosingSqlConditionASqlStatementMustBeSet {
            get {
                return ResourceManager.GetString("WhenChoosingSqlConditionASqlStatementMustBeSet", resourceCulture);
            }
        }

        internal static string WhenChoosingSqlConditionAtLeastOneConditionresultLineMustBeAdded {
            get {
                return ResourceManager.GetString("WhenChoosingSqlConditionAtLeastOneConditionresultLineMustBeAdded", resourceCulture);
            }
        }

        internal static string WhenDataIsAddedFromThisWindow {
            get {
                return ResourceManager.GetString("WhenDataIsAddedFromThisWindow", resourceCulture);
            }
        }

        internal static string WhenDataIsDeletedFromThisWindow {
            get {
                return ResourceManager.GetString("WhenDataIsDeletedFromThisWindow", resourceCulture);
            }
        }

        internal static string WhenDataIsLoadedIntoThisWindow {
            get {
                return ResourceManager.GetString("WhenDataIsLoadedIntoThisWindow", resourceCulture);
            }
        }

        internal static string WhenDataIsUpdateFromThisWindow {
            get {
                return ResourceManager.GetString("WhenDataIsUpdateFromThisWindow", resourceCulture);
            }
        }

        internal static string WhenItemColumnComparisonType {
            get {
                return ResourceManager.GetString("WhenItemColumnComparisonType", resourceCulture);
            }
        }

        internal static string WhenThisItemGetsFocus {
            get {
                return ResourceManager.GetString("WhenThisItemGetsFocus", resourceCulture);
            }
        }

        internal static string WhenThisItemIsDoubleClicked {
            get {
                return ResourceManager.GetString("WhenThisItemIsDoubleClicked", resourceCulture);
            }
        }

        internal static string WhenThisItemIsPressedAfterSap {
            get {
                return ResourceManager.GetString("WhenThisItemIsPressedAfterSap", resourceCulture);
            }
        }

        internal static string WhenThisItemIsPressedBeforeSap {
            get {
                return ResourceManager.GetString("WhenThisItemIsPressedBeforeSap", resourceCulture);
            }
        }

        internal static string WhenThisItemIsValidated {
            get {
                return ResourceManager.GetString("WhenThisItemIsValidated", resourceCulture);
            }
        }

        internal static string WhenThisItemLooseFocus {
            get {
                return ResourceManager.GetString("WhenThisItemLooseFocus", resourceCulture);
            }
        }

        internal static string WhenThisItemSelectsANewValue {
            get {
                return ResourceManager.GetString("WhenThisItemSelectsANewValue", resourceCulture);
            }
        }

        internal static string WhenThisItemsGoldenArrowIsPressed {
            get {
                return ResourceManager.GetString("WhenThisItemsGoldenArrowIsPressed", resourceCulture);
            }
        }

        internal static string WhenThisItemsPickerIsPressed {
            get {
                return ResourceManager.GetString("WhenThisItemsPickerIsPressed", resourceCulture);
            }
        }

        internal static string WhenThisWindowHasBeenClosed {
            get {
                return ResourceManager.GetString("WhenThisWindowHasBeenClosed", resourceCulture);
            }
        }

        internal static string WhenThisWindowIsAboutToClose {
            get {
                return ResourceManager.GetString("WhenThisWindowIsAboutToClose", resourceCulture);
            }
        }

        internal static string WhenThisWindowIsResized {
            get {
                return ResourceManager.GetString("WhenThisWindowIsResized", resourceCulture);
            }
        }

        internal static string WhenThisWindowOpens {
            get {
                return ResourceManager.GetString("WhenThisWindowOpens", resourceCulture);
            }
        }
    }
}
