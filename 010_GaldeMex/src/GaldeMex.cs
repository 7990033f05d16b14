/*
 * Extends the Elderix plugin adapter so the SAP Business One client gains material-planning and
 * scheduling windows, and installs the database objects those windows use. Menu registration,
 * right-click handling and menu dispatch are tied together by menu ids and by the static
 * RowSelected. RightClickEvent adds or removes context entries on business partner, sales order,
 * production order and purchase order forms, and MenuEvent matches the clicked id and opens the
 * matching window, allowing one at a time per form type. The Setup overrides create the shared
 * helper and security objects on first use. Then, for the manager user only, they create user
 * tables, fields, keys, SQL scripts, UDOs and default parameter and warehouse rows, with
 * SetupFields chaining into SetupKeys, SetupScripts and CreateDefaultDataParams in that order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GaldeMex {
    public class GaldeMex : Elderix.Plugin.PluginAdapter {
        /// <summary>
        /// Shared helper used for menus, status messages, metadata creation and COM release.
        /// SetupMenuItems, SetupTables and SetupUDO create it if it is still null, so whichever of
        /// them runs first builds it. SetupKeys, SetupFields, SetupUserPermissionTree and every
        /// menu handler use it without creating it, so they depend on one of those three having
        /// run.
        /// </summary>
        private CalsaZo.CalsaZo _calsaZo;
        /// <summary>
        /// Security helper built lazily from _calsaZo. SetupKeys, SetupFields, SetupTables,
        /// SetupUDO and SetupUserPermissionTree each create it if it is still null, so it is built
        /// once per instance. Only SetupUserPermissionTree calls into it.
        /// </summary>
        private CalsaZo.CALRALOR_Security _calralorSecurity;
        /// <summary>
        /// Checked at the start of the key-creation block in SetupKeys and assigned from hasError
        /// at the end of that block.
        /// </summary>
        private bool _keysAdded;
        private bool _batchRun;

        private static string _DefaultUserWhs;
        public static string DefaultUserWhs {
            get {
                return _DefaultUserWhs;
            }
            set {
                _DefaultUserWhs = value;
            }
        }

        /// <summary>
        /// Each caption is also part of a right-click menu id: RightClickEvent checks for the
        /// form's unique id followed by the caption, and MenuEvent rebuilds the same text from the
        /// active form's UniqueID to find which entry was clicked. Renaming a caption changes the
        /// id, so both sides stay in step only because both read these constants.
        /// </summary>
        public const string _RTMENU_COMPAVAIL = "Component Avail";
        public const string _RTMENU_COMPAVAIL_DTL = "Component Avail Detail";
        public const string _RTMENU_CALC_SHIPDATE = "Calculate Ship Date";
        public const string _RTMENU_CREATESUPPLY = "Create Supply";
        public const string _RTMENU_OPENPRDORD = "Open Production Orders";
        public const string _RTMENU_LIST_DEMANDS = "List Demands";

        /// <summary>
        /// Static, so it is shared by every instance of the class. RightClickEvent stores the
        /// matrix row number here when a sales order line (item "38") or production order line
        /// (item "37") is right-clicked with a row above 0. MenuEvent, MatlPlanCalcShipDate and
        /// MatlPlanCreateSupply read it later to pick the cell to use, so they depend on that
        /// right-click having happened first. A stale value from an earlier right-click is used as
        /// it stands.
        /// </summary>
        public static int RowSelected;

        /// <summary>
        /// Class constructor.
        /// </summary>
        public GaldeMex() : this(false) {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="batchRun">Set to true if running the class from a console window to 
        /// prevent the class from creating a Application and Company object.</param>
        public GaldeMex(bool batchRun) {
            this.BatchRun = batchRun;
        }

        /// <summary>
        /// Get/Set batch running variable for console use.
        /// </summary>
        public bool BatchRun {
            get {
                return _batchRun;
            }
            set {
                _batchRun = value;
            }
        }

        /// <summary>
        /// Add Menu Items to the SAP Menus.
        /// </summary>
        public override void SetupMenuItems() {

            //Call base class
            base.SetupMenuItems();
            // Any exception from building the helper or adding a menu lands in the catch below.
            // The catch calls _calsaZo, so it relies on the helper existing by then.
            try {
                //Setup common class
                if (_calsaZo == null) {
                    // C# cannot pass a property as a ref argument, so SboApplication and
                    // SboCompany are copied into locals, passed by ref to the helper's
                    // constructor, and the possibly replaced references are written back. The same
                    // copy, call and write-back pattern is repeated before every constructor in
                    // this class that takes them by ref.
                    SAPbouiCOM.Application application = SboApplication;
                    SAPbobsCOM.Company company = SboCompany;
                    CalsaZo.CalsaZo newCommon = new CalsaZo.CalsaZo(ref application, ref company);
                    SboCompany = company;
                    SboApplication = application;
                    _calsaZo = newCommon;
                }
                // The five planning entries go under parent menu "43543" at positions 101 to 105,
                // in the order planning generation, item details, projected availability, order
                // recommendations and what-if. The two production boards go under "4352" and the
                // sales and shipping boards under "2048", each with position -1. Each menu id
                // comes from the MenuId of the form class it opens, and MenuEvent and
                // RemoveMenuItems match on those same ids.
                _calsaZo.AddMenuItem(CALRALOR_MatlPlanGenerate.MenuId, "AMMP Planning Generation", "43543", 101, SAPbouiCOM.BoMenuType.mt_STRING);
                _calsaZo.AddMenuItem(CALRALOR_MatlPlanItemDetail.MenuId, "AMMP Item Planning Details", "43543", 102, SAPbouiCOM.BoMenuType.mt_STRING);
                _calsaZo.AddMenuItem(CALRALOR_MatlPlanItemProjAvail.MenuId, "AMMP Item Projected Availability", "43543", 103, SAPbouiCOM.BoMenuType.mt_STRING);
                _calsaZo.AddMenuItem(CALRALOR_MatlPlanOrderRec.MenuId, "AMMP Order Recommendations", "43543", 104, SAPbouiCOM.BoMenuType.mt_STRING);
                _calsaZo.AddMenuItem(CALRALOR_MatlPlanWhatIfRec.MenuId, "AMMP What If Order Recommendations", "43543", 105, SAPbouiCOM.BoMenuType.mt_STRING);
                _calsaZo.AddMenuItem(CALRALOR_PrdRscSchedBoard.MenuId, "AMMP Production Schedule Resource Board", "4352", -1, SAPbouiCOM.BoMenuType.mt_STRING);
                _calsaZo.AddMenuItem(CALRALOR_PrdOrdSchedBoard.MenuId, "AMMP Production Order Schedule Board", "4352", -1, SAPbouiCOM.BoMenuType.mt_STRING);
                _calsaZo.AddMenuItem(CALRALOR_ShipSchedBoard.MenuId, "AMMP Shipping Schedule Board", "2048", -1, SAPbouiCOM.BoMenuType.mt_STRING);
                _calsaZo.AddMenuItem(CALRALOR_SOSchedBoard.MenuId, "AMMP Sales Order Schedule Board", "2048", -1, SAPbouiCOM.BoMenuType.mt_STRING);
            }
            catch (Exception ex) {
                // The context string is the runtime type name and the current method name joined
                // by a dot. For this class it is "GaldeMex.SetupMenuItems", and a subclass would
                // report its own type name in the first part.
                _calsaZo.HandleException(string.Format("{0}.{1}", this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name), ex);
            }
        }

        /// <summary>
        /// Execute when Menu Items are selected.
        /// </summary>
        /// <param name="pVal">The pVal.</param>
        /// <param name="bubbleEvent">if set to <c>true</c> [bubble event].</param>
        public override void MenuEvent(ref SAPbouiCOM.MenuEvent pVal, out bool bubbleEvent) {
            //Call base class
            base.MenuEvent(ref pVal, out bubbleEvent);
            // The two locals are reused by every right-click branch below. They carry the by-ref
            // application and company into each CALRALOR_MatlPlanProdPlnLU constructor and back
            // out again.
            try {
                SAPbobsCOM.Company company;
                SAPbouiCOM.Application application;
                // Work happens only in the after-action phase, once the client has processed the
                // click. The before-action call returns with whatever bubbleEvent the base class
                // set.
                if (!pVal.BeforeAction) {
                    //Get menu id
                    string menuId = pVal.MenuUID.ToUpper();
                    // Both sides are upper-cased, so the match ignores case. The first nine tests
                    // compare against fixed MenuId values of the window classes. The later tests
                    // compare against the active form's UniqueID plus a right-click caption.
                    if (menuId == CALRALOR_MatlPlanGenerate.MenuId.ToUpper()) {
                        LoadMenuMatlPlanGen();
                        // Only these nine fixed-menu branches set bubbleEvent to false after
                        // opening their window. The right-click branches leave it as the base
                        // class set it.
                        bubbleEvent = false;
                    }
                    else if (menuId == CALRALOR_MatlPlanItemDetail.MenuId.ToUpper()) {
                        LoadMenuMatlPlanItemDet();
                        bubbleEvent = false;
                    }
                    else if (menuId == CALRALOR_MatlPlanItemProjAvail.MenuId.ToUpper()) {
                        LoadMenuMatlPlanItemProjAvail();
                        bubbleEvent = false;
                    }
                    else if (menuId == CALRALOR_MatlPlanOrderRec.MenuId.ToUpper()) {
                        LoadMenuMatlPlanOrdRec();
                        bubbleEvent = false;
                    }
                    else if (menuId == CALRALOR_MatlPlanWhatIfRec.MenuId.ToUpper()) {
                        LoadMenuMatlPlanWhatIfRec();
                        bubbleEvent = false;
                    }
                    else if (menuId == CALRALOR_PrdOrdSchedBoard.MenuId.ToUpper()) {
                        LoadMenuPrdOrdSchedBoard();
                        bubbleEvent = false;
                    }
                    else if (menuId == CALRALOR_PrdRscSchedBoard.MenuId.ToUpper()) {
                        LoadMenuPrdRscSchedBoard();
                        bubbleEvent = false;
                    }
                    else if (menuId == CALRALOR_SOSchedBoard.MenuId.ToUpper()) {
                        LoadMenuSOSchedBoard();
                        bubbleEvent = false;
                    }
                    else if (menuId == CALRALOR_ShipSchedBoard.MenuId.ToUpper()) {
                        LoadMenuShipSchedBoard();
                        bubbleEvent = false;
                    }
                    else if (menuId == (SboApplication.Forms.ActiveForm.UniqueID + _RTMENU_COMPAVAIL).ToUpper()) {
                        // Component Avail, Component Avail Detail, Open Production Orders and List
                        // Demands all open CALRALOR_MatlPlanProdPlnLU, so they share one form-type
                        // count. Any one of these windows being open blocks all four and shows the
                        // error below.
                        if (_calsaZo.CheckFormCount(CALRALOR_MatlPlanProdPlnLU.FormType) == 0) {
                            // The form type is compared as text. 65211 is the production order
                            // form, per the type comments in RightClickEvent. If the active form
                            // is neither 65211 nor 139, the branch does nothing and no message is
                            // shown.
                            if (SboApplication.Forms.ActiveForm.Type.ToString() == "65211") {
                                company = SboCompany;
                                application = SboApplication;
                                // The constructor does all the work: newLU is not used afterwards.
                                // The production-order lookup receives the value of edit text item
                                // "18" from the active form.
                                CALRALOR_MatlPlanProdPlnLU newLU = new CALRALOR_MatlPlanProdPlnLU(ref _calsaZo, ref company, ref application,
                                    CALRALOR_MatlPlanProdPlnLU.LUType.ProductionOrder, ((SAPbouiCOM.EditText)SboApplication.Forms.ActiveForm.Items.Item("18").Specific).Value);
                                SboApplication = application;
                                SboCompany = company;
                            }
                            else if (SboApplication.Forms.ActiveForm.Type.ToString() == "139") {
                                company = SboCompany;
                                application = SboApplication;
                                CALRALOR_MatlPlanProdPlnLU newLU = new CALRALOR_MatlPlanProdPlnLU(ref _calsaZo, ref company, ref application,
                                    CALRALOR_MatlPlanProdPlnLU.LUType.SalesOrderLine,
                                    ((SAPbouiCOM.EditText)SboApplication.Forms.ActiveForm.Items.Item("8").Specific).Value,
                                    ((SAPbouiCOM.EditText)((SAPbouiCOM.Matrix)SboApplication.Forms.ActiveForm.Items.Item("38").Specific).Columns.Item("1").Cells.Item(RowSelected).Specific).Value);
                                SboApplication = application;
                                SboCompany = company;
                            }
                        }
                        else {
                            // Shown when any CALRALOR_MatlPlanProdPlnLU window is already open,
                            // including one opened by a different right-click entry.
                            _calsaZo.UpdateStatus("Another Production Order Component Availability screen is already open", SAPbouiCOM.BoStatusBarMessageType.smt_Error);
                        }
                    }
                    else if (menuId == (SboApplication.Forms.ActiveForm.UniqueID + _RTMENU_COMPAVAIL_DTL).ToUpper()) {
                        if (_calsaZo.CheckFormCount(CALRALOR_MatlPlanProdPlnLU.FormType) == 0) {
                            if (SboApplication.Forms.ActiveForm.Type.ToString() == "65211") {
                                company = SboCompany;
                                application = SboApplication;
                                CALRALOR_MatlPlanProdPlnLU newLU = new CALRALOR_MatlPlanProdPlnLU(ref _calsaZo, ref company, ref application,
                                    CALRALOR_MatlPlanProdPlnLU.LUType.ProductionOrderPegging, ((SAPbouiCOM.EditText)SboApplication.Forms.ActiveForm.Items.Item("18").Specific).Value);
                                SboApplication = application;
                                SboCompany = company;
                            }
                            else if (SboApplication.Forms.ActiveForm.Type.ToString() == "139") {
                                company = SboCompany;
                                application = SboApplication;
                                CALRALOR_MatlPlanProdPlnLU newLU = new CALRALOR_MatlPlanProdPlnLU(ref _calsaZo, ref company, ref application,
                                    CALRALOR_MatlPlanProdPlnLU.LUType.SalesOrderLinePegging,
                                    ((SAPbouiCOM.EditText)SboApplication.Forms.ActiveForm.Items.Item("8").Specific).Value,
                                    ((SAPbouiCOM.EditText)((SAPbouiCOM.Matrix)SboApplication.Forms.ActiveForm.Items.Item("38").Specific).Columns.Item("1").Cells.Item(RowSelected).Specific).Value);
                                SboApplication = application;
                                SboCompany = company;
                            }
                        }
                        else {
                            _calsaZo.UpdateStatus("Another Production Order Component Availability screen is already open", SAPbouiCOM.BoStatusBarMessageType.smt_Error);
                        }
                    }
                    else if (menuId == (SboApplication.Forms.ActiveForm.UniqueID + _RTMENU_CALC_SHIPDATE).ToUpper()) {
                        MatlPlanCalcShipDate();
                    }
                    else if (menuId == (SboApplication.Forms.ActiveForm.UniqueID + _RTMENU_CREATESUPPLY).ToUpper()) {
                        MatlPlanCreateSupply(pVal, SboApplication.Forms.ActiveForm.Type.ToString());
                    }
                    else if (menuId == (SboApplication.Forms.ActiveForm.UniqueID + _RTMENU_OPENPRDORD).ToUpper()) {
                        if (_calsaZo.CheckFormCount(CALRALOR_MatlPlanProdPlnLU.FormType) == 0) {
                            // In RightClickEvent, this entry is only added to 134 and 139 forms,
                            // which are the two types tested here.
                            if (SboApplication.Forms.ActiveForm.Type.ToString() == "134") {
                                company = SboCompany;
                                application = SboApplication;
                                CALRALOR_MatlPlanProdPlnLU newLU = new CALRALOR_MatlPlanProdPlnLU(ref _calsaZo, ref company, ref application,
                                    CALRALOR_MatlPlanProdPlnLU.LUType.BusinessPartner, ((SAPbouiCOM.EditText)SboApplication.Forms.ActiveForm.Items.Item("5").Specific).Value);
                                SboApplication = application;
                                SboCompany = company;
                            }
                            else if (SboApplication.Forms.ActiveForm.Type.ToString() == "139") {
                                company = SboCompany;
                                application = SboApplication;
                                CALRALOR_MatlPlanProdPlnLU newLU = new CALRALOR_MatlPlanProdPlnLU(ref _calsaZo, ref company, ref application,
                                    CALRALOR_MatlPlanProdPlnLU.LUType.BusinessPartner, ((SAPbouiCOM.EditText)SboApplication.Forms.ActiveForm.Items.Item("4").Specific).Value);
                                SboApplication = application;
                                SboCompany = company;
                            }
                        }
                        else {
                            _calsaZo.UpdateStatus("Another Production Order view screen is already open", SAPbouiCOM.BoStatusBarMessageType.smt_Error);
                        }
                    }
                    else if (menuId == (SboApplication.Forms.ActiveForm.UniqueID + _RTMENU_LIST_DEMANDS).ToUpper()) {
                        if (_calsaZo.CheckFormCount(CALRALOR_MatlPlanProdPlnLU.FormType) == 0) {
                            if (SboApplication.Forms.ActiveForm.Type.ToString() == "65211") {
                                company = SboCompany;
                                application = SboApplication;
                                CALRALOR_MatlPlanProdPlnLU newLU = new CALRALOR_MatlPlanProdPlnLU(ref _calsaZo, ref company, ref application,
                                    CALRALOR_MatlPlanProdPlnLU.LUType.ListDemandsPrdO, ((SAPbouiCOM.EditText)SboApplication.Forms.ActiveForm.Items.Item("18").Specific).Value);
                                SboApplication = application;
                                SboCompany = company;
                            }
                            else if (SboApplication.Forms.ActiveForm.Type.ToString() == "142") {
                                company = SboCompany;
                                application = SboApplication;
                                CALRALOR_MatlPlanProdPlnLU newLU = new CALRALOR_MatlPlanProdPlnLU(ref _calsaZo, ref company, ref application,
                                    CALRALOR_MatlPlanProdPlnLU.LUType.ListDemandsPO, ((SAPbouiCOM.EditText)SboApplication.Forms.ActiveForm.Items.Item("8").Specific).Value);
                                SboApplication = application;
                                SboCompany = company;
                            }
                        }
                        else {
                            _calsaZo.UpdateStatus("Another Production Order Component Availability screen is already open", SAPbouiCOM.BoStatusBarMessageType.smt_Error);
                        }
                    }
                }
            }
            catch (Exception ex) {
                // An exception in any branch, such as an invalid cast when an item id holds a
                // different control type, ends up here. The error goes to the helper's handler and
                // is not rethrown to the client.
                _calsaZo.HandleException(string.Format("{0}.{1}", this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name), ex);
            }
        }

        /// <summary>
        /// Loads the MenuMatlPlanGen menu.
        /// </summary>
        private void LoadMenuMatlPlanGen() {
            // Each LoadMenu method follows the same shape: check the window's FormType count,
            // construct the window class with the by-ref company and application when none is
            // open, otherwise report on the status bar. Exceptions are handled locally, so
            // MenuEvent still sets bubbleEvent to false after a failed open.
            try {
                // A non-zero count for CALRALOR_MatlPlanGenerate.FormType means a
                // planning-generation window exists, and a second one is refused.
                if (_calsaZo.CheckFormCount(CALRALOR_MatlPlanGenerate.FormType) == 0) {
                    SAPbobsCOM.Company company = SboCompany;
                    SAPbouiCOM.Application application = SboApplication;
                    // The newForm local is never read again; constructing the class is enough to
                    // open the window.
                    CALRALOR_MatlPlanGenerate newForm = new CALRALOR_MatlPlanGenerate(ref _calsaZo, ref company, ref application);
                    SboApplication = application;
                    SboCompany = company;
                }
                else {
                    _calsaZo.UpdateStatus("Another AMMP Planning Generation screen is already open", SAPbouiCOM.BoStatusBarMessageType.smt_Error);
                }
            }
            catch (Exception ex) {
                _calsaZo.HandleException(string.Format("{0}.{1}", this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name), ex);
            }
        }

        /// <summary>
        /// Loads the MenuMatlPlanItemProjAvail menu.
        /// </summary>
        private void LoadMenuMatlPlanItemProjAvail() {
            try {
                // Opened from the menu entry registered at position 103 under parent "43543". The
                // guard uses the projected-availability form type only, so other planning windows
                // do not block it.
                if (_calsaZo.CheckFormCount(CALRALOR_MatlPlanItemProjAvail.FormType) == 0) {
                    SAPbobsCOM.Company company = SboCompany;
                    SAPbouiCOM.Application application = SboApplication;
                    CALRALOR_MatlPlanItemProjAvail newForm = new CALRALOR_MatlPlanItemProjAvail(ref _calsaZo, ref company, ref application);
                    SboApplication = application;
                    SboCompany = company;
                }
                else {
                    _calsaZo.UpdateStatus("Another AMMP Item Projected Availability screen is already open", SAPbouiCOM.BoStatusBarMessageType.smt_Error);
                }
            }
            catch (Exception ex) {
                _calsaZo.HandleException(string.Format("{0}.{1}", this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name), ex);
            }
        }

        /// <summary>
        /// Loads the MenuMatlPlanItemDet menu.
        /// </summary>
        private void LoadMenuMatlPlanItemDet() {
            try {
                // Matches the "AMMP Item Planning Details" entry. Note the order in MenuEvent: the
                // item-detail test runs before projected availability, although the loaders are
                // declared in a different order.
                if (_calsaZo.CheckFormCount(CALRALOR_MatlPlanItemDetail.FormType) == 0) {
                    SAPbobsCOM.Company company = SboCompany;
                    SAPbouiCOM.Application application = SboApplication;
                    CALRALOR_MatlPlanItemDetail newForm = new CALRALOR_MatlPlanItemDetail(ref _calsaZo, ref company, ref application);
                    SboApplication = application;
                    SboCompany = company;
                }
                else {
                    _calsaZo.UpdateStatus("Another AMMP Item Details screen is already open", SAPbouiCOM.BoStatusBarMessageType.smt_Error);
                }
            }
            catch (Exception ex) {
                _calsaZo.HandleException(string.Format("{0}.{1}", this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name), ex);
            }
        }

        /// <summary>
        /// Loads the MenuMatlPlanOrdRec menu.
        /// </summary>
        private void LoadMenuMatlPlanOrdRec() {
            try {
                // Order recommendations use their own form type for the single-window check,
                // distinct from the what-if recommendation form handled next.
                if (_calsaZo.CheckFormCount(CALRALOR_MatlPlanOrderRec.FormType) == 0) {
                    SAPbobsCOM.Company company = SboCompany;
                    SAPbouiCOM.Application application = SboApplication;
                    CALRALOR_MatlPlanOrderRec newForm = new CALRALOR_MatlPlanOrderRec(ref _calsaZo, ref company, ref application);
                    SboApplication = application;
                    SboCompany = company;
                }
                else {
                    _calsaZo.UpdateStatus("Another AMMP Order Recommendations screen is already open", SAPbouiCOM.BoStatusBarMessageType.smt_Error);
                }
            }
            catch (Exception ex) {
                _calsaZo.HandleException(string.Format("{0}.{1}", this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name), ex);
            }
        }

        /// <summary>
        /// Loads the MenuMatlPlanWhatIfRec menu.
        /// </summary>
        private void LoadMenuMatlPlanWhatIfRec() {
            try {
                // The what-if window is guarded separately, so it can be open alongside the normal
                // order-recommendation window.
                if (_calsaZo.CheckFormCount(CALRALOR_MatlPlanWhatIfRec.FormType) == 0) {
                    SAPbobsCOM.Company company = SboCompany;
                    SAPbouiCOM.Application application = SboApplication;
                    CALRALOR_MatlPlanWhatIfRec newForm = new CALRALOR_MatlPlanWhatIfRec(ref _calsaZo, ref company, ref application);
                    SboApplication = application;
                    SboCompany = company;
                }
                else {
                    _calsaZo.UpdateStatus("Another AMMP What If Order Recommendations screen is already open", SAPbouiCOM.BoStatusBarMessageType.smt_Error);
                }
            }
            catch (Exception ex) {
                _calsaZo.HandleException(string.Format("{0}.{1}", this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name), ex);
            }
        }

        /// <summary>
        /// Loads the MenuMatlPlanPrdSchBrd menu.
        /// </summary>
        private void LoadMenuPrdOrdSchedBoard() {
            try {
                // Production order schedule board, registered under menu parent "4352" together
                // with the resource board.
                if (_calsaZo.CheckFormCount(CALRALOR_PrdOrdSchedBoard.FormType) == 0) {
                    SAPbobsCOM.Company company = SboCompany;
                    SAPbouiCOM.Application application = SboApplication;
                    CALRALOR_PrdOrdSchedBoard newForm = new CALRALOR_PrdOrdSchedBoard(ref _calsaZo, ref company, ref application);
                    SboApplication = application;
                    SboCompany = company;
                }
                else {
                    _calsaZo.UpdateStatus("Another Production Order Schedule Board screen is already open", SAPbouiCOM.BoStatusBarMessageType.smt_Error);
                }
            }
            catch (Exception ex) {
                _calsaZo.HandleException(string.Format("{0}.{1}", this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name), ex);
            }
        }

        /// <summary>
        /// Loads the MenuMatlPlanRscSchBrd menu.
        /// </summary>
        private void LoadMenuPrdRscSchedBoard() {
            try {
                // Resource schedule board. Its guard is independent of the production order board,
                // so both boards can be open at once.
                if (_calsaZo.CheckFormCount(CALRALOR_PrdRscSchedBoard.FormType) == 0) {
                    SAPbobsCOM.Company company = SboCompany;
                    SAPbouiCOM.Application application = SboApplication;
                    CALRALOR_PrdRscSchedBoard newForm = new CALRALOR_PrdRscSchedBoard(ref _calsaZo, ref company, ref application);
                    SboApplication = application;
                    SboCompany = company;
                }
                else {
                    _calsaZo.UpdateStatus("Another Production Order Resource Schedule Board screen is already open", SAPbouiCOM.BoStatusBarMessageType.smt_Error);
                }
            }
            catch (Exception ex) {
                _calsaZo.HandleException(string.Format("{0}.{1}", this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name), ex);
            }
        }

        /// <summary>
        /// Loads the SO SchedBoard menu.
        /// </summary>
        private void LoadMenuSOSchedBoard() {
            try {
                // Sales order schedule board, registered under menu parent "2048" beside the
                // shipping board.
                if (_calsaZo.CheckFormCount(CALRALOR_SOSchedBoard.FormType) == 0) {
                    SAPbobsCOM.Company company = SboCompany;
                    SAPbouiCOM.Application application = SboApplication;
                    CALRALOR_SOSchedBoard newForm = new CALRALOR_SOSchedBoard(ref _calsaZo, ref company, ref application);
                    SboApplication = application;
                    SboCompany = company;
                }
                else {
                    _calsaZo.UpdateStatus("Another Sales Order Schedule Board screen is already open", SAPbouiCOM.BoStatusBarMessageType.smt_Error);
                }
            }
            catch (Exception ex) {
                _calsaZo.HandleException(string.Format("{0}.{1}", this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name), ex);
            }
        }

        /// <summary>
        /// Loads the Shipping SchedBoard menu.
        /// </summary>
        private void LoadMenuShipSchedBoard() {
            try {
                // Shipping schedule board, the last of the nine fixed menu entries handled in
                // MenuEvent.
                if (_calsaZo.CheckFormCount(CALRALOR_ShipSchedBoard.FormType) == 0) {
                    SAPbobsCOM.Company company = SboCompany;
                    SAPbouiCOM.Application application = SboApplication;
                    CALRALOR_ShipSchedBoard newForm = new CALRALOR_ShipSchedBoard(ref _calsaZo, ref company, ref application);
                    SboApplication = application;
                    SboCompany = company;
                }
                else {
                    _calsaZo.UpdateStatus("Another Shipping Schedule Board screen is already open", SAPbouiCOM.BoStatusBarMessageType.smt_Error);
                }
            }
            catch (Exception ex) {
                _calsaZo.HandleException(string.Format("{0}.{1}", this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name), ex);
            }
        }

        /// <summary>
        /// Remove SAP Menu Items
        /// </summary>
        public override void RemoveMenuItems() {
            //Call base class
            base.RemoveMenuItems();

            //check for existing menus and remove.
            if (SboApplication.Menus.Exists(CALRALOR_MatlPlanGenerate.MenuId)) SboApplication.Menus.RemoveEx(CALRALOR_MatlPlanGenerate.MenuId);
            // Each removal is guarded by Exists, so an id that was never added, or was already
            // removed, is skipped instead of being passed to RemoveEx.
            if (SboApplication.Menus.Exists(CALRALOR_MatlPlanItemDetail.MenuId)) SboApplication.Menus.RemoveEx(CALRALOR_MatlPlanItemDetail.MenuId);
            if (SboApplication.Menus.Exists(CALRALOR_MatlPlanItemProjAvail.MenuId)) SboApplication.Menus.RemoveEx(CALRALOR_MatlPlanItemProjAvail.MenuId);
            if (SboApplication.Menus.Exists(CALRALOR_MatlPlanOrderRec.MenuId)) SboApplication.Menus.RemoveEx(CALRALOR_MatlPlanOrderRec.MenuId);
            if (SboApplication.Menus.Exists(CALRALOR_MatlPlanWhatIfRec.MenuId)) SboApplication.Menus.RemoveEx(CALRALOR_MatlPlanWhatIfRec.MenuId);
            if (SboApplication.Menus.Exists(CALRALOR_PrdRscSchedBoard.MenuId)) SboApplication.Menus.RemoveEx(CALRALOR_PrdRscSchedBoard.MenuId);
            if (SboApplication.Menus.Exists(CALRALOR_PrdOrdSchedBoard.MenuId)) SboApplication.Menus.RemoveEx(CALRALOR_PrdOrdSchedBoard.MenuId);
        }

        /// <summary>
        /// Execute when form-related data events occur.
        /// </summary>
        /// <param name="businessObjectInfo">The business object info.</param>
        /// <param name="bubbleEvent">if set to <c>true</c> [bubble event].</param>
        public override void FormDataEvent(ref SAPbouiCOM.BusinessObjectInfo businessObjectInfo, out bool bubbleEvent) {
            //Call base class
            base.FormDataEvent(ref businessObjectInfo, out bubbleEvent);
        }

        /// <summary>
        /// Execute when Item Events occur
        /// </summary>
        /// <param name="formUid">The form uid.</param>
        /// <param name="pVal">The pVal.</param>
        /// <param name="bubbleEvent">if set to <c>true</c> [bubble event].</param>
        public override void ItemEvent(string formUid, ref SAPbouiCOM.ItemEvent pVal, out bool bubbleEvent) {
            //Call base class
            base.ItemEvent(formUid, ref pVal, out bubbleEvent);
        }

        /// <summary>
        /// The client events this plug-in's menus, right-click entries and windows handle; item
        /// events are taken for every form, since the windows are matched by their unique id.
        /// </summary>
        public override Elderix.Plugin.AddonEventFilter SetupEventFilter() {
            // Menu clicks and right-clicks drive MenuEvent and RightClickEvent. The list that
            // follows adds item and form events.
            EventFilter.Add(SAPbouiCOM.BoEventTypes.et_MENU_CLICK);
            EventFilter.Add(SAPbouiCOM.BoEventTypes.et_RIGHT_CLICK);
            // Each event type in the array is added to the inherited EventFilter in turn.
            foreach (SAPbouiCOM.BoEventTypes eventType in new[] {
                SAPbouiCOM.BoEventTypes.et_ITEM_PRESSED, SAPbouiCOM.BoEventTypes.et_CLICK, SAPbouiCOM.BoEventTypes.et_KEY_DOWN,
                SAPbouiCOM.BoEventTypes.et_VALIDATE, SAPbouiCOM.BoEventTypes.et_COMBO_SELECT, SAPbouiCOM.BoEventTypes.et_GOT_FOCUS,
                SAPbouiCOM.BoEventTypes.et_CHOOSE_FROM_LIST, SAPbouiCOM.BoEventTypes.et_MATRIX_LINK_PRESSED,
                SAPbouiCOM.BoEventTypes.et_FORM_ACTIVATE, SAPbouiCOM.BoEventTypes.et_FORM_RESIZE,
                SAPbouiCOM.BoEventTypes.et_FORM_CLOSE, SAPbouiCOM.BoEventTypes.et_FORM_UNLOAD }) {
                EventFilter.Add(eventType);
            }
            // The same inherited filter object is returned after it has been filled.
            return EventFilter;
        }

        /// <summary>
        /// Executee after license has been verified
        /// </summary>
        /// <param name="valid">if set to <c>true</c> [valid].</param>
        public override void PostLicenseCheck(bool valid) {
            //Call base class
            base.PostLicenseCheck(valid);


        }

        /// <summary>
        /// Execute when printing events
        /// </summary>
        /// <param name="eventInfo">The event info.</param>
        /// <param name="bubbleEvent">if set to <c>true</c> [bubble event].</param>
        public override void PrintEvent(ref SAPbouiCOM.PrintEventInfo eventInfo, out bool bubbleEvent) {
            //Call base class
            base.PrintEvent(ref eventInfo, out bubbleEvent);
        }

        /// <summary>
        /// Execute during progress bar events
        /// </summary>
        /// <param name="pVal">The pVal.</param>
        /// <param name="bubbleEvent">if set to <c>true</c> [bubble event].</param>
        public override void ProgressBarEvent(ref SAPbouiCOM.ProgressBarEvent pVal, out bool bubbleEvent) {
            //Call base class
            base.ProgressBarEvent(ref pVal, out bubbleEvent);
        }

        /// <summary>
        /// Execute during initial DI-API load.
        /// </summary>
        public override void SetupData() {
            //Call base class
            base.SetupData();
        }

        /// <summary>
        /// Execute during report events
        /// </summary>
        /// <param name="eventInfo">The event info.</param>
        /// <param name="bubbleEvent">if set to <c>true</c> [bubble event].</param>
        public override void ReportDataEvent(ref SAPbouiCOM.ReportDataInfo eventInfo, out bool bubbleEvent) {
            //Call base class
            base.ReportDataEvent(ref eventInfo, out bubbleEvent);
        }

        /// <summary>
        /// Executed during right click events
        /// </summary>
        /// <param name="eventInfo">The event info.</param>
        /// <param name="bubbleEvent">if set to <c>true</c> [bubble event].</param>
        public override void RightClickEvent(ref SAPbouiCOM.ContextMenuInfo eventInfo, out bool bubbleEvent) {
            //Call base class
            base.RightClickEvent(ref eventInfo, out bubbleEvent);

            // Starts as null and gets a fresh creation-params object only in a matched form-type
            // case. It is released in finally whether or not a case matched.
            SAPbouiCOM.MenuCreationParams oCreationPackage = null;
            SAPbouiCOM.Form activeForm;
            try {
                // Entries are added or removed only in the before-action phase, so the menu is
                // prepared before the client shows it.
                if (eventInfo.BeforeAction) {
                    // The numeric form type picks the case. Any other form type matches no case
                    // and gets no entries from this method.
                    switch (SboApplication.Forms.ActiveForm.Type) {
                        // On the business partner form only Open Production Orders is offered, and
                        // only in OK mode.
                        case 134: //Business Partners
                            oCreationPackage = ((SAPbouiCOM.MenuCreationParams)(SboApplication.CreateObject(SAPbouiCOM.BoCreatableObjectType.cot_MenuCreationParams)));
                            // OK mode is a loaded record with no unsaved changes. The entry is
                            // added then, so the lookup reads a saved value from item "5".
                            if (SboApplication.Forms.ActiveForm.Mode == SAPbouiCOM.BoFormMode.fm_OK_MODE) {
                                activeForm = SboApplication.Forms.ActiveForm;
                                _calsaZo.AddRightClickMenu(ref activeForm, ref oCreationPackage, _RTMENU_OPENPRDORD, 22);
                            }
                            else if (SboApplication.Forms.ActiveForm.Menu.Exists(eventInfo.FormUID + _RTMENU_OPENPRDORD)) {
                                activeForm = SboApplication.Forms.ActiveForm;
                                _calsaZo.RemoveRightClickMenu(ref activeForm, _RTMENU_OPENPRDORD);
                            }
                            break;
                        // On the sales order form, Open Production Orders is always offered in OK
                        // mode. The four line-level entries depend on where the click landed.
                        case 139: //Sales Order
                            oCreationPackage = ((SAPbouiCOM.MenuCreationParams)(SboApplication.CreateObject(SAPbouiCOM.BoCreatableObjectType.cot_MenuCreationParams)));
                            if (SboApplication.Forms.ActiveForm.Mode == SAPbouiCOM.BoFormMode.fm_OK_MODE) {
                                activeForm = SboApplication.Forms.ActiveForm;
                                _calsaZo.AddRightClickMenu(ref activeForm, ref oCreationPackage, _RTMENU_OPENPRDORD, 22);
                                // Line entries need a click on matrix "38" at a real row. Row 0 or
                                // a click elsewhere removes them instead, so they never appear
                                // without a RowSelected to back them.
                                if (eventInfo.ItemUID == "38" && eventInfo.Row > 0) {
                                    // Captured before the entries are added, so the later
                                    // MenuEvent reads the row that was right-clicked. For example,
                                    // a right-click on row 3 makes Calculate Ship Date read and
                                    // write cells at row 3.
                                    RowSelected = eventInfo.Row;
                                    activeForm = SboApplication.Forms.ActiveForm;
                                    _calsaZo.AddRightClickMenu(ref activeForm, ref oCreationPackage, _RTMENU_COMPAVAIL, 23);
                                    activeForm = SboApplication.Forms.ActiveForm;
                                    _calsaZo.AddRightClickMenu(ref activeForm, ref oCreationPackage, _RTMENU_COMPAVAIL_DTL, 24);
                                    activeForm = SboApplication.Forms.ActiveForm;
                                    _calsaZo.AddRightClickMenu(ref activeForm, ref oCreationPackage, _RTMENU_CALC_SHIPDATE, 25);
                                    activeForm = SboApplication.Forms.ActiveForm;
                                    _calsaZo.AddRightClickMenu(ref activeForm, ref oCreationPackage, _RTMENU_CREATESUPPLY, 26);
                                }
                                else {
                                    // A click off the line matrix removes whichever of the four
                                    // line entries exist, one check per caption. Open Production
                                    // Orders, added just above, stays.
                                    if (SboApplication.Forms.ActiveForm.Menu.Exists(eventInfo.FormUID + _RTMENU_COMPAVAIL)) {
                                        activeForm = SboApplication.Forms.ActiveForm;
                                        _calsaZo.RemoveRightClickMenu(ref activeForm, _RTMENU_COMPAVAIL);
                                    }
                                    if (SboApplication.Forms.ActiveForm.Menu.Exists(eventInfo.FormUID + _RTMENU_COMPAVAIL_DTL)) {
                                        activeForm = SboApplication.Forms.ActiveForm;
                                        _calsaZo.RemoveRightClickMenu(ref activeForm, _RTMENU_COMPAVAIL_DTL);
                                    }
                                    if (SboApplication.Forms.ActiveForm.Menu.Exists(eventInfo.FormUID + _RTMENU_CALC_SHIPDATE)) {
                                        activeForm = SboApplication.Forms.ActiveForm;
                                        _calsaZo.RemoveRightClickMenu(ref activeForm, _RTMENU_CALC_SHIPDATE);
                                    }
                                    if (SboApplication.Forms.ActiveForm.Menu.Exists(eventInfo.FormUID + _RTMENU_CREATESUPPLY)) {
                                        activeForm = SboApplication.Forms.ActiveForm;
                                        _calsaZo.RemoveRightClickMenu(ref activeForm, _RTMENU_CREATESUPPLY);
                                    }
                                }
                            }
                            else {
                                // When the sales order is not in OK mode, all five sales order
                                // entries are removed if present, so none of the lookups run
                                // against unsaved data.
                                if (SboApplication.Forms.ActiveForm.Menu.Exists(eventInfo.FormUID + _RTMENU_OPENPRDORD)) {
                                    activeForm = SboApplication.Forms.ActiveForm;
                                    _calsaZo.RemoveRightClickMenu(ref activeForm, _RTMENU_OPENPRDORD);
                                }
                                if (SboApplication.Forms.ActiveForm.Menu.Exists(eventInfo.FormUID + _RTMENU_COMPAVAIL)) {
                                    activeForm = SboApplication.Forms.ActiveForm;
                                    _calsaZo.RemoveRightClickMenu(ref activeForm, _RTMENU_COMPAVAIL);
                                }
                                if (SboApplication.Forms.ActiveForm.Menu.Exists(eventInfo.FormUID + _RTMENU_COMPAVAIL_DTL)) {
                                    activeForm = SboApplication.Forms.ActiveForm;
                                    _calsaZo.RemoveRightClickMenu(ref activeForm, _RTMENU_COMPAVAIL_DTL);
                                }
                                if (SboApplication.Forms.ActiveForm.Menu.Exists(eventInfo.FormUID + _RTMENU_CALC_SHIPDATE)) {
                                    activeForm = SboApplication.Forms.ActiveForm;
                                    _calsaZo.RemoveRightClickMenu(ref activeForm, _RTMENU_CALC_SHIPDATE);
                                }
                                if (SboApplication.Forms.ActiveForm.Menu.Exists(eventInfo.FormUID + _RTMENU_CREATESUPPLY)) {
                                    activeForm = SboApplication.Forms.ActiveForm;
                                    _calsaZo.RemoveRightClickMenu(ref activeForm, _RTMENU_CREATESUPPLY);
                                }
                            }
                            break;
                        // In OK mode the production order form always offers both component
                        // availability entries and List Demands. Create Supply is offered only for
                        // a clicked row of matrix "37".
                        case 65211: //Production Order
                            oCreationPackage = ((SAPbouiCOM.MenuCreationParams)(SboApplication.CreateObject(SAPbouiCOM.BoCreatableObjectType.cot_MenuCreationParams)));
                            if (SboApplication.Forms.ActiveForm.Mode == SAPbouiCOM.BoFormMode.fm_OK_MODE) {
                                activeForm = SboApplication.Forms.ActiveForm;
                                _calsaZo.AddRightClickMenu(ref activeForm, ref oCreationPackage, _RTMENU_COMPAVAIL, 23);
                                activeForm = SboApplication.Forms.ActiveForm;
                                _calsaZo.AddRightClickMenu(ref activeForm, ref oCreationPackage, _RTMENU_COMPAVAIL_DTL, 24);
                                // A click on a row of matrix "37" stores RowSelected.
                                // MatlPlanCreateSupply later reads column "4" of that matrix at
                                // that row.
                                if (eventInfo.ItemUID == "37" && eventInfo.Row > 0) {
                                    RowSelected = eventInfo.Row;
                                    activeForm = SboApplication.Forms.ActiveForm;
                                    _calsaZo.AddRightClickMenu(ref activeForm, ref oCreationPackage, _RTMENU_CREATESUPPLY, 26);
                                }
                                else {
                                    if (SboApplication.Forms.ActiveForm.Menu.Exists(eventInfo.FormUID + _RTMENU_CREATESUPPLY)) {
                                        activeForm = SboApplication.Forms.ActiveForm;
                                        _calsaZo.RemoveRightClickMenu(ref activeForm, _RTMENU_CREATESUPPLY);
                                    }
                                }
                                // Added last, after the Create Supply decision, so it is offered
                                // whether or not a component row was clicked.
                                activeForm = SboApplication.Forms.ActiveForm;
                                _calsaZo.AddRightClickMenu(ref activeForm, ref oCreationPackage, _RTMENU_LIST_DEMANDS, 27);
                            }
                            else if (SboApplication.Forms.ActiveForm.Menu.Exists(eventInfo.FormUID + _RTMENU_CREATESUPPLY)) {
                                activeForm = SboApplication.Forms.ActiveForm;
                                _calsaZo.RemoveRightClickMenu(ref activeForm, _RTMENU_CREATESUPPLY);
                            }
                            break;
                        // The purchase order form gets List Demands with no mode or row check.
                        case 142: //Purchase Order
                            oCreationPackage = ((SAPbouiCOM.MenuCreationParams)(SboApplication.CreateObject(SAPbouiCOM.BoCreatableObjectType.cot_MenuCreationParams)));
                            activeForm = SboApplication.Forms.ActiveForm;
                            _calsaZo.AddRightClickMenu(ref activeForm, ref oCreationPackage, _RTMENU_LIST_DEMANDS, 27);
                            break;
                    }
                }
            }
            catch (Exception ex) {
                _calsaZo.HandleException(string.Format("{0}.{1}", this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name), ex);
            }
            finally {
                // Runs on success and on error. The package is passed to the helper's release
                // routine even when no case created it and it is still null.
                object comObject = oCreationPackage;
                _calsaZo.ReleaseComObject(ref comObject, false);
            }
        }

        /// <summary>
        /// Setup the Users Keys
        /// </summary>
        /// <param name="metadataChanges">if set to <c>true</c> [metadata changes].</param>
        public override void SetupKeys(ref bool metadataChanges) {
            // The base call comes first. The key block below also runs when SetupFields calls this
            // method after adding its fields.
            base.SetupKeys(ref metadataChanges);
            bool hasError = false;
            try {
                List<string> keyFields;

                // The security helper needs _calsaZo, so this assumes SetupTables or
                // SetupMenuItems has already created the common helper.
                if (_calralorSecurity == null) {
                    // Security helper is created on first use. The same block appears in
                    // SetupFields, SetupTables, SetupUDO and SetupUserPermissionTree, so whichever
                    // runs first builds it.
                    SAPbobsCOM.Company company = SboCompany;
                    SAPbouiCOM.Application application = SboApplication;
                    CalsaZo.CALRALOR_Security newSecurity = new CalsaZo.CALRALOR_Security(ref _calsaZo, ref company, ref application);
                    SboApplication = application;
                    SboCompany = company;
                    _calralorSecurity = newSecurity;
                }

                //only manager can setup
                if (SboCompany.UserName != "manager") return;

                // Key creation is gated by the _keysAdded flag. Only the "manager" user, checked
                // just above, reaches this point.
                if (!_keysAdded) {
                    hasError = true;
                    // Key names repeat across tables. IX_CALRALOR_01 is used on several tables, so
                    // names are unique only within one table. The field order in each list is the
                    // order of the key's columns.
                    keyFields = new List<string>(new string[] { "ItemCode", "DemPri", "DemDate", "DemDocEntry", "DemLineNum" });
                    // A false return from AddUserKey sets hasError but does not stop the sequence,
                    // so later keys are still attempted.
                    if (!_calsaZo.AddUserKey("IX_CALRALOR_01", "LBSIPEGD", false, ref keyFields)) hasError = true;
                    keyFields = new List<string>(new string[] { "ItemCode", "SupDue", "SupDocEntry", "SupLineNum" });
                    if (!_calsaZo.AddUserKey("IX_CALRALOR_01", "LBSIPEGS", false, ref keyFields)) hasError = true;
                    // LBSIPEGS gets a second key led by SupType, for lookups by supply type before
                    // item.
                    keyFields = new List<string>(new string[] { "SupType", "ItemCode" });
                    if (!_calsaZo.AddUserKey("IX_CALRALOR_02", "LBSIPEGS", false, ref keyFields)) hasError = true;
                    keyFields = new List<string>(new string[] { "ItemCode", "SupType", "SupDocNum", "SupLineNum" });
                    if (!_calsaZo.AddUserKey("IX_CALRALOR_01", "LBSIPEGR", false, ref keyFields)) hasError = true;
                    keyFields = new List<string>(new string[] { "ItemCode", "DemDue", "DemType", "DemDocNum", "DemLineNum" });
                    if (!_calsaZo.AddUserKey("IX_CALRALOR_02", "LBSIPEGR", false, ref keyFields)) hasError = true;
                    // LBSIPEGO carries five keys, IX_CALRALOR_01 to 05. They combine item, vendor,
                    // supply type, order-by date and due date in different leading orders.
                    keyFields = new List<string>(new string[] { "ItemCode", "DueDate" });
                    if (!_calsaZo.AddUserKey("IX_CALRALOR_01", "LBSIPEGO", false, ref keyFields)) hasError = true;
                    keyFields = new List<string>(new string[] { "CardCode", "ItemCode", "DueDate" });
                    if (!_calsaZo.AddUserKey("IX_CALRALOR_02", "LBSIPEGO", false, ref keyFields)) hasError = true;
                    keyFields = new List<string>(new string[] { "CardCode", "SupType", "ItemCode", "OrderByDate", "DueDate" });
                    if (!_calsaZo.AddUserKey("IX_CALRALOR_03", "LBSIPEGO", false, ref keyFields)) hasError = true;
                    keyFields = new List<string>(new string[] { "ItemCode", "OrderByDate", "DueDate", "SupType" });
                    if (!_calsaZo.AddUserKey("IX_CALRALOR_04", "LBSIPEGO", false, ref keyFields)) hasError = true;
                    keyFields = new List<string>(new string[] { "OrderByDate", "ItemCode", "DueDate", "SupType" });
                    if (!_calsaZo.AddUserKey("IX_CALRALOR_05", "LBSIPEGO", false, ref keyFields)) hasError = true;
                    // The projected-availability table LBSIMATLPA has a single key on item and
                    // warehouse.
                    keyFields = new List<string>(new string[] { "ItemCode", "WhsCode" });
                    if (!_calsaZo.AddUserKey("IX_CALRALOR_01", "LBSIMATLPA", false, ref keyFields)) hasError = true;
                    _keysAdded = !hasError;
                }
            }
            catch (Exception ex) {
                _calsaZo.HandleException(string.Format("{0}.{1}", this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name), ex);
            }
        }

        private bool CreateDefaultDataParams() {
            bool rtnVal;
            // First warehouse priority. It rises by one per warehouse, in WhsCode order.
            int LastPriority = 1;
            SAPbobsCOM.Recordset oRecordSet_Read = null;
            SAPbobsCOM.Recordset oRecordSet_Write = null;
            try {
                // Two recordsets: one reads while the other writes, so the read cursor over OWHS
                // is not replaced by the procedure calls inside the loop.
                oRecordSet_Read = (SAPbobsCOM.Recordset)(SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.BoRecordset));
                oRecordSet_Write = (SAPbobsCOM.Recordset)(SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.BoRecordset));
                // Any row in @LBSIPEGP counts as existing parameters, and then nothing in this
                // method is inserted.
                string strSql = "SELECT Code FROM dbo.[@LBSIPEGP] with (nolock)";
                oRecordSet_Read.DoQuery(strSql);
                if (oRecordSet_Read.EoF) {
                    // The single default row uses Code 1 and Name 1. Values are positional against
                    // the column list: for example U_POPri gets 1, U_QUPri 0, U_PODaysSupply and
                    // U_ProdDaysSupply 7, U_PODelayDays 7, U_ProdExpediteDays 10, U_FcstConAfter
                    // 30, and U_RndUpPlanSup, U_ProjAvail and U_PlanByWhs 'Y'. Columns left out of
                    // the list get the table defaults.
                    strSql = "INSERT INTO dbo.[@LBSIPEGP] WITH (ROWLOCK) (Code, [Name], U_POPri, U_SOPri, U_QUPri, U_ProdOPri, U_ProdCPri, U_FcstPri, U_ReqPri, U_PODaysSupply, U_ProdDaysSupply, " +
                        " U_POExpediteDays, U_PODelayDays, U_ProdExpediteDays, U_ProdDelayDays, U_FcstConBefore, U_FcstConAfter, U_SSPri, U_AllocInvThruDays, " +
                        " U_XfrOPri, U_ToDaysSupply, U_ApRsInvPri, U_ArRsInvPri, U_RndUpPlanSup, U_ProjAvail, U_NumMthsAvg,  " +
                        " U_DockToStockDays, U_PlanByWhs) " +
                        "VALUES(1, 1, 1, 1, 0, 1, 1, 1, 1, 7, 7, " +
                        "       5, 7, 10, 15, 10, 30, 3, 30, " +
                        "       1, 7, 1, 1, 'Y', 'Y', 3, " +
                        "       1, 'Y')";
                    oRecordSet_Write.DoQuery(strSql);
                    // The warehouse check is nested inside the empty-parameters branch, so
                    // warehouse priorities are seeded only when the parameter row is seeded in the
                    // same call.
                    strSql = "SELECT Code from dbo.[@LBSIPEGW] with (nolock)";
                    oRecordSet_Read.DoQuery(strSql);
                    if (oRecordSet_Read.EoF) {
                        // Ordering by WhsCode fixes the priorities. For example, warehouses 01, 02
                        // and 05 get priorities 1, 2 and 3. An empty OWHS leaves the loop
                        // unentered and @LBSIPEGW empty.
                        strSql = "SELECT WhsCode FROM dbo.OWHS with (nolock) ORDER BY WhsCode";
                        oRecordSet_Read.DoQuery(strSql);
                        while (!oRecordSet_Read.EoF) {
                            string strText = "Add";
                            // "F0" on an int yields its plain digits, so priority 2 becomes the
                            // text "2".
                            string strNum = LastPriority.ToString("F0");
                            // CALRALOR_MaintainMatlPlanWhs is installed by SetupScripts, which
                            // SetupFields runs just before this method. It receives the warehouse
                            // code (quotes doubled), the priority, the action "Add" and the
                            // priority text.
                            strSql = "Exec CALRALOR_MaintainMatlPlanWhs '" + oRecordSet_Read.Fields.Item("WhsCode").Value.ToString().Replace("'", "''") + "', " +
                                LastPriority + ", '" + strText + "', '" + strNum + "'";
                            oRecordSet_Write.DoQuery(strSql);
                            // Increment and MoveNext go together, so each warehouse row is called
                            // once with a distinct priority.
                            LastPriority += 1;
                            oRecordSet_Read.MoveNext();
                        }
                    }
                }
                // Reached whether or not any row was inserted.
                rtnVal = true;
            }
            catch (Exception ex) {
                _calsaZo.HandleException(string.Format("{0}.{1}", this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name), ex);
                rtnVal = false;
            }
            finally {
                // Both recordsets are released whether the method succeeded or failed. The write
                // recordset is released last, with true as the second argument.
                object comObject = oRecordSet_Read;
                _calsaZo.ReleaseComObject(ref comObject, false);
                comObject = oRecordSet_Write;
                _calsaZo.ReleaseComObject(ref comObject, true);
            }
            return rtnVal;
        }

        /// <summary>
        /// Setup the Language Files
        /// </summary>
        public override void SetupLanguage() {
            base.SetupLanguage();
        }

        /// <summary>
        /// Setup the Field Data
        /// </summary>
        /// <param name="metadataChanges">if set to <c>true</c> [metadata changes].</param>
        public override void SetupFields(ref bool metadataChanges) {
            // The base call comes first. Unlike SetupTables, this method uses _calsaZo without
            // creating it, so SetupTables, SetupUDO or SetupMenuItems must already have built the
            // helper.
            base.SetupFields(ref metadataChanges);
            bool hasError = false;
            // One valid-values list is reused for every combo-style field. It is cleared and
            // refilled before each group, so its contents at each call decide that field's
            // choices.
            List<CalsaZo.CalsaZo.CALRALOR_ValidValue> cboVV = new List<CalsaZo.CalsaZo.CALRALOR_ValidValue>();
            try {                
                // Creating the security helper here needs _calsaZo to be non-null, and it is built
                // before the manager check just below.
                if (_calralorSecurity == null) {
                    SAPbobsCOM.Company company = SboCompany;
                    SAPbouiCOM.Application application = SboApplication;
                    CalsaZo.CALRALOR_Security newSecurity = new CalsaZo.CALRALOR_Security(ref _calsaZo, ref company, ref application);
                    SboApplication = application;
                    SboCompany = company;
                    _calralorSecurity = newSecurity;
                }

                //only manager can setup
                if(SboCompany.UserName != "manager") return;

                // Arguments are table name (with the @ prefix for user tables, as in the SQL
                // elsewhere), field name, description, type and size. Optional arguments follow
                // for subtype, linked table, valid values and default. Each failure sets hasError
                // and the sequence carries on, so one bad field does not stop the rest.
                if (!_calsaZo.AddFieldToTable("@LBSIPEGD", "ItemCode", "Item", SAPbobsCOM.BoFieldTypes.db_Alpha, 20))
                    hasError = true;
                if (!_calsaZo.AddFieldToTable("@LBSIPEGD", "DemType", "Demand Type", SAPbobsCOM.BoFieldTypes.db_Alpha, 10))
                    hasError = true;
                if (!_calsaZo.AddFieldToTable("@LBSIPEGD", "DemWhsCode", "Demand Whse Code", SAPbobsCOM.BoFieldTypes.db_Alpha, 10))
                    hasError = true;
                if (!_calsaZo.AddFieldToTable("@LBSIPEGD", "PegMsg", "Msg Text", SAPbobsCOM.BoFieldTypes.db_Alpha, 100))
                    hasError = true;
                if (!_calsaZo.AddFieldToTable("@LBSIPEGD", "PegCode", "Msg Code", SAPbobsCOM.BoFieldTypes.db_Alpha, 10))
                    hasError = true;
                if (!_calsaZo.AddFieldToTable("@LBSIPEGD", "PegDate", "Pegging Date", SAPbobsCOM.BoFieldTypes.db_Date, 10))
                    hasError = true;
                // Object id is numeric with size 3. Demand priority just below uses size 1, and
                // the document number and line fields use 10.
                if (!_calsaZo.AddFieldToTable("@LBSIPEGD", "DemObjId", "Demand Object ID", SAPbobsCOM.BoFieldTypes.db_Numeric, 3))
                    hasError = true;
                if (!_calsaZo.AddFieldToTable("@LBSIPEGD", "DemPri", "Demand Priority", SAPbobsCOM.BoFieldTypes.db_Numeric, 1))
                    hasError = true;
                // Quantities are float fields with the st_Quantity subtype, which the later PEGR,
                // PEGS, MATLPA and system-table quantity fields also use.
                if (!_calsaZo.AddFieldToTable("@LBSIPEGD", "DemQtyPeg", "Demand Qty Pegged", SAPbobsCOM.BoFieldTypes.db_Float, 20, SAPbobsCOM.BoFldSubTypes.st_Quantity))
                    hasError = true;
                if (!_calsaZo.AddFieldToTable("@LBSIPEGD", "DemDocNum", "Demand Doc Num", SAPbobsCOM.BoFieldTypes.db_Numeric, 10))
                    hasError = true;
                if (!_calsaZo.AddFieldToTable("@LBSIPEGD", "DemLineNum", "Demand Line Num", SAPbobsCOM.BoFieldTypes.db_Numeric, 10))
                    hasError = true;
                if (!_calsaZo.AddFieldToTable("@LBSIPEGD", "DemDocEntry", "Demand Doc Entry", SAPbobsCOM.BoFieldTypes.db_Numeric, 10))
                    hasError = true;
                if (!_calsaZo.AddFieldToTable("@LBSIPEGD", "DemQtyReq", "Demand Quantity Required", SAPbobsCOM.BoFieldTypes.db_Float, 20, SAPbobsCOM.BoFldSubTypes.st_Quantity))
                    hasError = true;
                if (!_calsaZo.AddFieldToTable("@LBSIPEGD", "DemDate", "Demand Date", SAPbobsCOM.BoFieldTypes.db_Date, 20))
                    hasError = true;
                if (!_calsaZo.AddFieldToTable("@LBSIPEGD", "FCQ", "Forecast Consumption Qty", SAPbobsCOM.BoFieldTypes.db_Float, 20, SAPbobsCOM.BoFldSubTypes.st_Quantity))
                    hasError = true;
                if (!_calsaZo.AddFieldToTable("@LBSIPEGD", "DemLvl", "Demand Level", SAPbobsCOM.BoFieldTypes.db_Numeric, 10))
                    hasError = true;
                if (!_calsaZo.AddFieldToTable("@LBSIPEGD", "DemParItem", "Demand Parent Item", SAPbobsCOM.BoFieldTypes.db_Alpha, 20))
                    hasError = true;
                if (!_calsaZo.AddFieldToTable("@LBSIPEGD", "DemOrdDate", "Demand Order Date", SAPbobsCOM.BoFieldTypes.db_Date, 20))
                    hasError = true;
                if (!_calsaZo.AddFieldToTable("@LBSIPEGD", "DemActQty", "Actual Qty Demanded", SAPbobsCOM.BoFieldTypes.db_Float, 20, SAPbobsCOM.BoFldSubTypes.st_Quantity))
                    hasError = true;
                if (!_calsaZo.AddFieldToTable("@LBSIPEGD", "DemParDocNum", "Demand Parent Doc #", SAPbobsCOM.BoFieldTypes.db_Numeric, 10))
                    hasError = true;
                if (!_calsaZo.AddFieldToTable("@LBSIPEGD", "DemParDocEntry", "Demand Parent Doc Entry", SAPbobsCOM.BoFieldTypes.db_Numeric, 10))
                    hasError = true;
                if (!_calsaZo.AddFieldToTable("@LBSIPEGD", "DemParType", "Demand Parent Type", SAPbobsCOM.BoFieldTypes.db_Alpha, 10))
                    hasError = true;

                // Fields for @LBSIPEGO, which SetupKeys indexes by item, vendor, supply type and
                // dates.
                if (!_calsaZo.AddFieldToTable("@LBSIPEGO", "SupType", "Supply Type", SAPbobsCOM.BoFieldTypes.db_Alpha, 10))
                    hasError = true;
                if (!_calsaZo.AddFieldToTable("@LBSIPEGO", "SupWhs", "Whs", SAPbobsCOM.BoFieldTypes.db_Alpha, 10))
                    hasError = true;
                if (!_calsaZo.AddFieldToTable("@LBSIPEGO", "CardCode", "Vendor", SAPbobsCOM.BoFieldTypes.db_Alpha, 15))
                    hasError = true;
                if (!_calsaZo.AddFieldToTable("@LBSIPEGO", "ItemCode", "Item", SAPbobsCOM.BoFieldTypes.db_Alpha, 20))
                    hasError = true;
                if (!_calsaZo.AddFieldToTable("@LBSIPEGO", "QtyReq", "Qty Required", SAPbobsCOM.BoFieldTypes.db_Float, 20, SAPbobsCOM.BoFldSubTypes.st_Quantity))
                    hasError = true;
                if (!_calsaZo.AddFieldToTable("@LBSIPEGO", "DueDate", "Due Date", SAPbobsCOM.BoFieldTypes.db_Date, 20))
                    hasError = true;
                if (!_calsaZo.AddFieldToTable("@LBSIPEGO", "OrderDate", "Order Date", SAPbobsCOM.BoFieldTypes.db_Date, 20))
                    hasError = true;
                if (!_calsaZo.AddFieldToTable("@LBSIPEGO", "DocNum", "Doc Num", SAPbobsCOM.BoFieldTypes.db_Numeric, 10))
                    hasError = true;
                if (!_calsaZo.AddFieldToTable("@LBSIPEGO", "LineNum", "Line Num", SAPbobsCOM.BoFieldTypes.db_Numeric, 10))
                    hasError = true;
                if (!_calsaZo.AddFieldToTable("@LBSIPEGO", "OrderUser", "Order User", SAPbobsCOM.BoFieldTypes.db_Alpha, 10))
                    hasError = true;
                if (!_calsaZo.AddFieldToTable("@LBSIPEGO", "OrderByDate", "Order By Date", SAPbobsCOM.BoFieldTypes.db_Date, 20))
                    hasError = true;
                if (!_calsaZo.AddFieldToTable("@LBSIPEGO", "OrdrMulti", "Order Multiple", SAPbobsCOM.BoFieldTypes.db_Float, 20, SAPbobsCOM.BoFldSubTypes.st_Quantity))
                    hasError = true;
                // Y/N choice list for UseMinOrdQty, defaulting to "N". It is rebuilt before each
                // such field although the contents are the same.
                cboVV.Clear();
                cboVV.Add(new CalsaZo.CalsaZo.CALRALOR_ValidValue("Y", "Yes"));
                cboVV.Add(new CalsaZo.CalsaZo.CALRALOR_ValidValue("N", "No"));
                // The empty string is the linked-table argument, cboVV the valid values and "N"
                // the default. Size 1 fits the one-letter codes.
                if (!_calsaZo.AddFieldToTable("@LBSIPEGO", "UseMinOrdQty", "Use Min Order Qty", SAPbobsCOM.BoFieldTypes.db_Alpha, 1, SAPbobsCOM.BoFldSubTypes.st_None,
                    "", cboVV, "N")) hasError = true;
                if (!_calsaZo.AddFieldToTable("@LBSIPEGO", "MinOrdrQty", "Minimum Order Quantity", SAPbobsCOM.BoFieldTypes.db_Float, 20, SAPbobsCOM.BoFldSubTypes.st_Quantity))
                    hasError = true;
                if (!_calsaZo.AddFieldToTable("@LBSIPEGO", "AvgUsage", "Average Usage", SAPbobsCOM.BoFieldTypes.db_Float, 20, SAPbobsCOM.BoFldSubTypes.st_Quantity))
                    hasError = true;
                cboVV.Clear();
                cboVV.Add(new CalsaZo.CalsaZo.CALRALOR_ValidValue("Y", "Yes"));
                cboVV.Add(new CalsaZo.CalsaZo.CALRALOR_ValidValue("N", "No"));
                if (!_calsaZo.AddFieldToTable("@LBSIPEGO", "UsePrefSup", "Use Prefered Suppliers", SAPbobsCOM.BoFieldTypes.db_Alpha, 1, SAPbobsCOM.BoFldSubTypes.st_None,
                    "", cboVV, "N")) hasError = true;
                if (!_calsaZo.AddFieldToTable("@LBSIPEGO", "SourceWhs", "Source Warehouse", SAPbobsCOM.BoFieldTypes.db_Alpha, 8))
                    hasError = true;
                cboVV.Clear();
                cboVV.Add(new CalsaZo.CalsaZo.CALRALOR_ValidValue("Y", "Yes"));
                cboVV.Add(new CalsaZo.CalsaZo.CALRALOR_ValidValue("N", "No"));
                if (!_calsaZo.AddFieldToTable("@LBSIPEGO", "UseOrdrMulti", "Use Order Mult Qty", SAPbobsCOM.BoFieldTypes.db_Alpha, 1, SAPbobsCOM.BoFldSubTypes.st_None,
                    "", cboVV, "N")) hasError = true;
                if (!_calsaZo.AddFieldToTable("@LBSIPEGO", "Project", "Project", SAPbobsCOM.BoFieldTypes.db_Alpha, 20)) hasError = false;

                // Fields of the single parameter row seeded by CreateDefaultDataParams. The column
                // names in its INSERT must exist here first, which is why the default data is
                // created only after this method adds the fields.
                if (!_calsaZo.AddFieldToTable("@LBSIPEGP", "FcstCode", "Default Forecast Code", SAPbobsCOM.BoFieldTypes.db_Alpha, 16))
                    hasError = true;
                if (!_calsaZo.AddFieldToTable("@LBSIPEGP", "POPri", "Purch Order Priority", SAPbobsCOM.BoFieldTypes.db_Numeric, 10))
                    hasError = true;
                if (!_calsaZo.AddFieldToTable("@LBSIPEGP", "SOPri", "Sales Order Priority", SAPbobsCOM.BoFieldTypes.db_Numeric, 10))
                    hasError = true;
                if (!_calsaZo.AddFieldToTable("@LBSIPEGP", "QUPri", "Quote Priority", SAPbobsCOM.BoFieldTypes.db_Numeric, 10))
                    hasError = true;
                if (!_calsaZo.AddFieldToTable("@LBSIPEGP", "ProdOPri", "Prod Order Priority", SAPbobsCOM.BoFieldTypes.db_Numeric, 10))
                    hasError = true;
                if (!_calsaZo.AddFieldToTable("@LBSIPEGP", "ProdCPri", "Prod Comp Priority", SAPbobsCOM.BoFieldTypes.db_Numeric, 10))
                    hasError = true;
                if (!_calsaZo.AddFieldToTable("@LBSIPEGP", "FcstPri", "Forecast Priority", SAPbobsCOM.BoFieldTypes.db_Numeric, 10))
                    hasError = true;
                if (!_calsaZo.AddFieldToTable("@LBSIPEGP", "ReqPri", "Requisition Priority", SAPbobsCOM.BoFieldTypes.db_Numeric, 10))
                    hasError = true;
                if (!_calsaZo.AddFieldToTable("@LBSIPEGP", "XfrOPri", "Transfer Order Priority", SAPbobsCOM.BoFieldTypes.db_Numeric, 10))
                    hasError = true;
                if (!_calsaZo.AddFieldToTable("@LBSIPEGP", "ApRsInvPri", "A/P Reserve Inv Priority", SAPbobsCOM.BoFieldTypes.db_Numeric, 10))
                    hasError = true;
                if (!_calsaZo.AddFieldToTable("@LBSIPEGP", "ArRsInvPri", "A/R Reserve Inv Priority", SAPbobsCOM.BoFieldTypes.db_Numeric, 10))
                    hasError = true;
                if (!_calsaZo.AddFieldToTable("@LBSIPEGP", "PODaysSupply", "PO Days Supply", SAPbobsCOM.BoFieldTypes.db_Numeric, 10))
                    hasError = true;
                if (!_calsaZo.AddFieldToTable("@LBSIPEGP", "ProdDaysSupply", "Prod Days Supply", SAPbobsCOM.BoFieldTypes.db_Numeric, 10))
                    hasError = true;
                if (!_calsaZo.AddFieldToTable("@LBSIPEGP", "ToDaysSupply", "Transfer Order Days Supply", SAPbobsCOM.BoFieldTypes.db_Numeric, 10))
                    hasError = true;
                if (!_calsaZo.AddFieldToTable("@LBSIPEGP", "POExpediteDays", "PO Expedite Days", SAPbobsCOM.BoFieldTypes.db_Numeric, 10))
                    hasError = true;
                if (!_calsaZo.AddFieldToTable("@LBSIPEGP", "PODelayDays", "PO Delay Days", SAPbobsCOM.BoFieldTypes.db_Numeric, 10))
                    hasError = true;
                if (!_calsaZo.AddFieldToTable("@LBSIPEGP", "ProdExpediteDays", "Prod Expedite Days", SAPbobsCOM.BoFieldTypes.db_Numeric, 10))
                    hasError = true;
                if (!_calsaZo.AddFieldToTable("@LBSIPEGP", "ProdDelayDays", "Prod Delay Days", SAPbobsCOM.BoFieldTypes.db_Numeric, 10))
                    hasError = true;
                if (!_calsaZo.AddFieldToTable("@LBSIPEGP", "FcstConBefore", "Forecast Consume Before Days", SAPbobsCOM.BoFieldTypes.db_Numeric, 10))
                    hasError = true;
                if (!_calsaZo.AddFieldToTable("@LBSIPEGP", "FcstConAfter", "Forecast Consume After Days", SAPbobsCOM.BoFieldTypes.db_Numeric, 10))
                    hasError = true;
                if (!_calsaZo.AddFieldToTable("@LBSIPEGP", "SSPri", "Safety Stock Priority", SAPbobsCOM.BoFieldTypes.db_Numeric, 10))
                    hasError = true;
                if (!_calsaZo.AddFieldToTable("@LBSIPEGP", "AllocInvThruDays", "Allocate Inv Through Days", SAPbobsCOM.BoFieldTypes.db_Numeric, 10))
                    hasError = true;
                if (!_calsaZo.AddFieldToTable("@LBSIPEGP", "DockToStockDays", "Dock To Stock Lead Days", SAPbobsCOM.BoFieldTypes.db_Numeric, 10))
                    hasError = true;
                // This Y/N list is shared by the next ten flags, from PlanByWhs through
                // MsgMultSup, since it is not cleared between them.
                cboVV.Clear();
                cboVV.Add(new CalsaZo.CalsaZo.CALRALOR_ValidValue("Y", "Yes"));
                cboVV.Add(new CalsaZo.CalsaZo.CALRALOR_ValidValue("N", "No"));
                if (!_calsaZo.AddFieldToTable("@LBSIPEGP", "PlanByWhs", "Plan By Warehouse", SAPbobsCOM.BoFieldTypes.db_Alpha, 1, SAPbobsCOM.BoFldSubTypes.st_None,
                    "", cboVV, "N")) hasError = true;
                // Same list and "N" default as PlanByWhs. Changing the choices for one of these
                // flags means rebuilding cboVV before that call.
                if (!_calsaZo.AddFieldToTable("@LBSIPEGP", "CmbPoQtyForDisc", "Combine PO Qty for Discount", SAPbobsCOM.BoFieldTypes.db_Alpha, 1, SAPbobsCOM.BoFldSubTypes.st_None,
                   "", cboVV, "N")) hasError = true;
                if (!_calsaZo.AddFieldToTable("@LBSIPEGP", "RndUpPlanSup", "Round Up Planned Supply", SAPbobsCOM.BoFieldTypes.db_Alpha, 1, SAPbobsCOM.BoFldSubTypes.st_None,
                    "", cboVV, "N")) hasError = true;
                if (!_calsaZo.AddFieldToTable("@LBSIPEGP", "PoUseCalendar", "PO Use SAP Calendar", SAPbobsCOM.BoFieldTypes.db_Alpha, 1, SAPbobsCOM.BoFldSubTypes.st_None,
                    "", cboVV, "N")) hasError = true;
                if (!_calsaZo.AddFieldToTable("@LBSIPEGP", "ProdUseCalendar", "Prod Use SAP Calendar", SAPbobsCOM.BoFieldTypes.db_Alpha, 1, SAPbobsCOM.BoFldSubTypes.st_None,
                    "", cboVV, "N")) hasError = true;
                if (!_calsaZo.AddFieldToTable("@LBSIPEGP", "ProjAvail", "Update Projected Avail Data?", SAPbobsCOM.BoFieldTypes.db_Alpha, 1, SAPbobsCOM.BoFldSubTypes.st_None,
                    "", cboVV, "N")) hasError = true;
                if (!_calsaZo.AddFieldToTable("@LBSIPEGP", "MsgDifWhs", "Create Msg:Sup Whse<>Dem Whse?", SAPbobsCOM.BoFieldTypes.db_Alpha, 1, SAPbobsCOM.BoFldSubTypes.st_None,
                    "", cboVV, "N")) hasError = true;
                if (!_calsaZo.AddFieldToTable("@LBSIPEGP", "MsgEOQ", "Create Msg:Qty < EOQ?", SAPbobsCOM.BoFieldTypes.db_Alpha, 1, SAPbobsCOM.BoFldSubTypes.st_None,
                    "", cboVV, "N")) hasError = true;
                if (!_calsaZo.AddFieldToTable("@LBSIPEGP", "MsgOMIN", "Create Msg:Qty < Order Min?", SAPbobsCOM.BoFieldTypes.db_Alpha, 1, SAPbobsCOM.BoFldSubTypes.st_None,
                    "", cboVV, "N")) hasError = true;
                if (!_calsaZo.AddFieldToTable("@LBSIPEGP", "MsgMultSup", "Create Mult Msgs per Supply?", SAPbobsCOM.BoFieldTypes.db_Alpha, 1, SAPbobsCOM.BoFldSubTypes.st_None,
                    "", cboVV, "N")) hasError = true;

                // Production order supply type: P, R or A, defaulting to "A".
                cboVV.Clear();
                cboVV.Add(new CalsaZo.CalsaZo.CALRALOR_ValidValue("P", "Planned"));
                cboVV.Add(new CalsaZo.CalsaZo.CALRALOR_ValidValue("R", "Released"));
                cboVV.Add(new CalsaZo.CalsaZo.CALRALOR_ValidValue("A", "All"));
                if (!_calsaZo.AddFieldToTable("@LBSIPEGP", "PrdOrdSupType", "Prod Ord Supply Type", SAPbobsCOM.BoFieldTypes.db_Alpha, 1, SAPbobsCOM.BoFldSubTypes.st_None,
                    "", cboVV, "A")) hasError = true;

                // Component due date basis is one of S, D or O, defaulting to "D".
                cboVV.Clear();
                cboVV.Add(new CalsaZo.CalsaZo.CALRALOR_ValidValue("S", "Parent Start"));
                cboVV.Add(new CalsaZo.CalsaZo.CALRALOR_ValidValue("D", "Parent Due"));
                cboVV.Add(new CalsaZo.CalsaZo.CALRALOR_ValidValue("O", "Operation Start"));
                if (!_calsaZo.AddFieldToTable("@LBSIPEGP", "PrdOrdCParDue", "Component Due Date", SAPbobsCOM.BoFieldTypes.db_Alpha, 1, SAPbobsCOM.BoFldSubTypes.st_None,
                   "", cboVV, "D")) hasError = true;
                if (!_calsaZo.AddFieldToTable("@LBSIPEGP", "NumMthsAvg", "Number of Avg Usage Months", SAPbobsCOM.BoFieldTypes.db_Numeric, 10))
                    hasError = true;

                cboVV.Clear();
                cboVV.Add(new CalsaZo.CalsaZo.CALRALOR_ValidValue("Y", "Yes"));
                cboVV.Add(new CalsaZo.CalsaZo.CALRALOR_ValidValue("N", "No"));
                if (!_calsaZo.AddFieldToTable("@LBSIPEGP", "OrdRecUsePlan", "Ord Rec - Use Planner", SAPbobsCOM.BoFieldTypes.db_Alpha, 1, SAPbobsCOM.BoFldSubTypes.st_None,
                   "", cboVV, "N")) hasError = true;
                if (!_calsaZo.AddFieldToTable("@LBSIPEGP", "OrdRecNumDays", "Ord Rec - Number Days", SAPbobsCOM.BoFieldTypes.db_Numeric, 10)) hasError = true;
                cboVV.Clear();
                cboVV.Add(new CalsaZo.CalsaZo.CALRALOR_ValidValue("Y", "Yes"));
                cboVV.Add(new CalsaZo.CalsaZo.CALRALOR_ValidValue("N", "No"));
                if (!_calsaZo.AddFieldToTable("@LBSIPEGP", "OrdRecUseDWhs", "Ord Rec - Use Dflt Whs", SAPbobsCOM.BoFieldTypes.db_Alpha, 1, SAPbobsCOM.BoFldSubTypes.st_None,
                   "", cboVV, "N")) hasError = true;
                // Item warehouse and item master filter fields hold up to 30 characters of text
                // each.
                if (!_calsaZo.AddFieldToTable("@LBSIPEGP", "OitwFltFld", "Ord Rec - Item Whs Filter Fld", SAPbobsCOM.BoFieldTypes.db_Alpha, 30)) hasError = true;
                if (!_calsaZo.AddFieldToTable("@LBSIPEGP", "OitmFltFld", "Ord Rec - Item Mst Filter Fld", SAPbobsCOM.BoFieldTypes.db_Alpha, 30)) hasError = true;
                if (!_calsaZo.AddFieldToTable("@LBSIPEGP", "FcstAsOf", "Forecast As Of", SAPbobsCOM.BoFieldTypes.db_Date, 20)) hasError = true;
                cboVV.Clear();
                cboVV.Add(new CalsaZo.CalsaZo.CALRALOR_ValidValue("E", "Doc Date"));
                cboVV.Add(new CalsaZo.CalsaZo.CALRALOR_ValidValue("D", "Due Date"));
                if (!_calsaZo.AddFieldToTable("@LBSIPEGP", "FcstConBy", "Forecast Consume By", SAPbobsCOM.BoFieldTypes.db_Alpha, 1, SAPbobsCOM.BoFldSubTypes.st_None, "", cboVV, "E"))
                    hasError = true;
                cboVV.Clear();
                cboVV.Add(new CalsaZo.CalsaZo.CALRALOR_ValidValue("S", "Safety Stock"));
                cboVV.Add(new CalsaZo.CalsaZo.CALRALOR_ValidValue("M", "Inv. Minimum"));
                if (!_calsaZo.AddFieldToTable("@LBSIPEGP", "UseSsMin", "Use Safety Stock or Inv. Min.", SAPbobsCOM.BoFieldTypes.db_Alpha, 1, SAPbobsCOM.BoFldSubTypes.st_None,
                   "", cboVV, "S")) hasError = true;
                // Last-generation start and end are kept as date fields, each paired with a
                // db_Date field of subtype st_Time for the time of day.
                if (!_calsaZo.AddFieldToTable("@LBSIPEGP", "LastGenStDate", "Last Generation Start Date", SAPbobsCOM.BoFieldTypes.db_Date, 20)) hasError = true;
                // A db_Date field with subtype st_Time.
                if (!_calsaZo.AddFieldToTable("@LBSIPEGP", "LastGenStTime", "Last Generation Start Time", SAPbobsCOM.BoFieldTypes.db_Date, 20, SAPbobsCOM.BoFldSubTypes.st_Time)) hasError = true;
                if (!_calsaZo.AddFieldToTable("@LBSIPEGP", "LastGenEndDate", "Last Generation End Date", SAPbobsCOM.BoFieldTypes.db_Date, 20)) hasError = true;
                if (!_calsaZo.AddFieldToTable("@LBSIPEGP", "LastGenEndTime", "Last Generation End Time", SAPbobsCOM.BoFieldTypes.db_Date, 20, SAPbobsCOM.BoFldSubTypes.st_Time)) hasError = true;
                // Last generation user is numeric, not text.
                if (!_calsaZo.AddFieldToTable("@LBSIPEGP", "LastGenUser", "Last Generation User", SAPbobsCOM.BoFieldTypes.db_Numeric, 10)) hasError = true;
                if (!_calsaZo.AddFieldToTable("@LBSIPEGP", "MaxPoLines", "Max PO Lines", SAPbobsCOM.BoFieldTypes.db_Numeric, 10)) hasError = true;
                if (!_calsaZo.AddFieldToTable("@LBSIPEGP", "MaxTorLines", "Max Transfer Order Req Lines", SAPbobsCOM.BoFieldTypes.db_Numeric, 10)) hasError = true;
                if (!_calsaZo.AddFieldToTable("@LBSIPEGP", "NumFcstMthSplt", "Num Months to Split Forecast", SAPbobsCOM.BoFieldTypes.db_Numeric, 10)) hasError = true;
                // The pre- and post-generation script fields are alpha with size 254, the largest
                // alpha size used in this method.
                if (!_calsaZo.AddFieldToTable("@LBSIPEGP", "GenPreScript", "Pre Generation Script", SAPbobsCOM.BoFieldTypes.db_Alpha, 254)) hasError = true;
                if (!_calsaZo.AddFieldToTable("@LBSIPEGP", "GenPostScript", "Post Generation Script", SAPbobsCOM.BoFieldTypes.db_Alpha, 254)) hasError = true;

                cboVV.Clear();
                cboVV.Add(new CalsaZo.CalsaZo.CALRALOR_ValidValue("Y", "Yes"));
                cboVV.Add(new CalsaZo.CalsaZo.CALRALOR_ValidValue("N", "No"));
                // One field triple is added per user column, from 1 up to MAX_USER_COLS. Each name
                // is the prefix plus N, D or U plus the number, so x = 1 gives prefix+"N1",
                // prefix+"D1" and prefix+"U1". "F0" keeps the number free of separators.
                for (int x = 1; x <= CALRALOR_MatlPlanOrderRec.MAX_USER_COLS; x++) {
                    if (!_calsaZo.AddFieldToTable("@LBSIPEGP", CALRALOR_MatlPlanOrderRec.USER_COL_FLD_PREFIX + "N" + x.ToString("F0"), "Ord Rec - Field Name " + x.ToString("F0"), SAPbobsCOM.BoFieldTypes.db_Alpha, 30)) hasError = true;
                    if (!_calsaZo.AddFieldToTable("@LBSIPEGP", CALRALOR_MatlPlanOrderRec.USER_COL_FLD_PREFIX + "D" + x.ToString("F0"), "Ord Rec - Field Desc " + x.ToString("F0"), SAPbobsCOM.BoFieldTypes.db_Alpha, 50)) hasError = true;
                    if (!_calsaZo.AddFieldToTable("@LBSIPEGP", CALRALOR_MatlPlanOrderRec.USER_COL_FLD_PREFIX + "U" + x.ToString("F0"), "Ord Rec - Field Upd" + x.ToString("F0"), SAPbobsCOM.BoFieldTypes.db_Alpha, 1, SAPbobsCOM.BoFldSubTypes.st_None,
                        "", cboVV, "N")) hasError = false;
                }

                cboVV.Clear();
                cboVV.Add(new CalsaZo.CalsaZo.CALRALOR_ValidValue("Y", "Yes"));
                cboVV.Add(new CalsaZo.CalsaZo.CALRALOR_ValidValue("N", "No"));
                if (!_calsaZo.AddFieldToTable("@LBSIPEGP", "ProdCompAvail", "Set Prod Comp Avail?", SAPbobsCOM.BoFieldTypes.db_Alpha, 1, SAPbobsCOM.BoFldSubTypes.st_None,
                    "", cboVV, "Y")) hasError = true;

                // Run schedule with planning: N, B or A, defaulting to "N".
                cboVV.Clear();
                cboVV.Add(new CalsaZo.CalsaZo.CALRALOR_ValidValue("N", "None"));
                cboVV.Add(new CalsaZo.CalsaZo.CALRALOR_ValidValue("B", "Before"));
                cboVV.Add(new CalsaZo.CalsaZo.CALRALOR_ValidValue("A", "After"));
                if (!_calsaZo.AddFieldToTable("@LBSIPEGP", "RunSch", "Run Sched with Planning", SAPbobsCOM.BoFieldTypes.db_Alpha, 1, SAPbobsCOM.BoFldSubTypes.st_None,
                    "", cboVV, "N")) hasError = true;

                // Infinite or finite capacity, with "I" as the default in the SchDefCap call
                // below.
                cboVV.Clear();
                cboVV.Add(new CalsaZo.CalsaZo.CALRALOR_ValidValue("I", "Infinite"));
                cboVV.Add(new CalsaZo.CalsaZo.CALRALOR_ValidValue("F", "Finite"));

                if (!_calsaZo.AddFieldToTable("@LBSIPEGP", "SchDefCap", "Sched Default Capacity", SAPbobsCOM.BoFieldTypes.db_Alpha, 1, SAPbobsCOM.BoFldSubTypes.st_None,
                     "", cboVV, "I")) hasError = true;

                // Forward or backward scheduling, defaulting to "B".
                cboVV.Clear();
                cboVV.Add(new CalsaZo.CalsaZo.CALRALOR_ValidValue("F", "Forward"));
                cboVV.Add(new CalsaZo.CalsaZo.CALRALOR_ValidValue("B", "Backward"));
                if (!_calsaZo.AddFieldToTable("@LBSIPEGP", "SchDefMtd", "Sched Default Method", SAPbobsCOM.BoFieldTypes.db_Alpha, 1, SAPbobsCOM.BoFldSubTypes.st_None,
                    "", cboVV, "B")) hasError = true;

                cboVV.Clear();
                cboVV.Add(new CalsaZo.CalsaZo.CALRALOR_ValidValue("Y", "Yes"));
                cboVV.Add(new CalsaZo.CalsaZo.CALRALOR_ValidValue("N", "No"));
                if (!_calsaZo.AddFieldToTable("@LBSIPEGP", "SchDefAf", "Sched Default Auto Fwd", SAPbobsCOM.BoFieldTypes.db_Alpha, 1, SAPbobsCOM.BoFldSubTypes.st_None,
                    "", cboVV, "N")) hasError = true;
                if (!_calsaZo.AddFieldToTable("@LBSIPEGP", "OrdRecFrzCol", "Ord Rec Frozen Cols", SAPbobsCOM.BoFieldTypes.db_Numeric, 10)) hasError = false; 

                // @LBSIPEGR fields pair each demand with the supply pegged to it. Its two keys in
                // SetupKeys are led by supply and by demand respectively.
                if (!_calsaZo.AddFieldToTable("@LBSIPEGR", "ItemCode", "Item", SAPbobsCOM.BoFieldTypes.db_Alpha, 20))
                    hasError = true;
                if (!_calsaZo.AddFieldToTable("@LBSIPEGR", "DemType", "Demand Type", SAPbobsCOM.BoFieldTypes.db_Alpha, 10))
                    hasError = true;
                if (!_calsaZo.AddFieldToTable("@LBSIPEGR", "DemWhsCode", "Demand Whse Code", SAPbobsCOM.BoFieldTypes.db_Alpha, 10))
                    hasError = true;
                if (!_calsaZo.AddFieldToTable("@LBSIPEGR", "DemDue", "Demand Due Date", SAPbobsCOM.BoFieldTypes.db_Date, 20))
                    hasError = true;
                if (!_calsaZo.AddFieldToTable("@LBSIPEGR", "SupType", "Supply Type", SAPbobsCOM.BoFieldTypes.db_Alpha, 10))
                    hasError = true;
                if (!_calsaZo.AddFieldToTable("@LBSIPEGR", "SupWhsCode", "Supply Whse Code", SAPbobsCOM.BoFieldTypes.db_Alpha, 10))
                    hasError = true;
                if (!_calsaZo.AddFieldToTable("@LBSIPEGR", "SupDue", "Supply Due Date", SAPbobsCOM.BoFieldTypes.db_Date, 20))
                    hasError = true;
                if (!_calsaZo.AddFieldToTable("@LBSIPEGR", "PegMsg", "Msg Text", SAPbobsCOM.BoFieldTypes.db_Alpha, 100))
                    hasError = true;
                if (!_calsaZo.AddFieldToTable("@LBSIPEGR", "PegCode", "Msg Code", SAPbobsCOM.BoFieldTypes.db_Alpha, 10))
                    hasError = true;
                if (!_calsaZo.AddFieldToTable("@LBSIPEGR", "PegDate", "Pegging Date", SAPbobsCOM.BoFieldTypes.db_Date, 20))
                    hasError = true;
                if (!_calsaZo.AddFieldToTable("@LBSIPEGR", "DemObjId", "Demand Object ID", SAPbobsCOM.BoFieldTypes.db_Numeric, 3))
                    hasError = true;
                if (!_calsaZo.AddFieldToTable("@LBSIPEGR", "SupObjId", "Supply Object ID", SAPbobsCOM.BoFieldTypes.db_Numeric, 3))
                    hasError = true;
                if (!_calsaZo.AddFieldToTable("@LBSIPEGR", "SupPri", "Supply Priority", SAPbobsCOM.BoFieldTypes.db_Numeric, 1))
                    hasError = true;
                if (!_calsaZo.AddFieldToTable("@LBSIPEGR", "DemPri", "Demand Priority", SAPbobsCOM.BoFieldTypes.db_Numeric, 1))
                    hasError = true;
                if (!_calsaZo.AddFieldToTable("@LBSIPEGR", "DemQtyReq", "Demand Qty Required", SAPbobsCOM.BoFieldTypes.db_Float, 20, SAPbobsCOM.BoFldSubTypes.st_Quantity))
                    hasError = true;
                if (!_calsaZo.AddFieldToTable("@LBSIPEGR", "SupQtyPeg", "Supply Qty Pegged", SAPbobsCOM.BoFieldTypes.db_Float, 20, SAPbobsCOM.BoFldSubTypes.st_Quantity))
                    hasError = true;
                if (!_calsaZo.AddFieldToTable("@LBSIPEGR", "DemDocNum", "Demand Doc Num", SAPbobsCOM.BoFieldTypes.db_Numeric, 10))
                    hasError = true;
                if (!_calsaZo.AddFieldToTable("@LBSIPEGR", "DemLineNum", "Demand Line Num", SAPbobsCOM.BoFieldTypes.db_Numeric, 10))
                    hasError = true;
                if (!_calsaZo.AddFieldToTable("@LBSIPEGR", "DemDocEntry", "Demand Doc Entry", SAPbobsCOM.BoFieldTypes.db_Numeric, 10))
                    hasError = true;
                if (!_calsaZo.AddFieldToTable("@LBSIPEGR", "SupDocNum", "Supply Doc", SAPbobsCOM.BoFieldTypes.db_Numeric, 10))
                    hasError = true;
                if (!_calsaZo.AddFieldToTable("@LBSIPEGR", "SupLineNum", "Supply Line Num", SAPbobsCOM.BoFieldTypes.db_Numeric, 10))
                    hasError = true;
                if (!_calsaZo.AddFieldToTable("@LBSIPEGR", "SupDocEntry", "Supply Doc Entry", SAPbobsCOM.BoFieldTypes.db_Numeric, 10))
                    hasError = true;
                if (!_calsaZo.AddFieldToTable("@LBSIPEGR", "DemOrdDate", "Demand Order Date", SAPbobsCOM.BoFieldTypes.db_Date, 20))
                    hasError = true;
                if (!_calsaZo.AddFieldToTable("@LBSIPEGR", "DemActQty", "Actual Qty Demanded", SAPbobsCOM.BoFieldTypes.db_Float, 20, SAPbobsCOM.BoFldSubTypes.st_Quantity))
                    hasError = true;
                if (!_calsaZo.AddFieldToTable("@LBSIPEGR", "DemParItem", "Demand Parent Item", SAPbobsCOM.BoFieldTypes.db_Alpha, 20))
                    hasError = true;
                if (!_calsaZo.AddFieldToTable("@LBSIPEGR", "DemParType", "Demand Parent Type", SAPbobsCOM.BoFieldTypes.db_Alpha, 10))
                    hasError = true;
                if (!_calsaZo.AddFieldToTable("@LBSIPEGR", "DemParDocNum", "Demand Parent Doc #", SAPbobsCOM.BoFieldTypes.db_Numeric, 10))
                    hasError = true;
                if (!_calsaZo.AddFieldToTable("@LBSIPEGR", "DemParDocEntry", "Demand Parent Doc Entry", SAPbobsCOM.BoFieldTypes.db_Numeric, 10))
                    hasError = true;
                if (!_calsaZo.AddFieldToTable("@LBSIPEGR", "SupParItem", "Supply Parent Item", SAPbobsCOM.BoFieldTypes.db_Alpha, 20))
                    hasError = true;
                if (!_calsaZo.AddFieldToTable("@LBSIPEGR", "SupParType", "Supply Parent Type", SAPbobsCOM.BoFieldTypes.db_Alpha, 10))
                    hasError = true;
                if (!_calsaZo.AddFieldToTable("@LBSIPEGR", "SupParDocNum", "Supply Parent Doc #", SAPbobsCOM.BoFieldTypes.db_Numeric, 10))
                    hasError = true;
                if (!_calsaZo.AddFieldToTable("@LBSIPEGR", "SupParDocEntry", "Supply Parent Doc Entry", SAPbobsCOM.BoFieldTypes.db_Numeric, 10))
                    hasError = true;

                // @LBSIPEGS fields describe supplies, with parent item, type and document fields.
                if (!_calsaZo.AddFieldToTable("@LBSIPEGS", "ItemCode", "Item", SAPbobsCOM.BoFieldTypes.db_Alpha, 20))
                    hasError = true;
                if (!_calsaZo.AddFieldToTable("@LBSIPEGS", "SupType", "Supply Type", SAPbobsCOM.BoFieldTypes.db_Alpha, 10))
                    hasError = true;
                if (!_calsaZo.AddFieldToTable("@LBSIPEGS", "SupWhsCode", "Supply Whse Code", SAPbobsCOM.BoFieldTypes.db_Alpha, 10))
                    hasError = true;
                if (!_calsaZo.AddFieldToTable("@LBSIPEGS", "SupDue", "Supply Due Date", SAPbobsCOM.BoFieldTypes.db_Date, 20))
                    hasError = true;
                if (!_calsaZo.AddFieldToTable("@LBSIPEGS", "PegMsg", "Msg Text", SAPbobsCOM.BoFieldTypes.db_Alpha, 100))
                    hasError = true;
                if (!_calsaZo.AddFieldToTable("@LBSIPEGS", "PegCode", "Msg Code", SAPbobsCOM.BoFieldTypes.db_Alpha, 10))
                    hasError = true;
                if (!_calsaZo.AddFieldToTable("@LBSIPEGS", "PegDate", "Pegging Date", SAPbobsCOM.BoFieldTypes.db_Date, 20))
                    hasError = true;
                if (!_calsaZo.AddFieldToTable("@LBSIPEGS", "SupObjId", "Supply Object ID", SAPbobsCOM.BoFieldTypes.db_Numeric, 3))
                    hasError = true;
                if (!_calsaZo.AddFieldToTable("@LBSIPEGS", "SupPri", "Supply Priority", SAPbobsCOM.BoFieldTypes.db_Numeric, 1))
                    hasError = true;
                if (!_calsaZo.AddFieldToTable("@LBSIPEGS", "SupQtyPeg", "Supply Qty Pegged", SAPbobsCOM.BoFieldTypes.db_Float, 20, SAPbobsCOM.BoFldSubTypes.st_Quantity))
                    hasError = true;
                if (!_calsaZo.AddFieldToTable("@LBSIPEGS", "SupDocNum", "Supply Doc", SAPbobsCOM.BoFieldTypes.db_Numeric, 10))
                    hasError = true;
                if (!_calsaZo.AddFieldToTable("@LBSIPEGS", "SupLineNum", "Supply Line Num", SAPbobsCOM.BoFieldTypes.db_Numeric, 10))
                    hasError = true;
                if (!_calsaZo.AddFieldToTable("@LBSIPEGS", "SupDocEntry", "Supply Doc Entry", SAPbobsCOM.BoFieldTypes.db_Numeric, 10))
                    hasError = true;
                if (!_calsaZo.AddFieldToTable("@LBSIPEGS", "SupQtyDue", "Supply Qty Due", SAPbobsCOM.BoFieldTypes.db_Float, 20, SAPbobsCOM.BoFldSubTypes.st_Quantity))
                    hasError = true;
                if (!_calsaZo.AddFieldToTable("@LBSIPEGS", "SupParItem", "Supply Parent Item", SAPbobsCOM.BoFieldTypes.db_Alpha, 20))
                    hasError = true;
                if (!_calsaZo.AddFieldToTable("@LBSIPEGS", "SupLvl", "Supply Level", SAPbobsCOM.BoFieldTypes.db_Numeric, 10))
                    hasError = true;
                if (!_calsaZo.AddFieldToTable("@LBSIPEGS", "SupParType", "Supply Parent Type", SAPbobsCOM.BoFieldTypes.db_Alpha, 10))
                    hasError = true;
                if (!_calsaZo.AddFieldToTable("@LBSIPEGS", "SupParDocNum", "Supply Parent Doc #", SAPbobsCOM.BoFieldTypes.db_Numeric, 10))
                    hasError = true;
                if (!_calsaZo.AddFieldToTable("@LBSIPEGS", "SupParDocEntry", "Supply Parent Doc Entry", SAPbobsCOM.BoFieldTypes.db_Numeric, 10))
                    hasError = true;

                // Warehouse priority table. CreateDefaultDataParams and AddInitialWhsRecords fill
                // U_WhsCode and U_WhsPri.
                if (!_calsaZo.AddFieldToTable("@LBSIPEGW", "WhsCode", "Whse Code", SAPbobsCOM.BoFieldTypes.db_Alpha, 10))
                    hasError = true;
                if (!_calsaZo.AddFieldToTable("@LBSIPEGW", "WhsPri", "Whse Priority", SAPbobsCOM.BoFieldTypes.db_Numeric, 10))
                    hasError = true;

                // Projected availability rows per item, warehouse and line, keyed in SetupKeys by
                // item and warehouse.
                if (!_calsaZo.AddFieldToTable("@LBSIMATLPA", "ItemCode", "Item Code", SAPbobsCOM.BoFieldTypes.db_Alpha, 20))
                    hasError = true;
                if (!_calsaZo.AddFieldToTable("@LBSIMATLPA", "WhsCode", "Whse Code", SAPbobsCOM.BoFieldTypes.db_Alpha, 10))
                    hasError = true;
                if (!_calsaZo.AddFieldToTable("@LBSIMATLPA", "LineNum", "Line #", SAPbobsCOM.BoFieldTypes.db_Numeric, 10))
                    hasError = true;
                if (!_calsaZo.AddFieldToTable("@LBSIMATLPA", "DueDate", "Due Date", SAPbobsCOM.BoFieldTypes.db_Date, 20))
                    hasError = true;
                if (!_calsaZo.AddFieldToTable("@LBSIMATLPA", "PType", "Plan Type", SAPbobsCOM.BoFieldTypes.db_Alpha, 10))
                    hasError = true;
                if (!_calsaZo.AddFieldToTable("@LBSIMATLPA", "DocNum", "Document #", SAPbobsCOM.BoFieldTypes.db_Numeric, 10))
                    hasError = true;
                if (!_calsaZo.AddFieldToTable("@LBSIMATLPA", "DocEntry", "Document Key", SAPbobsCOM.BoFieldTypes.db_Numeric, 10))
                    hasError = true;
                if (!_calsaZo.AddFieldToTable("@LBSIMATLPA", "DocLn", "Document Line", SAPbobsCOM.BoFieldTypes.db_Numeric, 10))
                    hasError = true;
                if (!_calsaZo.AddFieldToTable("@LBSIMATLPA", "Quantity", "Quantity", SAPbobsCOM.BoFieldTypes.db_Float, 20, SAPbobsCOM.BoFldSubTypes.st_Quantity))
                    hasError = true;
                if (!_calsaZo.AddFieldToTable("@LBSIMATLPA", "ProjOnHand", "Projected On Hand", SAPbobsCOM.BoFieldTypes.db_Float, 20, SAPbobsCOM.BoFldSubTypes.st_Quantity))
                    hasError = true;
                if (!_calsaZo.AddFieldToTable("@LBSIMATLPA", "Message", "Message", SAPbobsCOM.BoFieldTypes.db_Alpha, 100))
                    hasError = true;
                if (!_calsaZo.AddFieldToTable("@LBSIMATLPA", "DemParItem", "Demand Parent Item", SAPbobsCOM.BoFieldTypes.db_Alpha, 20))
                    hasError = true;
                if (!_calsaZo.AddFieldToTable("@LBSIMATLPA", "DemParType", "Demand Parent Type", SAPbobsCOM.BoFieldTypes.db_Alpha, 10))
                    hasError = true;
                if (!_calsaZo.AddFieldToTable("@LBSIMATLPA", "DemParDocNum", "Demand Parent Doc #", SAPbobsCOM.BoFieldTypes.db_Numeric, 10))
                    hasError = true;
                if (!_calsaZo.AddFieldToTable("@LBSIMATLPA", "DemParDocEntry", "Demand Parent Doc Key", SAPbobsCOM.BoFieldTypes.db_Numeric, 10))
                    hasError = true;

                // Resource capacity per resource, warehouse and date, with internal, scheduled and
                // available capacity figures.
                if (!_calsaZo.AddFieldToTable("@LBSIRCS", "Resource", "Resource", SAPbobsCOM.BoFieldTypes.db_Alpha, 20))
                    hasError = true;
                if (!_calsaZo.AddFieldToTable("@LBSIRCS", "WhsCode", "Warehouse", SAPbobsCOM.BoFieldTypes.db_Alpha, 8))
                    hasError = true;
                if (!_calsaZo.AddFieldToTable("@LBSIRCS", "Date", "Date", SAPbobsCOM.BoFieldTypes.db_Date, 20)) hasError = true;
                if (!_calsaZo.AddFieldToTable("@LBSIRCS", "ICap", "Internal Capacity", SAPbobsCOM.BoFieldTypes.db_Float, 20, SAPbobsCOM.BoFldSubTypes.st_Quantity)) hasError = true;
                if (!_calsaZo.AddFieldToTable("@LBSIRCS", "SCap", "Scheduled Capacity", SAPbobsCOM.BoFieldTypes.db_Float, 20, SAPbobsCOM.BoFldSubTypes.st_Quantity)) hasError = true;
                if (!_calsaZo.AddFieldToTable("@LBSIRCS", "DayCode", "Day", SAPbobsCOM.BoFieldTypes.db_Alpha, 3)) hasError = true;
                if (!_calsaZo.AddFieldToTable("@LBSIRCS", "ACap", "Available Capacity", SAPbobsCOM.BoFieldTypes.db_Float, 20, SAPbobsCOM.BoFldSubTypes.st_Quantity)) hasError = true;

                // Operation code master data. The resource fields name a primary resource, three
                // alternates and three others.
                if (!_calsaZo.AddFieldToTable("@LBSIOPCD", "Family", "Family", SAPbobsCOM.BoFieldTypes.db_Alpha, 20)) hasError = true;
                if (!_calsaZo.AddFieldToTable("@LBSIOPCD", "Qty", "Quantity", SAPbobsCOM.BoFieldTypes.db_Float, 20, SAPbobsCOM.BoFldSubTypes.st_Quantity)) hasError = true;
                if (!_calsaZo.AddFieldToTable("@LBSIOPCD", "Resource", "Primary Resource", SAPbobsCOM.BoFieldTypes.db_Alpha, 20)) hasError = true;
                if (!_calsaZo.AddFieldToTable("@LBSIOPCD", "A1Resource", "Alt1 Resource", SAPbobsCOM.BoFieldTypes.db_Alpha, 20)) hasError = true;
                if (!_calsaZo.AddFieldToTable("@LBSIOPCD", "A2Resource", "Alt2 Resource", SAPbobsCOM.BoFieldTypes.db_Alpha, 20)) hasError = true;
                if (!_calsaZo.AddFieldToTable("@LBSIOPCD", "A3Resource", "Alt3 Resource", SAPbobsCOM.BoFieldTypes.db_Alpha, 20)) hasError = true;
                if (!_calsaZo.AddFieldToTable("@LBSIOPCD", "O1Resource", "Oth1 Resource", SAPbobsCOM.BoFieldTypes.db_Alpha, 20)) hasError = true;
                if (!_calsaZo.AddFieldToTable("@LBSIOPCD", "O2Resource", "Oth2 Resource", SAPbobsCOM.BoFieldTypes.db_Alpha, 20)) hasError = true;
                if (!_calsaZo.AddFieldToTable("@LBSIOPCD", "O3Resource", "Oth3 Resource", SAPbobsCOM.BoFieldTypes.db_Alpha, 20)) hasError = true;

                // From here on, fields are added to existing system tables, named without the @
                // prefix.
                if (!_calsaZo.AddFieldToTable("OITW", "LBSISSQ", "Safety Stock", SAPbobsCOM.BoFieldTypes.db_Float, 20, SAPbobsCOM.BoFldSubTypes.st_Quantity)) hasError = true;
                cboVV.Clear();
                // These valid values pass a third constructor argument, true, unlike the Y/N lists
                // above. Source has no default, since its default argument is the empty string.
                cboVV.Add(new CalsaZo.CalsaZo.CALRALOR_ValidValue("M", "Make", true));
                cboVV.Add(new CalsaZo.CalsaZo.CALRALOR_ValidValue("B", "Buy", true));
                cboVV.Add(new CalsaZo.CalsaZo.CALRALOR_ValidValue("T", "Transfer", true));
                if (!_calsaZo.AddFieldToTable("OITW", "CALRALORSource", "Source", SAPbobsCOM.BoFieldTypes.db_Alpha, 1, SAPbobsCOM.BoFldSubTypes.st_None, "", cboVV, "")) hasError = true;
                if (!_calsaZo.AddFieldToTable("OITW", "CALRALORXfrFrom", "Transfer From", SAPbobsCOM.BoFieldTypes.db_Alpha, 8)) hasError = true;
                if (!_calsaZo.AddFieldToTable("OITW", "CALRALORDaySupply", "Days Supply", SAPbobsCOM.BoFieldTypes.db_Numeric, 10)) hasError = true;
                if (!_calsaZo.AddFieldToTable("OITW", "CALRALORLeadTime", "Lead Time", SAPbobsCOM.BoFieldTypes.db_Numeric, 10)) hasError = true;
                if (!_calsaZo.AddFieldToTable("OITW", "CALRALORDefVend", "Default Vendor", SAPbobsCOM.BoFieldTypes.db_Alpha, 15)) hasError = true;
                if (!_calsaZo.AddFieldToTable("OITW", "CALRALORMinOrdrQty", "Min Order Qty", SAPbobsCOM.BoFieldTypes.db_Float, 20, SAPbobsCOM.BoFldSubTypes.st_Quantity)) hasError = true;
                if (!_calsaZo.AddFieldToTable("OITW", "CALRALOROrdrMulti", "Order Mult", SAPbobsCOM.BoFieldTypes.db_Float, 20, SAPbobsCOM.BoFldSubTypes.st_Quantity)) hasError = true;
                cboVV.Clear();
                cboVV.Add(new CalsaZo.CalsaZo.CALRALOR_ValidValue("M", "Monthly", true));
                cboVV.Add(new CalsaZo.CalsaZo.CALRALOR_ValidValue("W", "Weekly", true));
                if (!_calsaZo.AddFieldToTable("OITW", "LBSIMPlanFcst", "Matl Plan Fcst", SAPbobsCOM.BoFieldTypes.db_Alpha, 1, SAPbobsCOM.BoFldSubTypes.st_None,
                    "", cboVV, "M")) hasError = true;
                if (!_calsaZo.AddFieldToTable("OITM", "LBSIEOQ", "Economic Order Qty", SAPbobsCOM.BoFieldTypes.db_Float, 20, SAPbobsCOM.BoFldSubTypes.st_Quantity)) hasError = true;
                cboVV.Clear();
                cboVV.Add(new CalsaZo.CalsaZo.CALRALOR_ValidValue("PRDORD", "Production Order", true));
                cboVV.Add(new CalsaZo.CalsaZo.CALRALOR_ValidValue("PO", "Purchase Order", true));
                cboVV.Add(new CalsaZo.CalsaZo.CALRALOR_ValidValue("PQT", "Purchase Quotation", true));
                // Planning order type takes one of three codes up to 10 characters, defaulting to
                // "PRDORD".
                if (!_calsaZo.AddFieldToTable("OITM", "LBSIPOrdType", "Planning Order Type", SAPbobsCOM.BoFieldTypes.db_Alpha, 10, SAPbobsCOM.BoFldSubTypes.st_None, "", cboVV, "PRDORD")) hasError = true;
                if (!_calsaZo.AddFieldToTable("OITM", "CALRALORYield", "Yield %", SAPbobsCOM.BoFieldTypes.db_Float, 20, SAPbobsCOM.BoFldSubTypes.st_Percentage)) hasError = true;
                // The "LBSIPCM" argument names the planner-code table that SetupTables registers
                // as master data.
                if (!_calsaZo.AddFieldToTable("OITM", "CALRALORPlanner", "Planner", SAPbobsCOM.BoFieldTypes.db_Alpha, 30, SAPbobsCOM.BoFldSubTypes.st_None, "LBSIPCM")) hasError = true;

                cboVV.Clear();
                cboVV.Add(new CalsaZo.CalsaZo.CALRALOR_ValidValue("M", "Monthly", true));
                cboVV.Add(new CalsaZo.CalsaZo.CALRALOR_ValidValue("W", "Weekly", true));
                if (!_calsaZo.AddFieldToTable("OITM", "LBSIMPlanFcst", "Matl Plan Fcst", SAPbobsCOM.BoFieldTypes.db_Alpha, 1, SAPbobsCOM.BoFldSubTypes.st_None,
                    "", cboVV, "M")) hasError = true;

                cboVV.Clear();
                cboVV.Add(new CalsaZo.CalsaZo.CALRALOR_ValidValue("I", "Item", true));
                cboVV.Add(new CalsaZo.CalsaZo.CALRALOR_ValidValue("G", "Item Group", true));
                if (!_calsaZo.AddFieldToTable("OITM", "LBSIFBOM", "Forecasting BOM Type", SAPbobsCOM.BoFieldTypes.db_Alpha, 1, SAPbobsCOM.BoFldSubTypes.st_None, "", cboVV, "I")) hasError = true;

                cboVV.Clear();
                cboVV.Add(new CalsaZo.CalsaZo.CALRALOR_ValidValue("M", "Monthly", true));
                cboVV.Add(new CalsaZo.CalsaZo.CALRALOR_ValidValue("W", "Weekly", true));
                if (!_calsaZo.AddFieldToTable("OITB", "LBSIMPlanFcst", "Matl Plan Fcst", SAPbobsCOM.BoFieldTypes.db_Alpha, 1, SAPbobsCOM.BoFldSubTypes.st_None,
                    "", cboVV, "M")) hasError = true;
                // On item groups, LBSIFBOM is a 20-character item field, while on the item master
                // it is a one-letter I/G choice.
                if (!_calsaZo.AddFieldToTable("OITB", "LBSIFBOM", "Forecasting BOM Item", SAPbobsCOM.BoFieldTypes.db_Alpha, 20)) hasError = true;

                if (!_calsaZo.AddFieldToTable("ITT1", "LBSIOSPoFactor", "Outside Svc PO Factor", SAPbobsCOM.BoFieldTypes.db_Float, 20, SAPbobsCOM.BoFldSubTypes.st_Quantity))
                    hasError = true;
                if (!_calsaZo.AddFieldToTable("ITT1", "LBSIOSPoFactor", "Outside Svc PO Factor", SAPbobsCOM.BoFieldTypes.db_Float, 20, SAPbobsCOM.BoFldSubTypes.st_Quantity))
                    hasError = true;
                // Operation number on item tree lines is numeric with size 4, like the WOR1
                // operation field further down.
                if (!_calsaZo.AddFieldToTable("ITT1", "CALRALOROper", "Oper", SAPbobsCOM.BoFieldTypes.db_Numeric, 4))
                    hasError = true;
                // Operation code links to the LBSIOPCD table that SetupTables creates and SetupUDO
                // registers as an object.
                if (!_calsaZo.AddFieldToTable("ITT1", "CALRALOROpCd", "OperCd", SAPbobsCOM.BoFieldTypes.db_Alpha, 30, SAPbobsCOM.BoFldSubTypes.st_None, "LBSIOPCD"))
                    hasError = true;

                cboVV.Clear();
                cboVV.Add(new CalsaZo.CalsaZo.CALRALOR_ValidValue("Y", "Yes"));
                cboVV.Add(new CalsaZo.CalsaZo.CALRALOR_ValidValue("N", "No"));
                if (!_calsaZo.AddFieldToTable("ITT1", "CALRALOROffset", "Offset", SAPbobsCOM.BoFieldTypes.db_Alpha, 1, SAPbobsCOM.BoFldSubTypes.st_None, "", cboVV, "N")) hasError = true;

                // Forecast header fields: a warehouse code of up to 8 characters and a Y/N
                // use-for-planning flag.
                if (!_calsaZo.AddFieldToTable("OFCT", "CALRALORWhsCode", "Warehouse", SAPbobsCOM.BoFieldTypes.db_Alpha, 8)) hasError = true;

                cboVV.Clear();
                cboVV.Add(new CalsaZo.CalsaZo.CALRALOR_ValidValue("Y", "Yes"));
                cboVV.Add(new CalsaZo.CalsaZo.CALRALOR_ValidValue("N", "No"));
                if (!_calsaZo.AddFieldToTable("OFCT", "CALRALORPlanGen", "Use for Planning", SAPbobsCOM.BoFieldTypes.db_Alpha, 1, SAPbobsCOM.BoFldSubTypes.st_None, "", cboVV, "N")) hasError = true;

                // Last item per user, in OUSR.
                if (!_calsaZo.AddFieldToTable("OUSR", "CALRALORLstItem", "Last Item", SAPbobsCOM.BoFieldTypes.db_Alpha, 20)) hasError = true;

                // Work instructions are memo fields on OITT and OWOR.
                if (!_calsaZo.AddFieldToTable("OITT", "LBSIWI", "WorkInst", SAPbobsCOM.BoFieldTypes.db_Memo, 100)) hasError = true;
                if (!_calsaZo.AddFieldToTable("OWOR", "LBSIRCS", "AtResource", SAPbobsCOM.BoFieldTypes.db_Alpha, 30)) hasError = true;
                if (!_calsaZo.AddFieldToTable("OWOR", "LBSIWI", "WorkInst", SAPbobsCOM.BoFieldTypes.db_Memo, 100)) hasError = true;
                if (!_calsaZo.AddFieldToTable("OWOR", "LBSISStart", "SchStart", SAPbobsCOM.BoFieldTypes.db_Date, 10)) hasError = true;
                cboVV.Clear();
                cboVV.Add(new CalsaZo.CalsaZo.CALRALOR_ValidValue("Ready", "Ready"));
                cboVV.Add(new CalsaZo.CalsaZo.CALRALOR_ValidValue("InProd", "InProd"));
                cboVV.Add(new CalsaZo.CalsaZo.CALRALOR_ValidValue("Hold", "Hold"));
                cboVV.Add(new CalsaZo.CalsaZo.CALRALOR_ValidValue("Complete", "Complete"));
                // Production status defaults to "Ready". Value and description are the same text
                // for each choice.
                if (!_calsaZo.AddFieldToTable("OWOR", "CALRALORSched", "Prod Status", SAPbobsCOM.BoFieldTypes.db_Alpha, 10, SAPbobsCOM.BoFldSubTypes.st_None, "", cboVV, "Ready")) hasError = true;
                if (!_calsaZo.AddFieldToTable("OWOR", "LBSIODUE", "Originial Due", SAPbobsCOM.BoFieldTypes.db_Date, 10, SAPbobsCOM.BoFldSubTypes.st_None)) hasError = true;
                cboVV.Clear();
                cboVV.Add(new CalsaZo.CalsaZo.CALRALOR_ValidValue("F", "Forward"));
                cboVV.Add(new CalsaZo.CalsaZo.CALRALOR_ValidValue("B", "Backward"));
                if (!_calsaZo.AddFieldToTable("OWOR", "LBSISCHMETH", "Sch Method", SAPbobsCOM.BoFieldTypes.db_Alpha, 10, SAPbobsCOM.BoFldSubTypes.st_None, "", cboVV, "B")) hasError = true;
                cboVV.Clear();
                cboVV.Add(new CalsaZo.CalsaZo.CALRALOR_ValidValue("I", "Infinite"));
                cboVV.Add(new CalsaZo.CalsaZo.CALRALOR_ValidValue("F", "Finite"));
                if (!_calsaZo.AddFieldToTable("OWOR", "LBSICAPTYPE", "Sch Capacity", SAPbobsCOM.BoFieldTypes.db_Alpha, 10, SAPbobsCOM.BoFldSubTypes.st_None, "", cboVV, "I")) hasError = true;
                cboVV.Clear();
                cboVV.Add(new CalsaZo.CalsaZo.CALRALOR_ValidValue("Y", "Yes"));
                cboVV.Add(new CalsaZo.CalsaZo.CALRALOR_ValidValue("N", "No"));
                if (!_calsaZo.AddFieldToTable("OWOR", "CALRALORFrz", "SchFrz", SAPbobsCOM.BoFieldTypes.db_Alpha, 1, SAPbobsCOM.BoFldSubTypes.st_None, "", cboVV, "N")) hasError = true;
                // A null valid-values list is passed here instead of cboVV, with "5" as the
                // default.
                if (!_calsaZo.AddFieldToTable("OWOR", "CALRALORSchPri", "Sch Priority", SAPbobsCOM.BoFieldTypes.db_Numeric, 10, SAPbobsCOM.BoFldSubTypes.st_None, "", null, "5")) hasError = true;
                cboVV.Clear();
                cboVV.Add(new CalsaZo.CalsaZo.CALRALOR_ValidValue("Y", "Yes"));
                cboVV.Add(new CalsaZo.CalsaZo.CALRALOR_ValidValue("N", "No"));
                if (!_calsaZo.AddFieldToTable("OWOR", "CALRALORPdAfSch", "Past Due Auto Fwd Sch", SAPbobsCOM.BoFieldTypes.db_Alpha, 1, SAPbobsCOM.BoFldSubTypes.st_None, "", cboVV, "N")) hasError = true;

                if (!_calsaZo.AddFieldToTable("WOR1", "CALRALOROper", "Oper#", SAPbobsCOM.BoFieldTypes.db_Numeric, 4)) hasError = true;
                if (!_calsaZo.AddFieldToTable("WOR1", "LBSISStart", "SchStart", SAPbobsCOM.BoFieldTypes.db_Date, 10)) hasError = true;
                if (!_calsaZo.AddFieldToTable("WOR1", "LBSISEnd", "SchEnd", SAPbobsCOM.BoFieldTypes.db_Date, 20)) hasError = true;
                if (!_calsaZo.AddFieldToTable("WOR1", "LBSIAStart", "AvailStart", SAPbobsCOM.BoFieldTypes.db_Date, 10)) hasError = true;
                if (!_calsaZo.AddFieldToTable("WOR1", "LBSIQComp", "Qty Compl", SAPbobsCOM.BoFieldTypes.db_Float, 20, SAPbobsCOM.BoFldSubTypes.st_Quantity)) hasError = true;
                if (!_calsaZo.AddFieldToTable("WOR1", "LBSIQRej", "Qty Reject", SAPbobsCOM.BoFieldTypes.db_Float, 20, SAPbobsCOM.BoFldSubTypes.st_Quantity)) hasError = true;
                if (!_calsaZo.AddFieldToTable("WOR1", "CALRALORRejRes", "Reject Reason", SAPbobsCOM.BoFieldTypes.db_Alpha, 25)) hasError = true;
                if (!_calsaZo.AddFieldToTable("WOR1", "CALRALOROpCd", "OperCd", SAPbobsCOM.BoFieldTypes.db_Alpha, 30, SAPbobsCOM.BoFldSubTypes.st_None, "LBSIOPCD")) hasError = true;
                cboVV.Clear();
                // cboVV was cleared just before, so an empty list goes in with default "5".
                if (!_calsaZo.AddFieldToTable("WOR1", "CALRALORSeq", "SchSeq", SAPbobsCOM.BoFieldTypes.db_Numeric, 6, SAPbobsCOM.BoFldSubTypes.st_None, "", cboVV, "5")) hasError = true;
                cboVV.Clear();
                cboVV.Add(new CalsaZo.CalsaZo.CALRALOR_ValidValue("Y", "Yes"));
                cboVV.Add(new CalsaZo.CalsaZo.CALRALOR_ValidValue("N", "No"));
                if (!_calsaZo.AddFieldToTable("WOR1", "CALRALORFrz", "SchFrz", SAPbobsCOM.BoFieldTypes.db_Alpha, 1, SAPbobsCOM.BoFldSubTypes.st_None, "", cboVV, "N")) hasError = true;
                cboVV.Clear();
                cboVV.Add(new CalsaZo.CalsaZo.CALRALOR_ValidValue("Open", "Open"));
                cboVV.Add(new CalsaZo.CalsaZo.CALRALOR_ValidValue("Closed", "Closed"));
                cboVV.Add(new CalsaZo.CalsaZo.CALRALOR_ValidValue("Hold", "Hold"));
                // Line status is Open, Closed or Hold, defaulting to "Open".
                if (!_calsaZo.AddFieldToTable("WOR1", "CALRALORSched", "Status", SAPbobsCOM.BoFieldTypes.db_Alpha, 10, SAPbobsCOM.BoFldSubTypes.st_None, "", cboVV, "Open")) hasError = true;
                if (!_calsaZo.AddFieldToTable("WOR1", "LBSINOTE", "Comment", SAPbobsCOM.BoFieldTypes.db_Memo, 100)) hasError = true;
                cboVV.Clear();
                cboVV.Add(new CalsaZo.CalsaZo.CALRALOR_ValidValue("Y", "Yes"));
                cboVV.Add(new CalsaZo.CalsaZo.CALRALOR_ValidValue("N", "No"));
                if (!_calsaZo.AddFieldToTable("WOR1", "CALRALOROffset", "Offset", SAPbobsCOM.BoFieldTypes.db_Alpha, 1, SAPbobsCOM.BoFldSubTypes.st_None, "", cboVV, "N")) hasError = true;
                if (!_calsaZo.AddFieldToTable("WOR1", "LBSIFTRX", "FirstTrx", SAPbobsCOM.BoFieldTypes.db_Date, 10)) hasError = true;

                // Keys come after all fields because each key lists field names added above.
                SetupKeys(ref metadataChanges);
                // Scripts are loaded before default data because CreateDefaultDataParams runs
                // CALRALOR_MaintainMatlPlanWhs.
                SetupScripts();
                // Runs last, once the parameter fields and the warehouse procedure both exist. Its
                // boolean result is not used here.
                CreateDefaultDataParams();
            }
            catch (Exception ex) {
                _calsaZo.HandleException(string.Format("{0}.{1}", this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name), ex);
            }
        }

        /// <summary>
        /// Setup the UDT tables.
        /// </summary>
        /// <param name="metadataChanges">if set to <c>true</c> [metadata changes].</param>
        public override void SetupTables(ref bool metadataChanges) {
            // The only setup step besides SetupMenuItems and SetupUDO that creates _calsaZo.
            // SetupFields and SetupKeys rely on it already existing.
            base.SetupTables(ref metadataChanges);
            bool hasError = false;
            try {
                SAPbouiCOM.Application application;
                SAPbobsCOM.Company company;
                // Builds the helper only once. A later call keeps the existing instance.
                if (_calsaZo == null) {
                    application = SboApplication;
                    company = SboCompany;
                    CalsaZo.CalsaZo newCommon = new CalsaZo.CalsaZo(ref application, ref company);
                    SboCompany = company;
                    SboApplication = application;
                    _calsaZo = newCommon;
                }

                // The security helper needs _calsaZo, which is guaranteed by the block above.
                if (_calralorSecurity == null) {
                    company = SboCompany;
                    application = SboApplication;
                    CalsaZo.CALRALOR_Security newSecurity = new CalsaZo.CALRALOR_Security(ref _calsaZo, ref company, ref application);
                    SboApplication = application;
                    SboCompany = company;
                    _calralorSecurity = newSecurity;
                }

                //only manager can setup
                if(SboCompany.UserName != "manager") return;

                // Table names are given without the @ prefix; the fields and SQL elsewhere refer
                // to them as [@LBSIPEGD] and so on. Each failure sets hasError and the sequence
                // carries on.
                if (!_calsaZo.AddTableToDB("LBSIPEGD", "CALRALOR MATL PLAN DEMANDS", SAPbobsCOM.BoUTBTableType.bott_NoObject)) hasError = true;
                if (!_calsaZo.AddTableToDB("LBSIPEGO", "CALRALOR MATL PLAN RECOMMENDATIONS", SAPbobsCOM.BoUTBTableType.bott_NoObject)) hasError = true;
                if (!_calsaZo.AddTableToDB("LBSIPEGP", "CALRALOR MATL PLAN PARAMETERS", SAPbobsCOM.BoUTBTableType.bott_NoObject)) hasError = true;
                if (!_calsaZo.AddTableToDB("LBSIPEGR", "CALRALOR MATL PLAN RESULTS", SAPbobsCOM.BoUTBTableType.bott_NoObject)) hasError = true;
                if (!_calsaZo.AddTableToDB("LBSIPEGS", "CALRALOR MATL PLAN SUPPLIES", SAPbobsCOM.BoUTBTableType.bott_NoObject)) hasError = true;
                if (!_calsaZo.AddTableToDB("LBSIPEGW", "CALRALOR MATL PLAN WHSE PRIORITY", SAPbobsCOM.BoUTBTableType.bott_NoObject)) hasError = true;
                if (!_calsaZo.AddTableToDB("LBSIMATLPA", "CALRALOR MATL PLAN PROJECTED AVAIL", SAPbobsCOM.BoUTBTableType.bott_NoObject)) hasError = true;
                if (!_calsaZo.AddTableToDB("LBSIRCS", "CALRALOR Resource Capacity", SAPbobsCOM.BoUTBTableType.bott_NoObject)) hasError = true;
                // The planner and operation code tables are master-data tables, matching the
                // master-data UDOs in SetupUDO. All others are no-object tables.
                if (!_calsaZo.AddTableToDB("LBSIPCM", "CALRALOR Planner Codes", SAPbobsCOM.BoUTBTableType.bott_MasterData)) hasError = true;
                if (!_calsaZo.AddTableToDB("LBSIOPCD", "CALRALOR Operation Codes", SAPbobsCOM.BoUTBTableType.bott_MasterData)) hasError = true;

            }
            catch (Exception ex) {
                _calsaZo.HandleException(string.Format("{0}.{1}", this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name), ex);
            }
        }

        /// <summary>
        /// Setup the UDO
        /// </summary>
        /// <param name="metadataChanges">if set to <c>true</c> [metadata changes].</param>
        public override void SetupUDO(ref bool metadataChanges) {
            // Creates the helper and security objects if needed, then registers the two
            // master-data UDOs for the manager user. This method has no try/catch, so an exception
            // here is not routed to HandleException.
            base.SetupUDO(ref metadataChanges);
            SAPbouiCOM.Application application;
            SAPbobsCOM.Company company;
            // Same lazy creation as SetupTables, so whichever of the two runs first builds the
            // helper.
            if (_calsaZo == null) {
                application = SboApplication;
                company = SboCompany;
                CalsaZo.CalsaZo newCommon = new CalsaZo.CalsaZo(ref application, ref company);
                SboCompany = company;
                SboApplication = application;
                _calsaZo = newCommon;
            }

            if (_calralorSecurity == null) {
                company = SboCompany;
                application = SboApplication;
                CalsaZo.CALRALOR_Security newSecurity = new CalsaZo.CALRALOR_Security(ref _calsaZo, ref company, ref application);
                SboApplication = application;
                SboCompany = company;
                _calralorSecurity = newSecurity;
            }

            //only manager can setup
            if (SboCompany.UserName != "manager") {
                // Non-manager users return here, before any UDO check.
                return;
            }

            // A UDO is added only when CheckUdoExists reports it missing, so repeated runs do not
            // register it twice.
            if (!_calsaZo.CheckUdoExists("LBSIOPCD")) {
                if (!_calsaZo.AddUdo("LBSIOPCD", "CALRALOR Operation Codes", SAPbobsCOM.BoUDOObjType.boud_MasterData, "LBSIOPCD", "", false, false, true, true, true, false, false, "Code", "")) {
                    // A failed add returns at once, so a failure on LBSIOPCD also skips the
                    // LBSIPCM registration below.
                    return;
                }
            }
            // Planner codes are registered with the same arguments as operation codes, apart from
            // names and description.
            if (!_calsaZo.CheckUdoExists("LBSIPCM")) {
                if (!_calsaZo.AddUdo("LBSIPCM", "CALRALOR Planner Codes", SAPbobsCOM.BoUDOObjType.boud_MasterData, "LBSIPCM", "", false, false, true, true, true, false, false, "Code", "")) {
                    return;
                }
            }

        }

        /// <summary>
        /// Setup the Users Authorization tree.
        /// </summary>
        public override void SetupUserPermissionTree() {
            // Base first. This method builds the security helper if needed, but uses _calsaZo
            // without creating it.
            base.SetupUserPermissionTree();
            try {
                if (_calralorSecurity == null) {
                    SAPbobsCOM.Company company = SboCompany;
                    SAPbouiCOM.Application application = SboApplication;
                    CalsaZo.CALRALOR_Security newSecurity = new CalsaZo.CALRALOR_Security(ref _calsaZo, ref company, ref application);
                    SboApplication = application;
                    SboCompany = company;
                    _calralorSecurity = newSecurity;
                }

                //only manager can setup
                if(SboCompany.UserName != "manager") return;

                // Root node of the authorization tree, menu-only. The five children below name it
                // as their parent.
                _calralorSecurity.CreateUserAuthorization("CALRALOR_MRP", "CALRALOR MRP Modules", "", CalsaZo.CALRALOR_Security.ItemLevels.MenuOnly);

                // Each child covers a menu and window, and gets a one-element list of form ids,
                // for example "CALRALOR_MPlan_Gen" for planning generation.
                _calralorSecurity.CreateUserAuthorization("CALRALOR_MPlanGen", "AMMP Planning Generation", "CALRALOR_MRP", CalsaZo.CALRALOR_Security.ItemLevels.MenuWindow,
                    new List<string>() { "CALRALOR_MPlan_Gen"});
                _calralorSecurity.CreateUserAuthorization("CALRALOR_MPlanDetail", "AMMP Item Planning Detail", "CALRALOR_MRP", CalsaZo.CALRALOR_Security.ItemLevels.MenuWindow,
                    new List<string>() { "CALRALOR_MPlan_ItemDet" });
                _calralorSecurity.CreateUserAuthorization("CALRALOR_MPlanOrdRec", "AMMP Order Recommendation", "CALRALOR_MRP", CalsaZo.CALRALOR_Security.ItemLevels.MenuWindow,
                    new List<string>() { "CALRALOR_MPlan_OrderRec" });
                _calralorSecurity.CreateUserAuthorization("CALRALOR_MPlanWhatIf", "AMMP What If Order Rec", "CALRALOR_MRP", CalsaZo.CALRALOR_Security.ItemLevels.MenuWindow,
                    new List<string>() { "CALRALOR_MatlPlanWhatIf" });
                _calralorSecurity.CreateUserAuthorization("CALRALOR_MPlanProjAvail", "AMMP Projected Availability", "CALRALOR_MRP", CalsaZo.CALRALOR_Security.ItemLevels.MenuWindow,
                    new List<string>() { "CALRALOR_MPlan_ProjAvail" });


            }
            catch (Exception ex) {
                _calsaZo.HandleException(string.Format("{0}.{1}", this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name), ex);
            }
        }

        /// <summary>
        /// Setup the SQL Scripts
        /// </summary>
        public void SetupScripts() {
            // Collects embedded SQL script names and hands them, with the executing assembly, to
            // the helper to load. It is called from SetupFields after the fields and keys exist.
            System.Reflection.Assembly oAssembly;
            List<string> _SQLList = new List<string>();
            // The executing assembly is this plugin's own assembly, which is where the helper
            // looks for the script names.
            oAssembly = System.Reflection.Assembly.GetExecutingAssembly();
            try {
                // Names are added in list order and passed as one list. Apart from the noted pair,
                // the order in which they are loaded is the order shown here.
                _SQLList.Add("CALRALOR_CalcDateStartSapHol.sql");
                _SQLList.Add("CALRALOR_CalcNextDateSapHol.sql");
                _SQLList.Add("LBSIQ_BomPoDetails.sql");
                _SQLList.Add("LBSIQ_MatlPlanWhatIf.sql");
                _SQLList.Add("CALRALOR_MaintainMatlPlanParams.sql");
                _SQLList.Add("CALRALOR_MaintainMatlPlanWhs.sql");
                _SQLList.Add("CALRALOR_MatlPlanCalcAvgUsage.sql");
                _SQLList.Add("CALRALOR_MatlPlanComponentsAvailability.sql");
                _SQLList.Add("CALRALOR_MatlPlanCreateOrdRec.sql");
                _SQLList.Add("CALRALOR_MatlPlanCreatePlannedSupDem.sql");
                _SQLList.Add("CALRALOR_MatlPlanCreateProjAvail.sql");
                _SQLList.Add("CALRALOR_MatlPlanCreateResourceCapacityRec.sql");
                _SQLList.Add("CALRALOR_MatlPlanCreateSupDem.sql");
                _SQLList.Add("CALRALOR_MatlPlanExcessSupDem.sql");
                _SQLList.Add("CALRALOR_MatlPlanPegging.sql");
                _SQLList.Add("CALRALOR_MatlPlanProjOH.sql");
                _SQLList.Add("CALRALOR_MatlPlanUpdateResourceCapacity.sql");
                _SQLList.Add("CALRALOR_MatlPlanUpdPegMsgs.sql");
                // CALRALOR_MatlPlanGeneration2 comes before CALRALOR_MatlPlanGeneration in the
                // list. Keep this relative order when reordering.
                _SQLList.Add("CALRALOR_MatlPlanGeneration2.sql");
                _SQLList.Add("CALRALOR_MatlPlanGeneration.sql");
                _SQLList.Add("CALRALOR_MatlPlanUpdRcsCapBFin.sql");
                _SQLList.Add("CALRALOR_MatlPlanUpdRcsCapBFrz.sql");
                _SQLList.Add("CALRALOR_MatlPlanUpdRcsCapBInf.sql");
                _SQLList.Add("CALRALOR_MatlPlanUpdRcsCapFFin.sql");
                _SQLList.Add("CALRALOR_MatlPlanUpdRcsCapFFrz.sql");
                _SQLList.Add("CALRALOR_MatlPlanUpdRcsCapFInf.sql");
                // All scripts go in one call, so an exception inside it reaches the catch below
                // and the remaining scripts in that call are not reached from this method.
                _calsaZo.LoadSQLScripts(oAssembly, _SQLList);
            }
            catch (Exception ex) {
                _calsaZo.HandleException(string.Format("{0}.{1}", this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name), ex);
            }
        }

        public bool AddInitialWhsRecords() {
            bool rtnVal;
            SAPbobsCOM.Recordset oRecordSet = null;
            SAPbobsCOM.Recordset oRecordSetReturn = null;
            try {
                oRecordSet = (SAPbobsCOM.Recordset)(SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.BoRecordset));
                oRecordSetReturn = (SAPbobsCOM.Recordset)(SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.BoRecordset));
                // The left join with the null test keeps only warehouses missing from @LBSIPEGW,
                // so running the method again inserts nothing new.
                string strSql = "SELECT OWHS.WhsCode, OWHS.WhsName FROM OWHS (nolock) LEFT JOIN [@LBSIPEGW] PEGW ON PEGW.U_WhsCode = OWHS.WhsCode WHERE OWHS.DropShip = 'N' AND PEGW.U_WhsCode is null ";
                oRecordSet.DoQuery(strSql);
                // Reads with one recordset and inserts with the other, so the read cursor survives
                // the inserts.
                while (!oRecordSet.EoF) {
                    SAPbobsCOM.Fields oFields = oRecordSet.Fields;
                    // Code and U_WhsCode are the warehouse code with quotes doubled. Name is code,
                    // underscore and name, padded to 30 and cut to 30 characters. For example,
                    // "01" and "Main" give "01_Main" followed by 23 spaces. Every row gets
                    // U_WhsPri 1.
                    strSql = @"INSERT INTO [@LBSIPEGW] with (rowlock) 
                    (Code, [name], U_WhsCode, U_WhsPri) VALUES('" + oFields.Item("WhsCode").Value.ToString().Replace("'", "''") + @"',
                    '" + (oFields.Item("WhsCode").Value + "_" + oFields.Item("WhsName").Value.ToString().Replace("'", "''")).PadRight(30, ' ').Substring(0, 30) + @"',
                    '" + oRecordSet.Fields.Item("WhsCode").Value.ToString().Replace("'", "''") + @"',1)";
                    // The Fields reference is dropped before moving to the next row.
                    oFields = null;
                    oRecordSetReturn.DoQuery(strSql);
                    oRecordSet.MoveNext();
                }
                // Also returned when no warehouse needed a row.
                rtnVal = true;
            }
            catch (Exception ex) {
                _calsaZo.HandleException(string.Format("{0}.{1}", this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name), ex);
                rtnVal = false;
            }
            finally {
                // Both recordsets are released on every path, the insert recordset last.
                object comObject = oRecordSet;
                _calsaZo.ReleaseComObject(ref comObject, false);
                comObject = oRecordSetReturn;
                _calsaZo.ReleaseComObject(ref comObject, true);
            }
            return rtnVal;
        }

        /// <summary>
        /// Sets the delivery-date cell of the right-clicked sales order line to today plus the
        /// item's total lead time. Lead time comes from LBSIQ_MatlPlanWhatIf. When the parameter
        /// row has U_ProdUseCalendar = 'Y', days are counted with the company's weekend and holiday
        /// calendar, otherwise as plain calendar days. It returns without writing when the item has
        /// no OITT row.
        /// </summary>
        private void MatlPlanCalcShipDate() {
            double qty;
            DateTime origDate, newDate, origTime;
            int leadTime;
            SAPbobsCOM.Recordset oRecSet = null;
            origDate = Microsoft.VisualBasic.DateAndTime.Today; //Adding this for default as module generally used in SO screen
            origTime = Microsoft.VisualBasic.DateAndTime.Today; //Adding this for default as module generally used in SO screen

            try {
                // One recordset is reused for all four queries and released in finally.
                oRecSet = (SAPbobsCOM.Recordset)(SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.BoRecordset));
                // Kept so the form can be fetched again by id when the result is written, without
                // depending on which form is active by then.
                string frmUniqueId = SboApplication.Forms.ActiveForm.UniqueID;
                SAPbouiCOM.Items frmItms = SboApplication.Forms.ActiveForm.Items;
                // All four cells come from matrix "38" at RowSelected: column "1" is read as the
                // item code, "24" as the warehouse, "11" as the quantity and "25" as a date.
                string ItemCode = ((SAPbouiCOM.EditText)(((SAPbouiCOM.Matrix)frmItms.Item("38").Specific).Columns.Item("1").Cells.Item(RowSelected).Specific)).Value;
                string strWhsCode = ((SAPbouiCOM.EditText)(((SAPbouiCOM.Matrix)frmItms.Item("38").Specific).Columns.Item("24").Cells.Item(RowSelected).Specific)).Value;
                // A quantity that does not parse leaves qty at 0, and 0 is what the procedure
                // receives.
                double.TryParse(((SAPbouiCOM.EditText)(((SAPbouiCOM.Matrix)frmItms.Item("38").Specific).Columns.Item("11").Cells.Item(RowSelected).Specific)).Value, out qty);
                // Column "25" is read in yyyyMMdd form. The same cell is the one overwritten at
                // the end.
                DateTime.TryParseExact(((SAPbouiCOM.EditText)(((SAPbouiCOM.Matrix)frmItms.Item("38").Specific).Columns.Item("25").Cells.Item(RowSelected).Specific)).Value, "yyyyMMdd",
                    System.Globalization.DateTimeFormatInfo.InvariantInfo, System.Globalization.DateTimeStyles.None, out origTime);
                frmItms = null;

                //get data
                string strSql = "SELECT isnull(U_PlanByWhs,'N') PlanByWhs, isnull(U_ProdUseCalendar,'N') UseCalendar FROM dbo.[@LBSIPEGP] with (nolock) ";
                // Both flags default to 'N' in SQL when null and are upper-cased here. A missing
                // parameter row is handled just below with the same 'N' values.
                oRecSet.DoQuery(strSql);
                string strPlanByWhs, strUseCalendar;
                if (oRecSet.EoF) {
                    strPlanByWhs = "N";
                    strUseCalendar = "N";
                }
                else {
                    strPlanByWhs = oRecSet.Fields.Item("PlanByWhs").Value.ToString().ToUpper();
                    strUseCalendar = oRecSet.Fields.Item("UseCalendar").Value.ToString().ToUpper();
                }
                // The item code is embedded with quotes doubled. For example, A'1 becomes A''1.
                strSql = "SELECT 1 FROM dbo.OITT with (nolock) WHERE OITT.Code = '" + ItemCode.Replace("'", "''") + "' ";
                oRecSet.DoQuery(strSql);
                if (oRecSet.EoF) {
                    // Items with no OITT row leave the date unchanged. The finally block still
                    // releases the recordset.
                    return;
                }
                // Placeholders are item, warehouse, unquoted quantity, today as yyyyMMdd, the
                // plan-by-warehouse flag and a literal "Y". For example, qty 2.5 is inserted as
                // 2.5 without quotes.
                strSql = @"LBSIQ_MatlPlanWhatIf '{0}','{1}',{2},'{3}','{4}','{5}'";
                // qty is formatted with the invariant culture. The SQL text receives it exactly as
                // string.Format renders it.
                strSql = string.Format(strSql, ItemCode.Replace("'", "''"), strWhsCode.Replace("'", "''"), qty.ToString(System.Globalization.CultureInfo.InvariantCulture), origDate.ToString("yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture), strPlanByWhs, "Y");
                // Only the first row's TotLeadTime is used.
                oRecSet.DoQuery(strSql);
                // No rows means zero lead time, so the new date becomes today.
                if (oRecSet.EoF) leadTime = 0;
                else {
                    // int.Parse needs whole-number text. Something like "7.5" or an empty value
                    // throws, the outer catch reports it, and the cell is not changed.
                    leadTime = int.Parse(oRecSet.Fields.Item("TotLeadTime").Value.ToString());
                }
                // The calendar script reads the weekend window and holiday code of the company's
                // holiday set (OADM joined to OHLD, where ignrWnd = 'N'). It fills @WeekEnd with
                // weekday numbers from WndFrm to WndTo, wrapping past 7 when WndFrm > WndTo. It
                // then steps forward one day at a time from now, counting a day only when it is
                // outside every loaded holiday range and not a weekend day, until the lead time is
                // used up.
                if (strUseCalendar.ToUpper() == "Y") {
                    //add lead time using SAP holidays
                    strSql = @"DECLARE @OrigDate datetime
DECLARE @Days int
DECLARE @NewDate datetime
DECLARE @WndFrm int
DECLARE @WndTo int
DECLARE @WeekEnd as table(DayNum int)
DECLARE @HldCode nvarchar(20)
DECLARE @CurrDay int
DECLARE @Count int
DECLARE @ChkComp nvarchar(1)
SET @OrigDate = getdate()
SET @Days = " + leadTime.ToString("F0") + @"
SELECT @WndFrm = OHLD.WndFrm, @WndTo = OHLD.WndTo, @HldCode = OHLD.HldCode FROM OHLD (nolock)
  INNER JOIN OADM (nolock) ON OADM.HldCode = OHLD.HldCode WHERE OHLD.ignrWnd = 'N'
SET @CurrDay = @WndFrm
IF @WndFrm > @WndTo
BEGIN
  WHILE @CurrDay < 8
  BEGIN
    INSERT INTO @WeekEnd VALUES(@CurrDay)
    SET @CurrDay = @CurrDay + 1
  END
  SET @CurrDay = 1
END
WHILE @CurrDay <= @WndTo
BEGIN
  INSERT INTO @WeekEnd VALUES(@CurrDay)
  SET @CurrDay = @CurrDay + 1
END
SELECT HLD1.StrDate, HLD1.EndDate INTO #TempHol FROM HLD1 (nolock) WHERE HLD1.HldCode = @HldCode AND HLD1.StrDate >= @OrigDate
ORDER BY HLD1.StrDate
SET @NewDate = @OrigDate
SET @Count = @Days
WHILE @Count > 0
BEGIN
  SET @ChkComp = 'N'
  WHILE @ChkComp = 'N'
  BEGIN
    DELETE FROM #TempHol
    WHERE EndDate < @NewDate
    SET @NewDate = dateadd(d, 1, @NewDate)
    IF NOT ((SELECT count(*) FROM #TempHol WHERE @NewDate BETWEEN StrDate AND EndDate) > 0 OR
            (datepart(weekday,@NewDate) IN (SELECT DayNum FROM @WeekEnd)))
    BEGIN
      SET @Count = @Count - 1
      SET @ChkComp = 'Y'
    END
  END
END
DROP TABLE #TempHol
SELECT @NewDate 'NewDate' ";
                    // Worked case: WndFrm 7 and WndTo 1 give weekend days {7, 1}. With a lead time
                    // of 2 and tomorrow falling on weekday 7, steps land on 7 and 1 (skipped),
                    // then 2 and 3 (counted), so the result is four days ahead. With no OHLD row
                    // the variables stay NULL, no weekend days or holidays load, and plain days
                    // are counted. Weekday numbers follow the session's DATEFIRST setting.
                    oRecSet.DoQuery(strSql);
                    // Fallback when no row comes back: plain calendar days from today, the same
                    // result as the non-calendar branch.
                    if (oRecSet.EoF) {
                        newDate = Microsoft.VisualBasic.DateAndTime.Today.Date.AddDays(leadTime);
                    }
                    else {
                        // The returned value carries the time of getdate(); only the date survives
                        // the yyyyMMdd write below. If the text does not parse, newDate is
                        // DateTime.MinValue and is written as 00010101.
                        DateTime.TryParse(oRecSet.Fields.Item("NewDate").Value.ToString(), out newDate);
                    }
                }
                else {
                    // Without the calendar, lead time is added as plain days. For example, a lead
                    // time of 10 gives today plus 10 days, weekends included.
                    newDate = Microsoft.VisualBasic.DateAndTime.Today.Date.AddDays(leadTime);
                }
                //set the value
                frmItms = SboApplication.Forms.Item(frmUniqueId).Items;
                // The form is switched to update mode so the client treats the changed cell as an
                // edit to save. Any exception from the mode change or the write is caught by the
                // empty handler and does not reach HandleException.
                try {
                    SboApplication.Forms.Item(frmUniqueId).Mode = SAPbouiCOM.BoFormMode.fm_UPDATE_MODE;
                    ((SAPbouiCOM.EditText)((SAPbouiCOM.Matrix)frmItms.Item("38").Specific).Columns.Item("25").Cells.Item(RowSelected).Specific).Value = newDate.ToString("yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture);
                }
                catch (Exception) {

                }
                // The Items reference is dropped before the recordset is released in finally.
                frmItms = null;
            }
            catch (Exception ex) {
                _calsaZo.HandleException(string.Format("{0}.{1}", this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name), ex);
            }
            finally {
                // Released on every path, including the early return for items without an OITT
                // row.
                object comObject = oRecSet;
                _calsaZo.ReleaseComObject(ref comObject, true);
            }
        }

        /// <summary>
        /// Collects document keys from the active sales order (139) or production order (65211) and
        /// opens the Create Supply window with them, one window at a time. Returns false only when
        /// an exception occurs, and also returns true when the window is refused because one is
        /// already open.
        /// </summary>
        private bool MatlPlanCreateSupply(SAPbouiCOM.MenuEvent pVal, string formType) {
            // Defaults passed on for any other form type: DocEntry and DocNum 0, PlanningType -1
            // and an empty strType.
            int DocEntry = 0, DocNum = 0, PlanningType = -1;
            bool rtnVal;
            string strType = "";
            string ItemCode = "";
            DocEntry = 0;
            try {
                // The form type text from MenuEvent selects which header data source and which
                // matrix cell are read.
                switch (formType) {
                    case "139":
                        SAPbouiCOM.DBDataSources objColl = SboApplication.Forms.ActiveForm.DataSources.DBDataSources;
                        // Header keys come from offset 0 of the ORDR data source. int.TryParse
                        // writes 0 to its out argument when parsing fails, so unparsable text
                        // gives 0 here.
                        int.TryParse(objColl.Item("ORDR").GetValue("DocEntry",0).ToString(), out DocEntry);
                        int.TryParse(objColl.Item("ORDR").GetValue("DocNum",0).ToString(), out DocNum);
                        // Column "110" of matrix "38" at RowSelected. Text that does not parse
                        // sets PlanningType to 0, not the -1 default, because TryParse always
                        // assigns its out argument.
                        int.TryParse(((SAPbouiCOM.EditText)(((SAPbouiCOM.Matrix)SboApplication.Forms.ActiveForm.Items.Item("38").Specific).Columns.Item("110").Cells.Item(RowSelected).Specific)).Value.ToString(), out PlanningType);
                        objColl = null;
                        break;
                    case "65211":
                        SAPbouiCOM.DBDataSources objColl2 = SboApplication.Forms.ActiveForm.DataSources.DBDataSources;
                        int.TryParse(objColl2.Item("OWOR").GetValue("DocEntry",0).ToString(), out DocEntry);
                        int.TryParse(objColl2.Item("OWOR").GetValue("DocNum",0).ToString(), out DocNum);
                        objColl2 = null;
                        // Production orders supply their keys from OWOR offset 0, and strType is
                        // taken from column "4" of matrix "37" at RowSelected. PlanningType stays
                        // -1 on this path.
                        strType = ((SAPbouiCOM.EditText)(((SAPbouiCOM.Matrix)SboApplication.Forms.ActiveForm.Items.Item("37").Specific).Columns.Item("4").Cells.Item(RowSelected).Specific)).Value.ToString();
                        break;
                }
                // The form type, both document keys, PlanningType and strType are passed in, and
                // the constructor does the rest.
                if (_calsaZo.CheckFormCount(CALRALOR_MatlPlanCreateSupply.FormType) == 0) {
                    SAPbobsCOM.Company company = SboCompany;
                    SAPbouiCOM.Application application = SboApplication;
                    CALRALOR_MatlPlanCreateSupply newForm = new CALRALOR_MatlPlanCreateSupply(ref _calsaZo, ref company, ref application, formType,
                        DocEntry, DocNum, PlanningType, strType);
                    SboApplication = application;
                    SboCompany = company;
                }
                else {
                    _calsaZo.UpdateStatus("Another Create Supply screen is already open", SAPbouiCOM.BoStatusBarMessageType.smt_Error);
                }
                // Set whether the window opened or the status-bar error was shown.
                rtnVal = true;
            }
            catch (Exception ex) {
                _calsaZo.HandleException(string.Format("{0}.{1}", this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name), ex);
                rtnVal = false;
            }
            // MenuEvent ignores this value, so the caller sees failures only through
            // HandleException.
            return rtnVal;
        }

        /// <summary>
        /// Execute on status bar events.
        /// </summary>
        /// <param name="text">The status bar text.</param>
        /// <param name="messageType">The message type.</param>
        public override void StatusBarEvent(string text, SAPbouiCOM.BoStatusBarMessageType messageType) {
            //Call base class
            base.StatusBarEvent(text, messageType);
        }
    }
}
