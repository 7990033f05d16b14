/*
 * Works out which business partner, language and contact person a print event is aimed at.
 * GetBpModel takes the card code from the external printing data for document, account balance,
 * dunning wizard and custom printing events. It keeps the language code only when the company has
 * multi-language support, and any other event gets an empty model. GetContactPersonCode reads the
 * contact from the custom printing data, or for document printing queries the document's header
 * table. DiEmailMapper uses both results to look up the email of the selected contact person.
 */
using B1Print.Model;
using SBO.Businesslogic;
using SBO.DataAccess;
using SBO.ID;

namespace B1Print.Control.DI
{
    /// <summary>
    ///     Controller taking care of mapping BP Code, Language Code and Contact Code
    /// </summary>
    public static class DiBusinessPartnerMapper
    {
        /// <summary>
        ///     Returns a BusinessPartnerModel depending on the current eventFormType and external data
        /// </summary>
        /// <param name="eventFromType"></param>
        /// <param name="externalFormPrintingData"></param>
        /// <returns></returns>
        public static BusinessPartnerModel GetBpModel(string eventFromType,
            ExternalFormPrintingData externalFormPrintingData)
        {
            if (ExternalFormPrintingController.IsFormTypeDocumentPrinting(eventFromType) ||
                ExternalFormPrintingController.IsFormTypeAccountBalancePrinting(eventFromType) ||
                ExternalFormPrintingController.IsFormTypeAccountBalancePreviewPrinting(eventFromType) ||
                ExternalFormPrintingController.IsFormTypeDunningWizard(eventFromType) ||
                externalFormPrintingData.ExternalPrintSource == ExternalPrintSource.CustomPrinting)
            {
                var bpCode = externalFormPrintingData.BpCardCode;
                // Stays null when the company has no multi-language support, so the model has no
                // language even if the printing data carries one.
                int? languageCode = null;
                if (B1CompanyInfo.GetCompanyInfo().MultiLanguageSupport)
                {
                    languageCode = externalFormPrintingData.LangCode;
                }

                return new BusinessPartnerModel(bpCode, languageCode);
            }

            // Other form types, such as internal printing ("-1"), get a null code and language,
            // which makes DiEmailMapper skip selected-contact lookups.
            return new BusinessPartnerModel(null, null);
        }

        /// <summary>
        ///     Returns the active contact code on the current business partner
        /// </summary>
        /// <param name="eventFormType"></param>
        /// <param name="externalFormPrintingData"></param>
        /// <returns></returns>
        public static int? GetContactPersonCode(string eventFormType, ExternalFormPrintingData externalFormPrintingData)
        {
            // Custom printing is checked before the form type, so its contact always comes from
            // the custom data.
            if (externalFormPrintingData.ExternalPrintSource == ExternalPrintSource.CustomPrinting)
            {
                var contactCodeString = externalFormPrintingData.CustomPrintingData.ContactCode;

                int? convertedInt = null;
                int actualInt;
                // A missing or non-numeric code gives null instead of an exception; "12" yields 12
                // and "abc" yields null.
                if (!string.IsNullOrEmpty(contactCodeString) && int.TryParse(contactCodeString, out actualInt))
                {
                    convertedInt = actualInt;
                }
                return convertedInt;
            }
            if (ExternalFormPrintingController.IsFormTypeDocumentPrinting(eventFormType))
            {
                // The contact column differs per header table: OOPR uses CprCode, OSCL contctCode,
                // OINS contactCod, and every other table the default CntctCode.
                var field = "CntctCode";
                switch (externalFormPrintingData.Table)
                {
                    case "OOPR":
                        field = "CprCode";
                        break;
                    case "OSCL":
                        field = "contctCode";
                        break;
                    case "OINS":
                        field = "contactCod";
                        break;
                }

                var docEntry = externalFormPrintingData.DocumentData.DocEntry;
                var table = externalFormPrintingData.Table;
                var primaryKeyField = TableFields.GetPrimaryKeyFromTable(table);

                // With table OSCL and DocEntry 15 this reads contctCode from OSCL where the
                // table's primary key column, taken from TableFields, equals 15.
                var sqlQuery = $"SELECT {field} FROM {table} WHERE {primaryKeyField} = {docEntry}";

                return DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsInteger(sqlQuery);
            }

            // Account balance, dunning wizard and internal events have no contact lookup and
            // return null.
            return null;
        }
    }
}
