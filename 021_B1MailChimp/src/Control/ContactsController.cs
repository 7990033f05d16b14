/*
 * Reads SAP contact persons, alone or joined to their business partners, through a data layer that
 * is obtained fresh on each call. Three methods look up a single value or list for a card code
 * and, where given, an email, using bound parameters. GetSapContacts builds a full contact
 * listing, with separate HANA and non-HANA SQL text. It either takes a caller-supplied SQL tail or
 * uses a default that keeps only business partners that are not frozen.
 * GetBusinessPartnersAndEmails pairs every contact email with its business partner name.
 */
using B1MailChimp.Model;
using B1MailChimp.Shared;
using SBO.QuariFen;
using SBO.QuariFen.Model;
using SBO.QuariFen.View;
using SBO;
using SBO.DataAccess;
using System;
using System.Collections.Generic;
using System.Text;

namespace B1MailChimp.Control
{
    public sealed class ContactsController
    {
        private static readonly Lazy<ContactsController> Lazy =
           new Lazy<ContactsController>(() => new ContactsController());

        public static ContactsController Instance
        {
            get { return Lazy.Value; }
        }

        private ContactsController()
        {
        }

        /// <summary>
        /// Only contacts whose exclude field is not 'Y' are returned. Their emails are added as
        /// read, with no check for empty values or duplicates.
        /// </summary>
        public List<string> GetEmailsFromBusinessPartner(string cardCode)
        {
            var sb = new StringBuilder();
            sb.AppendFormat(" SELECT ");
            sb.AppendFormat(" T0.E_MailL ");
            sb.AppendFormat(" FROM {0} T0 ", SapTable.ContactPerson.Description());
            sb.AppendFormat(" WHERE T0.CardCode = @CardCode");
            sb.AppendFormat(" AND T0.U_{0} != 'Y'", UserTableColumn.Exclude.Description());


            IDataLayerCommand cmd = new DataLayerCommand(sb.ToString());
            cmd.AddParameter("CardCode", cardCode);

            var resultList = new List<string>();
            using (var ids = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(cmd))
            {
                foreach (IDataLayerReaderRow row in ids.Rows)
                {
                    var email = row.GetValueAsString("E_MailL");
                    resultList.Add(email);
                }
            }

            return resultList;
        }

        /// <summary>
        /// The exclude field of the contact matching both card code and email is turned into a bool
        /// by the data layer's GetValueAsBoolean.
        /// </summary>
        public bool IsMemberExcluded(string email, string cardCode)
        {
            var sb = new StringBuilder();
            sb.AppendFormat(" SELECT ");
            sb.AppendFormat(" T0.U_{0} ", UserTableColumn.Exclude.Description());
            sb.AppendFormat(" FROM {0} T0 ", SapTable.ContactPerson.Description());
            sb.AppendFormat(" WHERE T0.CardCode = @CardCode");
            sb.AppendFormat(" AND T0.E_MailL = @Email");

            IDataLayerCommand cmd = new DataLayerCommand(sb.ToString());
            cmd.AddParameter("CardCode", cardCode);
            cmd.AddParameter("Email", email);

            return DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsBoolean(cmd);
        }

        /// <summary>
        /// The lookup uses the same card code and email pair as IsMemberExcluded, but returns the
        /// contact's CntctCode.
        /// </summary>
        public int GetContactCode(string email, string cardCode)
        {
            var sb = new StringBuilder();
            sb.AppendFormat(" SELECT ");
            sb.AppendFormat(" T0.CntctCode ");
            sb.AppendFormat(" FROM {0} T0 ", SapTable.ContactPerson.Description());
            sb.AppendFormat(" WHERE T0.CardCode = @CardCode");
            sb.AppendFormat(" AND T0.E_MailL = @Email");

            IDataLayerCommand cmd = new DataLayerCommand(sb.ToString());
            cmd.AddParameter("CardCode", cardCode);
            cmd.AddParameter("Email", email);

            return DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsInteger(cmd);
        }

        /// <summary>
        /// whereCondition is appended as raw SQL after the join, so the caller supplies the whole
        /// tail, such as a WHERE or ORDER BY clause. When it is empty, a default tail is used
        /// instead. includeEmptyEmail decides whether contacts with no email are kept.
        /// </summary>
        public IEnumerable<SapContact> GetSapContacts(bool includeEmptyEmail, string whereCondition)
        {
            var contacts = new List<SapContact>();

            #region SQL

            var sb = new StringBuilder();
            // The parsing option is passed with the SQL text to GetRecords and is set to Hana only
            // on a HANA connection.
            var qpo = QueryParsingOptions.None;

            // The HANA branch quotes identifiers and writes several table and column names
            // literally. The rows below are read by the enum descriptions in both branches, so
            // these literals must give the same column names.
            if (Addon.IsHanaConnection)
            {
                qpo = QueryParsingOptions.Hana;

                sb.AppendFormat("SELECT ");
                sb.AppendFormat("DISTINCT ");
                sb.AppendFormat("T1.\"CardName\", ");
                sb.AppendFormat("T0.\"{0}\", ", ContactPersonColumn.Name.Description());
                sb.AppendFormat("T0.\"{0}\", ", ContactPersonColumn.CntctCode.Description());
                sb.AppendFormat("T0.\"{0}\", ", ContactPersonColumn.E_MailL.Description());
                sb.AppendFormat("T1.\"CardType\", ");
                sb.AppendFormat("T1.\"GroupCode\", ");
                sb.AppendFormat("T0.\"U_BOY_18_Exclude\", ");
                sb.AppendFormat("T0.\"U_BOY_18_BOUNCE\",");
                sb.AppendFormat("T0.\"U_BOY_18_UNSUB\", ");
                sb.AppendFormat("T1.\"{0}\" ", BusinessPartnerColumn.CardCode.Description());
                sb.AppendFormat("FROM \"OCPR\" T0 ");
                sb.AppendFormat("INNER JOIN \"OCRD\" T1 ON T0.\"{0}\" = T1.\"{0}\"", GeneralColumn.CardCode.Description());

                if (string.IsNullOrEmpty(whereCondition))
                {
                    // The frozen filter sits in the ON clause of an inner join, which drops the
                    // same rows a WHERE clause would.
                    sb.AppendFormat(" AND \"frozenFor\" = 'N' ORDER BY T1.\"CardName\"");
                }
                else
                {
                    // Because whereCondition is used as a format string with no arguments, any
                    // braces in it must be doubled. Otherwise a FormatException is raised here,
                    // before the try block that reports SQL errors.
                    sb.AppendFormat(whereCondition);
                }
            }
            else
            {
                sb.AppendFormat("SELECT ");
                sb.AppendFormat("DISTINCT ");
                sb.AppendFormat("T1.CardName, ");
                sb.AppendFormat("T0.{0}, ", ContactPersonColumn.Name.Description());
                sb.AppendFormat("T0.{0}, ", ContactPersonColumn.CntctCode.Description());
                sb.AppendFormat("T0.{0}, ", ContactPersonColumn.E_MailL.Description());
                sb.AppendFormat("T1.CardType, ");
                sb.AppendFormat("T1.GroupCode, ");
                sb.AppendFormat("T0.U_{0}, ", UserTableColumn.Exclude.Description());
                sb.AppendFormat("T0.U_{0}, ", UserTableColumn.Bounce.Description());
                sb.AppendFormat("T0.U_{0}, ", UserTableColumn.Unsub.Description());
                sb.AppendFormat("T1.{0} ", BusinessPartnerColumn.CardCode.Description());
                sb.AppendFormat("FROM {0} T0 JOIN {1} T1 ON T0.{2} = T1.{2} ",
                                SapTable.ContactPerson.Description(), SapTable.BusinessPartner.Description(),
                                GeneralColumn.CardCode.Description());

                if (string.IsNullOrEmpty(whereCondition))
                {
                    sb.AppendFormat(" AND {0} = 'N' ORDER BY T1.{1}", GeneralColumn.frozenFor.Description(), GeneralColumn.CardName.Description());
                }
                else
                {
                    sb.AppendFormat(whereCondition);
                }
            }
            #endregion

            try
            {
                var readers = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(sb.ToString(), qpo);
                try
                {

                    foreach (IDataLayerReaderRow row in readers.Rows)
                    {
                        var cardName = row.GetValueAsString(GeneralColumn.CardName.Description());
                        var cardCode = row.GetValueAsString(GeneralColumn.CardCode.Description());

                        var cntCode = row.GetValueAsInteger(ContactPersonColumn.CntctCode.Description());
                        var conName = row.GetValueAsString(ContactPersonColumn.Name.Description());
                        var email = row.GetValueAsString(ContactPersonColumn.E_MailL.Description());

                        var cartType = row.GetValueAsString(BusinessPartnerColumn.CardType.Description());
                        var groupCode = row.GetValueAsString(BusinessPartnerColumn.GroupCode.Description());

                        // Each flag is true only for the exact value "Y". Any other value, such as
                        // "N", counts as false.
                        var excluded = row.GetValueAsString(string.Format("U_{0}", UserTableColumn.Exclude.Description())) == "Y";
                        var bounced = row.GetValueAsString(string.Format("U_{0}", UserTableColumn.Bounce.Description())) == "Y";
                        var unsub = row.GetValueAsString(string.Format("U_{0}", UserTableColumn.Unsub.Description())) == "Y";

                        // Both branches add the same contact, so a row is kept when it has an
                        // email or when includeEmptyEmail is true. For example, an empty email
                        // with includeEmptyEmail false is skipped.
                        if (!string.IsNullOrEmpty(email))
                        {
                            contacts.Add(new SapContact(cntCode, conName, email, bounced, cardName, cardCode, unsub, cartType, groupCode, excluded));
                        }
                        else if (includeEmptyEmail)
                        {
                            contacts.Add(new SapContact(cntCode, conName, email, bounced, cardName, cardCode, unsub, cartType, groupCode, excluded));
                        }
                    }
                }
                finally
                {
                    // The reader is closed even if reading a row throws.
                    readers.Close();
                }

                return contacts;
            }
            catch (Exception ex)
            {
                // A failure with a caller-supplied condition opens the SQL error form with the
                // full SQL text and returns an empty list. A failure of the default query is
                // rethrown with its original stack trace.
                if (!string.IsNullOrEmpty(whereCondition))
                {
                    SqlErrorForm.OpenForm(new SqlErrorException(LRF.Translation.CouldNotExecuteSQL,
                                                                 sb.ToString(), ex));
                    return new List<SapContact>();
                }
                throw;
            }
        }

        /// <summary>
        /// No filter is applied, so each contact person gives one entry, including frozen partners
        /// and empty emails. A business partner with three contacts therefore appears three times.
        /// </summary>
        public List<BPContacts> GetBusinessPartnersAndEmails()
        {
            var sb = new StringBuilder();
            sb.AppendFormat(" SELECT ");
            sb.AppendFormat(" T1.{0}, T0.{1} ", BusinessPartnerColumn.CardName.Description(), ContactPersonColumn.E_MailL.Description());
            sb.AppendFormat(" FROM {0} T0 JOIN {1} T1 ON T0.{2} = T1.{2} ",
                                SapTable.ContactPerson.Description(), SapTable.BusinessPartner.Description(),
                                GeneralColumn.CardCode.Description());

            IDataLayerCommand cmd = new DataLayerCommand(sb.ToString());
            var bps = new List<BPContacts>();

            using (var readers = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(cmd))
            {
                foreach (IDataLayerReaderRow row in readers.Rows)
                {

                    var email = row.GetValueAsString(ContactPersonColumn.E_MailL.Description());
                    var bpCardName = row.GetValueAsString(BusinessPartnerColumn.CardName.Description());

                    var bp = new BPContacts(email, bpCardName);
                    {
                        bps.Add(bp);
                    }
                }
            }
            return bps;
        }
    }
}
