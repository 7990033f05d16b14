/*
 * Reads, writes and prunes rows of the BOY_23_QCPI user table, which links a business partner code
 * (U_BOY_BPCODE) and a provider code to a provider UID and an optional last-updated value. Lookups
 * and counts go through parameterized SQL built with SqlBuilder, while writes go through
 * B1UserTable. GetBusinessPartnersWithMissingProviderUid finds OCRD partners that still lack a
 * link for a provider, and the SaveBpProviderData overloads record the links. IsCleanupNeeded and
 * PerformCleanup share the same test, so the first can be called to decide whether to run the
 * second.
 */
using System;
using System.Collections.Generic;
using Elderix.Utilities;
using QuickCreate.Model;
using QuickCreate.Model.Nnm;
using SBO.DataAccess;
using SBO.DI;

namespace QuickCreate.Control {
    public class BpUidController {
        /// <summary>
        /// Returns the ProviderUid column of the row matching both the card code and the provider
        /// code; what comes back when no row matches is up to GetRecord and GetValueAsString.
        /// </summary>
        public static string GetSpecialBpUid(string cardCode, string providerCode) {
            var sql = new SqlBuilder();
            sql.AppendFormat("SELECT U_{0} AS ProviderUid", "BOY_BPPROVIDERUID");
            sql.AppendFormat("FROM [@{0}]", "BOY_23_QCPI");
            sql.AppendFormat("WHERE U_{0} = @cardCode", "BOY_BPCODE");
            sql.AppendFormat("AND U_{0} = @providerCode", "BOY_PROVIDER");
            var query = new DataLayerCommand(sql.ToString());
            query.AddParameter("@cardCode", cardCode);
            query.AddParameter("@providerCode", providerCode);
            return DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecord(query).GetValueAsString("ProviderUid");
        }
        /// <summary>
        /// This overload is the only one that always writes U_BOY_LASTUPDATED, taking it from
        /// bp.NewLastUpdated. Each overload builds a fresh B1UserTable and adds a row without
        /// looking for an existing one, so no check against duplicate pairs is made here.
        /// </summary>
        public static void SaveBpProviderData(BpDataToCompare bp) {
            var userTable = new B1UserTable("BOY_23_QCPI");
            userTable["U_BOY_BPCODE"].ValueAsString = bp.BpCode;
            userTable["U_BOY_PROVIDER"].ValueAsString = bp.ProviderCode;
            userTable["U_BOY_BPPROVIDERUID"].ValueAsString = bp.BpProviderUid;
            userTable["U_BOY_LASTUPDATED"].ValueAsString = bp.NewLastUpdated;
            userTable.AddWithGuidAsCode(true);
            GC.Collect();
        }

        /// <summary>
        /// Writes the partner, provider and UID only, so U_BOY_LASTUPDATED is not set on rows saved
        /// this way.
        /// </summary>
        public static void SaveBpProviderData(BpDataForMatching bpDataForMatching) {
            var userTable = new B1UserTable("BOY_23_QCPI");
            userTable["U_BOY_BPCODE"].ValueAsString = bpDataForMatching.CardCode;
            userTable["U_BOY_PROVIDER"].ValueAsString = bpDataForMatching.ProviderCode;
            userTable["U_BOY_BPPROVIDERUID"].ValueAsString = bpDataForMatching.ProviderUid;
            userTable.AddWithGuidAsCode(true);
            GC.Collect();
        }

        /// <summary>
        /// Covers both cases: U_BOY_LASTUPDATED is assigned only when newLastUpdated is non-null,
        /// so passing null behaves like the BpDataForMatching overload.
        /// </summary>
        public static void SaveBpProviderData(string bpCode, string providerCode, string providerUid, string newLastUpdated = null) {
            var userTable = new B1UserTable("BOY_23_QCPI");
            userTable["U_BOY_BPCODE"].ValueAsString = bpCode;
            userTable["U_BOY_PROVIDER"].ValueAsString = providerCode;
            userTable["U_BOY_BPPROVIDERUID"].ValueAsString = providerUid;
            if (newLastUpdated != null) {
                userTable["U_BOY_LASTUPDATED"].ValueAsString = newLastUpdated;
            }
            userTable.AddWithGuidAsCode(true);
            GC.Collect();
        }
        /// <summary>
        /// Checks by provider and provider UID, not by partner code, so it tells whether a UID is
        /// already taken for that provider by any partner.
        /// </summary>
        public static bool DoesRowExist(string provider, string providerUid) {
            var sql = new SqlBuilder();
            sql.AppendFormat("SELECT count(1)", "BOY_BPPROVIDERUID");
            sql.AppendFormat("FROM [@{0}]", "BOY_23_QCPI");
            sql.AppendFormat("WHERE U_{0} = @providerUid", "BOY_BPPROVIDERUID");
            sql.AppendFormat("AND U_{0} = @providerCode", "BOY_PROVIDER");
            var query = new DataLayerCommand(sql.ToString());
            query.AddParameter("@providerUid", providerUid);
            query.AddParameter("@providerCode", provider);
            return DataLayer.GetValueAsInteger(query) != 0;
        }
        /// <summary>
        /// Lists partners that have no row in BOY_23_QCPI for the given provider; providerCode
        /// filters the join and is copied onto the results.
        /// </summary>
        public static List<BpDataForMatching> GetBusinessPartnersWithMissingProviderUid(string providerCode, bool searchBpsWithFedTaxId, bool searchBpsWithoutFedTaxId) {
            var businessPartnersWithMissingProviderUid = new List<BpDataForMatching>();
            var innerSql = new SqlBuilder();
            innerSql.AppendFormat("SELECT");
            innerSql.AppendFormat("    T0.CardCode,");
            innerSql.AppendFormat("    T0.CardName,");
            innerSql.AppendFormat("    T0.LicTradNum,");
            innerSql.AppendFormat("    T0.Phone1,");
            innerSql.AppendFormat("    T0.Address,");
            innerSql.AppendFormat("    T0.City,");
            innerSql.AppendFormat("    T0.ZipCode");
            innerSql.AppendFormat("FROM OCRD T0");
            innerSql.AppendFormat("LEFT JOIN [@{0}] T1", "BOY_23_QCPI");
            innerSql.AppendFormat("    ON T0.CardCode = T1.U_{0}", "BOY_BPCODE");
            innerSql.AppendFormat("    AND T1.U_{0} = @providerCode", "BOY_PROVIDER");
            innerSql.AppendFormat("WHERE T1.U_{0} IS NULL", "BOY_BPCODE");
            // The tax ID filter applies only when exactly one flag is set. With both true or both
            // false, no condition is added and every unlinked partner is returned. For example,
            // (true, false) keeps only partners whose LicTradNum is neither null nor empty.
            if (searchBpsWithFedTaxId && !searchBpsWithoutFedTaxId) {
                innerSql.AppendFormat("AND ISNULL(T0.LicTradNum, '') <> ''");
            } else if (searchBpsWithoutFedTaxId && !searchBpsWithFedTaxId) {
                innerSql.AppendFormat("AND ISNULL(T0.LicTradNum, '') = ''");
            }

            var dataLayerCommand = new DataLayerCommand(innerSql.ToString());
            dataLayerCommand.AddParameter("@providerCode", providerCode);
            using (var records = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(dataLayerCommand)) {
                foreach (var row in records.Rows) {
                    // ProviderCode comes from the argument, not from the row, because unlinked
                    // partners have no T1 columns to read it from.
                    var bp = new BpDataForMatching {
                                                       CardCode = row.GetValueAsString("CardCode"),
                                                       CardName = row.GetValueAsString("CardName"),
                                                       ProviderCode = providerCode,
                                                       FederalTaxId = row.GetValueAsString("LicTradNum"),
                                                       Phone = row.GetValueAsString("Phone1"),
                                                       Address = row.GetValueAsString("Address"),
                                                       City = row.GetValueAsString("City"),
                                                       ZipCode = row.GetValueAsString("ZipCode")
                                                   };
                    businessPartnersWithMissingProviderUid.Add(bp);
                }
            }
            return businessPartnersWithMissingProviderUid;
        }
        /// <summary>
        /// Deletes each BOY_23_QCPI row whose partner code no longer exists in OCRD, one
        /// B1UserTable.RemoveRecord call per row. Code and Name are read so that the record to
        /// remove can be identified.
        /// </summary>
        public static void PerformCleanup() {
            var innerSql = new SqlBuilder();
            innerSql.AppendFormat("SELECT U_{0}, Code, Name", "BOY_BPCODE");
            innerSql.AppendFormat("FROM [@{0}]", "BOY_23_QCPI");
            innerSql.AppendFormat("WHERE U_{0} NOT IN (SELECT CardCode FROM OCRD)", "BOY_BPCODE");
            var dataLayerCommand = new DataLayerCommand(innerSql.ToString());
            foreach (var row in DataLayer.GetRecords(dataLayerCommand).Rows) {
                var nnmBpUid = new NnmBpUid {
                                                BpCode = row.GetValueAsString(0),
                                                Code = row.GetValueAsString(1),
                                                Name = row.GetValueAsString(2),
                                            };
                B1UserTable.RemoveRecord(nnmBpUid);
            }
        }
        /// <summary>
        /// Uses the same WHERE clause as PerformCleanup, so it returns true exactly when that
        /// method would find rows to delete.
        /// </summary>
        public static bool IsCleanupNeeded() {
            var innerSql = new SqlBuilder();
            innerSql.AppendFormat("SELECT count(1)");
            innerSql.AppendFormat("FROM [@{0}]", "BOY_23_QCPI");
            innerSql.AppendFormat("WHERE U_{0} NOT IN (SELECT CardCode FROM OCRD)", "BOY_BPCODE");
            var dataLayerCommand = new DataLayerCommand(innerSql.ToString());
            return DataLayer.GetValueAsInteger(dataLayerCommand) != 0;
        }
    }
}
