/*
 * Keeps an in-memory list of business partner selection templates read from the @BOY_20_SKA user
 * table, and mirrors adds and removals into both the table and that list. The shared instance is
 * created on the first read of Instance, which fills the list once from the database. After that,
 * the list changes only through AddUpdateBusinessPartnerSelection and
 * RemoveBusinessPartnerSelection. GetBusinessPartnersFromSql runs a selection's stored SQL to list
 * the partners it matches. AddDefaultBusinessPartnerSelections seeds four fixed templates into the
 * table, skips codes that already exist, and leaves the cached list alone.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using LetterMerge.Model;
using SBO.DataAccess;
using SBO.DI;
using SBO.Logging;

namespace LetterMerge.Control
{
    public class BusinessPartnerSelectionController
    {
        /// <summary>
        /// The single shared instance, null until Instance is first read.
        /// </summary>
        private static BusinessPartnerSelectionController _instance;

        /// <summary>
        /// Liste af BusinessPartnerSelections.
        /// </summary>
        private readonly BusinessPartnerSelectionCollection _businessPartnerSelections;

        /// <summary>
        /// Private, so instances come only from Instance, which also runs the one database load.
        /// </summary>
        private BusinessPartnerSelectionController()
        {
            _businessPartnerSelections = new BusinessPartnerSelectionCollection();
        }

        /// <summary>
        /// Liste af BusinessPartnerSelections.
        /// </summary>
        public BusinessPartnerSelectionCollection BusinessPartnerSelections
        {
            get { return _businessPartnerSelections; }
        }

        public static BusinessPartnerSelectionController Instance
        {
            get
            {
                // The load happens only when the instance is created; later reads return the same
                // object and list without re-reading the table.
                if (_instance == null)
                {
                    _instance = new BusinessPartnerSelectionController();
                    _instance.GetBusinessPartnerSelectionsFromDatabase();
                }
                return _instance;
            }
        }

        private void GetBusinessPartnerSelectionsFromDatabase()
        {
            var sb = new StringBuilder();
            sb.AppendFormat("SELECT ");
            sb.AppendFormat("T0.[Code], ");
            sb.AppendFormat("T0.[Name], ");
            sb.AppendFormat("T0.{0}, ", "U_BOY_20_OGEL");
            sb.AppendFormat("T0.{0}, ", "U_BOY_20_GRUP");
            sb.AppendFormat("T0.{0}, ", "U_BOY_20_FPTY");
            sb.AppendFormat("T0.{0}, ", "U_BOY_20_LAND");
            sb.AppendFormat("T0.{0}, ", "U_BOY_20_IGPR");
            sb.AppendFormat("T0.{0}, ", "U_BOY_20_PROJ");
            sb.AppendFormat("T0.{0}, ", "U_BOY_20_EGEN");
            sb.AppendFormat("T0.{0}, ", "U_BOY_20_SAMB");
            sb.AppendFormat("T0.{0}, ", "U_BOY_20_OPBT");
            sb.AppendFormat("T0.{0}, ", "U_BOY_20_SQLB");
            // The last column has no trailing comma, so the FROM clause that follows forms valid
            // SQL.
            sb.AppendFormat("T0.{0}  ", "U_BOY_20_SKSQ");
            sb.AppendFormat("FROM [{0}] T0 ", "@BOY_20_SKA");
            // Ordering by Name puts the cached list, and the valid values built from it, in name
            // order.
            sb.AppendFormat("ORDER BY T0.[Name] ");

            var records = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(sb.ToString());

            try
            {
                foreach (IDataLayerReaderRow r in records.Rows)
                {
                    var selection = new BusinessPartnerSelection
                    {
                        Code = r.GetValueAsString("Code"),
                        Name = r.GetValueAsString("Name"),
                        AndOr = r.GetValueAsString("U_BOY_20_OGEL"),
                        BusinessPartnerGroup =
                            r.GetValueAsString("U_BOY_20_GRUP"),
                        BusinessPartnerType =
                            r.GetValueAsString("U_BOY_20_FPTY"),
                        Country = r.GetValueAsString("U_BOY_20_LAND"),
                        IgnoreProperties =
                            r.GetValueAsString("U_BOY_20_IGPR"),
                        Project = r.GetValueAsString("U_BOY_20_PROJ"),
                        Properties = r.GetValueAsString("U_BOY_20_EGEN"),
                        SalesEmployee = r.GetValueAsString("U_BOY_20_SAMB"),
                        SimpleAdvanced =
                            r.GetValueAsString("U_BOY_20_OPBT"),
                        SqlBox = r.GetValueAsString("U_BOY_20_SQLB"),
                        TemplateSql =
                            r.GetValueAsString("U_BOY_20_SKSQ")
                    };

                    _businessPartnerSelections.Add(selection);
                }
            }
            finally
            {
                // Close sits in finally, so the reader is released even if mapping a row throws.
                records.Close();
            }
        }

        /// <summary>
        /// Runs caller-supplied SQL and turns each row into a BusinessPartner. The query must
        /// return columns named CardCode, CardName and CardType, as the default templates' SQL
        /// does. An empty string returns an empty list without querying the database.
        /// </summary>
        public static IList<BusinessPartner> GetBusinessPartnersFromSql(string sql)
        {
            var toReturn = new List<BusinessPartner>();
            if (sql != string.Empty)
            {
                IDataLayerReader records = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(sql);
                try
                {
                    foreach (IDataLayerReaderRow r in records.Rows)
                    {
                        toReturn.Add(new BusinessPartner(r.GetValueAsString("CardCode"), r.GetValueAsString("CardName"),
                                                         r.GetValueAsString("CardType")));
                    }
                }
                finally
                {
                    records.Close();
                }
            }
            return toReturn;
        }

        /// <summary>
        ///  Returnerer collectionen som valid values
        /// </summary>
        /// <returns></returns>
        public Dictionary<string, string> GetBusinessPartnerSelectionsAsValidValues()
        {
            var toReturn = new Dictionary<string, string>();

            // The Where is evaluated as items are added, so a code already in the dictionary is
            // skipped and the first selection with that code supplies the name; codes A, A, B give
            // two entries.
            foreach (var businessPartnerSelection in BusinessPartnerSelections.Where(businessPartnerSelection => !toReturn.ContainsKey(businessPartnerSelection.Code)))
            {
                toReturn.Add(businessPartnerSelection.Code, businessPartnerSelection.Name);
            }

            return toReturn;
        }

        /// <summary>
        /// Tilføjer eller opdaterer, lige efter hvad der er behov for
        /// </summary>
        /// <param name="businessPartnerSelection"></param>
        /// <param name="doUpdate"></param>
        /// <returns></returns>
        public bool AddUpdateBusinessPartnerSelection(BusinessPartnerSelection businessPartnerSelection, bool doUpdate)
        {
            bool toReturn;
            var ut = new B1UserTable("@BOY_20_SKA");
            if (doUpdate)
            {
                // Loads the existing row so the assignments below overwrite its fields in place.
                ut.GetByKey(businessPartnerSelection.Code);
            }

            ut.Name = businessPartnerSelection.Name;
            ut["U_BOY_20_SQLB"].ValueAsString =
                businessPartnerSelection.SqlBox;
            ut["U_BOY_20_GRUP"].ValueAsString =
                businessPartnerSelection.BusinessPartnerGroup;
            ut["U_BOY_20_LAND"].ValueAsString =
                businessPartnerSelection.Country;
            ut["U_BOY_20_FPTY"].ValueAsString =
                businessPartnerSelection.BusinessPartnerType;
            ut["U_BOY_20_PROJ"].ValueAsString =
                businessPartnerSelection.Project;
            ut["U_BOY_20_SAMB"].ValueAsString =
                businessPartnerSelection.SalesEmployee;
            ut["U_BOY_20_EGEN"].ValueAsString =
                businessPartnerSelection.Properties;
            ut["U_BOY_20_OPBT"].ValueAsString =
                businessPartnerSelection.SimpleAdvanced;
            ut["U_BOY_20_OGEL"].ValueAsString =
                businessPartnerSelection.AndOr;
            ut["U_BOY_20_IGPR"].ValueAsString =
                businessPartnerSelection.IgnoreProperties;
            ut["U_BOY_20_SKSQ"].ValueAsString =
                businessPartnerSelection.TemplateSql;
            
            if (!doUpdate)
            {
                string newCode;
                toReturn = ut.AddWithAutoCode(false, out newCode);
                businessPartnerSelection.Code = newCode;
                // The selection joins the cache only when the add succeeded, and it keeps
                // whatever code came back.
                if (toReturn)
                {
                    BusinessPartnerSelections.Add(businessPartnerSelection);
                }
            }
            else
            {
                toReturn = ut.Update();
            }

            return toReturn;
        }

        /// <summary>
        /// Deletes the row with the given code and, only if the table delete reports success, drops
        /// the matching entry from the cached list. A code that has no entry in the list still
        /// returns true once the row is removed.
        /// </summary>
        public bool RemoveBusinessPartnerSelection(string code)
        {
            var ut = new B1UserTable("@BOY_20_SKA");
            ut.GetByKey(code);
            if (ut.Remove())
            {
                var bp = BusinessPartnerSelections.GetByCode(code);
                if (bp != null)
                {
                    BusinessPartnerSelections.Remove(bp);
                }
                return true;
            }
            return false;
        }

        #region Standard selektioner

        /// <summary>
        /// Tilføjer standardskabeloner.
        /// </summary>
        public static void AddDefaultBusinessPartnerSelections()
        {
            // One user table object serves all four templates; AddDefaultTemplate sets every field
            // before each add, so values do not carry over from one template to the next.
            var ut = new B1UserTable("@BOY_20_SKA");
            // The codes 00000000 to 00000003 are fixed, so a rerun finds them by key and adds
            // nothing. The templates differ in the type value (C, S, L or empty) and in the
            // CardType filter of their SQL; the last has no filter and lists every partner.
            AddDefaultTemplate(ut,
                               "00000000", LRF.Translation.AllCustomers,
                               "NNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNN", "C", string.Empty, "Y",
                               string.Empty, "O", string.Empty, string.Empty, "S",
                               "SELECT T0.CardCode, T0.CardName, T0.CardType FROM OCRD T0 WHERE T0.CardType = 'C' ORDER BY T0.CardName",
                               "WHERE...");
            AddDefaultTemplate(ut,
                               "00000001", LRF.Translation.AllVendors,
                               "NNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNN", "S", string.Empty, "Y",
                               string.Empty, "O", string.Empty, string.Empty, "S", "SELECT T0.CardCode, T0.CardName, T0.CardType FROM OCRD T0 WHERE T0.CardType = 'S' ORDER BY T0.CardName", "WHERE...");
            AddDefaultTemplate(ut,
                               "00000002", LRF.Translation.AllLeads,
                               "NNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNN", "L", string.Empty, "Y",
                               string.Empty, "O", string.Empty, string.Empty, "S", "SELECT T0.CardCode, T0.CardName, T0.CardType FROM OCRD T0 WHERE T0.CardType = 'L' ORDER BY T0.CardName", "WHERE...");
            AddDefaultTemplate(ut,
                               "00000003", LRF.Translation.AllBusinessPartners,
                               "NNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNN", string.Empty, string.Empty, "Y",
                               string.Empty, "O", string.Empty, string.Empty, "S", "SELECT T0.CardCode, T0.CardName, T0.CardType FROM OCRD T0 ORDER BY T0.CardName", "WHERE...");
            System.GC.Collect();
        }

        /// <summary>
        /// Adds one template row under the given code only when no row with that code exists; an
        /// existing row is left exactly as it is, not updated.
        /// </summary>
        private static void AddDefaultTemplate(B1UserTable ut, string code, string name, string egenskaber, string fpType, string gruppe, string ignoreProperties, string land, string ogEller, string projekt, string salgsmedarbejder, string simpleAdvanced, string skabelonSql, string sqlBox)
        {
            if (!ut.GetByKey(code))
            {
                ut.Code = code;
                // The name is cut to its first 30 characters before storing, so a 42-character
                // translated name is saved as characters 0 to 29.
                if (name.Length > 30)
                {
                    name = name.Substring(0, 30);
                }
                ut.Name = name;
                ut["U_BOY_20_EGEN"].Value = egenskaber;
                ut["U_BOY_20_FPTY"].Value = fpType;
                ut["U_BOY_20_GRUP"].Value = gruppe;
                ut["U_BOY_20_IGPR"].Value = ignoreProperties;
                ut["U_BOY_20_LAND"].Value = land;
                ut["U_BOY_20_OGEL"].Value = ogEller;
                ut["U_BOY_20_PROJ"].Value = projekt;
                ut["U_BOY_20_SAMB"].Value = salgsmedarbejder;
                ut["U_BOY_20_OPBT"].Value = simpleAdvanced;
                ut["U_BOY_20_SKSQ"].Value = skabelonSql;
                ut["U_BOY_20_SQLB"].Value = sqlBox;
                // A failed add is logged with the last error number and description instead of
                // throwing, so the caller still tries the remaining templates.
                if (!ut.Add())
                {
                    var lastError = GetLastError.ErrorNumberAndDescription;
                    Log.WriteDefaultLogEntry(
                        "Error creating default bp templates in letter merge (" + lastError + ")",
                        LogEntryType.Error);
                }
            }
            
            
        }

        #endregion
    }
}
