using System;
#if B1V91
using System.Collections.Generic;
using System.Linq;
using B1Print.Model;
using SAPbobsCOM;
using SBO;
using SBO.Businesslogic;
using SBO.DataAccess;
using SBO.ID;

namespace B1Print.Control.DI
{
    public static class DiCrystalReportParameterMapper
    {
        public static Dictionary<string, object> MapParameters(
            string eventFormType,
            IEnumerable<CrystalReportDefinitionParameter> parameters,
            ExternalFormPrintingData externalFormPrintingData,
            EventParameters eventParameters)
        {
            var result = new Dictionary<string, object>();

            foreach (var parameter in parameters.Where(parameter => !result.ContainsKey(parameter.ParameterName)))
            {
                switch (parameter.ParameterValue.ToUpperInvariant())
                {
                    case "OBJECTID@":
                        FillSpecialParameterObjectId(eventFormType, parameter, result, externalFormPrintingData, eventParameters);
                        break;

                    case "DOCKEY@":
                        FillSpecialParameterDocKey(eventFormType, parameter, result, externalFormPrintingData, eventParameters);
                        break;

                    case "SCHEMA@":
                        result.Add(parameter.ParameterName, SBO.DI.Connection.SboCompany.CompanyDB);
                        break;

                    case "$[BOY_TABLE]":
                        FillSpecialParameterTable(parameter, result, externalFormPrintingData, eventParameters);
                        break;

                    case "$[BOY_TABLE_IDENTIFIER]":
                        FillSpecialParameterTableIdentifier(parameter, result, externalFormPrintingData, eventParameters);
                        break;

                    #region Account Balance (Preview) Paramters

                    case "$[BOY_AB_PAY_IN_FORM_KEY]":
                        FillSpecialParameterAccountBalanceFormKey(parameter, result, externalFormPrintingData);
                        break;

                    case "$[BOY_AB_FROMDATE]":
                        FillSpecialParameterAccountBalancePostingFromDate(parameter, result, externalFormPrintingData);
                        break;

                    case "$[BOY_AB_TODATE]":
                        FillSpecialParameterAccountBalancePostingToDate(parameter, result, externalFormPrintingData);
                        break;

                    case "$[BOY_AB_DUE_FROMDATE]":
                        FillSpecialParameterAccountBalanceDueFromDate(parameter, result, externalFormPrintingData);
                        break;

                    case "$[BOY_AB_DUE_TODATE]":
                        FillSpecialParameterAccountBalanceDueToDate(parameter, result, externalFormPrintingData);
                        break;

                    case "$[BOY_AB_DOC_FROMDATE]":
                        FillSpecialParameterAccountBalanceDocFromDate(parameter, result, externalFormPrintingData);
                        break;

                    case "$[BOY_AB_DOC_TODATE]":
                        FillSpecialParameterAccountBalanceDocToDate(parameter, result, externalFormPrintingData);
                        break;

                    case "$[BOY_AB_AGE_BY]":
                        FillSpecialParameterAccountBalanceAgeBy(parameter, result, externalFormPrintingData);
                        break;

                    case "$[BOY_AB_INCLUDE_RT]":
                        FillSpecialParameterAccountBalanceIncludeReconciled(parameter, result, externalFormPrintingData);
                        break;

                    #endregion

                    case "$[NULL]":
                        result.Add(parameter.ParameterName, null);
                        break;

                    case "$[CURRENT_LANGUAGE]":
                        result.Add(parameter.ParameterName, 3);
                        break;

                    case "$[BOY_DUNNING_WIZARDID]":
                        result.Add(parameter.ParameterName, externalFormPrintingData.DunningWizardData.WizardId);
                        break;

                    case "$[BOY_DUNNING_CARDCODE]":
                        result.Add(parameter.ParameterName, externalFormPrintingData.BpCardCode);
                        break;

                    case "$[BOY_DUNNING_LETTERNUM]":
                        result.Add(parameter.ParameterName, externalFormPrintingData.DunningWizardData.LetterNum);
                        break;

                    case "$[BOY_AB_BRANCH]":
                        FillSpecialParameterAccountBalanceBranch(parameter, result, externalFormPrintingData);
                        break;

                    default:
                        if (ExternalFormPrintingController.IsFormTypeDocumentPrinting(eventFormType))
                        {
                            var formType = ExternalFormPrintingController.CorrectFormTypeForExternalPrinting(eventFormType, externalFormPrintingData);
                            result.Add(
                                parameter.ParameterName,
                                ExternalFormPrintingController.TransformDynamicSyntax(formType, parameter.ParameterValue, externalFormPrintingData));
                        }
                        else if (
                            ExternalFormPrintingController.IsFormTypeAccountBalancePrinting(eventFormType) ||
                            ExternalFormPrintingController.IsFormTypeAccountBalancePreviewPrinting(eventFormType))
                        {
                            var formType = ExternalFormPrintingController.GetFormTypeFromTable(eventFormType, externalFormPrintingData);
                            result.Add(
                                parameter.ParameterName,
                                ExternalFormPrintingController.TransformDynamicSyntax(formType, parameter.ParameterValue, externalFormPrintingData));
                        }
                        else if (ExternalFormPrintingController.IsFormTypeDunningWizard(eventFormType))
                        {
                            var formType = ExternalFormPrintingController.GetFormTypeFromTable(eventFormType, externalFormPrintingData);
                            result.Add(
                                parameter.ParameterName,
                                ExternalFormPrintingController.TransformDynamicSyntax(formType, parameter.ParameterValue, externalFormPrintingData));
                        }
                        else if (ExternalFormPrintingController.IsFormTypeInternal(eventFormType))
                        {
                            string formType = ExternalFormPrintingController.TransformDynamicSyntax(eventParameters.ReportConfiguration.Type.FormType, parameter.ParameterValue, externalFormPrintingData);
                            result.Add(parameter.ParameterName, formType);
                        }
                        else if (eventParameters.ReportConfiguration.Type.IsCustom)
                        {
                            result.Add(
                                parameter.ParameterName,
                                ExternalFormPrintingController.TransformDynamicSyntax(
                                    eventParameters.ReportConfiguration.Type.FormType,
                                    parameter.ParameterValue,
                                    externalFormPrintingData));
                        }
                        break;
                }
            }

            return result;
        }

        private static void FillSpecialParameterAccountBalancePostingToDate(CrystalReportDefinitionParameter parameter, Dictionary<string, object> result, ExternalFormPrintingData externalFormPrintingData)
        {
            DateTime postingToDate;
            if (externalFormPrintingData != null &&
                externalFormPrintingData.AccountBalanceData != null &&
                externalFormPrintingData.AccountBalanceData.AccountBalanceRunOptions != null)
            {
                postingToDate = externalFormPrintingData.AccountBalanceData.AccountBalanceRunOptions.PostingToDate;
            }
            else
            {
                postingToDate = DateTime.MaxValue;
            }

            result.Add(parameter.ParameterName, postingToDate);
        }

        private static void FillSpecialParameterAccountBalancePostingFromDate(CrystalReportDefinitionParameter parameter, Dictionary<string, object> result, ExternalFormPrintingData externalFormPrintingData)
        {
            DateTime postingFromDate;
            if (externalFormPrintingData != null &&
                externalFormPrintingData.AccountBalanceData != null &&
                externalFormPrintingData.AccountBalanceData.AccountBalanceRunOptions != null)
            {
                postingFromDate = externalFormPrintingData.AccountBalanceData.AccountBalanceRunOptions.PostingFromDate;
            }
            else
            {
                postingFromDate = new DateTime(1753, 1, 1);
            }

            result.Add(parameter.ParameterName, postingFromDate);
        }

        private static void FillSpecialParameterAccountBalanceDueToDate(CrystalReportDefinitionParameter parameter, Dictionary<string, object> result, ExternalFormPrintingData externalFormPrintingData)
        {
            DateTime dueToDate;
            if (externalFormPrintingData != null &&
                externalFormPrintingData.AccountBalanceData != null &&
                externalFormPrintingData.AccountBalanceData.AccountBalanceRunOptions != null)
            {
                dueToDate = externalFormPrintingData.AccountBalanceData.AccountBalanceRunOptions.DueToDate;
            }
            else
            {
                dueToDate = DateTime.MaxValue;
            }

            result.Add(parameter.ParameterName, dueToDate);
        }

        private static void FillSpecialParameterAccountBalanceDueFromDate(CrystalReportDefinitionParameter parameter, Dictionary<string, object> result, ExternalFormPrintingData externalFormPrintingData)
        {
            DateTime dueFromDate;
            if (externalFormPrintingData != null &&
                externalFormPrintingData.AccountBalanceData != null &&
                externalFormPrintingData.AccountBalanceData.AccountBalanceRunOptions != null)
            {
                dueFromDate = externalFormPrintingData.AccountBalanceData.AccountBalanceRunOptions.DueFromDate;
            }
            else
            {
                dueFromDate = new DateTime(1753, 1, 1);
            }

            result.Add(parameter.ParameterName, dueFromDate);
        }

        private static void FillSpecialParameterAccountBalanceDocToDate(CrystalReportDefinitionParameter parameter, Dictionary<string, object> result, ExternalFormPrintingData externalFormPrintingData)
        {
            DateTime docToDate;
            if (externalFormPrintingData != null &&
                externalFormPrintingData.AccountBalanceData != null &&
                externalFormPrintingData.AccountBalanceData.AccountBalanceRunOptions != null)
            {
                docToDate = externalFormPrintingData.AccountBalanceData.AccountBalanceRunOptions.DocToDate;
            }
            else
            {
                docToDate = DateTime.MaxValue;
            }

            result.Add(parameter.ParameterName, docToDate);
        }

        private static void FillSpecialParameterAccountBalanceAgeBy(CrystalReportDefinitionParameter parameter, Dictionary<string, object> result, ExternalFormPrintingData externalFormPrintingData)
        {
            string ageBy;
            if (externalFormPrintingData != null &&
                externalFormPrintingData.AccountBalanceData != null &&
                externalFormPrintingData.AccountBalanceData.AccountBalanceRunOptions != null)
            {
                ageBy = AgeByController.GetCrystalValue(externalFormPrintingData.AccountBalanceData.AccountBalanceRunOptions.AgeMethod);
            }
            else
            {
                ageBy = AgeByController.GetCrystalValue(AccountBalanceAgeMethod.Due);
            }

            result.Add(parameter.ParameterName, ageBy);
        }

        private static void FillSpecialParameterAccountBalanceIncludeReconciled(CrystalReportDefinitionParameter parameter, Dictionary<string, object> result, ExternalFormPrintingData externalFormPrintingData)
        {
            string includeReconciled;

            if (externalFormPrintingData != null &&
                externalFormPrintingData.AccountBalanceData != null &&
                externalFormPrintingData.AccountBalanceData.AccountBalanceRunOptions != null)
            {
                includeReconciled = externalFormPrintingData.AccountBalanceData.AccountBalanceRunOptions.IncludeReconciledTransactions ? "Y" : "N";
            }
            else
            {
                includeReconciled = "N";
            }

            result.Add(parameter.ParameterName, includeReconciled);
        }

        private static void FillSpecialParameterAccountBalanceDocFromDate(CrystalReportDefinitionParameter parameter, Dictionary<string, object> result, ExternalFormPrintingData externalFormPrintingData)
        {
            DateTime docFromDate;
            if (externalFormPrintingData != null &&
                externalFormPrintingData.AccountBalanceData != null &&
                externalFormPrintingData.AccountBalanceData.AccountBalanceRunOptions != null)
            {
                docFromDate = externalFormPrintingData.AccountBalanceData.AccountBalanceRunOptions.DocFromDate;
            }
            else
            {
                docFromDate = new DateTime(1753, 1, 1);
            }

            result.Add(parameter.ParameterName, docFromDate);
        }

        private static void FillSpecialParameterTable(
            CrystalReportDefinitionParameter parameter,
            Dictionary<string, object> result,
            ExternalFormPrintingData externalFormPrintingData,
            EventParameters eventParameters)
        {
            result.Add(parameter.ParameterName, externalFormPrintingData.Table);
        }

        private static void FillSpecialParameterTableIdentifier(
            CrystalReportDefinitionParameter parameter,
            Dictionary<string, object> result,
            ExternalFormPrintingData externalFormPrintingData,
            EventParameters eventParameters)
        {
            string table = externalFormPrintingData.Table;

            // Remove the first character.
            if (!string.IsNullOrEmpty(table) && table.Length > 1)
            {
                table = table.Remove(0, 1);
            }

            result.Add(parameter.ParameterName, table);
        }

        private static void FillSpecialParameterDocKey(
            string eventFormType,
            CrystalReportDefinitionParameter parameter,
            Dictionary<string, object> result,
            ExternalFormPrintingData externalFormPrintingData,
            EventParameters eventParameters)
        {
            if (eventParameters.ReportConfiguration.Type.IsCustom)
            {
                result.Add(parameter.ParameterName, externalFormPrintingData.CustomPrintingData.DocKey);
                return;
            }

            var formType = eventFormType;
            if (ExternalFormPrintingController.IsFormTypeDocumentPrinting(formType))
            {
                var table = externalFormPrintingData.Table;
                if (table == "OITT")
                {
                    result.Add(parameter.ParameterName, externalFormPrintingData.DocumentData.ItemCode);
                    return;
                }

                result.Add(parameter.ParameterName, externalFormPrintingData.DocumentData.DocEntry);
            }
            else if (ExternalFormPrintingController.IsFormTypeAccountBalancePrinting(formType) ||
                     ExternalFormPrintingController.IsFormTypeAccountBalancePreviewPrinting(formType))
            {
                result.Add(parameter.ParameterName, externalFormPrintingData.BpCardCode);
            }
        }

        private static void FillSpecialParameterObjectId(
            string eventFormType,
            CrystalReportDefinitionParameter parameter,
            Dictionary<string, object> result,
            ExternalFormPrintingData externalFormPrintingData,
            EventParameters eventParameters)
        {
            if (eventParameters.ReportConfiguration.Type.IsCustom)
            {
                result.Add(parameter.ParameterName, "BOY_CUST");
                return;
            }

            var formType = eventFormType;
            if (ExternalFormPrintingController.IsFormTypeDocumentPrinting(formType))
            {
                result.Add(parameter.ParameterName, ObjectType.GetFromTable(externalFormPrintingData.Table));
            }
            else
            {
                result.Add(parameter.ParameterName, B1CrystalReportKeywords.GetCrystalReportObjectId(formType));
            }
        }

        private static void FillSpecialParameterAccountBalanceFormKey(CrystalReportDefinitionParameter parameter, Dictionary<string, object> result, ExternalFormPrintingData externalFormPrintingData)
        {
            string payInFormKey;
            if (externalFormPrintingData != null &&
                externalFormPrintingData.AccountBalanceData != null)
            {
                payInFormKey = externalFormPrintingData.AccountBalanceData.PayInFormKey;
            }
            else
            {
                payInFormKey = "<<NO EXTERNAL DATA>>";
            }

            result.Add(parameter.ParameterName, payInFormKey);
        }

        private static void FillSpecialParameterAccountBalanceBranch(CrystalReportDefinitionParameter parameter, Dictionary<string, object> result, ExternalFormPrintingData externalFormPrintingData)
        {
            int branch;
            if (externalFormPrintingData != null &&
                externalFormPrintingData.AccountBalanceData != null &&
                externalFormPrintingData.AccountBalanceData.AccountBalanceRunOptions != null)
            {
                branch = externalFormPrintingData.AccountBalanceData.AccountBalanceRunOptions.Branch;
            }
            else
            {
                branch = -1;
            }

            result.Add(parameter.ParameterName, branch);
        }
    }
}
#endif
