using System;
#if B1V91
using System.Text.RegularExpressions;
using Elderix.Utilities;
using B1Print.Model;
using SBO.Businesslogic;
using static SBO.Businesslogic.B1DynamicSyntax;
using SBO.DataAccess;
using SBO.ID;
using SAPbobsCOM;
using SBO;

namespace B1Print.Control.DI
{
    public static class DiKeywordMapper
    {
        public static string ReplaceKeywords(
            string eventFormType,
            string result,
            ExternalFormPrintingData externalFormPrintingData,
            ExecutionSource executionSource)
        {
            if (ExternalFormPrintingController.IsFormTypeDocumentPrinting(eventFormType))
            {
                var formType = ExternalFormPrintingController.CorrectFormTypeForExternalPrinting(eventFormType, externalFormPrintingData);
                result = ReplaceSpecialKeywords(executionSource, formType, result, externalFormPrintingData);
                if (FormType.IsSalesOrPurchaseDocument(formType))
                {
                    result = DocumentKeywordMapper.ReplaceSpecialDocumentKeywords(result, externalFormPrintingData.Table, externalFormPrintingData.DocumentData.DocEntry);

                    // AlsaNia: Special keywords
                    var docEntry = externalFormPrintingData.DocumentData.DocEntry;
                    var objectType = ObjectType.GetFromTable(externalFormPrintingData.Table);
                    var cardCode = externalFormPrintingData.BpCardCode;
                    result = AlsaNiaKeywordMapper.ReplaceSpecialKeywords(result, docEntry, objectType, cardCode);
                }

                result = ExternalFormPrintingController.TransformDynamicSyntax(formType, result, externalFormPrintingData);
            }
            else if (ExternalFormPrintingController.IsFormTypeAccountBalancePrinting(eventFormType) ||
                     ExternalFormPrintingController.IsFormTypeAccountBalancePreviewPrinting(eventFormType))
            {
                var formType = ExternalFormPrintingController.GetFormTypeFromTable(eventFormType, externalFormPrintingData);
                result = ReplaceSpecialKeywords(executionSource, formType, result, externalFormPrintingData);
                result = ExternalFormPrintingController.TransformDynamicSyntax(formType, result, externalFormPrintingData);
            }
            else if (ExternalFormPrintingController.IsFormTypeDunningWizard(eventFormType))
            {
                var formType = ExternalFormPrintingController.GetFormTypeFromTable(eventFormType, externalFormPrintingData);
                result = ReplaceSpecialKeywords(executionSource, formType, result, externalFormPrintingData);
                result = ReplaceSpecialDunningWizardKeywords(result, externalFormPrintingData);
                result = ExternalFormPrintingController.TransformDynamicSyntax(formType, result, externalFormPrintingData);
            }
            else if (externalFormPrintingData.ExternalPrintSource == ExternalPrintSource.CustomPrinting)
            {
                result = ReplaceSpecialKeywords(executionSource, externalFormPrintingData.CustomPrintingData.FormType, result, externalFormPrintingData);
                result = ExternalFormPrintingController.TransformDynamicSyntax(
                    externalFormPrintingData.CustomPrintingData.FormType,
                    result,
                    externalFormPrintingData);
            }
            else if (externalFormPrintingData.ExternalPrintSource == ExternalPrintSource.InternalPrinting)
            {
                result = ExternalFormPrintingController.TransformSpecialCompanyKeywords(result);
            }

            result = DocumentSqlTransformer.TransfromSql(result);

            return result;
        }

        private static string ReplaceSpecialDunningWizardKeywords(string result, ExternalFormPrintingData externalFormPrintingData)
        {
            if (Regex.IsMatch(result, "\\$\\[BOY_DUNNING_LETTERNUM\\]", RegexOptions.IgnoreCase))
            {
                result = Regex.Replace(result, "\\$\\[BOY_DUNNING_LETTERNUM\\]", externalFormPrintingData.DunningWizardData.LetterNum.ToString(), RegexOptions.IgnoreCase);
            }

            if (Regex.IsMatch(result, "\\$\\[BOY_DUNNING_LETTERLEVEL\\]", RegexOptions.IgnoreCase))
            {
                result = Regex.Replace(result, "\\$\\[BOY_DUNNING_LETTERLEVEL\\]", externalFormPrintingData.DunningWizardData.LetterLevel, RegexOptions.IgnoreCase);
            }

            if (Regex.IsMatch(result, "\\$\\[BOY_DUNNING_DUNDATE\\]", RegexOptions.IgnoreCase))
            {
                result = Regex.Replace(result, "\\$\\[BOY_DUNNING_DUNDATE\\]", externalFormPrintingData.DunningWizardData.DueDate.ToShortDateString(), RegexOptions.IgnoreCase);
            }

            if (Regex.IsMatch(result, "\\$\\[BOY_DUNNING_TODUEDATE\\]", RegexOptions.IgnoreCase))
            {
                result = Regex.Replace(result, "\\$\\[BOY_DUNNING_TODUEDATE\\]", externalFormPrintingData.DunningWizardData.ToDueDate.ToShortDateString(), RegexOptions.IgnoreCase);
            }

            if (Regex.IsMatch(result, "\\$\\[BOY_DUNNING_WIZARDID\\]", RegexOptions.IgnoreCase))
            {
                result = Regex.Replace(result, "\\$\\[BOY_DUNNING_WIZARDID\\]", externalFormPrintingData.DunningWizardData.WizardId.ToString(), RegexOptions.IgnoreCase);
            }

            if (Regex.IsMatch(result, "\\$\\[BOY_DUNNING_CARDCODE\\]", RegexOptions.IgnoreCase))
            {
                result = Regex.Replace(result, "\\$\\[BOY_DUNNING_CARDCODE\\]", externalFormPrintingData.BpCardCode, RegexOptions.IgnoreCase);
            }

            return result;
        }

        private static string ReplaceSpecialKeywords(ExecutionSource executionSource, string formType, string result, ExternalFormPrintingData externalFormPrintingData)
        {
            switch (executionSource)
            {
            case ExecutionSource.Addon:
                result = ReplaceObjectNameDiVersion(formType, result);
                result = ReplaceUserDiVersion(result);
                result = ReplaceLocalizationDiVersion(result);
                result = ReplaceServerDateDiVersion(result);
                result = ReplaceServerTimeDiVersion(result);
                break;
            case ExecutionSource.Window:
                result = SpecialKeywords.ReplaceObjectName(formType, result);
                result = SpecialKeywords.ReplaceLocalization(result);
                result = SpecialKeywords.ReplaceServerDate(result);
                result = SpecialKeywords.ReplaceServerTime(result);
                result = SpecialKeywords.ReplaceUser(result);
                result = SpecialKeywords.ReplacePeriod(result);
                result = SpecialKeywords.ReplaceSystemId(result);
                result = SpecialKeywords.ReplaceInstallationId(result);
                break;
            default:
                throw new ArgumentOutOfRangeException("executionSource");
            }

            result = SpecialKeywords.ReplaceObjectNameForBusinessPartnerLanguage(formType, result, externalFormPrintingData.LangCode);

            result = SpecialKeywords.ReplaceCompanyName(result);
            result = SpecialKeywords.ReplaceDatabaseName(result);
            result = SpecialKeywords.ReplaceServerName(result);
            result = SpecialKeywords.ReplaceUserName(result);
            result = SpecialKeywords.ReplaceAttactmentFolder(result);
            result = SpecialKeywords.ReplaceBitmapFolder(result);
            result = SpecialKeywords.ReplaceExcelFolder(result);
            result = SpecialKeywords.ReplaceExtensionFolder(result);
            result = SpecialKeywords.ReplaceWordFolder(result);
            result = SpecialKeywords.ReplaceXmlFolder(result);
            result = ReplaceSpecialKeyword(result, externalFormPrintingData);
            return result;
        }

        private static string ReplaceObjectNameDiVersion(string formType, string input)
        {
            if (Regex.IsMatch(input, "\\$\\[OBJECTNAME\\]", RegexOptions.IgnoreCase))
            {
                input = Regex.Replace(input, "\\$\\[OBJECTNAME\\]", TranslationHelper.GetObjectNameFromFormTypeAndLangCode(formType, null), RegexOptions.IgnoreCase);
            }

            return input;
        }

        private static string ReplaceSpecialKeyword(string input, ExternalFormPrintingData externalFormPrintingData)
        {
            if (Regex.IsMatch(input, "DOCKEY@", RegexOptions.IgnoreCase))
            {
                input = Regex.Replace(input, "DOCKEY@", ReplaceDocKey(externalFormPrintingData), RegexOptions.IgnoreCase);
            }

            return input;
        }

        private static string ReplaceLocalizationDiVersion(string input)
        {
            if (Regex.IsMatch(input, "\\$\\[LOCALIZATION\\]", RegexOptions.IgnoreCase))
            {
                input = Regex.Replace(input, "\\$\\[LOCALIZATION\\]", DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsString("SELECT LawsSet FROM CINF"), RegexOptions.IgnoreCase);
            }

            return input;
        }

        private static string ReplaceServerDateDiVersion(string input)
        {
            if (Regex.IsMatch(input, "\\$\\[SERVERDATE\\]", RegexOptions.IgnoreCase))
            {
                input = Regex.Replace(input, "\\$\\[SERVERDATE\\]", DateTime.Today.ToShortDateString(), RegexOptions.IgnoreCase);
            }

            return input;
        }

        private static string ReplaceServerTimeDiVersion(string input)
        {
            if (Regex.IsMatch(input, "\\$\\[SERVERTIME\\]", RegexOptions.IgnoreCase))
            {
                input = Regex.Replace(input, "\\$\\[SERVERTIME\\]", DateTime.Now.ToShortTimeString(), RegexOptions.IgnoreCase);
            }

            return input;
        }

        private static string ReplaceUserDiVersion(string input)
        {
            if (Regex.IsMatch(input, "\\$\\[USER\\]", RegexOptions.IgnoreCase))
            {
                var userCode = StringHelper.PrepareAsSqlValue(SBO.DI.Connection.SboCompany.UserName);
                input = Regex.Replace(input, "\\$\\[USER\\]", DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsString(string.Format("SELECT INTERNAL_K FROM OUSR WHERE USER_CODE = N'{0}'", userCode)), RegexOptions.IgnoreCase);
            }

            return input;
        }
        private static string ReplaceDocKey(ExternalFormPrintingData externalFormPrintingData)
        {
            if (externalFormPrintingData.ExternalPrintSource == ExternalPrintSource.CustomPrinting)
            {
                return externalFormPrintingData.CustomPrintingData.DocKey;
            }

            switch (externalFormPrintingData.Table)
            {
            case "OITT":
                return externalFormPrintingData.DocumentData.ItemCode;
            case "OCRD":
                return externalFormPrintingData.BpCardCode;
            default:
                return externalFormPrintingData.DocumentData.DocEntry.ToString();
            }
        }
    }
}
#endif
