/*
 * Keeps the document categories in a lazily filled static list and writes changes to the category
 * user table row by row. Reads go through GetAllCategorysAsList, which loads the table on first
 * use. Each add, update or remove clears the list afterwards, so the next read loads it again. The
 * list also feeds the combo values, filtered by root type, with a leading root or "all" entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using B1DocumentManager.LRF;
using B1DocumentManager.Model;
using SBO.DataAccess;
using SBO.DI;
using SBO.QuariFen.LRF;

namespace B1DocumentManager.Control.Caches
{
    /// <summary>
    /// The document categories (sub-folders below a root folder) of the category table; read once
    /// and reloaded after every change.
    /// </summary>
    public static class CategoryController
    {
        /// <summary>
        /// Combo values that stand for "no category": the file goes straight into the root folder.
        /// </summary>
        public const string BusinessPartnerRootValue = "-999B";
        public const string ItemsRootValue = "-999I";

        /// <summary>
        /// Null means not loaded; it is set by GetAllCategorysAsList and cleared by Refresh.
        /// </summary>
        private static List<Category> _cachedCategorys;

        public static bool IsCached
        {
            get { return _cachedCategorys != null; }
        }

        public static List<Category> GetAllCategorysAsList()
        {
            // The table is read only when the cache is empty. Every caller gets the same list
            // instance, so changes made to it are seen by all of them until the next refresh.
            if (_cachedCategorys == null)
                _cachedCategorys = GetFromDatabase();

            return _cachedCategorys;
        }

        /// <summary>
        /// Null when no category has the code (for example a root or "all" value).
        /// </summary>
        public static Category GetCategoryByCode(string code)
        {
            // Matches the code exactly against the cached list, loading the list first when
            // needed.
            return GetAllCategorysAsList().FirstOrDefault(c => c.Code == code);
        }

        /// <summary>
        /// The categories of one root type, code to description. Root adds the root folder entry
        /// first (the value the defaults use); All adds an empty entry that matches every category.
        /// </summary>
        public static Dictionary<string, string> GetAllCategorysAsValidValues(RootType rootType, CategoryValidValueType validValueType)
        {
            var validValues = new Dictionary<string, string>();

            // For Root and BusinessPartner the result starts with {"-999B": root folder text},
            // followed by that type's categories in code order.
            if (validValueType == CategoryValidValueType.Root)
            {
                if (rootType == RootType.BusinessPartner)
                    validValues.Add(BusinessPartnerRootValue, Translation.BusinessPartnerRootFolder);
                else
                    validValues.Add(ItemsRootValue, Translation.ItemsRootFolder);
            }
            else
            {
                validValues.Add(string.Empty, SboTranslation.All);
            }

            foreach (var category in GetAllCategorysAsList().Where(c => c.Type == rootType))
            {
                // The indexer is used, so a category whose code equals the first entry's key
                // replaces that entry instead of throwing on a duplicate.
                validValues[category.Code] = category.Description;
            }

            return validValues;
        }

        public static void AddCategorys(IEnumerable<Category> categorys)
        {
            foreach (var category in categorys)
            {
                var table = new B1UserTable(Tables.Category.Uid);
                SetFields(table, category);
                // Each category is saved on its own. The first failure throws with the client's
                // last error, leaving the categories before it saved and the list not yet cleared.
                if (!table.AddWithAutoCode(true))
                {
                    throw new Exception(GetLastError.ErrorNumberAndDescription);
                }
            }

            Refresh();
        }

        public static void UpdateCategorys(IEnumerable<Category> categorys)
        {
            foreach (var category in categorys)
            {
                var table = new B1UserTable(Tables.Category.Uid);
                // Categories whose code is not found in the table are skipped without error.
                if (table.GetByKey(category.Code))
                {
                    SetFields(table, category);
                    if (!table.Update())
                    {
                        throw new Exception(GetLastError.ErrorNumberAndDescription);
                    }
                }
            }

            Refresh();
        }

        public static void RemoveCategorys(IEnumerable<string> codes)
        {
            foreach (var code in codes)
            {
                var table = new B1UserTable(Tables.Category.Uid);
                // A code that is not found is skipped; only a failed remove throws.
                if (table.GetByKey(code) && !table.Remove())
                {
                    throw new Exception(GetLastError.ErrorNumberAndDescription);
                }
            }

            Refresh();
        }

        private static void SetFields(B1UserTable table, Category category)
        {
            table["U_" + Tables.Category.Fields.FolderName].ValueAsString = category.FolderName;
            table["U_" + Tables.Category.Fields.Description].ValueAsString = category.Description;
            // The root type is stored as its integer value and cast back to RootType in
            // GetFromDatabase.
            table["U_" + Tables.Category.Fields.Type].ValueAsInteger = (int)category.Type;
        }

        private static void Refresh()
        {
            GC.Collect();
            // Clearing the list makes the next read load the table again.
            _cachedCategorys = null;
        }

        private static List<Category> GetFromDatabase()
        {
            var categorys = new List<Category>();
            // Ordered by Code, so the cached list is in code order.
            string sql = string.Format("SELECT Code, U_{0}, U_{1}, U_{2} FROM [@{3}] ORDER BY Code",
                Tables.Category.Fields.FolderName, Tables.Category.Fields.Description, Tables.Category.Fields.Type, Tables.Category.Uid);

            var reader = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(sql);
            try
            {
                foreach (var row in reader.Rows)
                {
                    categorys.Add(new Category(row.GetValueAsString("Code"),
                        row.GetValueAsString("U_" + Tables.Category.Fields.FolderName),
                        row.GetValueAsString("U_" + Tables.Category.Fields.Description),
                        (RootType)row.GetValueAsInteger("U_" + Tables.Category.Fields.Type)));
                }
            }
            finally
            {
                reader.Close();
            }

            return categorys;
        }
    }
}
