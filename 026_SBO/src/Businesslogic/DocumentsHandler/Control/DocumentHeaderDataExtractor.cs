/*
 * Loads one header row by DocEntry from a named table and copies it into a new Document by
 * reflection. Each writable property is matched to a column through ColumnNames or by its own
 * name, and then every user-defined field of the table is added to Udfs. An invalid table name or
 * a missing row gives an empty Document rather than an error.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using SBO.Businesslogic.DocumentsHandler.Model;

namespace SBO.Businesslogic.DocumentsHandler.Control
{
    /// <summary>
    /// Reads a document header row into a Document, the counterpart of DocumentLineDataExtractor.
    /// Each property is filled from the column of the same name, or from the column named in
    /// ColumnNames where the table names it otherwise; a property whose column the table lacks
    /// stays null. The user-defined fields of the table go to Udfs.
    /// </summary>
    public static class DocumentHeaderDataExtractor
    {
        /// <summary>
        /// Maps property names to column names, and the key lookup is case-sensitive. For example,
        /// DocCurrency reads DocCur, while DocEntry is not listed and reads DocEntry.
        /// </summary>
        private static readonly Dictionary<string, string> ColumnNames = new Dictionary<string, string>
        {
            { "CashDiscFc", "CashDiscFC" }, { "ClosingDate", "CloseDate" }, { "ClosingRemarks", "Footer" },
            { "ContactPersonCode", "CntctCode" }, { "ControlAccount", "CtlAccount" }, { "CreationDate", "CreateDate" },
            { "DiscSumFc", "DiscSumFC" }, { "DiscSumSc", "DiscSumSy" }, { "DiscountPercent", "DiscPrcnt" },
            { "DocCurrency", "DocCur" }, { "DocTotalFc", "DocTotalFC" }, { "DocTotalSc", "DocTotalSy" },
            { "DocumentStatus", "DocStatus" }, { "DocumentSubType", "DocSubType" }, { "DocumentsOwner", "OwnerCode" },
            { "FederalTaxId", "LicTradNum" }, { "HandWritten", "Handwrtten" }, { "JournalMemo", "JrnlMemo" },
            { "LanguageCode", "LangCode" }, { "ObjectType", "ObjType" }, { "OpeningRemarks", "Header" },
            { "PaidToDateFc", "PaidFC" }, { "PaidToDateSc", "PaidSys" }, { "PaymentGroupCode", "GroupNum" },
            { "PaymentMethod", "PeyMethod" }, { "Reference1", "Ref1" }, { "Reference2", "Ref2" },
            { "RequriedDate", "ReqDate" }, { "RoundingDiffAmount", "RoundDif" }, { "RoundingDiffAmountFc", "RoundDifFC" },
            { "RoundingDiffAmountSc", "RoundDifSy" }, { "SalesPersonCode", "SlpCode" }, { "TotalDiscount", "DiscSum" },
            { "TrackingNumber", "TrackNo" }, { "TransportationsCode", "TrnspCode" }, { "VatSumFc", "VatSumFC" },
            { "VatSumSys", "VatSumSy" },
        };

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static Document GetDocumentHeaderData(string table, int docEntry)
        {
            var document = new Document();

            // The table name goes into the query text, so it is held to the same characters as the
            // line extractor allows; the key is a parameter.
            if (string.IsNullOrEmpty(table) || !table.All(ch => char.IsLetterOrDigit(ch) || ch == '_' || ch == '@'))
            {
                // Both early returns give a Document with no values set.
                return document;
            }

            var command = new SBO.DI.B1RecordsetCommand("SELECT * FROM " + table + " WHERE DocEntry = @DocEntry");
            command.AddParameter("@DocEntry", docEntry);
            var rs = command.Execute();
            if (rs.EoF)
            {
                return document;
            }

            var fields = rs.InnerRecordset.Fields;
            // Column names are compared without regard to case, so a property named Comments
            // matches a column named COMMENTS.
            var columns = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            for (var i = 0; i < fields.Count; i++)
            {
                columns.Add(fields.Item(i).Name);
            }

            // Only properties of type string, double, int or DateTime, or their nullable forms,
            // are set. Properties of any other type are skipped.
            foreach (var property in typeof(Document).GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(p => p.CanWrite))
            {
                string column;
                if (!ColumnNames.TryGetValue(property.Name, out column))
                {
                    column = property.Name;
                }

                if (!columns.Contains(column))
                {
                    continue;
                }

                // An int? property is handled as int, so it receives the read value instead of
                // staying null.
                var type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
                if (type == typeof(string))
                {
                    property.SetValue(document, rs.GetValueAsString(column), null);
                }
                else if (type == typeof(double))
                {
                    property.SetValue(document, rs.GetValueAsDouble(column), null);
                }
                else if (type == typeof(int))
                {
                    property.SetValue(document, rs.GetValueAsInteger(column), null);
                }
                else if (type == typeof(DateTime))
                {
                    property.SetValue(document, rs.GetValueAsDateTimeEx(column), null);
                }
            }

            // Each user-defined field is read from the same row by its U_ alias and wrapped in a
            // UdfValue.
            foreach (var udf in UdfHelper.GetUdfsFromTable(table))
            {
                document.Udfs.Add(new Udf
                {
                    Id = "U_" + udf.Alias,
                    Value = new UdfValue(rs.InnerRecordset.Fields.Item("U_" + udf.Alias).Value)
                });
            }

            return document;
        }
    }
}
