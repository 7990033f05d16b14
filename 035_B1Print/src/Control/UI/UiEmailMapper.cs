/*
 * Turns the configured e-mail recipients of a report action into a list of EmailElement for a form
 * event. Each recipient's address comes from one of three sources: direct text with UI keyword
 * replacement, the contact person selected on the form, or the business partner model according to
 * the recipient's type. An address marked as an SQL multi result is split into several addresses.
 * Each address is added through the shared helper, and recipients without an address contribute
 * nothing.
 */
using System;
using System.Collections.Generic;
using Elderix.Utilities;
using B1Print.Model;
using SBO.Businesslogic;
using SBO.UI;

namespace B1Print.Control.UI
{
    public static class UiEmailMapper
    {
        public static List<EmailElement> GetEmails(B1Form eventForm, IEnumerable<ReportActionEmailRecipient> recipients, string formDataObjectKey, BusinessPartnerModel businessPartnerModel, EventParameters eventParameters)
        {
            var emails = new List<EmailElement>();

            foreach (var recipient in recipients)
            {
                // Stays null when no source yields an address, and the recipient is then skipped.
                string emailFromRecipient = null;

                if (recipient.EmailType == RecipientEmailType.Direct)
                {
                    emailFromRecipient = GetDirectEmailFromUi(recipient, eventForm, formDataObjectKey);
                }
                else if (recipient.EmailType == RecipientEmailType.SelectedContactPerson)
                {
                    var contactPerson = UiBusinessPartnerMapper.GetContactPersonCode(eventForm, eventParameters);
                    // Both a business partner code and a selected contact person are required;
                    // otherwise this recipient gets no address. businessPartnerModel must not be
                    // null.
                    if (!String.IsNullOrEmpty(businessPartnerModel.BpCode) && contactPerson != null)
                    {
                        emailFromRecipient = EmailMapperHelper.GetEmailFromSelectedContactPerson(businessPartnerModel.BpCode, contactPerson);
                    }
                }
                else
                {
                    emailFromRecipient = EmailMapperHelper.GetEmailFromEmailType(businessPartnerModel, recipient);
                }

                // If the email is a multi email return from the SQL
                if (emailFromRecipient != null)
                {
                    // A multi-prefixed value is expanded into its individual addresses, each added
                    // with the same recipient settings.
                    if (EmailMapperHelper.IsSqlMultiPrefixed(emailFromRecipient))
                    {
                        var mailElementAddresses = EmailMapperHelper.HandleSpecialSqlMultiReplacement(emailFromRecipient);
                        // Add multi emails from the SQL query to the emailMessage.Recipients list
                        foreach (var mailElementAddress in mailElementAddresses)
                        {
                            EmailMapperHelper.AddEmailToResult(recipient, emails, mailElementAddress);
                        }
                    }
                    else
                    {
                        EmailMapperHelper.AddEmailToResult(recipient, emails, emailFromRecipient);
                    }
                }
            }

            return emails;
        }

        /// <summary>
        /// Applies the same chain as the report parameter mapper: doc-number adjustment, dynamic
        /// form data, then special SQL replacement.
        /// </summary>
        private static string GetDirectEmailFromUi(ReportActionEmailRecipient recipient, B1Form eventForm, string formDataObjectKey)
        {
            var direct = recipient.DirectEmail;
            var result = UiKeywordMapper.AdjustDocNumInAddSituations(eventForm, formDataObjectKey, direct);
            result = DynamicItemData.ReplaceDynamicKeywordsWithData(0, eventForm, result, DynamicItemDataOutputStyle.Value, formDataObjectKey);
            result = B1DynamicSyntax.HandleSpecialSqlReplacement(result);
            return result;
        }
    }
}
