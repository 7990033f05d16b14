/*
 * Builds and runs a read-only SAP Business One form that shows the rows of the [@LBSIMATLPA] user
 * table for one item and warehouse pair in a matrix. The form supports record navigation, find
 * mode and drill-down links to source documents. The constructor stores the shared helper, the DI
 * company and the UI application, calls AddEventHandlers and then InitializeForm. InitializeForm
 * builds the controls through CreateForm, reopens the user's last item saved on OUSR and fills the
 * warehouse combo. The navigation menus, the saved item and the item lookup go through
 * LoadRecordFind, which picks a pair by SQL and hands it to LoadMatrixHeader; the parent-item link
 * calls LoadMatrixHeader directly. The _form field is the shared state the handlers check, and
 * _docNum carries a matrix cell's value from the before-phase of a link press to its after-phase.
 */
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Reflection;

namespace GaldeMex
{
    public partial class CALRALOR_MatlPlanItemProjAvail
    {
        private const string _FORM_XML = "CALRALOR_MatlPlanProjAvail.xml";

        /// <summary>
        /// Form type used in the form creation params and passed to the helper that issues a unique
        /// form id; FormType exposes it outside the class.
        /// </summary>
        private const string _FORM_TYPE = "CALRALOR_MPlan_ProjAvail";

        /// <summary>
        /// Menu id exposed through MenuId; inside this class only that property reads it.
        /// </summary>
        private const string _MENU_ID = "CALRALOR_AMMP_PROJ_AVAIL";

        /// <summary>
        /// Shared helper used for status-bar messages, exception reporting, COM release, form id
        /// generation and enabling the record navigation menus.
        /// </summary>
        private CalsaZo.CalsaZo _calsaZo;

        /// <summary>
        /// DI API company connection used for every Recordset query here and for the current user
        /// name written to and read from OUSR.
        /// </summary>
        private SAPbobsCOM.Company _sboCompany;

        /// <summary>
        /// UI application used to create the form and choose-from-list creation objects.
        /// </summary>
        private SAPbouiCOM.Application _sboApplication;

        /// <summary>
        /// The open form: null until CreateForm assigns it and null again after Dispose. MenuEvent
        /// and ItemEvent both test it before handling anything.
        /// </summary>
        private SAPbouiCOM.Form _form;
        /// <summary>
        /// Value of the pressed matrix cell, saved in the before-phase of a link press. The
        /// after-phase writes it back into document-number cells, or uses it as the item code when
        /// clPItem was pressed. It starts as an empty string.
        /// </summary>
        private string _docNum;

        /// <summary>
        /// Direction for LoadRecordFind. First and Last ignore the keys passed in, Next and Prev
        /// step from the given item and warehouse, and Specific looks up an exact pair before
        /// falling back to the item alone.
        /// </summary>
        private enum NavDir
        {
            NavFirst,
            NavLast,
            NavNext,
            NavPrev,
            NavSpecific
        }

        /// <summary>
        /// Read-only access to _FORM_TYPE for code outside the class.
        /// </summary>
        public static string FormType
        {
            get
            {
                return CALRALOR_MatlPlanItemProjAvail._FORM_TYPE;
            }
        }

        public static string MenuId
        {
            get
            {
                return CALRALOR_MatlPlanItemProjAvail._MENU_ID;
            }
        }

        /// <summary>
        /// Handlers are wired before InitializeForm creates _form, so any event arriving earlier
        /// finds _form null and is skipped by the null checks in MenuEvent and ItemEvent. The form
        /// is built inside the constructor, so creating an instance opens the window.
        /// </summary>
        public CALRALOR_MatlPlanItemProjAvail(ref CalsaZo.CalsaZo calsaZo, ref SAPbobsCOM.Company sboCompany, ref SAPbouiCOM.Application sboApplication)
        {
            _docNum = "";
            _calsaZo = calsaZo;
            _sboCompany = sboCompany;
            _sboApplication = sboApplication;
            AddEventHandlers();
            InitializeForm();
        }

        /// <summary>
        /// Creates the three header user data sources that txtItem, txtDesc and cmbWhs bind to,
        /// plus the Avail data table that the matrix columns bind to. CreateForm calls this before
        /// any control is bound to these names.
        /// </summary>
        private void AddDataSource()
        {
            try
            {
                // Form Data Sources
                var oDataSources = _form.DataSources.UserDataSources;
                // U_Item holds the item code shown in txtItem, and the navigation menus read it
                // back as the starting key.
                oDataSources.Add("U_Item", SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 254);
                // U_WhsCode backs cmbWhs and holds the warehouse code, not the name the combo
                // displays.
                oDataSources.Add("U_WhsCode", SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 254);
                oDataSources.Add("U_Desc", SAPbouiCOM.BoDataType.dt_LONG_TEXT, 254);

                oDataSources = null;

                // Matrix Data Source
                var oColumns = _form.DataSources.DataTables.Add("Avail").Columns;
                // Column names equal the aliases in the LoadMatrix query and the Bind calls in
                // CreateForm and LoadMatrix, so renaming one means renaming it in all three
                // places.
                oColumns.Add("U_LineNum", SAPbouiCOM.BoFieldsType.ft_Integer, 254);
                oColumns.Add("Code", SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 254);
                // Typed as a date, although the LoadMatrix query returns empty text for dates
                // before 1902.
                oColumns.Add("U_DueDate", SAPbouiCOM.BoFieldsType.ft_Date, 254);
                oColumns.Add("U_PType", SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 254);
                oColumns.Add("U_DocNum", SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 254);
                oColumns.Add("U_DocEntry", SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 254);
                oColumns.Add("U_DocLn", SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 254);
                // Quantity and projected on hand are the only float columns, and they back the two
                // right-justified matrix columns.
                oColumns.Add("U_Quantity", SAPbouiCOM.BoFieldsType.ft_Float, 254);
                oColumns.Add("U_ProjOnHand", SAPbouiCOM.BoFieldsType.ft_Float, 254);
                oColumns.Add("U_Message", SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 254);
                oColumns.Add("U_DemParItem", SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 254);
                oColumns.Add("U_DemParType", SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 254);
                oColumns.Add("U_DemParDocNum", SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 254);
                oColumns.Add("U_DemParDocEntry", SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 254);

                oColumns = null;
            }
            catch (Exception e)
            {
                // Handlers report failures through the helper with a Class.Method label, e.g.
                // CALRALOR_MatlPlanItemProjAvail.AddDataSource, and do not rethrow, so a failing
                // step lets the caller continue.
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, MethodBase.GetCurrentMethod().Name), e);
            }
        }

        /// <summary>
        /// Empties the item code and description before find mode. U_WhsCode keeps the last
        /// warehouse, so a later lookup searches within that warehouse first.
        /// </summary>
        private void ClearDataSource()
        {
            try
            {
                var oDataSources = _form.DataSources.UserDataSources;
                oDataSources.Item("U_Item").ValueEx = "";
                oDataSources.Item("U_Desc").ValueEx = "";

                oDataSources = null;
            }
            catch (Exception e)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, MethodBase.GetCurrentMethod().Name), e);
            }
        }

        /// <summary>
        /// Fills the form's combo boxes; the warehouse combo is the only one filled here.
        /// </summary>
        private void FillCombo()
        {
            try
            {
                FillWarehouseCombo();
            }
            catch (Exception e)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, MethodBase.GetCurrentMethod().Name), e);
            }
        }

        private void FillWarehouseCombo()
        {
            SAPbouiCOM.ComboBox comboBox = null;
            SAPbobsCOM.Recordset oRs = null;
            try
            {
                oRs = (SAPbobsCOM.Recordset)_sboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.BoRecordset);
                // GROUP BY collapses the many rows per warehouse into one entry per code, and the
                // LEFT JOIN with isnull keeps codes that OWHS does not know.
                var strSQL = "SELECT PA.U_WhsCode, isnull(OWHS.WhsName,'') as 'WhsName' FROM dbo.[@LBSIMATLPA] PA with (nolock) LEFT JOIN dbo.OWHS with (nolock) ON OWHS.WhsCode = PA.U_WhsCode GROUP BY PA.U_WhsCode, OWHS.WhsName ORDER BY 'WhsName' ";
                oRs.DoQuery(strSQL);
                comboBox = (SAPbouiCOM.ComboBox)_form.Items.Item("cmbWhs").Specific;
                // Reads until EoF; an empty table leaves the combo with no values.
                while ((!oRs.EoF))
                {
                    // The code becomes the stored value and the name becomes the description,
                    // which the combo shows because CreateForm sets DisplayDesc.
                    comboBox.ValidValues.Add(oRs.Fields.Item("U_WhsCode").Value.ToString(), oRs.Fields.Item("WhsName").Value.ToString());
                    oRs.MoveNext();
                }
            }
            catch (Exception e)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, MethodBase.GetCurrentMethod().Name), e);
            }
            finally
            {
                ReleaseComObject(comboBox, false);
                ReleaseComObject(oRs, true);
            }
        }

        /// <summary>
        /// Registers a single-select item lookup with the unique id CFLOITM. txtItem points to that
        /// id, so the lookup is added before CreateForm creates the text box.
        /// </summary>
        private void AddChooseFromList()
        {
            SAPbouiCOM.ChooseFromListCollection cfls = null;
            SAPbouiCOM.ChooseFromListCreationParams cflsCreationPara = null;
            SAPbouiCOM.ChooseFromList oCFL = null;
            SAPbouiCOM.Conditions oCons = null;
            SAPbouiCOM.Condition oCon = null;
            try
            {
                // Add Choose from list conditions

                // Item
                cfls = _form.ChooseFromLists;

                cflsCreationPara = (SAPbouiCOM.ChooseFromListCreationParams)_sboApplication.CreateObject(SAPbouiCOM.BoCreatableObjectType.cot_ChooseFromListCreationParams);

                // Single selection means HandleChooseFromListEvent reads only row 0 of the
                // selected objects.
                cflsCreationPara.MultiSelection = false;
                cflsCreationPara.ObjectType = "4";     // Items
                cflsCreationPara.UniqueID = "CFLOITM";   // Item
                oCFL = cfls.Add(cflsCreationPara);
                oCons = oCFL.GetConditions();
                oCon = oCons.Add();
                oCon.Alias = "ItemCode";
                oCon.Operation = SAPbouiCOM.BoConditionOperation.co_NOT_NULL;
                // Requires a non-null ItemCode on the lookup, so every item is listed.
                oCon.CondVal = "*";
                // The condition only takes effect once the edited collection is written back with
                // SetConditions.
                oCFL.SetConditions(oCons);

            }
            catch (Exception e)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, MethodBase.GetCurrentMethod().Name), e);
            }
            finally
            {
                // Releases the lookup objects in the reverse order of acquisition and requests
                // collection only on the last release.
                ReleaseComObject(oCon, false);
                ReleaseComObject(oCons, false);
                ReleaseComObject(oCFL, false);
                ReleaseComObject(cfls, false);
                ReleaseComObject(cflsCreationPara, true);
            }
        }

        /// <summary>
        /// Runs the load sequence: create the form and its controls, enable navigation and possibly
        /// load the user's last item, disable menu 1282, fill the warehouse combo, then show the
        /// form. The status bar reports each stage. If an exception occurs, it shows a failure
        /// message and the form may remain hidden.
        /// </summary>
        private void InitializeForm()
        {
            SAPbouiCOM.FormCreationParams oFormCreateParams = null;
            try
            {
                _calsaZo.UpdateStatus("Loading Form. Please Wait...", SAPbouiCOM.BoStatusBarMessageType.smt_Warning);

                // CreateForm assigns _form; every later step in this method works on it.
                CreateForm();

                _calsaZo.UpdateStatus("Performing Data Binding. Please Wait...", SAPbouiCOM.BoStatusBarMessageType.smt_Warning);

                // Runs before FillCombo, so a record restored from the saved item writes U_WhsCode
                // while the combo has no valid values yet.
                InitializeNavigation();

                _form.EnableMenu("1282", false);
                FillCombo();

                // The form becomes visible only after building and loading are done.
                _form.Visible = true;
                _form.Update();

                _calsaZo.UpdateStatus("Form Loaded Successfully", SAPbouiCOM.BoStatusBarMessageType.smt_Success);
            }
            catch (Exception e)
            {
                _calsaZo.UpdateStatus("Form Load Failed", SAPbouiCOM.BoStatusBarMessageType.smt_Error);
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, MethodBase.GetCurrentMethod().Name), e);
            }
            finally
            {
                ReleaseComObject(oFormCreateParams, false);
            }
        }

        /// <summary>
        /// Turns on the record navigation menus, then reopens the item this user last loaded. An
        /// empty saved value leaves the form blank.
        /// </summary>
        private void InitializeNavigation()
        {
            try
            {
                _calsaZo.EnableRecordNavigationMenu(_form, true);

                var itemCode = GetSessionItemCode();
                if (itemCode != "")
                {
                    // The warehouse is passed as empty, so the exact pair match usually finds
                    // nothing. LoadRecordFind then takes the lowest warehouse code for that item,
                    // or shows Record not found if the item has no rows.
                    LoadRecordFind(itemCode, "", CALRALOR_MatlPlanItemProjAvail.NavDir.NavSpecific);
                }
            }
            catch (Exception e)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, MethodBase.GetCurrentMethod().Name), e);
            }
        }

        /// <summary>
        /// Reads the item the current user last loaded from U_CALRALORLstItem on OUSR, which
        /// UpdateSessionVariables writes. Returns empty when no user row matches, when the field is
        /// null (isnull maps it to ''), or when the query throws.
        /// </summary>
        private string GetSessionItemCode()
        {
            SAPbobsCOM.Recordset oRs = null;
            string strSql = "";
            try
            {
                oRs = (SAPbobsCOM.Recordset)_sboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.BoRecordset);
                // The user name is embedded with its single quotes doubled, e.g. ab'c becomes
                // ab''c.
                strSql = "SELECT isnull(U_CALRALORLstItem,'') U_CALRALORLstItem FROM dbo.OUSR with (nolock) WHERE USER_CODE = '" + EscapeSql(_sboCompany.UserName) + "' ";
                oRs.DoQuery(strSql);

                if (oRs.EoF)
                {
                    return "";
                }

                return oRs.Fields.Item("U_CALRALORLstItem").Value.ToString();
            }
            catch (Exception e)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, MethodBase.GetCurrentMethod().Name), e);
                return "";
            }
            finally
            {
                ReleaseComObject(oRs, true);
            }
        }

        /// <summary>
        /// Handles the navigation and find menus in the after-action phase only; the before-action
        /// branch does nothing. Each case runs only while this form is the selected one and sets
        /// BubbleEvent to false. A successful load sets OK mode, and an exception sets view mode.
        /// </summary>
        private void MenuEvent(ref SAPbouiCOM.MenuEvent pVal, ref bool BubbleEvent)
        {
            try
            {
                // The menu ids are application-wide, so the Selected check keeps this form from
                // reacting when another form is active.
                if ((_form != null) && _form.Selected)
                {
                    if (pVal.BeforeAction)
                    {
                    }
                    else
                    {
                        switch (pVal.MenuUID)
                        {
                            case "1288":          // Next Record
                                try
                                {
                                    // Next starts from the item and warehouse currently in the
                                    // data sources; LoadRecordFind moves to a higher warehouse,
                                    // then to the next item, then wraps to the first pair.
                                    LoadRecordFind(_form.DataSources.UserDataSources.Item("U_Item").ValueEx, _form.DataSources.UserDataSources.Item("U_WhsCode").ValueEx, CALRALOR_MatlPlanItemProjAvail.NavDir.NavNext);
                                    _form.Mode = SAPbouiCOM.BoFormMode.fm_OK_MODE;
                                }
                                catch (Exception)
                                {
                                    _form.Mode = SAPbouiCOM.BoFormMode.fm_VIEW_MODE;
                                }
                                BubbleEvent = false;
                                break;

                            case "1289":          // Previous Record
                                try
                                {
                                    LoadRecordFind(_form.DataSources.UserDataSources.Item("U_Item").ValueEx, _form.DataSources.UserDataSources.Item("U_WhsCode").ValueEx, CALRALOR_MatlPlanItemProjAvail.NavDir.NavPrev);
                                    _form.Mode = SAPbouiCOM.BoFormMode.fm_OK_MODE;
                                }
                                catch (Exception)
                                {
                                    _form.Mode = SAPbouiCOM.BoFormMode.fm_VIEW_MODE;
                                }
                                BubbleEvent = false;
                                break;

                            case "1290":          // First Record
                                try
                                {
                                    // First and Last ignore the keys, so empty strings are passed.
                                    LoadRecordFind("", "", CALRALOR_MatlPlanItemProjAvail.NavDir.NavFirst);
                                    _form.Mode = SAPbouiCOM.BoFormMode.fm_OK_MODE;
                                }
                                catch (Exception)
                                {
                                    _form.Mode = SAPbouiCOM.BoFormMode.fm_VIEW_MODE;
                                }
                                BubbleEvent = false;
                                break;

                            case "1291":          // last Record
                                try
                                {
                                    LoadRecordFind("", "", CALRALOR_MatlPlanItemProjAvail.NavDir.NavLast);
                                    _form.Mode = SAPbouiCOM.BoFormMode.fm_OK_MODE;
                                }
                                catch (Exception)
                                {
                                    _form.Mode = SAPbouiCOM.BoFormMode.fm_VIEW_MODE;
                                }
                                BubbleEvent = false;
                                break;

                            case "1281":          // Find Mode
                                try
                                {
                                    // Find mode clears the item, unlocks the item and warehouse
                                    // fields, puts focus in txtItem and then sets FIND mode.
                                    // HandleItemPressedEvent acts when button 1 is pressed while
                                    // the form is in that mode.
                                    ClearDataSource();
                                    _form.Items.Item("txtItem").Enabled = true;
                                    _form.Items.Item("cmbWhs").Enabled = true;

                                    _form.Items.Item("txtItem").Click();
                                    _form.Mode = SAPbouiCOM.BoFormMode.fm_FIND_MODE;
                                }
                                catch (Exception)
                                {
                                    _form.Mode = SAPbouiCOM.BoFormMode.fm_VIEW_MODE;
                                }
                                BubbleEvent = false;
                                break;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Lifts any freeze left on the form before reporting the error.
                _form.Freeze(false);
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, MethodBase.GetCurrentMethod().Name), e);
            }
        }

        /// <summary>
        /// Routes item events for this instance only, matched on FormUID. The before-action phase
        /// handles keys, link presses, button presses and unload; the after-action phase handles
        /// activation, clicks, link presses and choose-from-list results.
        /// </summary>
        private void ItemEvent(string FormUID, ref SAPbouiCOM.ItemEvent pVal, ref bool BubbleEvent)
        {
            try
            {
                if ((_form != null) && (_form.UniqueID == FormUID))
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
                            case SAPbouiCOM.BoEventTypes.et_FORM_UNLOAD:
                                // Unload clears _form, after which both event routers ignore this
                                // instance.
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
                            // Link presses are handled in both phases: the before-phase retargets
                            // the link and swaps the cell value, and the after-phase puts the cell
                            // back.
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
            catch (Exception e)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, MethodBase.GetCurrentMethod().Name), e);
            }
        }

        private void HandleClickEvent(string FormUID, ref SAPbouiCOM.ItemEvent pVal, ref bool BubbleEvent)
        {
            string itemUID;
            try
            {
                itemUID = pVal.ItemUID;
            }
            catch (Exception e)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, MethodBase.GetCurrentMethod().Name), e);
            }
        }

        /// <summary>
        /// Button 1 in find mode, before action: switches the form to OK mode, writes the typed
        /// item back into txtItem (replacing blank input with *) and cancels the press. The Cancel
        /// button closes the form and stops the event.
        /// </summary>
        private void HandleItemPressedEvent(string FormUID, ref SAPbouiCOM.ItemEvent pVal, ref bool BubbleEvent)
        {
            try
            {
                string oItemUID = pVal.ItemUID;
                int oFormMode;
                bool oBubbleEvent;

                if ((oItemUID == "1"))
                {
                    oFormMode = pVal.FormMode;

                    // Find Mode Only
                    if (oFormMode == (int)SAPbouiCOM.BoFormMode.fm_FIND_MODE)
                    {
                        if (pVal.BeforeAction)
                        {
                            try
                            {
                                string filter = ((SAPbouiCOM.EditText)_form.Items.Item("txtItem").Specific).Value;
                                _form.Mode = SAPbouiCOM.BoFormMode.fm_OK_MODE;

                                if (string.IsNullOrEmpty(filter.Trim()))
                                {
                                    // Blank or whitespace-only input becomes *; for example, two
                                    // spaces trim to empty and are replaced.
                                    filter = "*";
                                }

                                ((SAPbouiCOM.EditText)_form.Items.Item("txtItem").Specific).Value = filter;
                            }
                            catch (Exception)
                            {
                            }
                            finally
                            {
                                // Bubbling is cancelled in finally, so the default handling of
                                // button 1 is suppressed even when reading or writing the text
                                // throws.
                                oBubbleEvent = false;
                                BubbleEvent = oBubbleEvent;
                            }
                        }
                    }
                }
                else if ((oItemUID == "Cancel"))
                {
                    // Closing the form raises its unload event, which ItemEvent routes to Dispose.
                    _form.Close();
                    BubbleEvent = false;
                }
            }
            catch (Exception e)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, MethodBase.GetCurrentMethod().Name), e);
            }
        }

        private void HandleKeyDownEvent(string FormUID, ref SAPbouiCOM.ItemEvent pVal, ref bool BubbleEvent)
        {
            try
            {
            }
            catch (Exception e)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, MethodBase.GetCurrentMethod().Name), e);
            }
        }

        /// <summary>
        /// On activation, if txtItem is still editable (find mode enables it), refreshes it, moves
        /// focus to the hidden txtClick box and locks the item and warehouse fields again. Focus
        /// moves away before the fields are disabled, the same order LoadMatrixHeader uses.
        /// </summary>
        private void HandleFormActivateEvent(string FormUID, ref SAPbouiCOM.ItemEvent pVal, ref bool BubbleEvent)
        {
            try
            {
                SAPbouiCOM.Items oItems = _form.Items;

                if (oItems.Item("txtItem").Enabled)
                {
                    oItems.Item("txtItem").Refresh();
                    oItems.Item("txtClick").Click();
                    oItems.Item("txtItem").Enabled = false;
                    oItems.Item("cmbWhs").Enabled = false;
                }
            }
            catch (Exception e)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, MethodBase.GetCurrentMethod().Name), e);
            }
        }

        /// <summary>
        /// Takes the item code from the first column of the first selected row and loads that item
        /// with the warehouse currently in U_WhsCode. If reading that value throws, for example
        /// when nothing was selected, the catch loads the first record instead, and processing then
        /// continues to the ActionSuccess check.
        /// </summary>
        private void HandleChooseFromListEvent(string FormUID, ref SAPbouiCOM.ItemEvent pVal, ref bool BubbleEvent)
        {
            SAPbouiCOM.IChooseFromListEvent oCFL = null;
            SAPbouiCOM.DataTable oDataTable = null;

            try
            {
                oCFL = (SAPbouiCOM.IChooseFromListEvent)pVal;
                oDataTable = oCFL.SelectedObjects;
                string itemCode = "";

                try
                {
                    itemCode = oDataTable.GetValue(0, 0).ToString();
                }
                catch (Exception)
                {
                    LoadRecordFind("", "", CALRALOR_MatlPlanItemProjAvail.NavDir.NavFirst);
                }

                // Only lookups raised from txtItem or btnItem load a record; results from other
                // items are only marked as not bubbling.
                if (pVal.ItemUID == "txtItem" | pVal.ItemUID == "btnItem")
                {
                    // With a specific pair, LoadRecordFind falls back to the chosen item's lowest
                    // warehouse when that item has no row for the current warehouse.
                    if (oCFL.ActionSuccess)
                    {
                        // Specific Record
                        LoadRecordFind(itemCode, _form.DataSources.UserDataSources.Item("U_WhsCode").ValueEx, CALRALOR_MatlPlanItemProjAvail.NavDir.NavSpecific);
                    }
                }

                BubbleEvent = false;
            }
            catch (Exception e)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, MethodBase.GetCurrentMethod().Name), e);
            }
            finally
            {
                ReleaseComObject(oDataTable, false);
                ReleaseComObject(oCFL, false);
            }
        }

        /// <summary>
        /// Makes the document-number links open the right document for each row. Before the press,
        /// it saves the clicked cell in _docNum, reads the row's type, sets the column's linked
        /// object type and writes the row's DocEntry into the cell, because the link opens the key
        /// the cell holds. After the press, it restores the saved number and resets the link. For
        /// clPItem, it reloads the form on the parent item instead.
        /// </summary>
        private void HandleMatrixLinkPressedEvent(string FormUID, ref SAPbouiCOM.ItemEvent pVal, ref bool BubbleEvent)
        {
            try
            {
                string columnUID;
                string documentType;
                string parentDocType;

                // The freeze set here is lifted at the end of the after-phase, so the temporary
                // cell swap is not drawn.
                if (pVal.BeforeAction)
                {
                    // Capture the DocNum
                    _form.Freeze(true);
                    // Keeps the displayed value, e.g. document number 1045, while the cell briefly
                    // shows the entry instead.
                    _docNum = ((SAPbouiCOM.EditText)((SAPbouiCOM.Matrix)_form.Items.Item(pVal.ItemUID).Specific).Columns.Item(pVal.ColUID).Cells.Item(pVal.Row).Specific).Value;

                    columnUID = pVal.ColUID;

                    // clDocN uses the row's own type from clType and its entry from the hidden
                    // clDocE. SO, QU, PO and PRDBOM/PRDORD each set a linked object type and swap
                    // in the entry: for example, a PO row showing 1045 with entry 312 opens
                    // purchase order 312. FCST only changes the linked object type and leaves the
                    // displayed value in the cell.
                    if (columnUID == "clDocN")
                    {
                        documentType = ((SAPbouiCOM.EditText)((SAPbouiCOM.Matrix)_form.Items.Item(pVal.ItemUID).Specific).Columns.Item("clType").Cells.Item(pVal.Row).Specific).Value;
                        if (documentType == "SO")
                        {
                            ((SAPbouiCOM.LinkedButton)((SAPbouiCOM.Matrix)_form.Items.Item(pVal.ItemUID).Specific).Columns.Item(pVal.ColUID).ExtendedObject).LinkedObject = SAPbouiCOM.BoLinkedObject.lf_Order;
                            ((SAPbouiCOM.EditText)((SAPbouiCOM.Matrix)_form.Items.Item(pVal.ItemUID).Specific).Columns.Item(pVal.ColUID).Cells.Item(pVal.Row).Specific).Value = ((SAPbouiCOM.EditText)((SAPbouiCOM.Matrix)_form.Items.Item(pVal.ItemUID).Specific).Columns.Item("clDocE").Cells.Item(pVal.Row).Specific).Value;
                        }
                        else if (documentType == "QU")
                        {
                            ((SAPbouiCOM.LinkedButton)((SAPbouiCOM.Matrix)_form.Items.Item(pVal.ItemUID).Specific).Columns.Item(pVal.ColUID).ExtendedObject).LinkedObject = SAPbouiCOM.BoLinkedObject.lf_Quotation;
                            ((SAPbouiCOM.EditText)((SAPbouiCOM.Matrix)_form.Items.Item(pVal.ItemUID).Specific).Columns.Item(pVal.ColUID).Cells.Item(pVal.Row).Specific).Value = ((SAPbouiCOM.EditText)((SAPbouiCOM.Matrix)_form.Items.Item(pVal.ItemUID).Specific).Columns.Item("clDocE").Cells.Item(pVal.Row).Specific).Value;
                        }
                        else if (documentType == "PO")
                        {
                            ((SAPbouiCOM.LinkedButton)((SAPbouiCOM.Matrix)_form.Items.Item(pVal.ItemUID).Specific).Columns.Item(pVal.ColUID).ExtendedObject).LinkedObject = SAPbouiCOM.BoLinkedObject.lf_PurchaseOrder;
                            ((SAPbouiCOM.EditText)((SAPbouiCOM.Matrix)_form.Items.Item(pVal.ItemUID).Specific).Columns.Item(pVal.ColUID).Cells.Item(pVal.Row).Specific).Value = ((SAPbouiCOM.EditText)((SAPbouiCOM.Matrix)_form.Items.Item(pVal.ItemUID).Specific).Columns.Item("clDocE").Cells.Item(pVal.Row).Specific).Value;
                        }
                        else if (documentType == "FCST")
                        {
                            ((SAPbouiCOM.LinkedButton)((SAPbouiCOM.Matrix)_form.Items.Item(pVal.ItemUID).Specific).Columns.Item(pVal.ColUID).ExtendedObject).LinkedObject = (SAPbouiCOM.BoLinkedObject)198;
                        }
                        else if ((documentType == "PRDBOM") | (documentType == "PRDORD"))
                        {
                            ((SAPbouiCOM.LinkedButton)((SAPbouiCOM.Matrix)_form.Items.Item(pVal.ItemUID).Specific).Columns.Item(pVal.ColUID).ExtendedObject).LinkedObject = SAPbouiCOM.BoLinkedObject.lf_ProductionOrder;
                            ((SAPbouiCOM.EditText)((SAPbouiCOM.Matrix)_form.Items.Item(pVal.ItemUID).Specific).Columns.Item(pVal.ColUID).Cells.Item(pVal.Row).Specific).Value = ((SAPbouiCOM.EditText)((SAPbouiCOM.Matrix)_form.Items.Item(pVal.ItemUID).Specific).Columns.Item("clDocE").Cells.Item(pVal.Row).Specific).Value;
                        }
                        else
                        {
                            // Any other type leaves the link at its reset value and only shows a
                            // status error; the after-phase still restores the cell.
                            _calsaZo.UpdateStatus("Drill Down not available for document type", SAPbouiCOM.BoStatusBarMessageType.smt_Error);
                        }
                    }
                    else if (columnUID == "clPDocN")
                    {
                        // The parent columns use the same mapping, driven by clPType and the
                        // hidden entry in clPDocE.
                        parentDocType = ((SAPbouiCOM.EditText)((SAPbouiCOM.Matrix)_form.Items.Item(pVal.ItemUID).Specific).Columns.Item("clPType").Cells.Item(pVal.Row).Specific).Value;
                        if (parentDocType == "SO")
                        {
                            ((SAPbouiCOM.LinkedButton)((SAPbouiCOM.Matrix)_form.Items.Item(pVal.ItemUID).Specific).Columns.Item(pVal.ColUID).ExtendedObject).LinkedObject = SAPbouiCOM.BoLinkedObject.lf_Order;
                            ((SAPbouiCOM.EditText)((SAPbouiCOM.Matrix)_form.Items.Item(pVal.ItemUID).Specific).Columns.Item(pVal.ColUID).Cells.Item(pVal.Row).Specific).Value = ((SAPbouiCOM.EditText)((SAPbouiCOM.Matrix)_form.Items.Item(pVal.ItemUID).Specific).Columns.Item("clPDocE").Cells.Item(pVal.Row).Specific).Value;
                        }
                        else if (parentDocType == "QU")
                        {
                            ((SAPbouiCOM.LinkedButton)((SAPbouiCOM.Matrix)_form.Items.Item(pVal.ItemUID).Specific).Columns.Item(pVal.ColUID).ExtendedObject).LinkedObject = SAPbouiCOM.BoLinkedObject.lf_Quotation;
                            ((SAPbouiCOM.EditText)((SAPbouiCOM.Matrix)_form.Items.Item(pVal.ItemUID).Specific).Columns.Item(pVal.ColUID).Cells.Item(pVal.Row).Specific).Value = ((SAPbouiCOM.EditText)((SAPbouiCOM.Matrix)_form.Items.Item(pVal.ItemUID).Specific).Columns.Item("clPDocE").Cells.Item(pVal.Row).Specific).Value;
                        }
                        else if (parentDocType == "PO")
                        {
                            ((SAPbouiCOM.LinkedButton)((SAPbouiCOM.Matrix)_form.Items.Item(pVal.ItemUID).Specific).Columns.Item(pVal.ColUID).ExtendedObject).LinkedObject = SAPbouiCOM.BoLinkedObject.lf_PurchaseOrder;
                            ((SAPbouiCOM.EditText)((SAPbouiCOM.Matrix)_form.Items.Item(pVal.ItemUID).Specific).Columns.Item(pVal.ColUID).Cells.Item(pVal.Row).Specific).Value = ((SAPbouiCOM.EditText)((SAPbouiCOM.Matrix)_form.Items.Item(pVal.ItemUID).Specific).Columns.Item("clPDocE").Cells.Item(pVal.Row).Specific).Value;
                        }
                        else if ((parentDocType == "PRDORD") | (parentDocType == "PRDBOM"))
                        {
                            ((SAPbouiCOM.LinkedButton)((SAPbouiCOM.Matrix)_form.Items.Item(pVal.ItemUID).Specific).Columns.Item(pVal.ColUID).ExtendedObject).LinkedObject = SAPbouiCOM.BoLinkedObject.lf_ProductionOrder;
                            ((SAPbouiCOM.EditText)((SAPbouiCOM.Matrix)_form.Items.Item(pVal.ItemUID).Specific).Columns.Item(pVal.ColUID).Cells.Item(pVal.Row).Specific).Value = ((SAPbouiCOM.EditText)((SAPbouiCOM.Matrix)_form.Items.Item(pVal.ItemUID).Specific).Columns.Item("clPDocE").Cells.Item(pVal.Row).Specific).Value;
                        }
                        else if (parentDocType == "FCST")
                        {
                            ((SAPbouiCOM.LinkedButton)((SAPbouiCOM.Matrix)_form.Items.Item(pVal.ItemUID).Specific).Columns.Item(pVal.ColUID).ExtendedObject).LinkedObject = (SAPbouiCOM.BoLinkedObject)198;
                        }
                        else
                        {
                            _calsaZo.UpdateStatus("Drill Down not available for document type", SAPbouiCOM.BoStatusBarMessageType.smt_Error);
                        }
                    }
                }
                else
                {
                    // After-phase: restores the saved number and resets the link type, so a later
                    // press on any row starts from the same state.
                    switch (pVal.ColUID)
                    {
                        case "clDocN":
                        case "clPDocN":
                            ((SAPbouiCOM.EditText)((SAPbouiCOM.Matrix)_form.Items.Item(pVal.ItemUID).Specific).Columns.Item(pVal.ColUID).Cells.Item(pVal.Row).Specific).Value = _docNum;
                            ((SAPbouiCOM.LinkedButton)((SAPbouiCOM.Matrix)_form.Items.Item(pVal.ItemUID).Specific).Columns.Item(pVal.ColUID).ExtendedObject).LinkedObject = (SAPbouiCOM.BoLinkedObject)(-1);
                            break;

                        case "clPItem":
                            // Loads the parent item only when it differs from the item on screen,
                            // and keeps the current warehouse. If the item has no OITM row,
                            // LoadMatrixHeader leaves the header and matrix as they were.
                            if (_docNum != _form.DataSources.UserDataSources.Item("U_Item").ValueEx)
                            {
                                LoadMatrixHeader(_docNum, _form.DataSources.UserDataSources.Item("U_WhsCode").ValueEx);
                            }
                            break;
                    }
                    // Lifts the freeze set in the before-phase, whichever column was pressed.
                    _form.Freeze(false);
                }
            }
            catch (Exception e)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, MethodBase.GetCurrentMethod().Name), e);
            }
        }

        /// <summary>
        /// Shows one item and warehouse pair. It looks the item up in OITM, fills the code, name
        /// and warehouse sources, reloads the matrix, saves the item to the user's OUSR row and
        /// locks the header fields. An item missing from OITM changes nothing except setting OK
        /// mode.
        /// </summary>
        private void LoadMatrixHeader(string itemCode, string whsCode)
        {
            SAPbobsCOM.Recordset oRs = null;
            try
            {
                _form.Freeze(true);
                oRs = (SAPbobsCOM.Recordset)_sboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.BoRecordset);
                // U_Item and the saved session item take the code as read back from OITM, while
                // LoadMatrix filters with the argument exactly as passed.
                var strSQL = "SELECT OITM.ItemCode, OITM.ItemName FROM dbo.OITM with (nolock) WHERE OITM.ItemCode = '" + EscapeSql(itemCode) + "' ";
                oRs.DoQuery(strSQL);
                if (!oRs.EoF)
                {
                    var oDataSources = _form.DataSources.UserDataSources;
                    oDataSources.Item("U_Item").ValueEx = oRs.Fields.Item("ItemCode").Value.ToString();
                    oDataSources.Item("U_Desc").ValueEx = oRs.Fields.Item("ItemName").Value.ToString();
                    oDataSources.Item("U_WhsCode").ValueEx = whsCode;

                    LoadMatrix(itemCode, whsCode);

                    UpdateSessionVariables(oRs.Fields.Item("ItemCode").Value.ToString());
                    // The freeze is lifted before focus moves to txtClick; the finally block lifts
                    // it again on every path.
                    _form.Freeze(false);
                    try
                    {
                        _form.Items.Item("txtClick").Click();
                    }
                    catch (Exception)
                    {
                        _form.Items.Item("txtClick").Click();
                    }
                    // The header fields are locked after each successful load. Find mode unlocks
                    // them, and form activation locks them again.
                    _form.Items.Item("txtItem").Enabled = false;
                    _form.Items.Item("cmbWhs").Enabled = false;

                    oDataSources = null;
                }
                // OK mode is set whether or not the item was found.
                _form.Mode = SAPbouiCOM.BoFormMode.fm_OK_MODE;
            }
            catch (Exception e)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, MethodBase.GetCurrentMethod().Name), e);
            }
            finally
            {
                _form.Freeze(false);
                ReleaseComObject(oRs, true);
            }
        }

        /// <summary>
        /// Runs the availability query for the pair into the Avail data table, rebinds each column
        /// and loads the rows into the matrix. Both item and warehouse must match, so an empty
        /// warehouse code matches only rows stored with an empty code.
        /// </summary>
        private void LoadMatrix(string item, string whsCode)
        {
            SAPbouiCOM.Matrix oMatrix = null;

            try
            {
                _form.Freeze(true);
                oMatrix = (SAPbouiCOM.Matrix)_form.Items.Item("mtxAvail").Specific;
                // Clearing first means that if the query later throws, the matrix stays empty
                // rather than showing the previous pair.
                oMatrix.Clear();
                // Null dates are mapped to 1901-01-01, and any date before 1902 becomes empty
                // text. A DocNum or DemParDocNum that is null or 0 becomes 11 spaces, leaving a
                // blank link cell. DocLn is blanked by the DocNum test, not its own value: a row
                // with DocNum 0 and DocLn 3 shows a blank line number.
                var strSQL = "SELECT PA.U_LineNum, " + 
                " PA.Code, " + 
                "        (case when year(isnull(PA.U_DueDate,'1901-01-01')) < 1902 then '' else PA.U_DueDate end) U_DueDate," + 
                "        PA.U_PType, " + 
                "        (case when isnull(PA.U_DocNum,0) = 0 then '           ' else cast(PA.U_DocNum as nvarchar(11)) end) as 'U_DocNum', " + 
                "        PA.U_DocEntry, " + 
                "        (case when isnull(PA.U_DocNum,0) = 0 then '           ' else cast(PA.U_DocLn as nvarchar(11)) end) as 'U_DocLn', " + 
                "        PA.U_Quantity, PA.U_ProjOnHand, PA.U_Message, PA.U_DemParItem, PA.U_DemParType, " + 
                "        (case when isnull(PA.U_DemParDocNum,0) = 0 then '           ' else cast(PA.U_DemParDocNum as nvarchar(11)) end) as 'U_DemParDocNum', " + 
                "        PA.U_DemParDocEntry " + 
                "FROM [@LBSIMATLPA] PA (nolock) " + 
                "WHERE PA.U_ItemCode = '" + EscapeSql(item) + "' " + 
                "AND PA.U_WhsCode = '" + EscapeSql(whsCode) + "' ";
                // The query runs through the form's data table rather than a DI recordset, so the
                // rows land where the matrix columns are bound.
                _form.DataSources.DataTables.Item("Avail").ExecuteQuery(strSQL);

                var oColumns = oMatrix.Columns;
                // These bindings repeat the ones made in CreateForm and must keep matching the
                // aliases in the query above.
                oColumns.Item("clHash").DataBind.Bind("Avail", "U_LineNum");
                oColumns.Item("clCode").DataBind.Bind("Avail", "Code");
                oColumns.Item("clDueDt").DataBind.Bind("Avail", "U_DueDate");
                oColumns.Item("clType").DataBind.Bind("Avail", "U_PType");
                oColumns.Item("clDocN").DataBind.Bind("Avail", "U_DocNum");
                oColumns.Item("clDocE").DataBind.Bind("Avail", "U_DocEntry");
                oColumns.Item("clDocLn").DataBind.Bind("Avail", "U_DocLn");
                oColumns.Item("clQty").DataBind.Bind("Avail", "U_Quantity");
                oColumns.Item("clPOnHand").DataBind.Bind("Avail", "U_ProjOnHand");
                oColumns.Item("clMsg").DataBind.Bind("Avail", "U_Message");
                oColumns.Item("clPItem").DataBind.Bind("Avail", "U_DemParItem");
                oColumns.Item("clPType").DataBind.Bind("Avail", "U_DemParType");
                oColumns.Item("clPDocN").DataBind.Bind("Avail", "U_DemParDocNum");
                oColumns.Item("clPDocE").DataBind.Bind("Avail", "U_DemParDocEntry");
                oColumns = null;

                // Finally Load Data to Matrix
                oMatrix.LoadFromDataSource();
                // Column widths are recomputed from the loaded content, replacing the widths set
                // in CreateForm.
                oMatrix.AutoResizeColumns();
            }
            catch (Exception e)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, MethodBase.GetCurrentMethod().Name), e);
            }
            finally
            {
                // Pairs with the freeze at the start of the method, so the form is unfrozen even
                // when the query fails.
                _form.Freeze(false);
                ReleaseComObject(oMatrix, false);
            }
        }

        /// <summary>
        /// Clears only the form reference; the company, application and helper references stay in
        /// their fields.
        /// </summary>
        private void Dispose()
        {
            try
            {
                _form = null;
            }
            catch (Exception e)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, MethodBase.GetCurrentMethod().Name), e);
            }
        }

        private bool LoadRecordFind(string itemCode, string whsCode, CALRALOR_MatlPlanItemProjAvail.NavDir direction)
        {
            SAPbobsCOM.Recordset oRs = null;

            var strSQL = "";
            // TOP 1 with the ORDER BY picks the nearest pair in the chosen direction. Specific has
            // no ORDER BY because every matching row names the same pair.
            var strSQLTop = "SELECT TOP 1 PA.U_ItemCode, PA.U_WhsCode FROM dbo.[@LBSIMATLPA] PA with (nolock) ";

            var strSQLWhere = "";
            var strSQLOrderBy = "";

            try
            {
                // Clears the status bar with an empty message before searching.
                _calsaZo.UpdateStatus("", (SAPbouiCOM.BoStatusBarMessageType)(-1));

                // Order By condition
                switch (direction)
                {
                    // First
                    case CALRALOR_MatlPlanItemProjAvail.NavDir.NavFirst:
                        strSQLOrderBy = "ORDER BY PA.U_ItemCode, PA.U_WhsCode";
                        break;

                    // Last
                    case CALRALOR_MatlPlanItemProjAvail.NavDir.NavLast:
                        strSQLOrderBy = "ORDER BY PA.U_ItemCode DESC, PA.U_WhsCode DESC";
                        break;

                    // Next
                    case CALRALOR_MatlPlanItemProjAvail.NavDir.NavNext:
                        // Next first looks for a higher warehouse under the same item: for item A
                        // with rows at warehouses 01, 02 and 05, Next from A/01 lands on A/02.
                        strSQLWhere = "WHERE PA.U_ItemCode = '" + EscapeSql(itemCode) + "' AND PA.U_WhsCode > '" + EscapeSql(whsCode) + "'";
                        strSQLOrderBy = "ORDER BY PA.U_ItemCode, PA.U_WhsCode";
                        break;

                    // Previous
                    case CALRALOR_MatlPlanItemProjAvail.NavDir.NavPrev:
                        // Previous mirrors Next with < and descending order, so A/02 goes to A/01.
                        strSQLWhere = "WHERE PA.U_ItemCode = '" + EscapeSql(itemCode) + "' AND PA.U_WhsCode < '" + EscapeSql(whsCode) + "'";
                        strSQLOrderBy = "ORDER BY PA.U_ItemCode DESC, PA.U_WhsCode DESC";
                        break;

                    // Specific
                    case CALRALOR_MatlPlanItemProjAvail.NavDir.NavSpecific:
                        strSQLWhere = "WHERE PA.U_ItemCode = '" + EscapeSql(itemCode) + "' AND PA.U_WhsCode = '" + EscapeSql(whsCode) + "' ";
                        break;
                }

                // With Specific the ORDER BY part is empty, leaving only trailing spaces in the
                // statement.
                strSQL = string.Format("{0} {1} {2}", strSQLTop, strSQLWhere, strSQLOrderBy);
                oRs = (SAPbobsCOM.Recordset)_sboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.BoRecordset);
                oRs.DoQuery(strSQL);
                // Second stage: Next and Prev move to the nearest other item, taking its lowest or
                // highest warehouse, so Next from A/05 lands on the next item's lowest code.
                // Specific retries with the item alone and takes its lowest warehouse. First and
                // Last keep the same query, so it runs again and stays empty.
                if (oRs.EoF)
                {
                    switch (direction)
                    {
                        case CALRALOR_MatlPlanItemProjAvail.NavDir.NavNext:
                            strSQLWhere = "WHERE PA.U_ItemCode > '" + EscapeSql(itemCode) + "' ";
                            strSQLOrderBy = "ORDER BY PA.U_ItemCode, PA.U_WhsCode";
                            break;

                        case CALRALOR_MatlPlanItemProjAvail.NavDir.NavPrev:
                            strSQLWhere = "WHERE PA.U_ItemCode < '" + EscapeSql(itemCode) + "' ";
                            strSQLOrderBy = "ORDER BY PA.U_ItemCode DESC, PA.U_WhsCode DESC";
                            break;

                        case CALRALOR_MatlPlanItemProjAvail.NavDir.NavSpecific:
                            strSQLWhere = "WHERE PA.U_ItemCode = '" + EscapeSql(itemCode) + "' ";
                            strSQLOrderBy = "ORDER BY PA.U_ItemCode, PA.U_WhsCode";
                            break;
                    }

                    strSQL = string.Format("{0} {1} {2}", strSQLTop, strSQLWhere, strSQLOrderBy);
                    oRs.DoQuery(strSQL);
                }
                // Third stage wraps around: Next restarts at the very first pair and Prev at the
                // very last, so Next from the last item's highest warehouse returns to the first
                // pair. First, Last and Specific stop here with Record not found; for First and
                // Last this happens only when the table is empty.
                if (oRs.EoF)
                {
                    strSQLWhere = "";
                    switch (direction)
                    {
                        case CALRALOR_MatlPlanItemProjAvail.NavDir.NavNext:
                            strSQLOrderBy = "ORDER BY PA.U_ItemCode, PA.U_WhsCode";
                            break;

                        case CALRALOR_MatlPlanItemProjAvail.NavDir.NavPrev:
                            strSQLOrderBy = "ORDER BY PA.U_ItemCode DESC, PA.U_WhsCode DESC";
                            break;

                        default:
                            _calsaZo.UpdateStatus("Record not found.", SAPbouiCOM.BoStatusBarMessageType.smt_Error);
                            return false;
                    }

                    strSQL = string.Format("{0} {1} {2}", strSQLTop, strSQLWhere, strSQLOrderBy);
                    oRs.DoQuery(strSQL);
                    // Reached only when the table has no rows at all.
                    if (oRs.EoF)
                    {
                        _calsaZo.UpdateStatus("Record not found.", SAPbouiCOM.BoStatusBarMessageType.smt_Error);
                        return false;
                    }
                }
                // The pair read here can differ from the arguments; LoadMatrixHeader makes it the
                // displayed record.
                LoadMatrixHeader(oRs.Fields.Item("U_ItemCode").Value.ToString(), oRs.Fields.Item("U_WhsCode").Value.ToString());
                return true;
            }
            catch (Exception e)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, MethodBase.GetCurrentMethod().Name), e);
                return false;
            }
            finally
            {
                ReleaseComObject(oRs, true);
            }
        }

        /// <summary>
        /// Stores the item in the current user's OUSR row, where GetSessionItemCode reads it the
        /// next time the form opens. Errors are reported and swallowed, so a failed save does not
        /// interrupt the load that called it.
        /// </summary>
        private void UpdateSessionVariables(string itemCode)
        {
            SAPbobsCOM.Recordset oRs = null;
            string strSql = "";
            try
            {
                oRs = (SAPbobsCOM.Recordset)_sboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.BoRecordset);

                // Single quotes in the item are doubled the same way EscapeSql does. If no OUSR
                // row has this user code, nothing is updated and no error is raised.
                strSql = "UPDATE dbo.OUSR with (rowlock) SET U_CALRALORLstItem = '" + itemCode.Replace("'", "''") + "' WHERE USER_CODE = '" + EscapeSql(_sboCompany.UserName) + "' ";
                oRs.DoQuery(strSql);
            }
            catch (Exception e)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, MethodBase.GetCurrentMethod().Name), e);
            }
            finally
            {
                ReleaseComObject(oRs, true);
            }
        }

        /// <summary>
        /// Doubles single quotes so a value can sit inside a '...' SQL literal, and turns null into
        /// an empty string; for example, a'b becomes a''b.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return (value ?? "").Replace("'", "''");
        }

        /// <summary>
        /// Delegates to the helper, passing the collect flag through. Only the local parameter is
        /// passed by ref, so the caller's variable keeps its reference after release.
        /// </summary>
        private void ReleaseComObject(object comObject, bool collect)
        {
            _calsaZo.ReleaseComObject(ref comObject, collect);
        }

        /// <summary>
        /// Builds the form entirely in code. It sets the creation params and adds the form, then
        /// the data sources and lookup that controls bind to, the header fields, the 14-column
        /// matrix, a hidden focus box and the two buttons. Each COM wrapper is released right after
        /// use, and the finally block releases every variable again in case the try stopped early.
        /// </summary>
        private void CreateForm()
        {
            SAPbouiCOM.FormCreationParams oCreationParams = null;
            SAPbouiCOM.Item oItem = null;
            SAPbouiCOM.Matrix oMatrix = null;
            SAPbouiCOM.Columns oColumns = null;
            SAPbouiCOM.Column oColumn = null;
            SAPbouiCOM.Button oButton = null;
            SAPbouiCOM.LinkedButton oLink = null;

            SAPbouiCOM.StaticText oStatic = null;
            SAPbouiCOM.EditText oTextBox = null;
            SAPbouiCOM.ComboBox oComboBox = null;

            try
            {
                // Form creation
                oCreationParams = (SAPbouiCOM.FormCreationParams)_sboApplication.CreateObject(SAPbouiCOM.BoCreatableObjectType.cot_FormCreationParams);
                oCreationParams.BorderStyle = SAPbouiCOM.BoFormBorderStyle.fbs_Fixed;
                // The unique id comes from the helper for this form type, and ItemEvent compares
                // incoming FormUID values against it.
                oCreationParams.UniqueID = _calsaZo.GetNewFormUid(_FORM_TYPE);
                oCreationParams.FormType = _FORM_TYPE;

                _form = _sboApplication.Forms.AddEx(oCreationParams);
                _form.Title = "AMMP Item Projected Availabilty";
                _form.Width = 900;
                _form.Height = 500;
                _form.Top = 10;
                _form.Left = 350;
                // With AutoManaged off, this class enables and disables txtItem and cmbWhs itself
                // in find mode, on activation and after each load.
                _form.AutoManaged = false;
                _form.Mode = SAPbouiCOM.BoFormMode.fm_OK_MODE;

                // Add Datasource
                AddDataSource();

                // Add Choose From List
                AddChooseFromList();

                //  ITEM
                oItem = _form.Items.Add("lblItem", SAPbouiCOM.BoFormItemTypes.it_STATIC);
                oItem.Height = 14;
                oItem.Left = 10;
                oItem.Top = 10;
                oItem.Width = 50;
                oStatic = (SAPbouiCOM.StaticText)oItem.Specific;
                oStatic.Caption = "Item";
                ReleaseComObject(oStatic, false);
                ReleaseComObject(oItem, false);

                // txtItem starts disabled and is enabled only by find mode. Its lookup id and
                // alias tie it to the CFLOITM list added above.
                oItem = _form.Items.Add("txtItem", SAPbouiCOM.BoFormItemTypes.it_EDIT);
                oItem.Height = 14;
                oItem.Left = 90;
                oItem.Top = 10;
                oItem.Width = 150;
                oItem.LinkTo = "lblItem";
                oItem.Enabled = false;
                oTextBox = (SAPbouiCOM.EditText)oItem.Specific;
                // Bound to U_Item, so the navigation menus read the current item from the data
                // source rather than from the control.
                oTextBox.DataBind.SetBound(true, "", "U_Item");
                oTextBox.ChooseFromListUID = "CFLOITM";
                oTextBox.ChooseFromListAlias = "ItemCode";
                ReleaseComObject(oTextBox, false);
                ReleaseComObject(oItem, false);

                oItem = _form.Items.Add("lnkItem", SAPbouiCOM.BoFormItemTypes.it_LINKED_BUTTON);
                oItem.Height = 14;
                oItem.Left = 75;
                oItem.Top = 10;
                oItem.Width = 15;
                oItem.AffectsFormMode = false;
                // The arrow is linked to txtItem and opens the item master for the code shown
                // there.
                oItem.LinkTo = "txtItem";

                oLink = (SAPbouiCOM.LinkedButton)oItem.Specific;
                oLink.LinkedObject = SAPbouiCOM.BoLinkedObject.lf_Items;
                ReleaseComObject(oLink, false);
                ReleaseComObject(oItem, false);

                //  Description
                oItem = _form.Items.Add("lblDesc", SAPbouiCOM.BoFormItemTypes.it_STATIC);
                oItem.Height = 14;
                oItem.Left = 10;
                oItem.Top = 25;
                oItem.Width = 75;
                oStatic = (SAPbouiCOM.StaticText)oItem.Specific;
                oStatic.Caption = "Description";
                ReleaseComObject(oStatic, false);
                ReleaseComObject(oItem, false);

                // Display-only field bound to U_Desc and filled from OITM.ItemName on each load.
                oItem = _form.Items.Add("txtDesc", SAPbouiCOM.BoFormItemTypes.it_EDIT);
                oItem.Height = 14;
                oItem.Left = 90;
                oItem.Top = 25;
                oItem.Width = 280;
                oItem.Enabled = false;
                oItem.AffectsFormMode = false;
                oTextBox = (SAPbouiCOM.EditText)oItem.Specific;
                oTextBox.DataBind.SetBound(true, "", "U_Desc");
                ReleaseComObject(oTextBox, false);
                ReleaseComObject(oItem, false);

                //  Warehouse
                oItem = _form.Items.Add("lblWhs", SAPbouiCOM.BoFormItemTypes.it_STATIC);
                oItem.Height = 14;
                oItem.Left = 380;
                oItem.Top = 10;
                oItem.Width = 60;
                oItem.LinkTo = "txtItem";
                oStatic = (SAPbouiCOM.StaticText)oItem.Specific;
                oStatic.Caption = "Warehouse";
                ReleaseComObject(oStatic, false);
                ReleaseComObject(oItem, false);

                oItem = _form.Items.Add("cmbWhs", SAPbouiCOM.BoFormItemTypes.it_COMBO_BOX);
                oItem.Height = 14;
                oItem.Left = 440;
                oItem.Top = 10;
                oItem.Width = 150;
                oItem.LinkTo = "lblWhs";
                // Starts disabled; FillWarehouseCombo supplies its valid values after the form is
                // built.
                oItem.Enabled = false;
                oItem.DisplayDesc = true;
                oComboBox = (SAPbouiCOM.ComboBox)oItem.Specific;
                oComboBox.DataBind.SetBound(true, "", "U_WhsCode");
                ReleaseComObject(oComboBox, false);
                ReleaseComObject(oItem, false);

                // Matrix
                oItem = _form.Items.Add("mtxAvail", SAPbouiCOM.BoFormItemTypes.it_MATRIX);

                oItem.Left = 10;
                oItem.Height = 380;
                oItem.Top = 50;
                oItem.Width = 875;
                oItem.AffectsFormMode = false;
                oMatrix = (SAPbouiCOM.Matrix)oItem.Specific;
                // Auto selection mode; every column added below is set to read-only.
                oMatrix.SelectionMode = SAPbouiCOM.BoMatrixSelect.ms_Auto;

                oColumns = oMatrix.Columns;

                // Hash
                oColumn = oColumns.Add("clHash", SAPbouiCOM.BoFormItemTypes.it_EDIT);
                // The # column shows U_LineNum from the table, not the matrix row index.
                oColumn.Editable = false;
                oColumn.TitleObject.Caption = "#";
                oColumn.Width = 20;
                oColumn.DataBind.Bind("Avail", "U_LineNum");
                ReleaseComObject(oColumn, false);

                // Code
                oColumn = oColumns.Add("clCode", SAPbouiCOM.BoFormItemTypes.it_EDIT);
                oColumn.TitleObject.Caption = "#";
                oColumn.Width = 50;
                oColumn.Editable = false;
                // Hidden column that keeps the table's Code bound to each row.
                oColumn.Visible = false;
                oColumn.DataBind.Bind("Avail", "Code");
                ReleaseComObject(oColumn, false);

                // Due Date
                oColumn = oColumns.Add("clDueDt", SAPbouiCOM.BoFormItemTypes.it_EDIT);
                oColumn.Editable = false;
                oColumn.TitleObject.Caption = "Due Date";
                oColumn.Width = 60;
                oColumn.DataBind.Bind("Avail", "U_DueDate");
                ReleaseComObject(oColumn, false);

                // Type
                oColumn = oColumns.Add("clType", SAPbouiCOM.BoFormItemTypes.it_EDIT);
                oColumn.Editable = false;
                oColumn.TitleObject.Caption = "Type";
                oColumn.Width = 55;
                oColumn.DataBind.Bind("Avail", "U_PType");
                ReleaseComObject(oColumn, false);

                // Document Number
                oColumn = oColumns.Add("clDocN", SAPbouiCOM.BoFormItemTypes.it_LINKED_BUTTON);
                // Document # is a link column whose target type is set to -1 here and changed per
                // row only for the duration of a press.
                oColumn.Editable = false;
                oColumn.TitleObject.Caption = "Document #";
                oColumn.Width = 55;
                oColumn.DataBind.Bind("Avail", "U_DocNum");
                oLink = (SAPbouiCOM.LinkedButton)oColumn.ExtendedObject;
                oLink.LinkedObject = (SAPbouiCOM.BoLinkedObject)(-1);
                ReleaseComObject(oLink, false);
                ReleaseComObject(oColumn, false);

                // Document Entry
                oColumn = oColumns.Add("clDocE", SAPbouiCOM.BoFormItemTypes.it_EDIT);
                oColumn.Editable = false;
                // Hidden, but its cell value is what the drill-down copies into Document # so the
                // link opens by entry.
                oColumn.Visible = false;
                oColumn.TitleObject.Caption = "Document Entry";
                oColumn.Width = 55;
                oColumn.DataBind.Bind("Avail", "U_DocEntry");
                ReleaseComObject(oColumn, false);

                // Line Number
                oColumn = oColumns.Add("clDocLn", SAPbouiCOM.BoFormItemTypes.it_EDIT);
                oColumn.Editable = false;
                oColumn.TitleObject.Caption = "Doc. Line";
                oColumn.Width = 45;
                oColumn.DataBind.Bind("Avail", "U_DocLn");
                ReleaseComObject(oColumn, false);


                // Quantity
                oColumn = oColumns.Add("clQty", SAPbouiCOM.BoFormItemTypes.it_EDIT);
                oColumn.Editable = false;
                oColumn.TitleObject.Caption = "Quantity";
                oColumn.Width = 45;
                oColumn.RightJustified = true;
                oColumn.DataBind.Bind("Avail", "U_Quantity");

                // Projected On Hand
                oColumn = oColumns.Add("clPOnHand", SAPbouiCOM.BoFormItemTypes.it_EDIT);
                oColumn.Editable = false;
                oColumn.TitleObject.Caption = "Projected On Hand";
                oColumn.Width = 60;
                oColumn.RightJustified = true;
                oColumn.DataBind.Bind("Avail", "U_ProjOnHand");
                ReleaseComObject(oColumn, false);


                // Message
                oColumn = oColumns.Add("clMsg", SAPbouiCOM.BoFormItemTypes.it_EDIT);
                oColumn.Editable = false;
                oColumn.TitleObject.Caption = "Message";
                oColumn.Width = 55;
                oColumn.DataBind.Bind("Avail", "U_Message");
                ReleaseComObject(oColumn, false);


                // Demand Parent Item
                oColumn = oColumns.Add("clPItem", SAPbouiCOM.BoFormItemTypes.it_LINKED_BUTTON);
                // Demand Parent Item is a link column, but pressing it reloads this form on that
                // item rather than opening another window.
                oColumn.Editable = false;
                oColumn.TitleObject.Caption = "Demand Parent Item";
                oColumn.Width = 200;
                oColumn.DataBind.Bind("Avail", "U_DemParItem");
                oLink = (SAPbouiCOM.LinkedButton)oColumn.ExtendedObject;
                oLink.LinkedObject = (SAPbouiCOM.BoLinkedObject)(-1);
                ReleaseComObject(oLink, false);
                ReleaseComObject(oColumn, false);

                // Parent Type
                oColumn = oColumns.Add("clPType", SAPbouiCOM.BoFormItemTypes.it_EDIT);
                oColumn.Editable = false;
                oColumn.TitleObject.Caption = "Parent Type";
                oColumn.Width = 200;
                oColumn.DataBind.Bind("Avail", "U_DemParType");
                ReleaseComObject(oColumn, false);


                // Parent Doc Number
                oColumn = oColumns.Add("clPDocN", SAPbouiCOM.BoFormItemTypes.it_LINKED_BUTTON);
                // Parent Doc # follows the same per-press retargeting as Document #, driven by
                // Parent Type.
                oColumn.Editable = false;
                oColumn.TitleObject.Caption = "Parent Doc #";
                oColumn.Width = 200;
                oColumn.DataBind.Bind("Avail", "U_DemParDocNum");
                oLink = (SAPbouiCOM.LinkedButton)oColumn.ExtendedObject;
                oLink.LinkedObject = (SAPbouiCOM.BoLinkedObject)(-1);
                ReleaseComObject(oLink, false);
                ReleaseComObject(oColumn, false);

                // Parent Document Entry
                oColumn = oColumns.Add("clPDocE", SAPbouiCOM.BoFormItemTypes.it_EDIT);
                oColumn.Editable = false;
                // Hidden source of the entry that the Parent Doc # drill-down copies into the
                // cell.
                oColumn.Visible = false;
                oColumn.TitleObject.Caption = "Parent DocEntry";
                oColumn.Width = 200;
                oColumn.DataBind.Bind("Avail", "U_DemParDocEntry");
                ReleaseComObject(oColumn, false);

                ReleaseComObject(oColumns, false);
                ReleaseComObject(oMatrix, false);
                ReleaseComObject(oItem, false);

                // Hidden LinkPressed Function
                oItem = _form.Items.Add("txtClick", SAPbouiCOM.BoFormItemTypes.it_EDIT);
                // txtClick is placed at Left 4000, outside the 900-wide form, yet stays visible so
                // it can take focus when the header fields are locked.
                oItem.Height = 19;
                oItem.Left = 4000;
                oItem.Top = 440;
                oItem.Width = 15;
                oItem.Visible = true;
                oItem.AffectsFormMode = false;
                ReleaseComObject(oItem, false);


                // Ok button
                oItem = _form.Items.Add("1", SAPbouiCOM.BoFormItemTypes.it_BUTTON);
                // Item id 1 is the id HandleItemPressedEvent checks to run the find step.
                oItem.Height = 19;
                oItem.Left = 10;
                oItem.Top = 440;
                oItem.Width = 65;
                oButton = (SAPbouiCOM.Button)oItem.Specific;
                oButton.Caption = "Ok";
                ReleaseComObject(oButton, false);
                ReleaseComObject(oItem, false);


                // Cancel button
                oItem = _form.Items.Add("Cancel", SAPbouiCOM.BoFormItemTypes.it_BUTTON);
                // Cancel uses its own id, which HandleItemPressedEvent handles by closing the
                // form.
                oItem.Height = 19;
                oItem.Left = 80;
                oItem.Top = 440;
                oItem.Width = 65;

                oButton = (SAPbouiCOM.Button)oItem.Specific;
                oButton.Caption = "Cancel";
                ReleaseComObject(oButton, false);
                ReleaseComObject(oItem, false);
            }
            catch (Exception e)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, MethodBase.GetCurrentMethod().Name), e);
            }
            finally
            {
                // Covers every variable in case the try stopped before that variable's own
                // release.
                ReleaseComObject(oStatic, false);
                ReleaseComObject(oComboBox, false);
                ReleaseComObject(oTextBox, false);
                ReleaseComObject(oLink, false);
                ReleaseComObject(oButton, false);
                ReleaseComObject(oColumn, false);
                ReleaseComObject(oColumns, false);
                ReleaseComObject(oMatrix, false);
                ReleaseComObject(oItem, false);
                ReleaseComObject(oCreationParams, false);
            }
        }
    }
}
