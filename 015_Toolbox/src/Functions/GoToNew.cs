/*
 * After a new item, business partner or purchase or sales document is added, reopens that record
 * by switching the form to find mode, writing its key into the key field and pressing item "1".
 * HandleFormDataEvent stores the new key on a successful form-data add. Item and partner codes go
 * into the shared Module.NewCode, while documents have their DocEntry resolved into _docNum and
 * _series. HandleItemEvent then reacts to the after-action press of item "1" in add mode, uses the
 * stored value and clears it. Nothing happens unless the data event stored a value first. Item and
 * partner forms can instead receive a generated code from AutoCodeController queries when not on
 * HANA.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.XPath;
using SBO.QuariFen;
using SBO.DataAccess;
using SBO.Enviroment;
using static SBO.DI.B1BusinessObjects;
using SBO.Logging;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using Toolbox.Control;
using Toolbox.Model;
using BoFormMode = SAPbouiCOM.BoFormMode;
using BoEventTypes = SAPbouiCOM.BoEventTypes;
using BoObjectTypes = SAPbobsCOM.BoObjectTypes;

namespace Toolbox.Functions
{
    public class GoToNew : IFunction, IFunctionItemEvent
    {
        /// <summary>
        /// Lazily created single instance. Because there is only one, _docNum and _series are
        /// shared by every form that raises events.
        /// </summary>
        private static readonly Lazy<GoToNew> Lazy = new Lazy<GoToNew>(() => new GoToNew());

        public static GoToNew Instance
        {
            get { return Lazy.Value; }
        }

        /// <summary>
        /// Document number of the last successfully added purchase or sales document. Zero means
        /// nothing is pending. HandleFormDataEvent sets it, and the document blocks of
        /// HandleItemEvent consume it and reset it.
        /// </summary>
        private int _docNum;
        /// <summary>
        /// Series that belongs to _docNum, written through the out parameter of
        /// GetDocNumberFromDocEntry and reset together with _docNum.
        /// </summary>
        private int _series;

        private GoToNew()
        {
        }

        #region IFunctionItemEvent Members
        public void HandleItemEvent(B1ItemEvent pVal, B1Form eventForm, AddonData addonData, Config config)
        {
            switch (pVal.FormTypeEx)
            {
                case "150":
                    // Acts only after item "1" has been pressed while the form was in add mode.
                    if (pVal.IsItemPressed("1", BoFormMode.fm_ADD_MODE, EventState.ES_AFTER_METHOD_EVENT))
                    {
                        if (config.Items.UseGoToNew)
                        {
                            // Once go-to-new is on, the press is marked as not bubbling for every
                            // modifier value, whichever branch below runs.
                            pVal.BubbleEvent = false;
                            // The trigger flag swaps which modifier value opens the new record.
                            // With the flag on, modifier 4096 goes to the new item and any other
                            // value gets a generated code. With it off, any value except 4096 goes
                            // to the new item and 4096 gets a code. Code generation also requires
                            // UseAutoCodes and a non-HANA connection.
                            if (config.Items.UseGoToNewCtrlTrigger)
                            {
                                if ((int)pVal.Modifiers == 4096)
                                {
                                    GoToNewItemCode(eventForm);
                                }
                                else if (config.Items.UseAutoCodes && !Addon.IsHanaConnection)
                                {
                                    SetNewItemCode(eventForm);
                                }
                            }
                            else
                            {
                                if ((int)pVal.Modifiers != 4096)
                                {
                                    GoToNewItemCode(eventForm);
                                }
                                else if (config.Items.UseAutoCodes && !Addon.IsHanaConnection)
                                {
                                    SetNewItemCode(eventForm);
                                }
                            }

                            // The code is cleared after every handled press, so a code stored by
                            // an earlier add is never reused for a later one.
                            Module.NewCode = string.Empty;
                        }
                        else
                        {
                            // With go-to-new off, the only action is filling in a generated code,
                            // under the same auto-code and non-HANA conditions.
                            if (config.Items.UseAutoCodes && !Addon.IsHanaConnection)
                            {
                                SetNewItemCode(eventForm);
                            }
                        }
                    }
                    break;

                case "134":
                    if (pVal.IsItemPressed("1", BoFormMode.fm_ADD_MODE, EventState.ES_AFTER_METHOD_EVENT))
                    {
                        if (config.BusinessPartner.UseGoToNew)
                        {
                            // The business partner flow follows the item flow, including the
                            // modifier swap driven by UseGoToNewCtrlTrigger.
                            pVal.BubbleEvent = false;

                            if (config.BusinessPartner.UseGoToNewCtrlTrigger)
                            {
                                if ((int)pVal.Modifiers == 4096)
                                {
                                    GoToNewBusinessPartnerCode(eventForm);
                                }
                                else if (config.BusinessPartner.UseAutoCodes && !Addon.IsHanaConnection)
                                {
                                    SetNewBusinessPartnerCode(eventForm);

                                    // Unlike the item branch, a generated partner code is followed
                                    // by eventForm.Update() when go-to-new is on. The branch at
                                    // the bottom, used when go-to-new is off, skips this call.
                                    eventForm.Update();
                                }
                            }
                            else
                            {
                                if ((int)pVal.Modifiers != 4096)
                                {
                                    GoToNewBusinessPartnerCode(eventForm);
                                }
                                else if (config.BusinessPartner.UseAutoCodes && !Addon.IsHanaConnection)
                                {
                                    SetNewBusinessPartnerCode(eventForm);

                                    eventForm.Update();
                                }
                            }

                            Module.NewCode = string.Empty;
                        }
                        else
                        {
                            if (config.BusinessPartner.UseAutoCodes && !Addon.IsHanaConnection)
                            {
                                SetNewBusinessPartnerCode(eventForm);
                            }
                        }
                    }
                    break;
            }

            // Purchasing documents
            if (config.Documents.UseGoToNewPurchase &&
                config.Documents.IsPartOfGotoPurchaseConfiguration(pVal.FormTypeEx) &&
                pVal.IsItemPressed("1", EventState.ES_AFTER_METHOD_EVENT) &&
                pVal.IsFormModeAdd &&
                _docNum != 0)
            {
                // Reached only when purchase go-to-new is on, the form type is in the purchase
                // configuration, item "1" was pressed in add mode after the action, and
                // HandleFormDataEvent left a non-zero _docNum.
                try
                {
                    // The form is switched to find mode, DocNum goes into field "8", and series
                    // combo "88" is set when it is enabled and visible. Item "1" is then clicked
                    // to run the search.
                    eventForm.SwitchToFind();

                    B1EditText docNum = eventForm.EditTexts["8"];

                    // If field "8" is disabled, no search runs, but the finally block still clears
                    // the stored number.
                    if (docNum.Enabled)
                    {
                        docNum.ValueAsInteger = _docNum;

                        B1ComboBox series = eventForm.ComboBoxes["88"];

                        if (series.Enabled && series.Visible)
                        {
                            series.SelectByValue(_series);
                        }

                        eventForm.Buttons["1"].Click();
                    }
                }
                catch (Exception ex)
                {
                    Log.WriteDefaultLogEntry("Error going to new purchase order - " + ex, LogEntryType.Error);
                }
                finally
                {
                    // Resetting in finally means each stored number is used at most once,
                    // including when the search throws.
                    _docNum = 0;
                    _series = 0;
                }
            }

            // Sales documents
            if (config.Documents.UseGoToNewSales &&
                config.Documents.IsPartOfGotoSalesConfiguration(pVal.FormTypeEx) &&
                pVal.IsItemPressed("1", EventState.ES_AFTER_METHOD_EVENT) &&
                pVal.IsFormModeAdd &&
                _docNum != 0)
            {
                // This is the same sequence as the purchase block, gated by the sales flag and the
                // sales form-type configuration. It reads and clears the same shared _docNum and
                // _series.
                try
                {
                    eventForm.SwitchToFind();

                    B1EditText docNum = eventForm.EditTexts["8"];

                    if (docNum.Enabled)
                    {
                        docNum.ValueAsInteger = _docNum;

                        B1ComboBox series = eventForm.ComboBoxes["88"];

                        if (series.Enabled && series.Visible)
                        {
                            series.SelectByValue(_series);
                        }

                        eventForm.Buttons["1"].Click();
                    }
                }
                catch (Exception ex)
                {
                    Log.WriteDefaultLogEntry("Error going to new sales order - " + ex, LogEntryType.Error);
                }
                finally
                {
                    _docNum = 0;
                    _series = 0;
                }
            }
        }
        
        /// <summary>
        /// Returns at once when no successful item add has been recorded in Module.NewCode.
        /// Otherwise it freezes the form, finds the code through field "5" and item "1", then
        /// unfreezes and updates the form.
        /// </summary>
        private void GoToNewItemCode(B1Form eventForm)
        {
            if (string.IsNullOrEmpty(Module.NewCode))
            {
                return;
            }

            eventForm.Freeze();

            eventForm.SwitchToFind();

            eventForm.EditTexts["5"].Value = Module.NewCode;

            eventForm.Buttons["1"].Click();

            eventForm.UnFreeze();
            eventForm.Update();
        }

        /// <summary>
        /// Runs the query from AutoCodeController.ItemSql through the data layer and reads the
        /// result as one string. The value is written to field "5" only when that field is enabled.
        /// </summary>
        private void SetNewItemCode(B1Form eventForm)
        {
            string code = DataLayerHelper
                              .GetBestPossibleDataLayerInstance()
                              .GetValueAsString(AutoCodeController.ItemSql(eventForm));

            B1EditText itemCode = eventForm.EditTexts["5"];

            if (itemCode.Enabled)
            {
                itemCode.Value = code;
            }
        }

        /// <summary>
        /// This matches GoToNewItemCode, but it uses the code stored by a business partner add.
        /// </summary>
        private void GoToNewBusinessPartnerCode(B1Form eventForm)
        {
            if (string.IsNullOrEmpty(Module.NewCode))
            {
                return;
            }

            eventForm.Freeze();

            eventForm.SwitchToFind();

            eventForm.EditTexts["5"].Value = Module.NewCode;

            eventForm.Buttons["1"].Click();

            eventForm.UnFreeze();
            eventForm.Update();
        }

        /// <summary>
        /// The value of combo "40" picks the code query. "L" uses the lead query and "C" uses the
        /// customer query. Any other value, including an empty one, falls back to the supplier
        /// query.
        /// </summary>
        private void SetNewBusinessPartnerCode(B1Form eventForm)
        {
            string selectedOption = eventForm.ComboBoxes["40"].SelectedValue;

            string sql;

            switch (selectedOption)
            {
                case "L":
                    sql = AutoCodeController.LeadSql(eventForm);
                    break;

                case "C":
                    sql = AutoCodeController.CustomerSql(eventForm);
                    break;

                default:
                    sql = AutoCodeController.SupplierSql(eventForm);
                    break;
            }

            string code = DataLayerHelper
                              .GetBestPossibleDataLayerInstance()
                              .GetValueAsString(sql);

            // The generated code is written only when field "5" is enabled. Otherwise it is
            // discarded.
            B1EditText cardCode = eventForm.EditTexts["5"];

            if (cardCode.Enabled)
            {
                cardCode.Value = code;
            }
        }
        #endregion

        #region Form Data Event Members
        /// <summary>
        /// Runs on form-data events and records the key of a newly added record for the later
        /// item-pressed handling. Only successful add events store anything.
        /// </summary>
        public void HandleFormDataEvent(B1FormDataEvent pVal, Config config)
        {
            // Business partners
            if (config.BusinessPartner.UseGoToNew && pVal.FormTypeEx == "134")    
            {
                if (pVal.EventType == BoEventTypes.et_FORM_DATA_ADD &&
                    pVal.ActionSuccess &&
                    !string.IsNullOrEmpty(pVal.ObjectKey))
                {
                    // The partner code is taken from the event's object key and kept in the shared
                    // Module.NewCode until the next press of item "1" consumes it.
                    Module.NewCode = pVal.GetObjectKeyAsCardCode();
                }
            }

            // Items
            if (config.Items.UseGoToNew && pVal.FormTypeEx == "150")  
            {
                if (pVal.EventType == BoEventTypes.et_FORM_DATA_ADD && 
                    pVal.ActionSuccess &&
                    !string.IsNullOrEmpty(pVal.ObjectKey))
                {
                    // Items write to the same Module.NewCode as partners, so a later add on either
                    // form overwrites an unused earlier value.
                    Module.NewCode = pVal.GetObjectKeyAsItemCode();
                }
            }

            // Purchasing documents
            if (config.Documents.UseGoToNewPurchase &&
                config.Documents.IsPartOfGotoPurchaseConfiguration(pVal.FormTypeEx) &&
                pVal.EventType == BoEventTypes.et_FORM_DATA_ADD && 
                pVal.ActionSuccess)
            {
                string key = string.Empty;
                // BoBridge serves as the "no mapping" marker. Form types missing from the switch
                // keep it and are skipped below.
                BoObjectTypes objectType = BoObjectTypes.BoBridge;

                switch (pVal.FormTypeEx)
                {
                    case "181":
                        objectType = BoObjectTypes.oPurchaseCreditNotes;
                        break;

                    case "143":
                        objectType = BoObjectTypes.oPurchaseDeliveryNotes;
                        break;

                    case "182":
                        objectType = BoObjectTypes.oPurchaseReturns;
                        break;

                    case "141":
                        objectType = BoObjectTypes.oPurchaseInvoices;
                        break;

                    case "142":
                        objectType = BoObjectTypes.oPurchaseOrders;
                        break;

                    case "60092":
                        objectType = BoObjectTypes.oPurchaseInvoices;
                        break;

                    case "65301":
                    case "65309":
                        objectType = BoObjectTypes.oPurchaseDownPayments;
                        break;

                    case "540000988":
                        
                        // Form "540000988" is mapped only when SboVersion reports purchase
                        // quotations as supported. Otherwise it stays BoBridge and nothing is
                        // stored.
                        if (SboVersion.IsPurchaseQuotationSupported())
                        {
                            objectType = BoObjectTypes.oPurchaseQuotations;
                        }

                        break;
                }

               
                if (!string.IsNullOrEmpty(pVal.ObjectKey) &&
                    objectType != BoObjectTypes.BoBridge &&
                    pVal.Type != "112") // Do not work for drafts
                {
                    // The object key is parsed as XML, and the inner text of the first DocEntry
                    // element becomes the key. LoadXml throws on malformed XML, and nothing here
                    // catches that.
                    var doc = new XmlDocument();
                    doc.LoadXml(pVal.ObjectKey);

                    if (doc.GetElementsByTagName("DocEntry").Count != 0)
                    {
                        key = doc.GetElementsByTagName("DocEntry")[0].InnerText;
                    }

                    if (key != string.Empty)
                    {
                        // _series is zeroed before the lookup, which returns the document number
                        // and writes the series through the out parameter.
                        _series = 0;
                        _docNum = Documents.GetDocNumberFromDocEntry(objectType, key, out _series);
                    }
                }
            }

            // Sales documents
            if (config.Documents.UseGoToNewSales &&
                config.Documents.IsPartOfGotoSalesConfiguration(pVal.FormTypeEx) &&
                pVal.EventType == BoEventTypes.et_FORM_DATA_ADD && 
                pVal.ActionSuccess)
            {
                string key = string.Empty;
                BoObjectTypes objectType = BoObjectTypes.BoBridge;

                // Form types 133, 60090 and 60091 all resolve to oInvoices, and 65300 and 65308
                // both resolve to oDownPayments.
                switch (pVal.FormTypeEx)
                {
                    case "179":
                        objectType = BoObjectTypes.oCreditNotes;
                        break;

                    case "140":
                        objectType = BoObjectTypes.oDeliveryNotes;
                        break;

                    case "133":
                        objectType = BoObjectTypes.oInvoices;
                        break;

                    case "60090":
                        objectType = BoObjectTypes.oInvoices;
                        break;

                    case "139":
                        objectType = BoObjectTypes.oOrders;
                        break;

                    case "149":
                        objectType = BoObjectTypes.oQuotations;
                        break;

                    case "60091":
                        objectType = BoObjectTypes.oInvoices;
                        break;

                    case "180":
                        objectType = BoObjectTypes.oReturns;
                        break;

                    case "65300":
                    case "65308":
                        objectType = BoObjectTypes.oDownPayments;
                        break;
                }

                // This applies the same skip rules as the purchase block: an empty object key, an
                // unmapped form type, or event type "112".
                if (!string.IsNullOrEmpty(pVal.ObjectKey) &&
                    objectType != BoObjectTypes.BoBridge &&
                    pVal.Type != "112") // Do not work for drafts
                {
                    var doc = new XmlDocument();
                    doc.LoadXml(pVal.ObjectKey);

                    if (doc.GetElementsByTagName("DocEntry").Count != 0)
                    {
                        key = doc.GetElementsByTagName("DocEntry")[0].InnerText;
                    }

                    if (key != string.Empty)
                    {
                        _series = 0;
                        // This overwrites any value a purchase add left unused, because both
                        // blocks share the same fields.
                        _docNum = Documents.GetDocNumberFromDocEntry(objectType, key, out _series);
                    }
                }
            }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Registers item-pressed events for item "1" and form-data-add events on the forms each
        /// enabled feature handles. The form-data filters use an empty item array.
        /// </summary>
        public void SetupEventFilter(AddonEventFilter eventFilter, Config config)
        {
            if (config.Items.UseGoToNew)
            {
                eventFilter.Add(B1EventTypes.et_ITEM_PRESSED, new[]
                {
                    new B1EventFilterForm("150", new[]
                    {
                        new B1EventFilterItem("1")
                    })
                });
            }

            if (config.Items.UseGoToNew)
            {
                // Form 150 also needs form-data-add events, because HandleFormDataEvent records
                // Module.NewCode from them.
                eventFilter.Add(B1EventTypes.et_FORM_DATA_ADD,
                                new[]
                                {
                                    new B1EventFilterForm("150", new B1EventFilterItem[] {})
                                });
            }


            if (config.BusinessPartner.UseGoToNew)
            {
                eventFilter.Add(B1EventTypes.et_ITEM_PRESSED, new[]
                {
                    new B1EventFilterForm("134", new[]
                    {
                        new B1EventFilterItem("1")
                    })
                });
            }

            if (config.BusinessPartner.UseGoToNew)
            {
                // Form 134 likewise needs form-data-add events, so that the partner code reaches
                // Module.NewCode.
                eventFilter.Add(B1EventTypes.et_FORM_DATA_ADD,
                                new[]
                                {
                                    new B1EventFilterForm("134", new B1EventFilterItem[] {})
                                });
            }

            if (config.Documents.UseGoToNewPurchase)
            {
                // The form types come from the same purchase configuration object whose
                // IsPartOfGotoPurchaseConfiguration check gates both handlers. Each type receives
                // both event kinds.
                List<string> formTypes = config.Documents.GetGoToNewPurchaseFormTypesAsList();

                eventFilter.Add(B1EventTypes.et_FORM_DATA_ADD,
                                formTypes.Select(x => new B1EventFilterForm(x, new B1EventFilterItem[] {}))
                                         .ToArray());

                eventFilter.Add(B1EventTypes.et_ITEM_PRESSED, formTypes.Select(x => new B1EventFilterForm(x, new[] {new B1EventFilterItem("1")}))
                                                                .ToArray());
            }

            if (config.Documents.UseGoToNewSales)
            {
                // The sales form types are registered the same way, from the sales list of the
                // documents configuration.
                List<string> formTypes = config.Documents.GetGoToNewSalesFormTypesAsList();

                eventFilter.Add(B1EventTypes.et_FORM_DATA_ADD,
                                formTypes.Select(x => new B1EventFilterForm(x, new B1EventFilterItem[] { }))
                                         .ToArray());

                eventFilter.Add(B1EventTypes.et_ITEM_PRESSED, formTypes.Select(x => new B1EventFilterForm(x, new[] { new B1EventFilterItem("1") }))
                                                                .ToArray());
            }
        }
        #endregion
    }
}
