/*
 * Builds the data for a Word letter merge of one or more business partners and passes it to
 * WordController.Merge. Replacement rules are read from the @BOY_20_BFMT table. The user-defined
 * fields of the partner, contact person, bill-to and ship-to tables are then added as rules
 * wherever no configured rule covers them yet. One SQL query fetches all fields for the chosen
 * partners, and each result row becomes a list of placeholder and value pairs, formatted by fixed
 * column or by field type. GetFilePaths separately resolves and checks the source document and
 * names the output file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Text;
using LetterMerge.Model;
using SBO.UI;
using LetterMerge.LRF;
using SBO.DataAccess;
using SBO.Businesslogic;
using SBO.QuariFen.LRF;
using SBO.Enviroment;
using SBO.Logging;


namespace LetterMerge.Control
{
    public static class MergeController
    {
        /// <summary>
        /// Merges one partner; a nonzero contactPersonToUse selects that contact by its code
        /// instead of the partner's default contact.
        /// </summary>
        public static void SingleBusinessPartnerLetterMerge(string bpCode, int contactPersonToUse, AttachmentType attachmentType, String sourceFilePath, string targetFilePath)
        {
            var bpCodes = new List<string> { bpCode };
            Merge(bpCodes, contactPersonToUse, sourceFilePath, targetFilePath, attachmentType);
        }

        /// <summary>
        /// Passes 0 as the contact person, so each partner is joined to the contact whose name
        /// matches its default contact.
        /// </summary>
        public static void MassBusinessPartnerLetterMerge(List<string> bpCodes, AttachmentType attachmentType, String sourceFilePath, string targetFilePath)
        {
            Merge(bpCodes, 0, sourceFilePath, targetFilePath, attachmentType);
        }

        /// <summary>
        /// Steps run in this order: rule table, added UDF rules, query, one recipient per row, then
        /// Word. The four UDF lists are read once and reused for the SELECT list, the added rules
        /// and the value formatting, so all three see the same fields.
        /// </summary>
        private static void Merge(IList<string> bpCodes, int contactPersonTouse, string sourceFilePath, string targetFilePath, AttachmentType attachmentType)
        {
            var mergeTable = FillMergeTable();

            var ocrdUdfs = UdfController.GetEntries("OCRD", string.Empty, string.Empty);

            // A UDF that already has a configured rule with the same partner and document value is
            // skipped, so that rule's prefix, suffix and method stay in force. The others get
            // method NE with no prefix or suffix.
            var onlyUdfFieldOcrd = from udf in ocrdUdfs where !mergeTable.AllreadyExist(udf.BpValue, udf.DocValue) select udf;
            foreach (var udf in onlyUdfFieldOcrd)
            {
                mergeTable.Add(new MergeTable("NE", string.Empty, string.Empty, udf.DocValue, udf.BpValue));
            }

            var ocprUdfs = UdfController.GetEntries("OCPR", "CPRS_", "CPRS ");

            var onlyUdfFieldOcpr = from udf in ocprUdfs where !mergeTable.AllreadyExist(udf.BpValue, udf.DocValue) select udf;
            foreach (var udf in onlyUdfFieldOcpr)
            {
                mergeTable.Add(new MergeTable("NE", string.Empty, string.Empty, udf.DocValue, udf.BpValue));
            }

            // CRD1 is read twice with different prefixes, once for the default bill-to address and
            // once for the default ship-to address, matching the ADBT_ and ADST_ aliases in the
            // query below.
            var crd1BillToUdfs = UdfController.GetEntries("CRD1", "ADBT_", "ADBT ");

            var onlyUdfFieldCrd1BillTo = from udf in crd1BillToUdfs where !mergeTable.AllreadyExist(udf.BpValue, udf.DocValue) select udf;
            foreach (var udf in onlyUdfFieldCrd1BillTo)
            {
                mergeTable.Add(new MergeTable("NE", string.Empty, string.Empty, udf.DocValue, udf.BpValue));
            }

            var crd1ShipToUdfs = UdfController.GetEntries("CRD1", "ADST_", "ADST ");

            var onlyUdfFieldcrd1ShipTo = from udf in crd1ShipToUdfs where !mergeTable.AllreadyExist(udf.BpValue, udf.DocValue) select udf;
            foreach (var udf in onlyUdfFieldcrd1ShipTo)
            {
                mergeTable.Add(new MergeTable("NE", string.Empty, string.Empty, udf.DocValue, udf.BpValue));
            }

            string contactPersonClause, contactPersonClauseShipTo;
            // Only a single partner with a chosen contact joins OCPR by contact code. Every other
            // case, including a single partner with 0, joins on the contact name held in
            // OCRD.CntctPrsn. The TS0 variant is handed to the OCPR UDF selections.
            if (bpCodes.Count == 1 && contactPersonTouse != 0) // We have selected a specific Contact Person
            {
                contactPersonClause = $"T1.CntctCode = {contactPersonTouse}";
                contactPersonClauseShipTo = $"TS0.CntctCode = {contactPersonTouse}";
            }
            else // Display value is used since it is a Mass Letter Merge
            {
                contactPersonClause = "T0.CntctPrsn = T1.Name";
                contactPersonClauseShipTo = "T0.CntctPrsn = TS0.Name";
            }

            // The column aliases here are the names GetBusinessPartnerValue reads back, so
            // renaming one needs the matching case changed there. Every join is LEFT, so a partner
            // with no contact, default address or lookup rows still yields a row with empty
            // values. Free_Text is aliased FREETEXTX, the column read for rule value FREETEXT.
            string sql = "SELECT " +
                         UdfController.GetOcrdSqlSelections(ocrdUdfs, "OCRD") +
                         UdfController.GetOcprSqlSelections(ocprUdfs, "OCPR", contactPersonClauseShipTo) +
                         UdfController.GetBillToSqlSelections(crd1BillToUdfs, "CRD1") +
                         UdfController.GetShipToSqlSelections(crd1ShipToUdfs, "CRD1") +
                         "T0.CardCode, " +
                         "T0.CardName, " +
                         "T0.CardFName, " +
                         "T0.CardType, " +
                         "T0.CardType AS CARDTYPECODE, " +
                         "T0.GroupCode, " +
                         "T4.GroupName, " +
                         "T0.Currency, " +
                         "T0.LicTradNum AS FEDERALTAXID, " +
                         "T5.SlpName AS SALESEMPLOYEE, " +
                         "T0.SlpCode AS SALESEMPLOYEECODE, " +
                         "T11.PymntGroup AS PAYMENTTERMS, " +
                         "T0.Phone1, " +
                         "T0.Phone2, " +
                         "T0.Fax, " +
                         "T0.Cellular, " +
                         "T0.E_Mail, " +
                         "T0.IntrntSite, " +
                         "T6.TrnspName AS SHIPTYPE, " +
                         "T0.ShipType AS SHIPTYPECODE, " +
                         "T0.Password, " +
                         "T0.Indicator AS INDICATORCODE, " +
                         "T7.Name AS INDICATOR, " +
                         "T8.PrjName AS PROJECT, " +
                         "T0.ProjectCod AS PROJECTCODE, " +
                         "T0.AddID, " +
                         "T0.VatIdUnCmp, " +
                         "T0.Balance, " +
                         "T0.DNotesBal, " +
                         "T0.OrdersBal, " +
                         "T0.OprCount, " +

                         // Members of CRD1 table. Columns where AdresType = 'B'
                         "T2.Address AS ADBT_ADDRESS, " +
                         "T2.Address2 AS ADBT_ADDRESS2, " +
                         "T2.Address3 AS ADBT_ADDRESS3, " +
                         "T2.Street AS ADBT_STREET, " +
                         "T2.Block AS ADBT_BLOCK, " +
                         "T2.City AS ADBT_CITY, " +
                         "T2.ZipCode AS ADBT_ZIPCODE, " +
                         "T2.County AS ADBT_COUNTY, " +
                         "T9.Name AS ADBT_COUNTRY_FULL, " +
                         "T2.State AS ADBT_STATE, " +
                         "T2.Country AS ADBT_COUNTRY, " +
                         "T2.StreetNo AS ADBT_STREETNO, " +
                         "T2.Building AS ADBT_BUILDING, " +

                         // Members of CRD1 table. Columns where AdresType = 'S'
                         "T3.Address AS ADST_ADDRESS, " +
                         "T3.Address2 AS ADST_ADDRESS2, " +
                         "T3.Address3 AS ADST_ADDRESS3, " +
                         "T3.Street AS ADST_STREET, " +
                         "T3.Block AS ADST_BLOCK, " +
                         "T3.City AS ADST_CITY, " +
                         "T3.ZipCode AS ADST_ZIPCODE, " +
                         "T3.County AS ADST_COUNTY, " +
                         "T10.Name AS ADST_COUNTRY_FULL, " +
                         "T3.State AS ADST_STATE, " +
                         "T3.Country AS ADST_COUNTRY, " +
                         "T3.LicTradNum AS ADST_LICTRADNUM, " +
                         "T3.StreetNo AS ADST_STREETNO, " +
                         "T3.Building AS ADST_BUILDING, " +

                         "T0.Free_Text AS FREETEXTX, " +

                         // OCPR table
                         "T1.Name AS CPRS_NAME, " +
                         "T1.FirstName AS CPRS_FIRSTNAME, " +
                         "T1.MiddleName AS CPRS_MIDDLENAME, " +
                         "T1.LastName AS CPRS_LASTNAME, " +
                         "T1.Title AS CPRS_TITLE, " +
                         "T1.Position AS CPRS_POSITION, " +
                         "T1.Address AS CPRS_ADDRESS, " +
                         "T1.Tel1 AS CPRS_PHONE1, " +
                         "T1.Tel2 AS CPRS_PHONE2, " +
                         "T1.Cellolar AS CPRS_CELLULAR, " +
                         "T1.Fax AS CPRS_FAX, " +
                         "T1.E_MailL AS CPRS_E_MAIL, " +
                         "T1.Pager AS CPRS_PAGER, " +
                         "T1.Notes1 AS CPRS_NOTES1, " +
                         "T1.Notes2 AS CPRS_NOTES2, " +
                         "T1.Password AS CPRS_PASSWORD, " +
                         " T1.Profession AS CPRS_PROFESSION " +
                         " FROM OCRD T0 " +
                         " LEFT JOIN OCPR T1 ON T0.CardCode = T1.CardCode AND " + contactPersonClause + " " +
                         "LEFT JOIN CRD1 T2 ON T0.CardCode = T2.CardCode AND T0.BillToDef = T2.Address AND T2.AdresType = N'B' " +
                         "LEFT JOIN CRD1 T3 ON T0.CardCode = T3.CardCode AND T0.ShipToDef = T3.Address AND T3.AdresType = N'S' " +
                         "LEFT JOIN OCRG T4 ON T0.GroupCode = T4.GroupCode " +
                         "LEFT JOIN OSLP T5 ON T0.SlpCode = T5.SlpCode " +
                         "LEFT JOIN OSHP T6 ON T0.ShipType = T6.TrnspCode " +
                         "LEFT JOIN OIDC T7 ON T0.Indicator = T7.Code " +
                         "LEFT JOIN OPRJ T8 ON T0.ProjectCod = T8.PrjCode " +
                         "LEFT JOIN OCRY T9 ON T2.Country = T9.Code " +
                         "LEFT JOIN OCRY T10 ON T3.Country = T10.Code " +
                         "LEFT JOIN OCTG T11 ON T0.GroupNum = T11.GroupNum ";

            // Builds an OR list of card codes, doubling single quotes so each code stays one N''
            // literal. For example, C1 and O'B give WHERE (T0.CardCode =N'C1' OR T0.CardCode
            // =N'O''B' OR . The next line cuts the final three characters, OR and its space, and
            // the closing parenthesis is appended after that.
            var bpCodesClause = bpCodes.Aggregate("WHERE (", (current, t) => current + ("T0.CardCode =N'" + (t ?? string.Empty).Replace("'", "''") + "' OR "));
            bpCodesClause = bpCodesClause.Substring(0, bpCodesClause.Length - 3);
            sql += bpCodesClause + ")";

            var recipients = new List<BusinessPartnerRecipient>();
            var rsBusinessPartner = new SBO.DI.B1Recordset(sql);
            // The row counter starts at 1, so the status bar updates after rows 25, 50 and so on.
            int i = 1;

            // The combined list lets any rule value that matches no fixed column be formatted by
            // its UDF type.
            var udfs = new List<BpUdf>();
            udfs.AddRange(ocrdUdfs);
            udfs.AddRange(ocprUdfs);
            udfs.AddRange(crd1BillToUdfs);
            udfs.AddRange(crd1ShipToUdfs);

            int numRows = rsBusinessPartner.RecordCount;
            while (!rsBusinessPartner.EoF)
            {
                var wordsToReplaceForBusinessPartner = FillWordsToReplace(rsBusinessPartner, mergeTable, udfs);
                recipients.Add(new BusinessPartnerRecipient(wordsToReplaceForBusinessPartner));
                // MoveNext comes after FillWordsToReplace because that method reads the current
                // record.
                rsBusinessPartner.MoveNext();

                if (i % 25 == 0)
                    Notification.StatusbarWarning($"{Translation.PreparingDataForBp} ({i}/{numRows})");

                i++;
            }

            // This catches only a FileNotFoundException that escapes WordController.Merge itself,
            // which handles its own exceptions internally. An example is an assembly the Word code
            // needs that cannot be loaded.
            try
            {
                WordController.Merge(recipients, sourceFilePath, targetFilePath, attachmentType);
            }
            catch (FileNotFoundException ex)
            {
                Notification.MessageBox(Translation.ErrorMissingDotNetIntegration);
                Log.DefaultLog.WriteEntry("Error in Letter Merge: " + ex);
            }
        }

        /// <summary>
        /// Produces the placeholder list for the current record: the three user placeholders first,
        /// then one entry per merge rule in table order.
        /// </summary>
        private static List<WordToReplace> FillWordsToReplace(SBO.DI.B1Recordset rs, IEnumerable<MergeTable> mergeTable, IEnumerable<BpUdf> udfs)
        {
            var result = new List<WordToReplace>
            {
                new WordToReplace("<<USER NAME>>", UserInformation.CurrentUser.Username),
                new WordToReplace("<<USER FULLNAME>>", UserInformation.CurrentUser.Name),
                new WordToReplace("<<USER EMAIL>>", UserInformation.CurrentUser.Email)
            };

            foreach (var mergeField in mergeTable)
            {
                var bpFieldValue = GetBusinessPartnerValue(rs, mergeField.BpVal, udfs);

                // AL always writes prefix, value and suffix. NE writes them only when the value is
                // non-empty, so a prefix "Fax: " with no fax number gives an empty string instead
                // of a lone label. Any other method adds nothing, and its placeholder stays in the
                // document untouched.
                switch (mergeField.ReplaceMetod)
                {
                    case "AL":
                        result.Add(new WordToReplace(mergeField.DocVal, mergeField.PreValue + bpFieldValue + mergeField.PostValue));
                        break;
                    case "NE":
                        result.Add(bpFieldValue != string.Empty
                                       ? new WordToReplace(mergeField.DocVal, mergeField.PreValue + bpFieldValue + mergeField.PostValue)
                                       : new WordToReplace(mergeField.DocVal, string.Empty));
                        break;
                    default:
                        continue;
                }
            }
            return result;
        }

        /// <summary>
        /// Document and partner values are upper-cased on load, so the later comparisons and switch
        /// lookups match however the rules were entered.
        /// </summary>
        private static MergeTableCollection FillMergeTable()
        {
            var mergeTables = new MergeTableCollection();
            StringBuilder sql = new StringBuilder();
            sql.AppendFormat("SELECT ");
            sql.AppendFormat("T0.[{0}], ", "U_BOY_TMET");
            sql.AppendFormat("T0.[{0}], ", "U_BOY_PREV");
            sql.AppendFormat("T0.[{0}], ", "U_BOY_POSV");
            sql.AppendFormat("T0.[{0}], ", "U_BOY_DOCV");
            sql.AppendFormat("T0.[{0}]  ", "U_BOY_BPVA");
            sql.AppendFormat("FROM [{0}] T0", "@BOY_20_BFMT");

            var rs = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(sql.ToString());
            try
            {
                foreach (var row in rs.Rows)
                {
                    var replaceMethod = row.GetValueAsString("U_BOY_TMET");
                    var prevalue = row.GetValueAsString("U_BOY_PREV");
                    var postvalue = row.GetValueAsString("U_BOY_POSV");
                    var docVal = row.GetValueAsString("U_BOY_DOCV").ToUpperInvariant();
                    var bpVal = row.GetValueAsString("U_BOY_BPVA").ToUpperInvariant();

                    // Country placeholders get an extra rule for the full country name. For
                    // example, <<ADST COUNTRY>> with ADST_COUNTRY also yields <<ADST COUNTRY
                    // FULL>> with ADST_COUNTRY_FULL, the alias of the OCRY name in the query. The
                    // match is exact after upper-casing.
                    if (docVal == "<<ADST COUNTRY>>" || docVal == "<<ADBT COUNTRY>>")
                    {
                        mergeTables.Add(new MergeTable(replaceMethod, prevalue, postvalue, docVal.Replace(">>", " FULL>>"), bpVal + "_FULL"));
                    }
                    mergeTables.Add(new MergeTable(replaceMethod, prevalue, postvalue, docVal, bpVal));
                }

            }
            finally
            {
                // The recordset is closed even when reading a row throws.
                rs.Close();
            }
            return mergeTables;
        }

        /// <summary>
        /// Throws if no usable source file is chosen; otherwise the target path is derived from the
        /// validated source.
        /// </summary>
        public static void GetFilePaths(AttachmentType attachmentType, LetterMergeSource fileSource, string directFile, string templateFile, out string sourceFilePath, out string targetFilePath)
        {
            sourceFilePath = GetSourceFilePath(fileSource, directFile, templateFile);
            targetFilePath = GetTargetFilePath(sourceFilePath, attachmentType);
        }

        /// <summary>
        /// Template output goes to the temp folder as source name, timestamp and source extension,
        /// so Offer.dotx becomes Offer&lt;stamp&gt;.dotx. A merged document goes to the company
        /// attachments folder as Merge_&lt;stamp&gt;, and that folder string is concatenated
        /// without adding a separator. Any other attachment type returns an empty path. The
        /// timestamp has one-second resolution, so two merges in the same second get the same name.
        /// </summary>
        private static string GetTargetFilePath(string sourceFilePath, AttachmentType attachmentType)
        {
            string targetFilePath = string.Empty;
            string attachmentFolder;

            DateTime now = DateTime.Now;
            string timeStamp = now.ToString("yyyyMMdd_HHmmss");

            switch (attachmentType)
            {
                case AttachmentType.Template:
                    targetFilePath = Path.GetTempPath() + Path.GetFileNameWithoutExtension(sourceFilePath) + timeStamp + Path.GetExtension(sourceFilePath);
                    break;
                case AttachmentType.MergedDocument:
                    attachmentFolder = B1CompanyInfo.GetCompanyInfo().Paths.Attachments;
                    string extension = Path.GetExtension(sourceFilePath);
                    string newExtension = ".doc";
                    // Maps .doc and .dot to .doc, and .docx, .docm and .dotx to .docx. The match
                    // is case-sensitive, and any unmatched extension keeps the .doc default.
                    switch (extension)
                    {
                        case ".doc":
                        case ".dot":
                            newExtension = ".doc";
                            break;
                        case ".docx":
                        case ".docm":
                        case ".dotx":
                            newExtension = ".docx";
                            break;
                    }
                    targetFilePath = attachmentFolder + "Merge_" + timeStamp + newExtension;
                    break;
            }
            return targetFilePath;
        }

		/// <summary>
		/// Checks run in order: a file is chosen for the selected source, the file exists, and its
		/// extension is supported. The first failed check throws with a translated message. A
		/// source value other than Template or File leaves the path empty and fails the first
		/// check.
		/// </summary>
		private static string GetSourceFilePath(LetterMergeSource fileSource, string directFile, string templateFile)
        {
            string merge_dot = string.Empty;
            switch (fileSource)
            {
                case LetterMergeSource.Template:
                    merge_dot = templateFile;
                    break;
                case LetterMergeSource.File:
                    merge_dot = directFile;
                    break;
            }
            if (string.IsNullOrEmpty(merge_dot))
            {
                throw new Exception(Translation.AFileMustBeChosen);
            }
            if (!File.Exists(merge_dot))
            {
                throw new Exception(merge_dot + " " + Translation.FileDoesNotExist);
            }

            if (!IsValidFileExtension(merge_dot))
            {
                throw new Exception(merge_dot + " " + Translation.InvalidFileExtension);
            }

            return merge_dot;
        }

        /// <summary>
        /// The switch compares bpValue upper-cased, but the recordset is read with bpValue as
        /// given; FillMergeTable has already upper-cased it. CARDTYPECODE returns the raw code,
        /// while CARDTYPE is translated.
        /// </summary>
        private static string GetBusinessPartnerValue(SBO.DI.B1Recordset rs, string bpValue, IEnumerable<BpUdf> userDefinedFields)
        {
            switch (bpValue.ToUpperInvariant())
            {
                case ("CARDCODE"):
                case ("CARDNAME"):
                case ("CARDFNAME"):
                case ("CARDTYPECODE"):
                case ("GROUPCODE"):
                case ("GROUPNAME"):
                case ("CURRENCY"):
                case ("FEDERALTAXID"):
                case ("SALESEMPLOYEE"):
                case ("SALESEMPLOYEECODE"):
                case ("PAYMENTTERMS"):
                case ("PHONE1"):
                case ("PHONE2"):
                case ("FAX"):
                case ("CELLULAR"):
                case ("E_MAIL"):
                case ("INTRNTSITE"):
                case ("SHIPTYPE"):
                case ("SHIPTYPECODE"):
                case ("PASSWORD"):
                case ("INDICATORCODE"):
                case ("INDICATOR"):
                case ("PROJECT"):
                case ("PROJECTCODE"):
                case ("ADDID"):
                case ("VATIDUNCMP"):
                case ("ADBT_ADDRESS"):
                case ("ADBT_ADDRESS2"):
                case ("ADBT_ADDRESS3"):
                case ("ADBT_STREET"):
                case ("ADBT_BLOCK"):
                case ("ADBT_CITY"):
                case ("ADBT_ZIPCODE"):
                case ("ADBT_COUNTY"):
                case ("ADBT_STATE"):
                case ("ADBT_COUNTRY"):
                case ("ADBT_COUNTRY_FULL"):
                case ("ADBT_STREETNO"):
                case ("ADBT_BUILDING"):
                case ("ADST_ADDRESS"):
                case ("ADST_ADDRESS2"):
                case ("ADST_ADDRESS3"):
                case ("ADST_STREET"):
                case ("ADST_BLOCK"):
                case ("ADST_CITY"):
                case ("ADST_ZIPCODE"):
                case ("ADST_COUNTY"):
                case ("ADST_STATE"):
                case ("ADST_COUNTRY"):
                case ("ADST_COUNTRY_FULL"):
                case ("ADST_LICTRADNUM"):
                case ("ADST_STREETNO"):
                case ("ADST_BUILDING"):
                case ("CPRS_NAME"):
                case ("CPRS_TITLE"):
                case ("CPRS_POSITION"):
                case ("CPRS_ADDRESS"):
                case ("CPRS_PHONE1"):
                case ("CPRS_PHONE2"):
                case ("CPRS_CELLULAR"):
                case ("CPRS_FAX"):
                case ("CPRS_E_MAIL"):
                case ("CPRS_PAGER"):
                case ("CPRS_NOTES1"):
                case ("CPRS_NOTES2"):
                case ("CPRS_PASSWORD"):
                case ("CPRS_PROFESSION"):
                case ("CPRS_FIRSTNAME"):
                case ("CPRS_LASTNAME"):
                case ("CPRS_MIDDLENAME"):

                    return rs.GetValueAsString(bpValue);

                // These are read as double and printed with current-culture ToString, so a balance
                // of 1234.5 may appear as 1234,5 under a comma-decimal culture.
                case ("BALANCE"):    return rs.GetValueAsDouble(bpValue).ToString();
                case ("DNOTESBAL"):  return rs.GetValueAsDouble(bpValue).ToString();
                case ("ORDERSBAL"):  return rs.GetValueAsDouble(bpValue).ToString();
                case ("OPRCOUNT"):   return rs.GetValueAsDouble(bpValue).ToString();

                // FREETEXT is read through the FREETEXTX alias set in the query.
                case ("FREETEXT"):  return rs.GetValueAsString(bpValue + "X");

                case ("CARDTYPE"):  return GetBusinessPartnerType(rs.GetValueAsString(bpValue));

                // Any value that is not a fixed column is treated as a UDF name.
                default: return GetBusinessPartnerUserDefinedFieldValue(userDefinedFields, rs, bpValue);
            }
        }

        /// <summary>
        /// Finds the UDF by case-insensitive name, and the first match wins. No match returns an
        /// empty string, which an NE rule turns into an empty placeholder. Fields with ValidValue
        /// set are returned as stored text; all others are formatted by Type.
        /// </summary>
        private static string GetBusinessPartnerUserDefinedFieldValue(IEnumerable<BpUdf> udfs, SBO.DI.B1Recordset rs, string bpValue)
        {
            foreach (var udf in udfs)
            {
                if (udf.BpValue.ToUpperInvariant() == bpValue.ToUpperInvariant())
                {
                    string result;
                    if (!udf.ValidValue)
                    {
                        switch (udf.Type.ToUpperInvariant())
                        {
                            case "N|":
                                result = rs.GetValueAsInteger(udf.BpValue).ToString();
                                break;
                            case "D|":
                                // A blank date gives empty text instead of a parsed default date;
                                // otherwise the value becomes a current-culture short date.
                                result = rs.GetValueAsString(udf.BpValue) != string.Empty ? rs.GetValueAsDateTimeEx(udf.BpValue).ToShortDateString() : String.Empty;
                                break;
                            case "N|T":
                                // The time is stored as an HHMM number. For example, 930 pads to
                                // 0930, giving hour 9 and minute 30, which is formatted as a
                                // current-culture short time. An empty value pads to 0000, which
                                // is midnight.
                                var str = rs.GetValueAsString(udf.BpValue).PadLeft(4, '0');
                                result = new DateTime(1, 1, 1, Convert.ToInt32(str.Substring(0, 2)), Convert.ToInt32(str.Substring(2, 2)), 0).ToShortTimeString();
                                break;

                            case "B|R":
                            case "B|S":
                            case "B|P":
                            case "B|M":
                            case "B|Q":
                            case "B|%":
                                // Amount-like types are read as double and printed with
                                // current-culture ToString.
                                result = rs.GetValueAsDouble(udf.BpValue).ToString();
                                break;

                            case "A|":
                            case "A|?":
                            case "A|#":
                            case "M|":
                            case "M|B":
                            case "A|I":
                                result = rs.GetValueAsString(udf.BpValue);
                                break;

                            default:
                                result = rs.GetValueAsString(udf.BpValue);
                                break;
                        }
                        return result;
                    }
                    return rs.GetValueAsString(udf.BpValue);
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// C, S and L, in any case, become the translated customer, supplier and lead names; any
        /// other code passes through unchanged.
        /// </summary>
        private static string GetBusinessPartnerType(string businessPartnerType)
        {
            switch (businessPartnerType.ToUpperInvariant())
            {
                case "C":  return SboTranslation.Customer;
                case "S": return SboTranslation.Supplier;
                case "L": return SboTranslation.Lead;
                default: return businessPartnerType;
            }
        }


        /// <summary>
        /// Compares case-sensitively against five lowercase Word extensions. Path.GetExtension
        /// returns the part from the last dot, so Letter.DOCX or a name with no extension fails.
        /// WordController also uses this check.
        /// </summary>
        public static bool IsValidFileExtension(string path)
        {
            var extensions = new List<String> { ".doc", ".docm", ".docx", ".dot", ".dotx"};
            var extension = Path.GetExtension(path);
            return extensions.Contains(extension);
        }
    }
}
