/*
 * Runs a configured SQL report and opens related documents from report cells. ActivateFunction
 * loads the configuration by code and fills placeholders in the SQL, variables and title. It then
 * sends the user to a variables form if the SQL still holds input variables. Otherwise it opens a
 * grid form or builds a DataTable for the chart form. GetLinkedButtonEntry turns a table name and
 * a document number into an entry and an object type for linked navigation. For some tables it
 * opens the target form itself through menus instead.
 */
using System;
using System.Text;
using System.Windows.Forms;
using SAPbobsCOM;
using Shared.Function.InputVars.Controller;
using UniversalFunctions.Control;
using UniversalFunctions.Functions.SqlReport.Control;
using UniversalFunctions.Functions.SqlReport.Model;
using UniversalFunctions.Functions.SqlReport.View;
using UniversalFunctions.LRF;
using UniversalFunctions.Model;
using SBO.QuariFen;
using SBO.QuariFen.Model;
using SBO.QuariFen.LRF;
using SBO.Businesslogic;
using SBO.DataAccess;
using SBO.DI;
using SBO.ID;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using SBO.UI.HostedForm.Control;
using Documents = SBO.DI.B1BusinessObjects.Documents;
using JournalEntries = SBO.DI.B1BusinessObjects.JournalEntries;
using Payments = SBO.DI.B1BusinessObjects.Payments;
using ProductionOrders = SBO.DI.B1BusinessObjects.ProductionOrders;

namespace UniversalFunctions.Functions.SqlReport
{
    public class Function : IFunction
    {
        #region IFunction Members

        public void ActivateFunction(IFunctionActivationArguments activationsArguments)
        {
            // All three of add-on data, the current form and the event are used below to resolve
            // dynamic keywords and open forms, so activation stops with an exception if any is
            // missing.
            if (activationsArguments.AddOnData == null || activationsArguments.CurrentForm == null || activationsArguments.CommonEvent == null)
            {
                throw new Exception(Translation.InOrderToActivateASqlReport);
            }

            Configuration configuration = ConfigurationController.GetConfiguration(activationsArguments.Code);
            if (configuration != null)
            {
                if (configuration.SqlReport != null)
                {
                    ConfigurationSqlReport sqlReport = configuration.SqlReport.Clone();
                    // This check runs before any placeholder is replaced. The early return also
                    // skips the GC.Collect at the end.
                    if (Addon.IsBrowserAccess() && sqlReport.SqlReportViewTypeSelection == SqlReportViewType.Chart)
                    {
                        Notification.MessageBox("It is not possible to show SQL Reports of type chart in Browser Access");
                        return;
                    }

                    string sql = sqlReport.Sql;
                    string sqlVarsTitle = sqlReport.SqlVarsTitle;
                    string formTitle = sqlReport.FormTitle;
                    string sqlVars = sqlReport.SqlVars;
                    string formTypeSuffix = string.Empty;
                    // A suffix such as "A" becomes "_A" and is passed on to the form openers. An
                    // empty or null suffix leaves it as an empty string.
                    if (!string.IsNullOrEmpty(configuration.SqlReport.FormTypeSuffix))
                    {
                        formTypeSuffix = "_" + sqlReport.FormTypeSuffix;
                    }

                    // Variables get only dynamic replacement from the target row and form. The SQL
                    // first gets special keywords and then dynamic keywords, and the title gets
                    // the same two steps.
                    sqlVars = DynamicItemData.ReplaceDynamicKeywordsWithData(activationsArguments.CommonEvent.TargetRow, activationsArguments.CurrentForm, sqlVars, activationsArguments.CommonEvent.FormDataObjectKey);

                    sql = Module.ReplaceSpecialKeywords(sql, true);
                    sql = DynamicItemData.ReplaceDynamicKeywordsWithData(activationsArguments.CommonEvent.TargetRow, activationsArguments.CurrentForm, sql, activationsArguments.CommonEvent.FormDataObjectKey);

                    formTitle = Module.ReplaceSpecialKeywords(formTitle, false);
                    // The title uses the NoQuote output style, so values placed in it are written
                    // as plain text rather than as SQL literals.
                    formTitle = DynamicItemData.ReplaceDynamicKeywordsWithData(activationsArguments.CommonEvent.TargetRow, activationsArguments.CurrentForm, formTitle, DynamicItemDataOutputStyle.NoQuote, activationsArguments.CommonEvent.FormDataObjectKey);

                    // Unresolved input variables mean the SQL cannot run yet. The variables form
                    // collects them and takes over opening the report.
                    if (InputVarController.DoesStringContainVars(sql))
                    {
                        if (formTypeSuffix != null) SqlReportVarsForm.OpenForm(activationsArguments, sql, formTitle, sqlVars, formTypeSuffix, sqlVarsTitle);
                    }
                    else
                    {
                        // Only Grid and Chart are handled. Any other view type opens nothing.
                        switch (sqlReport.SqlReportViewTypeSelection)
                        {
                            case SqlReportViewType.Grid:
                                SqlReportForm.OpenForm(sql, formTitle, activationsArguments.CurrentForm.UniqueID, activationsArguments.Code, formTypeSuffix, false, sqlReport);
                                break;
                            case SqlReportViewType.Chart:
                                SqlToDataLayerController sqlToDataLayerController = new SqlToDataLayerController();
                                System.Data.DataTable dataTable = null;
                                try
                                {
                                    // If the query fails, the SQL error form shows the failing SQL
                                    // and the exception. dataTable then stays null, so no chart
                                    // form opens.
                                    dataTable = sqlToDataLayerController.CreateDataTable(sql, sqlReport);
                                }
                                catch (Exception ex)
                                {
                                    SBO.QuariFen.View.SqlErrorForm.OpenForm(new SqlErrorException(SboTranslation.ErrorExecutingSql, sql, ex));
                                }

                                if (dataTable != null) SqlReportChartForm.OpenForm(dataTable, sqlReport.SqlReportChartLayout, activationsArguments.Code, formTitle, sqlReport);
                                break;
                        }
                    }
                }
                else
                {
                    // Reached when the code resolves to a configuration that has no SQL report
                    // part. The else below covers a code with no configuration at all.
                    Notification.StatusbarError(Translation.WantedFunctionNotFoundInConfiguration);
                }
            }
            else
            {
                Notification.StatusbarError(Translation.WantedFunctionNotFoundInConfiguration);
            }
			
			// Runs on every path through this method except the browser chart early return and any
			// thrown exception.
			GC.Collect();
        }

	    #endregion

        #region Double Clicking

        /// <summary>
        /// Returns the document entry as a string and sets finalObjectType to the matching object
        /// type code. Example: table "ORDR" and number "100" returns the entry found for order
        /// number 100, with finalObjectType "17". The ODPI, ODPO, OCPR and OIPF cases open the form
        /// directly and leave both results empty. An unknown table also leaves both results empty.
        /// </summary>
        public static string GetLinkedButtonEntry(string value, string table, out string finalObjectType)
        {
            string returnValue = string.Empty;
            finalObjectType = string.Empty;

            switch (table)
            {
                case "OJDT":
                    // Journal entries and production orders parse the value with Convert.ToInt32,
                    // so a value that is not a number throws here. The other lookups take the
                    // string as it is.
                    returnValue = JournalEntries.GetDocEntryFromDocNum(Convert.ToInt32(value)).ToString();
                    finalObjectType = "30";
                    break;

                case "OQUT":
                    returnValue = Documents.GetDocEntryFromDocNumber(BoObjectTypes.oQuotations, value).ToString();
                    finalObjectType = "23";
                    break;

                case "ORDR":
                    returnValue = Documents.GetDocEntryFromDocNumber(BoObjectTypes.oOrders, value).ToString();
                    finalObjectType = "17";
                    break;


                case "ODLN":
                    returnValue = Documents.GetDocEntryFromDocNumber(BoObjectTypes.oDeliveryNotes, value).ToString();
                    finalObjectType = "15";
                    break;
                case "ORDN":
                    returnValue = Documents.GetDocEntryFromDocNumber(BoObjectTypes.oReturns, value).ToString();
                    finalObjectType = "16";
                    break;

                case "OINV":
                    returnValue = Documents.GetDocEntryFromDocNumber(BoObjectTypes.oInvoices, value).ToString();
                    finalObjectType = "13";
                    break;
                case "ORIN":
                    returnValue = Documents.GetDocEntryFromDocNumber(BoObjectTypes.oCreditNotes, value).ToString();
                    finalObjectType = "14";
                    break;

                case "OPOR":
                    returnValue = Documents.GetDocEntryFromDocNumber(BoObjectTypes.oPurchaseOrders, value).ToString();
                    finalObjectType = "22";
                    break;

                case "OPQT":
                    returnValue = Documents.GetDocEntryFromDocNumber(BoObjectTypes.oPurchaseQuotations, value).ToString();
                    finalObjectType = "540000006";
                    break;

                case "OPRQ":
                    returnValue = Documents.GetDocEntryFromDocNumber(BoObjectTypes.oPurchaseRequest, value).ToString();
                    finalObjectType = "1470000113";
                    break;

                case "OPDN":
                    returnValue = Documents.GetDocEntryFromDocNumber(BoObjectTypes.oPurchaseDeliveryNotes, value).ToString();
                    finalObjectType = "20";
                    break;
                case "ORPD":
                    returnValue = Documents.GetDocEntryFromDocNumber(BoObjectTypes.oPurchaseReturns, value).ToString();
                    finalObjectType = "21";
                    break;

                case "OPCH":
                    returnValue = Documents.GetDocEntryFromDocNumber(BoObjectTypes.oPurchaseInvoices, value).ToString();
                    finalObjectType = "18";
                    break;
                case "ORPC":
                    returnValue = Documents.GetDocEntryFromDocNumber(BoObjectTypes.oPurchaseCreditNotes, value).ToString();
                    finalObjectType = "19";
                    break;

                case "ORCT":
                    returnValue = Payments.GetDocEntryFromDocNumber(BoObjectTypes.oIncomingPayments, value).ToString();
                    finalObjectType = "24";
                    break;
                case "OVPM":
                    returnValue = Payments.GetDocEntryFromDocNumber(BoObjectTypes.oVendorPayments, value).ToString();
                    finalObjectType = "46";
                    break;

                case "OIGN":
                    returnValue = Documents.GetDocEntryFromDocNumber(BoObjectTypes.oInventoryGenEntry, value).ToString();
                    finalObjectType = "59";
                    break;
                case "OIGE":
                    returnValue = Documents.GetDocEntryFromDocNumber(BoObjectTypes.oInventoryGenExit, value).ToString();
                    finalObjectType = "60";
                    break;

                case "OWTR":
                    returnValue = Documents.GetDocEntryFromDocNumber(BoObjectTypes.oStockTransfer, value).ToString();
                    finalObjectType = "67";
                    break;
                case "OWTQ":
                    returnValue = Documents.GetDocEntryFromDocNumber(BoObjectTypes.oInventoryTransferRequest, value).ToString();
                    finalObjectType = "1250000001";
                    break;

                case "OWOR":
                    returnValue = ProductionOrders.GetDocEntryFromDocNum(Convert.ToInt32(value)).ToString();
                    finalObjectType = "202";
                    break;

                case "ODPI":
                    // If the first menu UID does not exist, the fallback UID is used. The same
                    // local is reused in the ODPO case, where it is assigned again before use.
                    string menuUid = "2071";
                    if (!SBO.UI.Connection.SboApplication.Menus.Exists(menuUid))
                    {
                        menuUid = "2079";
                    }
                    Function.SpecialOpenDownPayment(value, menuUid);
                    break;
                case "ODPO":
                    menuUid = "2317";
                    if (!SBO.UI.Connection.SboApplication.Menus.Exists(menuUid))
                    {
                        menuUid = "2330";
                    }
                    Function.SpecialOpenDownPayment(value, menuUid);
                    break;
                case "OCPR":
                    Function.SpecialOpenContactPerson(value);
                    break;
                case "OIPF":
                    Function.SpecialOpenLandedCost(value);
                    break;
            }

            return returnValue;
        }

        /// <summary>
        /// Opens the landed cost form by menu and treats the active form as the one just opened. It
        /// switches to find mode, enters the value and clicks the button.
        /// </summary>
        private static void SpecialOpenLandedCost(string value)
        {
            string landedCostMenuId = "2310";
            B1MenuItem.ActivateMenuItem(landedCostMenuId);

            B1Form landedCostForm = B1Form.ActiveForm;
            landedCostForm.SwitchToFind();
            landedCostForm.EditTexts["5"].Value = value;
            landedCostForm.Buttons["1"].Click();
        }

        /// <summary>
        /// Same find sequence as the landed cost path, but the menu UID comes from the caller and
        /// the value goes into edit text 8.
        /// </summary>
        private static void SpecialOpenDownPayment(string value, string menuUid)
        {
            B1MenuItem.ActivateMenuItem(menuUid);

            B1Form downPaymentForm = B1Form.ActiveForm;
            downPaymentForm.SwitchToFind();
            downPaymentForm.EditTexts["8"].Value = value;
            downPaymentForm.Buttons["1"].Click();
        }

        private static void SpecialOpenContactPerson(string value)
        {
            try
            {
                System.Text.StringBuilder sb = new StringBuilder();
                sb.AppendFormat("SELECT ");
                sb.AppendFormat("T0.CardCode ");
                sb.AppendFormat("FROM {0} T0 ", "OCPR");
                // The value is parsed as an integer with the invariant culture and written back,
                // so only digits reach the SQL text. A value that is not a number throws
                // FormatException, which the catch below reports.
                sb.AppendFormat("WHERE T0.CntctCode = {0}", Convert.ToInt32(value, System.Globalization.CultureInfo.InvariantCulture).ToString(System.Globalization.CultureInfo.InvariantCulture));

                string cardCode = DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsString(sb.ToString(), SBO.QueryParsingOptions.ValueZero);
                // An empty result means no contact person has this code, so no form is opened.
                if (cardCode != string.Empty)
                {
                    string contactPersonMenuId = "2561";
                    B1MenuItem.ActivateMenuItem(contactPersonMenuId);

                    B1Form cardForm = B1Form.ActiveForm;
                    // The form is frozen while it is loaded, switched to the folder and searched,
                    // and unfrozen after the row scan.
                    cardForm.Freeze();
                    cardForm.EditTexts["5"].ValueAsString = cardCode;
                    cardForm.Buttons["1"].Click();
                    cardForm.Folders["13"].Click();

                    B1Matrix contactPersonMatrix = cardForm.Matrixes["112"];
                    bool contactPersonRowFound = false;
                    int rowIndex = 1;
                    // Matrix rows are 1-based. The scan compares column 12 with the original
                    // string value, so "7" matches a row showing "7" but "07" does not. If no row
                    // matches, no row is focused.
                    while (!contactPersonRowFound && rowIndex <= contactPersonMatrix.RowCount)
                    {
                        if (contactPersonMatrix.Columns["12"].GetValueAsString(rowIndex) == value)
                        {
                            contactPersonRowFound = true;
                        }
                        else
                        {
                            rowIndex++;
                        }
                    }
                    if (contactPersonRowFound) contactPersonMatrix.Columns["0"].Focus(rowIndex);

                    cardForm.UnFreeze();
                }
                else
                {
                    Notification.StatusbarError(Translation.ContactPersonNotFound);
                }
            }
            catch (Exception ex)
            {
                // Any failure in the lookup or form steps is shown in the status bar with the
                // exception message appended.
                Notification.StatusbarError(Translation.FailedToGoToContactPerson + " (" + ex.Message + ")");
            }
        }

        #endregion
    }
}
