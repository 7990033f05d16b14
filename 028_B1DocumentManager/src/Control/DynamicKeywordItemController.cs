/*
 * Builds and services the per-keyword input controls that are added at run time to a form for
 * business partner or item records. Create derives a UID prefix from the root type and index, then
 * adds a label, a data field, an optional linked button and, for documents, a type combo. It also
 * stores the keyword type and keyword text in form user datasources. GetDynamicKeywordItem later
 * rebuilds the same control set from the form alone, using those stored values and the same suffix
 * scheme. HandleEvents does this for each event, to fill values from choose-from-list picks and
 * open linked records. GetDynamicKeywordValue reads the final keyword/value pair.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using B1DocumentManager.Model;
using SAPbobsCOM;
using SAPbouiCOM;
using SBO.QuariFen.LRF;
using SBO.DataAccess;
using SBO.DI;
using SBO.Enviroment;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;

#endregion

namespace B1DocumentManager.Control
{
    public static class DynamicKeywordItemController
    {
        #region Public Methods

        /// <summary>
        /// Every UID used here comes from one prefix plus a fixed suffix, so calling Create twice
        /// with the same root and index on one form reuses UIDs that are already taken. The
        /// returned DynamicKeywordItem bundles the created controls.
        /// </summary>
        public static DynamicKeywordItem Create(B1Form eventForm, int index, KeywordConfiguration keywordConfiguration, int paneLevel=0)
        {
            // For example, a business partner root with index 2 gives the prefix "BOY_BD2", so the
            // data item becomes "BOY_BD2_1" and the label "BOY_BD2_7".
            string itemPrefix = GetItemPrefix(keywordConfiguration.Root, index);

            string dataItemUid = GetDataItemUid(itemPrefix);
            string documentTypeComboUid = GetDocumentTypeComboUid(itemPrefix);
            string documentTypeComboUserdatasource = GetDocumentTypeUserdatasourceUid(itemPrefix);
            string dataItemUserdataSource = GetDataItemUserdatasource(itemPrefix);
            string chooseFromListUid = GetChooseFromListUid(itemPrefix);
            string linkedButtonUid = GetLinkedButtonUid(itemPrefix);
            string staticTextUid = GetStaticTextUid(itemPrefix);
            string typeUserdatasource = GetTypeUserdatasource(itemPrefix);
            string keywordUserdatasource = GetKeywordUserdatasource(itemPrefix);

            B1Item dataItem;
            B1LinkedButton linkedButton=null;
            B1StaticText staticText = eventForm.StaticTexts.Add(staticTextUid, keywordConfiguration.Description);
            staticText.Panelevel(paneLevel);
            staticText.Width = 50;
            B1ComboBox documentTypeComboBox = null;
            // The keyword type is stored as an integer in the "_8" datasource and the keyword text
            // in "_9". GetDynamicKeywordItem reads these two values back to know which controls
            // exist, so they must be written at creation time.
            eventForm.UserDatasources.Add(typeUserdatasource, BoDataType.dt_SHORT_NUMBER, 11).ValueAsInteger = (int) keywordConfiguration.Type;
            eventForm.UserDatasources.Add(keywordUserdatasource, BoDataType.dt_SHORT_TEXT, 20).ValueAsString = keywordConfiguration.Keyword;
            // The data field and document-type datasources must exist before the controls below
            // are bound to them by UID.
            eventForm.UserDatasources.Add(documentTypeComboUserdatasource, BoDataType.dt_SHORT_TEXT, 20);
            eventForm.UserDatasources.Add(dataItemUserdataSource, BoDataType.dt_SHORT_TEXT, 254);
            
            // Stays null only for the Project and Custom cases, which are the only cases that get
            // no linked button. Every other case sets a value, including lf_None, and so still
            // gets a button.
            BoLinkedObject? linkedObject = null;
            switch (keywordConfiguration.Type)
            {
                case KeywordType.ProfitCenter:
                    {
                        //Edit text
                        B1EditText editText = eventForm.EditTexts.Add(dataItemUid, keywordConfiguration.Description, dataItemUserdataSource);
                        editText.Width = 40;

                        //ChooseFromList
                        eventForm.ChooseFromLists.Add(chooseFromListUid, "61");
                        editText.SetChooseFromList(chooseFromListUid, "PrcCode");
                        
                        //LinkedObject
                        linkedObject = BoLinkedObject.lf_ProfitCenter;
                        
                        editText.TabOrder = 999;
                        dataItem = editText;
                    }
                    break;
                case KeywordType.Project:
                    {
                        //Edit text
                        B1EditText editText = eventForm.EditTexts.Add(dataItemUid, keywordConfiguration.Description, dataItemUserdataSource);
                        editText.Width = 40;

                        //ChooseFromList
                        eventForm.ChooseFromLists.Add(chooseFromListUid, "63");
                        editText.SetChooseFromList(chooseFromListUid, "PrjCode");
                        dataItem = editText;
                    }
                    break;
                case KeywordType.Custom:
                    {
                        // A non-empty ValidValues string turns a Custom keyword into a combo box;
                        // otherwise it becomes a free-text field.
                        if (!string.IsNullOrEmpty(keywordConfiguration.ValidValues))
                        {
                            B1ComboBox comboBox = eventForm.ComboBoxes.Add(dataItemUid, true, dataItemUserdataSource);
                            comboBox.Width = 40;
                            comboBox.TabOrder = 999;
                            // Entries are separated by ';' and empty entries are dropped, so
                            // "A;B;;A" yields "A", "B", "A".
                            string[] validValues = keywordConfiguration.ValidValues.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);

                            // The seeded empty entry gives the combo a blank choice, which is also
                            // the datasource's initial value.
                            Dictionary<string, string> customValidValues =
                                new Dictionary<string, string>() { { string.Empty, string.Empty } };

                            // Skips values already present, so duplicates and a literal empty
                            // entry are not added twice; for "A;B;;A" the result is {"":"",
                            // "A":"A", "B":"B"}.
                            foreach (string value in validValues.Where(value => !customValidValues.ContainsKey(value)))
                            {
                                customValidValues.Add(value, value);
                            }
                            comboBox.SetValidValues(customValidValues);
                            dataItem = comboBox;
                        }
                        else
                        {
                            B1EditText editText = eventForm.EditTexts.Add(dataItemUid, keywordConfiguration.Description, dataItemUserdataSource);
                            editText.Width = 40;
                            editText.TabOrder = 999;
                            dataItem = editText;
                        }
                    }
                    break;
                case KeywordType.Document:
                    {
                        //Edit text
                        B1EditText editText = eventForm.EditTexts.Add(dataItemUid, keywordConfiguration.Description, dataItemUserdataSource);
                        editText.TabOrder = 999;
                        // One choose-from-list is registered per document type, under the UID
                        // prefix plus the same code used as a key in the combo's valid values
                        // below. The edit text is not bound to any of them here; HandleEvents
                        // binds the list that matches the selected combo value when the field gets
                        // focus.
                        eventForm.ChooseFromLists.Add(itemPrefix + "14", "14");
                        eventForm.ChooseFromLists.Add(itemPrefix + "15", "15");
                        eventForm.ChooseFromLists.Add(itemPrefix + "203", "203");
                        eventForm.ChooseFromLists.Add(itemPrefix + "13", "13");
                        eventForm.ChooseFromLists.Add(itemPrefix + "17", "17");
                        eventForm.ChooseFromLists.Add(itemPrefix + "23", "23");
                        eventForm.ChooseFromLists.Add(itemPrefix + "16", "16");
                        eventForm.ChooseFromLists.Add(itemPrefix + "19", "19");
                        eventForm.ChooseFromLists.Add(itemPrefix + "204", "204");
                        eventForm.ChooseFromLists.Add(itemPrefix + "20", "20");
                        eventForm.ChooseFromLists.Add(itemPrefix + "18", "18");
                        eventForm.ChooseFromLists.Add(itemPrefix + "22", "22");
                        // The extra document type gets both its choose-from-list and its combo
                        // entry only under the same version check, so the combo never offers a
                        // code whose list is missing.
                        if (SboVersion.IsPurchaseQuotationSupported())
                        {
                            eventForm.ChooseFromLists.Add(itemPrefix + "540000006",
                                                          "540000006");
                        }
                        eventForm.ChooseFromLists.Add(itemPrefix + "21", "21");
                        editText.Width = 40;

                        //ComboBox
                        documentTypeComboBox = eventForm.ComboBoxes.Add(documentTypeComboUid, true, documentTypeComboUserdatasource);
                        documentTypeComboBox.Width = 50;
                        documentTypeComboBox.TabOrder = 999;

                        // The keys are the same codes used in the choose-from-list UIDs above.
                        // Later the selected key is appended to the prefix to find the list, and
                        // it is cast to BoObjectTypes to resolve a DocEntry.
                        Dictionary<string, string> validValues = new Dictionary<string, string>()
                                 {
                                     { "23", SboTranslation.Quotation },
                                     { "17", SboTranslation.SalesOrder },
                                     { "15", SboTranslation.Delivery },
                                     { "16", SboTranslation.Return },
                                     { "203", SboTranslation.ArDownPayment },
                                     { "13", SboTranslation.ArInvoice },
                                     { "14", SboTranslation.ArCreditMemo },
                                     { "19", SboTranslation.ApCreditMemo },
                                     { "204", SboTranslation.ApDownPayment },
                                     { "20", SboTranslation.GoodsReceiptPo },
                                     { "18", SboTranslation.ApInvoice },
                                 };
                        if (SboVersion.IsPurchaseQuotationSupported())
                        {
                            validValues.Add("540000006", SboTranslation.PurchaseQuotation);
                        }
                        validValues.Add("22", SboTranslation.PurchaseOrder);
                        validValues.Add("21", SboTranslation.GoodsReturns);
                        documentTypeComboBox.SetValidValues(validValues);
                        // Sets the initial selection to the first entry so that a list UID can
                        // always be built on the first focus.
                        eventForm.UserDatasources[documentTypeComboUserdatasource].ValueAsString = "23";

                        //LinkedObject
                        linkedObject = BoLinkedObject.lf_None;
                        dataItem = editText;
                    }
                    break;
                case KeywordType.SalesOpportunity:
                    {
                        //Edit text
                        B1EditText editText = eventForm.EditTexts.Add(dataItemUid, keywordConfiguration.Description, dataItemUserdataSource);
                        editText.Width = 40;

                        //ChooseFromList
                        eventForm.ChooseFromLists.Add(chooseFromListUid, "97");
                        editText.SetChooseFromList(chooseFromListUid, "OpprId");

                        //LinkedObject
                        linkedObject = BoLinkedObject.lf_SalesOpportunity;
                        editText.TabOrder = 999;
                        dataItem = editText;
                    }
                    break;
                case KeywordType.JournalEntry:
                    {
                        //Edit text
                        B1EditText editText = eventForm.EditTexts.Add(dataItemUid, keywordConfiguration.Description, dataItemUserdataSource);
                        editText.Width = 40;
                        editText.TabOrder = 999;

                        //ChooseFromList
                        eventForm.ChooseFromLists.Add(chooseFromListUid, "30");
                        editText.SetChooseFromList(chooseFromListUid, "Number");
                        
                        //LinkedObject
                        linkedObject = BoLinkedObject.lf_None;
                        dataItem = editText;
                    }
                    break;
                case KeywordType.ProductionOrder:
                    {
                        //Edit text
                        B1EditText editText = eventForm.EditTexts.Add(dataItemUid, keywordConfiguration.Description, dataItemUserdataSource);
                        editText.Width = 40;
                        editText.TabOrder = 999;

                        //ChooseFromList
                        eventForm.ChooseFromLists.Add(chooseFromListUid, "202");
                        editText.SetChooseFromList(chooseFromListUid, "DocNum");

                        //LinkedObject
                        linkedObject = BoLinkedObject.lf_None;
                        dataItem = editText;
                    }
                    break;
                case KeywordType.ServiceCall:
                    {
                        //Edit text
                        B1EditText editText = eventForm.EditTexts.Add(dataItemUid, keywordConfiguration.Description, dataItemUserdataSource);
                        editText.Width = 40;
                        editText.TabOrder = 999;

                        //ChooseFromList
                        eventForm.ChooseFromLists.Add(chooseFromListUid, "191");
                        editText.SetChooseFromList(chooseFromListUid, "callID");

                        //LinkedObject
                        linkedObject = BoLinkedObject.lf_ServiceCall;
                        dataItem = editText;
                    }
                    break;
                case KeywordType.PaymentIn:
                    {
                        //Edit text
                        B1EditText editText = eventForm.EditTexts.Add(dataItemUid, keywordConfiguration.Description, dataItemUserdataSource);
                        editText.Width = 40;
                        editText.TabOrder = 999;

                        //ChooseFromList
                        eventForm.ChooseFromLists.Add(chooseFromListUid, "24");
                        editText.SetChooseFromList(chooseFromListUid, "DocNum");

                        //LinkedObject
                        linkedObject = BoLinkedObject.lf_None;
                        dataItem = editText;
                    }
                    break;
                case KeywordType.PaymentOut:
                    {
                        //Edit text
                        B1EditText editText = eventForm.EditTexts.Add(dataItemUid, keywordConfiguration.Description, dataItemUserdataSource);
                        editText.TabOrder = 999;
                        editText.Width = 40;

                        //ChooseFromList
                        eventForm.ChooseFromLists.Add(chooseFromListUid, "46");
                        editText.SetChooseFromList(chooseFromListUid, "DocNum");

                        //LinkedObject
                        linkedObject = BoLinkedObject.lf_None;
                        dataItem = editText;
                    }
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            // A linked button is created only for types that assigned a linked object above.
            // GetDynamicKeywordItem must look one up for exactly those same types.
            if (linkedObject.HasValue)
            {
                linkedButton = eventForm.LinkedButtons.Add(linkedButtonUid, dataItem.UniqueID, linkedObject.Value);
            }

            if (linkedButton != null)
            {
                linkedButton.Panelevel(paneLevel);
            }
            if(documentTypeComboBox !=null)
            {
                documentTypeComboBox.Panelevel(paneLevel);
            }
            // All created controls share one pane level, so they show and hide together.
            dataItem.Panelevel(paneLevel);

            return new DynamicKeywordItem(keywordConfiguration.Type,
                                          staticText, dataItem, linkedButton, documentTypeComboBox, itemPrefix,
                                          keywordConfiguration.Keyword);
        }


        /// <summary>
        /// The "_1" to "_9" suffix helpers below are shared by Create and GetDynamicKeywordItem;
        /// changing one suffix changes both the creation and the lookup of that control.
        /// </summary>
        private static string GetKeywordUserdatasource(string itemPrefix)
        {
            return itemPrefix + "_9";
        }

        private static string GetTypeUserdatasource(string itemPrefix)
        {
            return itemPrefix + "_8";
        }

        private static string GetStaticTextUid(string itemPrefix)
        {
            return itemPrefix + "_7";
        }

        private static string GetLinkedButtonUid(string itemPrefix)
        {
            return itemPrefix + "_6";
        }

        private static string GetChooseFromListUid(string itemPrefix)
        {
            return itemPrefix + "_5";
        }

        private static string GetDataItemUserdatasource(string itemPrefix)
        {
            return itemPrefix + "_4";
        }

        private static string GetDocumentTypeUserdatasourceUid(string itemPrefix)
        {
            return itemPrefix + "_3";
        }

        private static string GetDocumentTypeComboUid(string itemPrefix)
        {
            return itemPrefix + "_2";
        }

        private static string GetDataItemUid(string itemPrefix)
        {
            return itemPrefix + "_1";
        }

        /// <summary>
        /// Returns true whenever the event item UID starts with one of the two dynamic prefixes and
        /// the form type matches. This holds even if no branch below acts on the event. Other
        /// events return false, so the caller can pass them on.
        /// </summary>
        public static bool HandleEvents(string wantedFormType, B1ItemEvent pVal, B1Form eventForm)
        {
            bool handled = false;
            if (pVal.FormTypeEx == wantedFormType)
            {
                RootType? type = null;
                string itemPrefix = null;
                // The business partner prefix is checked first; the two prefixes share only their
                // first four characters, so the order does not change which one matches.
                if (pVal.ItemUID.StartsWith(DynamicItems.BusinessPartnerDynamicPrefix))
                {
                    itemPrefix = DynamicItems.BusinessPartnerDynamicPrefix;
                    type = RootType.BusinessPartner;
                    handled = true;
                }
                else if (pVal.ItemUID.StartsWith(DynamicItems.ItemDynamicPrefix))
                {
                    itemPrefix = DynamicItems.ItemDynamicPrefix;
                    type = RootType.Items;
                    handled = true;
                }

                if (type.HasValue)
                {
                    // The index is the single character right after the root prefix. For example,
                    // "BOY_ID3_1" becomes "3_1" after the prefix is removed, then "3", which
                    // selects index 3.
                    int index = Convert.ToInt32(pVal.ItemUID.Replace(itemPrefix, string.Empty).Substring(0, 1));
                    DynamicKeywordItem item = GetDynamicKeywordItem(eventForm, type.Value, index);

                    // Each branch reacts to at most one kind of event: a choose-from-list pick
                    // copies the chosen record's key field into the data field's datasource. Where
                    // handled, a press on the linked button resolves the shown number to an
                    // internal key and opens that record's form.
                    switch (item.KeywordType)
                    {
                        case KeywordType.Custom:
                            break;
                        case KeywordType.ProfitCenter:
                            if (pVal.IsChooseFromList(item.DataItem.UniqueID,
                                                      item.GetDataItemAsEditText(eventForm).ChooseFromListUid))
                            {
                                item.GetDataItemAsEditText(eventForm).SetDatasourceValue(
                                    pVal.SelectedObjects.GetValueAsString("PrcCode", 0));
                            }
                            break;
                        case KeywordType.Project:
                            if (pVal.IsChooseFromList(item.DataItem.UniqueID,
                                                      item.GetDataItemAsEditText(eventForm).ChooseFromListUid))
                            {
                                string prjCode = pVal.SelectedObjects.GetValueAsString("PrjCode", 0);
                                item.GetDataItemAsEditText(eventForm).SetDatasourceValue(prjCode);
                            }
                            break;
                        case KeywordType.Document:
                            if (pVal.GotFocus(item.DataItem.UniqueID))
                            {
                                // The combo datasource holds a document-type code. Appending it to
                                // the prefix gives the UID of the list registered for that type in
                                // Create, so every focus rebinds the field to the currently
                                // selected type.
                                string selectedDoc = item.DocumentTypeCombobox.GetDataSourceValueAsString();

                                item.GetDataItemAsEditText(eventForm).SetChooseFromList(item.ItemPrefix + selectedDoc,
                                                                                        "DocNum");
                            }
                            else if (pVal.IsChooseFromList(item.DataItem.UniqueID,
                                                           item.GetDataItemAsEditText(eventForm).ChooseFromListUid))
                            {
                                item.GetDataItemAsEditText(eventForm).SetDatasourceValue(
                                    pVal.SelectedObjects.GetValueAsString("DocNum", 0));
                            }
                            else if (pVal.IsItemPressed(item.LinkedButton.UniqueID))
                            {
                                string selectedDoc = item.DocumentTypeCombobox.GetDataSourceValueAsString();
                                // DocNum is the number the user sees. The form is opened with the
                                // DocEntry looked up for the selected document type, not with the
                                // DocNum itself.
                                string docNum = item.DataItem.ItemValue;
                                int docEntry = B1BusinessObjects.Documents.GetDocEntryFromDocNumber(
                                        (BoObjectTypes) (Convert.ToInt32(selectedDoc)), docNum);
                                docNum = docEntry.ToString();
                                SBO.UI.Connection.SboApplication.OpenForm(selectedDoc, docNum);
                            }
                            break;
                        case KeywordType.SalesOpportunity:
                            if (pVal.IsChooseFromList(item.DataItem.UniqueID,
                                                      item.GetDataItemAsEditText(eventForm).ChooseFromListUid))
                            {
                                item.GetDataItemAsEditText(eventForm).SetDatasourceValue(
                                    pVal.SelectedObjects.GetValueAsString("OpprId", 0));
                            }
                            break;
                        case KeywordType.JournalEntry:

                            // The field holds the entry's Number. The linked button press below
                            // maps it to TransId through OJDT before opening the form with the
                            // same object code as its choose-from-list.
                            if (pVal.IsChooseFromList(item.DataItem.UniqueID,
                                                      item.GetDataItemAsEditText(eventForm).ChooseFromListUid))
                            {
                                item.GetDataItemAsEditText(eventForm).SetDatasourceValue(
                                    pVal.SelectedObjects.GetValueAsString("Number", 0));
                            }
                            else if (pVal.IsItemPressed(item.LinkedButton.UniqueID))
                            {
                                string jeNum = item.DataItem.ItemValue;
                                jeNum = DataLayerHelper.GetBestPossibleDataLayerInstance().
                                    GetValueAsString(
                                        string.Format("SELECT TransId FROM OJDT WHERE Number = {0}", ToSqlInteger(jeNum)));
                                SBO.UI.Connection.SboApplication.OpenForm("30", jeNum);
                            }
                            break;
                        case KeywordType.ProductionOrder:
                            if (pVal.IsChooseFromList(item.DataItem.UniqueID,
                                                      item.GetDataItemAsEditText(eventForm).ChooseFromListUid))
                            {
                                item.GetDataItemAsEditText(eventForm).SetDatasourceValue(
                                    pVal.SelectedObjects.GetValueAsString("DocNum", 0));
                            }
                            else if (pVal.IsItemPressed(item.LinkedButton.UniqueID))
                            {
                                string docNum = item.DataItem.ItemValue;
                                // Maps the shown DocNum to DocEntry in OWOR, then opens the form
                                // with that key.
                                docNum = DataLayerHelper.GetBestPossibleDataLayerInstance().
                                    GetValueAsString(
                                        string.Format("SELECT DocEntry FROM OWOR WHERE DocNum = {0}", ToSqlInteger(docNum)));
                                SBO.UI.Connection.SboApplication.OpenForm("202", docNum);
                            }
                            break;
                        case KeywordType.ServiceCall:
                            if (pVal.IsChooseFromList(item.DataItem.UniqueID,
                                                      item.GetDataItemAsEditText(eventForm).ChooseFromListUid))
                            {
                                item.GetDataItemAsEditText(eventForm).SetDatasourceValue(
                                    pVal.SelectedObjects.GetValueAsString("callID", 0));
                            }
                            break;
                        case KeywordType.PaymentIn:
                            if (pVal.IsChooseFromList(item.DataItem.UniqueID,
                                                      item.GetDataItemAsEditText(eventForm).ChooseFromListUid))
                            {
                                item.GetDataItemAsEditText(eventForm).SetDatasourceValue(
                                    pVal.SelectedObjects.GetValueAsString("DocNum", 0));
                            }
                            else if (pVal.IsItemPressed(item.LinkedButton.UniqueID))
                            {
                                string docNum = item.DataItem.ItemValue;
                                // Same DocNum-to-DocEntry lookup, here in ORCT for the incoming
                                // payment form.
                                docNum = DataLayerHelper.GetBestPossibleDataLayerInstance().
                                    GetValueAsString(
                                        string.Format("SELECT DocEntry FROM ORCT WHERE DocNum = {0}", ToSqlInteger(docNum)));
                                SBO.UI.Connection.SboApplication.OpenForm("24", docNum);
                            }
                            break;
                        case KeywordType.PaymentOut:
                            if (pVal.IsChooseFromList(item.DataItem.UniqueID,
                                                      item.GetDataItemAsEditText(eventForm).ChooseFromListUid))
                            {
                                item.GetDataItemAsEditText(eventForm).SetDatasourceValue(
                                    pVal.SelectedObjects.GetValueAsString("DocNum", 0));
                            }
                            else if (pVal.IsItemPressed(item.LinkedButton.UniqueID))
                            {
                                string docNum = item.DataItem.ItemValue;
                                // Same lookup in OVPM for the outgoing payment form.
                                docNum = DataLayerHelper.GetBestPossibleDataLayerInstance().
                                    GetValueAsString(
                                        string.Format("SELECT DocEntry FROM OVPM WHERE DocNum = {0}", ToSqlInteger(docNum)));
                                SBO.UI.Connection.SboApplication.OpenForm("46", docNum);
                            }
                            break;
                        default:
                            throw new ArgumentOutOfRangeException();
                    }
                }
            }
            return handled;
        }


        /// <summary>
        /// Returns the keyword and the data field's current value. A Document keyword is paired
        /// with its type code, so the same keyword stays distinct per document type, for example
        /// keyword "DOC" with type "13" gives the key "DOC-13".
        /// </summary>
        public static KeyValuePair<string, string> GetDynamicKeywordValue(B1Form eventForm, RootType type, int index)
        {
            DynamicKeywordItem item = GetDynamicKeywordItem(eventForm, type, index);
            if(item.KeywordType==KeywordType.Document)
            {
                return new KeyValuePair<string, string>(item.Keyword + "-" + item.DocumentTypeCombobox.GetDataSourceValueAsString(), item.DataItem.ItemValue);
            }
            return new KeyValuePair<string, string>(item.Keyword, item.DataItem.ItemValue);
        }

        #endregion Public Methods

        #region Non-Public Methods

        /// <summary>
        /// Rebuilds the control set from UIDs alone, so it needs the form that Create filled for
        /// the same type and index. The stored type decides which optional controls are looked up.
        /// </summary>
        private static DynamicKeywordItem GetDynamicKeywordItem(B1Form eventForm, RootType type, int index)
        {
            string itemPrefix = GetItemPrefix(type, index);

            string dataItemUid = GetDataItemUid(itemPrefix);
            string documentTypeComboUid = GetDocumentTypeComboUid(itemPrefix);
            string linkedButtonUid = GetLinkedButtonUid(itemPrefix);
            string staticTextUid = GetStaticTextUid(itemPrefix);
            string typeUserdatasource = GetTypeUserdatasource(itemPrefix);
            string keywordUserdatasource = GetKeywordUserdatasource(itemPrefix);

            B1Item dataItem;
            B1LinkedButton linkedButton = null;
            B1StaticText staticText = eventForm.StaticTexts[staticTextUid];
            B1ComboBox documentTypeCombobox=null;
            // These reads depend on the "_8" and "_9" datasources written in Create; the cast
            // accepts whatever integer is stored there.
            string keyWord = eventForm.UserDatasources[keywordUserdatasource].ValueAsString;
            KeywordType keywordType = (KeywordType) eventForm.UserDatasources[typeUserdatasource].ValueAsInteger;
            switch (keywordType)
            {
                // These types got a linked button in Create (linkedObject set, including lf_None),
                // so one is looked up here too.
                case KeywordType.ProfitCenter:
                case KeywordType.SalesOpportunity:
                case KeywordType.JournalEntry:
                case KeywordType.ProductionOrder:
                case KeywordType.ServiceCall:
                case KeywordType.PaymentIn:
                case KeywordType.PaymentOut:
                    {
                        dataItem = eventForm.Items[dataItemUid];
                        linkedButton = eventForm.LinkedButtons[linkedButtonUid];
                    }
                    break;
                // Project and Custom were created without a linked button, so LinkedButton stays
                // null for them.
                case KeywordType.Project:
                case KeywordType.Custom:
                    {
                        dataItem = eventForm.Items[dataItemUid];
                    }
                    break;
                // Only Document has the type combo; DocumentTypeCombobox is null for every other
                // type.
                case KeywordType.Document:
                    {
                        dataItem = eventForm.Items[dataItemUid];
                        linkedButton = eventForm.LinkedButtons[linkedButtonUid];
                        documentTypeCombobox = eventForm.ComboBoxes[documentTypeComboUid];
                    }
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            return new DynamicKeywordItem(keywordType,
                                          staticText, dataItem, linkedButton, documentTypeCombobox, itemPrefix, keyWord);
        }

        /// <summary>
        /// Appends the raw index to the root prefix, for example Items with index 4 gives
        /// "BOY_ID4". HandleEvents reads the index back as one character.
        /// </summary>
        private static string GetItemPrefix(RootType type, int uidIndex)
        {
            switch (type)
            {
                case RootType.BusinessPartner:
                    return DynamicItems.BusinessPartnerDynamicPrefix + uidIndex;
                case RootType.Items:
                    return DynamicItems.ItemDynamicPrefix + uidIndex;
                default:
                    throw new ArgumentOutOfRangeException("type");
            }
        }

        /// <summary>
        /// Parses with NumberStyles.Integer and invariant culture, which allow surrounding white
        /// space and a leading sign. For example, " 42" becomes "42", while "", "4.2" or "abc"
        /// become NULL, so the query compares against NULL instead of failing to parse.
        /// </summary>
        private static string ToSqlInteger(string value)
        {
            int number;
            return int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out number)
                       ? number.ToString(CultureInfo.InvariantCulture)
                       : "NULL";
        }

        #endregion Non-Public Methods

        #region Nested Types

        /// <summary>
        /// The two root prefixes mark dynamic UIDs. HandleEvents tells the roots apart by them, and
        /// GetItemPrefix prepends them to the index.
        /// </summary>
        private struct DynamicItems
        {
            #region Constants

            public const string BusinessPartnerDynamicPrefix = "BOY_BD";
            public const string ItemDynamicPrefix = "BOY_ID";

            #endregion Constants
        }

        #endregion Nested Types
    }
}
