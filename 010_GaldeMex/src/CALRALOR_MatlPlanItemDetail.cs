/*
 * Builds and runs an item planning detail form in the SAP Business One client. It shows item
 * master data and stock figures summed over warehouses, plus a matrix of rows read from the
 * [@LBSIPEGR] table for one item. The constructor creates the whole form in code: CreateForm adds
 * the data sources, the item chooser and every control. The form then opens on the item code last
 * saved for the current user in OUSR. LoadRecordFind turns a direction and the current code into
 * one item code. LoadMatrixHeader fills the header from that code, calls LoadMatrix for the grid
 * and writes the code back to OUSR. Menu and item events drive record navigation, find mode and
 * document drill-down through the shared _form and _docNum fields.
 */
#region Usings

using System;
using SAPbouiCOM;
using CalsaZo;
using System.Data;
using System.Collections.Generic;
using System.Xml.XPath;
using System.Reflection;
using SAPbobsCOM;
using Elderix.Plugin;

#endregion

namespace GaldeMex
{
    public partial class CALRALOR_MatlPlanItemDetail
    {

        #region Private Constants
        private const string _FORM_XML = "CALRALOR_MatlPlanItemDetForm.xml";
        /// <summary>
        /// Form type passed both to GetNewFormUid and to FormCreationParams.FormType in CreateForm,
        /// and exposed through the static FormType property.
        /// </summary>
        private const string _FORM_TYPE = "CALRALOR_MPlan_ItemDet";
        /// <summary>
        /// Menu identifier exposed through the static MenuId property; nothing else in this class
        /// reads it.
        /// </summary>
        private const string _MENU_ID = "CALRALOR_AMMP_ITEM_DETAIL";
        #endregion
       

        #region Enumerations
        /// <summary>
        /// Selects how LoadRecordFind builds its item query. NavNext and NavPrev wrap around when
        /// they run off either end of the item table. NavFirst, NavLast and NavSpecific report
        /// "Record not found." instead.
        /// </summary>
        private enum NavDir
        {
            NavFirst,
            NavLast,
            NavNext,
            NavPrev,
            /// <summary>
            /// Exact match on a given item code; the only direction queried without TOP 1.
            /// </summary>
            NavSpecific
        }
        #endregion

        #region Instance Variables

        /// <summary>
        /// Shared helper used here for status bar messages, exception reporting, new form UIDs, the
        /// record navigation menu and COM release.
        /// </summary>
        private CalsaZo.CalsaZo _calsaZo;
        /// <summary>
        /// DI API company: the source of every Recordset in this class, and its UserName selects
        /// the OUSR row that stores the last viewed item.
        /// </summary>
        private SAPbobsCOM.Company _sboCompany;
        /// <summary>
        /// UI API application, used to create creation-parameter objects and to add the form.
        /// </summary>
        private SAPbouiCOM.Application _sboApplication;

        /// <summary>
        /// The one form this instance drives. It is null until CreateForm runs and again after
        /// Dispose, and the menu and item handlers test for null before touching it.
        /// </summary>
        private SAPbouiCOM.Form _form;

        /// <summary>
        /// Carries the text of a pressed matrix link cell from the before-action phase to the
        /// after-action phase of the same link press, so the cell can be restored or a parent item
        /// loaded.
        /// </summary>
        private string _docNum;


        #endregion

        #region Public Constants

        /// <summary>
        /// Static so callers can match a form type without holding an instance.
        /// </summary>
        public static string FormType
        {
            get { return _FORM_TYPE; }
        }


        public static string MenuId
        {
            get { return _MENU_ID; }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// The three arguments are stored before anything else runs, because both AddEventHandlers
        /// and InitializeForm depend on them. _docNum starts empty so the link handler never
        /// compares against null.
        /// </summary>
        public CALRALOR_MatlPlanItemDetail(ref CalsaZo.CalsaZo calsaZo, ref SAPbobsCOM.Company sboCompany, ref SAPbouiCOM.Application sboApplication)
        {
            _docNum = "";
            _calsaZo = calsaZo;
            _sboCompany = sboCompany;
            _sboApplication = sboApplication;

            // Called before InitializeForm, so _form is still null at this point; MenuEvent and
            // ItemEvent both return early while it is null.
            AddEventHandlers();

            InitializeForm();
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Creates the form-level user data sources that the header controls bind to, and the
        /// ItemDet data table that the matrix binds to. It must run before any control calls
        /// SetBound or DataBind.Bind on these names.
        /// </summary>
        private void AddDataSource()
        {
            try
            {
                // Header values are kept as user data sources, not in a database table.
                // LoadMatrixHeader writes them and ClearDataSource resets them.
                UserDataSources uds = _form.DataSources.UserDataSources;

                // Add User DataSources
                uds.Add("U_Item", BoDataType.dt_LONG_TEXT, 254);
                uds.Add("U_Desc", BoDataType.dt_LONG_TEXT, 254);
                uds.Add("U_ItemGrp", BoDataType.dt_LONG_TEXT, 254);
                uds.Add("U_PrcMtd", BoDataType.dt_LONG_TEXT, 254);

                uds.Add("U_InvItem", BoDataType.dt_LONG_TEXT, 254);
                uds.Add("U_SlsItem", BoDataType.dt_LONG_TEXT, 254);
                uds.Add("U_PurItem", BoDataType.dt_LONG_TEXT, 254);

                uds.Add("U_InvUOM", BoDataType.dt_LONG_TEXT, 254);
                uds.Add("U_LstPlan", BoDataType.dt_LONG_TEXT, 254);

                // Quantity fields use dt_QUANTITY so the bound edits show numbers.
                // LoadMatrixHeader still assigns them as strings taken from the recordset.
                uds.Add("U_QOnHnd", BoDataType.dt_QUANTITY, 254);
                uds.Add("U_QCommit", BoDataType.dt_QUANTITY, 254);
                uds.Add("U_QOnOrd", BoDataType.dt_QUANTITY, 254);
                uds.Add("U_QSStk", BoDataType.dt_QUANTITY, 254);
                uds.Add("U_QAvail", BoDataType.dt_QUANTITY, 254);
                uds.Add("U_QMinInv", BoDataType.dt_QUANTITY, 254);
                uds.Add("U_PVend", BoDataType.dt_LONG_TEXT, 254);
                // Lead time is held as short text. ClearDataSource resets it to "0", and
                // LoadMatrixHeader fills it from OITM.LeadTime, which the query defaults to 0.
                uds.Add("U_LT", BoDataType.dt_SHORT_TEXT, 254);

                uds = null;

                // One data table, "ItemDet", backs the matrix. LoadMatrix refills it with
                // ExecuteQuery each time an item is loaded.
                _form.DataSources.DataTables.Add("ItemDet");
                DataColumns cols = _form.DataSources.DataTables.Item("ItemDet").Columns;

                // These column names match the aliases in the LoadMatrix query and the
                // DataBind.Bind calls in CreateForm and LoadMatrix; renaming one means renaming
                // all three.
                cols.Add("RowNum", BoFieldsType.ft_Integer, 254);
                cols.Add("Code", BoFieldsType.ft_AlphaNumeric, 254);
                // The due date is the only date column. RowNum is the only integer column, and the
                // three quantity columns are floats.
                cols.Add("U_DemDue", BoFieldsType.ft_Date, 254);
                cols.Add("U_DemType", BoFieldsType.ft_AlphaNumeric, 254);
                cols.Add("U_DemDocNum", BoFieldsType.ft_AlphaNumeric, 254);
                cols.Add("U_DemDocEntry", BoFieldsType.ft_AlphaNumeric, 254);
                cols.Add("U_DemLineNum", BoFieldsType.ft_AlphaNumeric, 254);
                cols.Add("U_DemActQty", BoFieldsType.ft_Float, 254);
                cols.Add("U_DemQtyReq", BoFieldsType.ft_Float, 254);
                cols.Add("U_SupQtyPeg", BoFieldsType.ft_Float, 254);
                cols.Add("U_SupType", BoFieldsType.ft_AlphaNumeric, 254);
                cols.Add("U_SupDocNum", BoFieldsType.ft_AlphaNumeric, 254);
                cols.Add("U_SupDocEntry", BoFieldsType.ft_AlphaNumeric, 254);
                cols.Add("U_SupLineNum", BoFieldsType.ft_AlphaNumeric, 254);
                cols.Add("U_PegMsg", BoFieldsType.ft_AlphaNumeric, 254);
                cols.Add("U_DemParItem", BoFieldsType.ft_AlphaNumeric, 254);
                cols.Add("U_DemParType", BoFieldsType.ft_AlphaNumeric, 254);
                cols.Add("U_DemParDocNum", BoFieldsType.ft_AlphaNumeric, 254);
                cols.Add("U_DemParDocEntry", BoFieldsType.ft_AlphaNumeric, 254);
                cols.Add("U_DemWhsCode", BoFieldsType.ft_AlphaNumeric, 254);
                cols.Add("U_SupWhsCode", BoFieldsType.ft_AlphaNumeric, 254);
                
                cols = null;
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(String.Format("{0}.{1}", this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), ex);
            }
        }

        /// <summary>
        /// Blanks the header before a manual find: text fields become "", quantity fields and lead
        /// time become "0". The matrix rows are not cleared here.
        /// </summary>
        private void ClearDataSource()
        {
            try
            {
                UserDataSources uds = _form.DataSources.UserDataSources;

                // Clear User DataSources
                    uds.Item("U_Item").ValueEx = "";
                    uds.Item("U_Desc").ValueEx = "";
                    uds.Item("U_ItemGrp").ValueEx = "";
                    uds.Item("U_PrcMtd").ValueEx = "";

                    uds.Item("U_InvItem").ValueEx = "";
                    uds.Item("U_SlsItem").ValueEx = "";
                    uds.Item("U_PurItem").ValueEx = "";

                    uds.Item("U_InvUOM").ValueEx = "";

                    uds.Item("U_LstPlan").ValueEx = "";

                    // Quantities are reset to "0" rather than "" so the dt_QUANTITY sources keep a
                    // numeric text.
                    uds.Item("U_QOnHnd").ValueEx = "0";
                    uds.Item("U_QCommit").ValueEx = "0";
                    uds.Item("U_QOnOrd").ValueEx = "0";
                    uds.Item("U_QSStk").ValueEx = "0";
                    uds.Item("U_QAvail").ValueEx = "0";
                    uds.Item("U_QMinInv").ValueEx = "0";
                    uds.Item("U_PVend").ValueEx = "";

                    uds.Item("U_LT").ValueEx = "0";

                uds = null;
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(String.Format("{0}.{1}", this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), ex);
            }
        }

        /// <summary>
        /// Adds the single-select item chooser "CFLOITM" that txtItem uses. It must run before
        /// CreateForm sets txtItem's ChooseFromListUID to that ID.
        /// </summary>
        private void AddChooseFromList()
        {
            ChooseFromListCollection cfls = null;
            ChooseFromListCreationParams cflcp = null;
            SAPbouiCOM.ChooseFromList cfl = null;
            SAPbouiCOM.Conditions cons = null;
            SAPbouiCOM.Condition con = null;

            try
            {
                cfls = _form.ChooseFromLists;

                // Product List
                cflcp = (ChooseFromListCreationParams)_sboApplication.CreateObject(BoCreatableObjectType.cot_ChooseFromListCreationParams);
                // With single selection the chooser's SelectedObjects holds at most one row, which
                // is why HandleChooseFromListEvent reads only row 0.
                cflcp.MultiSelection = false;
                cflcp.ObjectType = "4"; // Product
                // The ID txtItem refers to through ChooseFromListUID in CreateForm.
                cflcp.UniqueID = "CFLOITM";

                cfl = cfls.Add(cflcp);

                // Conditions are read from the chooser, changed locally and then applied with
                // SetConditions; adding a condition without that last call leaves the chooser as
                // it was.
                cons = cfl.GetConditions();
                con = cons.Add();

                con.Alias = "ItemCode";
                con.Operation = BoConditionOperation.co_NOT_NULL;
                // The chooser opens with every item whose ItemCode is not null.
                con.CondVal = "*";

                cfl.SetConditions(cons);
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(String.Format("{0}.{1}", this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), ex);
            }
            finally
            {
                // Wrappers are released in reverse order of creation. Only the creation-params
                // object is passed true for fullRelease.
                ReleaseComObject(ref con, false);
                ReleaseComObject(ref cons, false);
                ReleaseComObject(ref cfl, false);
                ReleaseComObject(ref cfls, false);
                ReleaseComObject(ref cflcp, true);
            }
        }

        /// <summary>
        /// Runs form startup in order: create the form and controls, load the user's last item,
        /// lock one menu, then show the form. Status bar messages report each stage.
        /// </summary>
        private void InitializeForm()
        {
            FormCreationParams formCreationParams = null;

            try
            {
                _calsaZo.UpdateStatus("Loading Form. Please Wait...", BoStatusBarMessageType.smt_Warning);

                // Everything below assumes _form was set here. If CreateForm fails, its own
                // handler reports the error and the later steps act on whatever _form holds.
                CreateForm();

                _calsaZo.UpdateStatus("Performing Data Binding. Please Wait...", BoStatusBarMessageType.smt_Warning);

                // Runs before the form is made visible, so the first paint already shows the
                // stored item.
                InitializeNavigation();

                // Turns menu "1282" off for this form only.
                _form.EnableMenu("1282", false);

                // Visible is set only after data is loaded; Update then redraws with the loaded
                // values.
                _form.Visible = true;
                _form.Update();

                _calsaZo.UpdateStatus("Form Loaded Successfully", BoStatusBarMessageType.smt_Success);
            }
            catch (Exception ex)
            {
                // An error status is shown first so the user sees the failure before the exception
                // handler runs.
                _calsaZo.UpdateStatus("Form Load Failed", BoStatusBarMessageType.smt_Error);

                _calsaZo.HandleException(String.Format("{0}.{1}", this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), ex);
            }
            finally
            {
                ReleaseComObject(ref formCreationParams, false);
            }
        }

        /// <summary>
        /// Turns on the record navigation menus for this form and, if the user has a stored last
        /// item, opens on that item.
        /// </summary>
        private void InitializeNavigation()
        {
            string itemKey;

            try
            {
                // Enables the record navigation menus whose IDs MenuEvent handles.
                _calsaZo.EnableRecordNavigationMenu(_form, true);

                // Returns "" when there is no OUSR row, no stored value or a query error. In each
                // of those cases the form opens with no item loaded.
                itemKey = GetSessionItemCode();

                if (itemKey != "")
                    LoadRecordFind(itemKey, NavDir.NavSpecific);
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(String.Format("{0}.{1}", this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), ex);
            }
        }

        /// <summary>
        /// Reads the last item code saved for the current user. UpdateSessionVariables writes it
        /// each time LoadMatrixHeader loads an item.
        /// </summary>
        private string GetSessionItemCode()
        {
            Recordset rs = null;

            string query = "";

            try
            {
                rs = (Recordset)_sboCompany.GetBusinessObject(BoObjectTypes.BoRecordset);
                // Doubling single quotes keeps the user name inside the SQL literal; a name such
                // as AB'C becomes 'AB''C'. isnull turns a missing value into "".
                query = "SELECT isnull(U_CALRALORLstItem,'') U_CALRALORLstItem FROM dbo.OUSR with (nolock) WHERE USER_CODE = '" + _sboCompany.UserName.Replace("'", "''") + "' ";

                rs.DoQuery(query);

                // No OUSR row for this user name yields "" rather than an exception.
                if (rs.EoF)
                    return "";

                return rs.Fields.Item("U_CALRALORLstItem").Value.ToString();

            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(String.Format("{0}.{1}", this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), ex);

                // Errors are reported and then mapped to "", the same value as "nothing stored",
                // so the caller has a single check.
                return "";
            }
            finally
            {
                rs = null;
            }
        }

        /// <summary>
        /// Handles the record navigation and Find menus for this form once the platform has
        /// processed the click (after-action phase). Each handled menu sets BubbleEvent to false.
        /// </summary>
        private void MenuEvent(ref SAPbouiCOM.MenuEvent pVal, ref bool BubbleEvent)
        {
            BubbleEvent = true;

            try
            {
                // Only reacts when this form is the selected one, so the same menu IDs on other
                // open forms are left alone.
                if (_form != null && _form.Selected == true)
                {
                    String menuId;

                    // Before-action clicks only read the menu ID, so the platform continues with
                    // them unchanged.
                    if (pVal.BeforeAction == true)
                    {
                        menuId = pVal.MenuUID;
                    }
                    else
                    {
                        menuId = pVal.MenuUID;
                        // Next takes the code currently in U_Item as its starting point. An empty
                        // U_Item compares lower than any code, so it loads the first item.
                        if (menuId == "1288") // Next Record
                        {
                            try
                            {
                                this.LoadRecordFind(_form.DataSources.UserDataSources.Item("U_Item").ValueEx, NavDir.NavNext);
                                // OK mode is set only after a load attempt that did not throw. A
                                // thrown exception leaves the form in view mode instead.
                                _form.Mode = BoFormMode.fm_OK_MODE;
                            }
                            catch (Exception ex)
                            {
                                _form.Mode = BoFormMode.fm_VIEW_MODE;
                            }
                            // Marks the menu as handled by this form.
                            BubbleEvent = false;
                        }
                        else if (menuId == "1289") // Previous Record
                        {
                            try
                            {
                                // Previous searches for the nearest lower code and wraps to the
                                // last item when none is lower.
                                this.LoadRecordFind(_form.DataSources.UserDataSources.Item("U_Item").ValueEx, NavDir.NavPrev);
                                _form.Mode = BoFormMode.fm_OK_MODE;
                            }
                            catch (Exception ex)
                            {
                                _form.Mode = BoFormMode.fm_VIEW_MODE;
                            }
                            BubbleEvent = false;
                        }
                        else if (menuId == "1290") // First Record
                        {
                            try
                            {
                                // First and Last ignore the current item, so an empty code is
                                // passed.
                                this.LoadRecordFind("", NavDir.NavFirst);
                                _form.Mode = BoFormMode.fm_OK_MODE;
                            }
                            catch (Exception ex)
                            {
                                _form.Mode = BoFormMode.fm_VIEW_MODE;
                            }
                            BubbleEvent = false;
                        }
                        else if (menuId == "1291") // Last Record
                        {
                            try
                            {
                                // Last orders item codes descending and takes the top row.
                                this.LoadRecordFind("", NavDir.NavLast);
                                _form.Mode = BoFormMode.fm_OK_MODE;
                            }
                            catch (Exception ex)
                            {
                                _form.Mode = BoFormMode.fm_VIEW_MODE;
                            }
                            BubbleEvent = false;
                        }
                        else if (menuId == "1281") // Find
                        {
                            try
                            {
                                // Blanks the header first, so the user types a fresh code into an
                                // empty field.
                                ClearDataSource();
                                
                                // txtItem is created disabled. Enabling and clicking it gives it
                                // focus for typing or for opening the chooser.
                                _form.Items.Item("txtItem").Enabled = true;
                                _form.Items.Item("txtItem").Click();
                                // FIND mode is what HandleItemPressedEvent checks when the "1"
                                // button is pressed.
                                _form.Mode = BoFormMode.fm_FIND_MODE;
                            }
                            catch (Exception ex)
                            {
                                _form.Mode = BoFormMode.fm_VIEW_MODE;
                            }
                            BubbleEvent = false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Unfreezes the form so an error in the middle of a menu action does not leave it
                // frozen.
                _form.Freeze(false);
                _calsaZo.HandleException(String.Format("{0}.{1}", this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), ex);
            }
        }

        /// <summary>
        /// Routes item events for this form's UID to the handlers below. Key-down, item-pressed,
        /// link and unload events are handled in the before-action phase; activate, click, link and
        /// chooser events after the action.
        /// </summary>
        private void ItemEvent(String FormUID, ref SAPbouiCOM.ItemEvent pVal, ref bool BubbleEvent)
        {
            BubbleEvent = true;

            try
            {
                // Events for other forms, or any event after Dispose has cleared _form, are
                // ignored.
                if (_form != null && _form.UniqueID == FormUID)
                {
                    if (pVal.BeforeAction)
                    {
                        switch (pVal.EventType)
                        {
                            case SAPbouiCOM.BoEventTypes.et_KEY_DOWN:
                                HandleKeyDownEvent(FormUID, ref pVal, ref BubbleEvent);
                                break;

                            case SAPbouiCOM.BoEventTypes.et_MATRIX_LINK_PRESSED:
                                HandleMatrixLinkPressedEvent(FormUID, ref pVal, ref BubbleEvent);
                                break;

                            case SAPbouiCOM.BoEventTypes.et_ITEM_PRESSED:
                                HandleItemPressedEvent(FormUID, ref pVal, ref BubbleEvent);
                                break;

                            // On unload only _form is cleared. From then on the null check above
                            // stops every later event for this instance.
                            case SAPbouiCOM.BoEventTypes.et_FORM_UNLOAD:
                                Dispose();
                                break;
                        }
                    }
                    else
                    {
                        switch (pVal.EventType)
                        {
                            case SAPbouiCOM.BoEventTypes.et_FORM_ACTIVATE:
                                HandleFormActivateEvent(FormUID, ref pVal, ref BubbleEvent);
                                break;

                            case SAPbouiCOM.BoEventTypes.et_CLICK:
                                HandleClickEvent(FormUID, ref pVal, ref BubbleEvent);
                                break;

                            // Link presses come through in both phases; the handler uses
                            // pVal.BeforeAction to tell them apart.
                            case SAPbouiCOM.BoEventTypes.et_MATRIX_LINK_PRESSED:
                                HandleMatrixLinkPressedEvent(FormUID, ref pVal, ref BubbleEvent);
                                break;

                            case SAPbouiCOM.BoEventTypes.et_CHOOSE_FROM_LIST:
                                HandleChooseFromListEvent(FormUID, ref pVal, ref BubbleEvent);
                                break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(String.Format("{0}.{1}", this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), ex);
            }
        }

        private void HandleClickEvent(String FormUID, ref ItemEvent pVal, ref bool BubbleEvent)
        {
            BubbleEvent = true;

            try
            {
                string itemUID = pVal.ItemUID;

            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(String.Format("{0}.{1}", this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), ex);
            }
        }

        /// <summary>
        /// Handles the "1" button (Ok) and the "Cancel" button. Ok in find mode turns the typed
        /// code into a chooser search; Cancel closes the form.
        /// </summary>
        private void HandleItemPressedEvent(String FormUID, ref ItemEvent pVal, ref bool BubbleEvent)
        {
            string itemCode;

            BubbleEvent = true;
            
            try
            {
                string itemUID = pVal.ItemUID;

                // "1" is the item UID given to the Ok button in CreateForm.
                if (itemUID == "1")
                {
                    // Outside FIND mode the Ok press is passed on to the platform unchanged.
                    if (pVal.FormMode == (int)BoFormMode.fm_FIND_MODE)
                    {
                        if (pVal.BeforeAction)
                        {
                            try
                            {
                                // Reads the typed code before switching mode, because the mode
                                // switch comes first below.
                                itemCode = ((EditText)_form.Items.Item("txtItem").Specific).Value;
                                // Leaves FIND mode now, so this Ok press does not run the
                                // platform's own find.
                                _form.Mode = BoFormMode.fm_OK_MODE;

                                // An empty entry becomes "*", so a blank search still writes a
                                // value back into txtItem.
                                if (string.IsNullOrEmpty(itemCode))
                                    itemCode = "*";

                                ((EditText)_form.Items.Item("txtItem").Specific).Value = itemCode;

                            }
                            catch (Exception ex)
                            {

                            }
                            finally
                            {
                                // In the finally block so the platform's own Ok handling is
                                // suppressed even when reading or writing txtItem throws.
                                BubbleEvent = false;
                            }
                        }
                    }
                }
                else if (itemUID == "Cancel")
                {
                    // Closing the form raises et_FORM_UNLOAD, which clears _form through Dispose.
                    _form.Close();
                    BubbleEvent = false;
                }
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(String.Format("{0}.{1}", this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), ex);
            }
        }

        private void HandleKeyDownEvent(String FormUID, ref ItemEvent pVal, ref bool BubbleEvent)
        {
            try
            {
                
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(String.Format("{0}.{1}", this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), ex);
            }
        }

        /// <summary>
        /// Runs after the form is activated. If txtItem is still enabled, it is left over from find
        /// mode and is disabled again.
        /// </summary>
        private void HandleFormActivateEvent(String FormUID, ref ItemEvent pVal, ref bool BubbleEvent)
        {
            try
            {
                SAPbouiCOM.Items oItems = _form.Items;

                // Only acts while txtItem is enabled, so a normal activation does nothing.
                if (oItems.Item("txtItem").Enabled)
                {
                    oItems.Item("txtItem").Refresh();
                    // Focus moves to the off-screen txtClick first, because txtItem currently
                    // holds focus and is about to be disabled.
                    oItems.Item("txtClick").Click();
                    oItems.Item("txtItem").Enabled = false;
                }

                oItems = null;
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(String.Format("{0}.{1}", this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), ex);
            }
        }

        /// <summary>
        /// Loads the item picked in the item chooser. Only a successful chooser action from txtItem
        /// or btnItem leads to a load.
        /// </summary>
        private void HandleChooseFromListEvent(String FormUID, ref ItemEvent pVal, ref bool BubbleEvent)
        {
            IChooseFromListEvent oCFLEvento = null;
            SAPbouiCOM.DataTable oDTItemCode = null;

            try
            {
                // The generic item event is cast to the chooser event to reach SelectedObjects and
                // ActionSuccess.
                oCFLEvento = (ChooseFromListEvent)pVal;
                oDTItemCode = oCFLEvento.SelectedObjects;

                string itemCode = "";

                try
                {
                    // Takes the first column of the only selected row (the chooser is
                    // single-select).
                    itemCode = oDTItemCode.GetValue(0, 0).ToString();
                }
                catch (Exception ex)
                {
                    // If the read throws, the first item is loaded instead and itemCode stays "".
                    // An empty code passed below with NavSpecific finds no item and shows "Record
                    // not found."
                    LoadRecordFind("", NavDir.NavFirst);
                }

                if (pVal.ItemUID == "txtItem" | pVal.ItemUID == "btnItem")
                {
                    // Loads only when the chooser action succeeded.
                    if (oCFLEvento.ActionSuccess)
                        LoadRecordFind(itemCode, NavDir.NavSpecific);
                }

                // Marks the chooser event as handled by this form.
                BubbleEvent = false;
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(String.Format("{0}.{1}", this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), ex);
            }
            finally
            {
                // Releases the selection table and the event wrapper even when loading failed.
                ReleaseComObject(ref oDTItemCode, false);
                ReleaseComObject(ref oCFLEvento, false);
            }
        }

        /// <summary>
        /// Makes the matrix link columns open the right document. Before the action, the cell's
        /// shown document number is swapped for its hidden DocEntry and the link's object type is
        /// set from the row's type column; the platform then follows the link. After the action,
        /// the number and the neutral link type are put back.
        /// </summary>
        private void HandleMatrixLinkPressedEvent(String FormUID, ref ItemEvent pVal, ref bool BubbleEvent)
        {
            BubbleEvent = true;

            try
            {
                // The form stays frozen from here until the after-action branch, so the user never
                // sees the swapped DocEntry value in the cell.
                if (pVal.BeforeAction)
                {
                    _form.Freeze(true);
                    // Stores the text the pressed cell shows. For the document columns this is a
                    // document number; for clDemPItem it is a parent item code.
                    _docNum = ((EditText)((Matrix)_form.Items.Item(pVal.ItemUID).Specific).Columns.Item(pVal.ColUID).Cells.Item(pVal.Row).Specific).Value;

                    string colUID = pVal.ColUID;

                    // Demand document column: the link target comes from the row's clDemType
                    // value, and the key comes from the hidden clDemDocE column.
                    if (colUID == "clDemDocN")
                    {
                        // Example: a row with clDemType "SO", Dem Doc # 1050 and hidden DocEntry
                        // 812 gets lf_Order and shows 812 for the moment of the press.
                        string docType = ((EditText)((Matrix)_form.Items.Item(pVal.ItemUID).Specific).Columns.Item("clDemType").Cells.Item(pVal.Row).Specific).Value;

                        if(docType == "SO")
                        {
                            ((LinkedButton)((Matrix)_form.Items.Item(pVal.ItemUID).Specific).Columns.Item(pVal.ColUID).ExtendedObject).LinkedObject = SAPbouiCOM.BoLinkedObject.lf_Order;
                            ((EditText)((Matrix)_form.Items.Item(pVal.ItemUID).Specific).Columns.Item(pVal.ColUID).Cells.Item(pVal.Row).Specific).Value = ((EditText)((Matrix)_form.Items.Item(pVal.ItemUID).Specific).Columns.Item("clDemDocE").Cells.Item(pVal.Row).Specific).Value.ToString();
                        }
                        else if(docType == "QU")
                        {
                            ((LinkedButton)((Matrix)_form.Items.Item(pVal.ItemUID).Specific).Columns.Item(pVal.ColUID).ExtendedObject).LinkedObject = SAPbouiCOM.BoLinkedObject.lf_Quotation;
                            ((EditText)((Matrix)_form.Items.Item(pVal.ItemUID).Specific).Columns.Item(pVal.ColUID).Cells.Item(pVal.Row).Specific).Value = ((EditText)((Matrix)_form.Items.Item(pVal.ItemUID).Specific).Columns.Item("clDemDocE").Cells.Item(pVal.Row).Specific).Value.ToString();
                        }
                        else if(docType == "PO")
                        {
                            ((LinkedButton)((Matrix)_form.Items.Item(pVal.ItemUID).Specific).Columns.Item(pVal.ColUID).ExtendedObject).LinkedObject = SAPbouiCOM.BoLinkedObject.lf_PurchaseOrder;
                            ((EditText)((Matrix)_form.Items.Item(pVal.ItemUID).Specific).Columns.Item(pVal.ColUID).Cells.Item(pVal.Row).Specific).Value = ((EditText)((Matrix)_form.Items.Item(pVal.ItemUID).Specific).Columns.Item("clDemDocE").Cells.Item(pVal.Row).Specific).Value.ToString();
                        }
                        else if(docType == "FCST")
                        {
                            ((LinkedButton)((Matrix)_form.Items.Item(pVal.ItemUID).Specific).Columns.Item(pVal.ColUID).ExtendedObject).LinkedObject = (BoLinkedObject)198;
                        }
                        else if(docType == "PRDBOM")
                        {
                            ((LinkedButton)((Matrix)_form.Items.Item(pVal.ItemUID).Specific).Columns.Item(pVal.ColUID).ExtendedObject).LinkedObject = SAPbouiCOM.BoLinkedObject.lf_ProductionOrder;
                            ((EditText)((Matrix)_form.Items.Item(pVal.ItemUID).Specific).Columns.Item(pVal.ColUID).Cells.Item(pVal.Row).Specific).Value = ((EditText)((Matrix)_form.Items.Item(pVal.ItemUID).Specific).Columns.Item("clDemDocE").Cells.Item(pVal.Row).Specific).Value.ToString();
                        }
                        else if(docType == "ARRINV")
                        {
                            ((LinkedButton)((Matrix)_form.Items.Item(pVal.ItemUID).Specific).Columns.Item(pVal.ColUID).ExtendedObject).LinkedObject = SAPbouiCOM.BoLinkedObject.lf_Invoice;
                            ((EditText)((Matrix)_form.Items.Item(pVal.ItemUID).Specific).Columns.Item(pVal.ColUID).Cells.Item(pVal.Row).Specific).Value = ((EditText)((Matrix)_form.Items.Item(pVal.ItemUID).Specific).Columns.Item("clDemDocE").Cells.Item(pVal.Row).Specific).Value.ToString();
                        }
                        else
                        {
                            // Types not listed only post this message. The cell value and the link
                            // type are left unchanged.
                            _calsaZo.UpdateStatus("Drill Down not available for document type", SAPbouiCOM.BoStatusBarMessageType.smt_Error);
                        }
                    }
                    else if (colUID == "clSupDocN")
                    {
                        // Supply document column: the type comes from clSupType and the key from
                        // clSupDocE. "PRDORD" and "PRDBOM" both open a production order.
                        string docType = ((EditText)((Matrix)_form.Items.Item(pVal.ItemUID).Specific).Columns.Item("clSupType").Cells.Item(pVal.Row).Specific).Value;

                        if (docType == "PO")
                        {
                            ((LinkedButton)((Matrix)_form.Items.Item(pVal.ItemUID).Specific).Columns.Item(pVal.ColUID).ExtendedObject).LinkedObject = SAPbouiCOM.BoLinkedObject.lf_PurchaseOrder;
                            ((EditText)((Matrix)_form.Items.Item(pVal.ItemUID).Specific).Columns.Item(pVal.ColUID).Cells.Item(pVal.Row).Specific).Value = ((EditText)((Matrix)_form.Items.Item(pVal.ItemUID).Specific).Columns.Item("clSupDocE").Cells.Item(pVal.Row).Specific).Value.ToString();
                        }
                        else if (docType == "PRDORD" || docType == "PRDBOM")
                        {
                            ((LinkedButton)((Matrix)_form.Items.Item(pVal.ItemUID).Specific).Columns.Item(pVal.ColUID).ExtendedObject).LinkedObject = SAPbouiCOM.BoLinkedObject.lf_ProductionOrder;
                            ((EditText)((Matrix)_form.Items.Item(pVal.ItemUID).Specific).Columns.Item(pVal.ColUID).Cells.Item(pVal.Row).Specific).Value = ((EditText)((Matrix)_form.Items.Item(pVal.ItemUID).Specific).Columns.Item("clSupDocE").Cells.Item(pVal.Row).Specific).Value.ToString();
                        }
                        else if(docType == "APRINV")
                        {
                            ((LinkedButton)((Matrix)_form.Items.Item(pVal.ItemUID).Specific).Columns.Item(pVal.ColUID).ExtendedObject).LinkedObject = SAPbouiCOM.BoLinkedObject.lf_PurchaseInvoice;
                            ((EditText)((Matrix)_form.Items.Item(pVal.ItemUID).Specific).Columns.Item(pVal.ColUID).Cells.Item(pVal.Row).Specific).Value = ((EditText)((Matrix)_form.Items.Item(pVal.ItemUID).Specific).Columns.Item("clSupDocE").Cells.Item(pVal.Row).Specific).Value.ToString();
                        }
                        else
                        {
                            // Supply types not listed only post this message.
                            _calsaZo.UpdateStatus("Drill Down not available for document type", SAPbouiCOM.BoStatusBarMessageType.smt_Error);
                        }
                    }
                    else if (colUID == "clDemPDocN")
                    {
                        // Parent document column: the type comes from clDemPType and the key from
                        // clDemPDocE.
                        string docType = ((EditText)((Matrix)_form.Items.Item(pVal.ItemUID).Specific).Columns.Item("clDemPType").Cells.Item(pVal.Row).Specific).Value;

                        if (docType == "SO")
                        {
                            ((LinkedButton)((Matrix)_form.Items.Item(pVal.ItemUID).Specific).Columns.Item(pVal.ColUID).ExtendedObject).LinkedObject = SAPbouiCOM.BoLinkedObject.lf_Order;
                            ((EditText)((Matrix)_form.Items.Item(pVal.ItemUID).Specific).Columns.Item(pVal.ColUID).Cells.Item(pVal.Row).Specific).Value = ((EditText)((Matrix)_form.Items.Item(pVal.ItemUID).Specific).Columns.Item("clDemPDocE").Cells.Item(pVal.Row).Specific).Value.ToString();
                        }
                        else if (docType == "QU")
                        {
                            ((LinkedButton)((Matrix)_form.Items.Item(pVal.ItemUID).Specific).Columns.Item(pVal.ColUID).ExtendedObject).LinkedObject = SAPbouiCOM.BoLinkedObject.lf_Quotation;
                            ((EditText)((Matrix)_form.Items.Item(pVal.ItemUID).Specific).Columns.Item(pVal.ColUID).Cells.Item(pVal.Row).Specific).Value = ((EditText)((Matrix)_form.Items.Item(pVal.ItemUID).Specific).Columns.Item("clDemPDocE").Cells.Item(pVal.Row).Specific).Value.ToString();
                        }
                        else if (docType == "PO")
                        {
                            ((LinkedButton)((Matrix)_form.Items.Item(pVal.ItemUID).Specific).Columns.Item(pVal.ColUID).ExtendedObject).LinkedObject = SAPbouiCOM.BoLinkedObject.lf_PurchaseOrder;
                            ((EditText)((Matrix)_form.Items.Item(pVal.ItemUID).Specific).Columns.Item(pVal.ColUID).Cells.Item(pVal.Row).Specific).Value = ((EditText)((Matrix)_form.Items.Item(pVal.ItemUID).Specific).Columns.Item("clDemPDocE").Cells.Item(pVal.Row).Specific).Value.ToString();
                        }
                        else if (docType == "PRDORD")
                        {
                            ((LinkedButton)((Matrix)_form.Items.Item(pVal.ItemUID).Specific).Columns.Item(pVal.ColUID).ExtendedObject).LinkedObject = SAPbouiCOM.BoLinkedObject.lf_ProductionOrder;
                            ((EditText)((Matrix)_form.Items.Item(pVal.ItemUID).Specific).Columns.Item(pVal.ColUID).Cells.Item(pVal.Row).Specific).Value = ((EditText)((Matrix)_form.Items.Item(pVal.ItemUID).Specific).Columns.Item("clDemPDocE").Cells.Item(pVal.Row).Specific).Value.ToString();
                        }
                        else if (docType == "FCST")
                        {
                            ((LinkedButton)((Matrix)_form.Items.Item(pVal.ItemUID).Specific).Columns.Item(pVal.ColUID).ExtendedObject).LinkedObject = (BoLinkedObject)198;
                        }
                        else
                        {
                            // Parent types not listed only post this message.
                            _calsaZo.UpdateStatus("Drill Down not available for document type", SAPbouiCOM.BoStatusBarMessageType.smt_Error);
                        }
                    }
                }
                else
                {
                    // After-action phase: puts the pressed cell back the way it was shown before
                    // the press.
                    string col = pVal.ColUID;

                   // Writes the saved number back over the DocEntry and resets the link to the
                   // neutral value it was given in CreateForm. The next press then starts from a
                   // clean column.
                   if(col == "clDemDocN" || col == "clSupDocN" || col == "clDemPDocN")
                   {
                        ((EditText)((Matrix)_form.Items.Item(pVal.ItemUID).Specific).Columns.Item(pVal.ColUID).Cells.Item(pVal.Row).Specific).Value = _docNum;
                        ((LinkedButton)((Matrix)_form.Items.Item(pVal.ItemUID).Specific).Columns.Item(pVal.ColUID).ExtendedObject).LinkedObject = (BoLinkedObject)(-1);
                   }
                   else if (col == "clDemPItem")
                   {
                        // For the parent item column, _docNum holds the parent item code. Example:
                        // while viewing item A, pressing a parent cell showing B loads B's header
                        // and grid and stores B as the user's last item. A parent equal to the
                        // current item reloads nothing.
                        if (_docNum != _form.DataSources.UserDataSources.Item("U_Item").ValueEx)
                            LoadMatrixHeader(_docNum);
                   }

                   // Unfreezes at the end of the after-action phase, balancing the freeze set
                   // before the action.
                   _form.Freeze(false);
                }
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(String.Format("{0}.{1}", this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), ex);
            }
        }

        /// <summary>
        /// Fills every header data source for one item code, then loads its matrix rows, saves the
        /// code as the user's last item and returns the form to OK mode with txtItem disabled.
        /// </summary>
        private void LoadMatrixHeader(string itemCode)
        {
            Recordset rs = null;
            string query;

            double qCommit;
            double qOnHand;
            double qOnOrd;

            DateTime pegDate;

            try
            {
                rs = (Recordset)_sboCompany.GetBusinessObject(BoObjectTypes.BoRecordset);

                // One row per item. Warehouse quantities from OITW are summed through a LEFT JOIN
                // and isnull turns "no warehouse rows" into 0. PegDate is the text (style 120) of
                // the U_PegDate of one [@LBSIPEGR] row for the item, or NULL when it has none. The
                // code's single quotes are doubled before it goes into the literal.
                query = "SELECT OITM.ItemCode, OITM.ItemName, OITB.ItmsGrpNam, OITM.PrcrmntMtd, OITM.InvntItem, OITM.InvntryUOM," +
                       "        OITM.SellItem, OITM.PrchseItem, OITM.ByWh, OITM.MinLevel, isnull(OITM.CardCode,'') 'CardCode', " +
                       "        isnull(OITM.LeadTime,0) 'LeadTime', " +
                       "        isnull(sum(OITW.OnHand), 0) 'OnHand', isnull(sum(OITW.IsCommited),0) 'IsCommited', " +
                       "        isnull(sum(OITW.OnOrder), 0) 'OnOrder', isnull(sum(OITW.MinStock),0) 'MinStock', " +
                       "        isnull(sum(OITW.U_LBSISSQ), 0) 'U_LBSISSQ', " +
                       "        (SELECT TOP 1 convert(varchar(20),[@LBSIPEGR].U_PegDate,120) FROM dbo.[@LBSIPEGR] with (nolock) WHERE [@LBSIPEGR].U_ItemCode = OITM.ItemCode) AS PegDate " +
                       "  FROM dbo.OITM with (nolock)" +
                       " LEFT JOIN dbo.OITB with (nolock) ON OITB.ItmsGrpCod = OITM.ItmsGrpCod" +
                       " LEFT JOIN dbo.OITW with (nolock) ON OITW.ItemCode = OITM.ItemCode" +
                       " WHERE OITM.ItemCode = '" + itemCode.Replace("'", "''") + "' " +
                       " GROUP BY OITM.ItemCode, OITM.ItemName, OITB.ItmsGrpNam, OITM.PrcrmntMtd, OITM.InvntItem, OITM.InvntryUOM, " +
                       "          OITM.SellItem, OITM.PrchseItem, OITM.ByWh, OITM.MinLevel, OITM.CardCode, OITM.LeadTime ";



                rs.DoQuery(query);

                // An unknown code gives no row. Only OK mode is set in that case, and the header
                // keeps whatever it showed before.
                if (!rs.EoF)
                {
                    UserDataSources uds = _form.DataSources.UserDataSources;

                    uds.Item("U_Item").ValueEx = rs.Fields.Item("ItemCode").Value.ToString();
                    uds.Item("U_Desc").ValueEx = rs.Fields.Item("ItemName").Value.ToString();
                    uds.Item("U_ItemGrp").ValueEx = rs.Fields.Item("ItmsGrpNam").Value.ToString();

                    uds.Item("U_InvItem").ValueEx = rs.Fields.Item("InvntItem").Value.ToString();
                    uds.Item("U_SlsItem").ValueEx = rs.Fields.Item("SellItem").Value.ToString();
                    uds.Item("U_PurItem").ValueEx = rs.Fields.Item("PrchseItem").Value.ToString();

                    uds.Item("U_InvUOM").ValueEx = rs.Fields.Item("InvntryUOM").Value.ToString();

                    // The procurement code is translated: "B" becomes "Buy" and "M" becomes
                    // "Make". Any other code leaves the field as it was.
                    string prc = rs.Fields.Item("PrcrmntMtd").Value.ToString();

                    if (prc == "B")
                        _form.DataSources.UserDataSources.Item("U_PrcMtd").ValueEx = "Buy";
                    else if (prc == "M")
                        _form.DataSources.UserDataSources.Item("U_PrcMtd").ValueEx = "Make";

                    // Stock figures are copied as the text of the summed values; safety stock
                    // comes from the summed OITW.U_LBSISSQ.
                    uds.Item("U_QOnHnd").ValueEx = rs.Fields.Item("OnHand").Value.ToString();
                    uds.Item("U_QCommit").ValueEx = rs.Fields.Item("IsCommited").Value.ToString();
                    uds.Item("U_QOnOrd").ValueEx = rs.Fields.Item("OnOrder").Value.ToString();
                    uds.Item("U_QSStk").ValueEx = rs.Fields.Item("U_LBSISSQ").Value.ToString();

                    // Parsed again as numbers for the availability figure; a value that fails to
                    // parse counts as 0.
                    double.TryParse(rs.Fields.Item("OnHand").Value.ToString(), out qOnHand);
                    double.TryParse(rs.Fields.Item("IsCommited").Value.ToString(), out qCommit);
                    double.TryParse(rs.Fields.Item("OnOrder").Value.ToString(), out qOnOrd);

                    // Example: on hand 100, committed 30 and on order 20 give 100 - 30 + 20 = 90
                    // available.
                    double qAvail = qOnHand - qCommit + qOnOrd;
                    uds.Item("U_QAvail").ValueEx = qAvail.ToString();

                    // When ByWh is "Y", the minimum is the warehouse sum of MinStock; otherwise it
                    // is the item's own MinLevel.
                    if (rs.Fields.Item("ByWh").Value.ToString().ToUpper() == "Y")
                        uds.Item("U_QMinInv").ValueEx = rs.Fields.Item("MinStock").Value.ToString();
                    else
                    {
                        uds.Item("U_QMinInv").ValueEx = rs.Fields.Item("MinLevel").Value.ToString();
                    }

                    // The preferred vendor code feeds txtPVend, which lnkPVend opens as a business
                    // partner.
                    uds.Item("U_PVend").ValueEx = rs.Fields.Item("CardCode").Value.ToString();
                    uds.Item("U_LT").ValueEx = rs.Fields.Item("LeadTime").Value.ToString();

                    // NULL or empty PegDate shows a blank last-plan field.
                    if (string.IsNullOrEmpty(rs.Fields.Item("PegDate").Value.ToString()))
                        _form.DataSources.UserDataSources.Item("U_LstPlan").ValueEx = "";
                    else
                    {
                        // The style-120 text is parsed and shown as month/day/year with 24-hour
                        // time.
                        pegDate = DateTime.Parse(rs.Fields.Item("PegDate").Value.ToString());
                        _form.DataSources.UserDataSources.Item("U_LstPlan").ValueEx = pegDate.ToString("M/d/yyyy HH:mm");
                    }

                    // The code from the row is used, not the argument, so the matrix, OUSR and the
                    // header all hold the same value.
                    LoadMatrix(rs.Fields.Item("ItemCode").Value.ToString());
                    // Saves this item so the next form open starts on it.
                    UpdateSessionVariables(rs.Fields.Item("ItemCode").Value.ToString());

                    // Unfreezes before the focus click below. LoadMatrix has also unfrozen in its
                    // own finally block.
                    _form.Freeze(false);

                    // Same focus move as HandleFormActivateEvent, so txtItem can be disabled while
                    // it may still hold focus from find mode.
                    _form.Items.Item("txtClick").Click();
                    _form.Items.Item("txtItem").Enabled = false;
                    _form.Mode = BoFormMode.fm_OK_MODE;

                    uds = null;

                 }
                else
                {
                    // Leaves find mode even when no item matched.
                    _form.Mode = BoFormMode.fm_OK_MODE;
                }
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(String.Format("{0}.{1}", this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), ex);
            }
            finally
            {
                // Releases the recordset whether or not the load succeeded.
                ReleaseComObject(ref rs, true);
            }

        }

        private void LoadMatrix (string item)
        {
            Matrix mPin = null;
            Recordset oRecordset = null;

            try
            {
                // Frozen while the matrix is cleared, refilled and resized; the finally block
                // always unfreezes.
                _form.Freeze(true);

                mPin = (Matrix)_form.Items.Item("mtxItemDet").Specific;
                // Clears the shown rows before the table is refilled.
                mPin.Clear();

                string strSQL;

                // Rows are numbered by U_DemDue, then U_DemType, U_DemDocNum and U_DemLineNum.
                // When U_DemDocNum is null or 0, both the demand number and the demand line show
                // spaces instead of 0; the supply pair follows the same rule keyed on U_SupDocNum.
                // Example: U_SupDocNum 0 with U_SupLineNum 3 shows blank in both supply cells. A
                // null item is treated as "".
                strSQL = "SELECT cast(row_number() OVER(ORDER BY PEGR.U_DemDue, PEGR.U_DemType, PEGR.U_DemDocNum, PEGR.U_DemLineNum) as int) AS RowNum, " +
                       "       PEGR.Code, PEGR.U_DemDue, PEGR.U_DemType, " +
                       "       (case when isnull(PEGR.U_DemDocNum,0) = 0 then '           ' else cast(PEGR.U_DemDocNum as nvarchar(11)) end) as 'U_DemDocNum', " +
                       "       PEGR.U_DemDocEntry, " +
                       "       (case when isnull(PEGR.U_DemDocNum,0) = 0 then '           ' else cast(PEGR.U_DemLineNum as nvarchar(11)) end) as 'U_DemLineNum', " +
                       "       PEGR.U_DemActQty, PEGR.U_DemQtyReq, PEGR.U_SupQtyPeg, PEGR.U_SupType, " +
                       "       (case when isnull(PEGR.U_SupDocNum,0) = 0 then '           ' else cast(PEGR.U_SupDocNum as nvarchar(11)) end) as 'U_SupDocNum', " +
                       "       PEGR.U_SupDocEntry, " +
                       "       (case when isnull(PEGR.U_SupDocNum,0) = 0 then '           ' else cast(PEGR.U_SupLineNum as nvarchar(11)) end) as 'U_SupLineNum', " +
                       "       PEGR.U_PegMsg, PEGR.U_DemParItem, PEGR.U_DemParType, PEGR.U_DemParDocNum, PEGR.U_DemParDocEntry, PEGR.U_DemWhsCode, PEGR.U_SupWhsCode" +
                       "  FROM dbo.[@LBSIPEGR] PEGR with (nolock)" +
                       " WHERE U_ItemCode = '" + (item ?? "").Replace("'", "''") + "' ";

                // Runs the query straight into the form data table that the matrix columns bind
                // to.
                _form.DataSources.DataTables.Item("ItemDet").ExecuteQuery(strSQL);

                Columns oColumns = mPin.Columns;

                // Binds each column again to its ItemDet column, with the same pairs CreateForm
                // set.
                oColumns.Item("clHash").DataBind.Bind("ItemDet", "RowNum");
                oColumns.Item("clCode").DataBind.Bind("ItemDet", "Code");
                oColumns.Item("clDemDue").DataBind.Bind("ItemDet", "U_DemDue");
                oColumns.Item("clDemType").DataBind.Bind("ItemDet", "U_DemType");
                oColumns.Item("clDemDocN").DataBind.Bind("ItemDet", "U_DemDocNum");
                oColumns.Item("clDemDocE").DataBind.Bind("ItemDet", "U_DemDocEntry");
                oColumns.Item("clDemDocL").DataBind.Bind("ItemDet", "U_DemLineNum");
                oColumns.Item("clADemQty").DataBind.Bind("ItemDet", "U_DemActQty");
                oColumns.Item("clDemQty").DataBind.Bind("ItemDet", "U_DemQtyReq");
                oColumns.Item("clQtyPeg").DataBind.Bind("ItemDet", "U_SupQtyPeg");
                oColumns.Item("clSupType").DataBind.Bind("ItemDet", "U_SupType");
                oColumns.Item("clSupDocN").DataBind.Bind("ItemDet", "U_SupDocNum");
                oColumns.Item("clSupDocE").DataBind.Bind("ItemDet", "U_SupDocEntry");
                oColumns.Item("clSupDocL").DataBind.Bind("ItemDet", "U_SupLineNum");
                oColumns.Item("clPegMsg").DataBind.Bind("ItemDet", "U_PegMsg");
                oColumns.Item("clDemPItem").DataBind.Bind("ItemDet", "U_DemParItem");
                oColumns.Item("clDemPType").DataBind.Bind("ItemDet", "U_DemParType");
                oColumns.Item("clDemPDocN").DataBind.Bind("ItemDet", "U_DemParDocNum");
                oColumns.Item("clDemPDocE").DataBind.Bind("ItemDet", "U_DemParDocEntry");
                oColumns.Item("clDemWhs").DataBind.Bind("ItemDet", "U_DemWhsCode");
                oColumns.Item("clSupWhs").DataBind.Bind("ItemDet", "U_SupWhsCode");

                oColumns = null;
                // Copies the data table rows into the matrix; without this call the cleared matrix
                // stays empty.
                mPin.LoadFromDataSource();
                // Fits column widths to the new contents.
                mPin.AutoResizeColumns();
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(String.Format("{0}.{1}", this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), ex);
            }
            finally
            {
                // Unfreezes even after an error, balancing the freeze at the top.
                _form.Freeze(false);
                ReleaseComObject(ref mPin, false);
            }
        }

        /// <summary>
        /// Called when the form unloads; it only drops the reference to the form.
        /// </summary>
        private void Dispose()
        {
            try
            {
                // With _form null, MenuEvent and ItemEvent skip every later event for this
                // instance.
                _form = null;
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(String.Format("{0}.{1}", this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), ex);
            }
        }

        /// <summary>
        /// Finds one item code from a direction and a current code, loads it through
        /// LoadMatrixHeader and returns true. It returns false when nothing is found or an error
        /// occurs.
        /// </summary>
        private bool LoadRecordFind(string itemCode, NavDir direction)
        {
            Recordset rs = null;
            string sqlMain;
            string sqlOpts;
            string sqlSort;
            string query = "";


            sqlOpts = "";
            sqlSort = "";

            try
            {
                // Clears the status bar before the search, so an old "Record not found." does not
                // stay on screen.
                _calsaZo.UpdateStatus("", (BoStatusBarMessageType)(-1));

                // Every direction except NavSpecific takes only the first row of its ordered
                // result.
                if (direction == NavDir.NavSpecific)
                    sqlMain = @"SELECT OITM.ItemCode ";
                else
                    sqlMain = @"SELECT TOP 1 OITM.ItemCode ";

                sqlMain += @"FROM dbo.OITM with (nolock) ";

                // Each direction sets a WHERE part and an ORDER BY part. First and Last have no
                // WHERE; Specific has no ORDER BY.
                switch (direction)
                {
                    case NavDir.NavFirst:
                        sqlSort = "ORDER BY OITM.ItemCode";
                        break;
                    case NavDir.NavLast:
                        sqlSort = "ORDER BY OITM.ItemCode DESC";
                        break;
                    case NavDir.NavNext:
                        // Next is the smallest code greater than the current one, so ascending
                        // order with TOP 1 picks it.
                        sqlOpts = "WHERE OITM.ItemCode > '" + (itemCode ?? "").Replace("'", "''") + "' ";
                        sqlSort = "ORDER BY OITM.ItemCode";
                        break;
                    case NavDir.NavPrev:
                        // Previous is the largest code less than the current one, so descending
                        // order with TOP 1 picks it.
                        sqlOpts = "WHERE OITM.ItemCode < '" + (itemCode ?? "").Replace("'", "''") + "' ";
                        sqlSort = "ORDER BY OITM.ItemCode DESC";
                        break;
                    case NavDir.NavSpecific:
                        // Exact match. An empty code finds nothing unless an item with an empty
                        // code exists.
                        sqlOpts = "WHERE OITM.ItemCode = '" + (itemCode ?? "").Replace("'", "''") + "' ";
                        break;
                }
                // Example for Next from A200: SELECT TOP 1 OITM.ItemCode FROM dbo.OITM with
                // (nolock)  WHERE OITM.ItemCode > 'A200'  ORDER BY OITM.ItemCode.
                query = string.Format("{0} {1} {2}", sqlMain, sqlOpts, sqlSort);

                rs = (Recordset)_sboCompany.GetBusinessObject(BoObjectTypes.BoRecordset);
                rs.DoQuery(query);

                // No row: Next and Previous retry without the WHERE part, so they wrap around. The
                // other directions stop here.
                if (rs.EoF)
                {
                    sqlOpts = "";

                    switch (direction)
                    {
                        // Wrap for Next: codes A100, A200, A300 with current A300 find nothing
                        // greater, so the retry returns A100.
                        case NavDir.NavNext:
                            sqlSort = "ORDER BY OITM.ItemCode";
                            break;
                        case NavDir.NavPrev:
                            sqlSort = "ORDER BY OITM.ItemCode DESC";
                            break;
                        // First, Last and Specific have no fallback; they report the miss and
                        // return false.
                        default:
                            _calsaZo.UpdateStatus("Record not found.", BoStatusBarMessageType.smt_Error);
                            return false;
                    }

                    query = string.Format("{0} {1} {2}", sqlMain, sqlOpts, sqlSort);

                    // The retry keeps TOP 1 from sqlMain, so it returns the lowest or highest
                    // code.
                    rs.DoQuery(query);

                    // An empty OITM table still finds nothing after wrapping.
                    if (rs.EoF)
                    {
                        _calsaZo.UpdateStatus("Record not found.", BoStatusBarMessageType.smt_Error);
                        return false;
                    }

                }

                // Only the code is read here; LoadMatrixHeader queries the item's details itself.
                LoadMatrixHeader(rs.Fields.Item("ItemCode").Value.ToString());

                return true;
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(String.Format("{0}.{1}", this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), ex);
                // Errors are reported and turned into false, as with a miss.
                return false;
            }
            finally
            {
                ReleaseComObject(ref rs, true);
            }
        }


        /// <summary>
        /// Stores itemCode as the current user's last item in OUSR; GetSessionItemCode reads it
        /// back when the form next opens.
        /// </summary>
        private void UpdateSessionVariables(string itemCode)
        {
            Recordset rs = null;
            string query = "";

            try
            {
                rs = (Recordset)_sboCompany.GetBusinessObject(BoObjectTypes.BoRecordset);

                // Both the item code and the user name have their single quotes doubled to stay
                // inside their literals.
                query = "UPDATE dbo.OUSR with (rowlock) SET U_CALRALORLstItem = '" + itemCode.Replace("'", "''") +
                        "' WHERE USER_CODE = '" + _sboCompany.UserName.Replace("'", "''") + "' ";

                rs.DoQuery(query);
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(String.Format("{0}.{1}", this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), ex);
            }
            finally
            {
                ReleaseComObject(ref rs, true);
            }
        }

        /// <summary>
        /// Creates the form and every control in code: fixed-border form, data sources, chooser,
        /// header labels and fields, the 21-column matrix, an off-screen focus field, and the Ok
        /// and Cancel buttons.
        /// </summary>
        private void CreateForm()
        {
            Button oButton = null;

            CheckBox oCheckBox = null;

            Column oColumn = null;
            Columns oColumns = null;

            SAPbouiCOM.Item oItem = null;

            LinkedButton oLink = null;

            Matrix oMatrix = null;

            FormCreationParams oCreationParams = null;

            SAPbouiCOM.StaticText oStatic = null;
            SAPbouiCOM.EditText oText = null;

            try
            {
                // Creation parameters must be filled before Forms.AddEx, because the border style,
                // UID and type are fixed when the form is created.
                oCreationParams = (FormCreationParams)_sboApplication.CreateObject(BoCreatableObjectType.cot_FormCreationParams);
                oCreationParams.BorderStyle = SAPbouiCOM.BoFormBorderStyle.fbs_Fixed;
                // A fresh UID is requested for each instance, and ItemEvent later matches events
                // against it.
                oCreationParams.UniqueID = _calsaZo.GetNewFormUid(_FORM_TYPE);
                oCreationParams.FormType = _FORM_TYPE;

                // _form is assigned here; the status messages and later steps depend on it.
                _form = _sboApplication.Forms.AddEx(oCreationParams);

                _form.Title = "AMMP Item Planning Details";
                _form.Width = 965;
                _form.Height = 500;
                _form.Top = 10;
                _form.Left = 350;
                // AutoManaged is off, so item enabling is controlled by this code (for example
                // txtItem in find mode), not by the form mode.
                _form.AutoManaged = false;

                _form.Mode = SAPbouiCOM.BoFormMode.fm_OK_MODE;

                // Data sources come before controls, since each SetBound and DataBind.Bind below
                // names one of them.
                AddDataSource();

                // The chooser comes before txtItem, which refers to "CFLOITM".
                AddChooseFromList();

                #region Form Items
                // Label
                oItem = _form.Items.Add("lblItem", SAPbouiCOM.BoFormItemTypes.it_STATIC);
                // Header layout: four rows at Top 10, 25, 40 and 55, with label/field pairs at
                // Left 10/90, 300/410, 520/610 and 720/825.
                oItem.Height = 14;
                oItem.Left = 10;
                oItem.Top = 10;
                oItem.Width = 50;

                oStatic = (SAPbouiCOM.StaticText)oItem.Specific;
                oStatic.Caption = "Item";

                // Each control's wrappers are released as soon as it is set up; the finally block
                // releases them again if an error stops creation partway.
                ReleaseComObject(ref oStatic, false);
                ReleaseComObject(ref oItem, false);

                // Edit
                oItem = _form.Items.Add("txtItem", SAPbouiCOM.BoFormItemTypes.it_EDIT);
                oItem.Height = 14;
                oItem.Left = 90;
                oItem.Top = 10;
                oItem.Width = 150;
                // LinkTo ties the edit to its label.
                oItem.LinkTo = "lblItem";
                // Starts disabled. The Find menu enables it, and HandleFormActivateEvent and
                // LoadMatrixHeader disable it again.
                oItem.Enabled = false;

                oText = (SAPbouiCOM.EditText)oItem.Specific;
                // Bound to the U_Item user data source, which navigation reads as the current item
                // code.
                oText.DataBind.SetBound(true, "", "U_Item");
                // Attaches the item chooser; ChooseFromListAlias names the field that fills the
                // edit.
                oText.ChooseFromListUID = "CFLOITM";
                oText.ChooseFromListAlias = "ItemCode";

                ReleaseComObject(ref oText, false);
                ReleaseComObject(ref oItem, false);

                // Linked Button
                oItem = _form.Items.Add("lnkItem", SAPbouiCOM.BoFormItemTypes.it_LINKED_BUTTON);
                oItem.Height = 14;
                // The arrow sits just left of txtItem and opens the shown code as an item master
                // record.
                oItem.Left = 75;
                oItem.Top = 10;
                oItem.Width = 15;
                oItem.AffectsFormMode = false;
                oItem.LinkTo = "txtItem";

                oLink = (SAPbouiCOM.LinkedButton)oItem.Specific;
                oLink.LinkedObject = SAPbouiCOM.BoLinkedObject.lf_Items;

                ReleaseComObject(ref oLink, false);
                ReleaseComObject(ref oItem, false);

                // Check Boxes
                oItem = _form.Items.Add("chkInvItem", SAPbouiCOM.BoFormItemTypes.it_CHECK_BOX);
                // Three check boxes with labels show the item's inventory, sales and purchase
                // flags from OITM, bound to U_InvItem, U_SlsItem and U_PurItem.
                oItem.Height = 14;
                oItem.Left = 300;
                oItem.Top = 10;
                oItem.Width = 15;
                oItem.AffectsFormMode = false;
                oItem.LinkTo = "txtItem";
                oItem.Enabled = false;

                oCheckBox = (SAPbouiCOM.CheckBox)oItem.Specific;
                // Filled from OITM.InvntItem by LoadMatrixHeader.
                oCheckBox.DataBind.SetBound(true, "", "U_InvItem");

                ReleaseComObject(ref oCheckBox, false);
                ReleaseComObject(ref oItem, false);

                oItem = _form.Items.Add("lblInvItem", SAPbouiCOM.BoFormItemTypes.it_STATIC);
                oItem.Height = 14;
                oItem.Left = 320;
                oItem.Top = 10;
                oItem.Width = 50;
                oItem.LinkTo = "chkInvItem";
                oStatic = (SAPbouiCOM.StaticText)oItem.Specific;
                oStatic.Caption = "Inventory";

                ReleaseComObject(ref oStatic, false);
                ReleaseComObject(ref oItem, false);


                oItem = _form.Items.Add("chkSlsItem", SAPbouiCOM.BoFormItemTypes.it_CHECK_BOX);
                oItem.Height = 14;
                oItem.Left = 375;
                oItem.Top = 10;
                oItem.Width = 15;
                oItem.AffectsFormMode = false;
                oItem.LinkTo = "chkInvItem";
                oItem.Enabled = false;

                oCheckBox = (SAPbouiCOM.CheckBox)oItem.Specific;
                oCheckBox.DataBind.SetBound(true, "", "U_SlsItem");

                ReleaseComObject(ref oCheckBox, false);
                ReleaseComObject(ref oItem, false);

                oItem = _form.Items.Add("lblSlsItem", SAPbouiCOM.BoFormItemTypes.it_STATIC);
                oItem.Height = 14;
                oItem.Left = 395;
                oItem.Top = 10;
                oItem.Width = 40;
                oItem.LinkTo = "chkSlsItem";
                oStatic = (SAPbouiCOM.StaticText)oItem.Specific;
                oStatic.Caption = "Sales";

                ReleaseComObject(ref oStatic, false);
                ReleaseComObject(ref oItem, false);

                oItem = _form.Items.Add("chkPurItem", SAPbouiCOM.BoFormItemTypes.it_CHECK_BOX);
                oItem.Height = 14;
                oItem.Left = 440;
                oItem.Top = 10;
                oItem.Width = 15;
                oItem.AffectsFormMode = false;
                oItem.LinkTo = "lblSlsItem";
                oItem.Enabled = false;

                oCheckBox = (SAPbouiCOM.CheckBox)oItem.Specific;
                oCheckBox.DataBind.SetBound(true, "", "U_PurItem");

                ReleaseComObject(ref oCheckBox, false);
                ReleaseComObject(ref oItem, false);

                oItem = _form.Items.Add("lblPurItem", SAPbouiCOM.BoFormItemTypes.it_STATIC);
                oItem.Height = 14;
                oItem.Left = 460;
                oItem.Top = 10;
                oItem.Width = 50;
                oItem.LinkTo = "chkPurItem";
                oStatic = (SAPbouiCOM.StaticText)oItem.Specific;
                oStatic.Caption = "Purchase";

                ReleaseComObject(ref oStatic, false);
                ReleaseComObject(ref oItem, false);

                // Label
                oItem = _form.Items.Add("lblDesc", SAPbouiCOM.BoFormItemTypes.it_STATIC);
                oItem.Height = 14;
                oItem.Left = 10;
                oItem.Top = 25;
                oItem.Width = 75;

                oStatic = (SAPbouiCOM.StaticText)oItem.Specific;
                oStatic.Caption = "Description";

                ReleaseComObject(ref oStatic, false);
                ReleaseComObject(ref oItem, false);

                // Edit
                oItem = _form.Items.Add("txtDesc", SAPbouiCOM.BoFormItemTypes.it_EDIT);
                oItem.Height = 14;
                oItem.Left = 90;
                oItem.Top = 25;
                oItem.Width = 200;
                oItem.Enabled = false;
                oItem.AffectsFormMode = false;

                oText = (SAPbouiCOM.EditText)oItem.Specific;
                oText.DataBind.SetBound(true, "", "U_Desc");

                ReleaseComObject(ref oText, false);
                ReleaseComObject(ref oItem, false);

                // Label
                oItem = _form.Items.Add("lblItemGrp", SAPbouiCOM.BoFormItemTypes.it_STATIC);
                oItem.Height = 14;
                oItem.Left = 10;
                oItem.Top = 40;
                oItem.Width = 75;

                oStatic = (SAPbouiCOM.StaticText)oItem.Specific;
                oStatic.Caption = "Item Group";

                ReleaseComObject(ref oStatic, false);
                ReleaseComObject(ref oItem, false);

                // Edit
                oItem = _form.Items.Add("txtItemGrp", SAPbouiCOM.BoFormItemTypes.it_EDIT);
                oItem.Height = 14;
                oItem.Left = 90;
                oItem.Top = 40;
                oItem.Width = 150;
                oItem.Enabled = false;
                oItem.AffectsFormMode = false;

                oText = (SAPbouiCOM.EditText)oItem.Specific;
                oText.DataBind.SetBound(true, "", "U_ItemGrp");

                ReleaseComObject(ref oText, false);
                ReleaseComObject(ref oItem, false);

                // Label
                oItem = _form.Items.Add("lblPrcMtd", SAPbouiCOM.BoFormItemTypes.it_STATIC);
                oItem.Height = 14;
                // Second header column: procurement method and last plan generation.
                oItem.Left = 300;
                oItem.Top = 40;
                oItem.Width = 110;
                oItem.LinkTo = "txtPrcMtd";

                oStatic = (SAPbouiCOM.StaticText)oItem.Specific;
                oStatic.Caption = "Procurement Method";

                ReleaseComObject(ref oStatic, false);
                ReleaseComObject(ref oItem, false);

                // Edit
                oItem = _form.Items.Add("txtPrcMtd", SAPbouiCOM.BoFormItemTypes.it_EDIT);
                oItem.Height = 14;
                oItem.Left = 410;
                oItem.Top = 40;
                oItem.Width = 100;
                oItem.LinkTo = "lblPrcMtd";
                oItem.Enabled = false;
                oItem.AffectsFormMode = false;

                oText = (SAPbouiCOM.EditText)oItem.Specific;
                oText.DataBind.SetBound(true, "", "U_PrcMtd");

                ReleaseComObject(ref oText, false);
                ReleaseComObject(ref oItem, false);

                // Label
                oItem = _form.Items.Add("lblInvUOM", SAPbouiCOM.BoFormItemTypes.it_STATIC);
                oItem.Height = 14;
                oItem.Left = 10;
                oItem.Top = 55;
                oItem.Width = 75;

                oStatic = (SAPbouiCOM.StaticText)oItem.Specific;
                oStatic.Caption = "Inventory UoM";

                ReleaseComObject(ref oStatic, false);
                ReleaseComObject(ref oItem, false);

                // Edit
                oItem = _form.Items.Add("txtInvUOM", SAPbouiCOM.BoFormItemTypes.it_EDIT);
                oItem.Height = 14;
                oItem.Left = 90;
                oItem.Top = 55;
                oItem.Width = 150;
                oItem.Enabled = false;
                oItem.AffectsFormMode = false;

                oText = (SAPbouiCOM.EditText)oItem.Specific;
                oText.DataBind.SetBound(true, "", "U_InvUOM");

                ReleaseComObject(ref oText, false);
                ReleaseComObject(ref oItem, false);

                // Label
                oItem = _form.Items.Add("lblLstPlan", SAPbouiCOM.BoFormItemTypes.it_STATIC);
                oItem.Height = 14;
                oItem.Left = 300;
                oItem.Top = 55;
                oItem.Width = 110;
                oItem.LinkTo = "txtLstPlan";

                oStatic = (SAPbouiCOM.StaticText)oItem.Specific;
                oStatic.Caption = "Last Plan Generation";

                ReleaseComObject(ref oStatic, false);
                ReleaseComObject(ref oItem, false);

                // Edit
                oItem = _form.Items.Add("txtLstPlan", SAPbouiCOM.BoFormItemTypes.it_EDIT);
                oItem.Height = 14;
                oItem.Left = 410;
                oItem.Top = 55;
                oItem.Width = 100;
                oItem.LinkTo = "lblLstPlan";
                oItem.Enabled = false;
                oItem.AffectsFormMode = false;

                oText = (SAPbouiCOM.EditText)oItem.Specific;
                oText.DataBind.SetBound(true, "", "U_LstPlan");

                ReleaseComObject(ref oText, false);
                ReleaseComObject(ref oItem, false);

                // Label
                oItem = _form.Items.Add("lblQOnHnd", SAPbouiCOM.BoFormItemTypes.it_STATIC);
                oItem.Height = 14;
                // Third header column: on hand, committed, on order and the computed available
                // quantity.
                oItem.Left = 520;
                oItem.Top = 10;
                oItem.Width = 80;
                oItem.LinkTo = "lblInvItem";

                oStatic = (SAPbouiCOM.StaticText)oItem.Specific;
                oStatic.Caption = "Qty OnHand";

                ReleaseComObject(ref oStatic, false);
                ReleaseComObject(ref oItem, false);

                // Edit
                oItem = _form.Items.Add("txtQOnHand", SAPbouiCOM.BoFormItemTypes.it_EDIT);
                oItem.Height = 14;
                oItem.Left = 610;
                oItem.Top = 10;
                oItem.Width = 90;
                // Numbers are right-justified.
                oItem.RightJustified = true;
                oItem.LinkTo = "lblQOnHnd";
                oItem.Enabled = false;
                oItem.AffectsFormMode = false;

                oText = (SAPbouiCOM.EditText)oItem.Specific;
                oText.DataBind.SetBound(true, "", "U_QOnHnd");

                ReleaseComObject(ref oText, false);
                ReleaseComObject(ref oItem, false);

                // Label
                oItem = _form.Items.Add("lblQCommit", SAPbouiCOM.BoFormItemTypes.it_STATIC);
                oItem.Height = 14;
                oItem.Left = 520;
                oItem.Top = 25;
                oItem.Width = 80;
                oItem.LinkTo = "lblQOnHnd";

                oStatic = (SAPbouiCOM.StaticText)oItem.Specific;
                oStatic.Caption = "Qty Committed";

                ReleaseComObject(ref oStatic, false);
                ReleaseComObject(ref oItem, false);

                // Edit
                oItem = _form.Items.Add("txtQCommit", SAPbouiCOM.BoFormItemTypes.it_EDIT);
                oItem.Height = 14;
                oItem.Left = 610;
                oItem.Top = 25;
                oItem.Width = 90;
                oItem.RightJustified = true;
                oItem.LinkTo = "lblQCommit";
                oItem.Enabled = false;
                oItem.AffectsFormMode = false;

                oText = (SAPbouiCOM.EditText)oItem.Specific;
                oText.DataBind.SetBound(true, "", "U_QCommit");

                ReleaseComObject(ref oText, false);
                ReleaseComObject(ref oItem, false);

                // Label
                oItem = _form.Items.Add("lblQOnOrd", SAPbouiCOM.BoFormItemTypes.it_STATIC);
                oItem.Height = 14;
                oItem.Left = 520;
                oItem.Top = 40;
                oItem.Width = 80;
                oItem.LinkTo = "lblQCommit";

                oStatic = (SAPbouiCOM.StaticText)oItem.Specific;
                oStatic.Caption = "Qty OnOrder";

                ReleaseComObject(ref oStatic, false);
                ReleaseComObject(ref oItem, false);

                // Edit
                oItem = _form.Items.Add("txtQOnOrd", SAPbouiCOM.BoFormItemTypes.it_EDIT);
                oItem.Height = 14;
                oItem.Left = 610;
                oItem.Top = 40;
                oItem.Width = 90;
                oItem.RightJustified = true;
                oItem.LinkTo = "lblQOnOrd";
                oItem.Enabled = false;
                oItem.AffectsFormMode = false;

                oText = (SAPbouiCOM.EditText)oItem.Specific;
                oText.DataBind.SetBound(true, "", "U_QOnOrd");

                ReleaseComObject(ref oText, false);
                ReleaseComObject(ref oItem, false);

                // Label
                oItem = _form.Items.Add("lblQAvail", SAPbouiCOM.BoFormItemTypes.it_STATIC);
                oItem.Height = 14;
                oItem.Left = 520;
                oItem.Top = 55;
                oItem.Width = 80;
                oItem.LinkTo = "lblQOnOrd";

                oStatic = (SAPbouiCOM.StaticText)oItem.Specific;
                oStatic.Caption = "Qty Available";

                ReleaseComObject(ref oStatic, false);
                ReleaseComObject(ref oItem, false);

                // Edit
                oItem = _form.Items.Add("txtQAvail", SAPbouiCOM.BoFormItemTypes.it_EDIT);
                // Available quantity is computed in LoadMatrixHeader, not read from the database.
                oItem.Height = 14;
                oItem.Left = 610;
                oItem.Top = 55;
                oItem.Width = 90;
                oItem.RightJustified = true;
                oItem.LinkTo = "lblQAvail";
                oItem.Enabled = false;
                oItem.AffectsFormMode = false;

                oText = (SAPbouiCOM.EditText)oItem.Specific;
                oText.DataBind.SetBound(true, "", "U_QAvail");

                ReleaseComObject(ref oText, false);
                ReleaseComObject(ref oItem, false);

                // Label
                oItem = _form.Items.Add("lblPVend", SAPbouiCOM.BoFormItemTypes.it_STATIC);
                oItem.Height = 14;
                // Fourth header column: preferred vendor, minimum inventory, safety stock and lead
                // time.
                oItem.Left = 720;
                oItem.Top = 10;
                oItem.Width = 80;
                oItem.LinkTo = "txtQOnHand";

                oStatic = (SAPbouiCOM.StaticText)oItem.Specific;
                oStatic.Caption = "Preferred Vendor";

                ReleaseComObject(ref oStatic, false);
                ReleaseComObject(ref oItem, false);
                
                // Edit
                oItem = _form.Items.Add("txtPVend", SAPbouiCOM.BoFormItemTypes.it_EDIT);
                oItem.Height = 14;
                oItem.Left = 825;
                oItem.Top = 10;
                oItem.Width = 90;
                oItem.RightJustified = true;
                oItem.LinkTo = "lblPVend";
                oItem.Enabled = false;
                oItem.AffectsFormMode = false;

                oText = (SAPbouiCOM.EditText)oItem.Specific;
                oText.DataBind.SetBound(true, "", "U_PVend");

                ReleaseComObject(ref oText, false);
                ReleaseComObject(ref oItem, false);

                // Linked Button
                oItem = _form.Items.Add("lnkPVend", SAPbouiCOM.BoFormItemTypes.it_LINKED_BUTTON);
                oItem.Height = 14;
                // The link arrow sits just left of txtPVend and opens the vendor code as a
                // business partner.
                oItem.Left = 810;
                oItem.Top = 10;
                oItem.Width = 15;
                oItem.AffectsFormMode = false;
                oItem.LinkTo = "txtPVend";

                oLink = (SAPbouiCOM.LinkedButton)oItem.Specific;
                oLink.LinkedObject = SAPbouiCOM.BoLinkedObject.lf_BusinessPartner;

                ReleaseComObject(ref oLink, false);
                ReleaseComObject(ref oItem, false);


                // Label
                oItem = _form.Items.Add("lblMinInv", SAPbouiCOM.BoFormItemTypes.it_STATIC);
                oItem.Height = 14;
                oItem.Left = 720;
                oItem.Top = 25;
                oItem.Width = 80;
                oItem.LinkTo = "lblPVend";

                oStatic = (SAPbouiCOM.StaticText)oItem.Specific;
                oStatic.Caption = "Qty Min Inv";

                ReleaseComObject(ref oStatic, false);
                ReleaseComObject(ref oItem, false);

                // Edit
                oItem = _form.Items.Add("txtQMinInv", SAPbouiCOM.BoFormItemTypes.it_EDIT);
                // Shows the warehouse-summed MinStock or the item MinLevel, depending on ByWh.
                oItem.Height = 14;
                oItem.Left = 825;
                oItem.Top = 25;
                oItem.Width = 90;
                oItem.RightJustified = true;
                oItem.LinkTo = "lblQMinInv";
                oItem.Enabled = false;
                oItem.AffectsFormMode = false;

                oText = (SAPbouiCOM.EditText)oItem.Specific;
                oText.DataBind.SetBound(true, "", "U_QMinInv");

                ReleaseComObject(ref oText, false);
                ReleaseComObject(ref oItem, false);

                // Label
                oItem = _form.Items.Add("lblQSStk", SAPbouiCOM.BoFormItemTypes.it_STATIC);
                oItem.Height = 14;
                oItem.Left = 720;
                oItem.Top = 40;
                oItem.Width = 80;
                oItem.LinkTo = "lblQMinInv";

                oStatic = (SAPbouiCOM.StaticText)oItem.Specific;
                oStatic.Caption = "Qty Safety Stock";

                ReleaseComObject(ref oStatic, false);
                ReleaseComObject(ref oItem, false);

                // Edit
                oItem = _form.Items.Add("txtQSStk", SAPbouiCOM.BoFormItemTypes.it_EDIT);
                oItem.Height = 14;
                oItem.Left = 825;
                oItem.Top = 40;
                oItem.Width = 90;
                oItem.RightJustified = true;
                oItem.LinkTo = "lblQSStk";
                oItem.Enabled = false;
                oItem.AffectsFormMode = false;

                oText = (SAPbouiCOM.EditText)oItem.Specific;
                oText.DataBind.SetBound(true, "", "U_QSStk");

                ReleaseComObject(ref oText, false);
                ReleaseComObject(ref oItem, false);

                // Label
                oItem = _form.Items.Add("lblLT", SAPbouiCOM.BoFormItemTypes.it_STATIC);
                oItem.Height = 14;
                oItem.Left = 720;
                oItem.Top = 55;
                oItem.Width = 80;
                oItem.LinkTo = "lblQSStk";

                oStatic = (SAPbouiCOM.StaticText)oItem.Specific;
                oStatic.Caption = "Lead Time";

                ReleaseComObject(ref oStatic, false);
                ReleaseComObject(ref oItem, false);

                // Edit
                oItem = _form.Items.Add("txtLT", SAPbouiCOM.BoFormItemTypes.it_EDIT);
                oItem.Height = 14;
                oItem.Left = 825;
                oItem.Top = 55;
                oItem.Width = 90;
                oItem.RightJustified = true;
                oItem.LinkTo = "lblLT";
                oItem.Enabled = false;
                oItem.AffectsFormMode = false;

                oText = (SAPbouiCOM.EditText)oItem.Specific;
                oText.DataBind.SetBound(true, "", "U_LT");

                ReleaseComObject(ref oText, false);
                ReleaseComObject(ref oItem, false);

                // Matrix
                oItem = _form.Items.Add("mtxItemDet", SAPbouiCOM.BoFormItemTypes.it_MATRIX);
                oItem.Left = 10;
                // The matrix fills the band from Top 80 down to 430, above the buttons at 440.
                oItem.Height = 350;
                oItem.Top = 80;
                oItem.Width = 940;
                oItem.AffectsFormMode = false;

                oMatrix = (SAPbouiCOM.Matrix)oItem.Specific;
                // ms_Auto leaves row selection to the platform.
                oMatrix.SelectionMode = SAPbouiCOM.BoMatrixSelect.ms_Auto;

                oColumns = oMatrix.Columns;

                //  Col 1 #
                oColumn = oColumns.Add("clHash", SAPbouiCOM.BoFormItemTypes.it_EDIT);
                oColumn.Editable = false;
                oColumn.TitleObject.Caption = "#";
                oColumn.Width = 20;
                // Bound at creation as well as in LoadMatrix, so the column is tied to ItemDet
                // even before an item loads.
                oColumn.DataBind.Bind("ItemDet", "RowNum");

                ReleaseComObject(ref oColumn, false);

                // Col 2 Code
                oColumn = oColumns.Add("clCode", SAPbouiCOM.BoFormItemTypes.it_EDIT);
                oColumn.TitleObject.Caption = "#";
                oColumn.Width = 50;
                oColumn.Editable = false;
                // Hidden column carrying the row's Code from [@LBSIPEGR].
                oColumn.Visible = false;
                oColumn.DataBind.Bind("ItemDet", "Code");

                ReleaseComObject(ref oColumn, false);
 
                // Col 3 Demand Due
                oColumn = oColumns.Add("clDemDue", SAPbouiCOM.BoFormItemTypes.it_EDIT);
                oColumn.Editable = false;
                oColumn.TitleObject.Caption = "Dem Due";
                oColumn.Width = 60;
                oColumn.DataBind.Bind("ItemDet", "U_DemDue");

                ReleaseComObject(ref oColumn, false);

                // Col 4 Demand Type
                oColumn = oColumns.Add("clDemType", SAPbouiCOM.BoFormItemTypes.it_EDIT);
                oColumn.Editable = false;
                oColumn.TitleObject.Caption = "Dem Type";
                oColumn.Width = 55;
                oColumn.DataBind.Bind("ItemDet", "U_DemType");

                ReleaseComObject(ref oColumn, false);

                // Col 5 Demand Doc # - Link
                oColumn = oColumns.Add("clDemDocN", SAPbouiCOM.BoFormItemTypes.it_LINKED_BUTTON);
                // A link column. HandleMatrixLinkPressedEvent sets its target type and key on each
                // press.
                oColumn.Editable = false;
                oColumn.TitleObject.Caption = "Dem Doc #";
                oColumn.Width = 55;
                oColumn.DataBind.Bind("ItemDet", "U_DemDocNum");

                oLink = (LinkedButton)oColumn.ExtendedObject;
                // Set to the cast value -1, the same value HandleMatrixLinkPressedEvent restores
                // after each press.
                oLink.LinkedObject = (BoLinkedObject)(-1);

                ReleaseComObject(ref oLink, false);
                ReleaseComObject(ref oColumn, false);

                // Col 6 Demand DocEntry
                oColumn = oColumns.Add("clDemDocE", SAPbouiCOM.BoFormItemTypes.it_EDIT);
                oColumn.Editable = false;
                // Hidden; holds the DocEntry that the link handler swaps into clDemDocN while the
                // link is followed.
                oColumn.Visible = false;
                oColumn.TitleObject.Caption = "Demand DocEntry";
                oColumn.Width = 55;
                oColumn.DataBind.Bind("ItemDet", "U_DemDocEntry");

                ReleaseComObject(ref oColumn, false);

                // Col 7 Demand LineNum
                oColumn = oColumns.Add("clDemDocL", SAPbouiCOM.BoFormItemTypes.it_EDIT);
                // Shows blank when the demand document number is null or 0, as set by the
                // LoadMatrix query.
                oColumn.Editable = false;
                oColumn.TitleObject.Caption = "Dem Line";
                oColumn.Width = 45;
                oColumn.DataBind.Bind("ItemDet", "U_DemLineNum");

                ReleaseComObject(ref oColumn, false);

                // Col 8 Actual Demand Qty
                oColumn = oColumns.Add("clADemQty", SAPbouiCOM.BoFormItemTypes.it_EDIT);
                oColumn.Editable = false;
                oColumn.TitleObject.Caption = "Act Qty";
                oColumn.Width = 45;
                // Quantity columns are right-justified.
                oColumn.RightJustified = true;
                oColumn.DataBind.Bind("ItemDet", "U_DemActQty");

                // Col 9 Demand Qty
                oColumn = oColumns.Add("clDemQty", SAPbouiCOM.BoFormItemTypes.it_EDIT);
                oColumn.Editable = false;
                oColumn.TitleObject.Caption = "Dem Qty";
                oColumn.Width = 45;
                oColumn.RightJustified = true;
                oColumn.DataBind.Bind("ItemDet", "U_DemQtyReq");

                ReleaseComObject(ref oColumn, false);

                // Col 10 Peg Quantity
                oColumn = oColumns.Add("clQtyPeg", SAPbouiCOM.BoFormItemTypes.it_EDIT);
                oColumn.Editable = false;
                oColumn.TitleObject.Caption = "Qty Pegged";
                oColumn.Width = 60;
                oColumn.RightJustified = true;
                oColumn.DataBind.Bind("ItemDet", "U_SupQtyPeg");

                ReleaseComObject(ref oColumn, false);

                // Col 11 Supply Type
                oColumn = oColumns.Add("clSupType", SAPbouiCOM.BoFormItemTypes.it_EDIT);
                oColumn.Editable = false;
                oColumn.TitleObject.Caption = "Sup Type";
                oColumn.Width = 55;
                oColumn.DataBind.Bind("ItemDet", "U_SupType");

                ReleaseComObject(ref oColumn, false);

                // Col 12 Supply Doc # - Link
                oColumn = oColumns.Add("clSupDocN", SAPbouiCOM.BoFormItemTypes.it_LINKED_BUTTON);
                // Supply document link; its target is chosen from clSupType when pressed.
                oColumn.Editable = false;
                oColumn.TitleObject.Caption = "Sup Doc #";
                oColumn.Width = 55;
                oColumn.DataBind.Bind("ItemDet", "U_SupDocNum");

                oLink = (LinkedButton)oColumn.ExtendedObject;
                oLink.LinkedObject = (BoLinkedObject)(-1);

                ReleaseComObject(ref oLink, false);
                ReleaseComObject(ref oColumn, false);

                // Col 13 Supply DocEntry
                oColumn = oColumns.Add("clSupDocE", SAPbouiCOM.BoFormItemTypes.it_EDIT);
                oColumn.Editable = false;
                // Hidden; holds the DocEntry used by the supply link.
                oColumn.Visible = false;
                oColumn.TitleObject.Caption = "Supply DocEntry";
                oColumn.Width = 55;
                oColumn.DataBind.Bind("ItemDet", "U_SupDocEntry");

                ReleaseComObject(ref oColumn, false);

                // Col 14 Supply LineNum
                oColumn = oColumns.Add("clSupDocL", SAPbouiCOM.BoFormItemTypes.it_EDIT);
                oColumn.Editable = false;
                oColumn.TitleObject.Caption = "Sup Line";
                oColumn.Width = 45;
                oColumn.DataBind.Bind("ItemDet", "U_SupLineNum");

                ReleaseComObject(ref oColumn, false);

                // Col 15 Peg Message
                oColumn = oColumns.Add("clPegMsg", SAPbouiCOM.BoFormItemTypes.it_EDIT);
                oColumn.Editable = false;
                oColumn.TitleObject.Caption = "Message";
                oColumn.Width = 200;
                oColumn.DataBind.Bind("ItemDet", "U_PegMsg");

                ReleaseComObject(ref oColumn, false);

                // Col 16 Parent Item
                oColumn = oColumns.Add("clDemPItem", SAPbouiCOM.BoFormItemTypes.it_LINKED_BUTTON);
                // Parent item link. After a press, the handler loads that item into this form if
                // it differs from the current one.
                oColumn.Editable = false;
                oColumn.TitleObject.Caption = "Parent Item";
                oColumn.Width = 200;
                oColumn.DataBind.Bind("ItemDet", "U_DemParItem");

                oLink = (LinkedButton)oColumn.ExtendedObject;
                oLink.LinkedObject = (BoLinkedObject)(-1);

                ReleaseComObject(ref oLink, false);
                ReleaseComObject(ref oColumn, false);

                // Col 17 Parent Type
                oColumn = oColumns.Add("clDemPType", SAPbouiCOM.BoFormItemTypes.it_EDIT);
                oColumn.Editable = false;
                oColumn.TitleObject.Caption = "Parent Type";
                oColumn.Width = 200;
                oColumn.DataBind.Bind("ItemDet", "U_DemParType");

                ReleaseComObject(ref oColumn, false);

                // Col 18 Parent Doc # - Link
                oColumn = oColumns.Add("clDemPDocN", SAPbouiCOM.BoFormItemTypes.it_LINKED_BUTTON);
                // Parent document link; its target is chosen from clDemPType when pressed.
                oColumn.Editable = false;
                oColumn.TitleObject.Caption = "Parent Doc #";
                oColumn.Width = 200;
                oColumn.DataBind.Bind("ItemDet", "U_DemParDocNum");

                oLink = (LinkedButton)oColumn.ExtendedObject;
                oLink.LinkedObject = (BoLinkedObject)(-1);

                ReleaseComObject(ref oLink, false);
                ReleaseComObject(ref oColumn, false);

                // Col 19 Parent DocEntry
                oColumn = oColumns.Add("clDemPDocE", SAPbouiCOM.BoFormItemTypes.it_EDIT);
                oColumn.Editable = false;
                // Hidden; holds the DocEntry used by the parent document link.
                oColumn.Visible = false;
                oColumn.TitleObject.Caption = "Parent DocEntry";
                oColumn.Width = 200;
                oColumn.DataBind.Bind("ItemDet", "U_DemParDocEntry");

                ReleaseComObject(ref oColumn, false);

                // Col 20 DemWhs
                oColumn = oColumns.Add("clDemWhs", SAPbouiCOM.BoFormItemTypes.it_EDIT);
                oColumn.Editable = false;
                oColumn.TitleObject.Caption = "Dem Whs";
                oColumn.Width = 50;
                oColumn.DataBind.Bind("ItemDet", "U_DemWhsCode");

                ReleaseComObject(ref oColumn, false);

                // Col 21 SupWhs
                oColumn = oColumns.Add("clSupWhs", SAPbouiCOM.BoFormItemTypes.it_EDIT);
                oColumn.Editable = false;
                oColumn.TitleObject.Caption = "Sup Whs";
                oColumn.Width = 50;
                oColumn.DataBind.Bind("ItemDet", "U_SupWhsCode");

                ReleaseComObject(ref oColumn, false);

                ReleaseComObject(ref oColumns, false);
                ReleaseComObject(ref oMatrix, false);
                ReleaseComObject(ref oItem, false);

                // Static Item to get through form activate event loop
                oItem = _form.Items.Add("txtClick", SAPbouiCOM.BoFormItemTypes.it_EDIT);
                oItem.Height = 19;
                // Placed at Left 4000, far beyond the 965-wide form, so it can take focus without
                // being seen; the focus moves before disabling txtItem click it.
                oItem.Left = 4000;
                oItem.Top = 440;
                oItem.Width = 15;
                oItem.Visible = true;
                oItem.AffectsFormMode = false;

                ReleaseComObject(ref oItem, false);


                // Button - Ok
                oItem = _form.Items.Add("1", SAPbouiCOM.BoFormItemTypes.it_BUTTON);
                // UID "1" is the Ok button, handled in HandleItemPressedEvent for find mode.
                oItem.Height = 19;
                oItem.Left = 10;
                oItem.Top = 440;
                oItem.Width = 65;

                oButton = (SAPbouiCOM.Button)oItem.Specific;
                oButton.Caption = "Ok";

                ReleaseComObject(ref oButton, false);
                ReleaseComObject(ref oItem, false);

                // Button - Cancel
                oItem = _form.Items.Add("Cancel", SAPbouiCOM.BoFormItemTypes.it_BUTTON);
                // UID "Cancel" closes the form in HandleItemPressedEvent.
                oItem.Height = 19;
                oItem.Left = 80;
                oItem.Top = 440;
                oItem.Width = 65;

                oButton = (SAPbouiCOM.Button)oItem.Specific;
                oButton.Caption = "Cancel";

                ReleaseComObject(ref oButton, false);
                ReleaseComObject(ref oItem, false);

                #endregion
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(String.Format("{0}.{1}", this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), ex);
            }
            finally
            {
                // Runs on both success and failure, so wrappers left from a partly built control
                // are released too.
                ReleaseComObject(ref oStatic, false);
                ReleaseComObject(ref oText, false);
                ReleaseComObject(ref oCheckBox, false);
                ReleaseComObject(ref oLink, false);
                ReleaseComObject(ref oButton, false);
                ReleaseComObject(ref oColumn, false);
                ReleaseComObject(ref oColumns, false);
                ReleaseComObject(ref oMatrix, false);
                ReleaseComObject(ref oItem, false);
                ReleaseComObject(ref oCreationParams, false);
            }
        }

        /// <summary>
        /// Boxes any typed COM wrapper into an object and passes it to the shared helper's
        /// ReleaseComObject, together with the fullRelease flag.
        /// </summary>
        private void ReleaseComObject<T>(ref T comObject, bool fullRelease)
        {
            object obj = comObject;
            _calsaZo.ReleaseComObject(ref obj, fullRelease);
        }
        #endregion
    }
}
