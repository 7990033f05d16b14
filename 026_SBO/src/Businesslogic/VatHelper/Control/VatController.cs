/*
 * Loads every row of the OVTG table once into a static dictionary keyed by the Code column, and
 * answers lookups from that dictionary. GetAllVat and GetVat both call CheckCachedVat first, which
 * loads only on first use, so the first call pays for the database query and later calls read
 * memory. Refresh runs GetFromDatabase again and swaps in a newly built dictionary. Each row is
 * read column by column and turned into a VatLine.
 */
using System;
using System.Collections.Generic;
using SBO.Businesslogic.VatHelper.Model;
using SBO.DataAccess;


namespace SBO.Businesslogic.VatHelper.Control
{
    public static class VatController
    {
        /// <summary>
        /// Null until the first load. After that it holds one VatLine per Code, and each reload
        /// replaces it rather than clearing it.
        /// </summary>
        private static Dictionary<string, VatLine> _cachedVat;

        /// <summary>
        /// Reloads even when the cache is already filled; this class has no other way to pick up
        /// changes made to the table.
        /// </summary>
        public static void Refresh()
        {
            GetFromDatabase();
        }

        /// <summary>
        /// Returns the cached dictionary itself, not a copy, so a caller's changes alter what later
        /// lookups see. A reference taken before Refresh keeps pointing at the old dictionary.
        /// </summary>
        public static Dictionary<string, VatLine> GetAllVat()
        {
            CheckCachedVat();
            return _cachedVat;
        }

        /// <summary>
        /// The indexer throws KeyNotFoundException when no row has this code and
        /// ArgumentNullException when vatCode is null; it never returns null.
        /// </summary>
        public static VatLine GetVat(string vatCode)
        {
            CheckCachedVat();
            return _cachedVat[vatCode];
        }

        /// <summary>
        /// Only a null field triggers a load, so an empty dictionary from a table with no rows
        /// counts as loaded and stays until Refresh.
        /// </summary>
        private static void CheckCachedVat()
        {
            if (_cachedVat == null)
            {
                GetFromDatabase();
            }
        }

        private static void GetFromDatabase()
        {
            // A fresh dictionary is assigned before reading, so no entries from a previous load
            // survive into this one.
            _cachedVat = new Dictionary<string, VatLine>();
            string command = "SELECT * FROM OVTG";
            IDataLayer dlh = DataLayerHelper.GetBestPossibleDataLayerInstance();
            using (IDataLayerReader reader = dlh.GetRecords(command, QueryParsingOptions.None))
            {
                foreach (IDataLayerReaderRow row in reader.Rows)
                {
                    // Code becomes the dictionary key; Dictionary.Add below throws
                    // ArgumentException if two rows share a code.
                    string vatCode = row.GetValueAsString("Code");

                    string vatName = row.GetValueAsString("Name");
                    double vatRate = row.GetValueAsDouble("Rate");
                    DateTime vatEffectDate = row.GetValueAsDateTime("EffecDate");
                    string vatCategory = row.GetValueAsString("Category");
                    string vatAccount = row.GetValueAsString("Account");
                    string vatLocked = row.GetValueAsString("Locked");
                    string vatDataSource = row.GetValueAsString("DataSource");
                    int vatUserSign = row.GetValueAsInteger("UserSign");
                    string vatIsEc = row.GetValueAsString("IsEC");
                    string vatIndicator = row.GetValueAsString("Indicator");
                    string vatAcqstnRvrs = row.GetValueAsString("AcqstnRvrs");
                    double vatNonDedct = row.GetValueAsDouble("NonDedct");
                    string vatAcqsTax = row.GetValueAsString("AcqsTax");
                    string vatGoddsShip = row.GetValueAsString("GoddsShip");
                    string vatNonDedAcc = row.GetValueAsString("NonDedAcc");
                    string vatDeferrAcc = row.GetValueAsString("DeferrAcc");
                    double vatEquVatPr = row.GetValueAsDouble("EquVatPr");
                    string vatReportCode = row.GetValueAsString("ReportCode");
                    string vatFixdAssts = row.GetValueAsString("FixdAssts");
                    string vatCalcMethod = row.GetValueAsString("CalcMethod");
                    string vatTaxType = row.GetValueAsString("TaxType");
                    double vatFixedAmnt = row.GetValueAsDouble("FixedAmnt");
                    string vatExtCode = row.GetValueAsString("ExtCode");
                    string vatCorrection = row.GetValueAsString("Correction");
                    string vatVatCrctn = row.GetValueAsString("VatCrctn");
                    string vatRetVatCode = row.GetValueAsString("RetVatCode");
                    int vatRepType = row.GetValueAsInteger("RepType");
                    int vatLogInstanc = row.GetValueAsInteger("LogInstanc");
                    DateTime vatUpdateDate = row.GetValueAsDateTime("UpdateDate");
                    string vatTaxCtgr = row.GetValueAsString("TaxCtgr");
                    string vatServSupply = row.GetValueAsString("ServSupply");
                    string vatEquAccount = row.GetValueAsString("EquAccount");
                    string vatIsIgic = row.GetValueAsString("IsIGIC");
                    int vatUserSign2 = row.GetValueAsInteger("UserSign2");
                    string vatInactive = row.GetValueAsString("Inactive");
                    string vatTaxCtgrBl = row.GetValueAsString("TaxCtgrBL");
                    // The arguments are positional and must follow VatLine's parameter order. Many
                    // neighbouring parameters are strings, so swapping two of them still compiles
                    // but fills the wrong properties.
                    _cachedVat.Add(
                        vatCode,
                        new VatLine(
                            vatCode,
                            vatName,
                            vatRate,
                            vatEffectDate,
                            vatCategory,
                            vatAccount,
                            vatLocked,
                            vatDataSource,
                            vatUserSign,
                            vatIsEc,
                            vatIndicator,
                            vatAcqstnRvrs,
                            vatNonDedct,
                            vatAcqsTax,
                            vatGoddsShip,
                            vatNonDedAcc,
                            vatDeferrAcc,
                            vatEquVatPr,
                            vatReportCode,
                            vatFixdAssts,
                            vatCalcMethod,
                            vatTaxType,
                            vatFixedAmnt,
                            vatExtCode,
                            vatCorrection,
                            vatVatCrctn,
                            vatRetVatCode,
                            vatRepType,
                            vatLogInstanc,
                            vatUpdateDate,
                            vatTaxCtgr,
                            vatServSupply,
                            vatEquAccount,
                            vatIsIgic,
                            vatUserSign2,
                            vatInactive,
                            vatTaxCtgrBl));
                }
            }
            GC.Collect();
        }
    }
}
