/*
 * Opens a small "Create Supply" dialog that raises one purchase order or one production order to
 * cover a line on a sales order or a production order. The constructor stores the source document
 * keys and then builds the form in code. GetLineDetails queries the source line and fills the
 * form's user data sources with the item, vendor, open quantity and a due date, and stores the
 * item's procurement method in PrcrmntMtd. When Ok is pressed, ValidateEntry checks the input.
 * PrcrmntMtd then picks CreatePurchaseOrder or CreateProdOrder. For a sales-order source,
 * UpdateSalesOrderPoTrg then writes the new document's keys back to the sales order line.
 */
using System;
using System.Linq;
using Microsoft.VisualBasic;
using SAPbouiCOM;
using SAPbobsCOM;
using CalsaZo;

namespace GaldeMex
{
    public partial class CALRALOR_MatlPlanCreateSupply
    {
        #region "Private Variables and Constants"

        /// <summary>
        /// The dialog's UI form, set by CreateForm and set to null by Dispose. Every handler checks
        /// it against null before using it.
        /// </summary>
        private Form _form;
        private const string _FORM_XML = "CALRALOR_MatlPlanCreateSup.xml";
        /// <summary>
        /// Form type passed to GetNewFormUid and to the creation parameters, so every instance of
        /// this dialog shares this type but gets its own unique ID.
        /// </summary>
        private const string _FORM_TYPE = "CALRALOR_MPCREATESUP";
        private const string _MENU_ID = "CALRALOR_AMMPCREATESUP";

        /// <summary>
        /// Shared helpers and the DI API and UI API sessions, all passed in by the caller and used
        /// for queries, document creation, status messages and COM cleanup.
        /// </summary>
        private CalsaZo.CalsaZo _calsaZo;
        private SAPbobsCOM.Company _sboCompany;
        private SAPbouiCOM.Application _sboApplication;

        #endregion


        #region "Private Variables and Constants"

        /// <summary>
        /// Form type of the calling screen. The value "139" selects the sales order (ORDR/RDR1)
        /// path everywhere in this class; any other value is treated as a production order source.
        /// </summary>
        private string InFormType;
        /// <summary>
        /// UID of the calling form. ItemEvent cancels that form's before-action events and brings
        /// this dialog to the front, so the user stays in the dialog.
        /// </summary>
        private string InFormUID;

        /// <summary>
        /// Key of the source document. It filters the queries in GetLineDetails and
        /// UpdateSalesOrderPoTrg and becomes the production order origin for sales-order sources.
        /// </summary>
        private int DocEntry;
        private int DocNum;
        /// <summary>
        /// Source line number. It is used only on the sales order path, where it picks the RDR1 row
        /// to read and update.
        /// </summary>
        private int LineNum;
        /// <summary>
        /// Component item code. It selects the WOR1 row on the production order path; quotes in it
        /// are doubled before it goes into the query.
        /// </summary>
        private string ItemCode;
        /// <summary>
        /// Procurement method of the item, read in GetLineDetails. "B" routes Ok to a purchase
        /// order and makes the vendor required. "M" hides the vendor fields. Any value other than
        /// "B" leads to a production order.
        /// </summary>
        private string PrcrmntMtd;
        /// <summary>
        /// OriginAbs of the source production order, 0 when it has none. A positive value makes the
        /// new production order inherit that sales order as its origin.
        /// </summary>
        private int PrdSourceSO;

        /// <summary>
        /// Entry and number of the document just added. They are set right after a successful Add
        /// and then written into RDR1 and POR1 by UpdateSalesOrderPoTrg.
        /// </summary>
        private int NewDocEntry;
        private int NewDocNum;

        #endregion


        #region "Properties"

        /// <summary>
        /// Exposes the form type and menu ID as static values, so other code can identify this
        /// dialog without creating an instance.
        /// </summary>
        public static string FormType
        {
            get
            {
                return _FORM_TYPE;
            }
        }

        public static string MenuId
        {
            get
            {
                return _MENU_ID;
            }
        }

        #endregion


        #region "Constructors"

        /// <summary>
        /// Stores the source document keys before building the form, because InitializeForm calls
        /// GetLineDetails, which reads InFormType, DocEntry, LineNum and ItemCode straight away.
        /// The docNum value is used only in the comments and remarks of the new document.
        /// </summary>
        public CALRALOR_MatlPlanCreateSupply(ref CalsaZo.CalsaZo calsaZo, ref SAPbobsCOM.Company sboCompany, ref SAPbouiCOM.Application sboApplication, string formType, int docEntry, int docNum, int lineNum, string itemCode)
        {
            this.InFormType = formType;
            this.DocEntry = docEntry;
            this.DocNum = docNum;
            this.LineNum = lineNum;
            this.ItemCode = itemCode;

            this._calsaZo = calsaZo;
            this._sboCompany = sboCompany;
            this._sboApplication = sboApplication;

            AddEventHandlers();
            InitializeForm();

        }

        #endregion


        #region "Form Event Handlers"

        /// <summary>
        /// Builds and shows the dialog, then loads the source line. If any step throws, the form
        /// drops to view mode and a "Form Load Failed" status is shown, so nothing can be submitted
        /// from a half-built form.
        /// </summary>
        private void InitializeForm()
        {
            FormCreationParams oCreationParams = null;
            object comObj;

            try
            {
                // CreateForm assigns _form. The menu and mode calls that follow depend on that
                // assignment having worked.
                CreateForm();

                _form.EnableMenu("1281", false);
                _form.EnableMenu("1282", false);
                _calsaZo.DisableRecordNavigationMenu(_form);
                _form.EnableMenu("520", false);

                // CreateForm leaves the form in OK mode; the mode is set to add both before and
                // after it is made visible and updated.
                _form.Mode = BoFormMode.fm_ADD_MODE;
                _form.Visible = true;
                _form.Update();
                _form.Mode = BoFormMode.fm_ADD_MODE;

                // The Boolean result is not checked. If the query returns no row, the fields stay
                // empty and ValidateEntry rejects the zero quantity when Ok is pressed.
                GetLineDetails();

                // Focus is moved through the vendor field and ends on the due date field.
                _form.ActiveItem = "txtCardCd";
                _form.ActiveItem = "txtDueDt";

                return;
            }
            catch (Exception ex)
            {
                _form.Mode = BoFormMode.fm_VIEW_MODE;
                _calsaZo.UpdateStatus("Form Load Failed", BoStatusBarMessageType.smt_Error);
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name), ex);
                return;
            }
            finally
            {
                comObj = oCreationParams;
                _calsaZo.ReleaseComObject(ref comObj, false);
            }
        }

        /// <summary>
        /// Declares the unbound user data sources that hold all of the dialog's values. CreateForm
        /// calls this before adding any edit field, because each field binds to one of these names.
        /// </summary>
        private void AddDataSourceToForm()
        {
            try
            {
                var UDS = _form.DataSources.UserDataSources;

                UDS.Add("U_ItemCd", BoDataType.dt_SHORT_TEXT, 20);
                UDS.Add("U_ItemNm", BoDataType.dt_LONG_TEXT, 254);
                // The due date is stored as a date source. GetLineDetails writes it as yyyyMMdd
                // text through ValueEx, and the create methods parse it back in that same format.
                UDS.Add("U_DueDt", BoDataType.dt_DATE, 254);
                UDS.Add("U_CardCd", BoDataType.dt_SHORT_TEXT, 254);
                UDS.Add("U_CardNm", BoDataType.dt_LONG_TEXT, 254);
                UDS.Add("U_Qty", BoDataType.dt_QUANTITY, 254);

                UDS = null;
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name), ex);
            }
        }

        /// <summary>
        /// Adds the single-selection choose-from-list "CFLOCRD" on business partners. txtCardCd is
        /// linked to it by UID in CreateForm, and HandleChooseFromListEvent copies the picked code
        /// and name into the form.
        /// </summary>
        private void AddChooseFromList()
        {
            ChooseFromListCollection CFLs = null;
            SAPbouiCOM.Condition oCon = null;
            SAPbouiCOM.Conditions oCons = null;
            oCon = null;

            SAPbouiCOM.ChooseFromList oCFL = null;
            ChooseFromListCreationParams oCFLCreationParams = null;
            object comObj;

            try
            {
                CFLs = _form.ChooseFromLists;

                //Vendor - All Vendors
                oCFLCreationParams = (ChooseFromListCreationParams)_sboApplication.CreateObject(BoCreatableObjectType.cot_ChooseFromListCreationParams);
                oCFLCreationParams.MultiSelection = false;
                oCFLCreationParams.ObjectType = "2";
                oCFLCreationParams.UniqueID = "CFLOCRD";
                oCFL = CFLs.Add(oCFLCreationParams);

                //Adding Conditions to CFL1
                oCons = oCFL.GetConditions();
                // A single condition: CardType must equal "S", so only vendor records are offered
                // in the list.
                oCon = oCons.Add();
                oCon.Alias = "CardType";
                oCon.Operation = BoConditionOperation.co_EQUAL;
                oCon.CondVal = "S";

                oCFL.SetConditions(oCons);

                // The condition objects are released here and again in finally, so they are
                // released even when an earlier step throws.
                comObj = oCon;
                _calsaZo.ReleaseComObject(ref comObj, false);
                comObj = oCons;
                _calsaZo.ReleaseComObject(ref comObj, false);
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name), ex);
            }
            finally
            {
                comObj = oCon;
                _calsaZo.ReleaseComObject(ref comObj, false);
                comObj = oCons;
                _calsaZo.ReleaseComObject(ref comObj, false);
                comObj = oCFL;
                _calsaZo.ReleaseComObject(ref comObj, false);
                comObj = CFLs;
                _calsaZo.ReleaseComObject(ref comObj, false);
                comObj = oCFLCreationParams;
                _calsaZo.ReleaseComObject(ref comObj, false);
            }
        }

        #endregion


        #region "Event Handlers - Select Sub-Event Handlers"

        private void MenuEvent(ref SAPbouiCOM.MenuEvent pVal, ref bool BubbleEvent)
        {
            try
            {
                if (_form != null && _form.Selected)
                {
                    if (!pVal.BeforeAction)
                    {
                        string MenuUID = pVal.MenuUID;
                    }
                    if (pVal.BeforeAction)
                    {
                        string MenuUID = pVal.MenuUID;
                        if (MenuUID == "275")
                        {

                        }
                    }
                }
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name), ex);
            }
        }

        /// <summary>
        /// Routes events for this dialog by phase. The before-action phase handles button presses,
        /// key presses and unload. The after-action phase handles activation, choose-from-list and
        /// clicks. Events for other forms only matter when they come from the calling form.
        /// </summary>
        private void ItemEvent(string FormUID, ref SAPbouiCOM.ItemEvent pVal, ref bool BubbleEvent)
        {
            try
            {

                // Compares FormUID with this instance's form UID, so several open dialogs of the
                // same type each react only to their own events.
                if (_form != null && _form.UniqueID == FormUID)
                {
                    // Before event handling
                    if (pVal.BeforeAction)
                    {
                        switch (pVal.EventType)
                        {
                            case BoEventTypes.et_ITEM_PRESSED:
                                HandleItemPressedEvent(FormUID, ref pVal, ref BubbleEvent);
                                break;
                            case BoEventTypes.et_KEY_DOWN:
                                HandleKeyDownEvent(FormUID, ref pVal, ref BubbleEvent);
                                break;
                            // On unload the reference is dropped first, so any later event for
                            // that UID fails the _form null check.
                            case BoEventTypes.et_FORM_UNLOAD:
                                Dispose();
                                break;
                        }
                    }
                    else
                    {
                        // After event handling
                        switch (pVal.EventType)
                        {
                            case BoEventTypes.et_FORM_ACTIVATE:
                                HandleFormActivateEvent(FormUID, ref pVal, ref BubbleEvent);
                                break;
                            case BoEventTypes.et_CHOOSE_FROM_LIST:
                                HandleChooseFromListEvent(FormUID, ref pVal, ref BubbleEvent);
                                break;
                            case BoEventTypes.et_CLICK:
                                HandleClickEvent(FormUID, ref pVal, ref BubbleEvent);
                                break;
                        }
                    }
                }
                else
                {
                    // Uses the before-action flag, so the calling form's event is cancelled before
                    // it acts and this dialog is selected in its place.
                    if (_form != null && pVal.Before_Action)
                    {
                        if (FormUID == this.InFormUID)
                        {
                            _form.Select();
                            BubbleEvent = false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name), ex);
            }
        }

        /// <summary>
        /// Handles the two buttons. "1" validates and then creates the supply document, and closes
        /// the form only if creation returned true. "2" only clears the form reference and lets the
        /// event go on.
        /// </summary>
        private void HandleItemPressedEvent(string FormUID, ref SAPbouiCOM.ItemEvent pVal, ref bool BubbleEvent)
        {
            try
            {
                var itemId = pVal.ItemUID;

                if (itemId == "1")
                {
                    if (ValidateEntry())
                    {
                        // Only "B" leads to a purchase order. Both "M" and any other value leave
                        // by the production order branch.
                        if (PrcrmntMtd == "B")
                        {
                            if (CreatePurchaseOrder())
                                _form.Close();
                        }
                        else
                        {
                            if (CreateProdOrder())
                                _form.Close();
                        }
                    }
                    else
                    {
                        // Cancelling the press keeps the dialog open with the message and focus
                        // that ValidateEntry set.
                        BubbleEvent = false;
                    }
                }
                else if (itemId == "2")
                {
                    Dispose();
                }

            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name), ex);
            }
        }

        private void HandleKeyDownEvent(string FormUID, ref SAPbouiCOM.ItemEvent pVal, ref bool BubbleEvent)
        {
            try
            {

            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name), ex);
            }
        }

        private void HandleClickEvent(string FormUID, ref SAPbouiCOM.ItemEvent pVal, ref bool BubbleEvent)
        {
            try
            {
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name), ex);
            }
        }

        private void HandleFormActivateEvent(string FormUID, ref SAPbouiCOM.ItemEvent pVal, ref bool BubbleEvent)
        {
            try
            {
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name), ex);
            }
        }

        /// <summary>
        /// Handles the after-action of the vendor choose-from-list. It takes the first column of
        /// the first selected row and copies the code and the looked-up name into the user data
        /// sources.
        /// </summary>
        private void HandleChooseFromListEvent(string FormUID, ref SAPbouiCOM.ItemEvent pVal, ref bool BubbleEvent)
        {
            IChooseFromListEvent oCFLEvento = null;
            SAPbouiCOM.DataTable oDataTable = null;

            String val = "";
            object comObj;

            try
            {
                oCFLEvento = (IChooseFromListEvent)pVal;
                oDataTable = oCFLEvento.SelectedObjects;

                // No selected objects means the list was closed without a choice. The event is
                // cancelled and the fields stay as they were.
                if (oDataTable == null)
                {
                    BubbleEvent = false;
                    return;
                }

                // Column 0 of row 0 is the business partner code, because MultiSelection is false
                // and the list's alias is CardCode.
                val = oDataTable.GetValue(0, 0).ToString();

                // Only a successful action with a non-empty code updates the fields. For example,
                // choosing vendor V100 sets U_CardCd to V100 and U_CardNm to GetBPName("V100").
                if (oCFLEvento.ActionSuccess && val != "")
                {
                    if (pVal.ItemUID == "txtCardCd")
                    {
                        _form.DataSources.UserDataSources.Item("U_CardCd").ValueEx = val;
                        _form.DataSources.UserDataSources.Item("U_CardNm").ValueEx = _calsaZo.GetBPName(val);
                    }
                }
                BubbleEvent = false;
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name), ex);
            }
            finally
            {
                comObj = oDataTable;
                _calsaZo.ReleaseComObject(ref comObj, false);
                comObj = oCFLEvento;
                _calsaZo.ReleaseComObject(ref comObj, false);
            }
        }

        #endregion


        #region "Private Functions"

        /// <summary>
        /// Only sets the form reference to null. No COM object is released and the UI form itself
        /// is not closed here.
        /// </summary>
        private void Dispose()
        {
            try
            {
                _form = null;
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name), ex);
            }
        }

        /// <summary>
        /// Reads the source line, fills the user data sources, sets PrcrmntMtd, and picks a due
        /// date that is never before today. Returns false when no row matches or the query throws,
        /// leaving the fields as they were.
        /// </summary>
        private bool GetLineDetails()
        {
            SAPbobsCOM.Recordset rs = null;
            string sQry = "";
            object comObj;

            DateTime docDate, lineDueDt, headDueDt;

            try
            {
                rs = (SAPbobsCOM.Recordset)_sboCompany.GetBusinessObject(BoObjectTypes.BoRecordset);

                // Sales order source. The quantity is the line's open quantity. The date is the
                // ship date, or today when it is null, moved back by U_DockToStockDays from the
                // one-row @LBSIPEGP join, where null counts as 0.
                if (this.InFormType == "139")
                {
                    sQry = "SELECT OITM.ItemCode, OITM.ItemName, ISNULL(OITM.CardCode,'') CardCode, " +
                            "       ISNULL(OCRD.CardName,'') CardName, RDR1.OpenQty Qty, " +
                            "        dateadd(dd, (ISNULL(U_DockToStockDays,0) * -1), isnull(RDR1.ShipDate,getdate())) ShipDate, " +
                            "       OITM.PrcrmntMtd " +
                            "FROM dbo.ORDR with (nolock) " +
                            "INNER JOIN dbo.RDR1 with (nolock) ON RDR1.DocEntry = ORDR.DocEntry " +
                            "INNER JOIN dbo.OITM with (nolock) ON OITM.ItemCode = RDR1.ItemCode " +
                            "LEFT JOIN dbo.OCRD with (nolock) ON OCRD.CardCode = OITM.CardCode " +
                            "LEFT JOIN dbo.[@LBSIPEGP] PEGP with (nolock) ON Code = 1 " +
                            "WHERE ORDR.DocEntry = " + this.DocEntry + " AND RDR1.LineNum = " + this.LineNum + " ";
                    rs.DoQuery(sQry);

                    // No matching line ends the method before the form title or date is touched.
                    if (rs.EoF) return false;

                    var UDS = _form.DataSources.UserDataSources;
                    UDS.Item("U_ItemCd").ValueEx = rs.Fields.Item("ItemCode").Value.ToString();
                    UDS.Item("U_ItemNm").ValueEx = rs.Fields.Item("ItemName").Value.ToString();
                    UDS.Item("U_CardCd").ValueEx = rs.Fields.Item("CardCode").Value.ToString();
                    UDS.Item("U_CardNm").ValueEx = rs.Fields.Item("CardName").Value.ToString();
                    UDS.Item("U_Qty").ValueEx = rs.Fields.Item("Qty").Value.ToString();
                    PrcrmntMtd = rs.Fields.Item("PrcrmntMtd").Value.ToString();

                    // The ship date already has the dock-to-stock days taken off. For example,
                    // ship date June 10 with 3 days gives June 7, which is used as is unless it is
                    // before today.
                    headDueDt = DateTime.Parse(rs.Fields.Item("ShipDate").Value.ToString());
                    docDate = headDueDt;
                    // A date in the past is lifted to today, so the purchase or production order
                    // never starts with a past due date.
                    if (DateTime.Compare(headDueDt, DateAndTime.Today) < 0) docDate = DateAndTime.Today;

                    UDS = null;
                }
                else
                {
                    // Production order source. TOP 1 takes only the first WOR1 row for the item,
                    // even if the item appears on several lines. The quantity left to supply is
                    // planned minus issued, for example 50 - 20 = 30.
                    sQry = "SELECT TOP 1 OITM.ItemCode, OITM.ItemName, isnull(OITM.CardCode,'') CardCode, " +
                            "       isnull(OCRD.CardName,'') CardName, WOR1.PlannedQty - WOR1.IssuedQty Qty, " +
                            "       dateadd(dd, (ISNULL(U_DockToStockDays,0) * -1), ISNULL(WOR1.U_LBSISStart,getdate())) LStartDt, " +
                            "       dateadd(dd, (ISNULL(U_DockToStockDays,0) * -1), ISNULL(OWOR.U_LBSISStart,getdate())) HStartDt, " +
                            "       OWOR.DueDate, OITM.PrcrmntMtd, isnull(OWOR.OriginAbs,0) OriginAbs " +
                            "FROM dbo.OWOR with (nolock) " +
                            "INNER JOIN dbo.WOR1 with (nolock) ON WOR1.DocEntry = OWOR.DocEntry " +
                            "INNER JOIN dbo.OITM with (nolock) ON OITM.ItemCode = WOR1.ItemCode " +
                            "LEFT JOIN dbo.OCRD with (nolock) ON OCRD.CardCode = OITM.CardCode " +
                            "LEFT JOIN dbo.[@LBSIPEGP] PEGP with (nolock) ON Code = 1 " +
                            "WHERE OWOR.DocEntry = " + this.DocEntry + " AND WOR1.ItemCode = '" + ItemCode.Replace("'", "''") + "' ";
                    rs.DoQuery(sQry);

                    if (rs.EoF) return false;

                    var UDS = _form.DataSources.UserDataSources;
                    UDS.Item("U_ItemCd").ValueEx = rs.Fields.Item("ItemCode").Value.ToString();
                    UDS.Item("U_ItemNm").ValueEx = rs.Fields.Item("ItemName").Value.ToString();
                    UDS.Item("U_CardCd").ValueEx = rs.Fields.Item("CardCode").Value.ToString();
                    UDS.Item("U_CardNm").ValueEx = rs.Fields.Item("CardName").Value.ToString();
                    UDS.Item("U_Qty").ValueEx = rs.Fields.Item("Qty").Value.ToString();
                    PrcrmntMtd = rs.Fields.Item("PrcrmntMtd").Value.ToString();

                    lineDueDt = DateTime.Parse(rs.Fields.Item("LStartDt").Value.ToString());
                    headDueDt = DateTime.Parse(rs.Fields.Item("HStartDt").Value.ToString());
                    DateTime prodDueDt = DateTime.Parse(rs.Fields.Item("DueDate").Value.ToString());
                    // OriginAbs comes back as 0 when the production order has no origin, so
                    // int.Parse sees a number on both paths.
                    PrdSourceSO = int.Parse(rs.Fields.Item("OriginAbs").Value.ToString());

                    // Picks the first date that is not in the past: the line start, then the
                    // header start, then the order due date, then today. For example, if today is
                    // the 10th, with line start on the 8th, header start on the 12th and due date
                    // on the 20th, the date chosen is the 12th.
                    if (DateTime.Compare(lineDueDt, DateAndTime.Today) < 0)
                        if (DateTime.Compare(headDueDt, DateAndTime.Today) < 0)
                            if (DateTime.Compare(prodDueDt, DateAndTime.Today) < 0)
                                docDate = DateAndTime.Today;
                            else
                                docDate = prodDueDt;
                        else
                            docDate = headDueDt;
                    else
                        docDate = lineDueDt;

                    UDS = null;
                }

                // Adjusts the form for the procurement method. "M" hides the vendor label and
                // fields and titles the form for a production order. Every other value keeps the
                // vendor fields and titles it for a purchase order.
                if (PrcrmntMtd == "M")
                {
                    _form.Items.Item("lblCardCd").Visible = false;
                    _form.Items.Item("txtCardCd").Visible = false;
                    _form.Items.Item("txtCardNm").Visible = false;

                    _form.Title = "Create Supply - Production Order";

                }
                else
                {
                    _form.Title = "Create Supply - Purchase Order";
                }

                // Stored as yyyyMMdd in invariant culture, the same pattern that the create
                // methods use with TryParseExact.
                _form.DataSources.UserDataSources.Item("U_DueDt").ValueEx = docDate.ToString("yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture);

                return true;
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name), ex);
                return false;
            }
            finally
            {
                comObj = rs;
                _calsaZo.ReleaseComObject(ref comObj, true);
            }

        }

        /// <summary>
        /// Adds a one-line purchase order for the form's vendor, item, quantity and due date. For
        /// sales-order sources it also links the order line through UpdateSalesOrderPoTrg. It ends
        /// a transaction only when the company reports one open: commit on success, rollback
        /// otherwise.
        /// </summary>
        private bool CreatePurchaseOrder()
        {
            SAPbobsCOM.Documents oPO = null;
            int result = 0;
            int errCode = 0;
            string errMsg = "";
            object comObj;

            try
            {
                oPO = (SAPbobsCOM.Documents)_sboCompany.GetBusinessObject(BoObjectTypes.oPurchaseOrders);
                oPO.DocObjectCode = BoObjectTypes.oPurchaseOrders;
                oPO.CardCode = _form.DataSources.UserDataSources.Item("U_CardCd").ValueEx;
                DateTime dt;
                // If the text does not match yyyyMMdd, TryParseExact leaves dt as
                // DateTime.MinValue, and that value is assigned to the due date.
                DateTime.TryParseExact(_form.DataSources.UserDataSources.Item("U_DueDt").ValueEx.ToString(), "yyyyMMdd", System.Globalization.DateTimeFormatInfo.InvariantInfo, System.Globalization.DateTimeStyles.None, out dt);
                oPO.DocDueDate = dt;
                oPO.Lines.ItemCode = _form.DataSources.UserDataSources.Item("U_ItemCd").ValueEx;
                // ValidateEntry has already checked this value with TryParse; double.Parse here
                // throws if the text cannot be read, and the catch then rolls back.
                oPO.Lines.Quantity = double.Parse(_form.DataSources.UserDataSources.Item("U_Qty").ValueEx);
                // The source document number is written with "F0", so it carries no decimals and
                // no group separators.
                if (this.InFormType == "139")
                    oPO.Comments = "Created from Sales Order # " + this.DocNum.ToString("F0");
                else
                    oPO.Comments = "Created from Prod Order # " + this.DocNum.ToString("F0");

                // Add returns 0 on success. Any other value is reported through GetLastError, and
                // no keys are recorded.
                result = oPO.Add();
                if (result == 0)
                {
                    // The new key has to be read right after Add, because GetNewObjectKey reports
                    // the last object that the company session added.
                    NewDocEntry = int.Parse(_sboCompany.GetNewObjectKey());
                    NewDocNum = int.Parse(_calsaZo.GetDocNumber(NewDocEntry.ToString("F0"), CalsaZo.CalsaZo.DocumentTypes.iPurchaseOrder));
                    // For a sales order, a failed link update falls through to the rollback below
                    // and returns false, so the form stays open. For other sources the link step
                    // is skipped.
                    if (this.InFormType == "139" && !UpdateSalesOrderPoTrg("22"))
                    {

                    }
                    else
                    {
                        _calsaZo.UpdateStatus("Purchase Order # " + _calsaZo.GetDocNumber(_sboCompany.GetNewObjectKey(), CalsaZo.CalsaZo.DocumentTypes.iPurchaseOrder) + " Added", SAPbouiCOM.BoStatusBarMessageType.smt_Success);
                        if (_sboCompany.InTransaction) _sboCompany.EndTransaction(SAPbobsCOM.BoWfTransOpt.wf_Commit);
                        return true;
                    }
                }
                else
                {
                    // The DI API error text is shown in the status bar; the error code is fetched
                    // but only the message is used.
                    _sboCompany.GetLastError(out errCode, out errMsg);
                    _calsaZo.UpdateStatus("Error Adding Purchase Order: " + errMsg, SAPbouiCOM.BoStatusBarMessageType.smt_Error);
                }

                // Reached after a failed Add or a failed link update. The method then reports
                // false, so the dialog is not closed.
                if (_sboCompany.InTransaction) _sboCompany.EndTransaction(SAPbobsCOM.BoWfTransOpt.wf_RollBack);
                return false;
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name), ex);
                if (_sboCompany.InTransaction) _sboCompany.EndTransaction(SAPbobsCOM.BoWfTransOpt.wf_RollBack);
                return false;
            }
            finally
            {
                comObj = oPO;
                _calsaZo.ReleaseComObject(ref comObj, false);
            }
        }

        /// <summary>
        /// Adds a production order for the form's item, quantity and due date inside a transaction
        /// that this method starts. The new order is committed only after the optional sales order
        /// link succeeds; every other outcome rolls back.
        /// </summary>
        private bool CreateProdOrder()
        {
            SAPbobsCOM.ProductionOrders oOrder = null;
            int result = 0;
            int errCode = 0;
            string errMsg = "";
            object comObj;

            try
            {
                // The transaction opens before the object is created, so the Add and the direct
                // RDR1 update commit or roll back together.
                _sboCompany.StartTransaction();

                oOrder = (SAPbobsCOM.ProductionOrders)_sboCompany.GetBusinessObject(BoObjectTypes.oProductionOrders);
                DateTime dt;
                DateTime.TryParseExact(_form.DataSources.UserDataSources.Item("U_DueDt").ValueEx.ToString(), "yyyyMMdd", System.Globalization.DateTimeFormatInfo.InvariantInfo, System.Globalization.DateTimeStyles.None, out dt);
                oOrder.DueDate = dt;
                oOrder.ItemNo = _form.DataSources.UserDataSources.Item("U_ItemCd").ValueEx;
                oOrder.PlannedQuantity = double.Parse(_form.DataSources.UserDataSources.Item("U_Qty").ValueEx);

                // A sales order source becomes the order's origin. For a production order source,
                // the origin is the parent order's sales order, when it has one.
                if (this.InFormType == "139")
                {
                    oOrder.ProductionOrderOrigin = BoProductionOrderOriginEnum.bopooSalesOrder;
                    oOrder.ProductionOrderOriginEntry = this.DocEntry;

                    oOrder.Remarks = "Created from Sales Order # " + this.DocNum.ToString("F0");
                }
                else
                {
                    // PrdSourceSO is 0 when the source production order has no origin, and then
                    // the origin fields are left unset.
                    if (this.PrdSourceSO > 0)
                    {
                        oOrder.ProductionOrderOrigin = BoProductionOrderOriginEnum.bopooSalesOrder;
                        oOrder.ProductionOrderOriginEntry = this.PrdSourceSO;
                    }

                    oOrder.Remarks = "Created from Prod Order # " + this.DocNum.ToString("F0");
                }

                result = oOrder.Add();
                if (result == 0)
                {
                    NewDocEntry = int.Parse(_sboCompany.GetNewObjectKey());
                    NewDocNum = int.Parse(_calsaZo.GetDocNumber(NewDocEntry.ToString("F0"), CalsaZo.CalsaZo.DocumentTypes.iProdOrder));
                    // Only sales-order sources write back to RDR1, with the type "202". A failure
                    // there leads to the rollback below and returns false.
                    if (this.InFormType == "139" && !UpdateSalesOrderPoTrg("202"))
                    {

                    }
                    else
                    {
                        // NewDocNum was looked up from the new entry just before, so the message
                        // shows the number the user sees.
                        _calsaZo.UpdateStatus("Production Order # " + NewDocNum.ToString("F0") + " Added", SAPbouiCOM.BoStatusBarMessageType.smt_Success);
                        if (_sboCompany.InTransaction) _sboCompany.EndTransaction(SAPbobsCOM.BoWfTransOpt.wf_Commit);
                        return true;
                    }
                }
                else
                {
                    _sboCompany.GetLastError(out errCode, out errMsg);
                    _calsaZo.UpdateStatus("Error Adding Production Order: " + errMsg, SAPbouiCOM.BoStatusBarMessageType.smt_Error);
                }

                // Reached after a failed Add or a failed link update, so neither the order nor the
                // RDR1 change stays in the database.
                if (_sboCompany.InTransaction) _sboCompany.EndTransaction(SAPbobsCOM.BoWfTransOpt.wf_RollBack);
                return false;
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name), ex);
                if (_sboCompany.InTransaction) _sboCompany.EndTransaction(SAPbobsCOM.BoWfTransOpt.wf_RollBack);
                return false;
            }
            finally
            {
                comObj = oOrder;
                _calsaZo.ReleaseComObject(ref comObj, false);
            }
        }

        /// <summary>
        /// Writes the new document's keys into the source sales order line through direct SQL on
        /// the same company session. Returns false on any error, and the caller then rolls back.
        /// </summary>
        private bool UpdateSalesOrderPoTrg(string docType)
        {
            SAPbobsCOM.Recordset rs = null;
            string sQry;
            object comObj;

            try
            {
                rs = (SAPbobsCOM.Recordset)_sboCompany.GetBusinessObject(BoObjectTypes.BoRecordset);

                // "22" comes from CreatePurchaseOrder. Any other value, "202" from
                // CreateProdOrder, takes the else branch, which writes no PoLineNum and touches no
                // POR1 rows.
                if (docType == "22")
                {
                    sQry = "UPDATE dbo.RDR1 with (rowlock) " +
                           "SET RDR1.PoTrgEntry = " + this.NewDocEntry.ToString("F0") + "" +
                           "  , RDR1.PoTrgNum = " + this.NewDocNum.ToString("F0") + "" +
                           "  , RDR1.PoLineNum = 0 " +
                           "  , RDR1.PcDocType = 22 " +
                           "WHERE RDR1.DocEntry = " + this.DocEntry.ToString("F0") + " AND RDR1.LineNum = " + this.LineNum.ToString("F0") + " ";
                    rs.DoQuery(sQry);

                    // Sets base reference, base type '17', base entry and base line on the new
                    // purchase order's lines. They are matched by DocEntry alone, and the order
                    // was added with one line.
                    sQry = "UPDATE dbo.POR1 with (rowlock) " +
                           "SET POR1.BaseRef = " + this.DocNum.ToString("F0") + "" +
                           "  , POR1.BaseType = '17' " +
                           " , POR1.BaseEntry = " + this.DocEntry.ToString("F0") + "" +
                           "  , POR1.BaseLine = " + this.LineNum.ToString("F0") + "" +
                           " WHERE POR1.DocEntry = " + this.NewDocEntry.ToString("F0") + " ";
                    rs.DoQuery(sQry);
                }
                else
                {
                    // Same link as the purchase order case but with type 202 and no PoLineNum; the
                    // production order's own origin is set earlier through the DI API.
                    sQry = "UPDATE dbo.RDR1 with (rowlock) " +
                           "SET RDR1.PoTrgEntry = " + this.NewDocEntry.ToString("F0") + "" +
                           "  , RDR1.PoTrgNum = " + this.NewDocNum.ToString("F0") + "" +
                           "  , RDR1.PcDocType = 202 " +
                           "WHERE RDR1.DocEntry = " + this.DocEntry.ToString("F0") + " AND RDR1.LineNum = " + this.LineNum.ToString("F0") + " ";
                    rs.DoQuery(sQry);
                }

                return true;
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name), ex);
                return false;
            }
            finally
            {
                comObj = rs;
                _calsaZo.ReleaseComObject(ref comObj, true);
            }
        }

        private void FillCombo()
        {
            try
            {

            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name), ex);
            }
        }

        /// <summary>
        /// Checks the input before any document is created. A vendor is required only for purchase
        /// orders, and the quantity must be above zero. On failure it shows a status message, moves
        /// focus to the field at fault and returns false.
        /// </summary>
        private bool ValidateEntry()
        {
            try
            {
                double qty;

                // The vendor check applies only to "B". Production orders pass here even with an
                // empty vendor.
                if (PrcrmntMtd == "B")
                {
                    if (_form.DataSources.UserDataSources.Item("U_CardCd").ValueEx.Trim() == "")
                    {
                        _calsaZo.UpdateStatus("Invalid Vendor Code", BoStatusBarMessageType.smt_Error);
                        _form.ActiveItem = "txtCardCd";
                        return false;
                    }
                }

                // Text that cannot be parsed leaves qty at 0, so it fails the same way as an
                // entered zero or a negative number.
                double.TryParse(_form.DataSources.UserDataSources.Item("U_Qty").ValueEx, out qty);
                if (qty <= 0)
                {
                    _calsaZo.UpdateStatus("Invalid Quantity", BoStatusBarMessageType.smt_Error);
                    _form.ActiveItem = "txtQty";
                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name), ex);
                return false;
            }
        }

        /// <summary>
        /// Creates the dialog in code: a fixed borderless form with four label and field rows, 15
        /// units apart, and Ok and Cancel buttons below. Returns false if the form cannot be added,
        /// which leaves _form unset.
        /// </summary>
        private bool CreateForm()
        {
            Item oItem = null;
            StaticText oLabel = null;
            EditText oEdit = null;
            ComboBox combo = null;
            Button oButton = null;
            FormCreationParams oCreationParams = null;
            object comObj;

            try
            {
                oCreationParams = (FormCreationParams)_sboApplication.CreateObject(BoCreatableObjectType.cot_FormCreationParams);
                oCreationParams.BorderStyle = BoFormBorderStyle.fbs_FixedNoTitle;
                // A fresh unique ID per instance lets several dialogs of this type be open at
                // once, each matched by ItemEvent.
                oCreationParams.UniqueID = _calsaZo.GetNewFormUid(_FORM_TYPE);
                oCreationParams.FormType = _FORM_TYPE;

                try
                {
                    // A failure here is handled and returns false at once, before anything touches
                    // _form.
                    _form = _sboApplication.Forms.AddEx(oCreationParams);
                }
                catch (Exception ex)
                {
                    _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name), ex);
                    return false;
                }

                // Data sources and the choose-from-list must exist before the fields below bind to
                // "U_..." names or point at "CFLOCRD".
                AddDataSourceToForm();
                AddChooseFromList();

                _form.Title = "Create Supply";
                _form.Width = 450;
                _form.Height = 150;
                _form.Top = 10;
                _form.Left = 350;
                // The form is not auto-managed, so which fields can be edited comes only from each
                // item's Enabled setting: due date, vendor code and quantity are open, and item
                // and names are read-only.
                _form.AutoManaged = false;
                _form.Mode = BoFormMode.fm_OK_MODE;

                //Item
                oItem = _form.Items.Add("lblItem", BoFormItemTypes.it_STATIC);
                oItem.Height = 14;
                oItem.Left = 5;
                oItem.Top = 10;
                oItem.Width = 100;
                oLabel = (SAPbouiCOM.StaticText)oItem.Specific;
                oLabel.Caption = "Item";
                comObj = oLabel;
                _calsaZo.ReleaseComObject(ref comObj, false);
                comObj = oItem;
                _calsaZo.ReleaseComObject(ref comObj, false);

                oItem = _form.Items.Add("txtItem", BoFormItemTypes.it_EDIT);
                oItem.Height = 14;
                oItem.Left = 110;
                oItem.Top = 10;
                oItem.Width = 100;
                // Fields are set not to change the form mode, so entering values does not move the
                // form out of the mode that InitializeForm sets.
                oItem.AffectsFormMode = false;
                oItem.Enabled = false;
                oEdit = (SAPbouiCOM.EditText)oItem.Specific;
                oEdit.DataBind.SetBound(true, "", "U_ItemCd");
                comObj = oEdit;
                _calsaZo.ReleaseComObject(ref comObj, false);
                comObj = oItem;
                _calsaZo.ReleaseComObject(ref comObj, false);

                oItem = _form.Items.Add("txtItemNm", BoFormItemTypes.it_EDIT);
                oItem.Height = 14;
                oItem.Left = 215;
                oItem.Top = 10;
                oItem.Width = 200;
                oItem.AffectsFormMode = false;
                oItem.Enabled = false;
                oEdit = (SAPbouiCOM.EditText)oItem.Specific;
                oEdit.DataBind.SetBound(true, "", "U_ItemNm");
                comObj = oEdit;
                _calsaZo.ReleaseComObject(ref comObj, false);
                comObj = oItem;
                _calsaZo.ReleaseComObject(ref comObj, false);

                //Due Date
                oItem = _form.Items.Add("lblDueDt", BoFormItemTypes.it_STATIC);
                oItem.Height = 14;
                oItem.Left = 5;
                oItem.Top = 25;
                oItem.Width = 100;
                oLabel = (SAPbouiCOM.StaticText)oItem.Specific;
                oLabel.Caption = "Due Date";
                comObj = oLabel;
                _calsaZo.ReleaseComObject(ref comObj, false);
                comObj = oItem;
                _calsaZo.ReleaseComObject(ref comObj, false);

                oItem = _form.Items.Add("txtDueDt", BoFormItemTypes.it_EDIT);
                oItem.Height = 14;
                oItem.Left = 110;
                oItem.Top = 25;
                oItem.Width = 100;
                oItem.AffectsFormMode = false;
                oEdit = (SAPbouiCOM.EditText)oItem.Specific;
                oEdit.DataBind.SetBound(true, "", "U_DueDt");
                comObj = oEdit;
                _calsaZo.ReleaseComObject(ref comObj, false);
                comObj = oItem;
                _calsaZo.ReleaseComObject(ref comObj, false);

                //Vendor
                oItem = _form.Items.Add("lblCardCd", BoFormItemTypes.it_STATIC);
                oItem.Height = 14;
                oItem.Left = 5;
                oItem.Top = 40;
                oItem.Width = 100;
                oLabel = (SAPbouiCOM.StaticText)oItem.Specific;
                oLabel.Caption = "Vendor";
                comObj = oLabel;
                _calsaZo.ReleaseComObject(ref comObj, false);
                comObj = oItem;
                _calsaZo.ReleaseComObject(ref comObj, false);

                oItem = _form.Items.Add("txtCardCd", BoFormItemTypes.it_EDIT);
                oItem.Height = 14;
                oItem.Left = 110;
                oItem.Top = 40;
                oItem.Width = 100;
                oItem.AffectsFormMode = false;
                oItem.Enabled = true;
                oEdit = (SAPbouiCOM.EditText)oItem.Specific;
                oEdit.DataBind.SetBound(true, "", "U_CardCd");
                // Links the vendor code field to the vendor list; the list returns the CardCode
                // column, which HandleChooseFromListEvent reads.
                oEdit.ChooseFromListUID = "CFLOCRD";
                oEdit.ChooseFromListAlias = "CardCode";
                comObj = oEdit;
                _calsaZo.ReleaseComObject(ref comObj, false);
                comObj = oItem;
                _calsaZo.ReleaseComObject(ref comObj, false);

                oItem = _form.Items.Add("txtCardNm", BoFormItemTypes.it_EDIT);
                oItem.Height = 14;
                oItem.Left = 215;
                oItem.Top = 40;
                oItem.Width = 200;
                oItem.AffectsFormMode = false;
                oItem.Enabled = false;
                oEdit = (SAPbouiCOM.EditText)oItem.Specific;
                oEdit.DataBind.SetBound(true, "", "U_CardNm");
                comObj = oEdit;
                _calsaZo.ReleaseComObject(ref comObj, false);
                comObj = oItem;
                _calsaZo.ReleaseComObject(ref comObj, false);

                //Qty
                oItem = _form.Items.Add("lblQty", BoFormItemTypes.it_STATIC);
                oItem.Height = 14;
                oItem.Left = 5;
                oItem.Top = 55;
                oItem.Width = 100;
                oLabel = (SAPbouiCOM.StaticText)oItem.Specific;
                oLabel.Caption = "Quantity";
                comObj = oLabel;
                _calsaZo.ReleaseComObject(ref comObj, false);
                comObj = oItem;
                _calsaZo.ReleaseComObject(ref comObj, false);

                oItem = _form.Items.Add("txtQty", BoFormItemTypes.it_EDIT);
                oItem.Height = 14;
                oItem.Left = 110;
                oItem.Top = 55;
                oItem.Width = 100;
                oItem.AffectsFormMode = false;
                oEdit = (SAPbouiCOM.EditText)oItem.Specific;
                oEdit.DataBind.SetBound(true, "", "U_Qty");
                comObj = oEdit;
                _calsaZo.ReleaseComObject(ref comObj, false);
                comObj = oItem;
                _calsaZo.ReleaseComObject(ref comObj, false);

                // The button UIDs "1" and "2" are the IDs that HandleItemPressedEvent checks for
                // Ok and Cancel.
                oItem = _form.Items.Add("1", BoFormItemTypes.it_BUTTON);
                oItem.Height = 19;
                oItem.Left = 5;
                oItem.Top = 90;
                oItem.Width = 65;
                oButton = (SAPbouiCOM.Button)oItem.Specific;
                oButton.Caption = "Ok";
                comObj = oButton;
                _calsaZo.ReleaseComObject(ref comObj, false);
                comObj = oItem;
                _calsaZo.ReleaseComObject(ref comObj, false);

                oItem = _form.Items.Add("2", BoFormItemTypes.it_BUTTON);
                oItem.Height = 19;
                oItem.Left = 75;
                oItem.Top = 90;
                oItem.Width = 65;
                oButton = (SAPbouiCOM.Button)oItem.Specific;
                oButton.Caption = "Cancel";
                comObj = oButton;
                _calsaZo.ReleaseComObject(ref comObj, false);
                comObj = oItem;
                _calsaZo.ReleaseComObject(ref comObj, false);

                return true;
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name), ex);
                return false;
            }
            finally
            {
                // Releases the last objects that each variable held. The earlier ones were
                // released right after each item was set up.
                comObj = oLabel;
                _calsaZo.ReleaseComObject(ref comObj, false);
                comObj = oEdit;
                _calsaZo.ReleaseComObject(ref comObj, false);
                comObj = combo;
                _calsaZo.ReleaseComObject(ref comObj, false);
                comObj = oButton;
                _calsaZo.ReleaseComObject(ref comObj, false);
                comObj = oItem;
                _calsaZo.ReleaseComObject(ref comObj, false);
                comObj = oCreationParams;
                _calsaZo.ReleaseComObject(ref comObj, true);
            }
        }

        #endregion

    }
}
