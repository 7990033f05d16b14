/*
 * Reads user-defined field metadata from the CUFD, UFD1 and OUTB tables and turns it into field
 * types, linked table names and code-to-name value lists. GetUdfType turns a type code and an
 * edit-type code into a UdfType; both the Udf class and GetTypeOfUdf rely on it. The three
 * GetValidValuesFromUdf overloads all end in the five-parameter version. That version sends HANA
 * connections to a private variant that runs separate queries with escaped literals, and otherwise
 * runs one T-SQL batch with bound parameters. Every value list keeps the first name read for a
 * code. A field that links a table but gets no rows back receives one empty-string entry and
 * reports LinkedTable.
 */
using SBO.DataAccess;
using SBO.DI;
using SBO.DI.Metadata;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Runtime.CompilerServices;

using SAPbobsCOM;

namespace SBO.Businesslogic
{
    /// <summary>
    /// Holds only static members, so no state is kept between calls; every method goes back to the
    /// database through a data layer instance or the DataLayer calls.
    /// </summary>
    public static class UdfHelper
    {
        /// <summary>
        /// A snapshot of one CUFD row; every setter is private, so the values fixed by the
        /// constructor never change afterwards.
        /// </summary>
        public class Udf
        {
            /// <summary>
            /// GetUdfsFromTable passes false for changed and null for value, so in that case only
            /// the metadata columns and the default value are filled.
            /// </summary>
            public Udf(string table, int fieldId, string alias, string description, string type, string editType, int sizeId, string linkedTable, bool changed, string value, string defaultValue)
            {

                this.Table = table;
                Value = value;
                DefaultValue = defaultValue;
                Changed = changed;
                FieldId = fieldId;
                Alias = alias;
                Description = description;
                Type = type;
                EditType = editType;
                SizeId = sizeId;
                LinkedTable = linkedTable;
            }

            public string EditType { get; private set; }
            public string Value { get; private set; }
            public bool Changed { get; private set; }
            public string Table { get; private set; }
            public int FieldId { get; private set; }
            public string Alias { get; private set; }
            public string Description { get; private set; }
            /// <summary>
            /// Worked out on every read from Type and EditType rather than stored, so it always
            /// matches those two strings; a null in either makes GetUdfType throw a
            /// NullReferenceException.
            /// </summary>
            public UdfType UdfType { get { return GetUdfType(Type, EditType); } }
            public string Type { get; private set; }
            public int SizeId { get; private set; }
            public string LinkedTable { get; private set; }
            public string DefaultValue { get; private set; }
        }
        /// <summary>
        /// Reads TypeID and EditType for the table and the stripped alias, and gives Unknown when
        /// CUFD has no matching row; for example, a row holding "B" and "P" returns Price.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static UdfType GetTypeOfUdf(string table, string field)
        {
            // Only the stripped alias is bound as @field; the table name is bound as given, with
            // no bracket removal, unlike GetRelatedTableOfUdf.
            field = MetaDataHelper.RemoveFieldPrefix(field);

            // AppendFormat is given no arguments here, so it only appends text; the values reach
            // the query as the @table and @field parameters rather than being formatted into the
            // text.
            var validValuesQuery = new StringBuilder();
            validValuesQuery.AppendFormat("SELECT ");
            validValuesQuery.AppendFormat("TypeID, ");
            validValuesQuery.AppendFormat("EditType ");
            validValuesQuery.AppendFormat("FROM CUFD ");
            validValuesQuery.AppendFormat("WHERE TableID = @table ");
            validValuesQuery.AppendFormat("AND AliasID = @field ");

            var command = new DataLayerCommand(validValuesQuery.ToString());
            command.AddParameter("@table", table);
            command.AddParameter("@field", field);

            using (var record = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecord(command))
            {
                // Only the first row returned is read; when there is no row, control falls through
                // to Unknown.
                if (record.HasRow)
                {

                    var type = record.GetValueAsString("TypeId");
                    var editType = record.GetValueAsString("EditType");


                    return GetUdfType(type, editType);
                }
            }

            return UdfType.Unknown;
        }
        /// <summary>
        /// Upper-cases both codes, so the matching ignores case; for example, ("n", "t") and ("N",
        /// "T") both give Hour. The outer switch picks the base type and the inner switch picks the
        /// edit variant. Both strings must be non-null, because ToUpperInvariant on null throws.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static UdfType GetUdfType(string type, string editType)
        {
            switch (type.ToUpperInvariant())
            {
                case "A":
                    {
                        switch (editType.ToUpperInvariant())
                        {
                            // An empty edit type selects the plain form of the outer type; the "B"
                            // group has no plain form, so ("B", "") gives Unknown.
                            case "": return UdfType.AlphaRegular;
                            case "?": return UdfType.AlphaAddress;
                            case "#": return UdfType.AlphaPhone;
                            case "I": return UdfType.Image;
                            default: return UdfType.Unknown;
                        }
                    }
                case "M":
                    {
                        switch (editType.ToUpperInvariant())
                        {
                            case "": return UdfType.AlphaText;
                            case "B": return UdfType.Link;
                            default: return UdfType.Unknown;
                        }
                    }
                case "N":
                    {
                        switch (editType.ToUpperInvariant())
                        {
                            case "": return UdfType.Numeric;
                            // "T" means Hour under both "N" and "D", so those two base types can
                            // give the same result.
                            case "T": return UdfType.Hour;
                            default: return UdfType.Unknown;
                        }
                    }
                case "D":
                    {
                        switch (editType.ToUpperInvariant())
                        {
                            case "": return UdfType.Date;
                            case "T": return UdfType.Hour;
                            default: return UdfType.Unknown;
                        }
                    }
                case "B":
                    {
                        switch (editType.ToUpperInvariant())
                        {
                            case "R": return UdfType.Rate;
                            case "S": return UdfType.Sum;
                            case "P": return UdfType.Price;
                            case "M": return UdfType.Measure;
                            case "Q": return UdfType.Quantity;
                            case "%": return UdfType.Percentage;
                            default: return UdfType.Unknown;
                        }
                    }
                default:
                    return UdfType.Unknown;
            }
        }

        /// <summary>
        /// Keeps only the dictionary and throws away the source that the full overload reports.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Dictionary<string, string> GetValidValuesFromUdf(string table, string field)
        {
            UdfValidValuesSource udfValidValuesSource;
            return GetValidValuesFromUdf(table, field, out udfValidValuesSource);
        }

        /// <summary>
        /// Strips square brackets from the table name, so "[OCRD]" becomes "OCRD", and strips the
        /// prefix from the field before the CUFD lookup.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetRelatedTableOfUdf(string table, string field)
        {
            table = table.Replace("[", "").Replace("]", "");
            field = MetaDataHelper.RemoveFieldPrefix(field);

            // ISNULL turns a NULL RTable into '', so a field without a linked table gives an empty
            // string rather than NULL.
            var cmd = new DataLayerCommand("(SELECT ISNULL(RTable,'') AS 'Table' FROM CUFD WHERE TableID = @table AND AliasID = @field)");
            cmd.AddParameter("@table", table);
            cmd.AddParameter("@field", field);

            return DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsString(cmd);
        }

        /// <summary>
        /// Keeps the dictionary and the source, and throws away the linked table name and its
        /// object type.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Dictionary<string, string> GetValidValuesFromUdf(string table, string field, out UdfValidValuesSource udfValidValuesSource)
        {
            string relatedTable;
            BoUTBTableType tableType;
            return GetValidValuesFromUdf(table, field, out udfValidValuesSource, out relatedTable, out tableType);
        }


        /// <summary>
        /// Fills the three out values and the dictionary from the first row of one T-SQL batch;
        /// when that batch yields nothing, a second query reads RTable and its OUTB type. The out
        /// values are set before any query runs, so they keep None, 0 and "" when nothing is found.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Dictionary<string, string> GetValidValuesFromUdf(string table, string field, out UdfValidValuesSource udfValidValuesSource, out string relatedTable, out BoUTBTableType relatedTableObjectType)
        {
            // HANA connections take a separate path with its own queries; none of the code below
            // runs for them.
            if (QuariFen.Addon.IsHanaConnection)
            {
                return GetValidValuesFromUdfHana(table, field, out udfValidValuesSource, out relatedTable, out relatedTableObjectType);
            }

            udfValidValuesSource = UdfValidValuesSource.None;
            relatedTableObjectType = 0;
            relatedTable = string.Empty;

            var validValues = new Dictionary<string, string>();
            field = MetaDataHelper.RemoveFieldPrefix(field);

            // Not all tables are necessarily relative
            var validValuesQuery = new StringBuilder();
            // The batch reads RTable into a variable once. An empty value selects fixed values
            // from UFD1, with each row tagged 'F' and ObjectType -1. Any other value selects rows
            // from the linked table, with each row tagged 'R' and carrying the table name and its
            // OUTB object type.
            validValuesQuery.AppendFormat(" DECLARE @RelatedTable NVARCHAR(100)");
            validValuesQuery.AppendFormat(" SET @RelatedTable = (SELECT ISNULL(RTable,'') FROM CUFD WHERE TableID = @table AND AliasID = @field)");
            validValuesQuery.AppendFormat(" IF(@RelatedTable = '')");
            validValuesQuery.AppendFormat(" BEGIN");
            validValuesQuery.AppendFormat(" SELECT");
            validValuesQuery.AppendFormat(" T1.FldValue AS Code,");
            validValuesQuery.AppendFormat(" T1.Descr AS Name,");
            validValuesQuery.AppendFormat(" 'F' AS Type, ");
            validValuesQuery.AppendFormat(" '' AS RelatedTable,");
            validValuesQuery.AppendFormat(" -1 AS ObjectType");
            validValuesQuery.AppendFormat(" FROM CUFD T0");
            validValuesQuery.AppendFormat(" JOIN UFD1 T1 ON T0.TableID = T1.TableID AND T0.FieldID = T1.FieldID");
            validValuesQuery.AppendFormat(" WHERE T0.TableID = @table");
            validValuesQuery.AppendFormat(" AND T0.AliasID = @field");
            validValuesQuery.AppendFormat(" END");
            validValuesQuery.AppendFormat(" ELSE");
            validValuesQuery.AppendFormat(" BEGIN");
            // The OUTB object type decides which columns the dynamic query uses as Code and Name.
            validValuesQuery.AppendFormat(" DECLARE @ObjecType INT");
            validValuesQuery.AppendFormat(" SET @ObjecType = (SELECT ObjectType FROM OUTB WHERE TableName = @RelatedTable)");
            // The linked table name is spliced into dynamic SQL; the user table is addressed with
            // the "@" prefix in brackets, and ObjectType is cast to text before it is
            // concatenated.
            validValuesQuery.AppendFormat(" IF(@ObjecType = 0) EXEC ('SELECT Code, Name, ''R'' AS Type, '''+@RelatedTable+''' AS RelatedTable, '+CAST(@ObjecType AS NVARCHAR(10))+' AS ObjectType FROM [@'+@RelatedTable+'] ORDER BY Code') ");
            // Types 0 and 1 run the same Code/Name query. Type 2 uses LineId as the name, type 3
            // uses DocEntry/DocNum and type 4 uses DocEntry/LineId. These are the same column
            // pairs the HANA switch uses for bott_NoObject through bott_DocumentLines.
            validValuesQuery.AppendFormat(" ELSE IF(@ObjecType = 1) EXEC ('SELECT Code, Name, ''R'' AS Type, '''+@RelatedTable+''' AS RelatedTable, '+CAST(@ObjecType AS NVARCHAR(10))+' AS ObjectType FROM [@'+@RelatedTable+'] ORDER BY Code') ");
            validValuesQuery.AppendFormat(" ELSE IF(@ObjecType = 2) EXEC ('SELECT Code, LineId AS Name, ''R'' AS Type, '''+@RelatedTable+''' AS RelatedTable, '+CAST(@ObjecType AS NVARCHAR(10))+' AS ObjectType FROM [@'+@RelatedTable+'] ORDER BY Code') ");
            validValuesQuery.AppendFormat(" ELSE IF(@ObjecType = 3) EXEC ('SELECT DocEntry AS Code, DocNum AS Name, ''R'' AS Type, '''+@RelatedTable+''' AS RelatedTable, '+CAST(@ObjecType AS NVARCHAR(10))+' AS ObjectType FROM [@'+@RelatedTable+'] ORDER BY DocEntry') ");
            validValuesQuery.AppendFormat(" ELSE IF(@ObjecType = 4) EXEC ('SELECT DocEntry AS Code, LineId AS Name, ''R'' AS Type, '''+@RelatedTable+''' AS RelatedTable, '+CAST(@ObjecType AS NVARCHAR(10))+' AS ObjectType FROM [@'+@RelatedTable+'] ORDER BY DocEntry') ");
            // Any other type, including NULL when the linked table has no OUTB row, returns one
            // row with an empty Code and Name, so the result becomes a LinkedTable source with a
            // single "" entry.
            validValuesQuery.AppendFormat(" ELSE SELECT '' AS Code, '' AS Name, 'R' AS TYPE, @RelatedTable AS RelatedTable, @ObjecType AS ObjectType");
            validValuesQuery.AppendFormat(" END");

            var command = new DataLayerCommand(validValuesQuery.ToString());
            command.AddParameter("@table", table);
            command.AddParameter("@field", field);

            var dataLayer = DataLayerHelper.GetBestPossibleDataLayerInstance();
            using (var rdr = dataLayer.GetRecords(command))
            {
                // Every row in a result set carries the same RelatedTable and ObjectType, so they
                // are read from the first row only.
                bool tableIdFound = false;
                foreach (var row in rdr.Rows)
                {
                    // The source is set by the first row whose Type is 'F' or 'R'; after that this
                    // check is skipped for the remaining rows.
                    if (udfValidValuesSource == UdfValidValuesSource.None)
                    {
                        switch (row.GetValueAsString("Type"))
                        {
                            case "F":
                                udfValidValuesSource = UdfValidValuesSource.FixedValidValues;
                                break;
                            case "R":
                                udfValidValuesSource = UdfValidValuesSource.LinkedTable;
                                break;
                        }
                    }

                    if (!tableIdFound)
                    {
                        relatedTableObjectType = (BoUTBTableType)row.GetValueAsInteger("ObjectType");
                        relatedTable = row.GetValueAsString("RelatedTable");
                        tableIdFound = true;
                    }

                    var code = row.GetValueAsString("Code");
                    // Duplicate codes keep their first name; for example, rows (A, x) and (A, y)
                    // give {A: x}.
                    if (!validValues.ContainsKey(code))
                    {
                        validValues.Add(code, row.GetValueAsString("Name"));
                    }
                }
            }

            // Runs when the batch returned no rows, for example a fixed-value field with no UFD1
            // entries or an empty linked table. It overwrites relatedTable and the object type
            // with a direct CUFD/OUTB read. When RTable is empty, the source stays None and the
            // dictionary stays empty.
            if (validValues.Count == 0)
            {
                var cmdText = new StringBuilder();
                cmdText.Append(" SELECT T0.RTable, (SELECT TS0.ObjectType FROM OUTB TS0 WHERE TS0.TableName = T0.RTable) AS RTableType FROM CUFD T0 WHERE T0.TableID = @table AND T0.AliasID = @field ");

                var cmd = new DataLayerCommand(cmdText.ToString());
                cmd.AddParameter("@table", table);
                cmd.AddParameter("@field", field);

                // Reuses the data layer instance fetched for the main batch.
                using (var rdr = dataLayer.GetRecord(cmd))
                {
                    relatedTable = rdr.GetValueAsString("RTable");
                    relatedTableObjectType = (BoUTBTableType)rdr.GetValueAsInteger("RTableType");
                    if (!string.IsNullOrEmpty(relatedTable))
                    {
                        udfValidValuesSource = UdfValidValuesSource.LinkedTable;
                        // The single empty-key entry makes Count equal 1, so the caller still
                        // receives a non-empty list for a linked field that has no rows.
                        validValues.Add(string.Empty, string.Empty);
                    }
                }
            }

            return validValues;
        }

        /// <summary>
        /// Gives the same results as the T-SQL batch but builds them step by step: it reads RTable,
        /// then the OUTB type when RTable is set, then queries the values. Table and field values
        /// are placed in the text as quoted literals through EscapeSqlLiteral.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static Dictionary<string, string> GetValidValuesFromUdfHana(string table, string field, out UdfValidValuesSource udfValidValuesSource, out string relatedTable, out BoUTBTableType relatedTableObjectType)
        {
            udfValidValuesSource = UdfValidValuesSource.None;
            field = MetaDataHelper.RemoveFieldPrefix(field);

            // A non-empty RTable marks the field as linked, and only then is the table's
            // ObjectType read from OUTB.
            relatedTable = DataLayer.GetValueAsString(string.Format("SELECT T0.RTable FROM CUFD T0 WHERE T0.TableID = '{0}' AND T0.AliasID = '{1}'", EscapeSqlLiteral(table), EscapeSqlLiteral(field)));
            relatedTableObjectType = 0;
            if (!string.IsNullOrEmpty(relatedTable))
            {
                udfValidValuesSource = UdfValidValuesSource.LinkedTable;
                relatedTableObjectType = (BoUTBTableType)DataLayer.GetValueAsInteger(string.Format("SELECT ObjectType FROM OUTB WHERE TableName = '{0}'", EscapeSqlLiteral(relatedTable)));
            }

            var validValues = new Dictionary<string, string>();
            var validValuesQuery = new StringBuilder();
            // With no linked table the type stays 0, so the bott_NoObject case handles both fixed
            // values and linked tables of type 0. Any type outside the five cases throws
            // ArgumentOutOfRangeException instead of returning an empty list.
            switch (relatedTableObjectType)
            {
                case BoUTBTableType.bott_NoObject:
                    if (string.IsNullOrEmpty(relatedTable))
                    {
                        validValuesQuery.AppendFormat(" SELECT");
                        validValuesQuery.AppendFormat(" T1.FldValue AS Code,");
                        validValuesQuery.AppendFormat(" T1.Descr AS Name");
                        validValuesQuery.AppendFormat(" FROM CUFD T0");
                        validValuesQuery.AppendFormat(" JOIN UFD1 T1 ON T0.TableID = T1.TableID AND T0.FieldID = T1.FieldID");
                        validValuesQuery.AppendFormat(" WHERE T0.TableID = '{0}'", EscapeSqlLiteral(table));
                        validValuesQuery.AppendFormat(" AND T0.AliasID = '{0}'", EscapeSqlLiteral(field));
                    }
                    else
                    {
                        // A linked table of type 0 is read by Code and Name, the same as master
                        // data.
                        validValuesQuery.AppendFormat("SELECT Code, Name FROM \"@{0}\" ORDER BY Code", relatedTable);
                    }
                    break;
                case BoUTBTableType.bott_MasterData:
                    validValuesQuery.AppendFormat("SELECT Code, Name FROM \"@{0}\" ORDER BY Code", relatedTable);
                    break;
                case BoUTBTableType.bott_MasterDataLines:
                    validValuesQuery.AppendFormat("SELECT Code, LineId AS Name FROM \"@{0}\" ORDER BY Code", relatedTable);
                    break;
                case BoUTBTableType.bott_Document:
                    validValuesQuery.AppendFormat("SELECT DocEntry AS Code, DocNum AS Name FROM \"@{0}\" ORDER BY DocEntry", relatedTable);
                    break;
                case BoUTBTableType.bott_DocumentLines:
                    validValuesQuery.AppendFormat("SELECT DocEntry AS Code, LineId AS Name FROM \"@{0}\" ORDER BY DocEntry", relatedTable);
                    break;
                default:
                    throw new ArgumentOutOfRangeException("relatedTableObjectType");
            }

            using (var rdr = DataLayer.GetRecords(validValuesQuery.ToString()))
            {
                foreach (var row in rdr.Rows)
                {
                    var code = row.GetValueAsString("Code");
                    if (!validValues.ContainsKey(code))
                    {
                        validValues.Add(code, row.GetValueAsString("Name"));
                    }
                }
            }

            // An empty result from a linked table becomes a single "" entry, as in the T-SQL path;
            // an empty fixed-value list ends with the source reported as None.
            if (validValues.Count == 0)
            {
                if (!string.IsNullOrEmpty(relatedTable))
                {
                    validValues.Add(string.Empty, string.Empty);
                }
                else
                {
                    udfValidValuesSource = UdfValidValuesSource.None;
                }
            }

            return validValues;
        }

        /// <summary>
        /// Reads values straight from a named user table, and does not go through a field. The
        /// table type comes from UserDefinedTables.GetTableType. bott_NoObject is read with the
        /// same Code/Name query as master data.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Dictionary<string, string> GetValidValuesFromUdfFromRelatedTable(string relatedTable)
        {
            relatedTable = MetaDataHelper.RemoveTablePrefix(relatedTable);
            var validValues = new Dictionary<string, string>();
            // The table prefix is removed first because user tables are queried below as "@name".
            var objectType = UserDefinedTables.GetTableType(relatedTable);

            var validValuesQuery = new StringBuilder();
            switch (objectType)
            {
                case BoUTBTableType.bott_MasterData:
                    validValuesQuery.AppendFormat("SELECT Code AS Code, Name AS Name FROM \"@{0}\" ORDER BY Code", relatedTable);
                    break;
                case BoUTBTableType.bott_MasterDataLines:
                    validValuesQuery.AppendFormat("SELECT Code AS Code, LineId AS Name FROM \"@{0}\" ORDER BY Code", relatedTable);
                    break;
                case BoUTBTableType.bott_Document:
                    validValuesQuery.AppendFormat("SELECT DocEntry AS Code, DocNum AS Name FROM \"@{0}\" ORDER BY DocEntry", relatedTable);
                    break;
                case BoUTBTableType.bott_DocumentLines:
                    validValuesQuery.AppendFormat("SELECT DocEntry AS Code, LineId AS Name FROM \"@{0}\" ORDER BY DocEntry", relatedTable);
                    break;
                case BoUTBTableType.bott_NoObject:
                    validValuesQuery.AppendFormat("SELECT Code AS Code, Name AS Name FROM \"@{0}\" ORDER BY Code", relatedTable);
                    break;
                default:
                    // Any table type not listed returns an empty dictionary and runs no query.
                    return validValues;
            }

            using (var rdr = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(validValuesQuery.ToString()))
            {
                foreach (var row in rdr.Rows)
                {
                    var code = row.GetValueAsString("Code");
                    // As with the field-based lookups, the first name read for a duplicate code is
                    // kept.
                    if (!validValues.ContainsKey(code))
                    {
                        validValues.Add(code, row.GetValueAsString("Name"));
                    }
                }
            }

            return validValues;
        }

        /// <summary>
        /// Builds one Udf for each CUFD row of the table, in the order the reader returns them; a
        /// table with no user fields gives an empty list. AliasID is stored as CUFD holds it, and
        /// no prefix is added.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<Udf> GetUdfsFromTable(string table)
        {
            var udfs = new List<Udf>();

            var cmd = string.Format("SELECT FieldID, AliasID, Descr, TypeID, EditType, SizeID, RTable, Dflt FROM CUFD WHERE TableID = '{0}'", EscapeSqlLiteral(table));
            using (var rdrUserFields = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(cmd))
            {
                // AddRange enumerates the Select inside the using block, so every row is read
                // before the reader is disposed.
                udfs.AddRange(rdrUserFields.Rows.Select(row => new Udf(table, row.GetValueAsInteger("FieldID"), row.GetValueAsString("AliasID"), row.GetValueAsString("Descr"),
                                                                       row.GetValueAsString("TypeID"), row.GetValueAsString("EditType"), row.GetValueAsInteger("SizeId"), row.GetValueAsString("RTable"),
                                                                       false, null, row.GetValueAsString("Dflt"))));
            }

            return udfs;
        }

        /// <summary>
        /// Counts only the UFD1 fixed values joined to the field, so values that come from a linked
        /// table are not counted. For example, "U_Color" is matched as "Color". A field name
        /// shorter than two characters makes Substring throw ArgumentOutOfRangeException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int GetValidValuesCount(string table, string field)
        {
            var query = new StringBuilder();
            query.AppendFormat("SELECT ");
            query.AppendFormat("Count(*) ");
            query.AppendFormat("FROM {0} T0 ", "CUFD");
            query.AppendFormat("JOIN {0} T1 ON T0.TableID = T1.TableID AND T0.FieldID = T1.FieldID ", "UFD1");
            query.AppendFormat("WHERE T0.TableID = '{0}' ", EscapeSqlLiteral(table));
            query.AppendFormat("AND T0.AliasID='{0}' ", EscapeSqlLiteral(field.Substring(2))); // remove the "U_"
            return DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsInteger(query.ToString());
        }

        /// <summary>
        /// Doubles each single quote so the value can be placed inside a quoted SQL literal; for
        /// example, a'b becomes a''b. A null input is returned as null.
        /// </summary>
        private static string EscapeSqlLiteral(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
