/*
 * Builds and loads an SAP Business One form for generating a material plan. The constructor keeps
 * the shared helper, the DI API company and the UI application handles, registers event handlers,
 * then builds the form. Initialization creates the form, sets which menus are enabled and fills
 * the combo boxes. Then, with the form frozen, it reads the plan parameter record and loads the
 * matrix before switching to OK mode and showing the form. Every method here catches its own
 * exceptions and reports them through the helper's HandleException, tagged with the class and
 * method name.
 */
using System;
using System.Data;
using System.Reflection;
using Microsoft.VisualBasic;
using SAPbobsCOM;
using SAPbouiCOM;

namespace GaldeMex
{
    public partial class CALRALOR_MatlPlanGenerate 
    {
        /// <summary>
        /// The form definition file, form type and menu ID are fixed. The type and ID are exposed
        /// statically so callers can match form and menu events without holding an instance.
        /// </summary>
        private const string _FORM_XML = "CALRALOR_MatlPlanGenerateForm.xml";
        private const string _FORM_TYPE = "CALRALOR_MPlan_Gen";
        private const string _MENU_ID = "CALRALOR_AMMP_GENERATE";
        private CalsaZo.CalsaZo _calsaZo;
        private SAPbobsCOM.Company _sboCompany;
        private SAPbouiCOM.Application _sboApplication;
        private SAPbouiCOM.Form _form;
        /// <summary>
        /// Row position that the constructor resets to 0 before the form is built.
        /// </summary>
        private int _rtClickDelPosRow;

        public static string FormType
        {
            get { return _FORM_TYPE; }
        }

        public static string MenuId
        {
            get { return _MENU_ID; }
        }

        /// <summary>
        /// Event handlers are registered before InitializeForm runs, so they are already in place
        /// when the form is first shown.
        /// </summary>
        public CALRALOR_MatlPlanGenerate(ref CalsaZo.CalsaZo calsaZo, ref SAPbobsCOM.Company sboCompany,
            ref SAPbouiCOM.Application sboApplication)
        {
            _rtClickDelPosRow = 0;
            _calsaZo = calsaZo;
            _sboCompany = sboCompany;
            _sboApplication = sboApplication;
            AddEventHandlers();
            InitializeForm();
        }

        /// <summary>
        /// Any failure during loading leaves the form unfrozen and in view mode, and the status bar
        /// reports that the load failed.
        /// </summary>
        private void InitializeForm()
        {
            FormCreationParams oCreationParams = null;
            try
            {
                _calsaZo.UpdateStatus("Loading Form. Please Wait...", BoStatusBarMessageType.smt_Warning);
                CreateForm();
                // Record Find and Record Add are turned off, while row add and row delete stay
                // available for editing the matrix.
                _form.EnableMenu("1281", false); // Record Find
                _form.EnableMenu("1282", false); // Record Add
                _form.EnableMenu("1293", true); // Delete Row
                _form.EnableMenu("1292", true); // Record Add Row
                _form.EnableMenu("772", false); // Copy
                _calsaZo.DisableRecordNavigationMenu(_form);
                _form.EnableMenu("520", true); // Print
                // Combos are filled before the parameter record is read, so their choices already
                // exist when the stored values are set.
                FillCombo();
                FillMatrixCombo();
                // Freezing stops the form from redrawing after every single value while the record
                // and matrix are loaded. The catch block unfreezes it too, so a failed load never
                // leaves the form frozen.
                _form.Freeze(true);
                GetMatlPlanParamRecord();
                LoadMatrixDetails();
                // OK mode is set only after all data is loaded, so the loaded values start out as
                // the saved state rather than as pending edits.
                _form.Mode = BoFormMode.fm_OK_MODE;
                _form.Freeze(false);
                _form.Visible = true;
                _form.Update();
                _calsaZo.UpdateStatus("Form Loaded Successfully", BoStatusBarMessageType.smt_Success);
            }
            catch (Exception exc)
            {
                _form.Freeze(false);
                _form.Mode = BoFormMode.fm_VIEW_MODE;
                _calsaZo.UpdateStatus("Form Load Failed", BoStatusBarMessageType.smt_Error);
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name,
                    MethodInfo.GetCurrentMethod().Name), exc);
            }
            finally
            {
                object creationParams = oCreationParams;
                _calsaZo.ReleaseComObject(ref creationParams, false);
            }
        }

        /// <summary>
        /// Registers one user data source per plan parameter field. The trailing numbers count them
        /// in order, from 0 for U_Code to 52 for U_Code2. U_cWhsCode is added last without a
        /// number. Any exception partway through stops the remaining adds, so later fields would be
        /// missing from the form.
        /// </summary>
        private void AddDataSourceToForm()
        {
            try
            {
                var userDataSources = _form.DataSources.UserDataSources;
                // Text sources get their length from the size argument, for example 8 characters
                // for U_Code and 16 for U_FcstCd. Most other text fields use 254.
                userDataSources.Add("U_Code", BoDataType.dt_SHORT_TEXT, 8); //0
                userDataSources.Add("U_FcstCd", BoDataType.dt_SHORT_TEXT, 16); //1
                userDataSources.Add("U_POPri", BoDataType.dt_SHORT_TEXT, 254); //2
                userDataSources.Add("U_SOPri", BoDataType.dt_SHORT_TEXT, 254); //3
                userDataSources.Add("U_QUPri", BoDataType.dt_SHORT_TEXT, 254); //4
                userDataSources.Add("U_PrdOPri", BoDataType.dt_SHORT_TEXT, 254); //5
                userDataSources.Add("U_PrdCPri", BoDataType.dt_SHORT_TEXT, 254); //6
                userDataSources.Add("U_FcstPri", BoDataType.dt_SHORT_TEXT, 254); //7
                userDataSources.Add("U_ReqPri", BoDataType.dt_SHORT_TEXT, 254); //8
                userDataSources.Add("U_SSPri", BoDataType.dt_SHORT_TEXT, 254); //9
                userDataSources.Add("U_ToPri", BoDataType.dt_SHORT_TEXT, 254); //10
                userDataSources.Add("U_ApRInvP", BoDataType.dt_SHORT_TEXT, 254); //11
                userDataSources.Add("U_ArRInvP", BoDataType.dt_SHORT_TEXT, 254); //12
                // The day counts, the month count and the hash and code values are held as long
                // numbers. Their ValueEx is therefore a numeric string such as "0".
                userDataSources.Add("U_PODSup", BoDataType.dt_LONG_NUMBER, 254); //13
                userDataSources.Add("U_PrdDSup", BoDataType.dt_LONG_NUMBER, 254); //14
                userDataSources.Add("U_ToDSup", BoDataType.dt_LONG_NUMBER, 254); //15
                userDataSources.Add("U_POExD", BoDataType.dt_LONG_NUMBER, 254); //16
                userDataSources.Add("U_PODelD", BoDataType.dt_LONG_NUMBER, 254); //17
                userDataSources.Add("U_PrdExD", BoDataType.dt_LONG_NUMBER, 254); //18
                userDataSources.Add("U_PrdDelD", BoDataType.dt_LONG_NUMBER, 254); //19
                userDataSources.Add("U_FcstCB", BoDataType.dt_LONG_NUMBER, 254); //20
                userDataSources.Add("U_FcstCA", BoDataType.dt_LONG_NUMBER, 254); //21
                userDataSources.Add("U_AlcInvD", BoDataType.dt_LONG_NUMBER, 254); //22
                userDataSources.Add("U_Dck2Stk", BoDataType.dt_LONG_NUMBER, 254); //23
                userDataSources.Add("U_PByWhs", BoDataType.dt_SHORT_TEXT, 254); //24
                userDataSources.Add("U_CmbPoQ", BoDataType.dt_SHORT_TEXT, 254); //25
                userDataSources.Add("U_RndPSup", BoDataType.dt_SHORT_TEXT, 254); //26
                userDataSources.Add("U_POrdSTy", BoDataType.dt_SHORT_TEXT, 254); //27
                userDataSources.Add("U_POrdSD", BoDataType.dt_SHORT_TEXT, 254); //28
                userDataSources.Add("U_PoCal", BoDataType.dt_SHORT_TEXT, 254); //29
                userDataSources.Add("U_PrdCal", BoDataType.dt_SHORT_TEXT, 254); //30
                userDataSources.Add("U_PAvail", BoDataType.dt_SHORT_TEXT, 254); //31
                userDataSources.Add("U_MsgDWhs", BoDataType.dt_SHORT_TEXT, 254); //32
                userDataSources.Add("U_MsgEOQ", BoDataType.dt_SHORT_TEXT, 254); //33
                userDataSources.Add("U_MsgOMin", BoDataType.dt_SHORT_TEXT, 254); //34
                userDataSources.Add("U_MsgMSup", BoDataType.dt_SHORT_TEXT, 254); //35
                userDataSources.Add("U_MthsAvg", BoDataType.dt_LONG_NUMBER, 254); //36
                // As-of and generation start and end dates are date sources. The matching
                // generation times are kept separately as text.
                userDataSources.Add("U_FAsOf", BoDataType.dt_DATE, 254); //37
                userDataSources.Add("U_FConBy", BoDataType.dt_SHORT_TEXT, 254); //38
                userDataSources.Add("U_UseSsM", BoDataType.dt_SHORT_TEXT, 254); //39
                userDataSources.Add("U_ORNumD", BoDataType.dt_LONG_NUMBER, 254); //40
                userDataSources.Add("U_PrdCmpA", BoDataType.dt_SHORT_TEXT, 254); //41
                userDataSources.Add("U_RunSch", BoDataType.dt_SHORT_TEXT, 254); //42
                userDataSources.Add("U_SDefCap", BoDataType.dt_SHORT_TEXT, 254); //43
                userDataSources.Add("U_SDefMtd", BoDataType.dt_SHORT_TEXT, 254); //44
                userDataSources.Add("U_SDefAf", BoDataType.dt_SHORT_TEXT, 254); //45
                userDataSources.Add("U_LGenUsr", BoDataType.dt_SHORT_TEXT, 254); //46
                userDataSources.Add("U_LGenSDt", BoDataType.dt_DATE, 254); //47
                userDataSources.Add("U_LGenSTm", BoDataType.dt_SHORT_TEXT, 254); //48
                userDataSources.Add("U_LGenEDt", BoDataType.dt_DATE, 254); //49
                userDataSources.Add("U_LGenETm", BoDataType.dt_SHORT_TEXT, 254); //50
                userDataSources.Add("U_Hash", BoDataType.dt_LONG_NUMBER, 254); //51
                userDataSources.Add("U_Code2", BoDataType.dt_LONG_NUMBER, 254); //52
                userDataSources.Add("U_cWhsCode", BoDataType.dt_SHORT_TEXT, 8);
            }
            catch (Exception exc)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name,
                    MethodInfo.GetCurrentMethod().Name), exc);
            }
        }

        /// <summary>
        /// Resets only the three sources named here, leaving every other parameter source
        /// untouched. The two numeric ones go back to "0" and the warehouse code to an empty
        /// string.
        /// </summary>
        private void ClearDataSourceMatrix()
        {
            try
            {
                var userDataSources = _form.DataSources.UserDataSources;
                // ValueEx takes the string form of the value. "0" is the zero value for these
                // long-number sources.
                userDataSources.Item("U_Hash").ValueEx = "0";
                userDataSources.Item("U_Code2").ValueEx = "0";
                userDataSources.Item("U_cWhsCode").ValueEx = ""; // whscode
            }
            catch (Exception exc)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name,
                    MethodInfo.GetCurrentMethod().Name), exc);
            }
        }
    }
}
