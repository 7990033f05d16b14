/*
 * Offers to carry a changed payment term from form "134" into that business partner's sales
 * orders. A combo selection on "75" raises the shared Module.PaymentTermsChanged flag. A later
 * press of "1" in OK mode reads the card code and the new term id, asks the user with the number
 * of affected documents, and updates each one through DocumentController. The flag is cleared
 * after that press whether or not anything was updated.
 */
using System;
using SBO.QuariFen;
using SBO.Logging;
using SBO.UI;
using SBO.UI.Events;
using SAPbouiCOM;
using Toolbox.Control;
using Toolbox.LRF;
using Toolbox.Model;

namespace Toolbox.Functions
{
    public class PaymentTermsUpdate : IFunction, IFunctionItemEvent
    {
        public static PaymentTermsUpdate Instance { get { return Lazy.Value; } }

        private PaymentTermsUpdate() { }

        private static readonly Lazy<PaymentTermsUpdate> Lazy = new Lazy<PaymentTermsUpdate>(() => new PaymentTermsUpdate());

        public void HandleItemEvent(B1ItemEvent pVal, B1Form eventForm, AddonData addonData, Config config)
        {
            switch (pVal.FormTypeEx)
            {
                case "134":
                    if (config.BusinessPartner.UseUpdatePaymentTerm)
                    {
                        // The flag stays raised across events until the OK-mode press of "1" below
                        // clears it, so several changes before saving lead to a single prompt.
                        if (pVal.IsComboSelect("75") && pVal.ItemChanged)
                            Module.PaymentTermsChanged = true;
                        
                        if (pVal.IsItemPressed("1", BoFormMode.fm_OK_MODE) && Module.PaymentTermsChanged)
                        {
                            string cardCode = eventForm.EditTexts["5"].GetDataSourceValueAsString();
                            // Read from the data source, so this is the stored term id rather than
                            // the combo's displayed text.
                            int paymentTermid = eventForm.ComboBoxes["75"].GetDataSourceValueAsInteger();

                            var docEntriesForBusinessPartner = DocumentController.GetDocEntriesForBusinessPartner(cardCode);
                            
                            // No prompt appears when the partner has no documents. Example: 3
                            // entries produce a prompt showing 3, and if it is accepted, status
                            // messages with count 1, 2 and 3 against the total of 3.
                            if (docEntriesForBusinessPartner.Count != 0 &&
                                Notification.Prompt(string.Format(Translation.PaymentTermHasChanged, docEntriesForBusinessPartner.Count)))
                            {
                                
                                int count = 1;

                                foreach (int docEntry in docEntriesForBusinessPartner)
                                {
                                    Notification.StatusbarWarning(string.Format(Translation.UpdatingSalesOrderPleaseWait, count, docEntriesForBusinessPartner.Count));
                                    DocumentController.UpdateSalesOrderWithNewPaymentTerm(docEntry, paymentTermid);
                                    count++;
                                }

                                Notification.StatusbarSuccess(Translation.UpdateOfSalesOrdersIsComplete);
                            }
                                
                            // Reset even when the user declines or no documents are found, so the
                            // next save does not prompt again unless "75" changes again.
                            Module.PaymentTermsChanged = false;
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Subscribes only to pressing "1" and to selecting in "75" on form "134", the two events
        /// the handler reacts to.
        /// </summary>
        public void SetupEventFilter(AddonEventFilter eventFilter, Config config)
        {
            if (config.BusinessPartner.UseUpdatePaymentTerm)
            {
                eventFilter.Add(B1EventTypes.et_ITEM_PRESSED, new[]
                    {
                        new B1EventFilterForm("134", new[]
                            {
                                new B1EventFilterItem("1")
                            })
                    });


                eventFilter.Add(B1EventTypes.et_COMBO_SELECT, new[]
                    {
                        new B1EventFilterForm("134", new[]
                            {
                                new B1EventFilterItem("75")
                            })
                    });
            }
        }
    }
}
