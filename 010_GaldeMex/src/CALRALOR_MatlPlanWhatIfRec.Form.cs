/*
 * Builds the What If Order Recommendations window for SAP Business One through the UI API. It
 * creates a fixed-size form, lets AddDataSource and AddChooseFromList prepare the sources, and
 * then adds a header row of item, warehouse, quantity, due-date and shortage filters, a
 * recommendations matrix, four buttons and hidden document link fields. Header controls bind to
 * user data source aliases, and matrix columns bind to columns of the data table named OrdRec, so
 * those sources must exist on the form before the items that use them. The finished form is left
 * in _form for the rest of the partial class.
 */
using System;

namespace GaldeMex
{
    public partial class CALRALOR_MatlPlanWhatIfRec
    {
        /// <summary>
        /// Creates and lays out the whole form in one pass. Exceptions are caught below and not
        /// rethrown, so a failure after AddEx leaves _form holding a partly built form and the
        /// caller carries on.
        /// </summary>
        private void CreateForm()
        {
            // The wrappers are declared outside the try so the finally block can reach them,
            // whichever step fails.
            SAPbouiCOM.FormCreationParams creationPackage = null;
            SAPbouiCOM.Item oItem = null;
            SAPbouiCOM.Matrix matrix = null;
            SAPbouiCOM.Columns colHeaders = null;
            SAPbouiCOM.Column colCtrl = null;
            SAPbouiCOM.StaticText staticText = null;
            SAPbouiCOM.EditText editText = null;
            SAPbouiCOM.ComboBox comboBox = null;
            SAPbouiCOM.CheckBox checkBox = null;
            SAPbouiCOM.LinkedButton linkedButton = null;
            SAPbouiCOM.Button btnControl = null;

            try
            {
                // Forms.AddEx builds the form from these creation parameters. A fixed border keeps
                // the user from resizing the form, so the absolute Left, Top and Width values used
                // below keep their meaning.
                creationPackage = (SAPbouiCOM.FormCreationParams)(_sboApplication.CreateObject(SAPbouiCOM.BoCreatableObjectType.cot_FormCreationParams));
                creationPackage.BorderStyle = SAPbouiCOM.BoFormBorderStyle.fbs_Fixed;
                // The UniqueID is whatever GetNewFormUid returns for this form type, while
                // FormType is the shared _FORM_TYPE constant. Every instance therefore carries the
                // same type and its own ID.
                creationPackage.UniqueID = _calsaZo.GetNewFormUid(_FORM_TYPE);
                creationPackage.FormType = _FORM_TYPE;
                _form = _sboApplication.Forms.AddEx(creationPackage);
                _form.Title = "AMMP What If Order Recommendations";
                _form.Width = 900;
                _form.Height = 505;
                _form.Top = 10;
                _form.Left = 350;
                // With AutoManaged off, SAP does not enable or disable items by form mode, so the
                // Enabled and Editable settings below stay in force. The form starts in OK mode,
                // and AffectsFormMode = false on the inputs keeps edits from moving it out of that
                // mode.
                _form.AutoManaged = false;
                _form.Mode = SAPbouiCOM.BoFormMode.fm_OK_MODE;

                // The items below refer by name to user data sources, the OrdRec data table and
                // the choose-from-list CFLOITM. The UI API raises an error when a binding names
                // something the form lacks, so these two setup calls must come before any item is
                // added.
                AddDataSource();
                AddChooseFromList();

                // Header row: all of these controls sit at Top 10, and the shortage flag sits on a
                // second line at Top 25. Each input's LinkTo names the label or control it belongs
                // with.
                oItem = _form.Items.Add("lblItemCd", SAPbouiCOM.BoFormItemTypes.it_STATIC);
                oItem.Height = 14;
                oItem.Left = 10;
                oItem.Width = 65;
                oItem.Top = 10;
                staticText = (SAPbouiCOM.StaticText)oItem.Specific;
                staticText.Caption = "Item Code";
                ReleaseComObject(staticText);
                ReleaseComObject(oItem);

                // The empty table name in SetBound means a user data source, here U_ItemCd, not a
                // database table. Choosing from CFLOITM copies the chosen record's ItemCode field
                // into this edit.
                oItem = _form.Items.Add("txtItemCd", SAPbouiCOM.BoFormItemTypes.it_EDIT);
                oItem.Height = 14;
                oItem.Left = 90;
                oItem.Width = 100;
                oItem.Top = 10;
                oItem.LinkTo = "lblItemCd";
                oItem.DisplayDesc = true;
                // Typing a filter value leaves the form in the OK mode set above instead of
                // switching it to Update mode.
                oItem.AffectsFormMode = false;
                editText = (SAPbouiCOM.EditText)oItem.Specific;
                editText.DataBind.SetBound(true, "", "U_ItemCd");
                editText.ChooseFromListUID = "CFLOITM";
                editText.ChooseFromListAlias = "ItemCode";
                ReleaseComObject(editText);
                ReleaseComObject(oItem);

                // The link arrow fills the gap between the label and the edit: the label runs from
                // Left 10 for 65 to end at 75, the arrow is 15 wide, and 75 + 15 = 90, where the
                // edit starts. LinkTo names the edit whose value picks the item master record to
                // open.
                oItem = _form.Items.Add("lnkItem", SAPbouiCOM.BoFormItemTypes.it_LINKED_BUTTON);
                oItem.Height = 14;
                oItem.Left = 75;
                oItem.Top = 10;
                oItem.Width = 15;
                oItem.LinkTo = "txtItemCd";
                linkedButton = (SAPbouiCOM.LinkedButton)oItem.Specific;
                linkedButton.LinkedObject = SAPbouiCOM.BoLinkedObject.lf_Items;
                ReleaseComObject(linkedButton);
                ReleaseComObject(oItem);

                // Display-only item name: it is disabled and bound to U_ItemNm, so it shows
                // whatever value is placed in that data source.
                oItem = _form.Items.Add("txtItemNm", SAPbouiCOM.BoFormItemTypes.it_EDIT);
                oItem.Height = 14;
                oItem.Left = 195;
                oItem.Top = 10;
                oItem.Width = 200;
                oItem.LinkTo = "txtItemCd";
                oItem.AffectsFormMode = false;
                oItem.Enabled = false;
                editText = (SAPbouiCOM.EditText)oItem.Specific;
                editText.DataBind.SetBound(true, "", "U_ItemNm");

                oItem = _form.Items.Add("lblWhse", SAPbouiCOM.BoFormItemTypes.it_STATIC);
                oItem.Height = 14;
                oItem.Left = 405;
                oItem.Width = 60;
                oItem.Top = 10;
                oItem.LinkTo = "txtItemCd";
                staticText = (SAPbouiCOM.StaticText)oItem.Specific;
                staticText.Caption = "Warehouse";
                ReleaseComObject(staticText);
                ReleaseComObject(oItem);

                // The warehouse combo is bound to U_Whse. No valid values are added here, so its
                // list stays empty until something fills it.
                oItem = _form.Items.Add("cmbWhse", SAPbouiCOM.BoFormItemTypes.it_COMBO_BOX);
                oItem.Height = 14;
                oItem.Left = 470;
                oItem.Width = 80;
                oItem.Top = 10;
                oItem.LinkTo = "lblWhse";
                oItem.AffectsFormMode = false;
                comboBox = (SAPbouiCOM.ComboBox)oItem.Specific;
                comboBox.DataBind.SetBound(true, "", "U_Whse");
                ReleaseComObject(comboBox);
                ReleaseComObject(oItem);

                oItem = _form.Items.Add("lblQty", SAPbouiCOM.BoFormItemTypes.it_STATIC);
                oItem.Height = 14;
                oItem.Left = 560;
                oItem.Width = 50;
                oItem.Top = 10;
                oItem.LinkTo = "cmbWhse";
                staticText = (SAPbouiCOM.StaticText)oItem.Specific;
                staticText.Caption = "Quantity";
                ReleaseComObject(staticText);
                ReleaseComObject(oItem);

                // Quantity filter bound to U_Qty; like the other header inputs, changing it does
                // not alter the form mode.
                oItem = _form.Items.Add("txtQty", SAPbouiCOM.BoFormItemTypes.it_EDIT);
                oItem.Height = 14;
                oItem.Left = 610;
                oItem.Width = 80;
                oItem.Top = 10;
                oItem.LinkTo = "lblQty";
                oItem.AffectsFormMode = false;
                editText = (SAPbouiCOM.EditText)oItem.Specific;
                editText.DataBind.SetBound(true, "", "U_Qty");
                ReleaseComObject(editText);
                ReleaseComObject(oItem);

                oItem = _form.Items.Add("lblDueDate", SAPbouiCOM.BoFormItemTypes.it_STATIC);
                oItem.Height = 14;
                oItem.Left = 700;
                oItem.Width = 50;
                oItem.Top = 10;
                oItem.LinkTo = "txtQty";
                staticText = (SAPbouiCOM.StaticText)oItem.Specific;
                staticText.Caption = "Due Date";
                ReleaseComObject(staticText);
                ReleaseComObject(oItem);

                // Due date filter bound to U_DueDate, placed at Left 755, right after its label at
                // 700.
                oItem = _form.Items.Add("txtDueDate", SAPbouiCOM.BoFormItemTypes.it_EDIT);
                oItem.Height = 14;
                oItem.Left = 755;
                oItem.Width = 80;
                oItem.Top = 10;
                oItem.LinkTo = "lblDueDate";
                oItem.AffectsFormMode = false;
                editText = (SAPbouiCOM.EditText)oItem.Specific;
                editText.DataBind.SetBound(true, "", "U_DueDate");
                ReleaseComObject(editText);
                ReleaseComObject(oItem);

                // The label spans Left 700 to 820 and the checkbox starts at 820, so both sit
                // flush on the line under the due-date field.
                oItem = _form.Items.Add("lblShort", SAPbouiCOM.BoFormItemTypes.it_STATIC);
                oItem.Height = 14;
                oItem.Left = 700;
                oItem.Width = 120;
                oItem.Top = 25;
                oItem.LinkTo = "txtDueDate";
                staticText = (SAPbouiCOM.StaticText)oItem.Specific;
                staticText.Caption = "Shortages Only";
                ReleaseComObject(staticText);
                ReleaseComObject(oItem);

                oItem = _form.Items.Add("txtShort", SAPbouiCOM.BoFormItemTypes.it_CHECK_BOX);
                oItem.Height = 14;
                oItem.Left = 820;
                oItem.Width = 15;
                oItem.Top = 25;
                oItem.LinkTo = "lblDueDate";
                oItem.AffectsFormMode = false;
                checkBox = (SAPbouiCOM.CheckBox)oItem.Specific;
                // The checkbox writes its checked or unchecked value into U_Short.
                checkBox.DataBind.SetBound(true, "", "U_Short");
                ReleaseComObject(checkBox);
                ReleaseComObject(oItem);

                // Order Recommendations matrix
                oItem = _form.Items.Add("mtxOrdRec", SAPbouiCOM.BoFormItemTypes.it_MATRIX);
                // The matrix spans Left 10 to 885 inside the 900-wide form and Top 50 to 435. That
                // leaves a 10-pixel gap above the button row at Top 445.
                oItem.Left = 10;
                oItem.Height = 385;
                oItem.Top = 50;
                oItem.Width = 875;
                oItem.AffectsFormMode = false;

                matrix = (SAPbouiCOM.Matrix)oItem.Specific;
                // ms_Auto leaves row selection on click to SAP.
                matrix.SelectionMode = SAPbouiCOM.BoMatrixSelect.ms_Auto;

                colHeaders = matrix.Columns;

                // Each DataBind.Bind call takes a data table UID and a column name. The second
                // argument in every column below must match a column of OrdRec exactly. Event
                // handlers see the column UIDs such as clHash, not those names.
                colCtrl = colHeaders.Add("clHash", SAPbouiCOM.BoFormItemTypes.it_EDIT);
                colCtrl.Editable = false;
                colCtrl.TitleObject.Caption = "#";
                colCtrl.Width = 20;
                colCtrl.AffectsFormMode = false;
                colCtrl.DataBind.Bind("OrdRec", "RowNum");
                ReleaseComObject(colCtrl);

                // A caption-less 20-wide tick column bound to OrdRec.Select. It is one of the few
                // editable columns, so the user can mark rows.
                colCtrl = colHeaders.Add("clSelect", SAPbouiCOM.BoFormItemTypes.it_CHECK_BOX);
                colCtrl.TitleObject.Caption = "";
                colCtrl.Width = 20;
                colCtrl.Editable = true;
                colCtrl.AffectsFormMode = false;
                colCtrl.DataBind.Bind("OrdRec", "Select");
                ReleaseComObject(colCtrl);

                // The supplier-type combo is editable, but no valid values are added to it here.
                colCtrl = colHeaders.Add("clSupType", SAPbouiCOM.BoFormItemTypes.it_COMBO_BOX);
                colCtrl.Editable = true;
                colCtrl.TitleObject.Caption = "SupType";
                colCtrl.Width = 60;
                colCtrl.AffectsFormMode = false;
                colCtrl.DataBind.Bind("OrdRec", "SupType");
                ReleaseComObject(colCtrl);

                // The column's ExtendedObject is its LinkedButton. Setting lf_Items makes the
                // arrow in each cell open the Items master record for that cell's value.
                colCtrl = colHeaders.Add("clItem", SAPbouiCOM.BoFormItemTypes.it_LINKED_BUTTON);
                colCtrl.Editable = false;
                colCtrl.TitleObject.Caption = "Item";
                colCtrl.Width = 100;
                colCtrl.AffectsFormMode = false;
                colCtrl.DataBind.Bind("OrdRec", "Item");
                linkedButton = (SAPbouiCOM.LinkedButton)colCtrl.ExtendedObject;
                linkedButton.LinkedObject = SAPbouiCOM.BoLinkedObject.lf_Items;
                ReleaseComObject(linkedButton);
                ReleaseComObject(colCtrl);

                // A hidden second item column: invisible columns still carry their OrdRec.ItemCode
                // value for each row, so code can read it without showing the user a duplicate
                // Item column.
                colCtrl = colHeaders.Add("clItemCd", SAPbouiCOM.BoFormItemTypes.it_EDIT);
                colCtrl.Editable = false;
                colCtrl.TitleObject.Caption = "Item";
                colCtrl.Width = 100;
                colCtrl.Visible = false;
                colCtrl.AffectsFormMode = false;
                colCtrl.DataBind.Bind("OrdRec", "ItemCode");
                ReleaseComObject(colCtrl);

                colCtrl = colHeaders.Add("clItemD", SAPbouiCOM.BoFormItemTypes.it_EDIT);
                colCtrl.Editable = false;
                colCtrl.TitleObject.Caption = "Description";
                colCtrl.Width = 100;
                colCtrl.AffectsFormMode = false;
                colCtrl.DataBind.Bind("OrdRec", "ItemName");
                ReleaseComObject(colCtrl);

                // The last Editable assignment here is false, and that is the one in effect, so
                // UOM cannot be edited.
                colCtrl = colHeaders.Add("clUom", SAPbouiCOM.BoFormItemTypes.it_EDIT);
                colCtrl.Editable = true;
                colCtrl.TitleObject.Caption = "UOM";
                colCtrl.Width = 60;
                colCtrl.Editable = false;
                colCtrl.AffectsFormMode = false;
                colCtrl.DataBind.Bind("OrdRec", "UOM");
                ReleaseComObject(colCtrl);

                // Tot Qty Req likewise ends read-only through its final Editable = false.
                // RightJustified aligns the numbers to the right.
                colCtrl = colHeaders.Add("clQty", SAPbouiCOM.BoFormItemTypes.it_EDIT);
                colCtrl.Editable = true;
                colCtrl.TitleObject.Caption = "Tot Qty Req";
                colCtrl.Width = 75;
                colCtrl.RightJustified = true;
                colCtrl.AffectsFormMode = false;
                colCtrl.Editable = false;
                colCtrl.DataBind.Bind("OrdRec", "QtyReq");
                ReleaseComObject(colCtrl);

                // Net Qty Req, bound to OrdQty, stays editable, so the user can change the
                // quantity for each row while the total requirement beside it stays fixed.
                colCtrl = colHeaders.Add("clOrdQty", SAPbouiCOM.BoFormItemTypes.it_EDIT);
                colCtrl.Editable = true;
                colCtrl.TitleObject.Caption = "Net Qty Req";
                colCtrl.Width = 75;
                colCtrl.RightJustified = true;
                colCtrl.AffectsFormMode = false;
                colCtrl.DataBind.Bind("OrdRec", "OrdQty");
                ReleaseComObject(colCtrl);

                // Per-row warehouse combo bound to OrdRec.WhsCode. It is editable, and no valid
                // values are added here.
                colCtrl = colHeaders.Add("clWhse", SAPbouiCOM.BoFormItemTypes.it_COMBO_BOX);
                colCtrl.Editable = true;
                colCtrl.TitleObject.Caption = "Whs";
                colCtrl.Width = 60;
                colCtrl.AffectsFormMode = false;
                colCtrl.DataBind.Bind("OrdRec", "WhsCode");
                ReleaseComObject(colCtrl);

                // Order By is read-only, while Due Date next to it stays editable for each row.
                colCtrl = colHeaders.Add("clOrdByDt", SAPbouiCOM.BoFormItemTypes.it_EDIT);
                colCtrl.Editable = false;
                colCtrl.TitleObject.Caption = "Order By";
                colCtrl.Width = 75;
                colCtrl.AffectsFormMode = false;
                colCtrl.DataBind.Bind("OrdRec", "OrdByDate");
                ReleaseComObject(colCtrl);

                colCtrl = colHeaders.Add("clDueDate", SAPbouiCOM.BoFormItemTypes.it_EDIT);
                colCtrl.Editable = true;
                colCtrl.TitleObject.Caption = "Due Date";
                colCtrl.Width = 75;
                colCtrl.AffectsFormMode = false;
                colCtrl.DataBind.Bind("OrdRec", "DueDate");
                ReleaseComObject(colCtrl);

                // Both lead-time columns end read-only through their final Editable = false.
                colCtrl = colHeaders.Add("clLeadT", SAPbouiCOM.BoFormItemTypes.it_EDIT);
                colCtrl.Editable = true;
                colCtrl.TitleObject.Caption = "L-T";
                colCtrl.Width = 60;
                colCtrl.RightJustified = true;
                colCtrl.Editable = false;
                colCtrl.AffectsFormMode = false;
                colCtrl.DataBind.Bind("OrdRec", "LeadTime");
                ReleaseComObject(colCtrl);

                colCtrl = colHeaders.Add("clTotLeadT", SAPbouiCOM.BoFormItemTypes.it_EDIT);
                colCtrl.Editable = true;
                colCtrl.TitleObject.Caption = "Tot L-T";
                colCtrl.Width = 60;
                colCtrl.RightJustified = true;
                colCtrl.Editable = false;
                colCtrl.AffectsFormMode = false;
                colCtrl.DataBind.Bind("OrdRec", "TotLeadTime");
                ReleaseComObject(colCtrl);

                // Per-row "Use Pref Sup?" checkbox bound to UsePrefSup. It is editable so the user
                // can toggle it on each row.
                colCtrl = colHeaders.Add("clUsePSup", SAPbouiCOM.BoFormItemTypes.it_CHECK_BOX);
                colCtrl.TitleObject.Caption = "Use Pref Sup?";
                colCtrl.Width = 60;
                colCtrl.Editable = true;
                colCtrl.AffectsFormMode = false;
                colCtrl.DataBind.Bind("OrdRec", "UsePrefSup");
                ReleaseComObject(colCtrl);

                // The vendor column is editable, and its arrow opens the business partner master
                // for the code in the cell. The vendor name column after it is read-only.
                colCtrl = colHeaders.Add("clCardCd", SAPbouiCOM.BoFormItemTypes.it_LINKED_BUTTON);
                colCtrl.Editable = true;
                colCtrl.TitleObject.Caption = "Vendor";
                colCtrl.Width = 75;
                colCtrl.AffectsFormMode = false;
                colCtrl.DataBind.Bind("OrdRec", "CardCode");
                linkedButton = (SAPbouiCOM.LinkedButton)colCtrl.ExtendedObject;
                linkedButton.LinkedObject = SAPbouiCOM.BoLinkedObject.lf_BusinessPartner;
                ReleaseComObject(linkedButton);
                ReleaseComObject(colCtrl);

                colCtrl = colHeaders.Add("clCardNm", SAPbouiCOM.BoFormItemTypes.it_EDIT);
                colCtrl.Editable = false;
                colCtrl.TitleObject.Caption = "Vendor Name";
                colCtrl.Width = 75;
                colCtrl.AffectsFormMode = false;
                colCtrl.DataBind.Bind("OrdRec", "CardName");
                ReleaseComObject(colCtrl);

                // Src Whs binds to a data-table column named U_SourceWhs. This column sets no
                // AffectsFormMode, unlike its neighbours, so it keeps whatever value the UI API
                // gives it.
                colCtrl = colHeaders.Add("clSrcWhs", SAPbouiCOM.BoFormItemTypes.it_COMBO_BOX);
                colCtrl.Editable = true;
                colCtrl.TitleObject.Caption = "Src Whs";
                colCtrl.Width = 60;
                colCtrl.DataBind.Bind("OrdRec", "U_SourceWhs");
                ReleaseComObject(colCtrl);

                // Source and Inv. Item are read-only combos with DisplayDesc on, so each cell
                // shows the description of the matching valid value instead of the raw stored
                // value.
                colCtrl = colHeaders.Add("clSource", SAPbouiCOM.BoFormItemTypes.it_COMBO_BOX);
                colCtrl.Editable = false;
                colCtrl.TitleObject.Caption = "Source";
                colCtrl.Width = 75;
                colCtrl.DisplayDesc = true;
                colCtrl.AffectsFormMode = false;
                colCtrl.DataBind.Bind("OrdRec", "Source");
                ReleaseComObject(colCtrl);

                colCtrl = colHeaders.Add("clInvntItm", SAPbouiCOM.BoFormItemTypes.it_COMBO_BOX);
                colCtrl.Editable = true;
                colCtrl.TitleObject.Caption = "Inv. Item";
                colCtrl.Width = 60;
                colCtrl.Editable = false;
                colCtrl.DisplayDesc = true;
                colCtrl.AffectsFormMode = false;
                colCtrl.DataBind.Bind("OrdRec", "InvntItem");
                ReleaseComObject(colCtrl);

                // DocNum is a linked-button column whose LinkedObject is given as a raw number
                // cast to BoLinkedObject, not as a named member. The hidden clDocId column after
                // it carries each row's DocEntry.
                colCtrl = colHeaders.Add("clDocNum", SAPbouiCOM.BoFormItemTypes.it_LINKED_BUTTON);
                colCtrl.Editable = false;
                colCtrl.TitleObject.Caption = "DocNum";
                colCtrl.Width = 75;
                colCtrl.AffectsFormMode = false;
                colCtrl.DataBind.Bind("OrdRec", "DocNum");
                linkedButton = (SAPbouiCOM.LinkedButton)colCtrl.ExtendedObject;
                linkedButton.LinkedObject = (SAPbouiCOM.BoLinkedObject)(-1);
                ReleaseComObject(linkedButton);
                ReleaseComObject(colCtrl);

                colCtrl = colHeaders.Add("clDocId", SAPbouiCOM.BoFormItemTypes.it_EDIT);
                colCtrl.Editable = false;
                colCtrl.Visible = false;
                colCtrl.Width = 50;
                colCtrl.AffectsFormMode = false;
                colCtrl.DataBind.Bind("OrdRec", "DocEntry");
                ReleaseComObject(colCtrl);

                // Shortage is hidden but still bound, so each row's value stays available in
                // OrdRec.
                colCtrl = colHeaders.Add("clShort", SAPbouiCOM.BoFormItemTypes.it_EDIT);
                colCtrl.Editable = false;
                colCtrl.TitleObject.Caption = "Shortage";
                colCtrl.Width = 75;
                colCtrl.RightJustified = true;
                colCtrl.AffectsFormMode = false;
                colCtrl.Visible = false;
                colCtrl.DataBind.Bind("OrdRec", "Shortage");
                ReleaseComObject(colCtrl);

                // On hand, committed and on order quantities are read-only stock figures,
                // right-justified.
                colCtrl = colHeaders.Add("clOnHand", SAPbouiCOM.BoFormItemTypes.it_EDIT);
                colCtrl.Editable = false;
                colCtrl.TitleObject.Caption = "On Hand Qty";
                colCtrl.Width = 75;
                colCtrl.RightJustified = true;
                colCtrl.AffectsFormMode = false;
                colCtrl.DataBind.Bind("OrdRec", "OnHand");
                ReleaseComObject(colCtrl);

                colCtrl = colHeaders.Add("clCommit", SAPbouiCOM.BoFormItemTypes.it_EDIT);
                colCtrl.Editable = false;
                colCtrl.TitleObject.Caption = "Committed Qty";
                colCtrl.Width = 75;
                colCtrl.RightJustified = true;
                colCtrl.AffectsFormMode = false;
                colCtrl.DataBind.Bind("OrdRec", "Committed");
                ReleaseComObject(colCtrl);

                colCtrl = colHeaders.Add("clOnOrder", SAPbouiCOM.BoFormItemTypes.it_EDIT);
                colCtrl.Editable = false;
                colCtrl.TitleObject.Caption = "On Order Qty";
                colCtrl.Width = 75;
                colCtrl.RightJustified = true;
                colCtrl.AffectsFormMode = false;
                colCtrl.DataBind.Bind("OrdRec", "OnOrder");
                ReleaseComObject(colCtrl);

                // Order minimum and order multiple are shown read-only. The economic order
                // quantity after them is bound but hidden.
                colCtrl = colHeaders.Add("clOrdMin", SAPbouiCOM.BoFormItemTypes.it_EDIT);
                colCtrl.Editable = false;
                colCtrl.TitleObject.Caption = "Order Min";
                colCtrl.Width = 75;
                colCtrl.RightJustified = true;
                colCtrl.AffectsFormMode = false;
                colCtrl.DataBind.Bind("OrdRec", "MinOrdrQty");
                ReleaseComObject(colCtrl);

                colCtrl = colHeaders.Add("clOrdMult", SAPbouiCOM.BoFormItemTypes.it_EDIT);
                colCtrl.Editable = false;
                colCtrl.TitleObject.Caption = "Order Mult";
                colCtrl.Width = 75;
                colCtrl.RightJustified = true;
                colCtrl.AffectsFormMode = false;
                colCtrl.DataBind.Bind("OrdRec", "OrdrMulti");
                ReleaseComObject(colCtrl);

                colCtrl = colHeaders.Add("clEOQ", SAPbouiCOM.BoFormItemTypes.it_EDIT);
                colCtrl.Editable = false;
                colCtrl.TitleObject.Caption = "Econ Ord Qty";
                colCtrl.Width = 75;
                colCtrl.RightJustified = true;
                colCtrl.AffectsFormMode = false;
                colCtrl.Visible = false;
                colCtrl.DataBind.Bind("OrdRec", "EOQ");
                ReleaseComObject(colCtrl);

                // "Use Min?" is an editable per-row checkbox. Like Src Whs, it binds to a
                // U_-prefixed column name of OrdRec.
                colCtrl = colHeaders.Add("clUseMin", SAPbouiCOM.BoFormItemTypes.it_CHECK_BOX);
                colCtrl.TitleObject.Caption = "Use Min?";
                colCtrl.Width = 20;
                colCtrl.Editable = true;
                colCtrl.AffectsFormMode = false;
                colCtrl.DataBind.Bind("OrdRec", "U_UseMin");
                ReleaseComObject(colCtrl);

                // Purchase quantity and the minimum and maximum inventory levels are bound but
                // hidden, which keeps their per-row values in the table without using matrix
                // width.
                colCtrl = colHeaders.Add("clNumInBuy", SAPbouiCOM.BoFormItemTypes.it_EDIT);
                colCtrl.Editable = false;
                colCtrl.TitleObject.Caption = "Purch Qty";
                colCtrl.Width = 75;
                colCtrl.RightJustified = true;
                colCtrl.AffectsFormMode = false;
                colCtrl.Visible = false;
                colCtrl.DataBind.Bind("OrdRec", "NumInBuy");
                ReleaseComObject(colCtrl);

                colCtrl = colHeaders.Add("clMinLvl", SAPbouiCOM.BoFormItemTypes.it_EDIT);
                colCtrl.Editable = false;
                colCtrl.TitleObject.Caption = "Min Inv Level";
                colCtrl.Width = 75;
                colCtrl.RightJustified = true;
                colCtrl.AffectsFormMode = false;
                colCtrl.Visible = false;
                colCtrl.DataBind.Bind("OrdRec", "MinLvl");
                ReleaseComObject(colCtrl);

                colCtrl = colHeaders.Add("clMaxLvl", SAPbouiCOM.BoFormItemTypes.it_EDIT);
                colCtrl.Editable = false;
                colCtrl.TitleObject.Caption = "Max Inv Level";
                colCtrl.Width = 75;
                colCtrl.RightJustified = true;
                colCtrl.AffectsFormMode = false;
                colCtrl.Visible = false;
                colCtrl.DataBind.Bind("OrdRec", "MaxLvl");
                ReleaseComObject(colCtrl);

                // Hidden Sort column bound to OrdRec.Sort. It is the last column added.
                colCtrl = colHeaders.Add("clSort", SAPbouiCOM.BoFormItemTypes.it_EDIT);
                colCtrl.Editable = false;
                colCtrl.TitleObject.Caption = "Sort";
                colCtrl.Width = 75;
                colCtrl.Visible = false;
                colCtrl.AffectsFormMode = false;
                colCtrl.DataBind.Bind("OrdRec", "Sort");
                ReleaseComObject(colCtrl);

                // Once every column exists, the column collection, the matrix and the matrix item
                // are handed back to ReleaseComObject.
                ReleaseComObject(colHeaders);
                ReleaseComObject(matrix);
                ReleaseComObject(oItem);

                // OK
                oItem = _form.Items.Add("1", SAPbouiCOM.BoFormItemTypes.it_BUTTON);
                // In SAP Business One, item UID "1" is the standard OK button ID, which the
                // framework itself responds to; the caption only changes the label text.
                oItem.Height = 19;
                oItem.Left = 10;
                oItem.Top = 445;
                oItem.Width = 65;
                btnControl = (SAPbouiCOM.Button)oItem.Specific;
                btnControl.Caption = "Ok";
                ReleaseComObject(btnControl);

                // Cancel
                oItem = _form.Items.Add("Cancel", SAPbouiCOM.BoFormItemTypes.it_BUTTON);
                // Cancel uses its own UID instead of the standard "2", so SAP gives it no built-in
                // close behaviour. What it does rests entirely on the form's event handling.
                oItem.Height = 19;
                oItem.Left = 80;
                oItem.Top = 445;
                oItem.Width = 65;
                btnControl = (SAPbouiCOM.Button)oItem.Specific;
                btnControl.Caption = "Cancel";
                ReleaseComObject(btnControl);
                ReleaseComObject(oItem);

                // Create
                oItem = _form.Items.Add("Create", SAPbouiCOM.BoFormItemTypes.it_BUTTON);
                // The bottom-left buttons step by 70, a width of 65 plus a 5-pixel gap, which
                // gives Left 10, 80 and 150.
                oItem.Height = 19;
                oItem.Left = 150;
                oItem.Top = 445;
                oItem.Width = 65;
                btnControl = (SAPbouiCOM.Button)oItem.Specific;
                btnControl.Caption = "Create";
                ReleaseComObject(btnControl);
                ReleaseComObject(oItem);

                // Refresh
                oItem = _form.Items.Add("Refresh", SAPbouiCOM.BoFormItemTypes.it_BUTTON);
                // Refresh sits alone at the right, running from Left 805 to 870, within the
                // matrix's right edge at 885.
                oItem.Height = 19;
                oItem.Left = 805;
                oItem.Top = 445;
                oItem.Width = 65;
                btnControl = (SAPbouiCOM.Button)oItem.Specific;
                btnControl.Caption = "Refresh";
                ReleaseComObject(btnControl);
                ReleaseComObject(oItem);

                // PO
                oItem = _form.Items.Add("txtPO", SAPbouiCOM.BoFormItemTypes.it_EDIT);
                // Hidden one-pixel edit bound to U_PO. It exists only to hold the key that its
                // linked button reads.
                oItem.Height = 14;
                oItem.Left = 400;
                oItem.Top = 290;
                oItem.Width = 1;
                oItem.Enabled = false;
                oItem.Visible = false;
                oItem.LinkTo = "lnkPO";
                editText = (SAPbouiCOM.EditText)oItem.Specific;
                editText.DataBind.SetBound(true, "", "U_PO");
                ReleaseComObject(editText);
                ReleaseComObject(oItem);

                // A linked button opens the object whose key is in the item named by its LinkTo,
                // here txtPO. U_PO therefore decides which purchase order this hidden arrow would
                // open.
                oItem = _form.Items.Add("lnkPO", SAPbouiCOM.BoFormItemTypes.it_LINKED_BUTTON);
                oItem.Height = 14;
                oItem.Left = 395;
                oItem.Top = 290;
                oItem.Width = 15;
                oItem.Visible = false;
                oItem.LinkTo = "txtPO";
                linkedButton = (SAPbouiCOM.LinkedButton)oItem.Specific;
                linkedButton.LinkedObject = SAPbouiCOM.BoLinkedObject.lf_PurchaseOrder;
                ReleaseComObject(linkedButton);
                ReleaseComObject(oItem);

                // Production Order
                oItem = _form.Items.Add("txtPrdOrd", SAPbouiCOM.BoFormItemTypes.it_EDIT);
                // Same hidden pair pattern for production orders: txtPrdOrd holds the key from
                // U_PrdOrd, and lnkPrdOrd points at it with lf_ProductionOrder.
                oItem.Height = 14;
                oItem.Left = 410;
                oItem.Top = 290;
                oItem.Width = 1;
                oItem.LinkTo = "lnkPrdOrd";
                oItem.Enabled = false;
                oItem.Visible = false;
                editText = (SAPbouiCOM.EditText)oItem.Specific;
                editText.DataBind.SetBound(true, "", "U_PrdOrd");
                ReleaseComObject(editText);
                ReleaseComObject(oItem);

                oItem = _form.Items.Add("lnkPrdOrd", SAPbouiCOM.BoFormItemTypes.it_LINKED_BUTTON);
                oItem.Height = 14;
                oItem.Left = 405;
                oItem.Top = 290;
                oItem.Width = 15;
                oItem.Visible = false;
                oItem.LinkTo = "txtPrdOrd";
                linkedButton = (SAPbouiCOM.LinkedButton)oItem.Specific;
                linkedButton.LinkedObject = SAPbouiCOM.BoLinkedObject.lf_ProductionOrder;
                ReleaseComObject(linkedButton);
                ReleaseComObject(oItem);

                // Card Code
                oItem = _form.Items.Add("txtCardCd", SAPbouiCOM.BoFormItemTypes.it_EDIT);
                // Unlike the PO and production order edits, txtCardCd sets no LinkTo of its own.
                // Only lnkCardCd points at it, reading the key bound to U_CardCd.
                oItem.Height = 14;
                oItem.Left = 410;
                oItem.Top = 290;
                oItem.Width = 1;
                oItem.Enabled = false;
                oItem.Visible = false;
                editText = (SAPbouiCOM.EditText)oItem.Specific;
                editText.DataBind.SetBound(true, "", "U_CardCd");
                ReleaseComObject(editText);
                ReleaseComObject(oItem);

                oItem = _form.Items.Add("lnkCardCd", SAPbouiCOM.BoFormItemTypes.it_LINKED_BUTTON);
                oItem.Height = 14;
                oItem.Left = 405;
                oItem.Top = 290;
                oItem.Width = 15;
                oItem.Visible = false;
                oItem.LinkTo = "txtCardCd";
                linkedButton = (SAPbouiCOM.LinkedButton)oItem.Specific;
                // This link's object type is set from a raw number cast to BoLinkedObject instead
                // of a named enum member.
                linkedButton.LinkedObject = (SAPbouiCOM.BoLinkedObject)7;
                ReleaseComObject(linkedButton);
                ReleaseComObject(oItem);

            }
            catch (Exception ex)
            {
                // The label passed to HandleException is built from the runtime class name and
                // this method's name, for example "CALRALOR_MatlPlanWhatIfRec.CreateForm".
                _calsaZo.HandleException(string.Format("{0}.{1}", this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), ex);
            }
            finally
            {
                // Runs on success and on error, handing every local wrapper, including the
                // creation parameters, to ReleaseComObject. Variables that were never assigned are
                // passed in as null.
                ReleaseComObject(btnControl);
                ReleaseComObject(linkedButton);
                ReleaseComObject(checkBox);
                ReleaseComObject(comboBox);
                ReleaseComObject(editText);
                ReleaseComObject(staticText);
                ReleaseComObject(colCtrl);
                ReleaseComObject(colHeaders);
                ReleaseComObject(matrix);
                ReleaseComObject(oItem);
                ReleaseComObject(creationPackage);
            }

            // Local helper so that every release passes the same false flag to
            // _calsaZo.ReleaseComObject. Because comObject is this function's own parameter,
            // whatever the callee does to it through ref reaches only that copy, and the caller's
            // variable keeps its reference.
            void ReleaseComObject(object comObject)
            {
                _calsaZo.ReleaseComObject(ref comObject, false);
            }
        }
    }
}
