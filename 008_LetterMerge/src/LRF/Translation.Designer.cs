namespace LetterMerge.LRF {
    /// <summary>
    ///   Strongly typed access to the module's translated strings, embedded as
    ///   LetterMerge.LRF.Translation.resources (the neutral Translation.resx beside this file).
    /// </summary>
    internal class Translation {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Translation() {
        }

        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("LetterMerge.LRF.Translation", typeof(Translation).Assembly);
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

        internal static string AFileMustBeChosen {
            get {
                return ResourceManager.GetString("AFileMustBeChosen", resourceCulture);
            }
        }

        internal static string ATemplateMustHaveANameInOrderToBeSaved {
            get {
                return ResourceManager.GetString("ATemplateMustHaveANameInOrderToBeSaved", resourceCulture);
            }
        }

        internal static string ActivitiesNotSaved {
            get {
                return ResourceManager.GetString("ActivitiesNotSaved", resourceCulture);
            }
        }

        internal static string ActivitiesSaved {
            get {
                return ResourceManager.GetString("ActivitiesSaved", resourceCulture);
            }
        }

        internal static string AddTheSelectedBusinessPartnersToTheSelection {
            get {
                return ResourceManager.GetString("AddTheSelectedBusinessPartnersToTheSelection", resourceCulture);
            }
        }

        internal static string AddWithShortcut {
            get {
                return ResourceManager.GetString("AddWithShortcut", resourceCulture);
            }
        }

        internal static string AddingActivity {
            get {
                return ResourceManager.GetString("AddingActivity", resourceCulture);
            }
        }

        internal static string AllBusinessPartners {
            get {
                return ResourceManager.GetString("AllBusinessPartners", resourceCulture);
            }
        }

        internal static string AllCustomers {
            get {
                return ResourceManager.GetString("AllCustomers", resourceCulture);
            }
        }

        internal static string AllLeads {
            get {
                return ResourceManager.GetString("AllLeads", resourceCulture);
            }
        }

        internal static string AllVendors {
            get {
                return ResourceManager.GetString("AllVendors", resourceCulture);
            }
        }

        internal static string AssignedTo {
            get {
                return ResourceManager.GetString("AssignedTo", resourceCulture);
            }
        }

        internal static string AttachMergeFile {
            get {
                return ResourceManager.GetString("AttachMergeFile", resourceCulture);
            }
        }

        internal static string BpSelection {
            get {
                return ResourceManager.GetString("BpSelection", resourceCulture);
            }
        }

        internal static string BpSelectionAdvanced {
            get {
                return ResourceManager.GetString("BpSelectionAdvanced", resourceCulture);
            }
        }

        internal static string Closed {
            get {
                return ResourceManager.GetString("Closed", resourceCulture);
            }
        }

        internal static string Content {
            get {
                return ResourceManager.GetString("Content", resourceCulture);
            }
        }

        internal static string CouldNotDeleteFile {
            get {
                return ResourceManager.GetString("CouldNotDeleteFile", resourceCulture);
            }
        }

        internal static string DeleteWithShortcut {
            get {
                return ResourceManager.GetString("DeleteWithShortcut", resourceCulture);
            }
        }

        internal static string DoneFillingGrid {
            get {
                return ResourceManager.GetString("DoneFillingGrid", resourceCulture);
            }
        }

        internal static string ErrorAttachingFile {
            get {
                return ResourceManager.GetString("ErrorAttachingFile", resourceCulture);
            }
        }

        internal static string ErrorMissingDotNetIntegration {
            get {
                return ResourceManager.GetString("ErrorMissingDotNetIntegration", resourceCulture);
            }
        }

        internal static string ErrorWhileAddingActivity {
            get {
                return ResourceManager.GetString("ErrorWhileAddingActivity", resourceCulture);
            }
        }

        internal static string FileDoesNotExist {
            get {
                return ResourceManager.GetString("FileDoesNotExist", resourceCulture);
            }
        }

        internal static string FillingGridWithBusinessPartners {
            get {
                return ResourceManager.GetString("FillingGridWithBusinessPartners", resourceCulture);
            }
        }

        internal static string IgnoreProperties {
            get {
                return ResourceManager.GetString("IgnoreProperties", resourceCulture);
            }
        }

        internal static string Inactive {
            get {
                return ResourceManager.GetString("Inactive", resourceCulture);
            }
        }

        internal static string IncorrectFormat {
            get {
                return ResourceManager.GetString("IncorrectFormat", resourceCulture);
            }
        }

        internal static string InvalidFileExtension {
            get {
                return ResourceManager.GetString("InvalidFileExtension", resourceCulture);
            }
        }

        internal static string LetterMerge {
            get {
                return ResourceManager.GetString("LetterMerge", resourceCulture);
            }
        }

        internal static string LetterMergeConfiguration {
            get {
                return ResourceManager.GetString("LetterMergeConfiguration", resourceCulture);
            }
        }

        internal static string MassLetterMerge {
            get {
                return ResourceManager.GetString("MassLetterMerge", resourceCulture);
            }
        }

        internal static string MassMerge {
            get {
                return ResourceManager.GetString("MassMerge", resourceCulture);
            }
        }

        internal static string Merge {
            get {
                return ResourceManager.GetString("Merge", resourceCulture);
            }
        }

        internal static string MergedDoc {
            get {
                return ResourceManager.GetString("MergedDoc", resourceCulture);
            }
        }

        internal static string MergingPleaseWait {
            get {
                return ResourceManager.GetString("MergingPleaseWait", resourceCulture);
            }
        }

        internal static string NewTemplateSavedWithTheName {
            get {
                return ResourceManager.GetString("NewTemplateSavedWithTheName", resourceCulture);
            }
        }

        internal static string NoBusinessPartnersSelected {
            get {
                return ResourceManager.GetString("NoBusinessPartnersSelected", resourceCulture);
            }
        }

        internal static string NoBusinessPartnersSelectedForMerge {
            get {
                return ResourceManager.GetString("NoBusinessPartnersSelectedForMerge", resourceCulture);
            }
        }

        internal static string Of {
            get {
                return ResourceManager.GetString("Of", resourceCulture);
            }
        }

        internal static string Personal {
            get {
                return ResourceManager.GetString("Personal", resourceCulture);
            }
        }

        internal static string PreparingDataForBp {
            get {
                return ResourceManager.GetString("PreparingDataForBp", resourceCulture);
            }
        }

        internal static string PreviewCompleted {
            get {
                return ResourceManager.GetString("PreviewCompleted", resourceCulture);
            }
        }

        internal static string PreviewWithShortcut {
            get {
                return ResourceManager.GetString("PreviewWithShortcut", resourceCulture);
            }
        }

        internal static string Reminder {
            get {
                return ResourceManager.GetString("Reminder", resourceCulture);
            }
        }

        internal static string SaveAsActivity {
            get {
                return ResourceManager.GetString("SaveAsActivity", resourceCulture);
            }
        }

        internal static string Simple {
            get {
                return ResourceManager.GetString("Simple", resourceCulture);
            }
        }

        internal static string SqlError {
            get {
                return ResourceManager.GetString("SqlError", resourceCulture);
            }
        }

        internal static string Subject {
            get {
                return ResourceManager.GetString("Subject", resourceCulture);
            }
        }

        internal static string TemplateCouldNotBeDeleted {
            get {
                return ResourceManager.GetString("TemplateCouldNotBeDeleted", resourceCulture);
            }
        }

        internal static string TemplateCouldNotBeSaved {
            get {
                return ResourceManager.GetString("TemplateCouldNotBeSaved", resourceCulture);
            }
        }

        internal static string TemplateDeleted {
            get {
                return ResourceManager.GetString("TemplateDeleted", resourceCulture);
            }
        }

        internal static string TemplateFile {
            get {
                return ResourceManager.GetString("TemplateFile", resourceCulture);
            }
        }

        internal static string TemplateManager {
            get {
                return ResourceManager.GetString("TemplateManager", resourceCulture);
            }
        }

        internal static string TheFollowingTemplateCouldNotBeUpdated {
            get {
                return ResourceManager.GetString("TheFollowingTemplateCouldNotBeUpdated", resourceCulture);
            }
        }

        internal static string TheFollowingTemplateHasBeenUpdated {
            get {
                return ResourceManager.GetString("TheFollowingTemplateHasBeenUpdated", resourceCulture);
            }
        }

        internal static string TheFormThatOpenedThisFormHasBeenClosed {
            get {
                return ResourceManager.GetString("TheFormThatOpenedThisFormHasBeenClosed", resourceCulture);
            }
        }

        internal static string UpdateWithShortcut {
            get {
                return ResourceManager.GetString("UpdateWithShortcut", resourceCulture);
            }
        }

        internal static string WhereClauseMustBePresentToRetriveAValidResult {
            get {
                return ResourceManager.GetString("WhereClauseMustBePresentToRetriveAValidResult", resourceCulture);
            }
        }
    }
}
