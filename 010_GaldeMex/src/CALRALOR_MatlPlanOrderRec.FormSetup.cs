/*
 * Prepares the material-plan order recommendation form in the SAP Business One client. It fills
 * the header combos, reads filter and user-column settings from the @LBSIPEGP table, and uses them
 * to show, caption or hide filter controls and "mtxOrdRec" matrix columns. InitializeForm runs
 * these steps in a fixed order, then loads the matrix, disables menus and shows the form. Every
 * method works on the shared _form, _sboCompany and _calsaZo members. Each query method gets its
 * own Recordset and releases it in finally, so it is freed even when the method fails.
 */
using System;

namespace GaldeMex
{
    public partial class CALRALOR_MatlPlanOrderRec
    {
        /// <summary>
        /// Lists warehouses in "cmbSrcWhs" with "All" first and then every OWHS row sorted by code,
        /// showing WhsName for each WhsCode. Returns true when filled, or false after the exception
        /// has been passed to HandleException.
        /// </summary>
        private bool FillComboSrcWhs()
        {
            bool returnValue;
            SAPbouiCOM.ComboBox comboWarehouses = null;
            SAPbobsCOM.Recordset oRs = null;
            try
            {
                oRs = (SAPbobsCOM.Recordset)_sboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.BoRecordset);
                comboWarehouses = (SAPbouiCOM.ComboBox)_form.Items.Item("cmbSrcWhs").Specific;
                string query = "SELECT WhsCode, WhsName FROM dbo.OWHS with (nolock) Order By WhsCode";
                oRs.DoQuery(query);
                SAPbouiCOM.ComboBox combo = comboWarehouses;
                // "All" is added before the query rows, so the Select call below can always find
                // it and it becomes the starting choice.
                combo.ValidValues.Add("All", "All");
                while (!oRs.EoF)
                {
                    combo.ValidValues.Add(oRs.Fields.Item("WhsCode").Value.ToString(), oRs.Fields.Item("WhsName").Value.ToString());
                    oRs.MoveNext();
                }
                // Selects by value, so the match is on the "All" key, not on its position in the
                // list.
                combo.Select("All", SAPbouiCOM.BoSearchKey.psk_ByValue);
                combo = null;
                returnValue = true;
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), ex);
                returnValue = false;
            }
            finally
            {
                // Runs on success and on failure; a reference is still null if the exception came
                // before it was assigned.
                object comObj = comboWarehouses;
                _calsaZo.ReleaseComObject(ref comObj, false);
                comObj = oRs;
                _calsaZo.ReleaseComObject(ref comObj, true);
            }

            return returnValue;
        }

        /// <summary>
        /// Same pattern as FillComboSrcWhs for "cmbOrdInt", with OCYC Code as the value and Name as
        /// the display text, sorted by Name rather than by code.
        /// </summary>
        private bool FillComboOrdInt()
        {
            bool returnValue;
            SAPbouiCOM.ComboBox comboObj = null;
            SAPbobsCOM.Recordset oRs = null;
            try
            {
                oRs = (SAPbobsCOM.Recordset)_sboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.BoRecordset);
                comboObj = (SAPbouiCOM.ComboBox)_form.Items.Item("cmbOrdInt").Specific;
                string query = "SELECT Code, Name FROM dbo.OCYC with (nolock) Order By Name";
                oRs.DoQuery(query);
                SAPbouiCOM.ComboBox combo = comboObj;
                combo.ValidValues.Add("All", "All");
                while (!oRs.EoF)
                {
                    combo.ValidValues.Add(oRs.Fields.Item("Code").Value.ToString(), oRs.Fields.Item("Name").Value.ToString());
                    oRs.MoveNext();
                }
                combo.Select("All", SAPbouiCOM.BoSearchKey.psk_ByValue);
                combo = null;
                returnValue = true;
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), ex);
                returnValue = false;
            }
            finally
            {
                object comObj = comboObj;
                _calsaZo.ReleaseComObject(ref comObj, false);
                comObj = oRs;
                _calsaZo.ReleaseComObject(ref comObj, true);
            }

            return returnValue;
        }

        private bool GetOitwUdfFilterField()
        {
            bool returnValue;
            SAPbobsCOM.Recordset oRs = null;
            try
            {
                oRs = (SAPbobsCOM.Recordset)_sboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.BoRecordset);
                string query = "SELECT CUFD.AliasID, CUFD.Descr FROM CUFD (nolock) INNER JOIN dbo.[@LBSIPEGP] PEGP with (nolock) ON PEGP.U_OitwFltFld = CUFD.AliasID WHERE TableID = 'OITW' ";
                oRs.DoQuery(query);
                // EoF straight after DoQuery means no configured field matched. In that case the
                // From/To labels and text boxes are not touched and keep their visibility from the
                // form definition.
                if (oRs.EoF)
                {
                    ((SAPbouiCOM.Matrix)_form.Items.Item("mtxOrdRec").Specific).Columns.Item("clUdf1").Visible = false;
                }
                else
                {
                    SAPbobsCOM.Fields flds = oRs.Fields;
                    // CUFD holds the alias without the "U_" prefix that the real table column
                    // carries. For example, AliasID "Zone" becomes "U_Zone", and Descr "Zone"
                    // gives the captions "Zone From" and "Zone To".
                    _oitwUdfFilterField = "U_" + flds.Item("AliasID").Value.ToString();
                    _oitwUdfFilterDesc = flds.Item("Descr").Value.ToString();
                    flds = null;
                    var items = _form.Items;
                    items.Item("lblUdfF").Visible = true;
                    items.Item("lblUdfT").Visible = true;
                    items.Item("txtUdfF").Visible = true;
                    items.Item("txtUdfT").Visible = true;
                    ((SAPbouiCOM.StaticText)items.Item("lblUdfF").Specific).Caption = _oitwUdfFilterDesc + " From";
                    ((SAPbouiCOM.StaticText)items.Item("lblUdfT").Specific).Caption = _oitwUdfFilterDesc + " To";
                    var col = ((SAPbouiCOM.Matrix)items.Item("mtxOrdRec").Specific).Columns.Item("clUdf1");
                    col.TitleObject.Caption = _oitwUdfFilterDesc;
                    col.Visible = true;
                    col = null;
                    items = null;
                }
                returnValue = true;
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), ex);
                returnValue = false;
            }
            finally
            {
                object comObj = oRs;
                _calsaZo.ReleaseComObject(ref comObj, true);
            }

            return returnValue;
        }

        private bool GetOitmUdfFilterField()
        {
            bool returnValue;
            SAPbobsCOM.Recordset oRs = null;
            try
            {
                oRs = (SAPbobsCOM.Recordset)_sboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.BoRecordset);
                string query = "SELECT CUFD.AliasID, CUFD.Descr FROM dbo.CUFD with (nolock) INNER JOIN dbo.[@LBSIPEGP] PEGP with (nolock) ON PEGP.U_OitmFltFld = CUFD.AliasID WHERE TableID = 'OITM' ";
                oRs.DoQuery(query);
                if (oRs.EoF)
                {
                    ((SAPbouiCOM.Matrix)_form.Items.Item("mtxOrdRec").Specific).Columns.Item("clUdf2").Visible = false;
                }
                else
                {
                    SAPbobsCOM.Fields flds = oRs.Fields;
                    _oitmUdfFilterField = "U_" + flds.Item("AliasID").Value.ToString();
                    _oitmUdfFilterDesc = flds.Item("Descr").Value.ToString();
                    flds = null;
                    var items = _form.Items;
                    items.Item("lblUdf2F").Visible = true;
                    items.Item("lblUdf2T").Visible = true;
                    items.Item("txtUdf2F").Visible = true;
                    items.Item("txtUdf2T").Visible = true;
                    ((SAPbouiCOM.StaticText)items.Item("lblUdf2F").Specific).Caption = _oitmUdfFilterDesc + " From";
                    ((SAPbouiCOM.StaticText)items.Item("lblUdf2T").Specific).Caption = _oitmUdfFilterDesc + " To";
                    var col = ((SAPbouiCOM.Matrix)items.Item("mtxOrdRec").Specific).Columns.Item("clUdf2");
                    col.TitleObject.Caption = _oitmUdfFilterDesc;
                    col.Visible = true;
                    col = null;
                    items = null;
                }
                returnValue = true;
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), ex);
                returnValue = false;
            }
            finally
            {
                object comObj = oRs;
                _calsaZo.ReleaseComObject(ref comObj, true);
            }
            return returnValue;
        }

        private bool GetOrdRecUsrFields()
        {
            bool returnValue;
            SAPbobsCOM.Recordset oRs = null;
            var sbQuery = new System.Text.StringBuilder();
            int i;
            try
            {
                oRs = (SAPbobsCOM.Recordset)_sboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.BoRecordset);
                // The constant 1 is the first select item, so every appended group below can begin
                // with a comma.
                sbQuery.Append("SELECT 1 ");
                for (i = 1; i <= MAX_USER_COLS; i++)
                {
                    // With MAX_USER_COLS = 2 and prefix P, the loop builds ", isnull(U_PN1,'') PN1
                    // , isnull(U_PD1,'') PD1 , isnull(U_PU1,'N') PU1" and then the same for 2.
                    // Each column is aliased without "U_" so Fields.Item can find it by that
                    // shorter name.
                    sbQuery.Append(", isnull(U_" + USER_COL_FLD_PREFIX + "N" + i.ToString("F0") + ",'') " + USER_COL_FLD_PREFIX + "N" + i.ToString("F0") + " ");
                    sbQuery.Append(", isnull(U_" + USER_COL_FLD_PREFIX + "D" + i.ToString("F0") + ",'') " + USER_COL_FLD_PREFIX + "D" + i.ToString("F0") + " ");
                    // A null flag becomes 'N', so an unset flag leaves the column not editable by
                    // this method.
                    sbQuery.Append(", isnull(U_" + USER_COL_FLD_PREFIX + "U" + i.ToString("F0") + ",'N') " + USER_COL_FLD_PREFIX + "U" + i.ToString("F0") + " ");
                }

                sbQuery.Append("FROM dbo.[@LBSIPEGP] with (nolock) ");
                oRs.DoQuery(sbQuery.ToString());
                // With no row, all user columns are hidden and _userColumns gets nothing. With a
                // row, it gets exactly MAX_USER_COLS entries, so entry k-1 belongs to column k.
                // Only the first row is read.
                if (oRs.EoF)
                {
                    for (var j = 1; j <= MAX_USER_COLS; j++)
                        ((SAPbouiCOM.Matrix)_form.Items.Item("mtxOrdRec").Specific).Columns.Item(_USER_COL_COL_PREFIX + j.ToString("F0")).Visible = false;
                }
                else
                {
                    for (var k = 1; k <= MAX_USER_COLS; k++)
                    {
                        // A name that is empty after trimming counts as unused. The column is
                        // hidden and an empty placeholder is added so later positions stay
                        // aligned.
                        if (oRs.Fields.Item(USER_COL_FLD_PREFIX + "N" + k.ToString("F0")).Value.ToString().Trim() == "")
                        {
                            ((SAPbouiCOM.Matrix)_form.Items.Item("mtxOrdRec").Specific).Columns.Item(_USER_COL_COL_PREFIX + k.ToString("F0")).Visible = false;
                            _userColumns.Add("");
                        }
                        else
                        {
                            SAPbouiCOM.Column col = ((SAPbouiCOM.Matrix)_form.Items.Item("mtxOrdRec").Specific).Columns.Item(_USER_COL_COL_PREFIX + k.ToString("F0"));
                            _userColumns.Add(oRs.Fields.Item(USER_COL_FLD_PREFIX + "N" + k.ToString("F0")).Value.ToString());
                            col.TitleObject.Caption = oRs.Fields.Item(USER_COL_FLD_PREFIX + "D" + k.ToString("F0")).Value.ToString();
                            col.Visible = true;
                            // The comparison ignores case, so "y" also counts. Editable is only
                            // ever set to true here; otherwise the column keeps the editability it
                            // already had.
                            if (oRs.Fields.Item(USER_COL_FLD_PREFIX + "U" + k.ToString("F0")).Value.ToString().ToUpper() == "Y")
                                col.Editable = true;
                            col = null;
                        }
                    }
                }

                returnValue = true;
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), ex);
                returnValue = false;
            }
            finally
            {
                object comObj = oRs;
                _calsaZo.ReleaseComObject(ref comObj, true);
            }

            return returnValue;
        }

        /// <summary>
        /// Builds and shows the form. If creation fails, the instance is disposed and nothing else
        /// runs. Any later exception sets the status bar to "Form Load Failed" and is reported, but
        /// the form is not closed here.
        /// </summary>
        private void InitializeForm()
        {
            SAPbouiCOM.FormCreationParams FormCreationParams = null;
            try
            {
                _calsaZo.UpdateStatus("Loading Form. Please Wait...", SAPbouiCOM.BoStatusBarMessageType.smt_Warning);
                bool loadFromXml = true;
                if (loadFromXml)
                {
                    CreateForm();
                    // Returns before any use of _form when CreateForm reports that no form was
                    // made.
                    if (!FormCreated)
                    {
                        Dispose();
                        return;
                    }
                }
                else
                {
                    FormCreationParams = (SAPbouiCOM.FormCreationParams)_sboApplication.CreateObject(SAPbouiCOM.BoCreatableObjectType.cot_FormCreationParams);
                    FormCreationParams.UniqueID = _calsaZo.GetNewFormUid(_FORM_TYPE);
                    try
                    {
                        _form = _sboApplication.Forms.AddEx(FormCreationParams);
                    }
                    catch (Exception)
                    {
                        return;
                    }
                }

                // The filter-field and user-column lookups set column visibility and captions
                // before the combos, parameters and defaults are applied and before LoadMatrix
                // fills the rows. Their bool results are not checked, so a failed step is only
                // reported and loading carries on.
                GetOitwUdfFilterField();
                GetOitmUdfFilterField();
                GetOrdRecUsrFields();
                FillCombo();
                FillMatrixCombo();
                GetParameters();
                SetDefaults();
                _calsaZo.UpdateStatus("Performing Data Binding. Please Wait...", SAPbouiCOM.BoStatusBarMessageType.smt_Warning);
                LoadMatrix();
                // The U_sAddDet user data source is reset to "N" after the matrix has been loaded.
                _form.DataSources.UserDataSources.Item("U_sAddDet").ValueEx = "N";
                ShowHideColumns(false);
                _currentUserID = _calsaZo.GetUserID(_sboCompany.UserName);
                // Disables six of the form's menu entries, given by their menu UIDs, plus the
                // record navigation menus below.
                _form.EnableMenu("1282", false);
                _form.EnableMenu("1281", false);
                _form.EnableMenu("4870", false);
                _form.EnableMenu("1299", false);
                _form.EnableMenu("1292", false);
                _form.EnableMenu("772", false);
                // Stored in a field rather than released in finally, so the object stays available
                // after this method returns.
                _rtClickMenu = (SAPbouiCOM.MenuCreationParams)_sboApplication.CreateObject(SAPbouiCOM.BoCreatableObjectType.cot_MenuCreationParams);
                _calsaZo.DisableRecordNavigationMenu(_form);
                // The form is made visible only once every setup step has finished, and Update
                // then redraws it.
                _form.Visible = true;
                _form.Update();
                _calsaZo.UpdateStatus("Form Loaded Successfully", SAPbouiCOM.BoStatusBarMessageType.smt_Success);
            }
            catch (Exception ex)
            {
                _calsaZo.UpdateStatus("Form Load Failed", SAPbouiCOM.BoStatusBarMessageType.smt_Error);
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), ex);
            }
            finally
            {
                // On the CreateForm path FormCreationParams stays null, and ReleaseComObject is
                // called with it anyway.
                object comObj = FormCreationParams;
                _calsaZo.ReleaseComObject(ref comObj, false);
            }
        }

        /// <summary>
        /// Loads the drop-down choices for the matrix columns clSupType, clSupWhs and clSrcWhs
        /// through the cells of row 1. Failures are only reported, since the method returns
        /// nothing.
        /// </summary>
        private void FillMatrixCombo()
        {
            SAPbouiCOM.ComboBox oCombo = null;
            SAPbouiCOM.ComboBox oCombo1 = null;
            SAPbouiCOM.Matrix oMatrix = null;
            SAPbobsCOM.Recordset oRs = null;
            object comObj;
            try
            {
                string query;
                oMatrix = (SAPbouiCOM.Matrix)_form.Items.Item("mtxOrdRec").Specific;
                // Appends one row so that Cells.Item(1) exists for the combo lookups below.
                oMatrix.AddRow(1, -1);
                oRs = (SAPbobsCOM.Recordset)_sboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.BoRecordset);
                // Six fixed supply types: the short code is the stored value, and the long text is
                // what the user sees.
                oCombo = (SAPbouiCOM.ComboBox)oMatrix.Columns.Item("clSupType").Cells.Item(1).Specific;
                oCombo.ValidValues.Add("PO", "Purchase Order");
                oCombo.ValidValues.Add("PRD", "Production Order");
                oCombo.ValidValues.Add("PQT", "Purchase Quotations");
                oCombo.ValidValues.Add("POREQ", "PO Requisition");
                oCombo.ValidValues.Add("TOR", "Transfer Order Request");
                oCombo.ValidValues.Add("PHTM", "Phantom Item");
                comObj = oCombo;
                _calsaZo.ReleaseComObject(ref comObj, false);
                oCombo = (SAPbouiCOM.ComboBox)oMatrix.Columns.Item("clSupWhs").Cells.Item(1).Specific;
                oCombo1 = (SAPbouiCOM.ComboBox)oMatrix.Columns.Item("clSrcWhs").Cells.Item(1).Specific;
                // Unlike FillComboSrcWhs there is no ORDER BY, and no "All" entry. One pass over
                // the rows fills both warehouse combos with the same code/name pairs.
                query = "SELECT WhsCode, WhsName FROM dbo.OWHS with (nolock)";
                oRs.DoQuery(query);
                while (!oRs.EoF)
                {
                    oCombo.ValidValues.Add(oRs.Fields.Item("WhsCode").Value.ToString(), oRs.Fields.Item("WhsName").Value.ToString());
                    oCombo1.ValidValues.Add(oRs.Fields.Item("WhsCode").Value.ToString(), oRs.Fields.Item("WhsName").Value.ToString());
                    oRs.MoveNext();
                }

                comObj = oCombo1;
                _calsaZo.ReleaseComObject(ref comObj, false);
                comObj = oCombo;
                _calsaZo.ReleaseComObject(ref comObj, false);
                comObj = oRs;
                _calsaZo.ReleaseComObject(ref comObj, true);
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), ex);
            }
            finally
            {
                // Releases all four references, including the matrix, on both the success and the
                // exception path.
                comObj = oCombo1;
                _calsaZo.ReleaseComObject(ref comObj, false);
                comObj = oCombo;
                _calsaZo.ReleaseComObject(ref comObj, false);
                comObj = oMatrix;
                _calsaZo.ReleaseComObject(ref comObj, false);
                comObj = oRs;
                _calsaZo.ReleaseComObject(ref comObj, true);
            }
        }

    }
}
