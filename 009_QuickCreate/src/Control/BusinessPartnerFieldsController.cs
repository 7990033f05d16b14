/*
 * Supplies the list of business partner fields that can be shown, together with their stored
 * display order, and caches that list. GetFields merges fixed item-UID fields with the
 * user-defined fields of OCRD, CRD1 and OCPR, giving each one position 999. It then overwrites
 * positions with the rows stored in BOY_23_QCCBF. UpdateFieldOrder replaces those stored rows
 * inside a transaction and then rebuilds the cache, and CreateDefaultData seeds nine default rows
 * when the table is empty. Two static caches hold the field list and the OCRD UDF list; they are
 * shared state with no locking.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SBO.QuariFen.LRF;
using SBO.Businesslogic;
using SBO.DataAccess;
using SBO.DI;
using QuickCreate.Model;
using QuickCreate.LRF;

namespace QuickCreate.Control {
	public static class BusinessPartnerFieldsController {

        /// <summary>
        /// Merged field list built by GetFields; it is rebuilt by ResetCache after each saved
        /// reorder.
        /// </summary>
        private static List<BusinessPartnerField> _cachedList;
        /// <summary>
        /// OCRD UDFs for header lookups, filled lazily by GetUdfByAlias. CRD1 and OCPR UDFs are not
        /// cached and are queried on every call.
        /// </summary>
        private static List<UdfHelper.Udf> _cachedBpFields;

        /// <summary>
        /// Becomes true only after both GetBpFields and a Header-section GetUdfByAlias call have
        /// run. It turns false again after UpdateFieldOrder, because ResetCache clears the UDF
        /// part.
        /// </summary>
        public static bool IsCached { get { return _cachedList != null && _cachedBpFields != null; } }

        public static List<BusinessPartnerField> GetBpFields() {
	        return _cachedList ?? (_cachedList = GetFields());
        }

        /// <summary>
        /// Rebuilds the field list eagerly, so the positions just committed are read back, and
        /// drops the header UDF cache so that it is reloaded on the next lookup.
        /// </summary>
        private static void ResetCache() {
            _cachedList = GetFields();
            _cachedBpFields = null;
        }

        /// <summary>
        /// Compares against the plain UDF alias, without the A_ or C_ prefixes that GetFields adds.
        /// Returns null when nothing matches or when formSection is none of the three handled
        /// values.
        /// </summary>
        public static UdfHelper.Udf GetUdfByAlias(string alias, UdfSource formSection) {
            UdfHelper.Udf udf = null;
            switch (formSection) {
                case UdfSource.Header:
                    if (_cachedBpFields == null) {
                        _cachedBpFields = UdfHelper.GetUdfsFromTable("OCRD");
                    }
                    udf = _cachedBpFields.FirstOrDefault(x => x.Alias == alias);
                    break;
                case UdfSource.Addresses:
                    udf = UdfHelper.GetUdfsFromTable("CRD1").FirstOrDefault(x => x.Alias == alias);
                    break;
                case UdfSource.ContactPersons:
                    udf = UdfHelper.GetUdfsFromTable("OCPR").FirstOrDefault(x => x.Alias == alias);
                    break;
            }
            return udf;
        }

        /// <summary>
        /// Replaces the whole stored order. All rows are deleted, then the given fields are
        /// written, or the defaults when the sequence is empty. The sequence is enumerated twice,
        /// once for Count and once for the loop.
        /// </summary>
        public static void UpdateFieldOrder(IEnumerable<BusinessPartnerField> bpFields) {
			Transactions.Start();
			try {
				B1Recordset.DoQuery("DELETE FROM [@BOY_23_QCCBF]");
			    GC.Collect();

                // An empty list cannot leave the table empty, because CreateDefaultData then sees
                // zero rows after the DELETE and inserts the nine defaults.
                if (bpFields.Count() != 0) {
                    foreach (var bpField in bpFields) {
                        AddBpField(bpField);
                    }
                } else {
                    CreateDefaultData();
                }

				// The cache and the XML hash are reset only after the commit, so GetFields reads
				// committed rows. On failure, the rollback leaves the cache as it was and the
				// exception is rethrown.
				Transactions.EndAndCommit();
                ResetCache();
                CacheController.ResetDatabaseXmlHash("BOY_23_01");
			} catch {
				Transactions.EndAndRollback();
				throw;
			}
		}
        private static void AddBpField(BusinessPartnerField businessPartnerField) {
            var userTable = new B1UserTable("BOY_23_QCCBF");
            userTable["U_BOY_ITEMUID"].ValueAsString = businessPartnerField.ItemUid;
            userTable["U_BOY_POSITION"].ValueAsInteger = businessPartnerField.Position;
            userTable["U_BOY_UDF"].ValueAsString = businessPartnerField.Udf;
            userTable.AddWithAutoCode(true);
            GC.Collect();
        }
        /// <summary>
        /// Every field starts at position 999. UDFs keep their own alias for OCRD, get an "A_"
        /// prefix for CRD1 and a "C_" prefix for OCPR, and Graphic, Link and Date UDFs are
        /// excluded.
        /// </summary>
        private static List<BusinessPartnerField> GetFields() {
            var ret = new List<BusinessPartnerField>();

            ret.Add(new BusinessPartnerField("BOY_23_11", 999, string.Empty, SboTranslation.Group));
            ret.Add(new BusinessPartnerField("BOY_23_64", 999, string.Empty, SboTranslation.Currency));
            ret.Add(new BusinessPartnerField("BOY_23_19", 999, string.Empty, SboTranslation.FederalTaxId));
            ret.Add(new BusinessPartnerField("BOY_23_34", 999, string.Empty, SboTranslation.Phone));
            ret.Add(new BusinessPartnerField("BOY_23_65", 999, string.Empty, Translation.Phone2));
            ret.Add(new BusinessPartnerField("BOY_23_66", 999, string.Empty, Translation.MobilPhone));
            ret.Add(new BusinessPartnerField("BOY_23_67", 999, string.Empty, SboTranslation.Fax));
            ret.Add(new BusinessPartnerField("BOY_23_68", 999, string.Empty, SboTranslation.Email));
            ret.Add(new BusinessPartnerField("BOY_23_69", 999, string.Empty, SboTranslation.WebSite));
            ret.Add(new BusinessPartnerField("BOY_23_E1", 999, string.Empty, "ID No. 2"));
            ret.Add(new BusinessPartnerField("BOY_23_70", 999, string.Empty, SboTranslation.ShippingType));
            ret.Add(new BusinessPartnerField("BOY_23_71", 999, string.Empty, SboTranslation.Project));
            ret.Add(new BusinessPartnerField("BOY_23_72", 999, string.Empty, SboTranslation.SalesEmployee));
            ret.Add(new BusinessPartnerField("BOY_23_73", 999, string.Empty, SboTranslation.Language));

            ret.Add(new BusinessPartnerField("BOY_23_74", 999, string.Empty, SboTranslation.ContactPerson));
            ret.Add(new BusinessPartnerField("BOY_23_75", 999, string.Empty, Translation.ContactPhone));
            ret.Add(new BusinessPartnerField("BOY_23_85", 999, string.Empty, Translation.ContactPhone2));
            ret.Add(new BusinessPartnerField("BOY_23_76", 999, string.Empty, Translation.ContactEMail));
            ret.Add(new BusinessPartnerField("BOY_23_87", 999, string.Empty, Translation.ContactMobil));
            ret.Add(new BusinessPartnerField("BOY_23_86", 999, string.Empty, Translation.ContactFax));
            ret.Add(new BusinessPartnerField("BOY_23_88", 999, string.Empty, Translation.ContactTitle));
            ret.Add(new BusinessPartnerField("BOY_23_89", 999, string.Empty, Translation.ContactPosition));

            ret.Add(new BusinessPartnerField("BOY_23_16", 999, string.Empty, SboTranslation.Address));
            ret.Add(new BusinessPartnerField("BOY_23_77", 999, string.Empty, Translation.StreetPOBox));
            ret.Add(new BusinessPartnerField("BOY_23_18", 999, string.Empty, SboTranslation.City));
            ret.Add(new BusinessPartnerField("BOY_23_17", 999, string.Empty, SboTranslation.ZipCode));
            ret.Add(new BusinessPartnerField("BOY_23_62", 999, string.Empty, SboTranslation.State));
            ret.Add(new BusinessPartnerField("BOY_23_12", 999, string.Empty, SboTranslation.Country));
            ret.Add(new BusinessPartnerField("BOY_23_E2", 999, string.Empty, Translation.County));

            ret.Add(new BusinessPartnerField("BOY_23_13", 999, string.Empty, SboTranslation.PaymentTerms));
            ret.Add(new BusinessPartnerField("BOY_23_78", 999, string.Empty, SboTranslation.PriceList));
            ret.Add(new BusinessPartnerField("BOY_23_79", 999, string.Empty, SboTranslation.TotalDiscount));
            ret.Add(new BusinessPartnerField("BOY_23_80", 999, string.Empty, SboTranslation.CreditLimit));
            ret.Add(new BusinessPartnerField("BOY_23_E3", 999, string.Empty, SboTranslation.Territory));

            ret.Add(new BusinessPartnerField("BOY_CB2", 999, string.Empty, Translation.VatStatus));
            ret.Add(new BusinessPartnerField("BOY_CB3", 999, string.Empty, Translation.VatGroup));


            #region Udfs
            // Header
            ret.AddRange(
                from udf in UdfHelper.GetUdfsFromTable("OCRD")
                where udf.UdfType != UdfType.Graphic && udf.UdfType != UdfType.Link && !(udf.UdfType == UdfType.Date)
                select new BusinessPartnerField(string.Empty, 999, udf.Alias, udf.Description)
                );

            // Addresses
            ret.AddRange(
                from udf in UdfHelper.GetUdfsFromTable("CRD1")
                where udf.UdfType != UdfType.Graphic && udf.UdfType != UdfType.Link && !(udf.UdfType == UdfType.Date)
                select new BusinessPartnerField(string.Empty, 999, "A_" + udf.Alias, "Address: " + udf.Description)
                );

            // Contact persons
            ret.AddRange(
                from udf in UdfHelper.GetUdfsFromTable("OCPR")
                where udf.UdfType != UdfType.Graphic && udf.UdfType != UdfType.Link && !(udf.UdfType == UdfType.Date)
                select new BusinessPartnerField(string.Empty, 999, "C_" + udf.Alias, "Contact: " + udf.Description)
                );
            #endregion

            // A stored row matches a field when it has a non-empty ItemUid equal to the field's
            // ItemUid, or a non-empty Udf equal to its Udf. For example, the default row
            // (BOY_23_16, position 2) sets the Address field to 2, while fields with no stored row
            // keep 999. If several stored rows match the same field, the last one wins.
            var bpFieldsFromDatabase = GetBpFieldsFromDatabase();
            foreach (var dbField in bpFieldsFromDatabase) {
                foreach (var bpField in ret.Where(bpField => (!string.IsNullOrEmpty(dbField.ItemUid) && dbField.ItemUid == bpField.ItemUid) || 
											                 (!string.IsNullOrEmpty(dbField.Udf) && dbField.Udf == bpField.Udf))) {
                    bpField.Position = dbField.Position;
                }
            }
            return ret;
        }
        private static IEnumerable<BusinessPartnerField> GetBpFieldsFromDatabase() {
            return DataLayerHelper.GetBestPossibleDataLayerInstance().ObjectGenerator<BusinessPartnerField>().GetRecords();
        }
        /// <summary>
        /// Does nothing unless BOY_23_QCCBF is empty, so calling it on a populated table is
        /// harmless. When it runs, it inserts positions 1 to 9, starting with Group and ending with
        /// FederalTaxId.
        /// </summary>
        public static void CreateDefaultData() {
            var sqlCount = string.Format("SELECT COUNT(*) FROM [@{0}]", "BOY_23_QCCBF");
            if (DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsInteger(sqlCount) == 0) {
                AddBpField(new BusinessPartnerField("BOY_23_11", 1, string.Empty, SboTranslation.Group));
                AddBpField(new BusinessPartnerField("BOY_23_16", 2, string.Empty, SboTranslation.Address));
                AddBpField(new BusinessPartnerField("BOY_23_17", 3, string.Empty, SboTranslation.ZipCode));
                AddBpField(new BusinessPartnerField("BOY_23_18", 4, string.Empty, SboTranslation.City));
                AddBpField(new BusinessPartnerField("BOY_23_62", 5, string.Empty, SboTranslation.State));
                AddBpField(new BusinessPartnerField("BOY_23_12", 6, string.Empty, SboTranslation.Country));
                AddBpField(new BusinessPartnerField("BOY_23_34", 7, string.Empty, SboTranslation.Phone));
                AddBpField(new BusinessPartnerField("BOY_23_13", 8, string.Empty, SboTranslation.PaymentTerms));
                AddBpField(new BusinessPartnerField("BOY_23_19", 9, string.Empty, SboTranslation.FederalTaxId));
            }
            GC.Collect();
        }
    }
}
