/*
 * Resolves the e-mail addresses to use for a business partner and gathers them into a list of
 * typed recipients. GetEmailFromEmailType chooses one lookup by recipient.EmailType: the partner
 * header, its default contact person, or its contacts tagged with the recipient's category. Each
 * can also run against the partner named in FatherCard, with fallback variants that use the
 * partner itself when FatherCard is empty. A lookup returns one address or a ';'-separated list,
 * which AddEmailToResult splits and adds under To, Cc or Bcc without duplicates.
 * HandleSpecialSqlMultiReplacement instead runs a query marked SQLMULTI: and returns its first
 * column.
 */
namespace B1Print.Control {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;

    using B1Print.Model;
    using SBO;
    using SBO.DataAccess;
    using SBO.DI;

    using Elderix.Utilities;

    public static class EmailMapperHelper {
        private const string SqlMultiPrefixKeyword = "SQLMULTI:";

        /// <summary>
        /// The input is upper-cased before the StartsWith test, so 'sqlmulti:' also matches. A null
        /// input throws.
        /// </summary>
        internal static bool IsSqlMultiPrefixed(this string input) {
            return input.ToUpperInvariant().StartsWith(SqlMultiPrefixKeyword);
        }

        /// <summary>
        /// Returns one string per result row, taken from the first column. Without the prefix it
        /// runs nothing and returns an empty list.
        /// </summary>
        public static IEnumerable<string> HandleSpecialSqlMultiReplacement(this string input) {
            var result = new List<string>();
            if (IsSqlMultiPrefixed(input)) {
                // Substring(9) drops the nine characters of the prefix, whatever their case. The
                // rest is run with ReplaceVariables parsing.
                IDataLayerReader rows = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(input.Substring(9), QueryParsingOptions.ReplaceVariables);
                result.AddRange(rows.Rows.Select(row => row.GetValueAsString(0)));
            }

            return result;
        }

        private static string GetEmailFromBpEmailCategory(ReportActionEmailRecipient recipient, string bpCode) {
            var email = string.Empty;
            var sql = string.Format(
                @"SELECT DISTINCT T1.E_MailL FROM OCRD T0 JOIN OCPR T1 ON T0.CardCode = T1.CardCode WHERE T0.CardCode = N'{0}' AND (T1.U_{1} = N'{6}' OR T1.U_{2} = N'{6}' OR T1.U_{3} = N'{6}' OR T1.U_{4} = N'{6}' OR T1.U_{5} = N'{6}')",
                StringHelper.PrepareAsSqlValue(bpCode),
                "BOY_85_ECAT",
                "BOY_85_ECAT2",
                "BOY_85_ECAT3",
                "BOY_85_ECAT4",
                "BOY_85_ECAT5",
                StringHelper.PrepareAsSqlValue(recipient.EmailCategory));

            IDataLayerReader rows = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(sql);
            try {
                foreach (IDataLayerReaderRow row in rows.Rows) {
                    email = email + row.GetValueAsString("E_MailL") + ";";
                }
            }
            finally {
                rows.Close();
            }

            return email;
        }

        /// <summary>
        /// The default contact is matched by name: OCRD.CntctPrsn is compared with OCPR.Name for
        /// the same CardCode.
        /// </summary>
        private static string GetEmailFromDefaultContactPerson(string bpCode) {
            var sql = string.Format(
                "SELECT T1.E_MailL FROM OCRD T0 JOIN OCPR T1 ON T0.CardCode = T1.CardCode AND T0.CntctPrsn = T1.Name WHERE T0.CardCode = N'{0}'",
                StringHelper.PrepareAsSqlValue(bpCode));
            return DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsString(sql);
        }

        /// <summary>
        /// Matches the contact by its numeric CntctCode within the partner, not by the default
        /// contact name.
        /// </summary>
        internal static string GetEmailFromSelectedContactPerson(string bpCode, int? contactPersonCode) {
            var sql = string.Format(
                "SELECT E_MailL FROM OCPR WHERE CardCode = N'{0}' AND CntctCode = {1}",
                StringHelper.PrepareAsSqlValue(bpCode),
                contactPersonCode);
            return DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsString(sql);
        }

        private static string GetEmailFromBpHeader(string bpCode) {
            var sql = string.Format(
                "SELECT E_Mail FROM OCRD WHERE CardCode = N'{0}'",
                StringHelper.PrepareAsSqlValue(bpCode));
            return DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsString(sql);
        }

        /// <summary>
        /// Reads the E_Mail of the partner named in this partner's FatherCard. It does not fall
        /// back to the partner itself; the WithFallback variant below does.
        /// </summary>
        private static string GetEmailFromBpConsolidateHeader(string bpCode) {
            var sql = string.Format(
                @"SELECT T0.E_Mail FROM OCRD T0 WHERE T0.CardCode = (SELECT TS0.FatherCard FROM OCRD TS0 WHERE TS0.CardCode = N'{0}')",
                StringHelper.PrepareAsSqlValue(bpCode));
            return DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsString(sql);
        }

        private static string GetEmailFromBpConsolidateHeaderWithFallback(string bpCode) {
            var sql = new StringBuilder();
            sql.AppendFormat("IF(SELECT ISNULL(TS0.FatherCard, '') FROM OCRD TS0 WHERE TS0.CardCode = @cardCode) = '' ");
            sql.AppendFormat("BEGIN ");
                sql.AppendFormat("SELECT T0.E_Mail FROM OCRD T0 WHERE T0.CardCode = @cardCode FOR BROWSE ");
            sql.AppendFormat("END ");
            sql.AppendFormat("ELSE ");
            sql.AppendFormat("BEGIN ");
                sql.AppendFormat("SELECT T0.E_Mail FROM OCRD T0 WHERE T0.CardCode = (SELECT TS0.FatherCard FROM OCRD TS0 WHERE TS0.CardCode = @cardCode) FOR BROWSE ");
            sql.AppendFormat("END ");

            DataLayerCommand command = new DataLayerCommand(sql.ToString());
            command.AddParameter("@cardCode", bpCode);

            return DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsString(command);
        }

        /// <summary>
        /// Default contact person of the FatherCard partner, matched by contact name as in
        /// GetEmailFromDefaultContactPerson.
        /// </summary>
        private static string GetEmailFromConsolidatedDefaultContactPerson(string bpCode) {
            var sql = string.Format(
                "SELECT T1.E_MailL FROM OCRD T0 JOIN OCPR T1 ON T0.CardCode = T1.CardCode AND T0.CntctPrsn = T1.Name WHERE T0.CardCode = (SELECT TS0.FatherCard FROM OCRD TS0 WHERE TS0.CardCode = N'{0}')",
                StringHelper.PrepareAsSqlValue(bpCode));
            return DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsString(sql);
        }

        /// <summary>
        /// Uses the same IF/ELSE fallback as GetEmailFromBpConsolidateHeaderWithFallback, applied
        /// to the default contact person lookup.
        /// </summary>
        private static string GetEmailFromConsolidatedDefaultContactPersonWithFallback(string bpCode) {
            var sql = new StringBuilder();
            sql.AppendFormat("IF(SELECT ISNULL(TS0.FatherCard, '') FROM OCRD TS0 WHERE TS0.CardCode = @cardCode) = '' ");
            sql.AppendFormat("BEGIN ");
                sql.AppendFormat("SELECT T1.E_MailL FROM OCRD T0 JOIN OCPR T1 ON T0.CardCode = T1.CardCode AND T0.CntctPrsn = T1.Name WHERE T0.CardCode = @cardCode FOR BROWSE ");
            sql.AppendFormat("END ");
            sql.AppendFormat("ELSE ");
            sql.AppendFormat("BEGIN ");
                sql.AppendFormat("SELECT T1.E_MailL FROM OCRD T0 JOIN OCPR T1 ON T0.CardCode = T1.CardCode AND T0.CntctPrsn = T1.Name WHERE T0.CardCode = (SELECT TS0.FatherCard FROM OCRD TS0 WHERE TS0.CardCode = @cardCode) FOR BROWSE ");
            sql.AppendFormat("END ");

            DataLayerCommand command = new DataLayerCommand(sql.ToString());
            command.AddParameter("@cardCode", bpCode);

            return DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsString(command);
        }

        /// <summary>
        /// Category lookup on the contacts of the FatherCard partner. Results end in ';' as in
        /// GetEmailFromBpEmailCategory, and the result is empty when FatherCard names no partner.
        /// </summary>
        private static string GetEmailFromBpConsolidatedEmailCategory(ReportActionEmailRecipient recipient, string bpCode) {
            var email = string.Empty;
            var sql = string.Format(
                @"SELECT DISTINCT T1.E_MailL FROM OCRD T0 JOIN OCPR T1 ON T0.CardCode = T1.CardCode WHERE T0.CardCode = (SELECT TS0.FatherCard FROM OCRD TS0 WHERE TS0.CardCode = N'{0}') AND (T1.U_{1} = N'{6}' OR T1.U_{2} = N'{6}' OR T1.U_{3} = N'{6}' OR T1.U_{4} = N'{6}' OR T1.U_{5} = N'{6}')",
                StringHelper.PrepareAsSqlValue(bpCode),
                "BOY_85_ECAT",
                "BOY_85_ECAT2",
                "BOY_85_ECAT3",
                "BOY_85_ECAT4",
                "BOY_85_ECAT5",
                StringHelper.PrepareAsSqlValue(recipient.EmailCategory));

            IDataLayerReader rows = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(sql);
            try {
                foreach (IDataLayerReaderRow row in rows.Rows) {
                    email = email + row.GetValueAsString("E_MailL") + ";";
                }
            }
            finally {
                rows.Close();
            }

            return email;
        }

        /// <summary>
        /// Fallback form of the category lookup. The card code is passed as a parameter, while the
        /// category is formatted into the text after PrepareAsSqlValue: {0} to {4} fill in the five
        /// column suffixes and {5} the category.
        /// </summary>
        private static string GetEmailFromBpConsolidatedEmailCategoryWithFallBack(ReportActionEmailRecipient recipient, string bpCode) {
            var email = string.Empty;

            StringBuilder sql = new StringBuilder();
            sql.AppendFormat("IF(SELECT ISNULL(TS0.FatherCard, '') FROM OCRD TS0 WHERE TS0.CardCode = @cardCode) = '' ");
            sql.AppendFormat("BEGIN ");
                sql.AppendFormat("SELECT DISTINCT T1.E_MailL FROM OCRD T0 JOIN OCPR T1 ON T0.CardCode = T1.CardCode WHERE T0.CardCode = @cardCode AND (T1.U_{0} = '{5}' OR T1.U_{1} = '{5}' OR T1.U_{2} = '{5}' OR T1.U_{3} = '{5}' OR T1.U_{4} = '{5}') FOR BROWSE ", "BOY_85_ECAT", "BOY_85_ECAT2", "BOY_85_ECAT3", "BOY_85_ECAT4", "BOY_85_ECAT5", StringHelper.PrepareAsSqlValue(recipient.EmailCategory));
            sql.AppendFormat("END ");
            sql.AppendFormat("ELSE ");
            sql.AppendFormat("BEGIN ");
                sql.AppendFormat("SELECT DISTINCT T1.E_MailL FROM OCRD T0 JOIN OCPR T1 ON T0.CardCode = T1.CardCode WHERE T0.CardCode = (SELECT TS0.FatherCard FROM OCRD TS0 WHERE TS0.CardCode = @cardCode) AND  (T1.U_{0} = '{5}' OR T1.U_{1} = '{5}' OR T1.U_{2} = '{5}' OR T1.U_{3} = '{5}' OR T1.U_{4} = '{5}') FOR BROWSE ", "BOY_85_ECAT", "BOY_85_ECAT2", "BOY_85_ECAT3", "BOY_85_ECAT4", "BOY_85_ECAT5", StringHelper.PrepareAsSqlValue(recipient.EmailCategory));
            sql.AppendFormat("END");

            DataLayerCommand command = new DataLayerCommand(sql.ToString());
            command.AddParameter("@cardCode", bpCode);
            IDataLayerReader rows = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(command);
            try {
                foreach (IDataLayerReaderRow row in rows.Rows) {
                    // Read by index 0, because either branch of the IF batch returns a single
                    // column.
                    email = email + row.GetValueAsString(0) + ";";
                }
            }
            finally {
                rows.Close();
            }

            return email;
        }

        internal static void AddEmailToResult(ReportActionEmailRecipient recipient, List<EmailElement> result, string emails) {
            if (emails != null) {
                foreach (string email in emails.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries)) {
                    // The switch sits inside the loop, so an unknown recipient.Type throws only
                    // when at least one address was found.
                    switch (recipient.Type) {
                        case RecipientType.To:
                            if (!DoesEmailAllreadyExistForType(EmailType.To, result, email)) {
                                result.Add(new EmailElement(EmailType.To, email));
                            }

                            break;
                        case RecipientType.Cc:
                            if (!DoesEmailAllreadyExistForType(EmailType.CC, result, email)) {
                                result.Add(new EmailElement(EmailType.CC, email));
                            }

                            break;
                        case RecipientType.Bcc:
                            if (!DoesEmailAllreadyExistForType(EmailType.BCC, result, email)) {
                                result.Add(new EmailElement(EmailType.BCC, email));
                            }

                            break;
                        default:
                            throw new ArgumentOutOfRangeException();
                    }
                }
            }
        }

        /// <summary>
        /// A linear scan that stops at the first match. Addresses are compared after upper-casing
        /// and only within the same EmailType, so one address can appear both as To and as CC.
        /// </summary>
        private static bool DoesEmailAllreadyExistForType(EmailType emailType, List<EmailElement> result, string emails) {
            var exists = false;

            for (int i = 0; !exists && i < result.Count; i++) {
                EmailElement element = result.ElementAt(i);
                if (element.Type == emailType && element.Address.ToUpperInvariant() == emails.ToUpperInvariant()) {
                    exists = true;
                }
            }

            return exists;
        }

        /// <summary>
        /// Each branch skips its lookup when BpCode is null or empty and keeps the empty string. An
        /// EmailType with no case still throws.
        /// </summary>
        internal static string GetEmailFromEmailType(BusinessPartnerModel businessPartnerModel, ReportActionEmailRecipient recipient) {
            string email = string.Empty;

            switch (recipient.EmailType) {
                case RecipientEmailType.BpHeader:
                    if (!string.IsNullOrEmpty(businessPartnerModel.BpCode)) {
                        email = GetEmailFromBpHeader(businessPartnerModel.BpCode);
                    }

                    break;
                case RecipientEmailType.BpDefaultContactPerson:
                    if (!string.IsNullOrEmpty(businessPartnerModel.BpCode)) {
                        email = GetEmailFromDefaultContactPerson(businessPartnerModel.BpCode);
                    }

                    break;
                case RecipientEmailType.BpEmailCategory:
                    if (!string.IsNullOrEmpty(businessPartnerModel.BpCode)) {
                        email = GetEmailFromBpEmailCategory(recipient, businessPartnerModel.BpCode);
                    }

                    break;
                case RecipientEmailType.BpConsolidateHeader:
                    if (!string.IsNullOrEmpty(businessPartnerModel.BpCode)) {
                        email = GetEmailFromBpConsolidateHeader(businessPartnerModel.BpCode);
                    }

                    break;
                case RecipientEmailType.BpConsolidateHeaderWithFallBack:
                    if (!string.IsNullOrEmpty(businessPartnerModel.BpCode)) {
                        email = GetEmailFromBpConsolidateHeaderWithFallback(businessPartnerModel.BpCode);
                    }

                    break;
                case RecipientEmailType.BpConsolidateDeaultContactPerson:
                    if (!string.IsNullOrEmpty(businessPartnerModel.BpCode)) {
                        email = GetEmailFromConsolidatedDefaultContactPerson(businessPartnerModel.BpCode);
                    }

                    break;
                case RecipientEmailType.BpConsolidateDeaultContactPersonWithFallBack:
                    if (!string.IsNullOrEmpty(businessPartnerModel.BpCode)) {
                        email = GetEmailFromConsolidatedDefaultContactPersonWithFallback(businessPartnerModel.BpCode);
                    }

                    break;
                case RecipientEmailType.BpConsolidateEmailCategory:
                    if (!string.IsNullOrEmpty(businessPartnerModel.BpCode)) {
                        email = GetEmailFromBpConsolidatedEmailCategory(recipient, businessPartnerModel.BpCode);
                    }

                    break;
                case RecipientEmailType.BpConsolidateEmailCategoryWithFallBack:
                    if (!string.IsNullOrEmpty(businessPartnerModel.BpCode)) {
                        email = GetEmailFromBpConsolidatedEmailCategoryWithFallBack(recipient, businessPartnerModel.BpCode);
                    }

                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            return email;
        }
    }
}
