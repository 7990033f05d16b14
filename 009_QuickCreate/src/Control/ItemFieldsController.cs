/*
 * Builds the list of item fields, each with a display position, and saves a new order for them.
 * GetFields joins a fixed set of built-in fields with the OITM user-defined fields, leaving out
 * DocBase, DocEntry and DocumentObject types. It then overwrites positions from the records stored
 * in the BOY_23_QCCIF user table. GetItemFields caches that list. UpdateFieldOrder replaces every
 * stored row in one transaction and then resets the caches. GetUdfByAlias keeps its own lazily
 * loaded list of OITM user-defined fields, which the reset drops.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Elderix.Utilities;
using SBO.QuariFen.LRF;
using SBO.Businesslogic;
using SBO.DataAccess;
using SBO.DI;
using SBO.UI;
using QuickCreate.Model;

namespace QuickCreate.Control
{
    public static class ItemFieldsController
    {
        #region Caching

        /// <summary>
        /// Full field list with database positions; it is null until GetItemFields or ResetCache
        /// builds it.
        /// </summary>
        private static List<ItemField> _cachedList;

        /// <summary>
        /// OITM user-defined fields used only by GetUdfByAlias; loaded on the first
        /// StandardItemMaster lookup and set back to null by ResetCache.
        /// </summary>
        private static List<UdfHelper.Udf> _cachedItemFields;
        /// <summary>
        /// True only after both GetItemFields and a StandardItemMaster lookup have run, and false
        /// again right after UpdateFieldOrder, since its reset clears the UDF list.
        /// </summary>
        public static bool IsCached
        {
            get
            {
                return (_cachedList != null) && (_cachedItemFields != null);
            }
        }
        #endregion

        /// <summary>
        /// Retrieves the ItemFields from persistence
        /// </summary>
        /// <returns></returns>
        public static List<ItemField> GetItemFields()
        {
            // The first call builds the list; later calls return the same instance, so a caller's
            // changes to its items are seen by every later caller.
            return _cachedList ?? (_cachedList = GetFields());
        }

        private static void ResetCache()
        {
            // Rebuilds the field list at once from the database, while the UDF list is only
            // dropped and reloads on its next lookup.
            _cachedList = GetFields();
            _cachedItemFields = null;
        }

        public static UdfHelper.Udf GetUdfByAlias(string alias, UdfSource formSection)
        {
            UdfHelper.Udf udf = null;
            // Any other section yields null, as does an alias with no exact, case-sensitive match.
            if (formSection == UdfSource.StandardItemMaster)
            {
                _cachedItemFields = _cachedItemFields ?? UdfHelper.GetUdfsFromTable("OITM");
                udf = _cachedItemFields.FirstOrDefault(udf1 => udf1.Alias == alias);
            }

            return udf;
        }
        

        /// <summary>
        /// Updated the item fields
        /// </summary>
        /// <param name="itemFields"></param>
        public static void UpdateFieldOrder(List<ItemField> itemFields)
        {
            // Deleting every row and adding the given list back run in one transaction, so a
            // failure in any step restores the earlier rows; an empty list leaves the table empty,
            // and every field then falls back to position 999.
            Transactions.Start();
            try
            {
                //delete all
                B1Recordset.DoQuery("DELETE FROM [@BOY_23_QCCIF]"); //Delete all
                GC.Collect(); //Collect to enable deletion (releasing all references to item fields)
                //add record again
                if (itemFields.Count > 0)
                {
                    foreach (var itemField in itemFields)
                    {
                        AddItemField(itemField);
                    }
                }
                Transactions.EndAndCommit();
                // Caches are refreshed only after a successful commit; on rollback they keep the
                // old positions.
                ResetCache();
                CacheController.ResetDatabaseXmlHash("BOY_23_02");
            }
            catch
            {
                // The rollback runs before the bare throw, which passes the original exception on
                // to the caller.
                Transactions.EndAndRollback();
                throw;
            }
        }

        private static void AddItemField(ItemField itemField)
        {
            // A new table object per field; ItemUid, Position and Udf are written as given, so a
            // built-in field from GetFields stores an empty Udf and a user-defined field an empty
            // ItemUid.
            var workTable = new B1UserTable("BOY_23_QCCIF");

            workTable["U_BOY_ITEMUID"].ValueAsString = itemField.ItemUid;
            workTable["U_BOY_POSITION"].ValueAsInteger = itemField.Position;
            workTable["U_BOY_UDF"].ValueAsString = itemField.Udf;
            //Adds the record without custom code
            workTable.AddWithAutoCode(true);
            GC.Collect(); //Collect to enable deletion (releasing all references to item fields)
        }

        /// <summary>
        /// Get the fields from the database
        /// </summary>
        /// <returns></returns>
        private static IEnumerable<ItemField> GetItemFieldsFromDatabase()
        {
            // Reads the stored records through the data layer's ItemField object generator;
            // GetFields enumerates the result once.
            var bdlComposite = DataLayerHelper.GetBestPossibleDataLayerInstance();

            var op = bdlComposite.ObjectGenerator<ItemField>();
            return op.GetRecords();
        }

        internal static List<ItemField> GetFields()
        {
            // Built-in fields carry an ItemUid and an empty Udf; every field starts at position
            // 999, which stays for any field without a stored record.
            var fields = new List<ItemField>
            {
                //Purchase
                new ItemField("BOY_23_C2", 999, string.Empty, SboTranslation.Manufacture),
                new ItemField("BOY_23C13", 999, string.Empty, SboTranslation.ShippingType),
                new ItemField("BOY_23_E1" ,999 ,string.Empty ,"Purchase Length"), //purchase
                new ItemField("BOY_23_E2" ,999 ,string.Empty ,"Purchase Width"),
                new ItemField("BOY_23_E3" ,999 ,string.Empty , "Purchase " + SboTranslation.Height),
                new ItemField("BOY_23_E4" ,999 ,string.Empty ,"Purchase Weight"),
                new ItemField("BOY_23_C1", 999, string.Empty, "Purchase Volume Unit"),
                new ItemField("BOY_23_E9" ,999 ,string.Empty ,"Purchase Factor 1"),
                new ItemField("BOY_23E10" ,999 ,string.Empty ,"Purchase Factor 2"),
                new ItemField("BOY_23E11" ,999 ,string.Empty ,"Purchase Factor 3"),
                new ItemField("BOY_23E12" ,999 ,string.Empty ,"Purchase Factor 4"),
                new ItemField("BOY_23C14", 999, string.Empty, SboTranslation.CustomsGroup),
                new ItemField("BOY_23E18" ,999 ,string.Empty ,"Purchase Packing UoM"),
                new ItemField("BOY_23E17" ,999 ,string.Empty ,"Purchase UoM"),
                new ItemField("BOY_23E19" ,999 ,string.Empty ,"Purchase quantity per packing UoM"),
                new ItemField("BOY_23E20" ,999 ,string.Empty ,"Mfr Catalog No."),
                new ItemField("BOY_23C15", 999, string.Empty, "Vat Type"),
                new ItemField("BOY_23E25" ,999 ,string.Empty ,"Items per Purchase Unit"),
                //Sales
                new ItemField("BOY_23_E5" ,999 ,string.Empty ,"Sales Length"),
                new ItemField("BOY_23_E6" ,999 ,string.Empty ,"Sales Width"),
                new ItemField("BOY_23_E7" ,999 ,string.Empty , "Sales " + SboTranslation.Height),
                new ItemField("BOY_23_E8" ,999 ,string.Empty ,"Sales Weight"),
                new ItemField("BOY_23_C7" ,999 ,string.Empty ,"Sales Volume Unit"),
                new ItemField("BOY_23E13" ,999 ,string.Empty ,"Sales Factor 1"),
                new ItemField("BOY_23E14" ,999 ,string.Empty ,"Sales Factor 2"),
                new ItemField("BOY_23E15" ,999 ,string.Empty ,"Sales Factor 3"),
                new ItemField("BOY_23E16" ,999 ,string.Empty ,"Sales Factor 4"),
                new ItemField("BOY_23E22" ,999 ,string.Empty ,"Sales Packing UoM"),
                new ItemField("BOY_23E21" ,999 ,string.Empty ,"Sales UoM"),
                new ItemField("BOY_23E23" ,999 ,string.Empty ,"Sales quantity per packing UoM"),
                new ItemField("BOY_23E24" ,999 ,string.Empty ,"Items per Sales Unit"),

                new ItemField("BOY_23E26", 999, string.Empty, "Item Cost")
            };

            
            // User-defined OITM fields get an empty ItemUid, their alias as Udf and their
            // description as label.
            fields.AddRange(UdfHelper.GetUdfsFromTable("OITM").
                Where(udf => udf.UdfType != UdfType.DocBase && udf.UdfType != UdfType.DocEntry && !(udf.UdfType == UdfType.DocumentObject))
                .Select(udf => new ItemField(string.Empty, 999, udf.Alias, udf.Description)));

            //Update the list with positions from the database
            foreach (var dbField in GetItemFieldsFromDatabase())
            {
                // A stored row matches by ItemUid or by Udf, but only on a non-empty value, so the
                // empty ItemUids of user-defined fields never match each other. For example, a row
                // with an empty ItemUid, a Udf equal to some alias and Position 2 moves that
                // user-defined field to 2. If two rows match one field, the last one read wins.
                foreach (var field in fields.Where(x => (!string.IsNullOrEmpty(dbField.ItemUid) && dbField.ItemUid == x.ItemUid) || (!string.IsNullOrEmpty(dbField.Udf) && dbField.Udf == x.Udf)))
                {
                    field.Position = dbField.Position;
                }
            }

            return fields;
        }
    }
}
