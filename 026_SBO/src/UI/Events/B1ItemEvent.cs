using System;
using System.Linq;
using SBO.QuariFen;
using SBO.Businesslogic;
using SBO.Constraints;
using SBO.DataAccess;
using SBO.Enviroment;
using SBO.UI.FormItems;
using SAPbouiCOM;

namespace SBO.UI.Events
{
    /// <summary>
    /// B1ItemEvent class 
    /// </summary>
    public class B1ItemEvent
    {
        #region Constructors and Related Attributes

        private bool? _actionSuccess;
        private bool? _beforeAction;
        private int? _charPressed;
        private string _chooseFromListUid;
        private string _colUid;
        private BoEventTypes? _eventType;
        private int? _formMode;
        private string _formType;
        private int? _formTypeCount;
        private string _formUid;
        private bool? _innerEvent;
        private bool? _itemChanged;
        private string _itemUid;
        private BoModifiersEnum? _modifiers;
        private int? _popUpIndicator;
        private int? _row;

        /// <summary>
        /// Initializes a new instance of the B1ItemEvent class.
        /// </summary>
        /// <param name="pVal">The preventing val.</param>
        /// <param name="bubbleEvent">if set to <c>true</c> event should be passed to SAP B1.</param>
        public B1ItemEvent(ItemEvent pVal, bool bubbleEvent)
        {
            // Every cached field starts as null, so each property reads the raw event on its first
            // use only.
            RawEventInfo = pVal;

            _formType = null;
            _itemUid = null;
            _colUid = null;
            _row = null;
            _eventType = null;
            _chooseFromListUid = null;
            _formTypeCount = null;
            _formUid = null;
            _beforeAction = null;
            _itemChanged = null;
            _actionSuccess = null;
            _charPressed = null;
            _popUpIndicator = null;
            _innerEvent = null;
            _modifiers = null;
            _formMode = null;

            // Handlers set this to false to stop the client's own processing of the event.
            BubbleEvent = bubbleEvent;
        }

        #endregion

        #region Attributes and class properties

        /// <summary>
        /// Gets the raw event info.
        /// </summary>
        /// <value>
        /// The raw event info.
        /// </value>
        public ItemEvent RawEventInfo { get; private set; }

        /// <summary>
        /// Gets a value indicating whether how to handle the event has been changed or not.
        /// </summary>
        /// <value>
        /// <c>true</c> if event should bubble though SAP B1 else; otherwise, <c>false</c>.
        /// </value>
        public bool BubbleEvent { get; set; }

        /// <summary>
        /// Gets the choose from list unique id.
        /// </summary>
        /// <value>
        /// The choose from list unique id.
        /// </value>
        public string ChooseFromListUID
        {
            get
            {
                // Only choose-from-list events carry this id. For any other type the getter
                // returns an empty string and never attempts the cast below.
                if (EventType != BoEventTypes.et_CHOOSE_FROM_LIST)
                    return string.Empty;

                if (_chooseFromListUid != null)
                    return _chooseFromListUid;

                // The cast is valid only because the event type was checked above, and the result
                // is cached for repeated calls.
                var eventInfo = (ChooseFromListEvent)RawEventInfo;
                _chooseFromListUid = eventInfo.ChooseFromListUID;

                return _chooseFromListUid;
            }
        }

        /// <summary>
        /// Gets the selected objects from the from the choose from list dialog.
        /// </summary>
        /// <remarks>Only used in BeforeAction=True for EventType.et_CHOOSE_FROM_LIST</remarks>
        /// <value>
        /// The selected objects.
        /// </value>
        public B1DataTable SelectedObjects
        {
            get
            {
                // Returns null for other event types. It is not cached and wraps a new B1DataTable
                // on every call.
                if (EventType != BoEventTypes.et_CHOOSE_FROM_LIST)
                    return null;

                var dataTable = ((ChooseFromListEvent) RawEventInfo).SelectedObjects;
                // A null selection, for example when the list closes without a pick, is passed on
                // as null rather than wrapped.
                return dataTable == null ? null : new B1DataTable(dataTable);
            }
        }

        /// <summary>
        /// Gets the form type count.
        /// </summary>
        /// <value>
        /// The form type count.
        /// </value>
        public int FormTypeCount
        {
            get
            {
                if (_formTypeCount == null)
                    _formTypeCount = RawEventInfo.FormTypeCount;
                return _formTypeCount.Value;
            }
        }

        /// <summary>
        /// Gets the form unique id.
        /// </summary>
        /// <value>
        /// The form unique id.
        /// </value>
        public string FormUID
        {
            get { return _formUid ?? (_formUid = RawEventInfo.FormUID); }
        }
        /// <summary>
        /// Gets a value indicating whether [before action].
        /// </summary>
        /// <value>
        /// <c>true</c> if [before action]; otherwise, <c>false</c>.
        /// </value>
        public bool BeforeAction
        {
            get
            {
                if (_beforeAction == null)
                    _beforeAction = RawEventInfo.BeforeAction;
                return _beforeAction.Value;
            }
        }

        /// <summary>
        /// Gets a value indicating the row of the event.
        /// </summary>
        /// <value>
        /// The row.
        /// </value>
        public int Row
        {
            get
            {
                if (_row == null)
                    _row = RawEventInfo.Row;
                return _row.Value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether [item changed].
        /// </summary>
        /// <value>
        /// <c>true</c> if [item changed]; otherwise, <c>false</c>.
        /// </value>
        public bool ItemChanged
        {
            get
            {
                if (_itemChanged == null)
                    _itemChanged = RawEventInfo.ItemChanged;
                return _itemChanged.Value;
            }
        }

        /// <summary>
        /// Gets the type of the event.
        /// </summary>
        /// <value>
        /// The type of the event.
        /// </value>
        public BoEventTypes EventType
        {
            get
            {
                try
                {
                    // The event type is cached after the first successful read. Later calls do not
                    // touch the raw event and cannot hit the retry path.
                    if (_eventType == null)
                        _eventType = RawEventInfo.EventType;
                    return _eventType.Value;
                }
                catch
                {
                    //Sometimes when accessing it too fast '<uninitialized>' is thrown. So wee need to sleep just a tiny bit 10 ms is plenty
                    System.Threading.Thread.Sleep(10);

                    // This is the second of three reads with 10 ms pauses between them. A failure
                    // on the third read is not caught and reaches the caller.
                    try
                    {
                        if (_eventType == null)
                            _eventType = RawEventInfo.EventType;
                        return _eventType.Value;
                    }
                    catch
                    {
                        System.Threading.Thread.Sleep(10);

                        if (_eventType == null)
                            _eventType = RawEventInfo.EventType;
                        return _eventType.Value;
                    }
                }
            }
        }

        /// <summary>
        /// These are the SDKs event types but additionally esed. Used for test assert.
        /// </summary>
        /// <value>enum
        /// The type of the events.
        /// </value>
        public B1EventTypes EventTypeEx
        {
            // This relies on B1EventTypes sharing the numeric values of BoEventTypes. A type with
            // no matching member still converts, just to an unnamed value.
            get { return (B1EventTypes) Convert.ToInt32(EventType); }
        }

        /// <summary>
        /// Gets the col unique id.
        /// </summary>
        /// <value>
        /// The col unique id.
        /// </value>
        public string ColUID
        {
            get
            {
                if (_colUid != null)
                    return _colUid;

                _colUid = RawEventInfo.ColUID;
                return _colUid;
            }
        }

        /// <summary>
        /// Gets a value indicating whether [action success].
        /// </summary>
        /// <value>
        /// <c>true</c> if [action success]; otherwise, <c>false</c>.
        /// </value>
        public bool ActionSuccess
        {
            get
            {
                if (_actionSuccess == null)
                    _actionSuccess = RawEventInfo.ActionSuccess;
                return _actionSuccess.Value;
            }
        }

        /// <summary>
        /// Gets the char pressed (Only available on KeyDown events)
        /// </summary>
        /// <value>
        /// The char pressed.
        /// </value>
        public int CharPressed
        {
            get
            {
                if (_charPressed == null)
                {
                    _charPressed = RawEventInfo.CharPressed;
                }
                return _charPressed.Value;
            }
        }

        /// <summary>
        /// Gets the pop up indicator.
        /// </summary>
        /// <value>
        /// The pop up indicator.
        /// </value>
        public int PopUpIndicator
        {
            get
            {
                if (_popUpIndicator == null)
                {
                    _popUpIndicator = RawEventInfo.PopUpIndicator;
                }

                return _popUpIndicator.Value;
            }
        }

        /// <summary>
        /// Gets the type of the form. (ex. "UDF" for an UserDefinedForm)
        /// </summary>
        /// <value>
        /// The type of the form.
        /// </value>
        public string FormTypeEx
        {
            get
            {
                try
                {
                    return _formType ?? (_formType = RawEventInfo.FormTypeEx);
                }
                catch (Exception)
                {
                    //Sometimes when accessing it too fast '<uninitialized>' is thrown. So wee need to sleep just a tiny bit 10 ms is plenty
                    System.Threading.Thread.Sleep(10);
                    // The same three-attempt retry as EventType; the third failure propagates.
                    try
                    {
                        return _formType ?? (_formType = RawEventInfo.FormTypeEx);
                    }
                    catch (Exception)
                    {
                        System.Threading.Thread.Sleep(10);
                        return _formType ?? (_formType = RawEventInfo.FormTypeEx);
                    }
                }
            }
        }

        /// <summary>
        /// <para>The property is deprecated!</para>
        /// Gets a value indicating whether the form is a sales document form.
        /// </summary>
        /// <value>
        /// <c>true</c> if sales document; otherwise, <c>false</c>.
        /// </value>
        public bool IsFormTypeSalesDocument
        {
            get { return Businesslogic.FormInfo.TypeAndDescription.IsFormTypeSalesDocument(FormTypeEx); }
        }

        /// <summary>
        /// <para>The property is deprecated!</para>
        /// Gets a value indicating whether the form is a purchase document form.
        /// </summary>
        /// <value>
        /// <c>true</c> if purchase document; otherwise, <c>false</c>.
        /// </value>
        public bool IsFormTypePurchaseDocument
        {
            get { return Businesslogic.FormInfo.TypeAndDescription.IsFormTypePurchaseDocument(FormTypeEx); }
        }

        /// <summary>
        /// Gets a value indicating whether [inner event].
        /// </summary>
        /// <value>
        /// <c>true</c> if [inner event]; otherwise, <c>false</c>.
        /// </value>
        public bool InnerEvent
        {
            get
            {
                if (_innerEvent == null)
                    _innerEvent = RawEventInfo.InnerEvent;
                return _innerEvent.Value;
            }
        }

        /// <summary>
        /// Gets the modifiers.
        /// </summary>
        /// <value>
        /// The modifiers.
        /// </value>
        public BoModifiersEnum Modifiers
        {
            get
            {
                if (_modifiers == null)
                    _modifiers = RawEventInfo.Modifiers;
                return _modifiers.Value;
            }
        }

        /// <summary>
        /// Gets the item unique id.
        /// </summary>
        /// <value>
        /// The item unique id.
        /// </value>
        public string ItemUID
        {
            get { return _itemUid ?? (_itemUid = RawEventInfo.ItemUID); }
        }

        /// <summary>
        /// Gets the form mode.
        /// </summary>
        /// <value>
        /// The form mode.
        /// </value>
        public int FormMode
        {
            get
            {
                if (_formMode == null)
                    _formMode = RawEventInfo.FormMode;
                return _formMode.Value;
            }
        }
        /// <summary>
        /// Gets a value indicating whether form mode is add.
        /// </summary>
        /// <value>
        /// <c>true</c> if form mode is add; otherwise, <c>false</c>.
        /// </value>
        public bool IsFormModeAdd { get { return FormMode == (int)BoFormMode.fm_ADD_MODE; } }
        /// <summary>
        /// Gets a value indicating whether form mode is find.
        /// </summary>
        /// <value>
        /// <c>true</c> if form mode is find; otherwise, <c>false</c>.
        /// </value>
        public bool IsFormModeFind { get { return FormMode == (int)BoFormMode.fm_FIND_MODE; } }
        /// <summary>
        /// Gets a value indicating whether form mode is OK.
        /// </summary>
        /// <value>
        /// <c>true</c> if form mode is OK; otherwise, <c>false</c>.
        /// </value>
        public bool IsFormModeOK { get { return FormMode == (int)BoFormMode.fm_OK_MODE; } }
        /// <summary>
        /// Gets a value indicating whether [is form mode update].
        /// </summary>
        /// <value>
        /// <c>true</c> if [is form mode update]; otherwise, <c>false</c>.
        /// </value>
        public bool IsFormModeUpdate { get { return FormMode == (int)BoFormMode.fm_UPDATE_MODE; } }
        /// <summary>
        /// Gets a value indicating whether form mode is view.
        /// </summary>
        /// <value>
        /// <c>true</c> if [is form mode view]; otherwise, <c>false</c>.
        /// </value>
        public bool IsFormModeView { get { return FormMode == (int)BoFormMode.fm_VIEW_MODE; } }
        /// <summary>
        /// Gets a value indicating whether form mode is edit.
        /// </summary>
        /// <value>
        /// <c>true</c> if form mode is edit; otherwise, <c>false</c>.
        /// </value>
        public bool IsFormModeEdit { get { return FormMode == (int)BoFormMode.fm_EDIT_MODE; } }
        /// <summary>
        /// Gets a value indicating whether form mode is vewd-print.
        /// </summary>
        /// <value>
        /// <c>true</c> if form mode is vewd-print; otherwise, <c>false</c>.
        /// </value>
        public bool IsFormModePrint { get { return FormMode == (int)BoFormMode.fm_PRINT_MODE; } }

        #endregion

        #region Real Methods

        /// <summary>
        /// Sets the matrix's column to be disabled as a 'row' selector
        /// </summary>
        /// <param name="formType">Type of the form.</param>
        /// <param name="matrixUid">The matrix unique id.</param>
        /// <remarks> default the columnUid will be the first column in the matrix</remarks>
        public void DisableMatrixColumnSelectEx(string formType, string matrixUid)
        {
            // Matrix header clicks arrive with Row 0. Blocking that click in the before stage
            // stops the header click from reaching the client.
            if (FormTypeEx == formType
                && IsClick(matrixUid, EventState.BeforeAction)
                && Row == 0)
            {
                BubbleEvent = false;
            }
        }

        /// <summary>
        /// Sets the matrix's column to be disabled as a 'row' selector
        /// </summary>
        /// <param name="formType">Type of the form.</param>
        /// <param name="matrixUid">The matrix unique id.</param>
        /// <param name="hashColumnUid">The columnUid which will be ignored and treated as same functionality as a normal grid</param>
        /// <remarks> default the columnUid will be the first column in the matrix</remarks>
        public void DisableMatrixColumnSelectEx(string formType, string matrixUid, string hashColumnUid)
        {
            // Clicks on the given column are let through so that column keeps its normal header
            // behaviour.
            if (FormTypeEx == formType
                && ColUID != hashColumnUid
                && IsClick(matrixUid, EventState.BeforeAction)
                && Row == 0)
            {
                BubbleEvent = false;
            }
        }

        /// <summary>
        /// Sets the grid's column to be disabled as a 'row' selector
        /// </summary>
        /// <param name="formType">Type of the form.</param>
        /// <param name="gridUid">The grid unique id.</param>
        /// <remarks> default the columnUid will be the first column in the grid</remarks>
        public void DisableGridColumnSelect(string formType, string gridUid)
        {
            // Grid header clicks arrive with Row -1, not 0 as in a matrix.
            if (FormTypeEx == formType
                && IsClick(gridUid, EventState.BeforeAction)
                && Row == -1)
            {
                BubbleEvent = false;
            }
        }

        /// <summary>
        /// Sets the grid's column to be disabled as a 'row' selector
        /// </summary>
        /// <param name="formType">Type of the form.</param>
        /// <param name="gridUid">The grid unique id.</param>
        /// <param name="hashColumnUid">The columnUid which will be ignored and treated as same functionality as a normal grid</param>
        /// <remarks> default the columnUid will be the first column in the matrix</remarks>
        public void DisableGridColumnSelect(string formType, string gridUid, string hashColumnUid)
        {
            if (FormTypeEx == formType
                && ColUID != hashColumnUid
                && IsClick(gridUid, EventState.BeforeAction)
                && Row == -1)
            {
                BubbleEvent = false;
            }
        }

        /// <summary>
        /// Sets the next internal id automatically for the item.
        /// Use this in OK_MODE to set for the next in ADD_MODE on a user defined form.
        /// </summary>
        /// <param name="formType">The form type.</param>
        /// <param name="itemToFocus">The item to focus.</param>
        /// <remarks>
        /// OK_MODE is the formMode for both ADD and EDIT. It's not known in this method wether it's
        ///  add or edit, but if it's edit it doesn't matter since this will be ignored and treated
        /// as an edit if the form is opened with a rderesh again (we do a reset of the new ID). 
        /// </remarks>
        public void SetNextAutoNumberOnActionSucess(string formType, string itemToFocus)
        {
            // Acts on item "1" pressed in add mode, after a successful action.
            if (FormTypeEx == formType
                && IsItemPressed("1", BoFormMode.fm_ADD_MODE, EventState.ActionSuccess))
            {
                B1Form.GetForm(FormUID).SetNextAutoNumber(itemToFocus);
            }
        }



        internal bool EventValidatorCreator(BoEventTypes eventType, string itemUid, string colUid, BoFormMode? mode, EventState? state, string chooseFromListUid)
        {
            bool returnFlag = EventType == eventType;

            if (returnFlag)
            {
                if (state != null)
                {
                    switch (state)
                    {
                        case EventState.BeforeAction:
                            returnFlag = BeforeAction;
                            break;
                        case EventState.NotBeforeAction:
                            returnFlag = !BeforeAction;
                            break;
                        case EventState.ActionSuccess:
                            returnFlag = ActionSuccess;
                            break;
                        case EventState.NotActionSuccess:
                            returnFlag = !ActionSuccess;
                            break;
                    }
                }
                else
                    returnFlag = !BeforeAction;

                if (returnFlag && !string.IsNullOrEmpty(itemUid))
                {
                    returnFlag = ItemUID == itemUid;
                }

                if (returnFlag && !string.IsNullOrEmpty(colUid))
                {
                    returnFlag = ColUID == colUid;
                }

                if (returnFlag && mode != null)
                {
					// The form mode is compared as an int because FormMode caches the raw int
					// value, not the enum.
					returnFlag = FormMode == (int)mode.Value;
                }
                if (returnFlag && !string.IsNullOrEmpty(chooseFromListUid))
                {
                    returnFlag = ChooseFromListUID == chooseFromListUid;
					// In the after-action stage, a choose-from-list event also needs a non-null
					// selection. A list closed without picking anything gives SelectedObjects null
					// and so does not match. The before stage is not checked this way.
					if (returnFlag && !BeforeAction)
					{
						returnFlag = SelectedObjects != null;
					}
                }
            }

            return returnFlag;
        }


        /// <summary>
        /// Determines whether the form is a system form.
        /// </summary>
        /// <param name="eventForm">The event form.</param>
        /// <returns>
        ///   <c>true</c> if the specified event form is system form; otherwise, <c>false</c>.
        /// </returns>
        public bool IsSystemForm(B1Form eventForm)
        {
            return B1Form.IsSystemForm(FormTypeEx, eventForm);
        }

        /// <summary>
        /// Determines whether the event is a colum linked button pressed from a matrix or grid).
        /// </summary>
        /// <param name="itemUid">The matrix or grid unique id.</param>
        /// <param name="columnUid">The column unique id.</param>
        /// <returns>
        /// Returns <c>true</c> if otherwise a column linked button was pressed; otherwise <c>false</c>.
        /// </returns>
        public bool IsColumnLinkedButtonPressed(string itemUid, string columnUid)
        {
            // Link-pressed events are matched only in the before stage, where bubbling can still
            // be cancelled.
            return BeforeAction && EventType == BoEventTypes.et_MATRIX_LINK_PRESSED &&
                   ItemUID == itemUid && ColUID == columnUid;
        }

        /// <summary>
        /// Determines whether the form is loading.
        /// </summary>
        /// <returns>
        /// Returns <c>true</c> if the form is loading otherwise <c>false</c>.
        /// </returns>
        public bool IsFormLoading()
        {
            return EventType == BoEventTypes.et_FORM_LOAD && BeforeAction;
        }

        /// <summary>
        /// Determines whether the form is loading.
        /// </summary>
        /// <param name="state">The event state specification.</param>
        /// <returns>
        /// Returns <c>true</c> if the form is loading otherwise <c>false</c>.
        /// </returns>
        public bool IsFormLoading(EventState? state)
        {
            return EventValidatorCreator(BoEventTypes.et_FORM_LOAD, null, null, null, state, null);
        }

        /// <summary>
        /// Determines whether the [is udo form visible] [the specified state].
        /// </summary>
        /// <param name="state">The state.</param>
        /// <returns>
        ///   <c>true</c> if [is udo form visible] [the specified state]; otherwise, <c>false</c>.
        /// </returns>
        public bool IsUdoFormVisible(EventState? state)
        {
            // When the client does not support the visible event, this always returns false
            // whatever the state.
            if (SboVersion.IsEventFormVisibleSupported())
            {
                return EventValidatorCreator(BoEventTypes.et_FORM_VISIBLE, null, null, null, state, null);
            }

            return false;
        }

        /// <summary>
        /// Determines whether the form is closing.
        /// </summary>
        /// <returns>
        /// Returns <c>true</c> if the form is closing otherwise <c>false</c>.
        /// </returns>
        public bool IsFormClosing()
        {
            return EventType == BoEventTypes.et_FORM_CLOSE && BeforeAction;
        }

        /// <summary>
        /// Determines whether the form is closed.
        /// </summary>
        /// <returns>
        /// Returns <c>true</c> if the form is closed otherwise <c>false</c>.
        /// </returns>
        public bool IsFormClosed()
        {
            // The unload event is treated as "closed", and it is matched in the before stage.
            return EventType == BoEventTypes.et_FORM_UNLOAD && BeforeAction;
        }

        /// <summary>
        /// Determines whether the form is resized.
        /// </summary>
        /// <param name="eventForm">The form, if null, it will be resolved</param>
        /// <returns>
        /// Returns <c>true</c> if the form is resized otherwise <c>false</c>.
        /// </returns>
        public bool IsFormResized(B1Form eventForm)
        {
            if (EventValidatorCreator(BoEventTypes.et_FORM_RESIZE, null, null, null, EventState.ActionSuccess, null))
            {
                    if (eventForm == null)
                        eventForm = B1Form.GetForm(FormUID);

                    // With a DI connection and client build 910220 or later, a resize of a form
                    // with no items is ignored. A null eventForm has been resolved from the
                    // event's form id above.
                    if (SBO.QuariFen.Addon.AddonData.ConnectedToDi && SboVersion.Raw >= 910220 && eventForm.Items.Count == 0)
                        return false;
                    
                    // If the form is not minimized and is visible to user
                    if (eventForm.State != BoFormStateEnum.fs_Minimized && (eventForm.IsSystem || eventForm.Visible))
                        return true;
                
            }
            return false;
        }

        /// <summary>
        /// Determines whether the form has loaded the specified matrix.
        /// </summary>
        /// <param name="itemUid">The matrix unique id.</param>
        /// <returns>
        /// Returns <c>true</c> if matrix is loaded otherwise <c>false</c>.
        /// </returns>
        public bool IsMatrixLoad(string itemUid)
        {
            return BeforeAction && EventType == BoEventTypes.et_MATRIX_LOAD &&
                   ItemUID == itemUid;
        }

        private static bool IsCorrectUid(string item, params string[] columnUids)
        {
            // Exact, case-sensitive match. An empty list never matches, so a call with no column
            // ids is always false.
            return columnUids.Any(columnUid => (columnUid == item));
        }

        /// <summary>
        /// Determines whether the form has been activated.
        /// </summary>
        /// <returns>
        /// Returns <c>true</c> if the form has been activated otherwise <c>false</c>.
        /// </returns>
        public bool IsFormActivated()
        {
            return EventType == BoEventTypes.et_FORM_ACTIVATE && ActionSuccess;
        }

        /// <summary>
        /// Determines whether a choose from list was performed.
        /// </summary>
        /// <param name="itemUid">The item unique id.</param>
        /// <param name="chooseFromListUid">The choose from list unique id.</param>
        /// <returns>
        /// Returns <c>true</c> if choose from list was performed otherwise <c>false</c>.
        /// </returns>
        public bool IsChooseFromList(string itemUid, string chooseFromListUid)
        {
            // Every choose-from-list overload also rejects find mode. This holds even when a mode
            // argument of find mode is passed, so such a call can never return true.
            return EventValidatorCreator(BoEventTypes.et_CHOOSE_FROM_LIST, itemUid, null, null, null, chooseFromListUid) &&
                   FormMode != (int)BoFormMode.fm_FIND_MODE;
        }

        /// <summary>
        /// Determines whether a choose from list was performed.
        /// </summary>
        /// <param name="itemUid">The item unique id.</param>
        /// <param name="chooseFromListUid">The choose from list unique id.</param>
        /// <param name="mode">The form mode specification.</param>
        /// <returns>
        /// Returns <c>true</c> if choose from list was performed otherwise <c>false</c>.
        /// </returns>
        public bool IsChooseFromList(string itemUid, string chooseFromListUid, BoFormMode? mode)
        {
            return EventValidatorCreator(BoEventTypes.et_CHOOSE_FROM_LIST, itemUid, null, mode, null, chooseFromListUid) &&
                   FormMode != (int)BoFormMode.fm_FIND_MODE;
        }

        /// <summary>
        /// Determines whether a choose from list was performed.
        /// </summary>
        /// <param name="itemUid">The item unique id.</param>
        /// <param name="chooseFromListUid">The choose from list unique id.</param>
        /// <param name="state">The event state specification.</param>
        /// <returns>
        /// Returns <c>true</c> if choose from list was performed otherwise <c>false</c>.
        /// </returns>
        public bool IsChooseFromList(string itemUid, string chooseFromListUid, EventState? state)
        {
            return EventValidatorCreator(BoEventTypes.et_CHOOSE_FROM_LIST, itemUid, null, null, state, chooseFromListUid) &&
                   FormMode != (int)BoFormMode.fm_FIND_MODE;
        }

        /// <summary>
        /// Determines whether a choose from list was performed.
        /// </summary>
        /// <param name="itemUid">The item unique id.</param>
        /// <param name="chooseFromListUid">The choose from list unique id.</param>
        /// <param name="mode">The form mode specification.</param>
        /// <param name="state">The event state specification.</param>
        /// <returns>
        /// Returns <c>true</c> if choose from list was performed otherwise <c>false</c>.
        /// </returns>
        public bool IsChooseFromList(string itemUid, string chooseFromListUid, BoFormMode? mode, EventState? state)
        {
            return EventValidatorCreator(BoEventTypes.et_CHOOSE_FROM_LIST, itemUid, null, mode, state, chooseFromListUid) &&
                   FormMode != (int)BoFormMode.fm_FIND_MODE;
        }

        /// <summary>
        /// Determines whether a choose from list was performed.
        /// </summary>
        /// <param name="itemUid">The item unique id.</param>
        /// <param name="colUid">The choose from list unique id.</param>
        /// <param name="chooseFromListUid">The choose from list unique id.</param>
        /// <returns>
        /// Returns <c>true</c> if choose from list was performed otherwise <c>false</c>.
        /// </returns>
        public bool IsChooseFromList(string itemUid, string colUid, string chooseFromListUid)
        {
            return EventValidatorCreator(BoEventTypes.et_CHOOSE_FROM_LIST, itemUid, colUid, null, null, chooseFromListUid) &&
                   FormMode != (int)BoFormMode.fm_FIND_MODE;
        }

        /// <summary>
        /// Determines whether a choose from list was performed.
        /// </summary>
        /// <param name="itemUid">The item unique id.</param>
        /// <param name="colUid">The choose from list unique id.</param>
        /// <param name="chooseFromListUid">The choose from list unique id.</param>
        /// <param name="mode">The form mode specification.</param>
        /// <returns>
        /// Returns <c>true</c> if choose from list was performed otherwise <c>false</c>.
        /// </returns>
        public bool IsChooseFromList(string itemUid, string colUid, string chooseFromListUid, BoFormMode? mode)
        {
            return EventValidatorCreator(BoEventTypes.et_CHOOSE_FROM_LIST, itemUid, colUid, mode, null, chooseFromListUid) &&
                   FormMode != (int)BoFormMode.fm_FIND_MODE;
        }

        /// <summary>
        /// Determines whether a choose from list was performed.
        /// </summary>
        /// <param name="itemUid">The item unique id.</param>
        /// <param name="colUid">The choose from list unique id.</param>
        /// <param name="chooseFromListUid">The choose from list unique id.</param>
        /// <param name="state">The event state specification.</param>
        /// <returns>
        /// Returns <c>true</c> if choose from list was performed otherwise <c>false</c>.
        /// </returns>
        public bool IsChooseFromList(string itemUid, string colUid, string chooseFromListUid, EventState? state)
        {
            return EventValidatorCreator(BoEventTypes.et_CHOOSE_FROM_LIST, itemUid, colUid, null, state, chooseFromListUid) &&
                   FormMode != (int)BoFormMode.fm_FIND_MODE;
        }

        /// <summary>
        /// Determines whether a choose from list was performed.
        /// </summary>
        /// <param name="itemUid">The item unique id.</param>
        /// <param name="colUid">The choose from list unique id.</param>
        /// <param name="chooseFromListUid">The choose from list unique id.</param>
        /// <param name="mode">The form mode specification.</param>
        /// <param name="state">The event state specification.</param>
        /// <returns>
        /// Returns <c>true</c> if choose from list was performed otherwise <c>false</c>.
        /// </returns>
        public bool IsChooseFromList(string itemUid, string colUid, string chooseFromListUid, BoFormMode? mode, EventState? state)
        {
            return EventValidatorCreator(BoEventTypes.et_CHOOSE_FROM_LIST, itemUid, colUid, mode, state, chooseFromListUid) &&
                   FormMode != (int)BoFormMode.fm_FIND_MODE;
        }

        /// <summary>
        /// Determines whether a key down on a item perpromed.
        /// </summary>
        /// <param name="itemUid">The item unique id.</param>
        /// <returns>
        /// Returns <c>true</c> if key down was performed otherwise <c>false</c>.
        /// </returns>
        public bool IsKeyDown(string itemUid)
        {
            return EventValidatorCreator(BoEventTypes.et_KEY_DOWN, itemUid, null, null, null, null);
        }

        /// <summary>
        /// Determines whether a key down on a item perpromed.
        /// </summary>
        /// <param name="itemUid">The item unique id.</param>
        /// <param name="mode">The form mode specification.</param>
        /// <returns>
        /// Returns <c>true</c> if key down was performed otherwise <c>false</c>.
        /// </returns>
        public bool IsKeyDown(string itemUid, BoFormMode? mode)
        {
            return EventValidatorCreator(BoEventTypes.et_KEY_DOWN, itemUid, null, mode, null, null);
        }

        /// <summary>
        /// Determines whether a key down on a item perpromed.
        /// </summary>
        /// <param name="itemUid">The item unique id.</param>
        /// <param name="mode">The form mode specification.</param>
        /// <param name="state">The event state specification.</param>
        /// <returns>
        /// Returns <c>true</c> if key down was performed otherwise <c>false</c>.
        /// </returns>
        public bool IsKeyDown(string itemUid, BoFormMode? mode, EventState? state)
        {
            return EventValidatorCreator(BoEventTypes.et_KEY_DOWN, itemUid, null, mode, state, null);
        }

        /// <summary>
        /// Determines whether a key down on a item perpromed.
        /// </summary>
        /// <param name="itemUid">The item unique id.</param>
        /// <param name="state">The event state specification.</param>
        /// <returns>
        /// Returns <c>true</c> if key down was performed otherwise <c>false</c>.
        /// </returns>
        public bool IsKeyDown(string itemUid, EventState? state)
        {
            return EventValidatorCreator(BoEventTypes.et_KEY_DOWN, itemUid, null, null, state, null);
        }

        /// <summary>
        /// Determines whether a key down on a item perpromed.
        /// </summary>
        /// <param name="itemUid">The item unique id.</param>
        /// <param name="colUid">The col unique id.</param>
        /// <returns>
        /// Returns <c>true</c> if key down was performed otherwise <c>false</c>.
        /// </returns>
        public bool IsKeyDown(string itemUid, string colUid)
        {
            return EventValidatorCreator(BoEventTypes.et_KEY_DOWN, itemUid, colUid, null, null, null);
        }

        /// <summary>
        /// Determines whether a key down on a item perpromed.
        /// </summary>
        /// <param name="itemUid">The item unique id.</param>
        /// <param name="colUid">The col unique id.</param>
        /// <param name="mode">The form mode specification.</param>
        /// <returns>
        /// Returns <c>true</c> if key down was performed otherwise <c>false</c>.
        /// </returns>
        public bool IsKeyDown(string itemUid, string colUid, BoFormMode? mode)
        {
            return EventValidatorCreator(BoEventTypes.et_KEY_DOWN, itemUid, colUid, mode, null, null);
        }

        /// <summary>
        /// Determines whether a key down on a item perpromed.
        /// </summary>
        /// <param name="itemUid">The item unique id.</param>
        /// <param name="colUid">The col unique id.</param>
        /// <param name="mode">The form mode specification.</param>
        /// <param name="state">The event state specification.</param>
        /// <returns>
        /// Returns <c>true</c> if key down was performed otherwise <c>false</c>.
        /// </returns>
        public bool IsKeyDown(string itemUid, string colUid, BoFormMode? mode, EventState? state)
        {
            return EventValidatorCreator(BoEventTypes.et_KEY_DOWN, itemUid, colUid, mode, state, null);
        }

        /// <summary>
        /// Determines whether a key down on a item perpromed.
        /// </summary>
        /// <param name="itemUid">The item unique id.</param>
        /// <param name="colUid">The col unique id.</param>
        /// <param name="state">The event state specification.</param>
        /// <returns>
        /// Returns <c>true</c> if key down was performed otherwise <c>false</c>.
        /// </returns>
        public bool IsKeyDown(string itemUid, string colUid, EventState? state)
        {
            return EventValidatorCreator(BoEventTypes.et_KEY_DOWN, itemUid, colUid, null, state, null);
        }

        /// <summary>
        /// Determines whether the event is a click.
        /// </summary>
        /// <param name="itemUid">The item unique id.</param>
        /// <returns>
        /// Returns <c>true</c> if click was performed otherwise <c>false</c>.
        /// </returns>
        public bool IsClick(string itemUid)
        {
            return EventValidatorCreator(BoEventTypes.et_CLICK, itemUid, null, null, null, null);
        }

        /// <summary>
        /// Determines whether the event is a click.
        /// </summary>
        /// <param name="itemUid">The item unique id.</param>
        /// <param name="mode">The form mode specification.</param>
        /// <returns>
        /// Returns <c>true</c> if click was performed otherwise <c>false</c>.
        /// </returns>
        public bool IsClick(string itemUid, BoFormMode? mode)
        {
            return EventValidatorCreator(BoEventTypes.et_CLICK, itemUid, null, mode, null, null);
        }

        /// <summary>
        /// Determines whether the event is a click.
        /// </summary>
        /// <param name="itemUid">The item unique id.</param>
        /// <param name="mode">The form mode specification.</param>
        /// <param name="state">The event state specification.</param>
        /// <returns>
        /// Returns <c>true</c> if click was performed otherwise <c>false</c>.
        /// </returns>
        public bool IsClick(string itemUid, BoFormMode? mode, EventState? state)
        {
            return EventValidatorCreator(BoEventTypes.et_CLICK, itemUid, null, mode, state, null);
        }

        /// <summary>
        /// Determines whether the event is a click.
        /// </summary>
        /// <param name="itemUid">The item unique id.</param>
        /// <param name="state">The event state specification.</param>
        /// <returns>
        /// Returns <c>true</c> if click was performed otherwise <c>false</c>.
        /// </returns>
        public bool IsClick(string itemUid, EventState? state)
        {
            return EventValidatorCreator(BoEventTypes.et_CLICK, itemUid, null, null, state, null);
        }

        /// <summary>
        /// Determines whether the event is a click.
        /// </summary>
        /// <param name="itemUid">The item unique id.</param>
        /// <param name="colUid">The col unique id.</param>
        /// <returns>
        /// Returns <c>true</c> if click was performed otherwise <c>false</c>.
        /// </returns>
        public bool IsClick(string itemUid, string colUid)
        {
            return EventValidatorCreator(BoEventTypes.et_CLICK, itemUid, colUid, null, null, null);
        }

        /// <summary>
        /// Determines whether the event is a click.
        /// </summary>
        /// <param name="itemUid">The item unique id.</param>
        /// <param name="colUid">The col unique id.</param>
        /// <param name="mode">The form mode specification.</param>
        /// <returns>
        /// Returns <c>true</c> if click was performed otherwise <c>false</c>.
        /// </returns>
        public bool IsClick(string itemUid, string colUid, BoFormMode? mode)
        {
            return EventValidatorCreator(BoEventTypes.et_CLICK, itemUid, colUid, mode, null, null);
        }

        /// <summary>
        /// Determines whether the event is a click.
        /// </summary>
        /// <param name="itemUid">The item unique id.</param>
        /// <param name="colUid">The col unique id.</param>
        /// <param name="mode">The form mode specification.</param>
        /// <param name="state">The event state specification.</param>
        /// <returns>
        /// Returns <c>true</c> if click was performed otherwise <c>false</c>.
        /// </returns>
        public bool IsClick(string itemUid, string colUid, BoFormMode? mode, EventState? state)
        {
            return EventValidatorCreator(BoEventTypes.et_CLICK, itemUid, colUid, mode, state, null);
        }

        /// <summary>
        /// Determines whether the event is a click.
        /// </summary>
        /// <param name="itemUid">The item unique id.</param>
        /// <param name="colUid">The col unique id.</param>
        /// <param name="state">The event state specification.</param>
        /// <returns>
        /// Returns <c>true</c> if click was performed otherwise <c>false</c>.
        /// </returns>
        public bool IsClick(string itemUid, string colUid, EventState? state)
        {
            return EventValidatorCreator(BoEventTypes.et_CLICK, itemUid, colUid, null, state, null);
        }


        /// <summary>
        /// Determines whether the event is a double click.
        /// </summary>
        /// <param name="itemUid">The item unique id.</param>
        /// <returns>
        /// Returns <c>true</c> if double click was performed otherwise <c>false</c>.
        /// </returns>
        public bool IsDoubleClick(string itemUid)
        {
            return EventValidatorCreator(BoEventTypes.et_DOUBLE_CLICK, itemUid, null, null, null, null);
        }

        /// <summary>
        /// Determines whether the event is a double click.
        /// </summary>
        /// <param name="itemUid">The item unique id.</param>
        /// <param name="mode">The form mode specification.</param>
        /// <returns>
        /// Returns <c>true</c> if double click was performed otherwise <c>false</c>.
        /// </returns>
        public bool IsDoubleClick(string itemUid, BoFormMode? mode)
        {
            return EventValidatorCreator(BoEventTypes.et_DOUBLE_CLICK, itemUid, null, mode, null, null);
        }

        /// <summary>
        /// Determines whether the event is a double click.
        /// </summary>
        /// <param name="itemUid">The item unique id.</param>
        /// <param name="mode">The mode specification.</param>
        /// <param name="state">The state specification.</param>
        /// <returns>
        /// Returns <c>true</c> if double click was performed otherwise <c>false</c>.
        /// </returns>
        public bool IsDoubleClick(string itemUid, BoFormMode? mode, EventState? state)
        {
            return EventValidatorCreator(BoEventTypes.et_DOUBLE_CLICK, itemUid, null, mode, state, null);
        }

        /// <summary>
        /// Determines whether the event is a double click.
        /// </summary>
        /// <param name="itemUid">The item unique id.</param>
        /// <param name="state">The event state specification.</param>
        /// <returns>
        /// Returns <c>true</c> if double click was performed otherwise <c>false</c>.
        /// </returns>
        public bool IsDoubleClick(string itemUid, EventState? state)
        {
            return EventValidatorCreator(BoEventTypes.et_DOUBLE_CLICK, itemUid, null, null, state, null);
        }

        /// <summary>
        /// Determines whether the event is a double click.
        /// </summary>
        /// <param name="itemUid">The item unique id.</param>
        /// <param name="colUid">The col unique id.</param>
        /// <returns>
        /// Returns <c>true</c> if double click was performed otherwise <c>false</c>.
        /// </returns>
        public bool IsDoubleClick(string itemUid, string colUid)
        {
            return EventValidatorCreator(BoEventTypes.et_DOUBLE_CLICK, itemUid, colUid, null, null, null);
        }

        /// <summary>
        /// Determines whether the event is a double click.
        /// </summary>
        /// <param name="itemUid">The item unique id.</param>
        /// <param name="colUid">The col unique id.</param>
        /// <param name="mode">The mode specification.</param>
        /// <returns>
        /// Returns <c>true</c> if double click was performed otherwise <c>false</c>.
        /// </returns>
        public bool IsDoubleClick(string itemUid, string colUid, BoFormMode? mode)
        {
            return EventValidatorCreator(BoEventTypes.et_DOUBLE_CLICK, itemUid, colUid, mode, null, null);
        }

        /// <summary>
        /// Determines whether the event is a double click.
        /// </summary>
        /// <param name="itemUid">The item unique id.</param>
        /// <param name="colUid">The col unique id.</param>
        /// <param name="mode">The mode specification.</param>
        /// <param name="state">The state specification.</param>
        /// <returns>
        /// Returns <c>true</c> if double click was performed otherwise <c>false</c>.
        /// </returns>
        public bool IsDoubleClick(string itemUid, string colUid, BoFormMode? mode, EventState? state)
        {
            return EventValidatorCreator(BoEventTypes.et_DOUBLE_CLICK, itemUid, colUid, mode, state, null);
        }

        /// <summary>
        /// Determines whether the event is a double click.
        /// </summary>
        /// <param name="itemUid">The item unique id.</param>
        /// <param name="colUid">The col unique id.</param>
        /// <param name="state">The state specification.</param>
        /// <returns>
        /// Returns <c>true</c> if double click was performed otherwise <c>false</c>.
        /// </returns>
        public bool IsDoubleClick(string itemUid, string colUid, EventState? state)
        {
            return EventValidatorCreator(BoEventTypes.et_DOUBLE_CLICK, itemUid, colUid, null, state, null);
        }

        /// <summary>
        /// Determines whether the specified item got focus.
        /// </summary>
        /// <param name="itemUid">The item unique id.</param>
        /// <returns>
        /// Returns <c>true</c> if item got focus otherwise <c>false</c>.
        /// </returns>
        public bool GotFocus(string itemUid)
        {
            return EventValidatorCreator(BoEventTypes.et_GOT_FOCUS, itemUid, null, null, null, null);
        }

        /// <summary>
        /// Determines whether the specified item got focus.
        /// </summary>
        /// <param name="itemUid">The item unique id.</param>
        /// <param name="colUid">The col unique id.</param>
        /// <returns>
        /// Returns <c>true</c> if item got focus otherwise <c>false</c>.
        /// </returns>
        public bool GotFocus(string itemUid, string colUid)
        {
            return EventValidatorCreator(BoEventTypes.et_GOT_FOCUS, itemUid, colUid, null, null, null);
        }

        /// <summary>
        /// Determines whether the specified item got focus.
        /// </summary>
        /// <param name="itemUid">The item unique id.</param>
        /// <param name="colUid">The col unique id.</param>
        /// <param name="mode">The form mode specification.</param>
        /// <returns>
        /// Returns <c>true</c> if item got focus otherwise <c>false</c>.
        /// </returns>
        public bool GotFocus(string itemUid, string colUid, BoFormMode mode)
        {
            return EventValidatorCreator(BoEventTypes.et_GOT_FOCUS, itemUid, colUid, mode, null, null);
        }

        /// <summary>
        /// Determines whether the specified item got focus.
        /// </summary>
        /// <param name="itemUid">The item unique id.</param>
        /// <param name="mode">The form mode specification.</param>
        /// <returns>
        /// Returns <c>true</c> if item got focus otherwise <c>false</c>.
        /// </returns>
        public bool GotFocus(string itemUid, BoFormMode mode)
        {
            return EventValidatorCreator(BoEventTypes.et_GOT_FOCUS, itemUid, null, mode, null, null);
        }

        /// <summary>
        /// Determines whether the specified item lost focus.
        /// </summary>
        /// <param name="itemUid">The item unique id.</param>
        /// <returns>
        /// Returns <c>true</c> if item lost focus otherwise <c>false</c>.
        /// </returns>
        public bool LostFocus(string itemUid)
        {
            return EventValidatorCreator(BoEventTypes.et_LOST_FOCUS, itemUid, null, null, null, null);
        }

        /// <summary>
        /// Determines whether the specified item lost focus.
        /// </summary>
        /// <param name="itemUid">The item unique id.</param>
        /// <param name="colUid">The col unique id.</param>
        /// <returns>
        /// Returns <c>true</c> if item lost focus otherwise <c>false</c>.
        /// </returns>
        public bool LostFocus(string itemUid, string colUid)
        {
            return EventValidatorCreator(BoEventTypes.et_LOST_FOCUS, itemUid, colUid, null, null, null);
        }

        /// <summary>
        /// Determines whether the specified item lost focus.
        /// </summary>
        /// <param name="itemUid">The item unique id.</param>
        /// <param name="colUid">The col unique id.</param>
        /// <param name="mode">The form mode specification.</param>
        /// <returns>
        /// Returns <c>true</c> if item lost focus otherwise <c>false</c>.
        /// </returns>
        public bool LostFocus(string itemUid, string colUid, BoFormMode mode)
        {
            return EventValidatorCreator(BoEventTypes.et_LOST_FOCUS, itemUid, colUid, mode, null, null);
        }

        /// <summary>
        /// Determines whether the specified item lost focus.
        /// </summary>
        /// <param name="itemUid">The item unique id.</param>
        /// <param name="mode">The form mode specification.</param>
        /// <returns>
        /// Returns <c>true</c> if item lost focus otherwise <c>false</c>.
        /// </returns>
        public bool LostFocus(string itemUid, BoFormMode mode)
        {
            return EventValidatorCreator(BoEventTypes.et_LOST_FOCUS, itemUid, null, mode, null, null);
        }

        /// <summary>
        /// Determines whether the specified item is about to be validated.
        /// </summary>
        /// <param name="itemUid">The item unique id.</param>
        /// <returns>
        /// Returns <c>true</c> if item is about to get  validated otherwise <c>false</c>.
        /// </returns>
        public bool IsValidate(string itemUid)
        {
            // Validate checks are fixed to the before stage, where bubbling can still reject the
            // value.
            return EventValidatorCreator(BoEventTypes.et_VALIDATE, itemUid, null, null, EventState.BeforeAction, null);
        }

        /// <summary>
        /// Determines whether the specified item is about to be validated.
        /// </summary>
        /// <param name="itemUid">The item unique id.</param>
        /// <param name="colUid">The col unique id.</param>
        /// <param name="mode">The form mode specification.</param>
        /// <returns>
        /// Returns <c>true</c> if item is about to get  validated otherwise <c>false</c>.
        /// </returns>
        public bool IsValidate(string itemUid, string colUid, BoFormMode mode)
        {
            return EventValidatorCreator(BoEventTypes.et_VALIDATE, itemUid, colUid, mode, EventState.BeforeAction, null);
        }

        /// <summary>
        /// Determines whether the specified item is about to be validated.
        /// </summary>
        /// <param name="itemUid">The item unique id.</param>
        /// <param name="columnUids">The column unique ids.</param>
        /// <returns>
        /// Returns <c>true</c> if item is about to get  validated otherwise <c>false</c>.
        /// </returns>
        public bool IsValidate(string itemUid, params string[] columnUids)
        {
            // This overload bypasses the matcher. ItemUID is compared even when null, and at least
            // one column id must match.
            return BeforeAction && EventType == BoEventTypes.et_VALIDATE && ItemUID == itemUid &&
                   IsCorrectUid(ColUID, columnUids);
        }

        /// <summary>
        /// Determines whether the specified item column sorted action was performed.
        /// </summary>
        /// <param name="itemUid">The item unique id.</param>
        /// <returns>
        /// Returns <c>true</c> if item is column sorted otherwise <c>false</c>.
        /// </returns>
        public bool IsColumnSort(string itemUid)
        {
            // Sort checks are fixed to the after-action stage with a successful action.
            return EventValidatorCreator(BoEventTypes.et_GRID_SORT, itemUid, null, null, EventState.ActionSuccess, null);
        }

        /// <summary>
        /// Determines whether the specified item column sorted action was performed.
        /// </summary>
        /// <param name="itemUid">The item unique id.</param>
        /// <param name="columnUids">The column unique ids to test.</param>
        /// <returns>
        /// Returns <c>true</c> if item is column sorted otherwise <c>false</c>.
        /// </returns>
        public bool IsColumnSort(string itemUid, params string[] columnUids)
        {
            return ActionSuccess && EventType == BoEventTypes.et_GRID_SORT && ItemUID == itemUid &&
                   IsCorrectUid(ColUID, columnUids);
        }

        /// <summary>
        /// Determines whether the specified combo box item is selected (row index changed).
        /// </summary>
        /// <param name="itemUid">The item unique id.</param>
        /// <returns>
        /// Returns <c>true</c> if combo box item has been selected (row index changed) otherwise <c>false</c>.
        /// </returns>
        public bool IsComboSelect(string itemUid)
        {
            return EventValidatorCreator(BoEventTypes.et_COMBO_SELECT, itemUid, null, null, null, null);
        }

        /// <summary>
        /// Determines whether the specified combo box item is selected (row index changed).
        /// </summary>
        /// <param name="itemUid">The item unique id.</param>
        /// <param name="mode">The form mode specification.</param>
        /// <returns>
        /// Returns <c>true</c> if combo box item has been selected (row index changed) otherwise <c>false</c>.
        /// </returns>
        public bool IsComboSelect(string itemUid, BoFormMode mode)
        {
            return EventValidatorCreator(BoEventTypes.et_COMBO_SELECT, itemUid, null, mode, null, null);
        }

        /// <summary>
        /// Determines whether the specified combo box item is selected (row index changed).
        /// </summary>
        /// <param name="itemUid">The item unique id.</param>
        /// <param name="mode">The mode specification.</param>
        /// <param name="state">The event state specification.</param>
        /// <returns>
        /// Returns <c>true</c> if combo box item has been selected (row index changed) otherwise <c>false</c>.
        /// </returns>
        public bool IsComboSelect(string itemUid, BoFormMode mode, EventState state)
        {
            return EventValidatorCreator(BoEventTypes.et_COMBO_SELECT, itemUid, null, mode, state, null);
        }

        /// <summary>
        /// Determines whether the specified combo box item is selected (row index changed).
        /// </summary>
        /// <param name="itemUid">The item unique id.</param>
        /// <param name="state">The event state specification.</param>
        /// <returns>
        /// Returns <c>true</c> if combo box item has been selected (row index changed) otherwise <c>false</c>.
        /// </returns>
        public bool IsComboSelect(string itemUid, EventState state)
        {
            return EventValidatorCreator(BoEventTypes.et_COMBO_SELECT, itemUid, null, null, state, null);
        }


        /// <summary>
        /// Determines whether the specified combo box item is selected (row index changed).
        /// </summary>
        /// <param name="itemUid">The item unique id.</param>
        /// <param name="colUid">The col unique id.</param>
        /// <returns>
        /// Returns <c>true</c> if combo box item has been selected (row index changed) otherwise <c>false</c>.
        /// </returns>
        public bool IsComboSelect(string itemUid, string colUid)
        {
            return EventValidatorCreator(BoEventTypes.et_COMBO_SELECT, itemUid, colUid, null, null, null);
        }

        /// <summary>
        /// Determines whether the specified combo box item is selected (row index changed).
        /// </summary>
        /// <param name="itemUid">The item unique id.</param>
        /// <param name="colUid">The col unique id.</param>
        /// <param name="mode">The form mode specification.</param>
        /// <returns>
        /// Returns <c>true</c> if combo box item has been selected (row index changed) otherwise <c>false</c>.
        /// </returns>
        public bool IsComboSelect(string itemUid, string colUid, BoFormMode mode)
        {
            return EventValidatorCreator(BoEventTypes.et_COMBO_SELECT, itemUid, colUid, mode, null, null);
        }

        /// <summary>
        /// Determines whether the specified combo box item is selected (row index changed).
        /// </summary>
        /// <param name="itemUid">The item unique id.</param>
        /// <param name="colUid">The col unique id.</param>
        /// <param name="mode">The mode specification.</param>
        /// <param name="state">The event state specification.</param>
        /// <returns>
        /// Returns <c>true</c> if combo box item has been selected (row index changed) otherwise <c>false</c>.
        /// </returns>
        public bool IsComboSelect(string itemUid, string colUid, BoFormMode mode, EventState state)
        {
            return EventValidatorCreator(BoEventTypes.et_COMBO_SELECT, itemUid, colUid, mode, state, null);
        }

        /// <summary>
        /// Determines whether the specified combo box item is selected (row index changed).
        /// </summary>
        /// <param name="itemUid">The item unique id.</param>
        /// <param name="colUid">The col unique id.</param>
        /// <param name="state">The event state specification.</param>
        /// <returns>
        /// Returns <c>true</c> if combo box item has been selected (row index changed) otherwise <c>false</c>.
        /// </returns>
        public bool IsComboSelect(string itemUid, string colUid, EventState state)
        {
            return EventValidatorCreator(BoEventTypes.et_COMBO_SELECT, itemUid, colUid, null, state, null);
        }

        /// <summary>
        /// Determines whether the specified button is pressed (clicked).
        /// </summary>
        /// <param name="itemUid">The item unique id.</param>
        /// <returns>
        /// Returns <c>true</c> if button is pressed (clicked) otherwise <c>false</c>.
        /// </returns>
        public bool IsItemPressed(string itemUid)
        {
            return EventValidatorCreator(BoEventTypes.et_ITEM_PRESSED, itemUid, null, null, null, null);
        }

        /// <summary>
        /// Determines whether the specified button is pressed (clicked).
        /// </summary>
        /// <param name="itemUid">The item unique id.</param>
        /// <param name="state">The event state specification.</param>
        /// <returns>
        /// Returns <c>true</c> if button is pressed (clicked) otherwise <c>false</c>.
        /// </returns>
        public bool IsItemPressed(string itemUid, EventState state)
        {
            return EventValidatorCreator(BoEventTypes.et_ITEM_PRESSED, itemUid, null, null, state, null);
        }

        /// <summary>
        /// Determines whether the specified button is pressed (clicked).
        /// </summary>
        /// <param name="itemUid">The item unique id.</param>
        /// <param name="mode">The form mode specification.</param>
        /// <returns>
        /// Returns <c>true</c> if button is pressed (clicked) otherwise <c>false</c>.
        /// </returns>
        public bool IsItemPressed(string itemUid, BoFormMode mode)
        {
            return EventValidatorCreator(BoEventTypes.et_ITEM_PRESSED, itemUid, null, mode, null, null);
        }

        /// <summary>
        /// Determines whether the specified button is pressed (clicked).
        /// </summary>
        /// <param name="itemUid">The item unique id.</param>
        /// <param name="mode">The form mode specification.</param>
        /// <param name="state">The event state specification.</param>
        /// <returns>
        /// Returns <c>true</c> if button is pressed (clicked) otherwise <c>false</c>.
        /// </returns>
        public bool IsItemPressed(string itemUid, BoFormMode mode, EventState state)
        {
            return EventValidatorCreator(BoEventTypes.et_ITEM_PRESSED, itemUid, null, mode, state, null);
        }

        /// <summary>
        /// Determines whether the specified button is pressed (clicked).
        /// </summary>
        /// <param name="itemUid">The item unique id.</param>
        /// <param name="colUid">The col unique id.</param>
        /// <returns>
        /// Returns <c>true</c> if button is pressed (clicked) otherwise <c>false</c>.
        /// </returns>
        public bool IsItemPressed(string itemUid, string colUid)
        {
            return EventValidatorCreator(BoEventTypes.et_ITEM_PRESSED, itemUid, colUid, null, null, null);
        }

        /// <summary>
        /// Determines whether the specified button is pressed (clicked).
        /// </summary>
        /// <param name="itemUid">The item unique id.</param>
        /// <param name="colUid">The col unique id.</param>
        /// <param name="state">The event state specification.</param>
        /// <returns>
        /// Returns <c>true</c> if button is pressed (clicked) otherwise <c>false</c>.
        /// </returns>
        public bool IsItemPressed(string itemUid, string colUid, EventState state)
        {
            return EventValidatorCreator(BoEventTypes.et_ITEM_PRESSED, itemUid, colUid, null, state, null);
        }

        /// <summary>
        /// Determines whether the specified button is pressed (clicked).
        /// </summary>
        /// <param name="itemUid">The item unique id.</param>
        /// <param name="colUid">The col unique id.</param>
        /// <param name="mode">The form mode specification.</param>
        /// <returns>
        /// Returns <c>true</c> if button is pressed (clicked) otherwise <c>false</c>.
        /// </returns>
        public bool IsItemPressed(string itemUid, string colUid, BoFormMode mode)
        {
            return EventValidatorCreator(BoEventTypes.et_ITEM_PRESSED, itemUid, colUid, mode, null, null);
        }

        /// <summary>
        /// Determines whether the specified button is pressed (clicked).
        /// </summary>
        /// <param name="itemUid">The item unique id.</param>
        /// <param name="colUid">The col unique id.</param>
        /// <param name="mode">The form mode specification.</param>
        /// <param name="state">The event state specification.</param>
        /// <returns>
        /// Returns <c>true</c> if button is pressed (clicked) otherwise <c>false</c>.
        /// </returns>
        public bool IsItemPressed(string itemUid, string colUid, BoFormMode mode, EventState state)
        {
            return EventValidatorCreator(BoEventTypes.et_ITEM_PRESSED, itemUid, colUid, mode, state, null);
        }

        /// <summary>
        /// Determines whether the specified picker is clicked (Visible from Bridge:20161 SDK).
        /// </summary>
        /// <param name="itemUid">The item unique id.</param>
        /// <returns>
        /// Returns <c>true</c> if pickers is clicked otherwise <c>false</c>.
        /// </returns>
        public bool IsPickerClicked(string itemUid)
        {
            return EventValidatorCreator(BoEventTypes.et_PICKER_CLICKED, itemUid, null, null, null, null);
        }

        /// <summary>
        /// Determines whether the specified picker is clicked (Visible from Bridge:20161 SDK).
        /// </summary>
        /// <param name="itemUid">The item unique id.</param>
        /// <param name="state">The event state specification.</param>
        /// <returns>
        /// Returns <c>true</c> if pickers is clicked otherwise <c>false</c>.
        /// </returns>
        public bool IsPickerClicked(string itemUid, EventState state)
        {
            return EventValidatorCreator(BoEventTypes.et_PICKER_CLICKED, itemUid, null, null, state, null);
        }

        /// <summary>
        /// Determines whether the specified picker is clicked (Visible from Bridge:20161 SDK).
        /// </summary>
        /// <param name="itemUid">The item unique id.</param>
        /// <param name="mode">The form mode specification.</param>
        /// <returns>
        /// Returns <c>true</c> if pickers is clicked otherwise <c>false</c>.
        /// </returns>
        public bool IsPickerClicked(string itemUid, BoFormMode mode)
        {
            return EventValidatorCreator(BoEventTypes.et_PICKER_CLICKED, itemUid, null, mode, null, null);
        }

        /// <summary>
        /// Determines whether the specified combo box item is selected (row index changed).
        /// </summary>
        /// <param name="itemUid">The item unique id.</param>
        /// <param name="mode">The form mode specification.</param>
        /// <param name="state">The event state specification.</param>
        /// <returns>
        /// Returns <c>true</c> if combo box item has been selected (row index changed) otherwise <c>false</c>.
        /// </returns>
        public bool IsPickerClicked(string itemUid, BoFormMode mode, EventState state)
        {
            return EventValidatorCreator(BoEventTypes.et_PICKER_CLICKED, itemUid, null, mode, state, null);
        }

        /// <summary>
        /// Determines whether the specified button is pressed (clicked).
        /// </summary>
        /// <param name="itemUid">The item unique id.</param>
        /// <param name="colUid">The col unique id.</param>
        /// <returns>
        /// Returns <c>true</c> if button is pressed (clicked) otherwise <c>false</c>.
        /// </returns>
        public bool IsPickerClicked(string itemUid, string colUid)
        {
            return EventValidatorCreator(BoEventTypes.et_PICKER_CLICKED, itemUid, colUid, null, null, null);
        }

        /// <summary>
        /// Determines whether the specified button is pressed (clicked).
        /// </summary>
        /// <param name="itemUid">The item unique id.</param>
        /// <param name="colUid">The col unique id.</param>
        /// <param name="state">The event state specification.</param>
        /// <returns>
        /// Returns <c>true</c> if button is pressed (clicked) otherwise <c>false</c>.
        /// </returns>
        public bool IsPickerClicked(string itemUid, string colUid, EventState state)
        {
            return EventValidatorCreator(BoEventTypes.et_PICKER_CLICKED, itemUid, colUid, null, state, null);
        }

        /// <summary>
        /// Determines whether the specified button is pressed (clicked).
        /// </summary>
        /// <param name="itemUid">The item unique id.</param>
        /// <param name="colUid">The col unique id.</param>
        /// <param name="mode">The form mode specification.</param>
        /// <returns>
        /// Returns <c>true</c> if button is pressed (clicked) otherwise <c>false</c>.
        /// </returns>
        public bool IsPickerClicked(string itemUid, string colUid, BoFormMode mode)
        {
            return EventValidatorCreator(BoEventTypes.et_PICKER_CLICKED, itemUid, colUid, mode, null, null);
        }

        /// <summary>
        /// Determines whether the specified button is pressed (clicked).
        /// </summary>
        /// <param name="itemUid">The item unique id.</param>
        /// <param name="colUid">The col unique id.</param>
        /// <param name="mode">The form mode specification.</param>
        /// <param name="state">The event state specification.</param>
        /// <returns>
        /// Returns <c>true</c> if button is pressed (clicked) otherwise <c>false</c>.
        /// </returns>
        public bool IsPickerClicked(string itemUid, string colUid, BoFormMode mode, EventState state)
        {
            return EventValidatorCreator(BoEventTypes.et_PICKER_CLICKED, itemUid, colUid, mode, state, null);
        }

        /// <summary>
        /// Determines whether the specified combo box item is selected (row index changed).
        /// </summary>
        /// <param name="itemUid">The item unique id.</param>
        /// <returns>
        /// Returns <c>true</c> if combo box item has been selected (row index changed) otherwise <c>false</c>.
        /// </returns>
        public bool IsDragAndDropped(string itemUid)
        {
            // The overloads without a state default to the successful after-action stage, not the
            // plain after stage used elsewhere.
            return EventValidatorCreator(BoEventTypes.et_Drag, itemUid, null, null, EventState.ActionSuccess, null);
        }

        /// <summary>
        /// Determines whether the specified combo box item is selected (row index changed).
        /// </summary>
        /// <param name="itemUid">The item unique id.</param>
        /// /// <param name="state">The event state specification.</param>
        /// <returns>
        /// Returns <c>true</c> if combo box item has been selected (row index changed) otherwise <c>false</c>.
        /// </returns>
        public bool IsDragAndDropped(string itemUid, EventState state)
        {
            return EventValidatorCreator(BoEventTypes.et_Drag, itemUid, null, null, state, null);
        }

        /// <summary>
        /// Determines whether the specified combo box item is selected (row index changed).
        /// </summary>
        /// <param name="itemUid">The item unique id.</param>
        /// <param name="mode">The form mode specification.</param>
        /// <returns>
        /// Returns <c>true</c> if combo box item has been selected (row index changed) otherwise <c>false</c>.
        /// </returns>
        public bool IsDragAndDropped(string itemUid, BoFormMode mode)
        {
            return EventValidatorCreator(BoEventTypes.et_Drag, itemUid, null, mode, EventState.ActionSuccess, null);
        }

        /// <summary>
        /// Determines whether the specified combo box item is selected (row index changed).
        /// </summary>
        /// <param name="itemUid">The item unique id.</param>
        /// <param name="mode">The form mode specification.</param>
        /// <param name="state">The event state specification.</param>
        /// <returns>
        /// Returns <c>true</c> if combo box item has been selected (row index changed) otherwise <c>false</c>.
        /// </returns>
        public bool IsDragAndDropped(string itemUid, BoFormMode mode, EventState state)
        {
            return EventValidatorCreator(BoEventTypes.et_Drag, itemUid, null, mode, state, null);
        }
        /// <summary>
        /// Determines whether [about widget about pressed].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [about widget about pressed]; otherwise, <c>false</c>.
        /// </value>
        public bool IsWidgetAboutPressed()
        {
            return IsItemPressed("PWC_SYS_ABOUT_ITM"); 
        }

        public bool IsWidgetSettingsPressed()
        {
            return IsItemPressed("PWC_SYS_SETTINGS_ITM"); 
        }
        #endregion

        #region Helper Methods

        /// <summary>
        /// Set up folder pane switching using the UIAPI instead of chaning it directly through the object model, since that way will lead to wrong view pane if the user swtiches between the panes to fast
        /// </summary>
        /// <param name="eventForm">The event form.</param>
        /// <param name="folderPrefix">The folder prefix.</param>
        public void HandleFolderPaneSwitch(ModuleFormAdapterEx eventForm, string folderPrefix)
        {
            // The prefix is normalised to end in "_". For example, prefix "fld" and item "fld_3"
            // give pane 3.
            if (!folderPrefix.EndsWith("_"))
            {
                folderPrefix += "_";
            }

            // The pane is switched only after the press has been handled, where bubbling can no
            // longer be cancelled.
            if (!BeforeAction && EventType == BoEventTypes.et_ITEM_PRESSED && ItemUID.StartsWith(folderPrefix))
            {
                // The text left after removing the prefix must be an integer, or Convert throws.
                // Replace removes every occurrence of the prefix, not only the leading one.
                var newPane = Convert.ToInt32(ItemUID.Replace(folderPrefix, ""));
                eventForm.PaneLevel = newPane;
            }
        }

        /// <summary>
        /// Set up folder pane switching using the UIAPI instead of chaning it directly through the object model, since that way will lead to wrong view pane if the user swtiches between the panes to fast
        /// </summary>
        /// <param name="eventForm">The event form.</param>
        /// <param name="folderPrefix">The folder prefix.</param>
        public void HandleFolderPaneSwitch(B1Form eventForm, string folderPrefix)
        {
            if (!folderPrefix.EndsWith("_"))
            {
                folderPrefix += "_";
            }

            if (!BeforeAction && EventType == BoEventTypes.et_ITEM_PRESSED && ItemUID.StartsWith(folderPrefix))
            {
                var newPane = Convert.ToInt32(ItemUID.Replace(folderPrefix, ""));
                eventForm.PaneLevel = newPane;
            }
        }
       
        /// <summary>
        /// <para>>The method is deprecated! You should use the overloaded method which takes objectType instead </para><para>
        /// Handles the non SAP standard defined column linked button press for the specified item (MATRIX/GRID).
        /// </para>
        /// </summary>
        /// <param name="eventForm">The event form.</param>
        /// <param name="itemUid">The item (matrix/grid) unique id.</param>
        /// <param name="colUidOfLinkedButton">The col unique id of the custom defined linked button column.</param>
        /// <param name="objectType">Type of the object.</param>
        /// <exception cref="System.ArgumentOutOfRangeException">Unsupported item type</exception>
        /// <exception cref="System.ApplicationException"></exception>
        public void HandleCustomColumnLinkedButtonPressViaLookup(B1Form eventForm, string itemUid, string colUidOfLinkedButton, string objectType)
        {
            HandleCustomColumnLinkedButtonPress(eventForm,itemUid,colUidOfLinkedButton,null,objectType);
        }

        /// <summary>
        /// Handles the non SAP standard defined column linked button press for the specified item (MATRIX/GRID).
        /// </summary>
        /// <param name="eventForm">The event form.</param>
        /// <param name="itemUid">The item (matrix/grid) unique id.</param>
        /// <param name="colUidOfLinkedButton">The col unique id of the custom defined linked button column.</param>
        /// <param name="colUidOfPrimaryKey">The col unique id of the actual non SAP standard field. If ignored, primaryKeyValue will be resolved by colUidOfLinkedButton</param>
        /// <param name="objectType">Type of the object.</param>
        /// <exception cref="System.ArgumentOutOfRangeException">Unsupported item type</exception>
        /// <exception cref="System.ApplicationException"></exception>
        public void HandleCustomColumnLinkedButtonPress(B1Form eventForm, string itemUid, string colUidOfLinkedButton, string colUidOfPrimaryKey, string objectType)
        {
            if (!IsColumnLinkedButtonPressed(itemUid, colUidOfLinkedButton))
            {
                return;
            }

            string primaryKeyValue = null;
            string visualNumber = null;

            // Find selected row
            var item = eventForm.Items[itemUid];
            // Matrix rows are read by the event row directly. Grid rows must be mapped to the data
            // table row first, because the visible order, for example after sorting, can differ
            // from the data order.
            switch (item.Type)
            {
                case BoFormItemTypes.it_MATRIX:
                    var matrix = new B1Matrix(item.InnerItem, eventForm);
                    if (!string.IsNullOrWhiteSpace(colUidOfPrimaryKey))
                    {
                        primaryKeyValue = matrix.Columns[colUidOfPrimaryKey].GetValueAsString(Row);
                    }
                    else
                    {
                        visualNumber = matrix.Columns[colUidOfLinkedButton].GetValueAsString(Row);
                    }
                    break;
                case BoFormItemTypes.it_GRID:
                    var grid = new B1Grid(item.InnerItem, eventForm);
                    var dataRowIndex = grid.GetDataTableRowIndex(Row);
                    if (!string.IsNullOrWhiteSpace(colUidOfPrimaryKey))
                    {
                        primaryKeyValue = grid.DataTable.GetValueAsString(colUidOfPrimaryKey, dataRowIndex);
                    }
                    else
                    {
                        visualNumber = grid.DataTable.GetValueAsString(colUidOfLinkedButton, dataRowIndex);
                    }
                    
                    break;
                default:
                    // Only matrix and grid items are supported; any other item type throws.
                    throw new ArgumentOutOfRangeException();
            }

            // We wait to resolve actual num untill here and only if we have to, otherwise we let the UIAPI do the linking to eventSource.seclectedRow() as intended out of the box.
            if (string.IsNullOrWhiteSpace(primaryKeyValue) && !string.IsNullOrWhiteSpace(visualNumber))
            {
                // Default
                var primaryName = "DocNum";
                var actualName = "DocEntry";
                string tableName = ID.Table.GetFromObjectType(objectType);

                switch (objectType)
                {
                    case "191": //Service calls
                        primaryName = "DocNum";
                        actualName = "callID";
                        break;
                    case "30": //Journal Entries
                        primaryName = "Number";
                        actualName = "TransId";
                        break;
                    case "290": //Resources
                        primaryName = "VisResCode";
                        actualName = "ResCode";
                        break;
                    case "2":
                    case "4":
                    case "33":
                    case "1":  //ChartOfAccounts
                    case "171":
                    case "156":
                    case "66":
                    case "97":
                    case "176":
                    case "190":
                    case "189":
                        // For these object types the visible value is used directly as the key.
                        // Both names are set to the same marker so the equality test below skips
                        // the lookup; the marker is never put into a query.
                        primaryName = actualName = "<SAME>";
                        break;
                }

                // Resovle primarykey
                if (tableName != null)
                {

                    // Matching names mean no lookup is needed. Otherwise the table is queried for
                    // the key column where the visible column equals the value, e.g. DocEntry
                    // where DocNum = the value for the default case.
                    if(primaryName == actualName)
                    {
                       primaryKeyValue = visualNumber;
                    }
                    else
                    {
                        // Only the column and table names are formatted into the SQL, and they
                        // come from the switch above and the object-type table mapping. The
                        // visible value is passed as a parameter.
                        var getValueCommand = new DataLayerCommand(string.Format("SELECT {0} FROM {1} WHERE {2} = @VisualId", actualName, tableName, primaryName));
                        getValueCommand.AddParameter("@VisualId", visualNumber);
                        var dataLayer = DataLayerHelper.GetBestPossibleDataLayerInstance();
                        primaryKeyValue = dataLayer.GetValueAsString(getValueCommand);
                    }                  
                }
            }


            // Open the form we expect it based on the UDO del method, (UDO methods could be added to an existing payment run so UIAPI can't resolve the correct form)
            if (!string.IsNullOrWhiteSpace(primaryKeyValue))
            {
                // Bubbling is stopped before the form is opened, so the client's own link handling
                // does not also run for this press.
                BubbleEvent = false;
                Connection.SboApplication.OpenForm(objectType, primaryKeyValue);
            }
            else
            {
                // Reached when no key could be found at all, including a failed lookup that
                // returns nothing. The press is then reported as an exception rather than passed
                // through silently.
                throw new ApplicationException(string.Format("Could not handle custom linked button press for object type: {0}", objectType));
            }
        }

        /// <summary>
        /// <para>IMPORTANT: In order for this to work you must use "SetupLogInstanceOpen" on the BEFORE_FORM_LOAD event"</para>
        /// <para>Setups the log instance open.</para>
        /// </summary>
        /// <param name="formType">Type of the form.</param>
        /// <param name="udoCode">The udo code.</param>
        /// <param name="eventForm">The event form.</param>
        /// <param name="setupDefaultFormValues">The setup default form values.</param>
        /// <param name="logInstanceOpenAdditionalActions">The log instance open additional actions.</param>
        public void SetupLogInstanceOpen(string formType, string udoCode, B1Form eventForm, LogInstanceOpenPrepareDefaultValuesDelegate setupDefaultFormValues = null, LogInstanceOpenAdditionalActionsDelegate logInstanceOpenAdditionalActions = null)
        {
            // Acts only on a double-click before action, on item "3" of form type "285", on a row
            // other than 0. The chosen row must carry this UDO code in column "5". Columns "6" and
            // "1" supply the instance id and the form counter.
            if (FormTypeEx == ID.FormType.ChangeLog
            && IsDoubleClick("3", EventState.BeforeAction) && Row != 0)
            {
                B1MatrixRow selectedRow = eventForm.Matrixes["3"].Rows.SelectedRows.FirstOrDefault();
                if (selectedRow != null && selectedRow.GetValueAsString("5") == udoCode)
                {
                    // Bubbling is stopped as soon as the row matches, so the client's default open
                    // never runs, even if building the history form fails below.
                    BubbleEvent = false;
                    string logInstanceId = selectedRow.GetValueAsString("6");
                    int currentFormCounter = selectedRow.GetValueAsInteger("1");

                    var replaceables = LogInstanceHelper.GetNeededReplacementsForUdo(udoCode);

                    B1Form logInstanceForm = B1Form.GetFromXmlAsLogInstance(formType, replaceables);

                    // The form is built from XML and may be unavailable. The user is then told to
                    // reopen, and no data load is attempted.
                    if (logInstanceForm == null)
                    {
                        Notification.StatusbarError(QuariFen.LRF.SboTranslation.FormNotReadyForHistoryModePleaseCloseAndReopenTheForm);
                        return;
                    }

                    try
                    {
                        // The form is frozen while defaults and history data are loaded. The
                        // finally block unfreezes it even if a callback or the load throws, so the
                        // form is never left frozen.
                        logInstanceForm.Freeze();

                        if (setupDefaultFormValues != null)
                            setupDefaultFormValues(logInstanceForm);

                        bool validForHistoryViewLoad = LogInstanceHelper.LoadLogInstanceDataAndDisableForm(logInstanceForm, udoCode, logInstanceId, currentFormCounter, replaceables);

                        // Extra actions run only when the history load reported the form as valid,
                        // and only if a callback was given.
                        if (validForHistoryViewLoad && logInstanceOpenAdditionalActions != null)
                        {
                            logInstanceOpenAdditionalActions(logInstanceForm,
                                                             new LogInstanceOpenEventArgs(udoCode, logInstanceId,
                                                                                          currentFormCounter));
                        }

                    }
                    finally
                    {
                        logInstanceForm.UnFreeze();
                    }
                }
            }
        }

        /// <summary>
        /// Auto save last values on the CLOSE event
        /// </summary>
        /// <param name="formType">Type of the form.</param>
        /// <param name="eventForm">The event form.</param>
        /// <param name="items">The items.</param>
        public void AutoSaveLastValues(string formType, B1Form eventForm, LastValueItemCollection items)
        {
            // Values are saved in the before stage of the close, while the form and its items
            // still exist.
            if (FormTypeEx == formType && IsFormClosing())
            {
                var lastValueController = new LastValueController();
                lastValueController.SaveLastValues(eventForm, items);
            }
        }

        /// <summary>
        /// <para>IMPORTANT: This method is experimental!</para>
        /// <para>Sets up a action for when a type of button is pressed.</para>
        /// <code>
        /// B1Application.ItemEvent += sboApplication_ItemEvent;
        /// #region ItemEvent Handling
        /// 
        /// #region None Modification Events
        /// private void sboApplication_ItemEvent(string formUID, ref ItemEvent pVal, out bool bubbleEvent)
        /// {
        ///   
        ///    // Handling button defned be call center for openeing search forms by serial or batch
        ///    ItemEvent.SetupColumnLinkedButtonPressedAction&lt;int&gt;(pVal, B1CidReportsId.Forms.CidCenter, "0_U_G", UIAPIRawFormFields.ColumnIds.UdoIdValue, DrillDownLinkedAction.ShowSerial, DrillDownLinkedAction.ShowBatch);
        /// }
        /// #endregion
        /// 
        /// #endregion
        /// </code>
        /// 
        /// Rules for usage are:
        /// <example>- Only works on B1Statndard forms wich contains ID's in the column 
        /// - Currently only works on Purchase/Sales documents in 9.2.1 due to missing support of the bubbleEvent function on the LinkButton in previous versions.
        /// - Use state = EventState.BeforeAction to setup this so all events will come around twice everytime you click a button.
        /// </example>
        /// </summary>
        /// <typeparam name="T">Typeof the out button parameters</typeparam>
        /// <param name="formType">The type of form you want to create an action for</param>
        /// <param name="eventForm">The event form, this is used to resolve the matrix</param>
        /// <param name="matrixOrGridUid">The matrix or grid unique id.</param>
        /// <param name="columnUidOfEvent">The column uid of the LinkButton you want to work with, ex. for linked serialnr then C_1470_1.</param>
        /// <param name="action">The action.</param>
        [Obsolete("Prototype code - May change")]
        public void SetupColumnLinkedPressedAction<T>(string formType, B1Form eventForm, string matrixOrGridUid, string columnUidOfEvent, PrimaryKeyAction<T> action)
        {
            SetupColumnLinkedPressedAction<T>(formType, eventForm, matrixOrGridUid, columnUidOfEvent, columnUidOfEvent, action);
        }

        /// <summary>
        /// <para>IMPORTANT: This method is experimental!</para>
        /// <para>Sets up a action for when a type of button is pressed.</para>
        /// <code>
        /// B1Application.ItemEvent += sboApplication_ItemEvent;
        /// #region ItemEvent Handling
        /// 
        /// #region None Modification Events
        /// private void sboApplication_ItemEvent(string formUID, ref ItemEvent pVal, out bool bubbleEvent)
        /// {
        ///   
        ///    // Handling button defned be call center for openeing search forms by serial or batch
        ///    ItemEvent.SetupColumnLinkedButtonPressedAction&lt;int&gt;(pVal, B1CidReportsId.Forms.CidCenter, "0_U_G", "C_1470_1" ,UIAPIRawFormFields.ColumnIds.UdoIdValue, DrillDownLinkedAction.ShowSerial, DrillDownLinkedAction.ShowBatch);
        /// }
        /// #endregion
        /// 
        /// #endregion
        /// </code>
        /// 
        /// Rules for usage are:
        /// <example>- Only works on B1Statndard forms wich contains ID's in the column 
        /// - Currently only works on Purchase/Sales documents in 9.2.1 due to missing support of the bubbleEvent function on the LinkButton in previous versions.
        /// - Use state = EventState.BeforeAction to setup this so all events will come around twice everytime you click a button.
        /// </example>
        /// </summary>
        /// <typeparam name="T">Typeof the out button parameters</typeparam>
        /// <param name="formType">The type of form you want to create an action for</param>
        /// <param name="eventForm">The event form, this is used to resolve the matrix</param>
        /// <param name="matrixOrGridUid">The matrix or grid unique id.</param>
        /// <param name="columnUidOfEvent">The column UID for the LinkButton you use this on, ex. for Linked Serialnr then C_1470_1 </param>
        /// <param name="columnUidWithPrimaryKey">The column uid of the primary key to resolve the id from (this can be used to override which column the value should be resolved by, ex. if you create the button in a after column using "Goto" for modal values to be returned from dialog after close</param>
        /// <param name="action">The action.</param>
        /// <exception cref="NotImplementedException"></exception>
        [Obsolete("Prototype code - May change")]
        public void SetupColumnLinkedPressedAction<T>(string formType, B1Form eventForm, string matrixOrGridUid, string columnUidOfEvent, string columnUidWithPrimaryKey, PrimaryKeyAction<T> action)
        {
            var primaryKey = default(T);

            if (formType != FormTypeEx)
                return;

            // No state is given, so this matches only in the after-action stage.
            if (!EventValidatorCreator(BoEventTypes.et_MATRIX_LINK_PRESSED, matrixOrGridUid, columnUidOfEvent, null, null, null))
                return;

            var item = eventForm.Items[matrixOrGridUid];
            switch (item.Type)
            {
                case BoFormItemTypes.it_MATRIX:
                    var matrix = new B1Matrix(item.InnerItem, eventForm);
                    // Only int and string keys are supported; other types throw. An item that is
                    // neither a matrix nor a grid leaves the key at default(T), and the action
                    // still runs with it.
                    if (typeof(T) == typeof(int))
                    {
                        primaryKey = (T)Convert.ChangeType(matrix.Columns[columnUidWithPrimaryKey].GetValueAsInteger(Row), typeof(T));
                    }
                    else if (typeof(T) == typeof(string))
                    {
                        primaryKey = (T)Convert.ChangeType(matrix.Columns[columnUidWithPrimaryKey].GetValueAsString(Row), typeof(T));
                    }
                    else
                    {
                        throw new NotImplementedException("Not supported type of T sent in: " + typeof(T));
                    }
                    break;
                case BoFormItemTypes.it_GRID:
                    var grid = new B1Grid(item.InnerItem, eventForm);
                    if (typeof(T) == typeof(int))
                    {
                        primaryKey = (T)Convert.ChangeType(grid.DataTable.GetValueAsInteger(columnUidWithPrimaryKey, grid.GetDataTableRowIndex(Row)), typeof(T));
                    }
                    else if (typeof(T) == typeof(string))
                    {
                        primaryKey = (T)Convert.ChangeType(grid.DataTable.GetValueAsString(columnUidWithPrimaryKey, grid.GetDataTableRowIndex(Row)), typeof(T));
                    }
                    else
                    {
                        throw new NotImplementedException("Not supported type of T sent in: " + typeof(T));
                    }
                    break;
            }

            if (action != null)
            {
                action(primaryKey);
            }
        }

        /// <summary>
        /// <para>Experimental</para>
        /// <para>Sets up a action for SAP validation and gives you an action delegate if constraint is not valid</para>
        /// </summary>
        /// <param name="formType">Type of the form.</param>
        /// <param name="eventForm">The event form.</param>
        /// <param name="matrixOrGridUid">The matrix or grid unique id.</param>
        /// <param name="columnUid">The column unique id.</param>
        /// <param name="constraint">The constraint.</param>
        /// <param name="action">The action.</param>
        [Obsolete("Prototype code - May change")]
         public void SetupColumnValidateConstraint(string formType, B1Form eventForm, string matrixOrGridUid, string columnUid, IConstraint constraint, System.Action action = null)
         {
             if (formType != FormTypeEx)
                 return;

             // Constraint types are matched by exact type, so a subclass of a listed constraint is
             // silently skipped. An unlisted constraint does nothing.
             if (!EventValidatorCreator(BoEventTypes.et_VALIDATE, matrixOrGridUid, columnUid, null, EventState.BeforeAction, null))
                 return;

             var item = eventForm.Items[matrixOrGridUid];
             switch (item.Type)
             {
                 case BoFormItemTypes.it_MATRIX:
                     var matrix = new B1Matrix(item.InnerItem, eventForm);
                     var matrixColumn = matrix.Columns[columnUid];
                     if (constraint.GetType() == typeof(IntegerValueRangeContraint))
                     {
                         var integerValueRange = (IntegerValueRangeContraint)constraint;
                         var valueAsInteger = matrixColumn.GetValueAsInteger(Row);
                         CheckIntegerValueRange(action, integerValueRange, valueAsInteger);                       
                     }
                     else if (constraint.GetType() == typeof(IntegerValueSpecificValueContraint))
                     {
                         var integerValueSpecificValueContraint = (IntegerValueSpecificValueContraint)constraint;
                         var valueAsInteger = matrixColumn.GetValueAsInteger(Row);
                         CheckIntegerSpecificValue(action, integerValueSpecificValueContraint, valueAsInteger);
                     }
                     else if (constraint.GetType() == typeof(IntegerValueMinContraint))
                     {
                         var integerValueMinContraint = (IntegerValueMinContraint)constraint;
                         var valueAsInteger = matrixColumn.GetValueAsInteger(Row);
                         CheckIntegerMinValue(action, integerValueMinContraint, valueAsInteger);
                     }
                     else if (constraint.GetType() == typeof(IntegerValueMaxContraint))
                     {
                         var integerValueMaxContraint = (IntegerValueMaxContraint)constraint;
                         var valueAsInteger = matrixColumn.GetValueAsInteger(Row);
                         CheckIntegerMaxValue(action, integerValueMaxContraint, valueAsInteger);
                     }
                     else if (constraint.GetType() == typeof(IntegerValueNotNegativeContraint))
                     {
                         var integerValueNotNegativeConstraint = (IntegerValueNotNegativeContraint)constraint;
                         var valueAsInteger = matrixColumn.GetValueAsInteger(Row);
                         CheckIntegerNegativeValue(action, integerValueNotNegativeConstraint, valueAsInteger);
                     }

                     break;
                 case BoFormItemTypes.it_GRID:
                     var grid = new B1Grid(item.InnerItem, eventForm);
                     // The grid view row is mapped to the data table row before the value is read.
                     var dataRowIndex = grid.GetDataTableRowIndex(Row);
                     var dataTable = grid.DataTable;

                     if (constraint.GetType() == typeof(IntegerValueRangeContraint))
                     {
                         var integerValueRange = (IntegerValueRangeContraint)constraint;
                         var valueAsInteger = dataTable.GetValueAsInteger(columnUid, dataRowIndex);
                         CheckIntegerValueRange(action, integerValueRange, valueAsInteger);
                     }
                     else if (constraint.GetType() == typeof(IntegerValueSpecificValueContraint))
                     {
                         var integerValueSpecificValueContraint = (IntegerValueSpecificValueContraint)constraint;
                         var valueAsInteger = dataTable.GetValueAsInteger(columnUid, dataRowIndex);
                         CheckIntegerSpecificValue(action, integerValueSpecificValueContraint, valueAsInteger);
                     }
                     else if (constraint.GetType() == typeof(IntegerValueMinContraint))
                     {
                         var integerValueMinContraint = (IntegerValueMinContraint)constraint;
                         var valueAsInteger = dataTable.GetValueAsInteger(columnUid, dataRowIndex);
                         CheckIntegerMinValue(action, integerValueMinContraint, valueAsInteger);
                     }
                     else if (constraint.GetType() == typeof(IntegerValueMaxContraint))
                     {
                         var integerValueMaxContraint = (IntegerValueMaxContraint)constraint;
                         var valueAsInteger = dataTable.GetValueAsInteger(columnUid, dataRowIndex);
                         CheckIntegerMaxValue(action, integerValueMaxContraint, valueAsInteger);
                     }
                     else if (constraint.GetType() == typeof(IntegerValueNotNegativeContraint))
                     {
                         var integerValueNotNegativeConstraint = (IntegerValueNotNegativeContraint)constraint;
                         var valueAsInteger = dataTable.GetValueAsInteger(columnUid, dataRowIndex);
                         CheckIntegerNegativeValue(action, integerValueNotNegativeConstraint, valueAsInteger);
                     }

                     break;
             }
         }

        private void CheckIntegerSpecificValue(System.Action action, IntegerValueSpecificValueContraint integerValueSpecificValueContraint, int valueAsInteger)
        {
            if (!integerValueSpecificValueContraint.IsValid(valueAsInteger))
            {
                // A supplied action replaces the default handling. In that case no message is
                // shown and bubbling is left unchanged, so rejecting the value is up to the
                // action.
                if (action != null)
                {
                    action();
                }
                else
                {
                    Notification.StatusbarError(string.Format("Value need to be one of the following values [{0}]", string.Join(",", integerValueSpecificValueContraint.ValidValues.ToArray())));
                    // Cancelling the before-stage validate makes the client reject the entered
                    // value.
                    BubbleEvent = false;
                }
            }
        }

        private void CheckIntegerNegativeValue(System.Action action, IntegerValueNotNegativeContraint integerValueNotNegativeConstraint, int valueAsInteger)
        {
            if (!integerValueNotNegativeConstraint.IsValid(valueAsInteger))
            {
                if (action != null)
                {
                    action();
                }
                else
                {
                    Notification.StatusbarError("Value can't be negative");
                    BubbleEvent = false;
                }
            }
        }

        private void CheckIntegerMinValue(System.Action action,IntegerValueMinContraint integerValueMinContraint, int valueAsInteger)
        {
            if (!integerValueMinContraint.IsValid(valueAsInteger))
            {
                if (action != null)
                {
                    action();
                }
                else
                {
                    Notification.StatusbarError(string.Format("Value can't be lower than {0}", integerValueMinContraint.Min));
                    BubbleEvent = false;
                }
            }
        }

        private void CheckIntegerMaxValue(System.Action action, IntegerValueMaxContraint integerValueMaxContraint, int valueAsInteger)
        {
            if (!integerValueMaxContraint.IsValid(valueAsInteger))
            {
                if (action != null)
                {
                    action();
                }
                else
                {
                    Notification.StatusbarError(string.Format("Value can't be higher than {0}", integerValueMaxContraint.Max));
                    BubbleEvent = false;
                }
            }
        }

        private void CheckIntegerValueRange(System.Action action, IntegerValueRangeContraint integerValueRangeContraint, int valueAsInteger)
        {
            if (!integerValueRangeContraint.IsValid(valueAsInteger))
            {
                    if (action != null)
                    {
                        action();
                    }
                    else
                    {
                        Notification.StatusbarError(string.Format("Value need to be in range {0} to {1}", integerValueRangeContraint.Min, integerValueRangeContraint.Max));
                        BubbleEvent = false;
                    }
            }
        }

        /// <summary>
        /// Delegate to handle listing and returning primary key as a paremeter
        /// </summary>
        /// <typeparam name="T">Type of key, ex. int</typeparam>
        /// <param name="primaryKey">The primary key.</param>
        public delegate void PrimaryKeyAction<in T>(T primaryKey);

        #endregion
    }
}
