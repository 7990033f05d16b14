/*
 * Defines three immutable data holders. SaveFileParams describes a file to store: its name, the
 * root and category folders, a key and a name, keyword pairs and the kind of file operation.
 * SearchOptions bundles every search criterion: root type, term, date range, business partner and
 * item with their keyword filters, where to search, which object types to include, the category
 * folders and the data-scope flags. SearchResult carries one hit: object type, id, details, date,
 * file path and object key.
 */
using System;
using System.Collections.Generic;

namespace B1DocumentManager.Model
{
    public class SaveFileParams
    {
        #region Constructors

        /// <summary>
        /// The category argument ends up in CategoryFolder. The keyWords dictionary is stored by
        /// reference, so changes the caller makes to it later show through KeyWords.
        /// </summary>
        public SaveFileParams(string fileName, string rootFolder, string category, string key, string name, Dictionary<string, string> keyWords, FileOperationType operationType)
        {
            FileName = fileName;
            RootFolder = rootFolder;
            CategoryFolder = category;
            Key = key;
            Name = name;
            KeyWords = keyWords;
            OperationType = operationType;
        }

        #endregion

        #region Properties

        public string FileName { get; private set; }
        public string RootFolder { get; private set; }
        public string Key { get; private set; }
        public string Name { get; private set; }
        public string CategoryFolder { get; private set; }
        public Dictionary<string, string> KeyWords { get; private set; }
        public FileOperationType OperationType { get; private set; }

        #endregion
    }

    public class SearchOptions
    {
        #region Constructors

        /// <summary>
        /// The argument searchString is stored as SearchTerm, and nothing here compares fromDate
        /// with toDate. Both keyword filters and the object type list are kept by reference, so
        /// later changes by the caller show through these properties. The parameter order differs
        /// from the property order and ends in adjacent flags, so positional callers must follow
        /// this signature: searchInFiles, the type list, searchInSapBusinessOne, the item folder,
        /// the business partner folder, currentUserDataOnly, includeClosedAndFrozenData.
        /// </summary>
        public SearchOptions(RootType searchType, string searchString, DateTime fromDate, DateTime toDate, string businessPartner, KeywordCollection businessPartnerKeywordsFilter, string item, KeywordCollection itemKeywordsFilter, bool searchInFiles
            , List<string> objectTypesToIncludeInSearch, bool searchInSapBusinessOne, string categoryFolderItem, string categoryFolderBusinessPartner, bool currentUserDataOnly, bool includeClosedAndFrozenData)
        {
            SearchType = searchType;
            SearchTerm = searchString;
            SearchInSapBusinessOne = searchInSapBusinessOne;
            CategoryFolderItem = categoryFolderItem;
            CategoryFolderBusinessPartner = categoryFolderBusinessPartner;
            CurrentUserDataOnly = currentUserDataOnly;
            IncludeClosedAndFrozenData = includeClosedAndFrozenData;
            FromDate = fromDate;
            ToDate = toDate;
            BusinessPartner = businessPartner;
            BusinessPartnerKeywordsFilter = businessPartnerKeywordsFilter;
            Item = item;
            ItemKeywordsFilter = itemKeywordsFilter;
            SearchInFiles = searchInFiles;
            ObjectTypesToIncludeInSearch = objectTypesToIncludeInSearch;
        }

        #endregion

        #region Properties
        public bool SearchInSapBusinessOne { private set; get; }
        public RootType SearchType { private set; get; }
        public string SearchTerm { get; private set; }
        public DateTime FromDate { get; private set; }
        public DateTime ToDate { get; private set; }
        public string BusinessPartner { get; private set; }
        public KeywordCollection BusinessPartnerKeywordsFilter { get; private set; }
        public string Item { get; private set; }
        public KeywordCollection ItemKeywordsFilter { get; private set; }
        public bool SearchInFiles { get; private set; }
        public List<string> ObjectTypesToIncludeInSearch { get; private set; }
        public string CategoryFolderItem { get; private set; }
        public string CategoryFolderBusinessPartner { get; private set; }
        public bool CurrentUserDataOnly { get; private set; }
        public bool IncludeClosedAndFrozenData { get; private set; }

        #endregion
    }

    public class SearchResult
    {
        #region Constructors

        /// <summary>
        /// All six values are stored unchanged, with no check that FilePath or ObjectKey is set.
        /// </summary>
        public SearchResult(string objectType, string id, string details, DateTime date, string filePath, string objectKey)
        {
            ObjectType = objectType;
            Id = id;
            Details = details;
            Date = date;
            FilePath = filePath;
            ObjectKey = objectKey;
        }

        #endregion

        #region Properties

        public string ObjectType { get; private set; }
        public string Id { get; private set; }
        public string Details { get; private set; }
        public DateTime Date { get; private set; }
        public string FilePath { get; private set; }
        public string ObjectKey { get; private set; } 
        #endregion
    }
}
