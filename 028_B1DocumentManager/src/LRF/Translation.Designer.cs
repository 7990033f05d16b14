// Strongly typed resource class for the part's strings (none existed; written from the keys the
// part uses). The strings are in Translation.resx beside it, embedded as B1DocumentManager.LRF.Translation.resources.
namespace B1DocumentManager.LRF {
    using System;

    internal class Translation {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Translation() {
        }

        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("B1DocumentManager.LRF.Translation", typeof(Translation).Assembly);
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

        internal static string AddFile {
            get {
                return ResourceManager.GetString("AddFile", resourceCulture);
            }
        }

        internal static string AdministerCategories {
            get {
                return ResourceManager.GetString("AdministerCategories", resourceCulture);
            }
        }

        internal static string AdministerFolders {
            get {
                return ResourceManager.GetString("AdministerFolders", resourceCulture);
            }
        }

        internal static string AdministerKeywords {
            get {
                return ResourceManager.GetString("AdministerKeywords", resourceCulture);
            }
        }

        internal static string AdministerKeywordsFor {
            get {
                return ResourceManager.GetString("AdministerKeywordsFor", resourceCulture);
            }
        }

        internal static string AdministerTemplates {
            get {
                return ResourceManager.GetString("AdministerTemplates", resourceCulture);
            }
        }

        internal static string AdministerTemplatesFor {
            get {
                return ResourceManager.GetString("AdministerTemplatesFor", resourceCulture);
            }
        }

        internal static string AdministrateCategoryFor {
            get {
                return ResourceManager.GetString("AdministrateCategoryFor", resourceCulture);
            }
        }

        internal static string AKeywordIsUsedMoreThanOnce {
            get {
                return ResourceManager.GetString("AKeywordIsUsedMoreThanOnce", resourceCulture);
            }
        }

        internal static string AreYouSureYouWantToDeleteThisKeyword {
            get {
                return ResourceManager.GetString("AreYouSureYouWantToDeleteThisKeyword", resourceCulture);
            }
        }

        internal static string AreYouSureYouWishToDeleteThisCategory {
            get {
                return ResourceManager.GetString("AreYouSureYouWishToDeleteThisCategory", resourceCulture);
            }
        }

        internal static string Attach {
            get {
                return ResourceManager.GetString("Attach", resourceCulture);
            }
        }

        internal static string AttachDocument {
            get {
                return ResourceManager.GetString("AttachDocument", resourceCulture);
            }
        }

        internal static string B1DocumentManager {
            get {
                return ResourceManager.GetString("B1DocumentManager", resourceCulture);
            }
        }

        internal static string BusinessPartnerRootFolder {
            get {
                return ResourceManager.GetString("BusinessPartnerRootFolder", resourceCulture);
            }
        }

        internal static string CannotRemoveSelectedSinceItIsTheDefaultCategory {
            get {
                return ResourceManager.GetString("CannotRemoveSelectedSinceItIsTheDefaultCategory", resourceCulture);
            }
        }

        internal static string CategoryConfiguration {
            get {
                return ResourceManager.GetString("CategoryConfiguration", resourceCulture);
            }
        }

        internal static string ChooseAtLeastOneThingToSearchFor {
            get {
                return ResourceManager.GetString("ChooseAtLeastOneThingToSearchFor", resourceCulture);
            }
        }

        internal static string ContinueWithoutSavingData {
            get {
                return ResourceManager.GetString("ContinueWithoutSavingData", resourceCulture);
            }
        }

        internal static string CouldNotRemoveTemplates {
            get {
                return ResourceManager.GetString("CouldNotRemoveTemplates", resourceCulture);
            }
        }

        internal static string CouldNotSetDefaultValue {
            get {
                return ResourceManager.GetString("CouldNotSetDefaultValue", resourceCulture);
            }
        }

        internal static string CreateAsCopy {
            get {
                return ResourceManager.GetString("CreateAsCopy", resourceCulture);
            }
        }

        internal static string DefaultsConfiguration {
            get {
                return ResourceManager.GetString("DefaultsConfiguration", resourceCulture);
            }
        }

        internal static string DefaultValue {
            get {
                return ResourceManager.GetString("DefaultValue", resourceCulture);
            }
        }

        internal static string DeleteFile {
            get {
                return ResourceManager.GetString("DeleteFile", resourceCulture);
            }
        }

        internal static string DeleteKeyword {
            get {
                return ResourceManager.GetString("DeleteKeyword", resourceCulture);
            }
        }

        internal static string DisplayingSearchResult {
            get {
                return ResourceManager.GetString("DisplayingSearchResult", resourceCulture);
            }
        }

        internal static string Error {
            get {
                return ResourceManager.GetString("Error", resourceCulture);
            }
        }

        internal static string ExecutingSearch {
            get {
                return ResourceManager.GetString("ExecutingSearch", resourceCulture);
            }
        }

        internal static string Favorite {
            get {
                return ResourceManager.GetString("Favorite", resourceCulture);
            }
        }

        internal static string FileDoesNotExist {
            get {
                return ResourceManager.GetString("FileDoesNotExist", resourceCulture);
            }
        }

        internal static string FilePath {
            get {
                return ResourceManager.GetString("FilePath", resourceCulture);
            }
        }

        internal static string FileSavedSuccessfully {
            get {
                return ResourceManager.GetString("FileSavedSuccessfully", resourceCulture);
            }
        }

        internal static string FileWillBeSavedContinue {
            get {
                return ResourceManager.GetString("FileWillBeSavedContinue", resourceCulture);
            }
        }

        internal static string FolderName {
            get {
                return ResourceManager.GetString("FolderName", resourceCulture);
            }
        }

        internal static string FromDateIsLaterThanToDate {
            get {
                return ResourceManager.GetString("FromDateIsLaterThanToDate", resourceCulture);
            }
        }

        internal static string Id {
            get {
                return ResourceManager.GetString("Id", resourceCulture);
            }
        }

        internal static string IncludeClosedData {
            get {
                return ResourceManager.GetString("IncludeClosedData", resourceCulture);
            }
        }

        internal static string InvalidFolderName {
            get {
                return ResourceManager.GetString("InvalidFolderName", resourceCulture);
            }
        }

        internal static string ItemDescription {
            get {
                return ResourceManager.GetString("ItemDescription", resourceCulture);
            }
        }

        internal static string ItemsRootFolder {
            get {
                return ResourceManager.GetString("ItemsRootFolder", resourceCulture);
            }
        }

        internal static string ItIsNotPossibleToChangeTheRootTypeWhilstInUpdateMode {
            get {
                return ResourceManager.GetString("ItIsNotPossibleToChangeTheRootTypeWhilstInUpdateMode", resourceCulture);
            }
        }

        internal static string JournalEntry {
            get {
                return ResourceManager.GetString("JournalEntry", resourceCulture);
            }
        }

        internal static string Keyword {
            get {
                return ResourceManager.GetString("Keyword", resourceCulture);
            }
        }

        internal static string KeywordContainsIllegalCharacter {
            get {
                return ResourceManager.GetString("KeywordContainsIllegalCharacter", resourceCulture);
            }
        }

        internal static string KeywordFilter {
            get {
                return ResourceManager.GetString("KeywordFilter", resourceCulture);
            }
        }

        internal static string KeywordIsMissingDescription {
            get {
                return ResourceManager.GetString("KeywordIsMissingDescription", resourceCulture);
            }
        }

        internal static string KeywordType {
            get {
                return ResourceManager.GetString("KeywordType", resourceCulture);
            }
        }

        internal static string KeywordTypeIsUsedMoreThanOnce {
            get {
                return ResourceManager.GetString("KeywordTypeIsUsedMoreThanOnce", resourceCulture);
            }
        }

        internal static string Link {
            get {
                return ResourceManager.GetString("Link", resourceCulture);
            }
        }

        internal static string Metadata {
            get {
                return ResourceManager.GetString("Metadata", resourceCulture);
            }
        }

        internal static string More {
            get {
                return ResourceManager.GetString("More", resourceCulture);
            }
        }

        internal static string NewDocument {
            get {
                return ResourceManager.GetString("NewDocument", resourceCulture);
            }
        }

        internal static string NewFile {
            get {
                return ResourceManager.GetString("NewFile", resourceCulture);
            }
        }

        internal static string NoFileSelected {
            get {
                return ResourceManager.GetString("NoFileSelected", resourceCulture);
            }
        }

        internal static string NoLinkKeySelected {
            get {
                return ResourceManager.GetString("NoLinkKeySelected", resourceCulture);
            }
        }

        internal static string OneOrMoreLinesIsMissingANameOrDescription {
            get {
                return ResourceManager.GetString("OneOrMoreLinesIsMissingANameOrDescription", resourceCulture);
            }
        }

        internal static string OnlyCurrentUsersData {
            get {
                return ResourceManager.GetString("OnlyCurrentUsersData", resourceCulture);
            }
        }

        internal static string PreviewFile {
            get {
                return ResourceManager.GetString("PreviewFile", resourceCulture);
            }
        }

        internal static string PreviewFolder {
            get {
                return ResourceManager.GetString("PreviewFolder", resourceCulture);
            }
        }

        internal static string RemoveFile {
            get {
                return ResourceManager.GetString("RemoveFile", resourceCulture);
            }
        }

        internal static string SaveAsMyDefault {
            get {
                return ResourceManager.GetString("SaveAsMyDefault", resourceCulture);
            }
        }

        internal static string SaveFile {
            get {
                return ResourceManager.GetString("SaveFile", resourceCulture);
            }
        }

        internal static string SearchCouldNotBeExecuted {
            get {
                return ResourceManager.GetString("SearchCouldNotBeExecuted", resourceCulture);
            }
        }

        internal static string SearchDocuments {
            get {
                return ResourceManager.GetString("SearchDocuments", resourceCulture);
            }
        }

        internal static string SearchInFiles {
            get {
                return ResourceManager.GetString("SearchInFiles", resourceCulture);
            }
        }

        internal static string SearchInSap {
            get {
                return ResourceManager.GetString("SearchInSap", resourceCulture);
            }
        }

        internal static string SearchInSapFilter {
            get {
                return ResourceManager.GetString("SearchInSapFilter", resourceCulture);
            }
        }

        internal static string SearchOptions {
            get {
                return ResourceManager.GetString("SearchOptions", resourceCulture);
            }
        }

        internal static string SearchType {
            get {
                return ResourceManager.GetString("SearchType", resourceCulture);
            }
        }

        internal static string SelectDefaultCategoryForBusinessPartner {
            get {
                return ResourceManager.GetString("SelectDefaultCategoryForBusinessPartner", resourceCulture);
            }
        }

        internal static string SelectDefaultCategoryForItems {
            get {
                return ResourceManager.GetString("SelectDefaultCategoryForItems", resourceCulture);
            }
        }

        internal static string SelectionSaved {
            get {
                return ResourceManager.GetString("SelectionSaved", resourceCulture);
            }
        }

        internal static string SelectTypes {
            get {
                return ResourceManager.GetString("SelectTypes", resourceCulture);
            }
        }

        internal static string TemplateAdministration {
            get {
                return ResourceManager.GetString("TemplateAdministration", resourceCulture);
            }
        }

        internal static string TemplateFilePathIsMissing {
            get {
                return ResourceManager.GetString("TemplateFilePathIsMissing", resourceCulture);
            }
        }

        internal static string TemplateNameIsMissing {
            get {
                return ResourceManager.GetString("TemplateNameIsMissing", resourceCulture);
            }
        }

        internal static string YouCanOnlySelectOneDefaultTemplate {
            get {
                return ResourceManager.GetString("YouCanOnlySelectOneDefaultTemplate", resourceCulture);
            }
        }

        internal static string YouCanOnlySelectTwoFavorites {
            get {
                return ResourceManager.GetString("YouCanOnlySelectTwoFavorites", resourceCulture);
            }
        }
    }
}
