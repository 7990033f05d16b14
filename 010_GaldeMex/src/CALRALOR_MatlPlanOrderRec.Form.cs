/*
 * Builds the order recommendation window in the SAP Business One client through the UI API: a
 * fixed-size form with a header of filter fields, a matrix of recommendation rows, a row of
 * buttons and a set of hidden link fields. CreateForm creates the form, then calls AddDataSource
 * and AddChooseFromList, and only then adds the items whose bindings name data sources and
 * choose-from-lists. Header fields bind to user data sources, while most matrix columns bind to
 * columns of the OrdRec data table. Each UI API wrapper is passed to ReleaseUiObject once
 * configured, and the finally block passes every local again. A failure in AddEx clears
 * FormCreated and builds nothing.
 */
using System;
using CalsaZo;
using SAPbouiCOM;
using SAPbobsCOM;
namespace GaldeMex
{
    public partial class CALRALOR_MatlPlanOrderRec
    {
        /// <summary>
        /// Routes each UI API wrapper through _calsaZo.ReleaseComObject, so release handling lives
        /// in one place. The ref argument is this method's own parameter, so the caller's variable
        /// keeps its reference afterwards. Callers that reuse a variable overwrite it with the next
        /// item.
        /// </summary>
        private void ReleaseUiObject(object comObject)
        {
            _calsaZo.ReleaseComObject(ref comObject, false);
        }

        /// <summary>
        /// Builds the whole window in one pass. The locals start as null and are declared before
        /// the try, so the finally block can reach all of them on every exit, including the early
        /// return when AddEx fails. Items are placed by absolute pixel coordinates on a fixed
        /// border, so moving one field means checking the neighbours that share its Top and Left
        /// values.
        /// </summary>
        private void CreateForm()
        {
            SAPbouiCOM.FormCreationParams oFormCreationParams = null;
            SAPbouiCOM.Item oItem = null;
            SAPbouiCOM.Matrix oMatrix = null;
            SAPbouiCOM.Columns oColumns = null;
            SAPbouiCOM.Column oColumn = null;
            SAPbouiCOM.StaticText oStatLocText = null;
            SAPbouiCOM.EditText oEditLocText = null;
            SAPbouiCOM.ComboBox oComboLocText = null;
            SAPbouiCOM.LinkedButton oLinkedButton = null;
            SAPbouiCOM.CheckBox oCheckBox = null;
            SAPbouiCOM.Button oButton = null;
            try
            {
                // Form creation parameters are a creatable object obtained from the application
                // rather than built with new. Their properties must be filled in before AddEx
                // reads them.
                oFormCreationParams = ((SAPbouiCOM.FormCreationParams)(_sboApplication.CreateObject(SAPbouiCOM.BoCreatableObjectType.cot_FormCreationParams)));
                // A fixed border stops the user from resizing the form, which keeps the absolute
                // positions used below valid.
                oFormCreationParams.BorderStyle = SAPbouiCOM.BoFormBorderStyle.fbs_Fixed;
                // The UI API refuses to add a form whose UniqueID is already used by an open form,
                // so the ID is asked of _calsaZo.GetNewFormUid for this form type.
                oFormCreationParams.UniqueID = _calsaZo.GetNewFormUid(_FORM_TYPE);
                // FormType is the value the client reports for every instance of this window,
                // whatever UniqueID each instance gets.
                oFormCreationParams.FormType = _FORM_TYPE;

                try
                {
                    // AddEx creates the form from the parameters. If it throws, for example on a
                    // UniqueID clash, no item can be added and the method stops.
                    _form = _sboApplication.Forms.AddEx(oFormCreationParams);
                }
                catch (Exception ex)
                {
                    // This failure is reported only through FormCreated, not through
                    // HandleException. The return still runs the finally block, which releases
                    // oFormCreationParams.
                    FormCreated = false;
                    return;
                }

                _form.Title = "AMMP Order Recommendations";
                // The 900 by 520 size frames the 875-wide matrix and the button row at Top 460.
                _form.Width = 900;
                _form.Height = 520;
                // _MAX_USER_COLS is used here and throughout as a pixel value for Top and Left.
                // Its value sets the form's top, the left margin of the first header column, the
                // first header row, the matrix left edge and the Ok button's left edge, so
                // changing it shifts all of them together.
                _form.Top = _MAX_USER_COLS;
                _form.Left = 350;
                // With AutoManaged off, the client does not enable or disable items by form mode.
                // Item enablement stays as set in this method or by whatever other code changes
                // it.
                _form.AutoManaged = false;
                // The form starts in OK mode. Most items below set AffectsFormMode to false, so
                // entering filters or ticking rows leaves it in that mode.
                _form.Mode = BoFormMode.fm_OK_MODE;

                // The bindings below refer by name to user data sources, to the OrdRec data table
                // and to the CFLOCRD2 and CFLOITM choose-from-lists. The UI API accepts those
                // names only once they exist on the form, so anything that registers them has to
                // run before any item is added.
                AddDataSource();
                AddChooseFromList();

                // The header has filter fields in three label/field columns at Left
                // _MAX_USER_COLS/90, 195/325 and 460/540, plus a Sort By pair at 675/735. Its rows
                // are at Top _MAX_USER_COLS, 25, 40, 55 and 70.
                oItem = _form.Items.Add("lblSupType", BoFormItemTypes.it_STATIC);
                oItem.Height = 14;
                oItem.Left = _MAX_USER_COLS;
                oItem.Width = 80;
                oItem.Top = _MAX_USER_COLS;
                // Specific returns the type-specific wrapper for the item. It is a separate object
                // from the Item wrapper, so it is released separately.
                oStatLocText = ((SAPbouiCOM.StaticText)(oItem.Specific));
                oStatLocText.Caption = "Supply Type";
                ReleaseUiObject(oStatLocText);
                ReleaseUiObject(oItem);

                // The header combos get no valid values in this method, so their lists stay empty
                // until some other code fills them.
                oItem = _form.Items.Add("cmbSupType", BoFormItemTypes.it_COMBO_BOX);
                oItem.Height = 14;
                oItem.Left = 90;
                oItem.Width = 100;
                oItem.Top = _MAX_USER_COLS;
                // LinkTo attaches this combo to its label by UID.
                oItem.LinkTo = "lblSupType";
                // DisplayDesc makes the combo show each valid value's description instead of the
                // value itself.
                oItem.DisplayDesc = true;
                // With AffectsFormMode false, picking a value leaves the form in OK mode.
                oItem.AffectsFormMode = false;
                oComboLocText = ((SAPbouiCOM.ComboBox)(oItem.Specific));
                // Binding to the user data source U_sSupType keeps the selected value there, so
                // other code can read the filter from the data source instead of from the item.
                oComboLocText.DataBind.SetBound(true, "", "U_sSupType");
                ReleaseUiObject(oComboLocText);
                ReleaseUiObject(oItem);

                oItem = _form.Items.Add("lblItemGrp", BoFormItemTypes.it_STATIC);
                oItem.Height = 14;
                oItem.Left = _MAX_USER_COLS;
                oItem.Width = 80;
                // Header rows step by 15 pixels (25, 40, 55, 70) and the controls are 14 pixels
                // high, which leaves a one-pixel gap between rows.
                oItem.Top = 25;
                oItem.LinkTo = "cmbSupType";
                oStatLocText = ((SAPbouiCOM.StaticText)(oItem.Specific));
                oStatLocText.Caption = "Item Group";
                ReleaseUiObject(oStatLocText);
                ReleaseUiObject(oItem);

                oItem = _form.Items.Add("cmbItemGrp", BoFormItemTypes.it_COMBO_BOX);
                oItem.Height = 14;
                oItem.Left = 90;
                oItem.Width = 100;
                oItem.Top = 25;
                oItem.LinkTo = "lblItemGrp";
                oItem.AffectsFormMode = false;
                oItem.DisplayDesc = true;
                oComboLocText = ((SAPbouiCOM.ComboBox)(oItem.Specific));
                // U_sItemGrp holds the chosen item group, in the same way as the other combo
                // filters.
                oComboLocText.DataBind.SetBound(true, "", "U_sItemGrp");
                ReleaseUiObject(oComboLocText);
                ReleaseUiObject(oItem);

                oItem = _form.Items.Add("lblOrdInt", BoFormItemTypes.it_STATIC);
                oItem.Height = 14;
                oItem.Left = _MAX_USER_COLS;
                oItem.Width = 80;
                oItem.Top = 40;
                oItem.LinkTo = "lblItemGrp";
                oStatLocText = ((SAPbouiCOM.StaticText)(oItem.Specific));
                oStatLocText.Caption = "Order Interval";
                ReleaseUiObject(oStatLocText);
                ReleaseUiObject(oItem);

                oItem = _form.Items.Add("cmbOrdInt", BoFormItemTypes.it_COMBO_BOX);
                oItem.Height = 14;
                oItem.Left = 90;
                oItem.Width = 100;
                oItem.Top = 40;
                oItem.LinkTo = "lblOrdInt";
                oItem.AffectsFormMode = false;
                oItem.DisplayDesc = true;
                oComboLocText = ((SAPbouiCOM.ComboBox)(oItem.Specific));
                // U_sOrdInt holds the chosen order interval.
                oComboLocText.DataBind.SetBound(true, "", "U_sOrdInt");
                ReleaseUiObject(oComboLocText);
                ReleaseUiObject(oItem);

                oItem = _form.Items.Add("lblVendor", BoFormItemTypes.it_STATIC);
                oItem.Height = 14;
                oItem.Left = _MAX_USER_COLS;
                oItem.Width = 80;
                oItem.Top = 55;
                oItem.LinkTo = "lblOrdInt";
                oStatLocText = ((SAPbouiCOM.StaticText)(oItem.Specific));
                oStatLocText.Caption = "Vendor";
                ReleaseUiObject(oStatLocText);
                ReleaseUiObject(oItem);

                // The vendor filter is a free edit rather than a combo, so a code can be typed as
                // well as picked from a list.
                oItem = _form.Items.Add("txtVendor", BoFormItemTypes.it_EDIT);
                oItem.Height = 14;
                oItem.Left = 90;
                oItem.Width = 100;
                oItem.Top = 55;
                oItem.LinkTo = "lblVendor";
                oItem.AffectsFormMode = false;
                oEditLocText = ((SAPbouiCOM.EditText)(oItem.Specific));
                // The bound user data source U_sVendor holds the vendor filter value.
                oEditLocText.DataBind.SetBound(true, "", "U_sVendor");
                // The field opens choose-from-list CFLOCRD2, and ChooseFromListAlias CardCode
                // names the column of the listed object that this field corresponds to.
                oEditLocText.ChooseFromListUID = "CFLOCRD2";
                oEditLocText.ChooseFromListAlias = "CardCode";
                ReleaseUiObject(oEditLocText);
                ReleaseUiObject(oItem);

                // The second header column holds the order-by date range and the warehouse. Its
                // labels are 130 wide, running from 195 up to the fields at 325.
                oItem = _form.Items.Add("lblOrdBySt", BoFormItemTypes.it_STATIC);
                oItem.Height = 14;
                oItem.Left = 195;
                oItem.Width = 130;
                oItem.Top = _MAX_USER_COLS;
                oItem.LinkTo = "cmbItemGrp";
                oStatLocText = ((SAPbouiCOM.StaticText)(oItem.Specific));
                oStatLocText.Caption = "Starting  Order By Date";
                ReleaseUiObject(oStatLocText);
                ReleaseUiObject(oItem);

                // The start and end dates are plain edits bound to U_sOrdBySt and U_sOrdByDt. Any
                // date formatting comes from how those user data sources are declared, not from
                // the item.
                oItem = _form.Items.Add("txtOrdBySt", BoFormItemTypes.it_EDIT);
                oItem.Height = 14;
                oItem.Left = 325;
                oItem.Width = 80;
                oItem.Top = _MAX_USER_COLS;
                oItem.LinkTo = "lblOrdBySt";
                oItem.AffectsFormMode = false;
                oEditLocText = ((SAPbouiCOM.EditText)(oItem.Specific));
                oEditLocText.DataBind.SetBound(true, "", "U_sOrdBySt");
                ReleaseUiObject(oEditLocText);
                ReleaseUiObject(oItem);

                oItem = _form.Items.Add("lblOrdByDt", BoFormItemTypes.it_STATIC);
                oItem.Height = 14;
                oItem.Left = 195;
                oItem.Width = 130;
                oItem.Top = 25;
                oItem.LinkTo = "cmbItemGrp";
                oStatLocText = ((SAPbouiCOM.StaticText)(oItem.Specific));
                oStatLocText.Caption = "Through Order By Date";
                ReleaseUiObject(oStatLocText);
                ReleaseUiObject(oItem);

                oItem = _form.Items.Add("txtOrdByDt", BoFormItemTypes.it_EDIT);
                oItem.Height = 14;
                oItem.Left = 325;
                oItem.Width = 80;
                oItem.Top = 25;
                oItem.LinkTo = "lblOrdBySt";
                oItem.AffectsFormMode = false;
                oEditLocText = ((SAPbouiCOM.EditText)(oItem.Specific));
                oEditLocText.DataBind.SetBound(true, "", "U_sOrdByDt");
                ReleaseUiObject(oEditLocText);
                ReleaseUiObject(oItem);

                oItem = _form.Items.Add("lblWhse", BoFormItemTypes.it_STATIC);
                oItem.Height = 14;
                oItem.Left = 195;
                oItem.Width = 130;
                oItem.Top = 40;
                oItem.LinkTo = "lblOrdByDt";
                oStatLocText = ((SAPbouiCOM.StaticText)(oItem.Specific));
                oStatLocText.Caption = "Warehouse";
                ReleaseUiObject(oStatLocText);
                ReleaseUiObject(oItem);

                // The warehouse combo is 120 wide, wider than the 100 used for the other combos.
                oItem = _form.Items.Add("cmbWhse", BoFormItemTypes.it_COMBO_BOX);
                oItem.Height = 14;
                oItem.Left = 325;
                oItem.Width = 120;
                oItem.Top = 40;
                oItem.LinkTo = "lblWhse";
                oItem.AffectsFormMode = false;
                oItem.DisplayDesc = true;
                oComboLocText = ((SAPbouiCOM.ComboBox)(oItem.Specific));
                oComboLocText.DataBind.SetBound(true, "", "U_sWhse");
                ReleaseUiObject(oComboLocText);
                ReleaseUiObject(oItem);

                // The hidden From/To pair bound to U_sUdfF and U_sUdfT uses the same Left and Top
                // as the Warehouse label and combo at Top 40, and To uses the Vendor row at Top
                // 55. Showing these items while the Warehouse pair is visible would stack them on
                // the same pixels.
                oItem = _form.Items.Add("lblUdfF", BoFormItemTypes.it_STATIC);
                oItem.Height = 14;
                oItem.Left = 195;
                oItem.Width = 130;
                oItem.Top = 40;
                oItem.LinkTo = "lblWhse";
                oItem.Visible = false;
                oStatLocText = ((SAPbouiCOM.StaticText)(oItem.Specific));
                oStatLocText.Caption = "From";
                ReleaseUiObject(oStatLocText);
                ReleaseUiObject(oItem);

                // The field starts invisible and does not affect form mode. Its value lives in
                // U_sUdfF whether or not it is shown.
                oItem = _form.Items.Add("txtUdfF", BoFormItemTypes.it_EDIT);
                oItem.Height = 14;
                oItem.Left = 325;
                oItem.Width = 120;
                oItem.Top = 40;
                oItem.LinkTo = "lblUdfF";
                oItem.Visible = false;
                oItem.AffectsFormMode = false;
                oEditLocText = ((SAPbouiCOM.EditText)(oItem.Specific));
                oEditLocText.DataBind.SetBound(true, "", "U_sUdfF");
                ReleaseUiObject(oEditLocText);
                ReleaseUiObject(oItem);

                oItem = _form.Items.Add("lblUdfT", BoFormItemTypes.it_STATIC);
                oItem.Height = 14;
                oItem.Left = 195;
                oItem.Width = 130;
                oItem.Top = 55;
                oItem.LinkTo = "lblUdfF";
                oItem.Visible = false;
                oStatLocText = ((SAPbouiCOM.StaticText)(oItem.Specific));
                oStatLocText.Caption = "To";
                ReleaseUiObject(oStatLocText);
                ReleaseUiObject(oItem);

                oItem = _form.Items.Add("txtUdfT", BoFormItemTypes.it_EDIT);
                oItem.Height = 14;
                oItem.Left = 325;
                oItem.Width = 120;
                oItem.Top = 55;
                oItem.LinkTo = "lblUdfT";
                oItem.AffectsFormMode = false;
                oItem.Visible = false;
                oEditLocText = ((SAPbouiCOM.EditText)(oItem.Specific));
                oEditLocText.DataBind.SetBound(true, "", "U_sUdfT");
                ReleaseUiObject(oEditLocText);
                ReleaseUiObject(oItem);

                // The third header column holds the planner, source warehouse and item filters.
                oItem = _form.Items.Add("lblPlanner", BoFormItemTypes.it_STATIC);
                oItem.Height = 14;
                oItem.Left = 460;
                oItem.Width = 80;
                oItem.Top = _MAX_USER_COLS;
                oItem.LinkTo = "txtOrdByDt";
                oStatLocText = ((SAPbouiCOM.StaticText)(oItem.Specific));
                oStatLocText.Caption = "Planner";
                ReleaseUiObject(oStatLocText);
                ReleaseUiObject(oItem);

                oItem = _form.Items.Add("cmbPlanner", BoFormItemTypes.it_COMBO_BOX);
                oItem.Height = 14;
                oItem.Left = 540;
                oItem.Width = 100;
                oItem.Top = _MAX_USER_COLS;
                oItem.LinkTo = "lblPlanner";
                oItem.AffectsFormMode = false;
                oItem.DisplayDesc = true;
                oComboLocText = ((SAPbouiCOM.ComboBox)(oItem.Specific));
                oComboLocText.DataBind.SetBound(true, "", "U_sPlanner");
                ReleaseUiObject(oComboLocText);
                ReleaseUiObject(oItem);

                oItem = _form.Items.Add("lblSrcWhs", BoFormItemTypes.it_STATIC);
                oItem.Height = 14;
                oItem.Left = 460;
                oItem.Width = 80;
                oItem.Top = 25;
                oItem.LinkTo = "cmbPlanner";
                oStatLocText = ((SAPbouiCOM.StaticText)(oItem.Specific));
                oStatLocText.Caption = "Src Warehouse";
                ReleaseUiObject(oStatLocText);
                ReleaseUiObject(oItem);

                // U_sSrcWhs holds the source warehouse filter, separate from U_sWhse, which the
                // Warehouse combo in the second column uses.
                oItem = _form.Items.Add("cmbSrcWhs", BoFormItemTypes.it_COMBO_BOX);
                oItem.Height = 14;
                oItem.Left = 540;
                oItem.Width = 100;
                oItem.Top = 25;
                oItem.LinkTo = "lblSrcWhs";
                oItem.AffectsFormMode = false;
                oItem.DisplayDesc = true;
                oComboLocText = ((SAPbouiCOM.ComboBox)(oItem.Specific));
                oComboLocText.DataBind.SetBound(true, "", "U_sSrcWhs");
                ReleaseUiObject(oComboLocText);
                ReleaseUiObject(oItem);

                oItem = _form.Items.Add("lblItemCd", BoFormItemTypes.it_STATIC);
                oItem.Height = 14;
                oItem.Left = 460;
                oItem.Width = 80;
                oItem.Top = 40;
                oItem.LinkTo = "lblSrcWhs";
                oStatLocText = ((SAPbouiCOM.StaticText)(oItem.Specific));
                oStatLocText.Caption = "Item";
                ReleaseUiObject(oStatLocText);
                ReleaseUiObject(oItem);

                oItem = _form.Items.Add("txtItemCd", BoFormItemTypes.it_EDIT);
                oItem.Height = 14;
                oItem.Left = 540;
                oItem.Width = 100;
                oItem.Top = 40;
                oItem.LinkTo = "lblItemCd";
                oItem.AffectsFormMode = false;
                oItem.DisplayDesc = true;
                oEditLocText = ((SAPbouiCOM.EditText)(oItem.Specific));
                oEditLocText.DataBind.SetBound(true, "", "U_sItemCd");
                // The item filter uses choose-from-list CFLOITM with ItemCode as its alias, the
                // same pattern as the vendor field with CFLOCRD2.
                oEditLocText.ChooseFromListUID = "CFLOITM";
                oEditLocText.ChooseFromListAlias = "ItemCode";
                ReleaseUiObject(oEditLocText);
                ReleaseUiObject(oItem);

                // A second hidden From/To pair sits under the Item filter at Top 55 and 70. Its
                // values go to U_sUdf2F and U_sUdf2T.
                oItem = _form.Items.Add("lblUdf2F", BoFormItemTypes.it_STATIC);
                oItem.Height = 14;
                oItem.Left = 460;
                oItem.Width = 130;
                oItem.Top = 55;
                oItem.LinkTo = "lblItemCd";
                oItem.Visible = false;
                oStatLocText = ((SAPbouiCOM.StaticText)(oItem.Specific));
                oStatLocText.Caption = "From";
                ReleaseUiObject(oStatLocText);
                ReleaseUiObject(oItem);

                oItem = _form.Items.Add("txtUdf2F", BoFormItemTypes.it_EDIT);
                oItem.Height = 14;
                oItem.Left = 540;
                oItem.Width = 120;
                oItem.Top = 55;
                oItem.LinkTo = "lblUdf2F";
                oItem.Visible = false;
                oItem.AffectsFormMode = false;
                oEditLocText = ((SAPbouiCOM.EditText)(oItem.Specific));
                oEditLocText.DataBind.SetBound(true, "", "U_sUdf2F");
                ReleaseUiObject(oEditLocText);
                ReleaseUiObject(oItem);

                oItem = _form.Items.Add("lblUdf2T", BoFormItemTypes.it_STATIC);
                oItem.Height = 14;
                oItem.Left = 460;
                oItem.Width = 130;
                oItem.Top = 70;
                oItem.LinkTo = "lblUdf2F";
                oItem.Visible = false;
                oStatLocText = ((SAPbouiCOM.StaticText)(oItem.Specific));
                oStatLocText.Caption = "To";
                ReleaseUiObject(oStatLocText);
                ReleaseUiObject(oItem);

                oItem = _form.Items.Add("txtUdf2T", BoFormItemTypes.it_EDIT);
                oItem.Height = 14;
                oItem.Left = 540;
                oItem.Width = 120;
                oItem.Top = 70;
                oItem.LinkTo = "lblUdf2T";
                oItem.AffectsFormMode = false;
                oItem.Visible = false;
                oEditLocText = ((SAPbouiCOM.EditText)(oItem.Specific));
                oEditLocText.DataBind.SetBound(true, "", "U_sUdf2T");
                ReleaseUiObject(oEditLocText);
                ReleaseUiObject(oItem);

                // Sort By starts a fourth header column at Left 675. It has no LinkTo, and its
                // combo value is kept in U_sSortBy.
                oItem = _form.Items.Add("lblSortBy", BoFormItemTypes.it_STATIC);
                oItem.Height = 14;
                oItem.Left = 675;
                oItem.Width = 60;
                oItem.Top = _MAX_USER_COLS;
                oStatLocText = ((SAPbouiCOM.StaticText)(oItem.Specific));
                oStatLocText.Caption = "Sort By";
                ReleaseUiObject(oStatLocText);
                ReleaseUiObject(oItem);

                oItem = _form.Items.Add("cmbSortBy", BoFormItemTypes.it_COMBO_BOX);
                oItem.Height = 14;
                oItem.Left = 735;
                oItem.Width = 100;
                oItem.Top = _MAX_USER_COLS;
                oItem.LinkTo = "lblSortBy";
                oItem.AffectsFormMode = false;
                oItem.DisplayDesc = true;
                oComboLocText = ((SAPbouiCOM.ComboBox)(oItem.Specific));
                oComboLocText.DataBind.SetBound(true, "", "U_sSortBy");
                ReleaseUiObject(oComboLocText);
                ReleaseUiObject(oItem);

                oItem = _form.Items.Add("lblAddDet", BoFormItemTypes.it_STATIC);
                oItem.Height = 14;
                oItem.Left = 675;
                oItem.Width = 120;
                oItem.Top = 25;
                oItem.LinkTo = "lblSortBy";
                oStatLocText = ((SAPbouiCOM.StaticText)(oItem.Specific));
                oStatLocText.Caption = "Additional Details";
                ReleaseUiObject(oStatLocText);
                ReleaseUiObject(oItem);

                // The Additional Details checkbox sits at Left 820, to the right of its 120-wide
                // label.
                oItem = _form.Items.Add("chkAddDet", SAPbouiCOM.BoFormItemTypes.it_CHECK_BOX);
                oItem.Height = 14;
                oItem.Left = 820;
                oItem.Width = 15;
                oItem.Top = 25;
                oItem.LinkTo = "lblAddDet";
                oItem.AffectsFormMode = false;
                oCheckBox = ((SAPbouiCOM.CheckBox)(oItem.Specific));
                // The checkbox's state is stored as text in U_sAddDet. ValOn and ValOff are not
                // set in this method, so that text is whatever those properties hold by default.
                oCheckBox.DataBind.SetBound(true, "", "U_sAddDet");
                ReleaseUiObject(oCheckBox);
                ReleaseUiObject(oItem);

                //Add matrix
                oItem = _form.Items.Add("mtxOrdRec", SAPbouiCOM.BoFormItemTypes.it_MATRIX);
                // The matrix runs from Top 95 to 450, just above the buttons at Top 460. It is 875
                // wide inside the 900-wide form.
                oItem.Left = _MAX_USER_COLS;
                oItem.Height = 355;
                oItem.Top = 95;
                oItem.Width = 875;
                oItem.AffectsFormMode = false;
                oMatrix = ((SAPbouiCOM.Matrix)(oItem.Specific));
                // ms_Auto lets the matrix decide between single and multiple row selection itself.
                oMatrix.SelectionMode = BoMatrixSelect.ms_Auto;
                // Columns are added left to right in the order of the Add calls, which is their
                // on-screen order.
                oColumns = oMatrix.Columns;

                // Most columns use Bind with the table name OrdRec and a column name, so each name
                // here has to match a column in that data table exactly. The matrix then shows the
                // rows that table holds.
                oColumn = oColumns.Add("clHash", BoFormItemTypes.it_EDIT);
                oColumn.Editable = false;
                oColumn.TitleObject.Caption = "#";
                oColumn.Width = 20;
                oColumn.TitleObject.Sortable = true;
                // RowNum supplies the visible row number. The column is read-only and sortable,
                // like most columns below.
                oColumn.DataBind.Bind("OrdRec", "RowNum");
                ReleaseUiObject(oColumn);

                // Code is bound but hidden, so each row keeps its OrdRec key without showing it,
                // even after sorting. Its caption repeats the # of the first column.
                oColumn = oColumns.Add("Code", BoFormItemTypes.it_EDIT);
                oColumn.TitleObject.Caption = "#";
                oColumn.Width = 50;
                oColumn.Editable = false;
                oColumn.Visible = false;
                oColumn.DataBind.Bind("OrdRec", "Code");
                ReleaseUiObject(oColumn);

                // clSelect is the only column bound with SetBound to a user data source (U_Select)
                // instead of an OrdRec column, so its ticks are not written into the OrdRec table.
                // It is also not marked sortable.
                oColumn = oColumns.Add("clSelect", BoFormItemTypes.it_CHECK_BOX);
                oColumn.TitleObject.Caption = "";
                oColumn.Width = 20;
                oColumn.Editable = true;
                oColumn.AffectsFormMode = false;
                oColumn.DataBind.SetBound(true, "", "U_Select");
                ReleaseUiObject(oColumn);

                // Supply type, supply warehouse and source warehouse are editable combo columns.
                // No valid values are added to them in this method, and DisplayDesc is not set on
                // them.
                oColumn = oColumns.Add("clSupType", BoFormItemTypes.it_COMBO_BOX);
                oColumn.Editable = true;
                oColumn.TitleObject.Caption = "SupType";
                oColumn.Width = 60;
                oColumn.TitleObject.Sortable = true;
                oColumn.DataBind.Bind("OrdRec", "U_SupType");
                ReleaseUiObject(oColumn);

                oColumn = oColumns.Add("clSupWhs", BoFormItemTypes.it_COMBO_BOX);
                oColumn.Editable = true;
                oColumn.TitleObject.Caption = "Whs";
                oColumn.Width = 60;
                oColumn.TitleObject.Sortable = true;
                oColumn.DataBind.Bind("OrdRec", "U_SupWhs");
                ReleaseUiObject(oColumn);

                // Linked-button columns expose their arrow through ExtendedObject. Casting it to
                // LinkedButton and setting LinkedObject chooses which standard form the arrow
                // opens, here the item master for the code in U_ItemCode.
                oColumn = oColumns.Add("clItem", BoFormItemTypes.it_LINKED_BUTTON);
                oColumn.Editable = false;
                oColumn.TitleObject.Caption = "Item";
                oColumn.Width = 100;
                oColumn.TitleObject.Sortable = true;
                oColumn.DataBind.Bind("OrdRec", "U_ItemCode");
                oLinkedButton = ((SAPbouiCOM.LinkedButton)(oColumn.ExtendedObject));
                oLinkedButton.LinkedObject = SAPbouiCOM.BoLinkedObject.lf_Items;
                ReleaseUiObject(oLinkedButton);
                ReleaseUiObject(oColumn);

                oColumn = oColumns.Add("clItemD", BoFormItemTypes.it_EDIT);
                oColumn.Editable = false;
                oColumn.TitleObject.Caption = "Description";
                oColumn.Width = 100;
                oColumn.TitleObject.Sortable = true;
                // ItemName, OnHand, OnOrder, CardName and DocId have no U_ prefix, unlike the
                // other names here, and they must still match those exact OrdRec column names.
                oColumn.DataBind.Bind("OrdRec", "ItemName");
                ReleaseUiObject(oColumn);

                // Due Date and QtyReq are the editable value columns. Order By, Econ Ord Qty and
                // the stock and usage figures around them are read-only.
                oColumn = oColumns.Add("clDueDate", BoFormItemTypes.it_EDIT);
                oColumn.Editable = true;
                oColumn.TitleObject.Caption = "Due Date";
                oColumn.Width = 75;
                oColumn.TitleObject.Sortable = true;
                oColumn.DataBind.Bind("OrdRec", "U_DueDate");
                ReleaseUiObject(oColumn);

                oColumn = oColumns.Add("clOrdByDt", BoFormItemTypes.it_EDIT);
                oColumn.Editable = false;
                oColumn.TitleObject.Caption = "Order By";
                oColumn.Width = 75;
                oColumn.TitleObject.Sortable = true;
                oColumn.DataBind.Bind("OrdRec", "U_OrderByDate");
                ReleaseUiObject(oColumn);

                oColumn = oColumns.Add("clQty", BoFormItemTypes.it_EDIT);
                oColumn.Editable = true;
                oColumn.TitleObject.Caption = "QtyReq";
                oColumn.Width = 75;
                // Quantity columns are right-justified so that their figures line up.
                oColumn.RightJustified = true;
                oColumn.TitleObject.Sortable = true;
                oColumn.DataBind.Bind("OrdRec", "U_QtyReq");
                ReleaseUiObject(oColumn);

                oColumn = oColumns.Add("clEOQ", BoFormItemTypes.it_EDIT);
                oColumn.Editable = false;
                oColumn.TitleObject.Caption = "Econ Ord Qty";
                oColumn.Width = 75;
                oColumn.RightJustified = true;
                oColumn.TitleObject.Sortable = true;
                oColumn.DataBind.Bind("OrdRec", "U_LBSIEOQ");
                ReleaseUiObject(oColumn);

                // Use Min?, Use Mult? and Use Pref. Sup? explicitly set AffectsFormMode to true,
                // while clSelect sets it to false. Ticking one of these three therefore moves the
                // form out of OK mode.
                oColumn = oColumns.Add("clUseMin", BoFormItemTypes.it_CHECK_BOX);
                oColumn.TitleObject.Caption = "Use Min?";
                oColumn.Width = 20;
                oColumn.Editable = true;
                oColumn.AffectsFormMode = true;
                oColumn.TitleObject.Sortable = true;
                oColumn.DataBind.Bind("OrdRec", "U_UseMin");
                ReleaseUiObject(oColumn);

                oColumn = oColumns.Add("clOrdMin", BoFormItemTypes.it_EDIT);
                oColumn.Editable = false;
                oColumn.TitleObject.Caption = "Order Min";
                oColumn.Width = 75;
                oColumn.RightJustified = true;
                oColumn.TitleObject.Sortable = true;
                oColumn.DataBind.Bind("OrdRec", "U_MinOrdrQty");
                ReleaseUiObject(oColumn);

                oColumn = oColumns.Add("clUseMult", BoFormItemTypes.it_CHECK_BOX);
                oColumn.TitleObject.Caption = "Use Mult?";
                oColumn.Width = 20;
                oColumn.Editable = true;
                oColumn.AffectsFormMode = true;
                oColumn.TitleObject.Sortable = true;
                oColumn.DataBind.Bind("OrdRec", "U_UseMult");
                ReleaseUiObject(oColumn);

                oColumn = oColumns.Add("clOrdMult", BoFormItemTypes.it_EDIT);
                oColumn.Editable = false;
                oColumn.TitleObject.Caption = "Order Mult";
                oColumn.Width = 75;
                oColumn.RightJustified = true;
                oColumn.TitleObject.Sortable = true;
                oColumn.DataBind.Bind("OrdRec", "U_OrdrMulti");
                ReleaseUiObject(oColumn);

                oColumn = oColumns.Add("clOnHand", BoFormItemTypes.it_EDIT);
                oColumn.Editable = false;
                oColumn.TitleObject.Caption = "On Hand Qty";
                oColumn.Width = 75;
                oColumn.RightJustified = true;
                oColumn.TitleObject.Sortable = true;
                oColumn.DataBind.Bind("OrdRec", "OnHand");
                ReleaseUiObject(oColumn);

                oColumn = oColumns.Add("clOnOrder", BoFormItemTypes.it_EDIT);
                oColumn.Editable = false;
                oColumn.TitleObject.Caption = "On Order Qty";
                oColumn.Width = 75;
                oColumn.RightJustified = true;
                oColumn.TitleObject.Sortable = true;
                oColumn.DataBind.Bind("OrdRec", "OnOrder");
                ReleaseUiObject(oColumn);

                // Avg Monthly Usage, Min Inv Level and Max Inv Level are read-only figures taken
                // from U_AvgUsage, U_CALRALORMinInvLvl and U_CALRALORMaxInvLvl.
                oColumn = oColumns.Add("clAvgUse", BoFormItemTypes.it_EDIT);
                oColumn.Editable = false;
                oColumn.TitleObject.Caption = "Avg Monthly Usage";
                oColumn.Width = 75;
                oColumn.RightJustified = true;
                oColumn.TitleObject.Sortable = true;
                oColumn.DataBind.Bind("OrdRec", "U_AvgUsage");
                ReleaseUiObject(oColumn);


                oColumn = oColumns.Add("clMinLvl", BoFormItemTypes.it_EDIT);
                oColumn.Editable = false;
                oColumn.TitleObject.Caption = "Min Inv Level";
                oColumn.Width = 75;
                oColumn.RightJustified = true;
                oColumn.TitleObject.Sortable = true;
                oColumn.DataBind.Bind("OrdRec", "U_CALRALORMinInvLvl");
                ReleaseUiObject(oColumn);


                oColumn = oColumns.Add("clMaxLvl", BoFormItemTypes.it_EDIT);
                oColumn.Editable = false;
                oColumn.TitleObject.Caption = "Max Inv Level";
                oColumn.Width = 75;
                oColumn.RightJustified = true;
                oColumn.TitleObject.Sortable = true;
                oColumn.DataBind.Bind("OrdRec", "U_CALRALORMaxInvLvl");
                ReleaseUiObject(oColumn);

                oColumn = oColumns.Add("clUsePSup", BoFormItemTypes.it_CHECK_BOX);
                oColumn.TitleObject.Caption = "Use Pref. Sup?";
                oColumn.Width = 20;
                oColumn.Editable = true;
                oColumn.AffectsFormMode = true;
                oColumn.TitleObject.Sortable = true;
                oColumn.DataBind.Bind("OrdRec", "U_UsePrefSup");
                ReleaseUiObject(oColumn);

                // Vendor is an editable linked-button column that opens the business partner form
                // for the code in U_CardCode.
                oColumn = oColumns.Add("clCardCd", BoFormItemTypes.it_LINKED_BUTTON);
                oColumn.Editable = true;
                oColumn.TitleObject.Caption = "Vendor";
                oColumn.Width = 75;
                oColumn.TitleObject.Sortable = true;
                oColumn.DataBind.Bind("OrdRec", "U_CardCode");
                oLinkedButton = ((SAPbouiCOM.LinkedButton)(oColumn.ExtendedObject));
                oLinkedButton.LinkedObject = SAPbouiCOM.BoLinkedObject.lf_BusinessPartner;
                ReleaseUiObject(oLinkedButton);
                ReleaseUiObject(oColumn);

                // Vendor Name is bound to its own CardName column, so editing the vendor code does
                // not by itself change the name shown.
                oColumn = oColumns.Add("clCardNm", BoFormItemTypes.it_EDIT);
                oColumn.Editable = false;
                oColumn.TitleObject.Caption = "Vendor Name";
                oColumn.Width = 75;
                oColumn.TitleObject.Sortable = true;
                oColumn.DataBind.Bind("OrdRec", "CardName");
                ReleaseUiObject(oColumn);

                // The source warehouse per row is bound to U_SourceWhs. It is separate from the
                // header filter U_sSrcWhs.
                oColumn = oColumns.Add("clSrcWhs", BoFormItemTypes.it_COMBO_BOX);
                oColumn.Editable = true;
                oColumn.TitleObject.Caption = "Src Whs";
                oColumn.Width = 60;
                oColumn.TitleObject.Sortable = true;
                oColumn.DataBind.Bind("OrdRec", "U_SourceWhs");
                ReleaseUiObject(oColumn);

                // Udf1 and Udf2 are visible but get blank captions in this method, so their
                // headings are empty unless some other code sets them.
                oColumn = oColumns.Add("clUdf1", BoFormItemTypes.it_EDIT);
                oColumn.Editable = false;
                oColumn.Visible = true;
                oColumn.TitleObject.Caption = "";
                oColumn.Width = 60;
                oColumn.TitleObject.Sortable = true;
                oColumn.DataBind.Bind("OrdRec", "U_Udf1");
                ReleaseUiObject(oColumn);

                oColumn = oColumns.Add("clUdf2", BoFormItemTypes.it_EDIT);
                oColumn.Editable = false;
                oColumn.Visible = true;
                oColumn.TitleObject.Caption = "";
                oColumn.Width = 60;
                oColumn.TitleObject.Sortable = true;
                oColumn.DataBind.Bind("OrdRec", "U_Udf2");
                ReleaseUiObject(oColumn);

                // Adds MAX_USER_COLS extra columns. MAX_USER_COLS is a different member from the
                // _MAX_USER_COLS used above for pixel positions. Each column UID and its OrdRec
                // name are built from a prefix plus the index. ToString("F0") renders an int with
                // no decimals, so with MAX_USER_COLS of 3 the loop adds UIDs ending "1", "2" and
                // "3" and binds each to the data prefix with the same suffix. A value of zero or
                // less adds none, and OrdRec must contain every generated name.
                for (int i = 1; i <= MAX_USER_COLS; i++)
                {
                    oColumn = oColumns.Add(_USER_COL_COL_PREFIX + i.ToString("F0"), BoFormItemTypes.it_EDIT);
                    oColumn.Editable = false;
                    oColumn.Visible = true;
                    oColumn.TitleObject.Caption = "";
                    oColumn.Width = 60;
                    oColumn.TitleObject.Sortable = true;
                    oColumn.DataBind.Bind("OrdRec", _USER_COL_DS_PREFIX + i.ToString("F0"));
                    ReleaseUiObject(oColumn);
                }

                // Planner comes after the user columns and reads U_CALRALORPlanner.
                oColumn = oColumns.Add("clPlanner", BoFormItemTypes.it_EDIT);
                oColumn.Editable = false;
                oColumn.TitleObject.Caption = "Planner";
                oColumn.Width = 75;
                oColumn.TitleObject.Sortable = true;
                oColumn.DataBind.Bind("OrdRec", "U_CALRALORPlanner");
                ReleaseUiObject(oColumn);

                // Project is editable and its arrow opens the projects form for the code in
                // U_Project.
                oColumn = oColumns.Add("clProject", BoFormItemTypes.it_LINKED_BUTTON);
                oColumn.Editable = true;
                oColumn.TitleObject.Caption = "Project";
                oColumn.Width = 75;
                oColumn.TitleObject.Sortable = true;
                oColumn.DataBind.Bind("OrdRec", "U_Project");
                oLinkedButton = ((SAPbouiCOM.LinkedButton)(oColumn.ExtendedObject));
                oLinkedButton.LinkedObject = SAPbouiCOM.BoLinkedObject.lf_Projects;
                ReleaseUiObject(oLinkedButton);
                ReleaseUiObject(oColumn);

                // DocNum's arrow is set to lf_None, so no target object type is fixed here, unlike
                // the item, vendor and project columns.
                oColumn = oColumns.Add("clDocNum", BoFormItemTypes.it_LINKED_BUTTON);
                oColumn.Editable = false;
                oColumn.TitleObject.Caption = "DocNum";
                oColumn.Width = 75;
                oColumn.TitleObject.Sortable = true;
                oColumn.DataBind.Bind("OrdRec", "U_DocNum");
                oLinkedButton = ((SAPbouiCOM.LinkedButton)(oColumn.ExtendedObject));
                oLinkedButton.LinkedObject = SAPbouiCOM.BoLinkedObject.lf_None;
                ReleaseUiObject(oLinkedButton);
                ReleaseUiObject(oColumn);

                // DocId is hidden and has no caption. Like Code, it keeps a row value in the
                // matrix without showing it.
                oColumn = oColumns.Add("clDocId", BoFormItemTypes.it_EDIT);
                oColumn.Editable = false;
                oColumn.Visible = false;
                oColumn.Width = 50;
                oColumn.TitleObject.Sortable = true;
                oColumn.DataBind.Bind("OrdRec", "DocId");
                ReleaseUiObject(oColumn);

                // DocLn and OrdDate show U_LineNum and U_OrderDate read-only at the right end of
                // the matrix.
                oColumn = oColumns.Add("clDocLn", BoFormItemTypes.it_EDIT);
                oColumn.Editable = false;
                oColumn.TitleObject.Caption = "DocLn";
                oColumn.Width = 50;
                oColumn.TitleObject.Sortable = true;
                oColumn.DataBind.Bind("OrdRec", "U_LineNum");
                ReleaseUiObject(oColumn);

                oColumn = oColumns.Add("clOrdDate", BoFormItemTypes.it_EDIT);
                oColumn.Editable = false;
                oColumn.TitleObject.Caption = "OrdDate";
                oColumn.Width = 75;
                oColumn.TitleObject.Sortable = true;
                oColumn.DataBind.Bind("OrdRec", "U_OrderDate");
                ReleaseUiObject(oColumn);

                // The matrix wrappers are released once all columns exist. At this point oItem
                // still refers to the matrix item.
                ReleaseUiObject(oColumns);
                ReleaseUiObject(oMatrix);
                ReleaseUiObject(oItem);

                // UID "1" is the identifier the client gives its standard OK/Add/Update button, so
                // this button takes on that built-in behaviour. Its caption here is Ok.
                oItem = _form.Items.Add("1", BoFormItemTypes.it_BUTTON);
                oItem.Height = 19;
                oItem.Left = _MAX_USER_COLS;
                oItem.Top = 460;
                oItem.Width = 65;
                oButton = ((SAPbouiCOM.Button)(oItem.Specific));
                oButton.Caption = "Ok";
                ReleaseUiObject(oButton);

                // Cancel and Create follow at Left 80 and 150 on the same row at Top 460. Each is
                // 65 wide.
                oItem = _form.Items.Add("Cancel", BoFormItemTypes.it_BUTTON);
                oItem.Height = 19;
                oItem.Left = 80;
                oItem.Top = 460;
                oItem.Width = 65;
                oButton = ((SAPbouiCOM.Button)(oItem.Specific));
                oButton.Caption = "Cancel";
                ReleaseUiObject(oButton);
                ReleaseUiObject(oItem);

                oItem = _form.Items.Add("Create", BoFormItemTypes.it_BUTTON);
                oItem.Height = 19;
                oItem.Left = 150;
                oItem.Top = 460;
                oItem.Width = 65;
                oButton = ((SAPbouiCOM.Button)(oItem.Specific));
                oButton.Caption = "Create";
                ReleaseUiObject(oButton);
                ReleaseUiObject(oItem);

                // Refresh sits at the right end of the button row, at Left 805.
                oItem = _form.Items.Add("Refresh", BoFormItemTypes.it_BUTTON);
                oItem.Height = 19;
                oItem.Left = 805;
                oItem.Top = 460;
                oItem.Width = 65;
                oButton = ((SAPbouiCOM.Button)(oItem.Specific));
                oButton.Caption = "Refresh";
                ReleaseUiObject(oButton);
                ReleaseUiObject(oItem);

                // The rest of the method adds four hidden edits, each 1 wide, with a hidden linked
                // button for each, all at Top 290. Each edit holds a key in its user data source
                // (U_PO, U_PrdOrd, U_XfrOrd, U_CardCd). Each linked button names its edit through
                // LinkTo, which is how a linked button finds the value it opens.
                oItem = _form.Items.Add("txtPO", BoFormItemTypes.it_EDIT);
                oItem.Height = 14;
                oItem.Left = 400;
                oItem.Top = 290;
                oItem.Width = 1;
                // The edit is disabled as well as hidden, so the user cannot type into it.
                oItem.Enabled = false;
                oItem.Visible = false;
                oItem.LinkTo = "lnkPO";
                oEditLocText = ((SAPbouiCOM.EditText)(oItem.Specific));
                oEditLocText.DataBind.SetBound(true, "", "U_PO");
                ReleaseUiObject(oEditLocText);
                ReleaseUiObject(oItem);

                oItem = _form.Items.Add("lnkPO", BoFormItemTypes.it_LINKED_BUTTON);
                oItem.Height = 14;
                oItem.Left = 395;
                oItem.Top = 290;
                oItem.Width = 15;
                oItem.Visible = false;
                oItem.LinkTo = "txtPO";
                oLinkedButton = ((SAPbouiCOM.LinkedButton)(oItem.Specific));
                // lnkPO opens a purchase order for the key held in txtPO.
                oLinkedButton.LinkedObject = SAPbouiCOM.BoLinkedObject.lf_PurchaseOrder;
                ReleaseUiObject(oLinkedButton);
                ReleaseUiObject(oItem);

                oItem = _form.Items.Add("txtPrdOrd", BoFormItemTypes.it_EDIT);
                oItem.Height = 14;
                oItem.Left = 410;
                oItem.Top = 290;
                oItem.Width = 1;
                oItem.LinkTo = "lnkPrdOrd";
                oItem.Enabled = false;
                oItem.Visible = false;
                oEditLocText = ((SAPbouiCOM.EditText)(oItem.Specific));
                oEditLocText.DataBind.SetBound(true, "", "U_PrdOrd");
                ReleaseUiObject(oEditLocText);
                ReleaseUiObject(oItem);

                oItem = _form.Items.Add("lnkPrdOrd", BoFormItemTypes.it_LINKED_BUTTON);
                oItem.Height = 14;
                oItem.Left = 405;
                oItem.Top = 290;
                oItem.Width = 15;
                oItem.Visible = false;
                oItem.LinkTo = "txtPrdOrd";
                oLinkedButton = ((SAPbouiCOM.LinkedButton)(oItem.Specific));
                // lnkPrdOrd opens a production order for the key held in txtPrdOrd.
                oLinkedButton.LinkedObject = SAPbouiCOM.BoLinkedObject.lf_ProductionOrder;
                ReleaseUiObject(oLinkedButton);
                ReleaseUiObject(oItem);

                // txtXfrOrd and txtCardCd set no LinkTo of their own. Their pairing comes only
                // from the linked buttons that name them.
                oItem = _form.Items.Add("txtXfrOrd", BoFormItemTypes.it_EDIT);
                oItem.Height = 14;
                oItem.Left = 410;
                oItem.Top = 290;
                oItem.Width = 1;
                oItem.Enabled = false;
                oItem.Visible = false;
                oEditLocText = ((SAPbouiCOM.EditText)(oItem.Specific));
                oEditLocText.DataBind.SetBound(true, "", "U_XfrOrd");
                ReleaseUiObject(oEditLocText);
                ReleaseUiObject(oItem);

                oItem = _form.Items.Add("lnkXfrOrd", BoFormItemTypes.it_LINKED_BUTTON);
                oItem.Height = 14;
                oItem.Left = 405;
                oItem.Top = 290;
                oItem.Width = 15;
                oItem.Visible = false;
                oItem.LinkTo = "txtXfrOrd";
                oLinkedButton = ((SAPbouiCOM.LinkedButton)(oItem.Specific));
                // lnkXfrOrd uses lf_None, so no target object type is fixed for it here.
                oLinkedButton.LinkedObject = SAPbouiCOM.BoLinkedObject.lf_None;
                ReleaseUiObject(oLinkedButton);
                ReleaseUiObject(oItem);

                oItem = _form.Items.Add("txtCardCd", BoFormItemTypes.it_EDIT);
                oItem.Height = 14;
                oItem.Left = 410;
                oItem.Top = 290;
                oItem.Width = 1;
                oItem.Enabled = false;
                oItem.Visible = false;
                oEditLocText = ((SAPbouiCOM.EditText)(oItem.Specific));
                oEditLocText.DataBind.SetBound(true, "", "U_CardCd");
                ReleaseUiObject(oEditLocText);
                ReleaseUiObject(oItem);

                oItem = _form.Items.Add("lnkCardCd", BoFormItemTypes.it_LINKED_BUTTON);
                oItem.Height = 14;
                oItem.Left = 405;
                oItem.Top = 290;
                oItem.Width = 15;
                oItem.Visible = false;
                oItem.LinkTo = "txtCardCd";
                oLinkedButton = ((SAPbouiCOM.LinkedButton)(oItem.Specific));
                // lnkCardCd opens the special prices object for the key held in txtCardCd through
                // U_CardCd.
                oLinkedButton.LinkedObject = SAPbouiCOM.BoLinkedObject.lf_SpecialPrices;
                ReleaseUiObject(oLinkedButton);
                ReleaseUiObject(oItem);
            }
            catch (Exception ex)
            {
                // Any failure after AddEx lands here, including a binding to a name the form does
                // not hold. The context string is the runtime type name and the method name, for
                // example "CALRALOR_MatlPlanOrderRec.CreateForm" for an instance of this class.
                // FormCreated is not changed on this path, and items added before the failure stay
                // on the form.
                _calsaZo.HandleException(string.Format("{0}.{1}", this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), ex);
            }
            finally
            {
                // Runs on every exit, including the early return after AddEx fails. It passes each
                // local as last assigned to ReleaseUiObject, whether or not that wrapper was
                // already passed inside the try block.
                ReleaseUiObject(oButton);
                ReleaseUiObject(oCheckBox);
                ReleaseUiObject(oLinkedButton);
                ReleaseUiObject(oComboLocText);
                ReleaseUiObject(oEditLocText);
                ReleaseUiObject(oStatLocText);
                ReleaseUiObject(oColumn);
                ReleaseUiObject(oColumns);
                ReleaseUiObject(oMatrix);
                ReleaseUiObject(oItem);
                // oFormCreationParams is released only here, after AddEx has read it.
                ReleaseUiObject(oFormCreationParams);
            }
        }
    }
}
