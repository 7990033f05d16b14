/*
 * Builds the "AMMP Planning Generation" window in SAP Business One. It is a fixed-size form of
 * labels, check boxes, edit fields, combo boxes, a warehouse matrix and three buttons, placed at
 * absolute pixel positions. Each input control is bound by alias to a form data source, so its
 * value is held in that source. CreateForm first creates the form and stores it in _form, then
 * calls AddDataSourceToForm, then adds the items group by group. Configured UI wrappers are passed
 * to _calsaZo.ReleaseComObject through one shared object variable, and a finally block repeats
 * that for every local on exit. Exceptions go to _calsaZo.HandleException and are not rethrown.
 */
using System;
using System.Reflection;
using Microsoft.VisualBasic.CompilerServices;
using SAPbouiCOM;
using CalsaZo;
//
// Formerly vb.net
//
namespace GaldeMex
{
	public partial class CALRALOR_MatlPlanGenerate
	{
		/// <summary>
		/// Creates the form and all of its items in one pass and leaves the result in the _form
		/// field for the class's other members. The method has no parameters and no return value.
		/// If an exception occurs, it is reported and swallowed, so the caller cannot tell success
		/// from failure by the return. After a failure, _form holds whatever it held before AddEx
		/// succeeded, or a form that is only partly built.
		/// </summary>
		private void CreateForm()
		{
			// Every local is declared up front and set to null because the finally block reads all
			// of them. C# requires a local to be definitely assigned before it is read, and an
			// exception can skip the assignments inside try. Starting at null lets the finally
			// block pass each variable whether or not the build reached the line that sets it.
			SAPbouiCOM.Button oButton = null;
			SAPbouiCOM.CheckBox oCheckBox = null;
			SAPbouiCOM.Column oColumn = null;
			SAPbouiCOM.Columns oColumns = null;
			SAPbouiCOM.ComboBox oCombobox = null;
			SAPbouiCOM.Item oItem = null;
			SAPbouiCOM.Matrix oMatrix = null;
			SAPbouiCOM.FormCreationParams oFormCreationPackage = null;
			SAPbouiCOM.StaticText oLabel = null;
			SAPbouiCOM.EditText oEdit = null;
			// Each typed wrapper is copied into this plain object variable before ReleaseComObject
			// is called. A ref parameter of type object only accepts a variable declared exactly
			// as object; passing oLabel or oItem by ref directly would not compile.
			object comObject = null;

			try
			{
				// create the form creation parameter object
				oFormCreationPackage = ((SAPbouiCOM.FormCreationParams)(_sboApplication.CreateObject(SAPbouiCOM.BoCreatableObjectType.cot_FormCreationParams)));
				// A fixed border means the user cannot resize the window. The hard-coded Left,
				// Top, Width and Height values below therefore stay valid, because nothing reflows
				// the layout.
				oFormCreationPackage.BorderStyle = SAPbouiCOM.BoFormBorderStyle.fbs_Fixed;
				// SAP Business One needs every open form to have a distinct UniqueID, and AddEx
				// fails if the UID is already in use. A fresh UID is requested from _calsaZo for
				// each creation, keyed by the same form type that is assigned on the next line.
				oFormCreationPackage.UniqueID = _calsaZo.GetNewFormUid(_FORM_TYPE);
				// FormType is the value that event code compares against to recognise this window.
				// It must match _FORM_TYPE wherever the class filters events.
				oFormCreationPackage.FormType = _FORM_TYPE;

				// AddEx builds the form from the creation parameters set above, so BorderStyle,
				// UniqueID and FormType must be set before this call. From here on, every item is
				// added through _form.Items.
				_form = _sboApplication.Forms.AddEx(oFormCreationPackage);
				// Runs after the form exists but before any control is added. Anything it places
				// on the form is therefore in place when the DataBind.SetBound calls below look up
				// their aliases. Moving this call below the item code would make those bindings
				// run first.
				AddDataSourceToForm();

				_form.Title = "AMMP Planning Generation";
				// The window is 1000 by 560 pixels. The layout uses two main columns (x 5 to 320
				// and x 335 to 650) and a "Last Generation" block from x 680 to 905. The matrix
				// and the buttons at the bottom reach y 514, which stays inside the 560 height.
				_form.Width = 1000;
				_form.Height = 560;
				_form.Top = 10;
				_form.Left = 350;
				// With AutoManaged off, SAP Business One does not switch each item's enabled state
				// by form mode. Whether an item is enabled is decided by this code, as with the
				// Enabled = false on the last-generation fields further down.
				_form.AutoManaged = false;
				// The form opens in OK mode, the state of a form with no pending edits. Any mode
				// handling elsewhere in the class starts from this value.
				_form.Mode = SAPbouiCOM.BoFormMode.fm_OK_MODE;

				// The "Include" group header sits above the rctInc rectangle. The group's rows are
				// paired: a 120-pixel label, then a 15-pixel check box at Left 135, leaving a
				// 5-pixel gap after the label ends at x 130.
				oItem = _form.Items.Add("lblInc", SAPbouiCOM.BoFormItemTypes.it_STATIC);
				oItem.Height = 14;
				oItem.Left = 5;
				oItem.Top = 8;
				oItem.Width = 100;
				oLabel = (SAPbouiCOM.StaticText)(oItem.Specific);
				oLabel.Caption = "Include";
				comObject = oLabel;
				// The release order is fixed throughout the method: the specific wrapper (label,
				// check box, edit, combo) is released first, then the Item it came from. The same
				// object variable is reused for both calls.
				_calsaZo.ReleaseComObject(ref comObject, false);
				comObject = oItem;
				_calsaZo.ReleaseComObject(ref comObject, false);

				// The rectangle spans y 20 to 140 (Top 20 + Height 120). The lowest row inside it
				// starts at Top 115 and is 14 high, ending at 129, so all six rows of both columns
				// sit within the frame.
				oItem = _form.Items.Add("rctInc", SAPbouiCOM.BoFormItemTypes.it_RECTANGLE);
				oItem.Height = 120;
				oItem.Left = 5;
				oItem.Top = 20;
				oItem.Width = 315;

				// "Demands" heads the left column at x 60 and "Supplies" heads the right one at x
				// 200. Both sit at Top 25, just inside the top edge of rctInc, and both link back
				// to the "Include" header.
				oItem = _form.Items.Add("lblDem", SAPbouiCOM.BoFormItemTypes.it_STATIC);
				oItem.Height = 14;
				oItem.Left = 60;
				oItem.Top = 25;
				oItem.Width = 100;
				oItem.LinkTo = "lblInc";
				oLabel = (SAPbouiCOM.StaticText)(oItem.Specific);
				oLabel.Caption = "Demands";
				// The same text style is applied to the two column headings and to "Last
				// Generation". This sets group headings apart from the plain row captions, which
				// keep the default style.
				oLabel.Item.TextStyle = 4;
				comObject = oLabel;
				_calsaZo.ReleaseComObject(ref comObject, false);
				comObject = oItem;
				_calsaZo.ReleaseComObject(ref comObject, false);

				oItem = _form.Items.Add("lblSup", SAPbouiCOM.BoFormItemTypes.it_STATIC);
				oItem.Height = 14;
				oItem.Left = 200;
				oItem.Top = 25;
				oItem.Width = 100;
				oItem.LinkTo = "lblInc";
				oLabel = (SAPbouiCOM.StaticText)(oItem.Specific);
				oLabel.Caption = "Supplies";
				oLabel.Item.TextStyle = 4;
				comObject = oLabel;
				_calsaZo.ReleaseComObject(ref comObject, false);
				comObject = oItem;
				_calsaZo.ReleaseComObject(ref comObject, false);

				// The first demand row. The rows that follow step down 15 pixels each (Top 40, 55,
				// 70, 85, 100, 115). Each label links to the label of the row above, which keeps a
				// chain of links down the column.
				oItem = _form.Items.Add("lblFcstPri", SAPbouiCOM.BoFormItemTypes.it_STATIC);
				oItem.Height = 14;
				oItem.Left = 10;
				oItem.Top = 40;
				oItem.Width = 120;
				oItem.LinkTo = "lblDem";
				oLabel = (SAPbouiCOM.StaticText)(oItem.Specific);
				oLabel.Caption = "Forecasts";
				comObject = oLabel;
				_calsaZo.ReleaseComObject(ref comObject, false);
				comObject = oItem;
				_calsaZo.ReleaseComObject(ref comObject, false);

				// The item UID is how the rest of the class finds this control. Renaming it means
				// updating every lookup by that string. Item UIDs in SAP Business One are limited
				// to ten characters, so any new UID must stay within that length.
				oItem = _form.Items.Add("chkFcstPri", SAPbouiCOM.BoFormItemTypes.it_CHECK_BOX);
				oItem.Height = 18;
				oItem.Left = 135;
				oItem.Top = 40;
				oItem.Width = 15;
				oItem.LinkTo = "lblFcstPri";
				oCheckBox = (SAPbouiCOM.CheckBox)(oItem.Specific);
				// The first argument, true, turns binding on. The empty table name makes the alias
				// U_FcstPri refer to a form data source rather than a database table. The check
				// box's value is read from and written to that source, so code elsewhere should
				// read the option from the data source under this alias.
				oCheckBox.DataBind.SetBound(true, "", "U_FcstPri");
				comObject = oCheckBox;
				_calsaZo.ReleaseComObject(ref comObject, false);
				comObject = oItem;
				_calsaZo.ReleaseComObject(ref comObject, false);

				// Sales quotations are the second demand source, directly under Forecasts. The
				// check box is bound to U_QUPri.
				oItem = _form.Items.Add("lblQUPri", SAPbouiCOM.BoFormItemTypes.it_STATIC);
				oItem.Height = 14;
				oItem.Left = 10;
				oItem.Top = 55;
				oItem.Width = 120;
				oItem.LinkTo = "lblFcstPri";
				oLabel = (SAPbouiCOM.StaticText)(oItem.Specific);
				oLabel.Caption = "Sales Quotations";
				comObject = oLabel;
				_calsaZo.ReleaseComObject(ref comObject, false);
				comObject = oItem;
				_calsaZo.ReleaseComObject(ref comObject, false);

				oItem = _form.Items.Add("chkQUPri", SAPbouiCOM.BoFormItemTypes.it_CHECK_BOX);
				oItem.Height = 14;
				oItem.Left = 135;
				oItem.Top = 55;
				oItem.Width = 15;
				oItem.LinkTo = "lblQUPri";
				oCheckBox = (SAPbouiCOM.CheckBox)(oItem.Specific);
				oCheckBox.DataBind.SetBound(true, "", "U_QUPri");
				comObject = oCheckBox;
				_calsaZo.ReleaseComObject(ref comObject, false);
				comObject = oItem;
				_calsaZo.ReleaseComObject(ref comObject, false);

				// Sales orders are the third demand source at Top 70. The check box is bound to
				// U_SOPri.
				oItem = _form.Items.Add("lblSOPri", SAPbouiCOM.BoFormItemTypes.it_STATIC);
				oItem.Height = 14;
				oItem.Left = 10;
				oItem.Top = 70;
				oItem.Width = 120;
				oItem.LinkTo = "lblQUPri";
				oLabel = (SAPbouiCOM.StaticText)(oItem.Specific);
				oLabel.Caption = "Sales Orders";
				comObject = oLabel;
				_calsaZo.ReleaseComObject(ref comObject, false);
				comObject = oItem;
				_calsaZo.ReleaseComObject(ref comObject, false);

				oItem = _form.Items.Add("chkSOPri", SAPbouiCOM.BoFormItemTypes.it_CHECK_BOX);
				oItem.Height = 14;
				oItem.Left = 135;
				oItem.Top = 70;
				oItem.Width = 15;
				oItem.LinkTo = "lblSOPri";
				oCheckBox = (SAPbouiCOM.CheckBox)(oItem.Specific);
				oCheckBox.DataBind.SetBound(true, "", "U_SOPri");
				comObject = oCheckBox;
				_calsaZo.ReleaseComObject(ref comObject, false);
				comObject = oItem;
				_calsaZo.ReleaseComObject(ref comObject, false);

				// A/R reserve invoices are the fourth demand row at Top 85. The check box is bound
				// to U_ArRInvP.
				oItem = _form.Items.Add("lblArRInvP", SAPbouiCOM.BoFormItemTypes.it_STATIC);
				oItem.Height = 14;
				oItem.Left = 10;
				oItem.Top = 85;
				oItem.Width = 120;
				oItem.LinkTo = "lblSOPri";
				oLabel = (SAPbouiCOM.StaticText)(oItem.Specific);
				oLabel.Caption = "A/R Reserve Invoices";
				comObject = oLabel;
				_calsaZo.ReleaseComObject(ref comObject, false);
				comObject = oItem;
				_calsaZo.ReleaseComObject(ref comObject, false);

				oItem = _form.Items.Add("chkArRInvP", SAPbouiCOM.BoFormItemTypes.it_CHECK_BOX);
				oItem.Height = 14;
				oItem.Left = 135;
				oItem.Top = 85;
				oItem.Width = 15;
				oItem.LinkTo = "lblArRInvP";
				oCheckBox = (SAPbouiCOM.CheckBox)(oItem.Specific);
				oCheckBox.DataBind.SetBound(true, "", "U_ArRInvP");
				comObject = oCheckBox;
				_calsaZo.ReleaseComObject(ref comObject, false);
				comObject = oItem;
				_calsaZo.ReleaseComObject(ref comObject, false);

				// Production components are counted on the demand side at Top 100. Production
				// orders appear in the supply column opposite them.
				oItem = _form.Items.Add("lblPrdCPri", SAPbouiCOM.BoFormItemTypes.it_STATIC);
				oItem.Height = 14;
				oItem.Left = 10;
				oItem.Top = 100;
				oItem.Width = 120;
				oItem.LinkTo = "lblArRInvP";
				oLabel = (SAPbouiCOM.StaticText)(oItem.Specific);
				oLabel.Caption = "Production Components";
				comObject = oLabel;
				_calsaZo.ReleaseComObject(ref comObject, false);
				comObject = oItem;
				_calsaZo.ReleaseComObject(ref comObject, false);

				oItem = _form.Items.Add("chkPrdCPri", SAPbouiCOM.BoFormItemTypes.it_CHECK_BOX);
				oItem.Height = 14;
				oItem.Left = 135;
				oItem.Top = 100;
				oItem.Width = 15;
				oItem.LinkTo = "lblPrdCPri";
				oCheckBox = (SAPbouiCOM.CheckBox)(oItem.Specific);
				oCheckBox.DataBind.SetBound(true, "", "U_PrdCPri");
				comObject = oCheckBox;
				_calsaZo.ReleaseComObject(ref comObject, false);
				comObject = oItem;
				_calsaZo.ReleaseComObject(ref comObject, false);

				// Transfer order requests are the last demand row at Top 115. Its label is also
				// the link target for the first row of the "Purchase Orders" group below.
				oItem = _form.Items.Add("lblToPri", SAPbouiCOM.BoFormItemTypes.it_STATIC);
				oItem.Height = 14;
				oItem.Left = 10;
				oItem.Top = 115;
				oItem.Width = 120;
				oItem.LinkTo = "lblPrdCPri";
				oLabel = (SAPbouiCOM.StaticText)(oItem.Specific);
				oLabel.Caption = "Transfer Order Requests";
				comObject = oLabel;
				_calsaZo.ReleaseComObject(ref comObject, false);
				comObject = oItem;
				_calsaZo.ReleaseComObject(ref comObject, false);

				oItem = _form.Items.Add("chkToPri", SAPbouiCOM.BoFormItemTypes.it_CHECK_BOX);
				oItem.Height = 14;
				oItem.Left = 135;
				oItem.Top = 115;
				oItem.Width = 15;
				oItem.LinkTo = "lblToPri";
				oCheckBox = (SAPbouiCOM.CheckBox)(oItem.Specific);
				oCheckBox.DataBind.SetBound(true, "", "U_ToPri");
				comObject = oCheckBox;
				_calsaZo.ReleaseComObject(ref comObject, false);
				comObject = oItem;
				_calsaZo.ReleaseComObject(ref comObject, false);

				// The supply column starts at Left 170. Its labels end at x 290 and its check
				// boxes sit at Left 295. The right edge is 310, which is inside the rectangle's
				// edge at 320. Its first row lines up with Forecasts at Top 40.
				oItem = _form.Items.Add("lblSSPri", SAPbouiCOM.BoFormItemTypes.it_STATIC);
				oItem.Height = 14;
				oItem.Left = 170;
				oItem.Top = 40;
				oItem.Width = 120;
				oItem.LinkTo = "chkFcstPri";
				oLabel = (SAPbouiCOM.StaticText)(oItem.Specific);
				oLabel.Caption = "Safety Stock/Inv Min";
				comObject = oLabel;
				_calsaZo.ReleaseComObject(ref comObject, false);
				comObject = oItem;
				_calsaZo.ReleaseComObject(ref comObject, false);

				// Safety stock / inventory minimum is listed as a supply source and bound to
				// U_SSPri. The "Plan By Warehouse" block further on also offers a separate combo,
				// U_UseSsM.
				oItem = _form.Items.Add("chkSSPri", SAPbouiCOM.BoFormItemTypes.it_CHECK_BOX);
				oItem.Height = 14;
				oItem.Left = 295;
				oItem.Top = 40;
				oItem.Width = 15;
				oItem.LinkTo = "lblSSPri";
				oCheckBox = (SAPbouiCOM.CheckBox)(oItem.Specific);
				oCheckBox.DataBind.SetBound(true, "", "U_SSPri");
				comObject = oCheckBox;
				_calsaZo.ReleaseComObject(ref comObject, false);
				comObject = oItem;
				_calsaZo.ReleaseComObject(ref comObject, false);

				// Purchase requests, purchase orders, A/P reserve invoices and production orders
				// follow at Top 55, 70, 85 and 100. Each label links to the one above it.
				oItem = _form.Items.Add("lblReqPri", SAPbouiCOM.BoFormItemTypes.it_STATIC);
				oItem.Height = 14;
				oItem.Left = 170;
				oItem.Top = 55;
				oItem.Width = 120;
				oItem.LinkTo = "lblSSPri";
				oLabel = (SAPbouiCOM.StaticText)(oItem.Specific);
				oLabel.Caption = "Purchase Requests";
				comObject = oLabel;
				_calsaZo.ReleaseComObject(ref comObject, false);
				comObject = oItem;
				_calsaZo.ReleaseComObject(ref comObject, false);

				oItem = _form.Items.Add("chkReqPri", SAPbouiCOM.BoFormItemTypes.it_CHECK_BOX);
				oItem.Height = 14;
				oItem.Left = 295;
				oItem.Top = 55;
				oItem.Width = 15;
				oItem.LinkTo = "lblReqPri";
				oCheckBox = (SAPbouiCOM.CheckBox)(oItem.Specific);
				oCheckBox.DataBind.SetBound(true, "", "U_ReqPri");
				comObject = oCheckBox;
				_calsaZo.ReleaseComObject(ref comObject, false);
				comObject = oItem;
				_calsaZo.ReleaseComObject(ref comObject, false);

				oItem = _form.Items.Add("lblPOPri", SAPbouiCOM.BoFormItemTypes.it_STATIC);
				oItem.Height = 14;
				oItem.Left = 170;
				oItem.Top = 70;
				oItem.Width = 120;
				oItem.LinkTo = "lblReqPri";
				oLabel = (SAPbouiCOM.StaticText)(oItem.Specific);
				oLabel.Caption = "Purchase Orders";
				comObject = oLabel;
				_calsaZo.ReleaseComObject(ref comObject, false);
				comObject = oItem;
				_calsaZo.ReleaseComObject(ref comObject, false);

				oItem = _form.Items.Add("chkPOPri", SAPbouiCOM.BoFormItemTypes.it_CHECK_BOX);
				oItem.Height = 14;
				oItem.Left = 295;
				oItem.Top = 70;
				oItem.Width = 15;
				oItem.LinkTo = "lblPOPri";
				oCheckBox = (SAPbouiCOM.CheckBox)(oItem.Specific);
				oCheckBox.DataBind.SetBound(true, "", "U_POPri");
				comObject = oCheckBox;
				_calsaZo.ReleaseComObject(ref comObject, false);
				comObject = oItem;
				_calsaZo.ReleaseComObject(ref comObject, false);

				// A/P reserve invoices sit at Top 85 in the supply column, opposite A/R reserve
				// invoices in the demand column.
				oItem = _form.Items.Add("lblApRInvP", SAPbouiCOM.BoFormItemTypes.it_STATIC);
				oItem.Height = 14;
				oItem.Left = 170;
				oItem.Top = 85;
				oItem.Width = 120;
				oItem.LinkTo = "lblPOPri";
				oLabel = (SAPbouiCOM.StaticText)(oItem.Specific);
				oLabel.Caption = "A/P Reserve Invoices";
				comObject = oLabel;
				_calsaZo.ReleaseComObject(ref comObject, false);
				comObject = oItem;
				_calsaZo.ReleaseComObject(ref comObject, false);

				oItem = _form.Items.Add("chkApRInvP", SAPbouiCOM.BoFormItemTypes.it_CHECK_BOX);
				oItem.Height = 14;
				oItem.Left = 295;
				oItem.Top = 85;
				oItem.Width = 15;
				oItem.LinkTo = "lblApRInvP";
				oCheckBox = (SAPbouiCOM.CheckBox)(oItem.Specific);
				oCheckBox.DataBind.SetBound(true, "", "U_ApRInvP");
				comObject = oCheckBox;
				_calsaZo.ReleaseComObject(ref comObject, false);
				comObject = oItem;
				_calsaZo.ReleaseComObject(ref comObject, false);

				oItem = _form.Items.Add("lblPrdOPri", SAPbouiCOM.BoFormItemTypes.it_STATIC);
				oItem.Height = 14;
				oItem.Left = 170;
				oItem.Top = 100;
				oItem.Width = 120;
				oItem.LinkTo = "lblApRInvP";
				oLabel = (SAPbouiCOM.StaticText)(oItem.Specific);
				oLabel.Caption = "Production Orders";
				comObject = oLabel;
				_calsaZo.ReleaseComObject(ref comObject, false);
				comObject = oItem;
				_calsaZo.ReleaseComObject(ref comObject, false);

				// This is the last supply check box, bound to U_PrdOPri. The supply column has
				// five rows against six on the demand side, so Top 115 on the right stays empty.
				oItem = _form.Items.Add("chkPrdOPri", SAPbouiCOM.BoFormItemTypes.it_CHECK_BOX);
				oItem.Height = 14;
				oItem.Left = 295;
				oItem.Top = 100;
				oItem.Width = 15;
				oItem.LinkTo = "lblPrdOPri";
				oCheckBox = (SAPbouiCOM.CheckBox)(oItem.Specific);
				oCheckBox.DataBind.SetBound(true, "", "U_PrdOPri");
				comObject = oCheckBox;
				_calsaZo.ReleaseComObject(ref comObject, false);
				comObject = oItem;
				_calsaZo.ReleaseComObject(ref comObject, false);
				//
				// Purchase Order Parameters
				//
				oItem = _form.Items.Add("lblPO", SAPbouiCOM.BoFormItemTypes.it_STATIC);
				// The "Purchase Orders" group header sits at Top 148, below the Include frame that
				// ends at 140. It begins a second block in the left column.
				oItem.Height = 14;
				oItem.Left = 5;
				oItem.Top = 148;
				oItem.Width = 100;
				oLabel = (SAPbouiCOM.StaticText)(oItem.Specific);
				oLabel.Caption = "Purchase Orders";
				comObject = oLabel;
				_calsaZo.ReleaseComObject(ref comObject, false);
				comObject = oItem;
				_calsaZo.ReleaseComObject(ref comObject, false);

				oItem = _form.Items.Add("rctPO", SAPbouiCOM.BoFormItemTypes.it_RECTANGLE);
				// This frame spans y 160 to 230. Its four rows at Top 165, 180, 195 and 210 end at
				// 224.
				oItem.Height = 70;
				oItem.Left = 5;
				oItem.Top = 160;
				oItem.Width = 315;

				// Each day-count row in this group pairs a 120-pixel label with an 80-pixel edit
				// field at Left 135. The edits are bound to U_PODSup, U_POExD and U_PODelD.
				oItem = _form.Items.Add("lblPODSup", SAPbouiCOM.BoFormItemTypes.it_STATIC);
				oItem.Height = 14;
				oItem.Left = 10;
				oItem.Top = 165;
				oItem.Width = 120;
				oItem.LinkTo = "lblToPri";
				oLabel = (SAPbouiCOM.StaticText)(oItem.Specific);
				oLabel.Caption = "Days Supply";
				comObject = oLabel;
				_calsaZo.ReleaseComObject(ref comObject, false);
				comObject = oItem;
				_calsaZo.ReleaseComObject(ref comObject, false);

				// The edit field is bound to U_PODSup. Whatever the user types is stored in that
				// data source as text, subject to the type it was declared with. The field itself
				// does no range checking.
				oItem = _form.Items.Add("txtPODSup", SAPbouiCOM.BoFormItemTypes.it_EDIT);
				oItem.Height = 14;
				oItem.Left = 135;
				oItem.Top = 165;
				oItem.Width = 80;
				oItem.LinkTo = "lblPODSup";
				oEdit = (SAPbouiCOM.EditText)(oItem.Specific);
				oEdit.DataBind.SetBound(true, "", "U_PODSup");
				comObject = oEdit;
				_calsaZo.ReleaseComObject(ref comObject, false);
				comObject = oItem;
				_calsaZo.ReleaseComObject(ref comObject, false);

				oItem = _form.Items.Add("lblPOExD", SAPbouiCOM.BoFormItemTypes.it_STATIC);
				oItem.Height = 14;
				oItem.Left = 10;
				oItem.Top = 180;
				oItem.Width = 120;
				oItem.LinkTo = "lblPODSup";
				oLabel = (SAPbouiCOM.StaticText)(oItem.Specific);
				oLabel.Caption = "Expedite Days";
				comObject = oLabel;
				_calsaZo.ReleaseComObject(ref comObject, false);
				comObject = oItem;
				_calsaZo.ReleaseComObject(ref comObject, false);

				oItem = _form.Items.Add("txtPOExD", SAPbouiCOM.BoFormItemTypes.it_EDIT);
				oItem.Height = 14;
				oItem.Left = 135;
				oItem.Top = 180;
				oItem.Width = 80;
				oItem.LinkTo = "lblPOExD";
				oEdit = (SAPbouiCOM.EditText)(oItem.Specific);
				oEdit.DataBind.SetBound(true, "", "U_POExD");
				comObject = oEdit;
				_calsaZo.ReleaseComObject(ref comObject, false);
				comObject = oItem;
				_calsaZo.ReleaseComObject(ref comObject, false);

				oItem = _form.Items.Add("lblPODelD", SAPbouiCOM.BoFormItemTypes.it_STATIC);
				oItem.Height = 14;
				oItem.Left = 10;
				oItem.Top = 195;
				oItem.Width = 120;
				oItem.LinkTo = "lblPOExD";
				oLabel = (SAPbouiCOM.StaticText)(oItem.Specific);
				oLabel.Caption = "Delay Days";
				comObject = oLabel;
				_calsaZo.ReleaseComObject(ref comObject, false);
				comObject = oItem;
				_calsaZo.ReleaseComObject(ref comObject, false);

				oItem = _form.Items.Add("txtPODelD", SAPbouiCOM.BoFormItemTypes.it_EDIT);
				oItem.Height = 14;
				oItem.Left = 135;
				oItem.Top = 195;
				oItem.Width = 80;
				oItem.LinkTo = "lblPODelD";
				oEdit = (SAPbouiCOM.EditText)(oItem.Specific);
				oEdit.DataBind.SetBound(true, "", "U_PODelD");
				comObject = oEdit;
				_calsaZo.ReleaseComObject(ref comObject, false);
				comObject = oItem;
				_calsaZo.ReleaseComObject(ref comObject, false);

				oItem = _form.Items.Add("lblPoCal", SAPbouiCOM.BoFormItemTypes.it_STATIC);
				oItem.Height = 14;
				oItem.Left = 10;
				oItem.Top = 210;
				oItem.Width = 175;
				oItem.LinkTo = "lblPODelD";
				oLabel = (SAPbouiCOM.StaticText)(oItem.Specific);
				oLabel.Caption = "Use SAP Calendar";
				comObject = oLabel;
				_calsaZo.ReleaseComObject(ref comObject, false);
				comObject = oItem;
				_calsaZo.ReleaseComObject(ref comObject, false);

				// The "Use SAP Calendar" check box for purchase orders is bound to U_PoCal. The
				// production group has its own separate flag, U_PrdCal.
				oItem = _form.Items.Add("chkPoCal", SAPbouiCOM.BoFormItemTypes.it_CHECK_BOX);
				oItem.Height = 14;
				oItem.Left = 135;
				oItem.Top = 210;
				oItem.Width = 15;
				oItem.DisplayDesc = true;
				oItem.LinkTo = "lblPoCal";
				oCheckBox = (SAPbouiCOM.CheckBox)(oItem.Specific);
				oCheckBox.DataBind.SetBound(true, "", "U_PoCal");
				comObject = oCheckBox;
				_calsaZo.ReleaseComObject(ref comObject, false);
				comObject = oItem;
				_calsaZo.ReleaseComObject(ref comObject, false);

				oItem = _form.Items.Add("lblCmbPoQ", SAPbouiCOM.BoFormItemTypes.it_STATIC);
				oItem.Height = 14;
				oItem.Left = 170;
				oItem.Top = 210;
				oItem.Width = 120;
				oItem.LinkTo = "lblPoCal";
				oLabel = (SAPbouiCOM.StaticText)(oItem.Specific);
				oLabel.Caption = "Combine Qty for Disc.";
				comObject = oLabel;
				_calsaZo.ReleaseComObject(ref comObject, false);
				comObject = oItem;
				_calsaZo.ReleaseComObject(ref comObject, false);

				// This check box shares the Top 210 row with the calendar flag and sits in the
				// right half of the group at Left 295. It is bound to U_CmbPoQ.
				oItem = _form.Items.Add("chkCmbPoQ", SAPbouiCOM.BoFormItemTypes.it_CHECK_BOX);
				oItem.Height = 14;
				oItem.Left = 295;
				oItem.Top = 210;
				oItem.Width = 15;
				oItem.DisplayDesc = true;
				oItem.LinkTo = "lblCmbPoQ";
				oCheckBox = (SAPbouiCOM.CheckBox)(oItem.Specific);
				oCheckBox.DataBind.SetBound(true, "", "U_CmbPoQ");
				comObject = oCheckBox;
				_calsaZo.ReleaseComObject(ref comObject, false);
				comObject = oItem;
				_calsaZo.ReleaseComObject(ref comObject, false);
				//
				// Production Order Parameters
				//
				oItem = _form.Items.Add("lblPrdOrd", SAPbouiCOM.BoFormItemTypes.it_STATIC);
				// The "Production Orders" header sits at Top 238, below the purchase-order frame
				// that ends at 230.
				oItem.Height = 14;
				oItem.Left = 5;
				oItem.Top = 238;
				oItem.Width = 100;
				oLabel = (SAPbouiCOM.StaticText)(oItem.Specific);
				oLabel.Caption = "Production Orders";
				comObject = oLabel;
				_calsaZo.ReleaseComObject(ref comObject, false);
				comObject = oItem;
				_calsaZo.ReleaseComObject(ref comObject, false);

				oItem = _form.Items.Add("rctPrdOrd", SAPbouiCOM.BoFormItemTypes.it_RECTANGLE);
				// This frame spans y 255 to 355 and holds six rows from Top 260 to 335. The matrix
				// below starts at Top 365, so it clears the frame's bottom edge by 10 pixels.
				oItem.Height = 100;
				oItem.Left = 5;
				oItem.Top = 255;
				oItem.Width = 315;

				// The day-count rows here mirror the purchase-order group (Days Supply, Expedite
				// Days, Delay Days) but bind to a separate set of aliases: U_PrdDSup, U_PrdExD and
				// U_PrdDelD.
				oItem = _form.Items.Add("lblPrdDSup", SAPbouiCOM.BoFormItemTypes.it_STATIC);
				oItem.Height = 14;
				oItem.Left = 10;
				oItem.Top = 260;
				oItem.Width = 120;
				oItem.LinkTo = "lblCmbPoQ";
				oLabel = (SAPbouiCOM.StaticText)(oItem.Specific);
				oLabel.Caption = "Days Supply";
				comObject = oLabel;
				_calsaZo.ReleaseComObject(ref comObject, false);
				comObject = oItem;
				_calsaZo.ReleaseComObject(ref comObject, false);

				oItem = _form.Items.Add("txtPrdDSup", SAPbouiCOM.BoFormItemTypes.it_EDIT);
				oItem.Height = 14;
				oItem.Left = 135;
				oItem.Top = 260;
				oItem.Width = 80;
				oItem.LinkTo = "lblPrdDSup";
				oEdit = (SAPbouiCOM.EditText)(oItem.Specific);
				oEdit.DataBind.SetBound(true, "", "U_PrdDSup");
				comObject = oEdit;
				_calsaZo.ReleaseComObject(ref comObject, false);
				comObject = oItem;
				_calsaZo.ReleaseComObject(ref comObject, false);

				oItem = _form.Items.Add("lblPrdExD", SAPbouiCOM.BoFormItemTypes.it_STATIC);
				oItem.Height = 14;
				oItem.Left = 10;
				oItem.Top = 275;
				oItem.Width = 120;
				oItem.LinkTo = "lblPrdDSup";
				oLabel = (SAPbouiCOM.StaticText)(oItem.Specific);
				oLabel.Caption = "Expedite Days";
				comObject = oLabel;
				_calsaZo.ReleaseComObject(ref comObject, false);
				comObject = oItem;
				_calsaZo.ReleaseComObject(ref comObject, false);

				oItem = _form.Items.Add("txtPrdExD", SAPbouiCOM.BoFormItemTypes.it_EDIT);
				oItem.Height = 14;
				oItem.Left = 135;
				oItem.Top = 275;
				oItem.Width = 80;
				oItem.LinkTo = "lblPrdExD";
				oEdit = (SAPbouiCOM.EditText)(oItem.Specific);
				oEdit.DataBind.SetBound(true, "", "U_PrdExD");
				comObject = oEdit;
				_calsaZo.ReleaseComObject(ref comObject, false);
				comObject = oItem;
				_calsaZo.ReleaseComObject(ref comObject, false);

				oItem = _form.Items.Add("lblPrdDelD", SAPbouiCOM.BoFormItemTypes.it_STATIC);
				oItem.Height = 14;
				oItem.Left = 10;
				oItem.Top = 290;
				oItem.Width = 120;
				oItem.LinkTo = "lblPrdExD";
				oLabel = (SAPbouiCOM.StaticText)(oItem.Specific);
				oLabel.Caption = "Delay Days";
				comObject = oLabel;
				_calsaZo.ReleaseComObject(ref comObject, false);
				comObject = oItem;
				_calsaZo.ReleaseComObject(ref comObject, false);

				oItem = _form.Items.Add("txtPrdDelD", SAPbouiCOM.BoFormItemTypes.it_EDIT);
				oItem.Height = 14;
				oItem.Left = 135;
				oItem.Top = 290;
				oItem.Width = 80;
				oItem.LinkTo = "lblPrdDelD";
				oEdit = (SAPbouiCOM.EditText)(oItem.Specific);
				oEdit.DataBind.SetBound(true, "", "U_PrdDelD");
				comObject = oEdit;
				_calsaZo.ReleaseComObject(ref comObject, false);
				comObject = oItem;
				_calsaZo.ReleaseComObject(ref comObject, false);

				oItem = _form.Items.Add("lblPOrdSTy", SAPbouiCOM.BoFormItemTypes.it_STATIC);
				oItem.Height = 14;
				oItem.Left = 10;
				oItem.Top = 305;
				oItem.Width = 120;
				oItem.LinkTo = "lblPrdCal";
				oLabel = (SAPbouiCOM.StaticText)(oItem.Specific);
				oLabel.Caption = "Supply Type";
				comObject = oLabel;
				_calsaZo.ReleaseComObject(ref comObject, false);
				comObject = oItem;
				_calsaZo.ReleaseComObject(ref comObject, false);

				// The supply type is a combo box with DisplayDesc set, so it shows each valid
				// value's description instead of its stored value. The valid values are not added
				// here. The selection is stored in U_POrdSTy.
				oItem = _form.Items.Add("cmbPOrdSTy", SAPbouiCOM.BoFormItemTypes.it_COMBO_BOX);
				oItem.Height = 14;
				oItem.Left = 135;
				oItem.Top = 305;
				oItem.Width = 80;
				oItem.DisplayDesc = true;
				oItem.LinkTo = "lblPOrdSTy";
				oCombobox = (SAPbouiCOM.ComboBox)(oItem.Specific);
				oCombobox.DataBind.SetBound(true, "", "U_POrdSTy");
				comObject = oCombobox;
				_calsaZo.ReleaseComObject(ref comObject, false);
				comObject = oItem;
				_calsaZo.ReleaseComObject(ref comObject, false);

				oItem = _form.Items.Add("lblPrdCal", SAPbouiCOM.BoFormItemTypes.it_STATIC);
				oItem.Height = 14;
				oItem.Left = 10;
				oItem.Top = 320;
				oItem.Width = 120;
				oItem.LinkTo = "lblPrdDelD";
				oLabel = (SAPbouiCOM.StaticText)(oItem.Specific);
				oLabel.Caption = "Use SAP Calendar";
				comObject = oLabel;
				_calsaZo.ReleaseComObject(ref comObject, false);
				comObject = oItem;
				_calsaZo.ReleaseComObject(ref comObject, false);

				// The production "Use SAP Calendar" row is at Top 320, below Supply Type. It is
				// bound to U_PrdCal.
				oItem = _form.Items.Add("chkPrdCal", SAPbouiCOM.BoFormItemTypes.it_CHECK_BOX);
				oItem.Height = 14;
				oItem.Left = 135;
				oItem.Top = 320;
				oItem.Width = 15;
				oItem.DisplayDesc = true;
				oItem.LinkTo = "lblPrdCal";
				oCheckBox = (SAPbouiCOM.CheckBox)(oItem.Specific);
				oCheckBox.DataBind.SetBound(true, "", "U_PrdCal");
				comObject = oCheckBox;
				_calsaZo.ReleaseComObject(ref comObject, false);
				comObject = oItem;
				_calsaZo.ReleaseComObject(ref comObject, false);

				oItem = _form.Items.Add("lblPrdCmpA", SAPbouiCOM.BoFormItemTypes.it_STATIC);
				oItem.Height = 14;
				oItem.Left = 170;
				oItem.Top = 320;
				oItem.Width = 120;
				oItem.LinkTo = "chkPrdCal";
				oLabel = (SAPbouiCOM.StaticText)(oItem.Specific);
				oLabel.Caption = "Set Component Available?";
				comObject = oLabel;
				_calsaZo.ReleaseComObject(ref comObject, false);
				comObject = oItem;
				_calsaZo.ReleaseComObject(ref comObject, false);

				// This check box shares the Top 320 row with the calendar flag, in the right half
				// at Left 295. It is bound to U_PrdCmpA.
				oItem = _form.Items.Add("chkPrdCmpA", SAPbouiCOM.BoFormItemTypes.it_CHECK_BOX);
				oItem.Height = 14;
				oItem.Left = 295;
				oItem.Top = 320;
				oItem.Width = 15;
				oItem.LinkTo = "lblPrdCmpA";
				oCheckBox = (SAPbouiCOM.CheckBox)(oItem.Specific);
				oCheckBox.DataBind.SetBound(true, "", "U_PrdCmpA");
				comObject = oCheckBox;
				_calsaZo.ReleaseComObject(ref comObject, false);
				comObject = oItem;
				_calsaZo.ReleaseComObject(ref comObject, false);

				oItem = _form.Items.Add("lblPOrdSD", SAPbouiCOM.BoFormItemTypes.it_STATIC);
				oItem.Height = 14;
				oItem.Left = 10;
				oItem.Top = 335;
				oItem.Width = 120;
				oItem.LinkTo = "lblPOrdSTy";
				oLabel = (SAPbouiCOM.StaticText)(oItem.Specific);
				oLabel.Caption = "Component Due Date";
				comObject = oLabel;
				_calsaZo.ReleaseComObject(ref comObject, false);
				comObject = oItem;
				_calsaZo.ReleaseComObject(ref comObject, false);

				// This combo is the last production row, at Top 335. It shows descriptions and
				// stores the selected value in U_POrdSD. Like the other combos on the form, it
				// gets no valid values in this method.
				oItem = _form.Items.Add("cmbPOrdSD", SAPbouiCOM.BoFormItemTypes.it_COMBO_BOX);
				oItem.Height = 14;
				oItem.Left = 135;
				oItem.Top = 335;
				oItem.Width = 80;
				oItem.DisplayDesc = true;
				oItem.LinkTo = "lblPOrdSD";
				oCombobox = (SAPbouiCOM.ComboBox)(oItem.Specific);
				oCombobox.DataBind.SetBound(true, "", "U_POrdSD");
				comObject = oCombobox;
				_calsaZo.ReleaseComObject(ref comObject, false);
				comObject = oItem;
				_calsaZo.ReleaseComObject(ref comObject, false);
				//
				// Plan By Warehouse
				//
				oItem = _form.Items.Add("lblPByWhs", SAPbouiCOM.BoFormItemTypes.it_STATIC);
				// The "Plan By Warehouse" block starts the right column at Left 340. It uses
				// 215-pixel labels ending at x 555, with controls at Left 560. Its rows step 15
				// pixels from Top 10 to Top 130.
				oItem.Height = 14;
				oItem.Left = 340;
				oItem.Top = 10;
				oItem.Width = 215;
				oItem.LinkTo = "rctInc";
				oLabel = (SAPbouiCOM.StaticText)(oItem.Specific);
				oLabel.Caption = "Plan By Warehouse";
				comObject = oLabel;
				_calsaZo.ReleaseComObject(ref comObject, false);
				comObject = oItem;
				_calsaZo.ReleaseComObject(ref comObject, false);

				// This check box is bound to U_PByWhs. It sits alone on the Top 10 row and is also
				// the link target of the "Last Generation" heading further right.
				oItem = _form.Items.Add("chkPByWhs", SAPbouiCOM.BoFormItemTypes.it_CHECK_BOX);
				oItem.Height = 14;
				oItem.Left = 560;
				oItem.Top = 10;
				oItem.Width = 15;
				oItem.LinkTo = "lblPByWhs";
				oCheckBox = (SAPbouiCOM.CheckBox)(oItem.Specific);
				oCheckBox.DataBind.SetBound(true, "", "U_PByWhs");
				comObject = oCheckBox;
				_calsaZo.ReleaseComObject(ref comObject, false);
				comObject = oItem;
				_calsaZo.ReleaseComObject(ref comObject, false);

				oItem = _form.Items.Add("lblRndPSup", SAPbouiCOM.BoFormItemTypes.it_STATIC);
				oItem.Height = 14;
				oItem.Left = 340;
				oItem.Top = 25;
				oItem.Width = 215;
				oItem.LinkTo = "lblPByWhs";
				oLabel = (SAPbouiCOM.StaticText)(oItem.Specific);
				oLabel.Caption = "Round Up Planned Supplies";
				comObject = oLabel;
				_calsaZo.ReleaseComObject(ref comObject, false);
				comObject = oItem;
				_calsaZo.ReleaseComObject(ref comObject, false);

				// The "Round Up Planned Supplies" check box is bound to U_RndPSup at Top 25.
				oItem = _form.Items.Add("chkRndPSup", SAPbouiCOM.BoFormItemTypes.it_CHECK_BOX);
				oItem.Height = 14;
				oItem.Left = 560;
				oItem.Top = 25;
				oItem.Width = 15;
				oItem.LinkTo = "lblRndPSup";
				oCheckBox = (SAPbouiCOM.CheckBox)(oItem.Specific);
				oCheckBox.DataBind.SetBound(true, "", "U_RndPSup");
				comObject = oCheckBox;
				_calsaZo.ReleaseComObject(ref comObject, false);
				comObject = oItem;
				_calsaZo.ReleaseComObject(ref comObject, false);

				oItem = _form.Items.Add("lblPAvail", SAPbouiCOM.BoFormItemTypes.it_STATIC);
				oItem.Height = 14;
				oItem.Left = 340;
				oItem.Top = 40;
				oItem.Width = 215;
				oItem.LinkTo = "lblPrdCal";
				oLabel = (SAPbouiCOM.StaticText)(oItem.Specific);
				oLabel.Caption = "Update Projected Availability Data";
				comObject = oLabel;
				_calsaZo.ReleaseComObject(ref comObject, false);
				comObject = oItem;
				_calsaZo.ReleaseComObject(ref comObject, false);

				// The "Update Projected Availability Data" check box is bound to U_PAvail at Top
				// 40.
				oItem = _form.Items.Add("chkPAvail", SAPbouiCOM.BoFormItemTypes.it_CHECK_BOX);
				oItem.Height = 14;
				oItem.Left = 560;
				oItem.Top = 40;
				oItem.Width = 15;
				oItem.DisplayDesc = true;
				oItem.LinkTo = "lblPAvail";
				oCheckBox = (SAPbouiCOM.CheckBox)(oItem.Specific);
				oCheckBox.DataBind.SetBound(true, "", "U_PAvail");
				comObject = oCheckBox;
				_calsaZo.ReleaseComObject(ref comObject, false);
				comObject = oItem;
				_calsaZo.ReleaseComObject(ref comObject, false);

				oItem = _form.Items.Add("lblMthsAvg", SAPbouiCOM.BoFormItemTypes.it_STATIC);
				oItem.Height = 14;
				oItem.Left = 340;
				oItem.Top = 55;
				oItem.Width = 215;
				oItem.LinkTo = "lblPAvail";
				oLabel = (SAPbouiCOM.StaticText)(oItem.Specific);
				oLabel.Caption = "Number of Months Average to Display";
				comObject = oLabel;
				_calsaZo.ReleaseComObject(ref comObject, false);
				comObject = oItem;
				_calsaZo.ReleaseComObject(ref comObject, false);

				// The number of months to average is entered as free text in a 60-pixel edit field
				// bound to U_MthsAvg. This method does not limit the range.
				oItem = _form.Items.Add("txtMthsAvg", SAPbouiCOM.BoFormItemTypes.it_EDIT);
				oItem.Height = 14;
				oItem.Left = 560;
				oItem.Top = 55;
				oItem.Width = 60;
				oItem.LinkTo = "lblMthsAvg";
				oEdit = (SAPbouiCOM.EditText)(oItem.Specific);
				oEdit.DataBind.SetBound(true, "", "U_MthsAvg");
				comObject = oEdit;
				_calsaZo.ReleaseComObject(ref comObject, false);
				comObject = oItem;
				_calsaZo.ReleaseComObject(ref comObject, false);

				oItem = _form.Items.Add("lblORNumD", SAPbouiCOM.BoFormItemTypes.it_STATIC);
				oItem.Height = 14;
				oItem.Left = 340;
				oItem.Top = 70;
				oItem.Width = 215;
				oItem.LinkTo = "lblMthsAvg";
				oLabel = (SAPbouiCOM.StaticText)(oItem.Specific);
				oLabel.Caption = "Order Rec Number Days";
				comObject = oLabel;
				_calsaZo.ReleaseComObject(ref comObject, false);
				comObject = oItem;
				_calsaZo.ReleaseComObject(ref comObject, false);

				// The order recommendation day count is a 60-pixel edit field bound to U_ORNumD at
				// Top 70.
				oItem = _form.Items.Add("txtORNumD", SAPbouiCOM.BoFormItemTypes.it_EDIT);
				oItem.Height = 14;
				oItem.Left = 560;
				oItem.Top = 70;
				oItem.Width = 60;
				oItem.DisplayDesc = true;
				oItem.LinkTo = "lblORNumD";
				oEdit = (SAPbouiCOM.EditText)(oItem.Specific);
				oEdit.DataBind.SetBound(true, "", "U_ORNumD");
				comObject = oEdit;
				_calsaZo.ReleaseComObject(ref comObject, false);
				comObject = oItem;
				_calsaZo.ReleaseComObject(ref comObject, false);

				oItem = _form.Items.Add("lblUseSsM", SAPbouiCOM.BoFormItemTypes.it_STATIC);
				oItem.Height = 14;
				oItem.Left = 340;
				oItem.Top = 85;
				oItem.Width = 215;
				oItem.LinkTo = "lblORNumD";
				oLabel = (SAPbouiCOM.StaticText)(oItem.Specific);
				oLabel.Caption = "Use Safety Stock or Inv. Minumum";
				comObject = oLabel;
				_calsaZo.ReleaseComObject(ref comObject, false);
				comObject = oItem;
				_calsaZo.ReleaseComObject(ref comObject, false);

				// This combo chooses how safety stock or inventory minimum is used, stored in
				// U_UseSsM. At 100 pixels, it is the widest control in the block.
				oItem = _form.Items.Add("cmbUseSsM", SAPbouiCOM.BoFormItemTypes.it_COMBO_BOX);
				oItem.Height = 14;
				oItem.Left = 560;
				oItem.Top = 85;
				oItem.Width = 100;
				oItem.DisplayDesc = true;
				oItem.LinkTo = "lblUseSsM";
				oCombobox = (SAPbouiCOM.ComboBox)(oItem.Specific);
				oCombobox.DataBind.SetBound(true, "", "U_UseSsM");
				comObject = oCombobox;
				_calsaZo.ReleaseComObject(ref comObject, false);
				comObject = oItem;
				_calsaZo.ReleaseComObject(ref comObject, false);

				oItem = _form.Items.Add("lblToDSup", SAPbouiCOM.BoFormItemTypes.it_STATIC);
				oItem.Height = 14;
				oItem.Left = 340;
				oItem.Top = 100;
				oItem.Width = 215;
				oItem.LinkTo = "lblUseSsM";
				oLabel = (SAPbouiCOM.StaticText)(oItem.Specific);
				oLabel.Caption = "Transfer Ord Days Supply";
				comObject = oLabel;
				_calsaZo.ReleaseComObject(ref comObject, false);
				comObject = oItem;
				_calsaZo.ReleaseComObject(ref comObject, false);

				// The transfer-order days-supply value is bound to U_ToDSup. It is the only
				// day-count for transfer orders on the form; purchase and production orders each
				// have their own group.
				oItem = _form.Items.Add("txtToDSup", SAPbouiCOM.BoFormItemTypes.it_EDIT);
				oItem.Height = 14;
				oItem.Left = 560;
				oItem.Top = 100;
				oItem.Width = 60;
				oItem.LinkTo = "lblToDSup";
				oEdit = (SAPbouiCOM.EditText)(oItem.Specific);
				oEdit.DataBind.SetBound(true, "", "U_ToDSup");
				comObject = oEdit;
				_calsaZo.ReleaseComObject(ref comObject, false);
				comObject = oItem;
				_calsaZo.ReleaseComObject(ref comObject, false);

				oItem = _form.Items.Add("lblAlcInvD", SAPbouiCOM.BoFormItemTypes.it_STATIC);
				oItem.Height = 14;
				oItem.Left = 340;
				oItem.Top = 115;
				oItem.Width = 215;
				oItem.LinkTo = "lblToDSup";
				oLabel = (SAPbouiCOM.StaticText)(oItem.Specific);
				oLabel.Caption = "Allocate Inv Through Days";
				comObject = oLabel;
				_calsaZo.ReleaseComObject(ref comObject, false);
				comObject = oItem;
				_calsaZo.ReleaseComObject(ref comObject, false);

				// The allocation day limit for inventory is bound to U_AlcInvD at Top 115.
				oItem = _form.Items.Add("txtAlcInvD", SAPbouiCOM.BoFormItemTypes.it_EDIT);
				oItem.Height = 14;
				oItem.Left = 560;
				oItem.Top = 115;
				oItem.Width = 60;
				oItem.LinkTo = "lblAlcInvD";
				oEdit = (SAPbouiCOM.EditText)(oItem.Specific);
				oEdit.DataBind.SetBound(true, "", "U_AlcInvD");
				comObject = oEdit;
				_calsaZo.ReleaseComObject(ref comObject, false);
				comObject = oItem;
				_calsaZo.ReleaseComObject(ref comObject, false);

				oItem = _form.Items.Add("lblDck2Stk", SAPbouiCOM.BoFormItemTypes.it_STATIC);
				oItem.Height = 14;
				oItem.Left = 340;
				oItem.Top = 130;
				oItem.Width = 215;
				oItem.LinkTo = "lblAlcInvD";
				oLabel = (SAPbouiCOM.StaticText)(oItem.Specific);
				oLabel.Caption = "Dock to Stock Lead Days";
				comObject = oLabel;
				_calsaZo.ReleaseComObject(ref comObject, false);
				comObject = oItem;
				_calsaZo.ReleaseComObject(ref comObject, false);

				// The dock-to-stock lead days value is bound to U_Dck2Stk and ends the block at
				// Top 130. The next group's frame starts at Top 165.
				oItem = _form.Items.Add("txtDck2Stk", SAPbouiCOM.BoFormItemTypes.it_EDIT);
				oItem.Height = 14;
				oItem.Left = 560;
				oItem.Top = 130;
				oItem.Width = 60;
				oItem.LinkTo = "lblDck2Stk";
				oEdit = (SAPbouiCOM.EditText)(oItem.Specific);
				oEdit.DataBind.SetBound(true, "", "U_Dck2Stk");
				comObject = oEdit;
				_calsaZo.ReleaseComObject(ref comObject, false);
				comObject = oItem;
				_calsaZo.ReleaseComObject(ref comObject, false);
				//
				// Forecasting
				//
				oItem = _form.Items.Add("lblFcst", SAPbouiCOM.BoFormItemTypes.it_STATIC);
				// The "Forecasts" group header sits at Top 153 in the right column, with its frame
				// spanning y 165 to 250. Labels here are 145 pixels wide, and controls start at
				// Left 490.
				oItem.Height = 14;
				oItem.Left = 335;
				oItem.Top = 153;
				oItem.Width = 100;
				oLabel = (SAPbouiCOM.StaticText)(oItem.Specific);
				oLabel.Caption = "Forecasts";
				comObject = oLabel;
				_calsaZo.ReleaseComObject(ref comObject, false);
				comObject = oItem;
				_calsaZo.ReleaseComObject(ref comObject, false);

				oItem = _form.Items.Add("rctFcst", SAPbouiCOM.BoFormItemTypes.it_RECTANGLE);
				oItem.Height = 85;
				oItem.Left = 335;
				oItem.Top = 165;
				oItem.Width = 315;
				oItem.LinkTo = "lblFcst";

				oItem = _form.Items.Add("lblFcstCd", SAPbouiCOM.BoFormItemTypes.it_STATIC);
				oItem.Height = 14;
				oItem.Left = 340;
				oItem.Top = 170;
				oItem.Width = 145;
				oItem.LinkTo = "lblDck2Stck";
				oLabel = (SAPbouiCOM.StaticText)(oItem.Specific);
				oLabel.Caption = "Forecast Code";
				comObject = oLabel;
				_calsaZo.ReleaseComObject(ref comObject, false);
				comObject = oItem;
				_calsaZo.ReleaseComObject(ref comObject, false);

				// The forecast code combo is 150 pixels wide and ends at x 640, inside the frame's
				// right edge at 650. It shows descriptions and stores the chosen code in U_FcstCd.
				// No valid values are set here.
				oItem = _form.Items.Add("cmbFcstCd", SAPbouiCOM.BoFormItemTypes.it_COMBO_BOX);
				oItem.Height = 14;
				oItem.Left = 490;
				oItem.Top = 170;
				oItem.Width = 150;
				oItem.DisplayDesc = true;
				oItem.LinkTo = "lblFcstCd";
				oCombobox = (SAPbouiCOM.ComboBox)(oItem.Specific);
				oCombobox.DataBind.SetBound(true, "", "U_FcstCd");
				comObject = oCombobox;
				_calsaZo.ReleaseComObject(ref comObject, false);
				comObject = oItem;
				_calsaZo.ReleaseComObject(ref comObject, false);

				oItem = _form.Items.Add("lblFcstCB", SAPbouiCOM.BoFormItemTypes.it_STATIC);
				oItem.Height = 14;
				oItem.Left = 340;
				oItem.Top = 185;
				oItem.Width = 145;
				oItem.LinkTo = "lblPrdDelD";
				oLabel = (SAPbouiCOM.StaticText)(oItem.Specific);
				oLabel.Caption = "Consume Before Days";
				comObject = oLabel;
				_calsaZo.ReleaseComObject(ref comObject, false);
				comObject = oItem;
				_calsaZo.ReleaseComObject(ref comObject, false);

				// Consume Before Days and Consume After Days are two separate 60-pixel edits,
				// bound to U_FcstCB and U_FcstCA. They form a pair that together give the window
				// of days on either side of a date.
				oItem = _form.Items.Add("txtFcstCB", SAPbouiCOM.BoFormItemTypes.it_EDIT);
				oItem.Height = 14;
				oItem.Left = 490;
				oItem.Top = 185;
				oItem.Width = 60;
				oItem.LinkTo = "lblFcstCB";
				oEdit = (SAPbouiCOM.EditText)(oItem.Specific);
				oEdit.DataBind.SetBound(true, "", "U_FcstCB");
				comObject = oEdit;
				_calsaZo.ReleaseComObject(ref comObject, false);
				comObject = oItem;
				_calsaZo.ReleaseComObject(ref comObject, false);

				oItem = _form.Items.Add("lblFcstCA", SAPbouiCOM.BoFormItemTypes.it_STATIC);
				oItem.Height = 14;
				oItem.Left = 340;
				oItem.Top = 200;
				oItem.Width = 145;
				oItem.LinkTo = "lblFcstCB";
				oLabel = (SAPbouiCOM.StaticText)(oItem.Specific);
				oLabel.Caption = "Consume After Days";
				comObject = oLabel;
				_calsaZo.ReleaseComObject(ref comObject, false);
				comObject = oItem;
				_calsaZo.ReleaseComObject(ref comObject, false);

				oItem = _form.Items.Add("txtFcstCA", SAPbouiCOM.BoFormItemTypes.it_EDIT);
				oItem.Height = 14;
				oItem.Left = 490;
				oItem.Top = 200;
				oItem.Width = 60;
				oItem.LinkTo = "lblFcstCA";
				oEdit = (SAPbouiCOM.EditText)(oItem.Specific);
				oEdit.DataBind.SetBound(true, "", "U_FcstCA");
				comObject = oEdit;
				_calsaZo.ReleaseComObject(ref comObject, false);
				comObject = oItem;
				_calsaZo.ReleaseComObject(ref comObject, false);

				oItem = _form.Items.Add("lblFAsOf", SAPbouiCOM.BoFormItemTypes.it_STATIC);
				oItem.Height = 14;
				oItem.Left = 340;
				oItem.Top = 215;
				oItem.Width = 145;
				oItem.LinkTo = "lblFcstCA";
				oLabel = (SAPbouiCOM.StaticText)(oItem.Specific);
				oLabel.Caption = "Forecast as of date";
				comObject = oLabel;
				_calsaZo.ReleaseComObject(ref comObject, false);
				comObject = oItem;
				_calsaZo.ReleaseComObject(ref comObject, false);

				// The as-of date is an ordinary edit field bound to U_FAsOf. Any date formatting
				// or validation comes from how that data source is declared, not from this item.
				oItem = _form.Items.Add("txtFAsOf", SAPbouiCOM.BoFormItemTypes.it_EDIT);
				oItem.Height = 14;
				oItem.Left = 490;
				oItem.Top = 215;
				oItem.Width = 60;
				oItem.DisplayDesc = true;
				oItem.LinkTo = "lblFAsOf";
				oEdit = (SAPbouiCOM.EditText)(oItem.Specific);
				oEdit.DataBind.SetBound(true, "", "U_FAsOf");
				comObject = oEdit;
				_calsaZo.ReleaseComObject(ref comObject, false);
				comObject = oItem;
				_calsaZo.ReleaseComObject(ref comObject, false);

				oItem = _form.Items.Add("lblFConBy", SAPbouiCOM.BoFormItemTypes.it_STATIC);
				oItem.Height = 14;
				oItem.Left = 340;
				oItem.Top = 230;
				oItem.Width = 145;
				oItem.LinkTo = "lblFAsOf";
				oLabel = (SAPbouiCOM.StaticText)(oItem.Specific);
				oLabel.Caption = "Forecast Consume By";
				comObject = oLabel;
				_calsaZo.ReleaseComObject(ref comObject, false);
				comObject = oItem;
				_calsaZo.ReleaseComObject(ref comObject, false);

				// The consume-by mode is a narrow 60-pixel combo bound to U_FConBy, on the last
				// forecast row at Top 230. Its bottom edge at 244 is inside the frame's bottom at
				// 250.
				oItem = _form.Items.Add("cmbFConBy", SAPbouiCOM.BoFormItemTypes.it_COMBO_BOX);
				oItem.Height = 14;
				oItem.Left = 490;
				oItem.Top = 230;
				oItem.Width = 60;
				oItem.DisplayDesc = true;
				oItem.LinkTo = "lblFConBy";
				oCombobox = (SAPbouiCOM.ComboBox)(oItem.Specific);
				oCombobox.DataBind.SetBound(true, "", "U_FConBy");
				comObject = oCombobox;
				_calsaZo.ReleaseComObject(ref comObject, false);
				comObject = oItem;
				_calsaZo.ReleaseComObject(ref comObject, false);
				//
				// Messages
				//
				oItem = _form.Items.Add("lblMsg", SAPbouiCOM.BoFormItemTypes.it_STATIC);
				// The "Messages" group uses a short frame from y 265 to 310 that holds two rows of
				// two check boxes each. Left-hand pairs sit at x 340/470 and right-hand pairs at x
				// 500/625.
				oItem.Height = 14;
				oItem.Left = 335;
				oItem.Top = 253;
				oItem.Width = 100;
				oItem.LinkTo = "rctFcst";
				oLabel = (SAPbouiCOM.StaticText)(oItem.Specific);
				oLabel.Caption = "Messages";
				comObject = oLabel;
				_calsaZo.ReleaseComObject(ref comObject, false);
				comObject = oItem;
				_calsaZo.ReleaseComObject(ref comObject, false);

				oItem = _form.Items.Add("rctMsg", SAPbouiCOM.BoFormItemTypes.it_RECTANGLE);
				oItem.Height = 45;
				oItem.Left = 335;
				oItem.Top = 265;
				oItem.Width = 315;
				oItem.LinkTo = "lblMsg";

				oItem = _form.Items.Add("lblMsgDWhs", SAPbouiCOM.BoFormItemTypes.it_STATIC);
				oItem.Height = 14;
				oItem.Left = 340;
				oItem.Top = 270;
				oItem.Width = 120;
				oItem.LinkTo = "lblFConBy";
				oLabel = (SAPbouiCOM.StaticText)(oItem.Specific);
				oLabel.Caption = "Sup Whs <> Dem Whs";
				comObject = oLabel;
				_calsaZo.ReleaseComObject(ref comObject, false);
				comObject = oItem;
				_calsaZo.ReleaseComObject(ref comObject, false);

				// The warehouse-mismatch message flag is bound to U_MsgDWhs and sits in the left
				// half of the Top 270 row.
				oItem = _form.Items.Add("chkMsgDWhs", SAPbouiCOM.BoFormItemTypes.it_CHECK_BOX);
				oItem.Height = 14;
				oItem.Left = 470;
				oItem.Top = 270;
				oItem.Width = 15;
				oItem.DisplayDesc = true;
				oItem.LinkTo = "lblMsgDWhs";
				oCheckBox = (SAPbouiCOM.CheckBox)(oItem.Specific);
				oCheckBox.DataBind.SetBound(true, "", "U_MsgDWhs");
				comObject = oCheckBox;
				_calsaZo.ReleaseComObject(ref comObject, false);
				comObject = oItem;
				_calsaZo.ReleaseComObject(ref comObject, false);

				oItem = _form.Items.Add("lblMsgEOQ", SAPbouiCOM.BoFormItemTypes.it_STATIC);
				oItem.Height = 14;
				oItem.Left = 500;
				oItem.Top = 270;
				oItem.Width = 120;
				oItem.LinkTo = "chkMsgDWhs";
				oLabel = (SAPbouiCOM.StaticText)(oItem.Specific);
				oLabel.Caption = "Qty < EOQ";
				comObject = oLabel;
				_calsaZo.ReleaseComObject(ref comObject, false);
				comObject = oItem;
				_calsaZo.ReleaseComObject(ref comObject, false);

				// The EOQ message flag is bound to U_MsgEOQ. It shares the Top 270 row, and its
				// label links to the check box to its left.
				oItem = _form.Items.Add("chkMsgEOQ", SAPbouiCOM.BoFormItemTypes.it_CHECK_BOX);
				oItem.Height = 14;
				oItem.Left = 625;
				oItem.Top = 270;
				oItem.Width = 15;
				oItem.DisplayDesc = true;
				oItem.LinkTo = "lblMsgEOQ";
				oCheckBox = (SAPbouiCOM.CheckBox)(oItem.Specific);
				oCheckBox.DataBind.SetBound(true, "", "U_MsgEOQ");
				comObject = oCheckBox;
				_calsaZo.ReleaseComObject(ref comObject, false);
				comObject = oItem;
				_calsaZo.ReleaseComObject(ref comObject, false);

				oItem = _form.Items.Add("lblMsgOMin", SAPbouiCOM.BoFormItemTypes.it_STATIC);
				oItem.Height = 14;
				oItem.Left = 340;
				oItem.Top = 285;
				oItem.Width = 120;
				oItem.LinkTo = "lblMsgDWhs";
				oLabel = (SAPbouiCOM.StaticText)(oItem.Specific);
				oLabel.Caption = "Qty < Order Minimum";
				comObject = oLabel;
				_calsaZo.ReleaseComObject(ref comObject, false);
				comObject = oItem;
				_calsaZo.ReleaseComObject(ref comObject, false);

				// The order-minimum message flag is bound to U_MsgOMin at Top 285 on the left.
				oItem = _form.Items.Add("chkMsgOMin", SAPbouiCOM.BoFormItemTypes.it_CHECK_BOX);
				oItem.Height = 14;
				oItem.Left = 470;
				oItem.Top = 285;
				oItem.Width = 15;
				oItem.DisplayDesc = true;
				oItem.LinkTo = "lblMsgOMin";
				oCheckBox = (SAPbouiCOM.CheckBox)(oItem.Specific);
				oCheckBox.DataBind.SetBound(true, "", "U_MsgOMin");
				comObject = oCheckBox;
				_calsaZo.ReleaseComObject(ref comObject, false);
				comObject = oItem;
				_calsaZo.ReleaseComObject(ref comObject, false);

				oItem = _form.Items.Add("lblMsgMSup", SAPbouiCOM.BoFormItemTypes.it_STATIC);
				oItem.Height = 14;
				oItem.Left = 500;
				oItem.Top = 285;
				oItem.Width = 120;
				oItem.LinkTo = "chkMsgOMin";
				oLabel = (SAPbouiCOM.StaticText)(oItem.Specific);
				oLabel.Caption = "Mult Msg for Supply";
				comObject = oLabel;
				_calsaZo.ReleaseComObject(ref comObject, false);
				comObject = oItem;
				_calsaZo.ReleaseComObject(ref comObject, false);

				// This message flag is bound to U_MsgMSup and finishes the Top 285 row on the
				// right. Its box ends at x 640.
				oItem = _form.Items.Add("chkMsgMSup", SAPbouiCOM.BoFormItemTypes.it_CHECK_BOX);
				oItem.Height = 14;
				oItem.Left = 625;
				oItem.Top = 285;
				oItem.Width = 15;
				oItem.DisplayDesc = true;
				oItem.LinkTo = "lblMsgMSup";
				oCheckBox = (SAPbouiCOM.CheckBox)(oItem.Specific);
				oCheckBox.DataBind.SetBound(true, "", "U_MsgMSup");
				comObject = oCheckBox;
				_calsaZo.ReleaseComObject(ref comObject, false);
				comObject = oItem;
				_calsaZo.ReleaseComObject(ref comObject, false);
				//
				// Scheduling
				//
				oItem = _form.Items.Add("lblSch", SAPbouiCOM.BoFormItemTypes.it_STATIC);
				// The "Scheduling" group frame spans y 330 to 405. It holds three 80-pixel combos
				// and one check box, with controls at Left 490.
				oItem.Height = 14;
				oItem.Left = 335;
				oItem.Top = 318;
				oItem.Width = 100;
				oItem.LinkTo = "rctMsg";
				oLabel = (SAPbouiCOM.StaticText)(oItem.Specific);
				oLabel.Caption = "Scheduling";
				comObject = oLabel;
				_calsaZo.ReleaseComObject(ref comObject, false);
				comObject = oItem;
				_calsaZo.ReleaseComObject(ref comObject, false);

				oItem = _form.Items.Add("rctSch", SAPbouiCOM.BoFormItemTypes.it_RECTANGLE);
				oItem.Height = 75;
				oItem.Left = 335;
				oItem.Top = 330;
				oItem.Width = 315;
				oItem.LinkTo = "lblSch";

				oItem = _form.Items.Add("lblRunSch", SAPbouiCOM.BoFormItemTypes.it_STATIC);
				oItem.Height = 14;
				oItem.Left = 340;
				oItem.Top = 335;
				oItem.Width = 145;
				oItem.LinkTo = "lblSch";
				oLabel = (SAPbouiCOM.StaticText)(oItem.Specific);
				oLabel.Caption = "Run with Planning";
				comObject = oLabel;
				_calsaZo.ReleaseComObject(ref comObject, false);
				comObject = oItem;
				_calsaZo.ReleaseComObject(ref comObject, false);

				// This combo is bound to U_RunSch. It has no valid values in this method, so it
				// shows nothing to pick until they are added.
				oItem = _form.Items.Add("cmbRunSch", SAPbouiCOM.BoFormItemTypes.it_COMBO_BOX);
				oItem.Height = 14;
				oItem.Left = 490;
				oItem.Top = 335;
				oItem.Width = 80;
				oItem.DisplayDesc = true;
				oItem.LinkTo = "lblRunSch";
				oCombobox = (SAPbouiCOM.ComboBox)(oItem.Specific);
				oCombobox.DataBind.SetBound(true, "", "U_RunSch");
				comObject = oCombobox;
				_calsaZo.ReleaseComObject(ref comObject, false);
				comObject = oItem;
				_calsaZo.ReleaseComObject(ref comObject, false);

				oItem = _form.Items.Add("lblSDefCap", SAPbouiCOM.BoFormItemTypes.it_STATIC);
				oItem.Height = 14;
				oItem.Left = 340;
				oItem.Top = 350;
				oItem.Width = 145;
				oItem.LinkTo = "lblRunSch";
				oLabel = (SAPbouiCOM.StaticText)(oItem.Specific);
				oLabel.Caption = "Default Capacity";
				comObject = oLabel;
				_calsaZo.ReleaseComObject(ref comObject, false);
				comObject = oItem;
				_calsaZo.ReleaseComObject(ref comObject, false);

				// The default capacity combo is bound to U_SDefCap at Top 350.
				oItem = _form.Items.Add("cmbSDefCap", SAPbouiCOM.BoFormItemTypes.it_COMBO_BOX);
				oItem.Height = 14;
				oItem.Left = 490;
				oItem.Top = 350;
				oItem.Width = 80;
				oItem.DisplayDesc = true;
				oItem.LinkTo = "lblSDefCap";
				oCombobox = (SAPbouiCOM.ComboBox)(oItem.Specific);
				oCombobox.DataBind.SetBound(true, "", "U_SDefCap");
				comObject = oCombobox;
				_calsaZo.ReleaseComObject(ref comObject, false);
				comObject = oItem;
				_calsaZo.ReleaseComObject(ref comObject, false);

				oItem = _form.Items.Add("lblSDefMtd", SAPbouiCOM.BoFormItemTypes.it_STATIC);
				oItem.Height = 14;
				oItem.Left = 340;
				oItem.Top = 365;
				oItem.Width = 145;
				oItem.LinkTo = "lblSDefCap";
				oLabel = (SAPbouiCOM.StaticText)(oItem.Specific);
				oLabel.Caption = "Default Scheduling Method";
				comObject = oLabel;
				_calsaZo.ReleaseComObject(ref comObject, false);
				comObject = oItem;
				_calsaZo.ReleaseComObject(ref comObject, false);

				// The default scheduling method combo is bound to U_SDefMtd at Top 365.
				oItem = _form.Items.Add("cmbSDefMtd", SAPbouiCOM.BoFormItemTypes.it_COMBO_BOX);
				oItem.Height = 14;
				oItem.Left = 490;
				oItem.Top = 365;
				oItem.Width = 80;
				oItem.DisplayDesc = true;
				oItem.LinkTo = "lblSDefMtd";
				oCombobox = (SAPbouiCOM.ComboBox)(oItem.Specific);
				oCombobox.DataBind.SetBound(true, "", "U_SDefMtd");
				comObject = oCombobox;
				_calsaZo.ReleaseComObject(ref comObject, false);
				comObject = oItem;
				_calsaZo.ReleaseComObject(ref comObject, false);

				oItem = _form.Items.Add("lblSDefAf", SAPbouiCOM.BoFormItemTypes.it_STATIC);
				oItem.Height = 14;
				oItem.Left = 340;
				oItem.Top = 380;
				oItem.Width = 145;
				oItem.LinkTo = "lblDefMtd";
				oLabel = (SAPbouiCOM.StaticText)(oItem.Specific);
				oLabel.Caption = "Default Auto Forward";
				comObject = oLabel;
				_calsaZo.ReleaseComObject(ref comObject, false);
				comObject = oItem;
				_calsaZo.ReleaseComObject(ref comObject, false);

				// Despite the cmb prefix in its UID, this item is created as a check box and cast
				// to CheckBox. Code that fetches cmbSDefAf must treat it as a check box bound to
				// U_SDefAf.
				oItem = _form.Items.Add("cmbSDefAf", SAPbouiCOM.BoFormItemTypes.it_CHECK_BOX);
				oItem.Height = 14;
				oItem.Left = 490;
				oItem.Top = 380;
				oItem.Width = 15;
				oItem.DisplayDesc = true;
				oItem.LinkTo = "lblSDefAf";
				oCheckBox = (SAPbouiCOM.CheckBox)(oItem.Specific);
				oCheckBox.DataBind.SetBound(true, "", "U_SDefAf");
				comObject = oCheckBox;
				_calsaZo.ReleaseComObject(ref comObject, false);
				comObject = oItem;
				_calsaZo.ReleaseComObject(ref comObject, false);
				//
				// Last Gneration
				//
				oItem = _form.Items.Add("lblLGen", SAPbouiCOM.BoFormItemTypes.it_STATIC);
				// The "Last Generation" block at Left 680 is display-only. It shows the user and
				// the start and end of the previous generation through disabled edit fields, with
				// captions at x 690 and values from x 770.
				oItem.Height = 14;
				oItem.Left = 680;
				oItem.Top = 10;
				oItem.Width = 175;
				oItem.LinkTo = "chkPByWhs";
				oLabel = (SAPbouiCOM.StaticText)(oItem.Specific);
				oLabel.Caption = "Last Generation";
				oLabel.Item.TextStyle = 4;
				comObject = oLabel;
				_calsaZo.ReleaseComObject(ref comObject, false);
				comObject = oItem;
				_calsaZo.ReleaseComObject(ref comObject, false);

				oItem = _form.Items.Add("lblLGenUsr", SAPbouiCOM.BoFormItemTypes.it_STATIC);
				oItem.Height = 14;
				oItem.Left = 690;
				oItem.Top = 25;
				oItem.Width = 80;
				oItem.LinkTo = "lblLGen";
				oLabel = (SAPbouiCOM.StaticText)(oItem.Specific);
				oLabel.Caption = "User";
				comObject = oLabel;
				_calsaZo.ReleaseComObject(ref comObject, false);
				comObject = oItem;
				_calsaZo.ReleaseComObject(ref comObject, false);

				// This edit is disabled, so the user cannot type into it. Its value, U_LGenUsr,
				// comes only from whatever fills that data source.
				oItem = _form.Items.Add("txtLGenUsr", SAPbouiCOM.BoFormItemTypes.it_EDIT);
				oItem.Height = 14;
				oItem.Left = 770;
				oItem.Top = 25;
				oItem.Width = 135;
				oItem.DisplayDesc = true;
				oItem.LinkTo = "lblLGenUsr";
				oItem.Enabled = false;
				oEdit = (SAPbouiCOM.EditText)(oItem.Specific);
				oEdit.DataBind.SetBound(true, "", "U_LGenUsr");
				comObject = oEdit;
				_calsaZo.ReleaseComObject(ref comObject, false);
				comObject = oItem;
				_calsaZo.ReleaseComObject(ref comObject, false);

				oItem = _form.Items.Add("lblLGenSt", SAPbouiCOM.BoFormItemTypes.it_STATIC);
				oItem.Height = 14;
				oItem.Left = 690;
				oItem.Top = 40;
				oItem.Width = 80;
				oItem.LinkTo = "lblLGenUsr";
				oLabel = (SAPbouiCOM.StaticText)(oItem.Specific);
				oLabel.Caption = "Start";
				comObject = oLabel;
				_calsaZo.ReleaseComObject(ref comObject, false);
				comObject = oItem;
				_calsaZo.ReleaseComObject(ref comObject, false);

				// The start moment is split into a date edit (80 pixels at Left 770) and a time
				// edit (50 pixels at Left 855), bound to U_LGenSDt and U_LGenSTm. Together they
				// end at x 905.
				oItem = _form.Items.Add("txtLGenSDt", SAPbouiCOM.BoFormItemTypes.it_EDIT);
				oItem.Height = 14;
				oItem.Left = 770;
				oItem.Top = 40;
				oItem.Width = 80;
				oItem.DisplayDesc = true;
				oItem.LinkTo = "lblLGenSt";
				oItem.Enabled = false;
				oEdit = (SAPbouiCOM.EditText)(oItem.Specific);
				oEdit.DataBind.SetBound(true, "", "U_LGenSDt");
				comObject = oEdit;
				_calsaZo.ReleaseComObject(ref comObject, false);
				comObject = oItem;
				_calsaZo.ReleaseComObject(ref comObject, false);

				// This is the time half of the start moment. It is linked to the date edit beside
				// it.
				oItem = _form.Items.Add("txtLGenSTm", SAPbouiCOM.BoFormItemTypes.it_EDIT);
				oItem.Height = 14;
				oItem.Left = 855;
				oItem.Top = 40;
				oItem.Width = 50;
				oItem.DisplayDesc = true;
				oItem.LinkTo = "txtLGenSDt";
				oItem.Enabled = false;
				oEdit = (SAPbouiCOM.EditText)(oItem.Specific);
				oEdit.DataBind.SetBound(true, "", "U_LGenSTm");
				comObject = oEdit;
				_calsaZo.ReleaseComObject(ref comObject, false);
				comObject = oItem;
				_calsaZo.ReleaseComObject(ref comObject, false);

				oItem = _form.Items.Add("lblLGenEnd", SAPbouiCOM.BoFormItemTypes.it_STATIC);
				oItem.Height = 14;
				oItem.Left = 690;
				oItem.Top = 55;
				oItem.Width = 80;
				oItem.LinkTo = "lblLGenSt";
				oLabel = (SAPbouiCOM.StaticText)(oItem.Specific);
				oLabel.Caption = "End";
				comObject = oLabel;
				_calsaZo.ReleaseComObject(ref comObject, false);
				comObject = oItem;
				_calsaZo.ReleaseComObject(ref comObject, false);

				// The end moment uses the same date/time split as the start, one row lower at Top
				// 55, bound to U_LGenEDt and U_LGenETm.
				oItem = _form.Items.Add("txtLGenEDt", SAPbouiCOM.BoFormItemTypes.it_EDIT);
				oItem.Height = 14;
				oItem.Left = 770;
				oItem.Top = 55;
				oItem.Width = 80;
				oItem.DisplayDesc = true;
				oItem.LinkTo = "lblLGenSt";
				oItem.Enabled = false;
				oEdit = (SAPbouiCOM.EditText)(oItem.Specific);
				oEdit.DataBind.SetBound(true, "", "U_LGenEDt");
				comObject = oEdit;
				_calsaZo.ReleaseComObject(ref comObject, false);
				comObject = oItem;
				_calsaZo.ReleaseComObject(ref comObject, false);

				// This is the time half of the end moment. It is disabled like every other field
				// in this block.
				oItem = _form.Items.Add("txtLGenETm", SAPbouiCOM.BoFormItemTypes.it_EDIT);
				oItem.Height = 14;
				oItem.Left = 855;
				oItem.Top = 55;
				oItem.Width = 50;
				oItem.DisplayDesc = true;
				oItem.LinkTo = "txtLGenEDt";
				oItem.Enabled = false;
				oEdit = (SAPbouiCOM.EditText)(oItem.Specific);
				oEdit.DataBind.SetBound(true, "", "U_LGenETm");
				comObject = oEdit;
				_calsaZo.ReleaseComObject(ref comObject, false);
				comObject = oItem;
				_calsaZo.ReleaseComObject(ref comObject, false);

				// Warehouse Matrix
				oItem = _form.Items.Add("mtxWhs", SAPbouiCOM.BoFormItemTypes.it_MATRIX);
				// The matrix spans y 365 to 485 under the production-order frame. It ends 10
				// pixels above the buttons at Top 495.
				oItem.Left = 10;
				oItem.Height = 120;
				oItem.Top = 365;
				oItem.Width = 305;
				oMatrix = (SAPbouiCOM.Matrix)(oItem.Specific);
				// With automatic selection mode, SAP Business One handles row selection when the
				// user clicks the row header.
				oMatrix.SelectionMode = SAPbouiCOM.BoMatrixSelect.ms_Auto;
				// Columns can only be added through this collection, so it is fetched once and
				// kept until all three columns exist.
				oColumns = oMatrix.Columns;

				// This read-only 20-pixel column is titled "#" and bound to U_Hash.
				oColumn = oColumns.Add("clHash", SAPbouiCOM.BoFormItemTypes.it_EDIT);
				oColumn.Editable = false;
				oColumn.TitleObject.Caption = "#";
				oColumn.Width = 20;
				oColumn.DataBind.SetBound(true, "", "U_Hash");
				comObject = oColumn;
				_calsaZo.ReleaseComObject(ref comObject, false);

				// This column is hidden and 1 pixel wide, so it still exists and carries U_Code2
				// for each row without being shown. Code can read it by the column UID Code2.
				oColumn = oColumns.Add("Code2", SAPbouiCOM.BoFormItemTypes.it_EDIT);
				oColumn.Editable = false;
				oColumn.TitleObject.Caption = "#";
				oColumn.Width = 1;
				oColumn.Visible = false;
				oColumn.DataBind.SetBound(true, "", "U_Code2");
				comObject = oColumn;
				_calsaZo.ReleaseComObject(ref comObject, false);

				// This is the only editable column: a combo that shows descriptions and is bound
				// to U_cWhsCode. Its width of 267 plus the 20 of the "#" column gives 287 of the
				// matrix's 305 pixels. Its list of warehouses is not filled here.
				oColumn = oColumns.Add("clWhsCode", BoFormItemTypes.it_COMBO_BOX);
				oColumn.Editable = true;
				oColumn.TitleObject.Caption = "Planning Warehouse";
				oColumn.Width = 267;
				oColumn.DisplayDesc = true;
				oColumn.DataBind.SetBound(true, "", "U_cWhsCode");
				comObject = oColumn;
				_calsaZo.ReleaseComObject(ref comObject, false);

				// Release runs from the innermost wrapper outward: the column collection, then the
				// matrix, then the matrix's Item. This mirrors the order in which they were
				// obtained.
				comObject = oColumns;
				_calsaZo.ReleaseComObject(ref comObject, false);
				comObject = oMatrix;
				_calsaZo.ReleaseComObject(ref comObject, false);
				comObject = oItem;
				_calsaZo.ReleaseComObject(ref comObject, false);

				// In SAP Business One, items with UIDs "1" and "2" get the system's built-in OK
				// and Cancel behaviour, and "2" closes the form. These UIDs must stay exactly "1"
				// and "2" for that to happen. The caption here is set explicitly.
				oItem = _form.Items.Add("1", SAPbouiCOM.BoFormItemTypes.it_BUTTON);
				oItem.Height = 19;
				oItem.Left = 5;
				oItem.Top = 495;
				oItem.Width = 65;
				oButton = (SAPbouiCOM.Button)(oItem.Specific);
				oButton.Caption = "Ok";
				comObject = oButton;
				_calsaZo.ReleaseComObject(ref comObject, false);
				comObject = oItem;
				_calsaZo.ReleaseComObject(ref comObject, false);

				// "Cancel" sits at Left 75, 5 pixels after the 65-pixel OK button. That spacing
				// repeats for the Generate button at Left 145.
				oItem = _form.Items.Add("2", SAPbouiCOM.BoFormItemTypes.it_BUTTON);
				oItem.Height = 19;
				oItem.Left = 75;
				oItem.Top = 495;
				oItem.Width = 65;
				oButton = (SAPbouiCOM.Button)(oItem.Specific);
				oButton.Caption = "Cancel";
				comObject = oButton;
				_calsaZo.ReleaseComObject(ref comObject, false);
				comObject = oItem;
				_calsaZo.ReleaseComObject(ref comObject, false);

				// "Generate" has no built-in behaviour. Anything it does depends on event code
				// that recognises the UID "Generate" on this form type.
				oItem = _form.Items.Add("Generate", SAPbouiCOM.BoFormItemTypes.it_BUTTON);
				oItem.Height = 19;
				oItem.Left = 145;
				oItem.Top = 495;
				oItem.Width = 65;
				oButton = (SAPbouiCOM.Button)(oItem.Specific);
				oButton.Caption = "Generate";
				comObject = oButton;
				_calsaZo.ReleaseComObject(ref comObject, false);
				comObject = oItem;
				_calsaZo.ReleaseComObject(ref comObject, false);
			}
			catch (Exception exc)
			{
				// SetProjectError records the exception in the Visual Basic Err object before
				// reporting, and ClearProjectError resets it afterwards. VB-style error state is
				// therefore clear once the catch finishes.
				ProjectData.SetProjectError(exc);
				// The context string is the class name plus the method name, for example
				// "CALRALOR_MatlPlanGenerate.CreateForm". Reflection is used, so the label follows
				// any rename of the class or method.
				_calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), exc);
				ProjectData.ClearProjectError();
			}
			finally
			{
				// This block runs on both the normal and the error path. Each local is passed to
				// ReleaseComObject as it stands at exit. If an exception stopped the build midway,
				// this includes the wrapper that was being configured when it happened.
				comObject = oLabel;
				_calsaZo.ReleaseComObject(ref comObject, false);
				comObject = oEdit;
				_calsaZo.ReleaseComObject(ref comObject, false);
				comObject = oCombobox;
				_calsaZo.ReleaseComObject(ref comObject, false);
				comObject = oCheckBox;
				_calsaZo.ReleaseComObject(ref comObject, false);
				comObject = oButton;
				_calsaZo.ReleaseComObject(ref comObject, false);
				comObject = oColumn;
				_calsaZo.ReleaseComObject(ref comObject, false);
				comObject = oColumns;
				_calsaZo.ReleaseComObject(ref comObject, false);
				comObject = oMatrix;
				_calsaZo.ReleaseComObject(ref comObject, false);
				comObject = oItem;
				_calsaZo.ReleaseComObject(ref comObject, false);
				// The creation-parameters object is released last and is the only release call in
				// the method that passes true. AddEx has already consumed it by this point.
				comObject = oFormCreationPackage;
				_calsaZo.ReleaseComObject(ref comObject, true);
			}
		}
	}
}
