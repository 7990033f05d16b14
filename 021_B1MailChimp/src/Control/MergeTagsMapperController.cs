/*
 * Keeps the merge-tag mappings stored in the BOY_18_MERGETAGS user table, cached in memory after
 * the first read, and turns them into merge values for one contact. GetMergeTagsForEmail splits a
 * list's mappings in two. Table-bound mappings become columns of a single query over the business
 * partner, its contact person and its default bill-to and ship-to addresses. Sql mappings each run
 * their own query after placeholders are filled with the contact code. UpdateMergeTags replaces
 * all rows of one list inside a transaction and then clears the cache, so the next read reloads
 * from the table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using B1MailChimp.Model;
using SBO.DataAccess;
using SBO.DI;
using System.Text.RegularExpressions;

namespace B1MailChimp.Control
{
    public sealed class MergeTagsMapperController
    {
        /// <summary>
        /// Null means not loaded yet; GetMergeTags fills it from the table and ResetCache sets it
        /// back to null.
        /// </summary>
        private List<MergeTagMap> _cachedMergeTags;

        private static readonly Lazy<MergeTagsMapperController>
            Lazy = new Lazy<MergeTagsMapperController>(() => new MergeTagsMapperController());

        public static MergeTagsMapperController Instance { get { return Lazy.Value; } }

        private MergeTagsMapperController() { }

        public List<MergeTagMap> GetMergeTags()
        {
            if (_cachedMergeTags == null)
            {
                _cachedMergeTags = GetFromDatabase();
            }
            return _cachedMergeTags;
        }

        /// <summary>
        /// Matches the list name exactly, reading through the cache.
        /// </summary>
        public List<MergeTagMap> GetMergeTagsByList(string list)
        {
            return GetMergeTags().Where(x => x.List == list).ToList();
        }

        public Dictionary<string, object> GetMergeTagsForEmail(string list, int contactCode)
        {
            var mergeTagForList = GetMergeTagsByList(list);
            // A list with no mappings returns an empty dictionary without touching the database.
            if (mergeTagForList.Count == 0)
            {
                return new Dictionary<string, object>();
            }
            var query = new StringBuilder();
            query.AppendFormat("SELECT TOP 1 ");
            // Every mapping except Sql becomes a column of the single query, aliased with its own
            // table prefix such as 'T0.CardName', which is the key read back from the row below.
            // Example: BusinessPartner CardName and ContactPerson Name give SELECT TOP 1
            // T0.CardName AS 'T0.CardName', T1.Name AS 'T1.Name' followed by the FROM part.
            var sqlQueryMappedTags = mergeTagForList.Where(x => x.Table != MergeTagMap.TableType.Sql).ToList();
            for (var i = 0; i < sqlQueryMappedTags.Count; i++)
            {
                var tag = sqlQueryMappedTags[i];
                // Only the last column is written without a trailing comma, so the select list
                // ends right before FROM.
                if (i != sqlQueryMappedTags.Count - 1)
                {
                    switch (tag.Table)
                    {
                        case MergeTagMap.TableType.BusinessPartner:
                            query.AppendFormat(" T0.{0} AS 'T0.{0}', ", tag.Field);
                            break;
                        case MergeTagMap.TableType.ContactPerson:
                            query.AppendFormat(" T1.{0} AS 'T1.{0}', ", tag.Field);
                            break;
                        case MergeTagMap.TableType.AddressBillTo:
                            query.AppendFormat(" T2.{0} AS 'T2.{0}', ", tag.Field);
                            break;
                        case MergeTagMap.TableType.AddressShipTo:
                            query.AppendFormat(" T3.{0} AS 'T3.{0}', ", tag.Field);
                            break;

                    }
                }
                else
                {
                    switch (tag.Table)
                    {
                        case MergeTagMap.TableType.BusinessPartner:
                            query.AppendFormat(" T0.{0} AS 'T0.{0}'", tag.Field);
                            break;
                        case MergeTagMap.TableType.ContactPerson:
                            query.AppendFormat(" T1.{0} AS 'T1.{0}' ", tag.Field);
                            break;
                        case MergeTagMap.TableType.AddressBillTo:
                            query.AppendFormat(" T2.{0} AS 'T2.{0}' ", tag.Field);
                            break;
                        case MergeTagMap.TableType.AddressShipTo:
                            query.AppendFormat(" T3.{0} AS 'T3.{0}' ", tag.Field);
                            break;

                    }
                }
            }

            // T0 is OCRD and T1 is OCPR joined on CardCode, so a contact code that matches no row
            // yields no table values. T2 and T3 are left-joined CRD1 rows for the partner's
            // default bill-to (AdresType B) and ship-to (AdresType S) address, so a missing
            // address gives null columns but keeps the row.
            query.AppendFormat(" FROM {0} T0", "OCRD");
            query.AppendFormat(" JOIN {0} T1 ON T0.CardCode = T1.CardCode", "OCPR");
            query.AppendFormat(" LEFT JOIN {0} T2 ON T0.CardCode = T2.CardCode AND T2.AdresType = 'B' AND T2.Address = T0.BillToDef", "CRD1");
            query.AppendFormat(" LEFT JOIN {0} T3 ON T0.CardCode = T3.CardCode AND T3.AdresType = 'S' AND T3.Address = T0.ShipToDef", "CRD1");
            query.AppendFormat(" WHERE");
            query.AppendFormat(" T1.CntctCode = @CntctCode");

            var response = new Dictionary<string, object>();

            var dataLayerCommand = new DataLayerCommand(query.ToString());
            // The contact code is passed as a command parameter rather than written into the query
            // text.
            dataLayerCommand.AddParameter("@CntctCode", contactCode);
            // Skipped when there are only Sql mappings, since the select list would then be empty.
            if (sqlQueryMappedTags.Count > 0)
            using (var reader = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(dataLayerCommand))
            {
                // TOP 1 allows at most one row; Sql mappings fall through this switch and are
                // filled in the next step.
                foreach (var row in reader.Rows)
                {
                    foreach (var tag in mergeTagForList)
                    {
                        switch (tag.Table)
                        {
                            case MergeTagMap.TableType.BusinessPartner:
                                var fieldValue1 = row.GetValueAsString(string.Format("T0.{0}", tag.Field));
                                if (!response.ContainsKey(tag.MergeTag))
                                {
                                    response.Add(tag.MergeTag, fieldValue1);
                                }
                                else
                                {
                                    response[tag.MergeTag] = fieldValue1;
                                }
                                break;
                            case MergeTagMap.TableType.ContactPerson:
                                var fieldValue2 = row.GetValueAsString(string.Format("T1.{0}", tag.Field));
                                if (!response.ContainsKey(tag.MergeTag))
                                {
                                    response.Add(tag.MergeTag, fieldValue2);
                                }
                                else
                                {
                                    response[tag.MergeTag] = fieldValue2;
                                }
                                break;
                            case MergeTagMap.TableType.AddressBillTo:
                                var fieldValue3 = row.GetValueAsString(string.Format("T2.{0}", tag.Field));
                                if (!response.ContainsKey(tag.MergeTag))
                                {
                                    response.Add(tag.MergeTag, fieldValue3);
                                }
                                else
                                {
                                    response[tag.MergeTag] = fieldValue3;
                                }
                                break;
                            case MergeTagMap.TableType.AddressShipTo:
                                var fieldValue4 = row.GetValueAsString(string.Format("T3.{0}", tag.Field));
                                if (!response.ContainsKey(tag.MergeTag))
                                {
                                    response.Add(tag.MergeTag, fieldValue4);
                                }
                                else
                                {
                                    response[tag.MergeTag] = fieldValue4;
                                }
                                break;
                        }
                    }
                }
            }

            var sqlQueryTags = mergeTagForList.Where(x => x.Table == MergeTagMap.TableType.Sql);
            foreach (var tag in sqlQueryTags)
            {
                // Each Sql mapping's Field holds query text. Contact@ is replaced by the contact
                // code and DocKey@ by a subquery for that contact's CardCode, then the returned
                // string is stored, overwriting any value already set for the same tag.
                var sqlQuery = new DataLayerCommand(ReplaceDocKey(ReplaceContactKey(tag.Field, contactCode.ToString()), contactCode.ToString()));
                var fieldValue5 = DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsString(sqlQuery);
                response[tag.MergeTag] = fieldValue5;
            }

            return response;
        }

        private void ResetCache()
        {
            _cachedMergeTags = null;
        }

        /// <summary>
        /// Replaces every stored mapping of one list: it deletes the list's rows, inserts the given
        /// ones, then commits. Any failure rolls back and rethrows before the cache is reset.
        /// </summary>
        public void UpdateMergeTags(List<MergeTagMap> mergeTags, string list)
        {
            Transactions.Start();

            try
            {
                // The list name is put into the SQL text with single quotes doubled, and a null
                // list deletes the rows whose list value is empty.
                DataLayer.ExecuteCommand(string.Format("DELETE FROM [@{0}] WHERE U_{1} = '{2}'",
                    "BOY_18_MERGETAGS", "BOY_18_LIST", (list ?? string.Empty).Replace("'", "''")));
                GC.Collect();

                foreach (var mergeTag in mergeTags)
                {
                    AddMergeTag(mergeTag);
                }
                Transactions.EndAndCommit();
                // Clearing the cache after the commit makes the next GetMergeTags read the new
                // rows.
                ResetCache();
            }
            catch
            {
                Transactions.EndAndRollback();
                throw;
            }
        }

        private static void AddMergeTag(MergeTagMap mergeTag)
        {
            var table = new B1UserTable("BOY_18_MERGETAGS");
            table["U_BOY_18_LIST"].ValueAsString = mergeTag.List;
            table["U_BOY_18_FIELD"].ValueAsString = mergeTag.Field;
            table["U_BOY_18_MERGETAG"].ValueAsString = mergeTag.MergeTag;
            // The table kind is stored as its integer enum value, which GetFromDatabase casts
            // back, so changing the enum's numbering would change how stored rows are read.
            table["U_BOY_18_TABLE"].ValueAsString = Convert.ToInt32(mergeTag.Table).ToString(System.Globalization.CultureInfo.InvariantCulture);
            table.AddWithAutoCode(true);
            GC.Collect();
        }

        /// <summary>
        /// Reads the mapping rows of all lists; the reader is closed in finally even when a row
        /// fails to convert.
        /// </summary>
        private static List<MergeTagMap> GetFromDatabase()
        {
            var results = new List<MergeTagMap>();
            var query = new StringBuilder();
            query.AppendFormat("SELECT ");
            query.AppendFormat("[U_{0}], ", "BOY_18_LIST");
            query.AppendFormat("[U_{0}], ", "BOY_18_FIELD");
            query.AppendFormat("[U_{0}], ", "BOY_18_MERGETAG");
            query.AppendFormat("[U_{0}]", "BOY_18_TABLE");
            query.AppendFormat("FROM [@{0}]", "BOY_18_MERGETAGS");
            var reader = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(query.ToString());
            try
            {
                foreach (var row in reader.Rows)
                {
                    results.Add(new MergeTagMap(
                                    row.GetValueAsString("U_BOY_18_LIST"),
                                    row.GetValueAsString("U_BOY_18_MERGETAG"),
                                    (MergeTagMap.TableType)row.GetValueAsInteger("U_BOY_18_TABLE"),
                                    row.GetValueAsString("U_BOY_18_FIELD")));
                }
            }
            finally
            {
                reader.Close();
            }

            return results;
        }

        private static string ReplaceContactKey(string input, string contactKey)
        {
            // Matching is case-insensitive, so contact@ and CONTACT@ are replaced as well.
            // Example: WHERE CntctCode = Contact@ with contact 42 becomes WHERE CntctCode = 42.
            if (Regex.IsMatch(input, "Contact@", RegexOptions.IgnoreCase))
            {
                input = Regex.Replace(input, "Contact@", contactKey, RegexOptions.IgnoreCase);
            }

            return input;
        }

        private static string ReplaceDocKey(string input, string contactKey)
        {
            if (Regex.IsMatch(input, "DocKey@", RegexOptions.IgnoreCase))
            {
                // DocKey@ becomes a subquery, for contact 42 (SELECT CardCode FROM OCPR WHERE
                // CntctCode = 42), so an Sql mapping can filter by the contact's business partner.
                input = Regex.Replace(input, "DocKey@", string.Format("(SELECT CardCode FROM {0} WHERE CntctCode = {1})", "OCPR", contactKey),
                    RegexOptions.IgnoreCase);
            }

            return input;
        }
    }
}
