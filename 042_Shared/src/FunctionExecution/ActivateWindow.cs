using System;
using Shared.Control;
using Shared.LRF;
using SBO.Enviroment;
using SBO.Businesslogic;
using SBO.UI;
using SBO.UI.FormItems;
using SBO.ID;
using SBO.QuariFen.LRF;

namespace Shared.FunctionExecution
{
    /// <summary>
    /// Provides static methods to open default SAP documents that are coded in this project.
    /// </summary>
    public static class ActivateWindow
	{
        /// <summary>
        /// Get the Business Partner Code and Type from the form (if exists) 
        /// </summary>
        /// <param name="eventForm">The form on which the method needs to get the bp-code and bp-type.</param>
        /// <param name="bpCode">If this form has a bp-code, then it is returned in this parameter.</param>
        /// <param name="bpType">If this form has a bp-type, then it is returned in this parameter.</param>
        private static void GetBpCodeAndType(B1Form eventForm, out string bpCode, out string bpType)
        {
            // Both outputs start empty, so a form type not listed below yields an empty code, and
            // every caller treats that as "no business partner found".
            bpCode = string.Empty;
            bpType = string.Empty;

            // The branch is chosen by the form's TypeEx string. Each case reads the header
            // datasource of that form type, so a new form type needs its own case with the correct
            // table name.
            switch (eventForm.TypeEx)
            {
                #region Business Partners
                case "134":
                    {
                        // This form holds the partner itself, so the type is read from the record
                        // rather than fixed. Any value other than "C" or "S", such as "L", falls
                        // through to the lead or unknown handling in the callers.
                        B1DBDatasource ds = eventForm.DBDatasources["OCRD"];
                        bpCode = ds.GetValueAsString("CardCode");
                        bpType = ds.GetValueAsString("CardType");
                        break;
                    }
                #endregion
                #region Sales Documents
                case "149":
                    {
                        bpCode = eventForm.DBDatasources["OQUT"].GetValueAsString("CardCode");
                        // Forms in this region are always treated as customer forms, whatever the
                        // partner record says.
                        bpType = "C";
                        break;
                    }
                case "139":
                    {
                        bpCode = eventForm.DBDatasources["ORDR"].GetValueAsString("CardCode");
                        bpType = "C";
                        break;
                    }
                case "140":
                    {
                        bpCode = eventForm.DBDatasources["ODLN"].GetValueAsString("CardCode");
                        bpType = "C";
                        break;
                    }
                case "133":
                    {
                        bpCode = eventForm.DBDatasources["OINV"].GetValueAsString("CardCode");
                        bpType = "C";
                        break;
                    }
                case "65300":
                    {
                        bpCode = eventForm.DBDatasources["ODPI"].GetValueAsString("CardCode");
                        bpType = "C";
                        break;
                    }
                // This case reads the same datasource as the case above, so both form types give
                // the same result.
                case "65308":
                    {
                        bpCode = eventForm.DBDatasources["ODPI"].GetValueAsString("CardCode");
                        bpType = "C";
                        break;
                    }
                // This case reads the same table as the "133" case, so both form types give the
                // same result.
                case "60091":
                    {
                        bpCode = eventForm.DBDatasources["OINV"].GetValueAsString("CardCode");
                        bpType = "C";
                        break;
                    }
                case "179":
                    {
                        bpCode = eventForm.DBDatasources["ORIN"].GetValueAsString("CardCode");
                        bpType = "C";
                        break;
                    }
                #endregion
                #region Purchase Documents
                case "540000988":
                    {
                        bpCode = eventForm.DBDatasources["OPQT"].GetValueAsString("CardCode");
                        // Forms in this region are always treated as supplier forms.
                        bpType = "S";
                        break;
                    }
                case "142":
                    {
                        bpCode = eventForm.DBDatasources["OPOR"].GetValueAsString("CardCode");
                        bpType = "S";
                        break;
                    }
                case "143":
                    {
                        bpCode = eventForm.DBDatasources["OPDN"].GetValueAsString("CardCode");
                        bpType = "S";
                        break;
                    }
                case "182":
                    {
                        bpCode = eventForm.DBDatasources["ORPD"].GetValueAsString("CardCode");
                        bpType = "S";
                        break;
                    }
                case "141":
                    {
                        bpCode = eventForm.DBDatasources["OPCH"].GetValueAsString("CardCode");
                        bpType = "S";
                        break;
                    }
                // This case reads the same table as the "141" case, so both form types give the
                // same result.
                case "60092":
                    {
                        bpCode = eventForm.DBDatasources["OPCH"].GetValueAsString("CardCode");
                        bpType = "S";
                        break;
                    }
                case "65309":
                    {
                        bpCode = eventForm.DBDatasources["ODPO"].GetValueAsString("CardCode");
                        bpType = "S";
                        break;
                    }
                // This case reads the same datasource as the "65309" case, so both form types give
                // the same result.
                case "65301":
                    {
                        bpCode = eventForm.DBDatasources["ODPO"].GetValueAsString("CardCode");
                        bpType = "S";
                        break;
                    }
                case "181":
                    {
                        bpCode = eventForm.DBDatasources["ORPC"].GetValueAsString("CardCode");
                        bpType = "S";
                        break;
                    }
                #endregion
                #region Other Documents
                case "320":
                    {
                        bpCode = eventForm.DBDatasources["OOPR"].GetValueAsString("CardCode");
                        // Forms in this region do not fix the side, so the type is looked up from
                        // the code. An empty code is still passed to the lookup.
                        bpType = BusinessPartnerController.GetBpTypeFromCardCode(bpCode);
                        break;
                    }
                case "170":
                    {
                        B1DBDatasource ds = eventForm.DBDatasources["ORCT"];
                        bpCode = ds.GetValueAsString("CardCode");
                        // On this form the type comes from the DocType field rather than CardType.
                        // Callers compare it with "C" and "S", so any other value opens the target
                        // without a partner.
                        bpType = ds.GetValueAsString("DocType");
                        break;
                    }
                case "426":
                    {
                        B1DBDatasource ds = eventForm.DBDatasources["OVPM"];
                        bpCode = ds.GetValueAsString("CardCode");
                        // This case reads DocType the same way as the case above.
                        bpType = ds.GetValueAsString("DocType");
                        break;
                    }
                case "651":
                    {
                        bpCode = eventForm.DBDatasources["OCLG"].GetValueAsString("CardCode");
                        bpType = BusinessPartnerController.GetBpTypeFromCardCode(bpCode);
                        break;
                    }
                case "1250000100":
                    {
                        // On this form the partner code is stored in "BpCode".
                        bpCode = eventForm.DBDatasources["OOAT"].GetValueAsString("BpCode");
                        bpType = BusinessPartnerController.GetBpTypeFromCardCode(bpCode);
                        break;
                    }
                case "60110":
                    {
                        // On this form the partner code is stored in the "customer" field, not
                        // "CardCode".
                        bpCode = eventForm.DBDatasources["OSCL"].GetValueAsString("customer");
                        bpType = BusinessPartnerController.GetBpTypeFromCardCode(bpCode);
                        break;
                    }
                case "60150":
                    {
                        bpCode = eventForm.DBDatasources["OINS"].GetValueAsString("customer");
                        bpType = BusinessPartnerController.GetBpTypeFromCardCode(bpCode);
                        break;
                    }
                case "60126":
                    {
                        // On this form the partner code is stored in "cstmrCode".
                        bpCode = eventForm.DBDatasources["OCTR"].GetValueAsString("cstmrCode");
                        bpType = BusinessPartnerController.GetBpTypeFromCardCode(bpCode);
                        break;
                    }
                case "668":
                    {
                        // This form is read from an edit text, not a datasource, so the value is
                        // whatever is currently typed in the field.
                        bpCode = eventForm.EditTexts["5"].Value;
                        bpType = BusinessPartnerController.GetBpTypeFromCardCode(bpCode);
                        break;
                    }
                case "958":
                    {
                        bpCode = eventForm.DBDatasources["OSPG"].GetValueAsString("CardCode");
                        bpType = BusinessPartnerController.GetBpTypeFromCardCode(bpCode);
                        break;
                    }
                #endregion
                #region Out Of Scope
                // These cases read the same CardCode field, but from the tables shown here. The
                // type is fixed, so the value found only decides whether a partner is pre-filled.
                case "150":
                    {
                        bpCode = eventForm.DBDatasources["OITM"].GetValueAsString("CardCode");
                        bpType = "S";
                        break;
                    }
                case "65211":
                    {
                        bpCode = eventForm.DBDatasources["OWOR"].GetValueAsString("CardCode");
                        bpType = "C";
                        break;
                    }
                case "940":
                    {
                        bpCode = eventForm.DBDatasources["OWTR"].GetValueAsString("CardCode");
                        bpType = "C";
                        break;
                    }
                #endregion
            }
        }

        /// <summary>
        /// Only the "150" form type gives an item code. Every other form returns empty, and the
        /// inventory and report callers then open their target blank.
        /// </summary>
        private static void GetItemCode(B1Form eventForm, out string itemCode)
        {
            itemCode = string.Empty;

            switch (eventForm.TypeEx)
            {
                case "150":
                    {
                        itemCode = eventForm.DBDatasources["OITM"].GetValueAsString("ItemCode");
                        break;
                    }
            }
        }

		/// <summary>
		/// Execute the Default Document.
		/// </summary>
		/// <param name="eventForm">The form that controls the execution of the method.</param>
		/// <param name="salesMenuUid">The menu uid for a "default sales document".</param>
		/// <param name="purchaseMenuUid">The menu uid for a "default purchase document".</param>
		public static void ExecuteDefaultDocument(B1Form eventForm, string salesMenuUid, string purchaseMenuUid)
		{
            string bpCode;
            string bpType;
            // The partner is read before the menu is activated. After activation B1Form.ActiveForm
            // is the new form, not the source form.
            GetBpCodeAndType(eventForm, out bpCode, out bpType);

            // Check if a Business Partner was chosen...
            if (bpCode != string.Empty)
            {
                #region Element Is Customer
                // "C" opens the sales menu and "S" opens the purchase menu. Any other non-empty
                // type, such as a lead, goes to the prompt below.
                if (bpType == "C")
                {
                    // Activate the default Sales document...
                    Connection.SboApplication.ActivateMenuItem(salesMenuUid);

                    // Find the Business Partner Code field on the activated form...
                    B1Form activeForm = B1Form.ActiveForm;
                    // The item is fetched only after ActivateMenuItem, so ActiveForm is the newly
                    // opened document. Focus is set before the value is written, and the same
                    // order is kept in every method here.
                    B1Item item = activeForm.Items["4"];
                    item.Focus();
                    item.ItemValue = bpCode;
                }
                #endregion
                #region Element Is Supplier
                else if (bpType == "S")
                {
                    // Activate the default Purchase document...
                    Connection.SboApplication.ActivateMenuItem(purchaseMenuUid);

                    // Find the Business Partner Code field on the activated form...
                    B1Form activeForm = B1Form.ActiveForm;
                    B1Item item = activeForm.Items["4"];
                    item.Focus();
                    item.ItemValue = bpCode;
                }
                #endregion
                #region Element Is Lead
                // An option to choose sales or purchase is selected when the client selected a business partner with a lead type...
                else
                {
                    // Button 1 is sale, 2 is purchase and 3 is cancel. Cancel, or any other return
                    // value, opens nothing. In this branch the partner code is not filled into the
                    // opened form.
                    int option = Connection.SboApplication.MessageBox(Translation.ChooseType, 1, SboTranslation.Sale, SboTranslation.Purchase, SboTranslation.Cancel);
                    switch (option)
                    {
                        case 1:
                            {
                                Connection.SboApplication.ActivateMenuItem(salesMenuUid);
                                break;
                            }
                        case 2:
                            {
                                Connection.SboApplication.ActivateMenuItem(purchaseMenuUid);
                                break;
                            }
                        case 3:
                            {
                                break;
                            }
                    }
                }
                #endregion
            }
            // No Business Partner found on the active document...
            else
            {
                // The same prompt is shown when no partner is found. Nothing is pre-filled here
                // either.
                int option = Connection.SboApplication.MessageBox(Translation.ChooseType, 1, SboTranslation.Sale, SboTranslation.Purchase, SboTranslation.Cancel);
                switch (option)
                {
                    case 1:
                        {
                            Connection.SboApplication.ActivateMenuItem(salesMenuUid);
                            break;
                        }
                    case 2:
                        {
                            Connection.SboApplication.ActivateMenuItem(purchaseMenuUid);
                            break;
                        }
                    case 3:
                        {
                            break;
                        }
                }
            }
		}

		/// <summary>
		/// Event handler for executing a new form of quotation.
		/// </summary>
		/// <param name="eventForm">The form that controls the execution of the method.</param>
		public static void ExecuteQuotation(B1Form eventForm)
		{
            string bpCode;
            string bpType;
            GetBpCodeAndType(eventForm, out bpCode, out bpType);
            // Check if a Business Partner was chosen...
            if (bpCode != string.Empty)
            {
                // Leads are handled like customers here and open the sales side.
                if (bpType == "C" || bpType == "L")
                {
                    Connection.SboApplication.ActivateMenuItem("2049");
                    // Find the Business Partner Code field on the activated form...
                    B1Form activeForm = B1Form.ActiveForm;
                    B1Item item = activeForm.Items["4"];
                    item.Focus();
                    item.ItemValue = bpCode;
                }
                //If PurchaseQuotaton function is not supported => Open Sales Quotation form
                else if (SboVersion.IsPurchaseQuotationSupported())
                {
                    Connection.SboApplication.ActivateMenuItem("39698");

                    // Find the Business Partner Code field on the activated form...
                    B1Form activeForm = B1Form.ActiveForm;
                    B1Item item = activeForm.Items["4"];
                    item.Focus();
                    item.ItemValue = bpCode;
                }
                else
                {
                    Connection.SboApplication.ActivateMenuItem("2049");
                }
            }
            // No Business Partner found on the active document...
            else
            {
                Connection.SboApplication.ActivateMenuItem("2049");
            }
		}

		/// <summary>
		/// Execute the Sales Order.
		/// </summary>
		/// <param name="eventForm">The form that controls the execution of the method.</param>
		public static void ExecuteOrder(B1Form eventForm)
		{
            string bpCode;
            string bpType;
            GetBpCodeAndType(eventForm, out bpCode, out bpType);
            // Check if a Business Partner was chosen...
            if (bpCode != string.Empty)
            {
                #region Element Is Customer
                // Leads count as customers. A non-empty type that is neither "C", "L" nor "S"
                // opens nothing at all.
                if (bpType == "C" || bpType == "L")
                {
                    Connection.SboApplication.ActivateMenuItem("2050");

                    // Find the Business Partner Code field on the activated form...
                    B1Form activeForm = B1Form.ActiveForm;
                    B1Item item = activeForm.Items["4"];
                    item.Focus();
                    item.ItemValue = bpCode;
                }
                #endregion
                #region Element Is Supplier
                else if (bpType == "S")
                {
                    Connection.SboApplication.ActivateMenuItem("2305");

                    // Find the Business Partner Code field on the activated form...
                    B1Form activeForm = B1Form.ActiveForm;
                    B1Item item = activeForm.Items["4"];
                    item.Focus();
                    item.ItemValue = bpCode;
                }
                #endregion
            }
            // No Business Partner found on the active document...
            else
            {
                // Unlike the supplier and customer branches, the empty case asks the user which
                // side to open.
                int option = Connection.SboApplication.MessageBox(Translation.ChooseType, 1, SboTranslation.Sale, SboTranslation.Purchase, SboTranslation.Cancel);
                switch (option)
                {
                    case 1:
                        {
                            Connection.SboApplication.ActivateMenuItem("2050");
                            break;
                        }
                    case 2:
                        {
                            Connection.SboApplication.ActivateMenuItem("2305");
                            break;
                        }
                    case 3:
                        {
                            break;
                        }
                }
            }
		}

		/// <summary>
		/// Execute the Opportunity Document.
		/// </summary>
		/// <param name="eventForm">The form that controls the execution of the method.</param>
		public static void ExecuteOpportunity(B1Form eventForm)
		{
            string bpCode;
            string bpType;
            GetBpCodeAndType(eventForm, out bpCode, out bpType);
            // Check if a Business Partner was chosen...
            if (bpCode != string.Empty)
            {
                #region Element Is Customer
                if (bpType == "C" || bpType == "L")
                {
                    Connection.SboApplication.ActivateMenuItem("2566");

                    // Find the Business Partner Code field on the activated form...
                    B1Form activeForm = B1Form.ActiveForm;
                    // On this form the partner field has a different item id from the sales and
                    // purchase documents.
                    B1Item item = activeForm.Items["9"];
                    item.Focus();
                    item.ItemValue = bpCode;
                }
                #endregion
                #region Element Is Supplier
                else if (bpType == "S")
                {
                    // For a supplier the same menu opens as for a customer. The partner is filled
                    // only when the version check passes; otherwise the form stays empty.
                    Connection.SboApplication.ActivateMenuItem("2566");

                    if (SboVersion.IsSupplierOnOpportunitySupported())
                    {
                        B1Form activeForm = B1Form.ActiveForm;
                        // Item "234000003" is focused before the partner field, so the form is
                        // switched before the code is written. Without this step the code would
                        // land in the customer context.
                        activeForm.Items["234000003"].Focus();

                        // Find the Business Partner Code field on the activated form...
                        B1Item item = activeForm.Items["9"];
                        item.Focus();
                        item.ItemValue = bpCode;
                    }
                }
                #endregion
            }
            // No Business Partner found on the active document...
            else
            {
                // Without a partner the form opens blank and no sales/purchase prompt is shown.
                Connection.SboApplication.ActivateMenuItem("2566");
            }
		}

		/// <summary>
		/// Execute the Service Call Document.
		/// </summary>
		/// <param name="eventForm">The form that controls the execution of the method.</param>
		public static void ExecuteServiceCall(B1Form eventForm)
		{
            string bpCode;
            string bpType;
            GetBpCodeAndType(eventForm, out bpCode, out bpType);
            //Check if a Business Partner was chosen...
            if (bpCode != string.Empty)
            {
                #region Element Is Customer
                if (bpType == "C" || bpType == "L")
                {
                    Connection.SboApplication.ActivateMenuItem("3587");

                    // Find the Business Partner Code field on the activated form...
                    B1Form activeForm = B1Form.ActiveForm;
                    // On this form the partner field is item "14".
                    B1Item item = activeForm.Items["14"];
                    item.Focus();
                    item.ItemValue = bpCode;
                }
                #endregion
                #region Element Is Supplier
                else if (bpType == "S")
                {
                    // A supplier opens the same menu as a customer and is filled only when the
                    // version check passes.
                    Connection.SboApplication.ActivateMenuItem("3587");

                    if (SboVersion.IsSupplierOnServiceCallSupported())
                    {
                        B1Form activeForm = B1Form.ActiveForm;
                        // Item "234000153" is focused first, for the same reason as on the
                        // opportunity form.
                        activeForm.Items["234000153"].Focus();

                        // Find the Business Partner Code field on the activated form...
                        B1Item item = activeForm.Items["14"];
                        item.Focus();
                        item.ItemValue = bpCode;
                    }
                }
                #endregion
            }
            // No Business Partner found on the active document...
            else
            {
                Connection.SboApplication.ActivateMenuItem("3587");
            }
		}

		/// <summary>
		/// Execute the Bank In Document.
		/// </summary>
		/// <param name="eventForm">The form that controls the execution of the method.</param>
		public static void ExecuteBankIn(B1Form eventForm)
		{
            string bpCode;
            string bpType;
            GetBpCodeAndType(eventForm, out bpCode, out bpType);
            // Check if a Business Partner was chosen...
            if (bpCode != string.Empty)
            {
                // Only "C" and "S" are pre-filled. A lead or an unknown type opens the same menu
                // without a partner.
                if (bpType == "C" || bpType == "S")
                {
                    Connection.SboApplication.ActivateMenuItem("2817");

                    B1Form activeForm = B1Form.ActiveForm;
                    // The option button is selected before the code is written, so the partner
                    // field uses the matching side when the value is entered.
                    if (bpType == "C")
                    {
                        activeForm.OptionBtns["56"].Selected = true;
                    }
                    if (bpType == "S")
                    {
                        activeForm.OptionBtns["57"].Selected = true;
                    }

                    // Find the Business Partner Code field on the activated form...
                    B1Item item = activeForm.Items["5"];
                    item.Focus();
                    item.ItemValue = bpCode;
                }
                else
                {
                    Connection.SboApplication.ActivateMenuItem("2817");
                }
            }
            // No Business Partner found on the active document...
            else
            {
                Connection.SboApplication.ActivateMenuItem("2817");
            }
		}

		/// <summary>
		/// Execute the Bank Out Document.
		/// </summary>
		/// <param name="eventForm">The form that controls the execution of the method.</param>
		public static void ExecuteBankOut(B1Form eventForm)
		{
            string bpCode;
            string bpType;
            GetBpCodeAndType(eventForm, out bpCode, out bpType);
            // Check if a Business Partner was chosen...
            if (bpCode != string.Empty)
            {
                // Business Partner is Customer or Supplier...
                if (bpType == "C" || bpType == "S")
                {
                    // The order is the same as in ExecuteBankIn: open the menu, select the side's
                    // option button, then write the code.
                    Connection.SboApplication.ActivateMenuItem("2818");
                    B1Form activeForm = B1Form.ActiveForm;
                    if (bpType == "C")
                    {
                        activeForm.OptionBtns["56"].Selected = true;
                    }
                    if (bpType == "S")
                    {
                        activeForm.OptionBtns["57"].Selected = true;
                    }

                    // Find the Business Partner Code field on the activated form...
                    B1Item item = activeForm.Items["5"];
                    item.Focus();
                    item.ItemValue = bpCode;
                }
                else
                {
                    Connection.SboApplication.ActivateMenuItem("2818");
                }
            }
            // No Business Partner found on the active document...
            else
            {
                Connection.SboApplication.ActivateMenuItem("2818");
            }
		}

		/// <summary>
		/// Execute the Posting Periods.
		/// </summary>
		public static void ExecutePostingPeriod()
		{
			B1MenuItem.ActivateMenuItem(FormType.Administration.SystemInitialization.PostingPeriods);
		}

		/// <summary>
		/// Execute the Reconciliation.
		/// </summary>
		/// <param name="eventForm">The form that controls the execution of the method.</param>
		public static void ExecuteReconciliation(B1Form eventForm)
		{
            string bpCode;
            string bpType;
            GetBpCodeAndType(eventForm, out bpCode, out bpType);
            // Check if a Business Partner was chosen...
            if (bpType != "L" && bpCode != string.Empty)
            {
                // Activate the default document...
                B1MenuItem.ActivateMenuItem("9459");

                // Find the Business Partner Code field on the activated form...
                B1Form activeForm = B1Form.ActiveForm;
                // This form is filled through ValueAsString on an edit text, without focusing it
                // first.
                activeForm.EditTexts["120000008"].ValueAsString = bpCode;
                return;
            }
            // No Business Partner found on the active document...
            else
            {
                B1MenuItem.ActivateMenuItem("9459");
            }
		}

		public static void ExecuteGoodReceipt(B1Form eventForm)
		{
            string itemCode;
            GetItemCode(eventForm, out itemCode);
            // Check if a ItemCode was chosen...
            if (itemCode != string.Empty)
            {
                // Activate the default document...
                B1MenuItem.ActivateMenuItem("3078");

                // Fill the item code in the first row of the activated form...
                B1Form activeForm = B1Form.ActiveForm;
                B1Matrix matrix = activeForm.Matrixes["13"];
                // Row indexes are 1-based, so this writes the first row of the lines matrix.
                matrix.Columns["1"].SetValue(1, itemCode);
                return;
            }
            // No ItemCode found on the active document...
            else
            {
                B1MenuItem.ActivateMenuItem("3078");
            }
		}

		public static void ExecuteInventoryTransfer(B1Form eventForm)
		{
            string itemCode;
            GetItemCode(eventForm, out itemCode);
            // Check if a ItemCode was chosen...
            if (itemCode != string.Empty)
            {
                // Activate the default document...
                B1MenuItem.ActivateMenuItem("3080");

                // Fill the item code in the first row of the activated form...
                B1Form activeForm = B1Form.ActiveForm;
                B1Matrix matrix = activeForm.Matrixes["23"];
                matrix.Columns["1"].SetValue(1, itemCode);
                // After the item is set, focus moves to another column in the same row. The focus
                // is not changed in the goods receipt and goods issue methods.
                matrix.Columns["5"].Focus(1);
                return;
            }
            //No ItemCode found on the active document...
            else
            {
                B1MenuItem.ActivateMenuItem("3080");
            }
		}

		public static void ExecuteDiscountGroups(B1Form eventForm)
		{
            string bpCode;
            string bpType;
            GetBpCodeAndType(eventForm, out bpCode, out bpType);
            // This menu opens before the partner check, so the form appears even when no partner
            // is found.
            Connection.SboApplication.ActivateMenuItem("11780");

            //Check if a Business Partner was chosen...
            if (bpCode != string.Empty)
            {
                // This reference is taken once, before any mode change below. The else branch then
                // reuses it after the menu switch.
                B1Form activeForm = B1Form.ActiveForm;
                B1Item item = activeForm.Items["10"];
                
                //Check if the business partner is active..
                if (MasterDataLogic.IsBusinessPartnerActive(bpCode))
                {
                    item.ItemValue = bpCode;
                    item.Focus();
                    Connection.SboApplication.SendKeys("{TAB}");
                }
                else
                {
                    //else, find the business partner in find mode and select it
                    B1MenuItem.ActivateMenuItem("1281");
                    
                    activeForm.ComboBoxes["1470000038"].ItemValue = "S";
                    // The combo box is set to "S" before the code is entered and the search is run
                    // with button "1".
                    item.ItemValue = bpCode;
                    activeForm.Buttons["1"].Click();
                }
            }
		}

		public static void ExecuteGoodsIssue(B1Form eventForm)
		{
            string itemCode;
            GetItemCode(eventForm, out itemCode);
            // Check if a ItemCode was chosen...
            if (itemCode != string.Empty)
            {
                // Activate the default document...
                B1MenuItem.ActivateMenuItem("3079");

                // Fill the item code in the first row of the activated form...
                B1Form activeForm = B1Form.ActiveForm;
                B1Matrix matrix = activeForm.Matrixes["13"];
                // This writes the first row, the same as in the goods receipt method.
                matrix.Columns["1"].SetValue(1, itemCode);
                return;
            }
            // No ItemCode found on the active document...
            else
            {
                B1MenuItem.ActivateMenuItem("3079");
            }
		}

		public static void ExecuteLastPricesReport(B1Form eventForm)
		{
            string itemCode;
            // Both lookups run every time. The item code wins, and the partner is used only when
            // no item code is found.
            GetItemCode(eventForm, out itemCode);
            string bpCode;
            string bpType;
            GetBpCodeAndType(eventForm, out bpCode, out bpType);
            // Check if a ItemCode was chosen...
            if (itemCode != string.Empty)
            {
                // Activate the default document...
                B1MenuItem.ActivateMenuItem("1713");

                // Find the Item Code field on the activated form...
                B1Form activeForm = B1Form.ActiveForm;
                // This checkbox is cleared before the item code is written into field "4".
                activeForm.CheckBoxes["22"].Checked = false;
                activeForm.Items["4"].ItemValue = itemCode;
                activeForm.Items["1"].Focus();
                return;
            }
            // No ItemCode found on the active document...
            else
            {
                if (bpCode != string.Empty)
                {
                    // Activate the default document...
                    B1MenuItem.ActivateMenuItem("1713");

                    // Find the Business Partner Code field on the activated form...
                    B1Form activeForm = B1Form.ActiveForm;
                    // The partner goes into field "3", and focus moves to the item field "4".
                    activeForm.Items["3"].ItemValue = bpCode;
                    activeForm.Items["4"].Focus();
                    return;
                }
                else
                {
                    B1MenuItem.ActivateMenuItem("1713");
                }
            }
		}

		public static void ExecuteSpecialPrices(B1Form eventForm)
		{
            string bpCode;
            string bpType;
            GetBpCodeAndType(eventForm, out bpCode, out bpType);
            // This menu opens before the check, so the form always appears.
            B1MenuItem.ActivateMenuItem("11777");

            //Check if a Business Partner was chosen...
            if (bpCode != string.Empty)
            {
                // The active check runs before the form reference is taken. The else branch
                // switches to find mode and still reuses this same reference.
                bool isBpActive = MasterDataLogic.IsBusinessPartnerActive(bpCode);
                B1Form activeForm = B1Form.ActiveForm;
                B1Item item = activeForm.Items["5"];
                if (isBpActive)
                {
                    item.ItemValue = bpCode;
                    item.Focus();
                    Connection.SboApplication.SendKeys("{TAB}");
                }
                else
                {
                    //else, find the business partner in find mode and select it
                    B1MenuItem.ActivateMenuItem("1281");
                    item.ItemValue = bpCode;
                    activeForm.Buttons["1"].Click();
                }
            }
		}

		/// <summary>
		/// Execute the Ageing.
		/// </summary>
		public static void ExecuteAgeing(B1Form eventForm)
		{
            string bpCode;
            string bpType;
            GetBpCodeAndType(eventForm, out bpCode, out bpType);
            // Check if a Business Partner was chosen...
            if (bpCode != string.Empty)
            {
                // Activate the default document...
                if (bpType == "C")
                {
                    Connection.SboApplication.ActivateMenuItem("4098");
                    B1Form activeForm = B1Form.ActiveForm;
                    activeForm.Items["10000004"].ItemValue = bpCode;
                    activeForm.Items["10000006"].ItemValue = bpCode;
                    return;
                }
                else if (bpType == "S")
                {
                    Connection.SboApplication.ActivateMenuItem("4099");
                    B1Form activeForm = B1Form.ActiveForm;
                    activeForm.Items["10000004"].ItemValue = bpCode;
                    activeForm.Items["10000006"].ItemValue = bpCode;
                    return;
                }
            }
            // No Business Partner found on the active document...
            else
            {
                // With no partner found, the customer ageing menu opens by default.
                Connection.SboApplication.ActivateMenuItem("4098");
            }
		}

		/// <summary>
		/// Execute the Activity.
		/// </summary>
		public static void ExecuteActivity(B1Form eventForm)
		{
            // Check if form is a Sales or Purchase Document and open activity from there
            if (FormType.IsSalesOrPurchaseDocument(eventForm.TypeEx))
            {
                B1MenuItem.ActivateMenuItem("5904");
                return;
            }

            string bpCode;
            string bpType;
            GetBpCodeAndType(eventForm, out bpCode, out bpType);

            // Activate the default document...
            Connection.SboApplication.ActivateMenuItem("2563");

            // Find the Business Partner Code field on the activated form...
            B1Form activeForm = B1Form.ActiveForm;
            // This value is written even when the code is empty, so an empty value lands in field
            // "9".
            activeForm.Items["9"].ItemValue = bpCode;
		}

		public static void ExecuteBlanketAgreement(B1Form eventForm)
		{
            string bpCode;
            string bpType;
            GetBpCodeAndType(eventForm, out bpCode, out bpType);
            // Check if a Business Partner was chosen...
            if (bpCode != string.Empty)
            {
                // Leads open the sales agreement.
                if (bpType == "C" || bpType == "L")
                {
                    // Activate the default Blanket Agreement document...
                    Connection.SboApplication.ActivateMenuItem("2705");

                    // Find the Business Partner Code field on the activated form...
                    B1Form activeForm = B1Form.ActiveForm;
                    // This reference is taken before the second menu activation, so the item is
                    // looked up on the agreement form after its mode has changed.
                    B1MenuItem.ActivateMenuItem("1282");
                    B1Item item = activeForm.Items[SBO.ID.FormItems.SalesBlanketAgreement.EditText.BpCode];
                    item.Focus();
                    item.ItemValue = bpCode;
                }
                else if (bpType == "S")
                {
                    // Activate the default Blanket Agreement document...
                    Connection.SboApplication.ActivateMenuItem("39722");

                    // Find the Business Partner Code field on the activated form...
                    B1Form activeForm = B1Form.ActiveForm;
                    // The order is the same as on the sales side, using the purchase field id.
                    B1MenuItem.ActivateMenuItem("1282");
                    B1Item item = activeForm.Items[SBO.ID.FormItems.PurchaseBlanketAgreement.EditText.BpCode];
                    item.Focus();
                    item.ItemValue = bpCode;
                }
            }
            // No Business Partner found on the active document...
            else
            {
                // With no partner, the user picks the side. Cancel opens nothing.
                int option = Connection.SboApplication.MessageBox(Translation.ChooseType, 1, SboTranslation.Sale, SboTranslation.Purchase, SboTranslation.Cancel);
                switch (option)
                {
                    case 1:
                        {
                            Connection.SboApplication.ActivateMenuItem("2705");
                            break;
                        }
                    case 2:
                        {
                            Connection.SboApplication.ActivateMenuItem("39722");
                            break;
                        }
                    case 3:
                        {
                            break;
                        }
                }
            }
		}

		/// <summary>
		/// Execute the Down Payment.
		/// </summary>
		public static void ExecuteDownPayment(B1Form eventForm)
		{
            string bpCode;
            string bpType;
            GetBpCodeAndType(eventForm, out bpCode, out bpType);

            // Check if a Business Partner was chosen...
            if (bpCode != string.Empty)
            {
                #region Element Is Customer
                // Leads are treated as customers, and a non-empty type that is not "C", "L" or "S"
                // opens nothing.
                if (bpType == "C" || bpType == "L")
                {
                    Connection.SboApplication.ActivateMenuItem("2071");

                    // Find the Business Partner Code field on the activated form...
                    B1Form activeForm = B1Form.ActiveForm;
                    B1Item item = activeForm.Items["4"];
                    item.Focus();
                    item.ItemValue = bpCode;
                }
                #endregion
                #region Element Is Supplier
                else if (bpType == "S")
                {
                    Connection.SboApplication.ActivateMenuItem("2317");

                    // Find the Business Partner Code field on the activated form...
                    B1Form activeForm = B1Form.ActiveForm;
                    B1Item item = activeForm.Items["4"];
                    item.Focus();
                    item.ItemValue = bpCode;
                }
                #endregion
            }
            // No Business Partner found on the active document...
            else
            {
                // The same three-button prompt is used as in the other methods. Only 1 and 2 open
                // a form.
                int option = Connection.SboApplication.MessageBox(Translation.ChooseType, 1, SboTranslation.Sale, SboTranslation.Purchase, SboTranslation.Cancel);
                switch (option)
                {
                    case 1:
                        {
                            Connection.SboApplication.ActivateMenuItem("2071");
                            break;
                        }
                    case 2:
                        {
                            Connection.SboApplication.ActivateMenuItem("2317");
                            break;
                        }
                    case 3:
                        {
                            break;
                        }
                }
            }
		}
	}
}
