using System.Collections.Generic;
using B1Print.IXVONIX;
using B1Print.Model;
using Elderix.Utilities;

namespace B1Print.Control.DI
{
    /// <summary>
    ///     Controller taking care of mapping emails
    /// </summary>
    public static class DiEmailMapper
    {
        /// <summary>
        ///     Returns a list of <see cref="EmailElement" /> depending on the report configuration
        /// </summary>
        /// <param name="eventFormType">FormTypeEx of the event</param>
        /// <param name="recipients">Recipients on which the lookups are found</param>
        /// <param name="externalFormPrintingData">ExternalFormPrintingData on which the result is based</param>
        /// <param name="businessPartnerModel">BP on which the result is based</param>
        /// <param name="executionSource">Execution Source on which queries are executed</param>
        /// <returns></returns>
        public static List<EmailElement> GetEmails(string eventFormType,
            IEnumerable<ReportActionEmailRecipient> recipients, ExternalFormPrintingData externalFormPrintingData,
            BusinessPartnerModel businessPartnerModel, ExecutionSource executionSource)
        {
            // Recipients are appended in the order given; one recipient can yield zero, one or
            // several entries, and a null result adds nothing.
            var emails = new List<EmailElement>();

            foreach (var recipient in recipients)
            {
                string parsedEmail = null;

                // Direct addresses are resolved per event source, so the same recipient text can
                // expand differently depending on the form that triggered it.
                if (recipient.EmailType == RecipientEmailType.Direct)
                {
                    parsedEmail = GetDirectEmail(eventFormType, externalFormPrintingData, recipient, executionSource);
                }
                else if (recipient.EmailType == RecipientEmailType.SelectedContactPerson)
                {
                    // The contact code is looked up only for this branch, and the query may run
                    // once per such recipient in the loop.
                    var contactCode = DiBusinessPartnerMapper.GetContactPersonCode(eventFormType, externalFormPrintingData);
                    // Both a card code and a contact code are required; without either there is no
                    // person to read an email from, so the recipient is skipped.
                    if (!string.IsNullOrEmpty(businessPartnerModel.BpCode) && contactCode != null)
                    {
                        parsedEmail = EmailMapperHelper.GetEmailFromSelectedContactPerson(businessPartnerModel.BpCode,
                            contactCode);
                    }
                }
                else
                {
                    // Any other email type is read from the business partner model, which may
                    // carry a null card code when the event has no partner.
                    parsedEmail = EmailMapperHelper.GetEmailFromEmailType(businessPartnerModel, recipient);
                }

                // A null result means nothing could be resolved for this recipient, and it is
                // dropped without an error.
                if (parsedEmail == null) continue;

                // NOTE:
                //
                // An email prefixed with a MULTI select query is special, since each email
                // returned from the query is handled individually and added on its own.

                if (EmailMapperHelper.IsSqlMultiPrefixed(parsedEmail))
                {
                    // Each value the multi query returns becomes its own entry with the same
                    // recipient settings, so one configured line can fan out to many addresses.
                    var transformations = EmailMapperHelper.HandleSpecialSqlMultiReplacement(parsedEmail);
                    foreach (var transformation in transformations)
                    {
                        EmailMapperHelper.AddEmailToResult(recipient, emails, transformation);
                    }

                    // The prefixed string itself is never added, only its expansions.
                    continue;
                }

                EmailMapperHelper.AddEmailToResult(recipient, emails, parsedEmail);
            }

            return emails;
        }

        /// <summary>
        ///     Returns an email from the "Direct" selection
        /// </summary>
        /// <param name="eventFormType">FormType of the event</param>
        /// <param name="externalFormPrintingData">The <see cref="ExternalFormPrintingData" /> of the event</param>
        /// <param name="recipient">The <see cref="ReportActionEmailRecipient" /> detailing the mapping rules</param>
        /// <param name="executionSource">An execution source</param>
        /// <returns></returns>
        private static string GetDirectEmail(string eventFormType, ExternalFormPrintingData externalFormPrintingData,
            ReportActionEmailRecipient recipient, ExecutionSource executionSource)
        {
            // Stays null when the form type matches no branch and the source is not custom
            // printing, which the caller treats as no recipient.
            string parsedEmail = null;

            var formType = eventFormType;

            // The order of checks matters: the pick list wizard form type also counts as document
            // printing, so it takes this first branch.
            if (ExternalFormPrintingController.IsFormTypeDocumentPrinting(formType))
            {
                parsedEmail = GetEmailFromDocumentPrinting(recipient, formType, externalFormPrintingData, executionSource);
            }
            else if (ExternalFormPrintingController.IsFormTypeAccountBalancePrinting(formType)
                     || ExternalFormPrintingController.IsFormTypeAccountBalancePreviewPrinting(formType))
            {
                // B1 Print External printing (account balance)

                parsedEmail = GetEmailFromAccountBalancePrinting(recipient, formType, externalFormPrintingData,
                    executionSource);
            }
            else if (ExternalFormPrintingController.IsFormTypeDunningWizard(formType))
            {
                // Export Wizard special computation (Dunning wizard)

                parsedEmail = GetEmailFromDunningWizard(recipient, formType, externalFormPrintingData, executionSource);
            }
            else if (ExternalFormPrintingController.IsFormTypeInternal(formType))
            {
                // B1Print Internal Printing

                parsedEmail = ExternalFormPrintingController.TransformSpecialCompanyKeywords(recipient.DirectEmail);
            }
            else if (externalFormPrintingData.ExternalPrintSource == ExternalPrintSource.CustomPrinting)
            {
                // B1Print Custom Printing

                parsedEmail = DiKeywordMapper.ReplaceKeywords(externalFormPrintingData.CustomPrintingData.FormType,
                    recipient.DirectEmail, externalFormPrintingData, executionSource);
                // Keyword replacement must run before the dynamic syntax pass, because the dynamic
                // pass then resolves placeholders against the database and ends with email keyword
                // replacement.
                parsedEmail = ExternalFormPrintingController.TransformDynamicSyntax(
                    externalFormPrintingData.CustomPrintingData.FormType, parsedEmail, externalFormPrintingData);
            }

            return parsedEmail;
        }

        /// <summary>
        ///     Returns an email from the legacy Account Balance Printing events
        /// </summary>
        /// <param name="recipient">The <see cref="ReportActionEmailRecipient" /> detailing the mapping rules</param>
        /// <param name="formType">The FormType of the event</param>
        /// <param name="externalFormPrintingData">The <see cref="ExternalFormPrintingData" /> of the event</param>
        /// <param name="executionSource">An Execution source</param>
        /// <returns></returns>
        private static string GetEmailFromAccountBalancePrinting(ReportActionEmailRecipient recipient, string formType,
            ExternalFormPrintingData externalFormPrintingData, ExecutionSource executionSource)
        {
            // The table derived form type is used only for the dynamic syntax step; keyword
            // replacement still gets the event form type.
            var innerFormType = ExternalFormPrintingController.GetFormTypeFromTable(formType, externalFormPrintingData);
            var parsedEmail = DiKeywordMapper.ReplaceKeywords(formType, recipient.DirectEmail, externalFormPrintingData, executionSource);
            parsedEmail = ExternalFormPrintingController.TransformDynamicSyntax(innerFormType, parsedEmail, externalFormPrintingData);
            return parsedEmail;
        }

        /// <summary>
        ///     Returns an email from a document printing event
        /// </summary>
        /// <param name="recipient"></param>
        /// <param name="formType"></param>
        /// <param name="externalFormPrintingData"></param>
        /// <param name="executionSource"></param>
        private static string GetEmailFromDocumentPrinting(ReportActionEmailRecipient recipient, string formType,
            ExternalFormPrintingData externalFormPrintingData, ExecutionSource executionSource)
        {
            // Document printing form types are mapped to the form type of the underlying table so
            // field lookups match the document being printed.
            var innerFormType =
                ExternalFormPrintingController.CorrectFormTypeForExternalPrinting(formType, externalFormPrintingData);
            var parsedEmail = DiKeywordMapper.ReplaceKeywords(formType, recipient.DirectEmail, externalFormPrintingData, executionSource);
            parsedEmail = ExternalFormPrintingController.TransformDynamicSyntax(innerFormType, parsedEmail, externalFormPrintingData);
            return parsedEmail;
        }

        /// <summary>
        ///     Returns an email from a DunningWizard event
        /// </summary>
        /// <param name="recipient"></param>
        /// <param name="formType"></param>
        /// <param name="externalFormPrintingData"></param>
        /// <param name="executionSource"></param>
        private static string GetEmailFromDunningWizard(ReportActionEmailRecipient recipient, string formType,
            ExternalFormPrintingData externalFormPrintingData, ExecutionSource executionSource)
        {
            // Same two step order as the account balance case: keywords with the event form type,
            // then dynamic syntax with the table derived form type.
            var innerFormType = ExternalFormPrintingController.GetFormTypeFromTable(formType, externalFormPrintingData);
            var parsedEmail = DiKeywordMapper.ReplaceKeywords(formType, recipient.DirectEmail, externalFormPrintingData, executionSource);
            parsedEmail = ExternalFormPrintingController.TransformDynamicSyntax(innerFormType, parsedEmail, externalFormPrintingData);
            return parsedEmail;
        }
    }
}
