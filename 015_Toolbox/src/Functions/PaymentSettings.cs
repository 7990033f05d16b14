/*
 * Preselects a default tab when the incoming ("146") or outgoing ("196") payment means form
 * finishes loading, based on the banking config, and can prefill that tab's amount from the form
 * totals. SetupEventFilter subscribes only to form load for whichever of the two forms is enabled.
 * HandleItemEvent acts only on the after-load pass and picks a branch from the configured default
 * tab string. The two sum helpers share one rule for the amount: use total-due field "46" when it
 * is visible, otherwise cash total "12", and write only into a target that is still empty. Account
 * prefill goes through SetAccount, which stores the result of the account segmentation lookup
 * rather than the raw configured code.
 */
using System;
using SBO.QuariFen;
using SBO.Logging;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using SAPbouiCOM;
using Toolbox.LRF;
using Toolbox.Model;
using Enum = System.Enum;

namespace Toolbox.Functions
{
    public class PaymentSettings : IFunction, IFunctionItemEvent
    {
        /// <summary>
        /// Lazily created single instance; Lazy&lt;T&gt; in its default mode builds it once even if
        /// first used from several threads, and the private constructor keeps other code from
        /// creating more.
        /// </summary>
        public static PaymentSettings Instance { get { return Lazy.Value; } }

        private PaymentSettings() { }

        private static readonly Lazy<PaymentSettings> Lazy = new Lazy<PaymentSettings>(() => new PaymentSettings());

        public void HandleItemEvent(B1ItemEvent pVal, B1Form eventForm, AddonData addonData, Config config)
        {
            switch (pVal.FormTypeEx)
            {
                //Payment means in
                case "146":
                    // Runs only on the after pass, when the folders and fields exist. The config
                    // flag is checked again here, so nothing happens for this form while the
                    // incoming option is off.
                    if (pVal.EventType == BoEventTypes.et_FORM_LOAD && !pVal.BeforeAction && config.Banking.UsePaymentMeansInConfig)
                    {
                        string defaultTab = config.Banking.PaymentMeansInDefaultTab;

                        // Any value other than "4", "6", "5" or "113", including null or an empty
                        // string, falls to the default branch and opens folder "3".
                        switch (defaultTab)
                        {
                            case "4":
                                eventForm.Folders["4"].Click();
                                B1EditText checkAccount = eventForm.EditTexts["26"];
                                // Both the transfer sum and account "26" are touched only while
                                // "26" is enabled on the opened folder.
                                if (checkAccount.Enabled)
                                {
                                    if (config.Banking.UseAutomaticTransferSumIn)
                                        SetAutomaticTransferSum(eventForm, "34", true);

                                    if (checkAccount.Enabled)
                                        SetAccount(checkAccount, config.Banking.PaymentMeansInDefaultAccount);
                                }

                                break;

                            case "6":
                                eventForm.Folders["6"].Click();

                                if (config.Banking.UseAutomaticTransferSumIn)
                                    SetAutomaticTransferSum(eventForm, "38", true);
                                
                                break;

                            // Folder "5" is only opened; nothing is prefilled on it.
                            case "5":
                                eventForm.Folders["5"].Click();
                                break;

                            case "113":
                                // Unlike the other tabs, folder "113" is clicked only when it is
                                // enabled. Its sum field "123" refuses negative totals because
                                // allowNegativeValue is false.
                                B1Folder folder = eventForm.Folders["113"];
                                if (folder.Enabled)
                                {
                                    folder.Click();
                                    if (config.Banking.UseAutomaticTransferSumIn)
                                        SetAutomaticTransferSum(eventForm, "123", false);
                                }
                                break;
                            
                            default:
                                // Fallback tab: the amount goes into the first row of matrix "28"
                                // instead of an edit text.
                                eventForm.Folders["3"].Click();
                                if (config.Banking.UseAutomaticTransferSumIn)
                                    SetAutomaticSumOnCash(eventForm);
                                
                                break;
                        }
                    }

                    break;

                //Payment means out
                case "196":
                    if (pVal.EventType == BoEventTypes.et_FORM_LOAD && !pVal.BeforeAction && config.Banking.UsePaymentMeansOutConfig)
                    {
                        string defaultTab = config.Banking.PaymentMeansOutDefaultTab;

                        switch (defaultTab)
                        {
                            case "4":
                                eventForm.Folders["4"].Click();

                                if (config.Banking.UseAutomaticTransferSumOut)
                                    SetAutomaticTransferSum(eventForm, "34", true);

                                break;

                            case "6":
                                eventForm.Folders["6"].Click();
                                
                                if (config.Banking.UseAutomaticTransferSumOut)
                                    SetAutomaticTransferSum(eventForm, "38", true);

                                // On the outgoing tab "6" the sum is written first, then account
                                // field "32" is filled when it is enabled.
                                B1EditText accountField = eventForm.EditTexts["32"];

                                if (accountField.Enabled)
                                    SetAccount(accountField, config.Banking.PaymentMeansOutDefaultAccount);

                                break;

                            case "5":
                                eventForm.Folders["5"].Click();
                                break;

                            case "113":
                                B1Folder folder = eventForm.Folders["113"];
                                if (folder.Enabled)
                                {
                                    folder.Click();
                                    // This outgoing branch reads the outgoing switch
                                    // UseAutomaticTransferSumOut, like the other outgoing tabs.
                                    if (config.Banking.UseAutomaticTransferSumOut)
                                        SetAutomaticTransferSum(eventForm, "123", false);
                                }
                                break;

                            default:
                                eventForm.Folders["3"].Click();
                                if (config.Banking.UseAutomaticTransferSumOut)
                                    SetAutomaticSumOnCash(eventForm);
                                break;
                        }
                    }

                    break;
            }
        }

        /// <summary>
        /// Writes the form total into the first row of column "7" of matrix "28", but only when the
        /// matrix is enabled and that cell is still empty, so an amount the user already entered is
        /// kept. Any exception is logged as an error and not rethrown, so a failed prefill does not
        /// interrupt the load handling.
        /// </summary>
        private void SetAutomaticSumOnCash(B1Form eventForm)
        {
            try
            {
                B1Matrix matrixCashflow = eventForm.Matrixes["28"];

                if (matrixCashflow.Enabled)
                {
                    B1Column columnSum = matrixCashflow.Columns["7"];
                    string rowValue = columnSum.GetValueAsString(1);
                    if (string.IsNullOrEmpty(rowValue))
                    {
                        B1EditText totalSumDueField = eventForm.EditTexts["46"];
                        B1EditText totalSumCash = eventForm.EditTexts["12"];

                        // Example: when "46" is hidden, the displayed text of "12" is what gets
                        // copied.
                        string setValue = totalSumDueField.Visible ? totalSumDueField.String : totalSumCash.String;

                        columnSum.SetValue(1, setValue);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.WriteDefaultLogEntry("Unable to do automated transfer sum: " + ex, LogEntryType.Error);
            }
        }

        /// <summary>
        /// Assigns the value returned by AccountSegmentationController.GetAccountSegmentsByCode for
        /// the configured code to the field's Value.
        /// </summary>
        private void SetAccount(B1EditText accountField, string accountToSet)
        {
            accountField.Value = SBO.Businesslogic.AccountSegmentationController.GetAccountSegmentsByCode(accountToSet, true);
        }

        /// <summary>
        /// Copies the form total into edit text itemUid when that field is enabled and its bound
        /// data source value is empty; an existing value is left alone. The emptiness test reads
        /// the data source, not the displayed string. With allowNegativeValue false, a total
        /// containing "-" (for example "-80.00") is skipped and the field stays empty. Unlike
        /// SetAutomaticSumOnCash, this method has no try/catch.
        /// </summary>
        private void SetAutomaticTransferSum(B1Form eventForm, string itemUid, bool allowNegativeValue)
        {
            B1EditText transferSumField = eventForm.EditTexts[itemUid];

            if (transferSumField.Enabled && string.IsNullOrEmpty(transferSumField.GetDataSourceValueAsString()))
            {
                B1EditText totalSumDueField = eventForm.EditTexts["46"];
                B1EditText totalSumCash = eventForm.EditTexts["12"];

                string setValue = totalSumDueField.Visible ? totalSumDueField.String : totalSumCash.String;

                if (allowNegativeValue || !setValue.Contains("-"))
                    transferSumField.String = setValue;
            }
        }

        /// <summary>
        /// Registers form-load interest for "146" and for "196" separately, each according to its
        /// own banking flag; with both flags off nothing is added.
        /// </summary>
        public void SetupEventFilter(AddonEventFilter eventFilter, Config config)
        {
            if (config.Banking.UsePaymentMeansInConfig)
                eventFilter.Add(BoEventTypes.et_FORM_LOAD, new []
                    {
                        "146"
                    });

            if (config.Banking.UsePaymentMeansOutConfig)
                eventFilter.Add(BoEventTypes.et_FORM_LOAD, new []
                    {
                        "196"
                    });
        }
    }
}
