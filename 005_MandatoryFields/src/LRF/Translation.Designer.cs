// Written for the build: this part had no resource class; its keys are the ones the part uses.
namespace MandatoryFields.LRF {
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
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("MandatoryFields.LRF.Translation", typeof(Translation).Assembly);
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

        internal static string AddUpdateUid {
            get {
                return ResourceManager.GetString("AddUpdateUid", resourceCulture);
            }
        }

        internal static string AreYouSureYouWantToRemoveTheMandatoryFieldsColorsForThisConfiguration {
            get {
                return ResourceManager.GetString("AreYouSureYouWantToRemoveTheMandatoryFieldsColorsForThisConfiguration", resourceCulture);
            }
        }

        internal static string Background {
            get {
                return ResourceManager.GetString("Background", resourceCulture);
            }
        }

        internal static string CheckDuringAdd {
            get {
                return ResourceManager.GetString("CheckDuringAdd", resourceCulture);
            }
        }

        internal static string CheckDuringOk {
            get {
                return ResourceManager.GetString("CheckDuringOk", resourceCulture);
            }
        }

        internal static string CheckDuringUpdate {
            get {
                return ResourceManager.GetString("CheckDuringUpdate", resourceCulture);
            }
        }

        internal static string ColorTest {
            get {
                return ResourceManager.GetString("ColorTest", resourceCulture);
            }
        }

        internal static string CouldNotImportConfiguration {
            get {
                return ResourceManager.GetString("CouldNotImportConfiguration", resourceCulture);
            }
        }

        internal static string EmptyValue {
            get {
                return ResourceManager.GetString("EmptyValue", resourceCulture);
            }
        }

        internal static string ErrorDuringCheckOf {
            get {
                return ResourceManager.GetString("ErrorDuringCheckOf", resourceCulture);
            }
        }

        internal static string ErrorDuringCheckOfMandatoryFields {
            get {
                return ResourceManager.GetString("ErrorDuringCheckOfMandatoryFields", resourceCulture);
            }
        }

        internal static string ErrorDuringImportOfMandatoryFieldContinueImport {
            get {
                return ResourceManager.GetString("ErrorDuringImportOfMandatoryFieldContinueImport", resourceCulture);
            }
        }

        internal static string MakeThisColumnMandatory {
            get {
                return ResourceManager.GetString("MakeThisColumnMandatory", resourceCulture);
            }
        }

        internal static string MakeThisFieldMandatory {
            get {
                return ResourceManager.GetString("MakeThisFieldMandatory", resourceCulture);
            }
        }

        internal static string MandatoryFields {
            get {
                return ResourceManager.GetString("MandatoryFields", resourceCulture);
            }
        }

        internal static string MandatoryFieldsConfiguration {
            get {
                return ResourceManager.GetString("MandatoryFieldsConfiguration", resourceCulture);
            }
        }

        internal static string MandatoryFieldsConfigurationReadyToBeSaved {
            get {
                return ResourceManager.GetString("MandatoryFieldsConfigurationReadyToBeSaved", resourceCulture);
            }
        }

        internal static string MarkMandatoryFieldsWithColor {
            get {
                return ResourceManager.GetString("MarkMandatoryFieldsWithColor", resourceCulture);
            }
        }

        internal static string MoveItOntoTheRelevantFormUsingItemPlacementTool {
            get {
                return ResourceManager.GetString("MoveItOntoTheRelevantFormUsingItemPlacementTool", resourceCulture);
            }
        }

        internal static string NoColor {
            get {
                return ResourceManager.GetString("NoColor", resourceCulture);
            }
        }

        internal static string NoColorWarning {
            get {
                return ResourceManager.GetString("NoColorWarning", resourceCulture);
            }
        }

        internal static string NoConfigurationsSelected {
            get {
                return ResourceManager.GetString("NoConfigurationsSelected", resourceCulture);
            }
        }

        internal static string NoFormtypeWasProvidedInTheConfiguration {
            get {
                return ResourceManager.GetString("NoFormtypeWasProvidedInTheConfiguration", resourceCulture);
            }
        }

        internal static string PleaseProvideADescription {
            get {
                return ResourceManager.GetString("PleaseProvideADescription", resourceCulture);
            }
        }

        internal static string PreparingDataPleaseWait {
            get {
                return ResourceManager.GetString("PreparingDataPleaseWait", resourceCulture);
            }
        }

        internal static string SameConfigWarning {
            get {
                return ResourceManager.GetString("SameConfigWarning", resourceCulture);
            }
        }

        internal static string SelectColor {
            get {
                return ResourceManager.GetString("SelectColor", resourceCulture);
            }
        }

        internal static string SetBackgroundColorOrTextColor {
            get {
                return ResourceManager.GetString("SetBackgroundColorOrTextColor", resourceCulture);
            }
        }

        internal static string Text {
            get {
                return ResourceManager.GetString("Text", resourceCulture);
            }
        }

        internal static string TheChosenColumnWasAllreadyMandatorySoNoActionWasTaken {
            get {
                return ResourceManager.GetString("TheChosenColumnWasAllreadyMandatorySoNoActionWasTaken", resourceCulture);
            }
        }

        internal static string TheChosenItemWasAllreadyMandatorySoNoActionWasTaken {
            get {
                return ResourceManager.GetString("TheChosenItemWasAllreadyMandatorySoNoActionWasTaken", resourceCulture);
            }
        }

        internal static string TheFollowingFieldsAreMandatory {
            get {
                return ResourceManager.GetString("TheFollowingFieldsAreMandatory", resourceCulture);
            }
        }

        internal static string TheFollowingWasNotSet {
            get {
                return ResourceManager.GetString("TheFollowingWasNotSet", resourceCulture);
            }
        }

        internal static string TipIfYouWantToMakeAUdfMandatoryYouMustFirst {
            get {
                return ResourceManager.GetString("TipIfYouWantToMakeAUdfMandatoryYouMustFirst", resourceCulture);
            }
        }

        internal static string WarningOnly {
            get {
                return ResourceManager.GetString("WarningOnly", resourceCulture);
            }
        }

        internal static string YouCantImportWhileBeingInUpdateMode {
            get {
                return ResourceManager.GetString("YouCantImportWhileBeingInUpdateMode", resourceCulture);
            }
        }
    }
}
