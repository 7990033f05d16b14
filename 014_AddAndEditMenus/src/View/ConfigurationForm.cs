/*
 * Runs the add-on's window for configuring menus. One tab holds a matrix of new menu entries kept
 * in the @BOY_60_ANM table, and the other holds renamed existing menus kept in @BOY_60_EEM.
 * OpenForm loads or builds the layout, fills both matrixes from their tables and opens the add-new
 * tab. EventItem then sends each item event of this form type to one handler, and validation
 * handlers can cancel an event by clearing BubbleEvent. Removed rows that were already saved are
 * queued in per-instance lists and reach the controllers only when the update button is pressed.
 * Update then validates, saves, reloads both matrixes and rebuilds the menus.
 */
#region

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using AddAndEditMenus.Control;
using AddAndEditMenus.LRF;
using AddAndEditMenus.Model;
using SAPbouiCOM;
using SBO;
using SBO.QuariFen;
using SBO.QuariFen.Model;
using SBO.UI;
using SBO.UI.Collections;
using SBO.UI.Dialogs;
using SBO.UI.Events;
using SBO.UI.FormItems;
using Shared;
using Shared.Control;
using Shared.Model;
using CommonDialogFilterTypes = SBO.UI.Dialogs.CommonDialogFilterTypes;
using UserSetting = Shared.Model.UserSetting;

#endregion

namespace AddAndEditMenus.View
{
    /// <summary>
    /// Adapter for the add and edit menus window. Its instance keeps the deletion queues between
    /// the remove buttons and the update button, while layout and loading are done by static
    /// members.
    /// </summary>
    public class ConfigurationForm : ModuleFormAdapter
    {
        /// <summary>
        /// Pairs a menu UID with its parent's UID, taken from matrix cells, so GetChildren can walk
        /// the hierarchy without reading the matrix again.
        /// </summary>
        public class MenuItem
        {
            public string MenuUid;
            public string ParentMenuUid;

            public MenuItem(string menuUid, string parentMenuUid)
            {
                MenuUid = menuUid;
                ParentMenuUid = parentMenuUid;
            }
        }

        /// <summary>
        /// Form type used to load the saved XML layout and to filter events. EventItem ignores
        /// events from any other form type, and EventMenu and EventRightClick pass it to
        /// SelectUsers.
        /// </summary>
        public const string FormType = "BOY_60_AEM";
        /// <summary>
        /// Button item UIDs. The two line search buttons are also clicked from code when Enter is
        /// pressed in their search fields.
        /// </summary>
        private struct Buttons
        {
            public const string AddLineNewMenus = "BOY_60_03";
            public const string AddLineExistingMenus = "BOY_60_08";
            public const string Export = "BOY_60_11";
            public const string Import = "BOY_60_10";
            public const string RemoveAddNewMenus = "BOY_60_04";
            public const string RemoveEditExistingMenus = "BOY_60_09";
            public const string LineSearchAdd = "BOY_B1";
            public const string LineSearchEdit = "BOY_B2";
        }

        private struct ChooseFromLists
        {
            public const string UniversalFunction = "BOY_60_05";
        }

        private struct EditText
        {
            public const string LineSearchAdd = "BOY_E1";
            public const string LineSearchEdit = "BOY_E2";
        }

        private struct Folders
        {
            public const string FolderPrefix = "BOY_60";
        }

        /// <summary>
        /// Matrix and column UIDs. The Hash columns are the only unbound columns and are passed to
        /// line search. The Code columns are zero-width and bound to each table's Code field, which
        /// the remove handlers use to tell saved rows from new ones.
        /// </summary>
        private struct Matrixes
        {
            public struct AddNewMenus
            {
                public const string Uid = "BOY_60_01";

                public struct Columns
                {
                    public const string Code = "Col_Code";
                    public const string Function = "Col_7";
                    public const string Hash = "Col_0";
                    public const string MenuUid = "Col_1";
                    public const string ParentMenuUid = "Col_3";
                    public const string Position = "Col_4";
                    public const string Title = "Col_2";
                    public const string Users = "Col_5";
                    public const string UserSettings = "Col_6";
                    public const string ImagePath = "Col_8";
                    public const string Category = "Col_9";
                    public const string Include = "Col_10";
                }
            }

            public struct EditExistingMenus
            {
                public const string Uid = "BOY_60_06";

                public struct Columns
                {
                    public const string Code = "Col_Cod";
                    public const string Hash = "Col_0";
                    public const string MenuUid = "Col_1";
                    public const string NewTitle = "Col_4";
                    public const string OriginalTitle = "Col_3";
                    public const string Category = "Col_5";
                }
            }
        }

        /// <summary>
        /// Pane levels of the two tabs. Items added with AddToPane belong to one of these levels,
        /// and EventItem sets the form's PaneLevel to them when folders BOY_60_1 and BOY_60_0 are
        /// pressed.
        /// </summary>
        private struct Panelevel
        {
            public const int AddNewMenus = 1;
            public const int EditExistingMenus = 2;
        }

        private struct StaticText
        {
            public const string TipParentMenuUid = "BOY_1";
            public const string TipUser = "BOY_2";
            public const string TipImage = "BOY_3";
            public const string TipMenuUid = "BOY_4";
            public const string LineSearchAdd = "BOY_S1";
            public const string LineSearchEdit = "BOY_S2";
        }

        private struct UserDataSource
        {
            public const string LineSearchAdd = "BOY_U1";
            public const string LineSearchEdit = "BOY_U2";
        }

        /// <summary>
        /// Saved add-new rows that were removed from the matrix since the form opened.
        /// UpdateAddMenus passes them to AddMenuController for deletion. Rows without a Code are
        /// never queued.
        /// </summary>
        private readonly List<AddMenu> _linesToDeleteAddNewMenus;
        /// <summary>
        /// Saved edit-existing rows removed from the matrix, passed to
        /// EditMenuController.RemoveEditMenus on update.
        /// </summary>
        private readonly List<EditMenu> _linesToDeleteEditExistingMenus;
        /// <summary>
        /// Static because the static DesignForm lays out the search fields with it. Each
        /// constructor call replaces it with a new instance.
        /// </summary>
        private static LineSearchController _lineSearchController;
        /// <summary>
        /// Menu UIDs that ValidateEditMenus refuses, filled by InitializeIllegalMenuUidsCollection.
        /// </summary>
        private List<string> _illegalMenuUidsCollection;

        /// <summary>
        /// Starts with empty deletion queues and the refused-UID list, and records FormType as
        /// DefinedFormType on the base adapter.
        /// </summary>
        public ConfigurationForm(AddonData addonData) : base(addonData)
        {
            _linesToDeleteAddNewMenus = new List<AddMenu>();
            _linesToDeleteEditExistingMenus = new List<EditMenu>();
            InitializeIllegalMenuUidsCollection();
            _lineSearchController = new LineSearchController();
            DefinedFormType = FormType;
        }

        /// <summary>
        /// An else-if chain, so at most one handler runs per event and the order decides
        /// overlapping cases. For example, an Include checkbox press on the add-new matrix is
        /// tested before the generic before-action click on that matrix. Handlers that must be able
        /// to veto an action run on the before-action event and set BubbleEvent to false.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            // Base handling runs first for every form, and everything below applies only to this
            // window.
            if (pVal.FormTypeEx != FormType) return;

            // Item "1" is handled only in update mode and before its action, so Update can stop
            // the save. Resizing is skipped for hidden or minimised forms. The Row != 0 checks
            // keep clicks on the title row from opening the cell helpers.
            if (pVal.IsColumnLinkedButtonPressed(Matrixes.AddNewMenus.Uid,
                                                 Matrixes.AddNewMenus.Columns.Function)) OpenUniversalFunction(pVal, eventForm);
            else if (pVal.IsItemPressed("BOY_60_1")) eventForm.PaneLevel = Panelevel.AddNewMenus;
            else if (pVal.IsItemPressed("BOY_60_0")) eventForm.PaneLevel = Panelevel.EditExistingMenus;
            else if (pVal.IsItemPressed(Buttons.AddLineNewMenus)) AddLineNewMenu(pVal, eventForm);
            else if (pVal.IsChooseFromList(Matrixes.AddNewMenus.Uid, Matrixes.AddNewMenus.Columns.Function, ChooseFromLists.UniversalFunction)) ChooseUniversalFunction(pVal, eventForm);
            else if (pVal.IsItemPressed(Buttons.RemoveAddNewMenus)) RemoveLineNewMenu(eventForm);
            else if (pVal.IsItemPressed("1", BoFormMode.fm_UPDATE_MODE, EventState.BeforeAction)) Update(pVal, eventForm);
            else if (pVal.IsItemPressed(Buttons.AddLineExistingMenus)) AddLineExistingMenus(pVal, eventForm);
            else if (pVal.IsItemPressed(Buttons.RemoveEditExistingMenus)) RemoveLineExistingMenus(eventForm);
            else if (pVal.IsValidate(Matrixes.EditExistingMenus.Uid, Matrixes.EditExistingMenus.Columns.MenuUid)) ValidateEnteredExistingMenuUid(pVal, eventForm);
            else if (pVal.IsValidate(Matrixes.AddNewMenus.Uid, Matrixes.AddNewMenus.Columns.MenuUid)) ValidateEnteredNewMenu(pVal, eventForm);
            else if (pVal.IsValidate(Matrixes.AddNewMenus.Uid, Matrixes.AddNewMenus.Columns.ParentMenuUid)) ValidateEnteredNewMenuParentUid(pVal, eventForm);
            else if (pVal.IsItemPressed(Buttons.Export)) Export(eventForm);
            else if (pVal.IsItemPressed(Buttons.Import)) Import(eventForm);
            else if (pVal.EventType == BoEventTypes.et_FORM_RESIZE && !pVal.BeforeAction && eventForm.Visible && eventForm.State != BoFormStateEnum.fs_Minimized) Resize(eventForm);
            else if (pVal.BeforeAction && pVal.ChooseFromListUID == ChooseFromLists.UniversalFunction && pVal.EventType == BoEventTypes.et_CHOOSE_FROM_LIST && pVal.ItemUID == Matrixes.AddNewMenus.Uid
                     && pVal.ColUID == Matrixes.AddNewMenus.Columns.Function) PrepareForChooseFromList(pVal, eventForm);
            else if (pVal.IsDoubleClick(Matrixes.AddNewMenus.Uid) && pVal.ColUID == Matrixes.AddNewMenus.Columns.ImagePath && pVal.Row != 0)
            {
                // Double clicking an image path cell lets the user pick a picture file. Cancelling
                // the dialog returns an empty path and leaves the cell unchanged.
                var filePath = OpenFileDialog.ChooseFile(CommonDialogFilterTypes.Pictures);
                if (!String.IsNullOrEmpty(filePath))
                {
                    // The path is written into the cell itself, so it reaches the data source only
                    // when the matrix is flushed on update.
                    eventForm.Matrixes[pVal.ItemUID].Columns[pVal.ColUID].SetValue(pVal.Row, filePath);
                    // Switching to update mode lets the user save the new path with the update
                    // button.
                    eventForm.SwitchToUpdate();
                }
            }
            else if (pVal.IsDoubleClick(Matrixes.AddNewMenus.Uid) && pVal.ColUID == Matrixes.AddNewMenus.Columns.Users && pVal.Row != 0) SelectUsers.OpenForm(eventForm, BoFormItemTypes.it_MATRIX, pVal.ItemUID, pVal.ColUID, pVal.Row);
            else if (pVal.IsDoubleClick(Matrixes.AddNewMenus.Uid) && pVal.ColUID == Matrixes.AddNewMenus.Columns.ParentMenuUid && pVal.Row != 0) ChooseMenuUidForm.OpenForm(eventForm.UniqueID, pVal.ItemUID,
                                                                                                                                                            pVal.ColUID, pVal.Row);
            else if (pVal.IsDoubleClick(Matrixes.EditExistingMenus.Uid) && pVal.ColUID == Matrixes.EditExistingMenus.Columns.MenuUid && pVal.Row != 0) ChooseMenuUidForm.OpenForm(eventForm.UniqueID, pVal.ItemUID,
                                                                                                                                                                      pVal.ColUID, pVal.Row);
            else if (pVal.IsClick(Matrixes.AddNewMenus.Uid, Matrixes.AddNewMenus.Columns.ParentMenuUid) && pVal.Row != 0 || pVal.LostFocus(Matrixes.AddNewMenus.Uid,
                                                                                                                                            Matrixes.AddNewMenus.Columns.ParentMenuUid))
                ShowMenuUidInfo(eventForm, pVal);
            else if (pVal.IsItemPressed(Matrixes.AddNewMenus.Uid, Matrixes.AddNewMenus.Columns.Include) && pVal.ActionSuccess && pVal.Row != 0 && pVal.Row <= eventForm.Matrixes[Matrixes.AddNewMenus.Uid].RowCount)
                IncludeExcludeMenuItems(eventForm, pVal);
            else if (pVal.ItemUID == Matrixes.AddNewMenus.Uid && pVal.EventType == BoEventTypes.et_CLICK && pVal.BeforeAction) DynamicallyEnableAndDisableSelectionMode(pVal, eventForm);
            else if (pVal.ItemUID == Matrixes.EditExistingMenus.Uid && pVal.EventType == BoEventTypes.et_CLICK && pVal.BeforeAction) DynamicallyEnableAndDisableSelectionMode(pVal, eventForm);
            else if (pVal.IsItemPressed(Buttons.LineSearchAdd))
            {
                // Line search on the add-new tab compares the entered text against the menu UID,
                // title and parent UID columns. The Hash column and the add-tab search field are
                // passed along with them.
                var columnsToInclude = new List<string>(new[]
                                             {
                                                 Matrixes.AddNewMenus.Columns.MenuUid,
                                                 Matrixes.AddNewMenus.Columns.Title,
                                                 Matrixes.AddNewMenus.Columns.ParentMenuUid
                                             });
                var lineSearchParameters = new LineSearchParameters(Matrixes.AddNewMenus.Uid, EditText.LineSearchAdd, Matrixes.AddNewMenus.Columns.Hash, columnsToInclude);
                _lineSearchController.DoLineSearch(eventForm, lineSearchParameters);
            }
            else if (pVal.IsItemPressed(Buttons.LineSearchEdit))
            {
                // Line search on the edit tab looks at the menu UID and both title columns.
                var columnsToInclude = new List<string>(new[]
                                             {
                                                 Matrixes.EditExistingMenus.Columns.MenuUid,
                                                 Matrixes.EditExistingMenus.Columns.OriginalTitle,
                                                 Matrixes.EditExistingMenus.Columns.NewTitle
                                             });
                var lineSearchParameters = new LineSearchParameters(Matrixes.EditExistingMenus.Uid, EditText.LineSearchEdit, Matrixes.EditExistingMenus.Columns.Hash, columnsToInclude);
                _lineSearchController.DoLineSearch(eventForm, lineSearchParameters);
            }
            else if (pVal.BeforeAction && pVal.ItemUID == EditText.LineSearchAdd && pVal.EventType == BoEventTypes.et_KEY_DOWN && pVal.CharPressed == 13)
            {
                // Enter, character code 13, in a search field clicks the matching search button.
                // Clearing BubbleEvent stops the form's own handling of that key.
                eventForm.Buttons[Buttons.LineSearchAdd].Click();
                pVal.BubbleEvent = false;
            }
            else if (pVal.BeforeAction && pVal.ItemUID == EditText.LineSearchEdit && pVal.EventType == BoEventTypes.et_KEY_DOWN && pVal.CharPressed == 13)
            {
                eventForm.Buttons[Buttons.LineSearchEdit].Click();
                pVal.BubbleEvent = false;
            }
        }

        /// <summary>
        /// Clicking the title row, row 0, turns row selection off. The next click on a data row
        /// restores ms_Auto, but only if selection is currently off, so any other mode set on the
        /// matrix is kept.
        /// </summary>
        private static void DynamicallyEnableAndDisableSelectionMode(B1ItemEvent pVal, B1Form eventForm)
        {
            var matrix = eventForm.Matrixes[pVal.ItemUID];
            if (pVal.Row == 0) matrix.SelectionMode = BoMatrixSelect.ms_None;
            else if (matrix.SelectionMode == BoMatrixSelect.ms_None) matrix.SelectionMode = BoMatrixSelect.ms_Auto;
        }

        /// <summary>
        /// Runs after a row's Include checkbox changed. When the new value is anything but "Y",
        /// every row whose menu descends from the toggled row's menu gets the same value, so a
        /// parent and its children are excluded together. Checking a box changes only that row.
        /// Example: with rows A (parent X), B (parent A), C (parent B) and D (parent X), unchecking
        /// A finds B and then C and unchecks both, leaving D alone.
        /// </summary>
        private static void IncludeExcludeMenuItems(B1Form eventForm, B1ItemEvent pVal)
        {
            using (eventForm.Freeze())
            {
                var addNewMenusMatrix = eventForm.Matrixes[Matrixes.AddNewMenus.Uid];
                // GetLineData copies the row into the data source's current record, which is where
                // GetDataSourceValueAsString reads the UID from. The checkbox value is read from
                // the cell, which already holds the new state.
                addNewMenusMatrix.GetLineData(pVal.Row);

                var menuUidToIncludeExclude = addNewMenusMatrix.Columns[Matrixes.AddNewMenus.Columns.MenuUid].GetDataSourceValueAsString();
                var newValue = addNewMenusMatrix.Columns[Matrixes.AddNewMenus.Columns.Include].GetValueAsString(pVal.Row);

                if (!newValue.Equals("Y"))
                {
                    var matrixItems = new List<MenuItem>();
                    // All rows' UIDs and parents are read from the cells, so unsaved edits take
                    // part in the search.
                    foreach (B1MatrixRow row in addNewMenusMatrix.Rows)
                    {
                        var menuUid = row.GetValueAsString(Matrixes.AddNewMenus.Columns.MenuUid);
                        var parentMenuUid = row.GetValueAsString(Matrixes.AddNewMenus.Columns.ParentMenuUid);
                        matrixItems.Add(new MenuItem(menuUid, parentMenuUid));
                    }
                    var menuItemsFound = new List<string>();
                    // Collects the UIDs of all descendants, not only direct children.
                    GetChildren(menuUidToIncludeExclude, matrixItems, ref menuItemsFound);

                    // Rows are numbered from 1. Each row is loaded into the data source to read
                    // its UID, and a row whose UID occurs in the found list gets the new Include
                    // value.
                    for (var row = 1; row <= addNewMenusMatrix.RowCount; row++)
                    {
                        addNewMenusMatrix.GetLineData(row);
                        var menuUidInLoop = addNewMenusMatrix.Columns[Matrixes.AddNewMenus.Columns.MenuUid].GetDataSourceValueAsString();
                        foreach (var menuUid in menuItemsFound)
                        {
                            if (menuUidInLoop.Equals(menuUid)) addNewMenusMatrix.Columns[Matrixes.AddNewMenus.Columns.Include].SetValue(row, newValue);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Depth-first search. Each item whose parent equals the given UID is added to the result,
        /// and then its own children are searched the same way, so descendants follow their
        /// ancestor in the list. A null list adds nothing. An empty UID matches rows whose parent
        /// cell is empty.
        /// </summary>
        private static void GetChildren(string menuUidToFindChildsFor, List<MenuItem> toLookIn, ref List<string> menuItemsFound)
        {
            if (toLookIn != null)
            {
                foreach (var menuItem in toLookIn)
                {
                    if (menuItem.ParentMenuUid == menuUidToFindChildsFor)
                    {
                        menuItemsFound.Add(menuItem.MenuUid);
                        GetChildren(menuItem.MenuUid, toLookIn, ref menuItemsFound);
                    }
                }
            }
        }

        /// <summary>
        /// Stretches the BOY_60 rectangle over the client area. It keeps a left margin of 5 and
        /// makes the size 10 less wide and 70 less tall than the client area, all multiplied by the
        /// client's form scaling factor. Example: with factor 1.5 and a 900 by 560 client area,
        /// Left becomes 7 and the rectangle is resized to 885 by 455.
        /// </summary>
        private void Resize(B1Form eventForm)
        {
            // A form without items has nothing to lay out yet, so the rectangle lookup is skipped.
            if (eventForm.Items.Count == 0) return;

            var scalingFactor = SBO.Enviroment.ClientConfiguration.CurrentConfiguration.FormScalingFactor;
            B1Rectangle boundsBox = eventForm.Rectangles["BOY_60"];
            // The int casts drop the fraction, so 7.5 becomes 7.
            boundsBox.Left = (int) (5 * scalingFactor);
            boundsBox.ResizeAbsolute(eventForm.ClientWidth - (int) (10 * scalingFactor), eventForm.ClientHeight - (int) (70 * scalingFactor));
        }

        /// <summary>
        /// Validate handler for the new menu UID cell. A UID that starts with a digit asks for
        /// confirmation, and declining cancels the validation. A UID that contains &amp;, a double
        /// quote, &lt; or &gt; is rejected with a status bar error. Empty UIDs pass without any
        /// check.
        /// </summary>
        private static void ValidateEnteredNewMenu(B1ItemEvent pVal, B1Form eventForm)
        {
            var addNewMenusMatrix = eventForm.Matrixes[Matrixes.AddNewMenus.Uid];
            addNewMenusMatrix.GetLineData(pVal.Row);

            var menuUid = addNewMenusMatrix.Columns[Matrixes.AddNewMenus.Columns.MenuUid].GetDataSourceValueAsString();
            if (menuUid != String.Empty)
            {
                try
                {
                    int val;
                    // Only the first character is parsed: "7abc" counts as starting with a number,
                    // "a7" does not. Any exception from this check is ignored by the empty catch.
                    var isInteger = Int32.TryParse(menuUid.Substring(0, 1), out val);
                    if (isInteger)
                    {
                        var ok = Notification.Prompt(Translation.StartingAMenuUidWithANumberMayResultInAErrorMessagesFromSAPDueToASAPBug);
                        if (!ok) pVal.BubbleEvent = false;
                    }
                }
                catch
                {
                }

                // This check runs even if the user has already declined the prompt, so a UID like
                // "1&" can produce the prompt and then the error.
                var illegalCharList = new List<string>(new[]{"&", "\"", "<", ">"});
                if (illegalCharList.Any(menuUid.Contains))
                {
                    Notification.StatusbarError(Translation.YouCantUseSpecialCharsInTheMenuUid);
                    pVal.BubbleEvent = false;
                }
            }
        }

        /// <summary>
        /// Shows the title of the menu a parent UID cell points to as a status bar warning, such as
        /// "12345 = 'Title'". Only values that parse as integers are looked up, and a failed lookup
        /// shows nothing.
        /// </summary>
        private static void ShowMenuUidInfo(B1Form eventForm, B1ItemEvent pVal)
        {
            var uid = eventForm.Matrixes[pVal.ItemUID].Columns[pVal.ColUID].GetValueAsString(pVal.Row);

            int val;
            // With the default number style, TryParse also accepts a leading sign and surrounding
            // spaces, so " 12" is looked up too.
            if (!String.IsNullOrEmpty(uid) && Int32.TryParse(uid, out val))
            {
                try
                {
                    var menuTitle = B1MenuItem.GetMenuItem(uid).String;
                    Notification.StatusbarWarning("{0} = '{1}'", uid, menuTitle);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Before the universal function choose-from-list opens, stores the originating form,
        /// matrix, column and row in a static property of
        /// HandleNewButtonOnChooseFromListFormController. Each opening overwrites it, so only the
        /// latest origin is kept.
        /// </summary>
        private static void PrepareForChooseFromList(B1ItemEvent pVal, B1Form eventForm)
        {
            HandleNewButtonOnChooseFromListFormController.TargetData = new TargetData(eventForm.UniqueID, pVal.ItemUID, pVal.ColUID, pVal.Row);
        }

        /// <summary>
        /// Checks the entered parent UID against the live menus. If the menu exists but is neither
        /// a popup nor a UID in this matrix, the user is asked whether to continue, and a refusal
        /// cancels the validation. Any exception, including a failed lookup, only shows a warning
        /// and keeps the value.
        /// </summary>
        private static void ValidateEnteredNewMenuParentUid(B1ItemEvent pVal, B1Form eventForm)
        {
            var addNewMenusMatrix = eventForm.Matrixes[Matrixes.AddNewMenus.Uid];
            addNewMenusMatrix.GetLineData(pVal.Row);

            var parentMenuUid = addNewMenusMatrix.Columns[Matrixes.AddNewMenus.Columns.ParentMenuUid].GetDataSourceValueAsString();
            if (parentMenuUid != String.Empty)
            {
                try
                {
                    var menuItem = B1MenuItem.GetMenuItem(parentMenuUid);
                    var isMenuPopup = menuItem.Type == BoMenuType.mt_POPUP;
                    // Evaluated before the condition, so the add-new matrix is flushed to its data
                    // source even when the parent is a popup.
                    var isMenuItemFromConfiguration = IsMenuItemFromConfiguration(eventForm, parentMenuUid);

                    if (!isMenuPopup && !isMenuItemFromConfiguration && !Notification.Prompt(string.Format(Translation.ParentWarningContinueAnyway, parentMenuUid)))
                        pVal.BubbleEvent = false;
                }
                catch
                {
                    Notification.StatusbarWarning(Translation.EnteredMenuUidWasNotCurrentlyFound);
                }
            }
        }

        /// <summary>
        /// Looks up the current title of an entered existing menu UID and copies it into both the
        /// original and the new title, so editing starts from the existing text. A UID that is not
        /// found leaves the row as entered and shows an error. Other exceptions are not caught
        /// here.
        /// </summary>
        private static void ValidateEnteredExistingMenuUid(B1ItemEvent pVal, B1Form eventForm)
        {
            var editExistingMenusMatrix = eventForm.Matrixes[Matrixes.EditExistingMenus.Uid];
            editExistingMenusMatrix.GetLineData(pVal.Row);

            var menuUid = editExistingMenusMatrix.Columns[Matrixes.EditExistingMenus.Columns.MenuUid].GetDataSourceValueAsString();
            if (menuUid != String.Empty)
            {
                try
                {
                    var title = B1MenuItem.GetMenuItem(menuUid).String;
                    editExistingMenusMatrix.Columns[Matrixes.EditExistingMenus.Columns.OriginalTitle].SetDatasourceValue(title);
                    editExistingMenusMatrix.Columns[Matrixes.EditExistingMenus.Columns.NewTitle].SetDatasourceValue(title);
                    // SetLineData writes the current record back into the row. Without it the
                    // looked-up titles would stay only in the data source and not show in the
                    // matrix.
                    editExistingMenusMatrix.SetLineData(pVal.Row);
                }
                catch (MenuItemNotFoundException)
                {
                    Notification.StatusbarError(Translation.MenuitemWasNotFoundAreYouSureYouEnteredACorrectMenuUID);
                }
            }
        }

        private static void AddLineExistingMenus(B1ItemEvent pVal, B1Form eventForm)
        {
            using (eventForm.Freeze())
            {
                var dbds = eventForm.DBDatasources["@BOY_60_EEM"];
                var matrix = eventForm.Matrixes[Matrixes.EditExistingMenus.Uid];
                matrix.Data.Add(pVal, dbds, true, Matrixes.EditExistingMenus.Columns.MenuUid);
            }
        }

        /// <summary>
        /// Runs before the update button's own action. Both matrixes are turned into AddMenu and
        /// EditMenu records, validated and saved, then reloaded from the tables while the menus are
        /// recreated and retitled. Any exception shows a status bar error and clears BubbleEvent,
        /// which cancels the button's action. The main menu stays frozen for the whole operation.
        /// </summary>
        private void Update(B1ItemEvent pVal, B1Form eventForm)
        {
            try
            {
                Addon.FreezeMainMenu();

                using (eventForm.Freeze())
                {
                    // Flushing must come first, because GetRecords reads the data sources, which
                    // lack edits that exist only in the cells until flushed.
                    eventForm.Matrixes[Matrixes.AddNewMenus.Uid].FlushToDataSource();
                    eventForm.Matrixes[Matrixes.EditExistingMenus.Uid].FlushToDataSource();
                    var addMenuFieldsWithValues = B1DBDatasource.ObjectGenerator<AddMenu>.GetRecords(eventForm);
                    var editMenuFieldsWithValues = B1DBDatasource.ObjectGenerator<EditMenu>.GetRecords(eventForm);

                    // Each group is validated and saved on its own, add menus first. An error in
                    // the edit menus is therefore raised after the add menus have been written.
                    UpdateAddMenus(addMenuFieldsWithValues);
                    UpdateEditMenus(editMenuFieldsWithValues);
                    // Both tables are queried again before the menus are rebuilt.
                    RefreshMatrixes(eventForm);
                    MenuItemController.CreateNewMenus(false);
                    MenuItemController.SetNewMenuTitles();
                }
            }
            catch (MissingMandatoryTableFieldException exception)
            {
                Notification.StatusbarError("{0}: {1}", Translation.MissingMandatoryField, exception.Message);
                pVal.BubbleEvent = false;
            }
            catch (IllegalMenuUidException exception)
            {
                Notification.StatusbarError("{0}: {1}", Translation.TheFollowingMenuUIDIsIllegal, exception.Message);
                pVal.BubbleEvent = false;
            }
            catch (Exception exception)
            {
                Notification.StatusbarError(exception.Message);
                pVal.BubbleEvent = false;
            }
            finally
            {
                // Also runs after errors, so the main menu is unfrozen in every case.
                Addon.UnfreezeMainMenuAndUpdate();
            }
        }

        /// <summary>
        /// Takes the Code of the first object chosen in the universal function list and writes it
        /// into the row's Function cell through a GetLineData, set, SetLineData round trip. The
        /// form switches to update mode only from OK mode, and other modes are kept.
        /// </summary>
        private static void ChooseUniversalFunction(B1ItemEvent pVal, B1Form eventForm)
        {
            var selectedFunction = pVal.SelectedObjects.GetValueAsString("Code", 0);

            var matrix = eventForm.Matrixes[Matrixes.AddNewMenus.Uid];
            matrix.GetLineData(pVal.Row);
            matrix.Columns[Matrixes.AddNewMenus.Columns.Function].SetDatasourceValue(selectedFunction);
            matrix.SetLineData(pVal.Row);
            if (eventForm.Mode == BoFormMode.fm_OK_MODE) eventForm.SwitchToUpdate();
        }

        /// <summary>
        /// Adds a row to the add-new matrix and replaces its menu UID with a suggestion built from
        /// every record's UID. The suggestion is written into the last record, index Size - 1, for
        /// example index 4 when there are five records. The matrix is then reloaded and the new
        /// row's Title cell gets the focus.
        /// </summary>
        private static void AddLineNewMenu(B1ItemEvent pVal, B1Form eventForm)
        {
            using (eventForm.Freeze())
            {
                var dbds = eventForm.DBDatasources["@BOY_60_ANM"];
                var matrix = eventForm.Matrixes[Matrixes.AddNewMenus.Uid];

                matrix.Data.Add(pVal, dbds, true, Matrixes.AddNewMenus.Columns.MenuUid);
                // The suggestion sees every record's U_BOY_60_MU value, including the row that was
                // just added.
                var suggestion = NewMenuUidSuggestionController.GetNextSuggestedMenuUid(dbds.Rows.Select(row => row.GetValueAsString("U_BOY_60_MU")));
                dbds.SetValue("U_BOY_60_MU", dbds.Size - 1, suggestion);

                // The matrix shows data source changes only after LoadFromDataSource, so the
                // suggested UID would not appear otherwise.
                matrix.LoadFromDataSource();
                matrix.Columns[Matrixes.AddNewMenus.Columns.Title].Focus(matrix.RowCount);
            }
        }

        /// <summary>
        /// Pressing the link arrow of a Function cell opens the universal functions configuration
        /// window for the code stored in that row.
        /// </summary>
        private static void OpenUniversalFunction(B1ItemEvent pVal, B1Form eventForm)
        {
            var matrix = eventForm.Matrixes[Matrixes.AddNewMenus.Uid];
            matrix.GetLineData(pVal.Row);
            UniversalFunctions.View.ConfigurationForm.OpenForm(matrix.Columns[Matrixes.AddNewMenus.Columns.Function].GetDataSourceValueAsString());
        }

        /// <summary>
        /// Lets the user pick a file and imports it through ImportExportController into both
        /// matrixes. On success the form enters update mode, so the data is stored only when the
        /// user presses update, and the import count in Module.Feedback goes up by one. Cancelling
        /// the dialog does nothing. The inner catch reports import failures and the outer catch
        /// reports dialog failures.
        /// </summary>
        private static void Import(B1Form eventForm)
        {
            try
            {
                var filePath = OpenFileDialog.ChooseFile(CommonDialogFilterTypes.All);
                if (!String.IsNullOrEmpty(filePath))
                {
                    try
                    {
                        var importController = new Control.ImportExportController();
                        importController.ImportFromXml(filePath, eventForm, Matrixes.AddNewMenus.Uid, Matrixes.EditExistingMenus.Uid);
                        eventForm.SwitchToUpdate();
                        Notification.StatusbarSuccess(SBO.QuariFen.LRF.SboTranslation.ImportComplete);
                        Module.Feedback.NumberOfImport++;
                    }
                    catch (Exception ex)
                    {
                        Notification.MessageBox(Translation.CouldNotImportConfiguration + ex.Message);
                    }
                }
            }
            catch (Exception exception)
            {
                Notification.MessageBox(String.Format("{0} ({1})", SBO.QuariFen.LRF.SboTranslation.ErrorDuringImport, exception.Message));
            }
        }

        /// <summary>
        /// Refuses when both matrixes have no rows. If only one of them is empty, the export still
        /// runs. Otherwise it asks for a target file, writes the form's configuration as XML
        /// through ImportExportController and increments the export count. Errors from the dialog
        /// or the export appear in a message box.
        /// </summary>
        private static void Export(B1Form eventForm)
        {
            var addNewMenusMatrix = eventForm.Matrixes[Matrixes.AddNewMenus.Uid];
            var editExistingMenusMatrix = eventForm.Matrixes[Matrixes.EditExistingMenus.Uid];

            if (addNewMenusMatrix.RowCount <= 0 && editExistingMenusMatrix.RowCount <= 0)
            {
                Notification.StatusbarError(Translation.ThereIsNoConfigurationToExport);
                return;
            }

            try
            {
                var filePath = SaveFileDialog.ChooseFile(CommonDialogFilterTypes.All);
                if (!String.IsNullOrEmpty(filePath))
                {
                    var exportController = new Control.ImportExportController();
                    exportController.ExportToXml(eventForm, filePath);
                    Notification.StatusbarSuccess(SBO.QuariFen.LRF.SboTranslation.ExportComplete);
                    Module.Feedback.NumberOfExports++;
                }
            }
            catch (Exception exception)
            {
                Notification.MessageBox(String.Format("{0} ({1})", SBO.QuariFen.LRF.SboTranslation.ErrorDuringExport, exception.Message));
            }
        }

        /// <summary>
        /// Lets SelectUsers handle menu events for the Users column. After either the regular entry
        /// BOY_60_AAEM or the context entry BOY_60_AAEMRC has been processed, it removes the
        /// context entry and opens the window.
        /// </summary>
        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            base.EventMenu(pVal, eventForm);

            SelectUsers.HandleMenuEvent(pVal, eventForm, FormType, BoFormItemTypes.it_MATRIX, Matrixes.AddNewMenus.Uid, Matrixes.AddNewMenus.Columns.Users);
            var menuId = pVal.MenuUID;
            if (menuId == "BOY_60_AAEM" || menuId == "BOY_60_AAEMRC")
            {
                if (!pVal.BeforeAction)
                {
                    B1MenuItem.RemoveMenuItem("BOY_60_AAEMRC");
                    OpenForm();
                }
            }
        }

        /// <summary>
        /// Gets the form from DesignForm and then sets the runtime parts. These are environment
        /// information in the title, sortable columns, category valid values from the configuration
        /// categories, Include and Exclude choices for the user setting combo, and arrow-key
        /// navigation on the add-new matrix. It then loads both matrixes from their tables and
        /// clicks the add-new tab.
        /// </summary>
        public static void OpenForm()
        {
            var form = DesignForm();
            using (form.Freeze())
            {
                form.AddEnviromentInformationToTitle();
                var addNewMenusMatrix = form.Matrixes[Matrixes.AddNewMenus.Uid];

                // Column indexes start at 0, so the first column, the Hash column added first in
                // DesignForm, stays unsortable. The edit matrix loop below skips its first column
                // the same way.
                for (var columnCount = 1; columnCount < addNewMenusMatrix.Columns.Count; columnCount++) addNewMenusMatrix.Columns[columnCount].TitleObject.Sortable = true;
                var enabledUserSettingColumn = addNewMenusMatrix.Columns[Matrixes.AddNewMenus.Columns.UserSettings];
                addNewMenusMatrix.Columns[Matrixes.AddNewMenus.Columns.Category].SetValidValues(ConfigurationCategoriesController.GetCategoriesAsValidValues());
                addNewMenusMatrix.EnableArrowKey = true;

                // Combo keys are the UserSetting enum values written with the invariant culture,
                // so stored values do not depend on the user's number format.
                var validValues =
                    new Dictionary<string, string>
                {
                    {((int) UserSetting.Include).ToString(CultureInfo.InvariantCulture), SBO.QuariFen.LRF.SboTranslation.Include},
                    {((int) UserSetting.Exclude).ToString(CultureInfo.InvariantCulture), Translation.Exclude}
                };

                enabledUserSettingColumn.ExpandType = BoExpandType.et_ValueDescription;
                enabledUserSettingColumn.SetValidValues(validValues);

                var editExistingMenusMatrix = form.Matrixes[Matrixes.EditExistingMenus.Uid];
                for (var columnCount = 1; columnCount < editExistingMenusMatrix.Columns.Count; columnCount++) editExistingMenusMatrix.Columns[columnCount].TitleObject.Sortable = true;
                editExistingMenusMatrix.Columns[Matrixes.EditExistingMenus.Columns.Category].SetValidValues(ConfigurationCategoriesController.GetCategoriesAsValidValues());

                // Rows are loaded only after the valid values and sort settings are in place.
                RefreshMatrixes(form);
                SelectPaneAddNewMenus(form);
            }
        }

        /// <summary>
        /// SelectUsers handles right clicks on the Users column first. For super users outside
        /// browser mode, and only on forms whose TypeEx is "169", a context menu entry with an icon
        /// from the add-on resource folder is added before the right click is processed and removed
        /// afterwards. EventMenu also removes it when the entry is chosen.
        /// </summary>
        public override void EventRightClick(B1RightClickEvent pVal, B1Form eventForm)
        {
            base.EventRightClick(pVal, eventForm);
            SelectUsers.HandleRightClickEvent(pVal, eventForm, FormType, Matrixes.AddNewMenus.Uid, Matrixes.AddNewMenus.Columns.Users);
            if (AdditionalSuperUserController.IsCurrentUserB1UPSuperUserAndIsNotBrowserMode() && eventForm.TypeEx == "169")
            {
                if (pVal.BeforeAction)
                {
                    RightClickController.GetRightClickMenuItemParent().AddMenuItem("BOY_60_AAEMRC", Translation.AddAndEditMenus,
                                                                                   AddonData.GetAddonResourceFolder() + @"\" + "add_and_edit_menus.bmp");
                }
                else
                {
                    B1MenuItem.RemoveMenuItem("BOY_60_AAEMRC");
                }
            }
        }

        private static B1Form DesignForm()
        {
            var form = B1Form.GetFromXml(FormType);

            if (form == null)
            {
                form = new B1Form(Translation.AddAndEditMenus, FormType, BoFormBorderStyle.fbs_Fixed, 900, 560, true);

                // Both tables are attached as data sources here. RefreshMatrixes, the add and
                // remove handlers and Update look them up by these names.
                form.DBDatasources.Add("@BOY_60_ANM");
                form.DBDatasources.Add("@BOY_60_EEM");

                // The universal function choose-from-list works over the BOY_41_FUNCTIONS object,
                // and the Function column below is linked to it by its Code value.
                form.ChooseFromLists.Add(ChooseFromLists.UniversalFunction, "BOY_41_FUNCTIONS");

                var tipDoubleClickImagePathCell = form.StaticTexts.AddToPane(Panelevel.AddNewMenus, StaticText.TipImage, Translation.TipDoubleClickImagePathCellToChooseAnImage, 300);
                tipDoubleClickImagePathCell.ForeColorEx = Color.Maroon;
                var tipDoubleClickParentMenuUidCell = form.StaticTexts.AddToPane(Panelevel.AddNewMenus, StaticText.TipParentMenuUid, Translation.TipDoubleClickParentMenuUidCellToChooseAParent, 300);
                tipDoubleClickParentMenuUidCell.ForeColorEx = Color.Maroon;
                var tipDoubleClickUserCell = form.StaticTexts.AddToPane(Panelevel.AddNewMenus, StaticText.TipUser, Translation.TipDoubleClickUsersCellToChooseUsers, 300);
                tipDoubleClickUserCell.ForeColorEx = Color.Maroon;
                var tipDoubleClickMenuUidCell = form.StaticTexts.AddToPane(Panelevel.EditExistingMenus, StaticText.TipMenuUid, Translation.TipDoubleClickMenuUidCellToChooseMenuUid, 300);
                tipDoubleClickMenuUidCell.ForeColorEx = Color.Maroon;

                var addNewMenusAndEditExistingMenusPanel1AddButton = form.Buttons.AddToPane(Panelevel.AddNewMenus, Buttons.AddLineNewMenus, Translation.AddWithShortcut);
                var addNewMenusAndEditExistingMenusPanel1RemoveButton = form.Buttons.AddToPane(Panelevel.AddNewMenus, Buttons.RemoveAddNewMenus, Translation.RemoveWithShortcut);
                var addNewMenusAndEditExistingMenusPanel2AddButton = form.Buttons.AddToPane(Panelevel.EditExistingMenus, Buttons.AddLineExistingMenus, Translation.AddWithShortcut);
                var addNewMenusAndEditExistingMenusPanel2RemoveButton = form.Buttons.AddToPane(Panelevel.EditExistingMenus, Buttons.RemoveEditExistingMenus, Translation.RemoveWithShortcut);
                var addNewMenusAndEditExistingMenusFormImportButton = form.Buttons.Add(Buttons.Import, SBO.QuariFen.LRF.SboTranslation.Import);
                var addNewMenusAndEditExistingMenusFormExportButton = form.Buttons.AddBottomRight(Buttons.Export, SBO.QuariFen.LRF.SboTranslation.Export);

                // Both matrixes start in automatic selection mode, which
                // DynamicallyEnableAndDisableSelectionMode switches off and back on around clicks
                // on the title row.
                var addNewMenusMatrix = form.Matrixes.AddToPane(Panelevel.AddNewMenus, Matrixes.AddNewMenus.Uid, 765, 415, BoMatrixSelect.ms_Auto);
                addNewMenusMatrix.Columns.AddEditText(Matrixes.AddNewMenus.Columns.Hash, String.Empty, 20, false, true);
                addNewMenusMatrix.Columns.AddCheckBox(Matrixes.AddNewMenus.Columns.Include, Translation.Include, 45, true, true, "@BOY_60_ANM", "U_BOY_60_AC");
                addNewMenusMatrix.Columns.AddEditText(Matrixes.AddNewMenus.Columns.MenuUid, SBO.QuariFen.LRF.SboTranslation.MenuUid, 60, true, true, "@BOY_60_ANM", "U_BOY_60_MU");
                addNewMenusMatrix.Columns.AddEditText(Matrixes.AddNewMenus.Columns.Title, SBO.QuariFen.LRF.SboTranslation.Title, 100, true, true, "@BOY_60_ANM", "U_BOY_60_T");
                addNewMenusMatrix.Columns.AddEditText(Matrixes.AddNewMenus.Columns.ParentMenuUid, Translation.ParentMenuUid, 90, true, true, "@BOY_60_ANM", "U_BOY_60_PMU");
                addNewMenusMatrix.Columns.AddEditText(Matrixes.AddNewMenus.Columns.Position, Translation.Position, 50, true, true, "@BOY_60_ANM", "U_BOY_60_P");
                addNewMenusMatrix.Columns.AddEditText(Matrixes.AddNewMenus.Columns.Users, SBO.QuariFen.LRF.SboTranslation.Users, 50, true, true, "@BOY_60_ANM", "U_BOY_60_U");
                addNewMenusMatrix.Columns.AddComboBox(Matrixes.AddNewMenus.Columns.UserSettings, Translation.UserSettings, 80, true, true, "@BOY_60_ANM", "U_BOY_60_US");
                addNewMenusMatrix.Columns.AddEditText(Matrixes.AddNewMenus.Columns.ImagePath, Translation.ImagePath, 80, true, true, "@BOY_60_ANM", "U_BOY_60_IP");
                // Pressing this column's link arrow is handled in EventItem by
                // OpenUniversalFunction.
                var functionColumn = addNewMenusMatrix.Columns.AddLinkedButton(Matrixes.AddNewMenus.Columns.Function, Translation.Function, 92, true, true, "@BOY_60_ANM", "U_BOY_60_F", (BoLinkedObject) (-1));
                // This zero-width Code column carries the table key into each row. The remove
                // handlers read it to decide whether a removed row must be queued for deletion.
                addNewMenusMatrix.Columns.AddEditText(Matrixes.AddNewMenus.Columns.Code, String.Empty, 0, false, false, "@BOY_60_ANM", "Code");
                addNewMenusMatrix.Columns.AddComboBox(Matrixes.AddNewMenus.Columns.Category, SBO.QuariFen.LRF.SboTranslation.Category, 80, true, true, "@BOY_60_ANM", "U_BOY_60_CAT");
                functionColumn.SetChooseFromList(ChooseFromLists.UniversalFunction, "Code");

                var editExistingMenusMatrix = form.Matrixes.AddToPane(Panelevel.EditExistingMenus, Matrixes.EditExistingMenus.Uid, 765, 415, BoMatrixSelect.ms_Auto);
                editExistingMenusMatrix.Columns.AddEditText(Matrixes.EditExistingMenus.Columns.Hash, String.Empty, 20, false, true);
                editExistingMenusMatrix.Columns.AddEditText(Matrixes.EditExistingMenus.Columns.MenuUid, SBO.QuariFen.LRF.SboTranslation.MenuUid, 60, true, true, "@BOY_60_EEM", "U_BOY_60_MU2");
                editExistingMenusMatrix.Columns.AddEditText(Matrixes.EditExistingMenus.Columns.OriginalTitle, Translation.OriginalTitle, 60, false, true, "@BOY_60_EEM", "U_BOY_60_OT");
                editExistingMenusMatrix.Columns.AddEditText(Matrixes.EditExistingMenus.Columns.NewTitle, Translation.NewTitle, 140, true, true, "@BOY_60_EEM", "U_BOY_60_NT");
                editExistingMenusMatrix.Columns.AddComboBox(Matrixes.EditExistingMenus.Columns.Category, SBO.QuariFen.LRF.SboTranslation.Category, 80, true, true, "@BOY_60_EEM", "U_BOY_60_CAT");
                editExistingMenusMatrix.Columns.AddEditText(Matrixes.EditExistingMenus.Columns.Code, String.Empty, 0, false, false, "@BOY_60_EEM", "Code");

                editExistingMenusMatrix.AutoResizeColumns();

                // The edit tab is added before the add-new tab. EventItem maps folder BOY_60_1 to
                // the add-new pane and BOY_60_0 to the edit pane, and SelectPaneAddNewMenus clicks
                // BOY_60_1.
                var tabs = new TabNames();
                tabs.Add(Translation.EditExistingMenusWithShortcut);
                tabs.Add(Translation.AddNewMenusWithShortcut);
                form.Folders.AddRange(Folders.FolderPrefix, tabs, 870, 445,
                                      10, 10);

                addNewMenusAndEditExistingMenusFormImportButton.PlaceLeftTo(addNewMenusAndEditExistingMenusFormExportButton);
                addNewMenusMatrix.Top = 60;
                addNewMenusMatrix.Left = 20;
                addNewMenusMatrix.PlaceRelatedButtons(addNewMenusAndEditExistingMenusPanel1AddButton, addNewMenusAndEditExistingMenusPanel1RemoveButton);
                editExistingMenusMatrix.Top = 60;
                editExistingMenusMatrix.Left = 20;
                editExistingMenusMatrix.PlaceRelatedButtons(addNewMenusAndEditExistingMenusPanel2AddButton, addNewMenusAndEditExistingMenusPanel2RemoveButton);
                // The add-new tips form a chain. The parent UID tip sits right of item "2" and is
                // moved up by 18, the users tip is placed below it and the image tip below that.
                tipDoubleClickParentMenuUidCell.PlaceRightTo("2");
                tipDoubleClickParentMenuUidCell.Move(0, -18);

                tipDoubleClickUserCell.PlaceBelow(tipDoubleClickParentMenuUidCell, -1);
                tipDoubleClickImagePathCell.PlaceBelow(tipDoubleClickUserCell, -1);

                tipDoubleClickMenuUidCell.PlaceRightTo("2");

                // Search fields for each tab. The last argument, 1 or 2, matches the pane levels
                // of the matrix each one searches.
                var addRemoveSearchFields = new LineSearchFields(
                    StaticText.LineSearchAdd,
                    EditText.LineSearchAdd,
                    Buttons.LineSearchAdd,
                    UserDataSource.LineSearchAdd,
                    Matrixes.AddNewMenus.Uid,
                    162, 88, 1);

                _lineSearchController.DesignLineSearch(form, addRemoveSearchFields, 0, -17);

                var editSearchFields = new LineSearchFields(
                    StaticText.LineSearchEdit,
                    EditText.LineSearchEdit,
                    Buttons.LineSearchEdit,
                    UserDataSource.LineSearchEdit,
                    Matrixes.EditExistingMenus.Uid,
                    162, 88, 2);
                _lineSearchController.DesignLineSearch(form, editSearchFields, 0, -17);

                form.AddSupportForHebrewLanguage();
                // Saving happens only after a build here, so the XML is written once and reused by
                // GetFromXml.
                form.SaveToXML();
            }
            return form;
        }

        /// <summary>
        /// Queries both tables again and reloads each matrix, which replaces any unsaved cell edits
        /// with the stored rows.
        /// </summary>
        private static void RefreshMatrixes(B1Form eventForm)
        {
            var addNewMenusMatrix = eventForm.Matrixes[Matrixes.AddNewMenus.Uid];
            eventForm.DBDatasources["@BOY_60_ANM"].Query();
            addNewMenusMatrix.LoadFromDataSource();

            var matrix = eventForm.Matrixes[Matrixes.EditExistingMenus.Uid];
            eventForm.DBDatasources["@BOY_60_EEM"].Query();
            matrix.LoadFromDataSource();
        }

        /// <summary>
        /// Clicking folder BOY_60_1 makes EventItem set pane level 1, the add-new pane.
        /// </summary>
        private static void SelectPaneAddNewMenus(B1Form eventForm)
        {
            var folder = eventForm.Folders["BOY_60_1"];
            folder.Click();
        }

        private static bool IsMenuItemFromConfiguration(B1Form eventFrom, string menuItemToFind)
        {
            eventFrom.Matrixes[Matrixes.AddNewMenus.Uid].FlushToDataSource();
            var dbds = eventFrom.DBDatasources["@BOY_60_ANM"];

            for (var i = 0; i < dbds.Size; i++)
            {
                var menuItem = dbds.GetValueAsString("U_BOY_60_MU", i);
                if (menuItem == menuItemToFind) return true;
            }
            return false;
        }

        /// <summary>
        /// Removes the first selected row of the add-new matrix after a confirmation. Without a
        /// selection a status bar error is shown, and declining the prompt changes nothing. The
        /// matrix is flushed first so the records match the cells. Matrix row n is record n - 1, so
        /// selecting row 3 removes record index 2.
        /// </summary>
        private void RemoveLineNewMenu(B1Form eventForm)
        {
            try
            {
                using (eventForm.Freeze())
                {
                    var matrix = eventForm.Matrixes[Matrixes.AddNewMenus.Uid];
                    var selectedRow = matrix.GetNextSelectedRow();
                    if (selectedRow <= 0) throw new NoSelectedRowsException();
                    var continuwe = Notification.Prompt(SBO.QuariFen.LRF.SboTranslation.AreYouSureYouWantToDeleteTheSelectedLine);
                    if (!continuwe) return;

                    matrix.FlushToDataSource();
                    var dbds = eventForm.DBDatasources["@BOY_60_ANM"];
                    var lineOffsetIndex = selectedRow - 1;
                    var lineToBeDeleted = B1DBDatasource.ObjectGenerator<AddMenu>.GetRecord(dbds, lineOffsetIndex);
                    // A row with a Code was stored before and is queued for deletion on the next
                    // update. The All check keeps the same Code from being queued twice. Rows
                    // without a Code are only dropped from the data source.
                    if (!String.IsNullOrEmpty(lineToBeDeleted.Code) && _linesToDeleteAddNewMenus.All(x => x.Code != lineToBeDeleted.Code)) _linesToDeleteAddNewMenus.Add(lineToBeDeleted);
                    dbds.RemoveRecord(lineOffsetIndex);
                    matrix.LoadFromDataSource();
                    // Update mode is needed so the removal can be saved with the update button.
                    eventForm.SwitchToUpdate();
                }
            }
            catch (NoSelectedRowsException)
            {
                Notification.StatusbarError(Translation.NoRowWasSelected);
            }
        }

        /// <summary>
        /// Validation throws before anything is written. Queued deletions are sent before the
        /// inserts and updates.
        /// </summary>
        private void UpdateAddMenus(List<AddMenu> addMenus)
        {
            ValidateAddMenus(addMenus);
            AddMenuController.RemoveAddMenu(_linesToDeleteAddNewMenus);
            AddMenuController.InsertAndUpdateAddMenus(addMenus);
        }

        /// <summary>
        /// Rows whose menu UID, title and parent UID are all empty are skipped. A row with any of
        /// them filled must have all three, checked in that order, and the first missing one is
        /// named in a MissingMandatoryTableFieldException. Example: a row with only a title fails
        /// on the menu UID.
        /// </summary>
        private static void ValidateAddMenus(IEnumerable<AddMenu> addMenus)
        {
            foreach (var addMenu in addMenus)
            {
                if (!String.IsNullOrEmpty(addMenu.MenuUid) || !String.IsNullOrEmpty(addMenu.Title) || !String.IsNullOrEmpty(addMenu.ParentMenuUid))
                {
                    if (addMenu.MenuUid == String.Empty)
                        throw new MissingMandatoryTableFieldException(SBO.QuariFen.LRF.SboTranslation.MenuUid);
                    if (addMenu.Title == String.Empty)
                        throw new MissingMandatoryTableFieldException(SBO.QuariFen.LRF.SboTranslation.Title);
                    if (addMenu.ParentMenuUid == String.Empty)
                        throw new MissingMandatoryTableFieldException(Translation.ParentMenuUid);
                }
            }
        }

        /// <summary>
        /// Same flow as RemoveLineNewMenu for the edit matrix: first selected row, confirmation,
        /// flush, row n mapped to record n - 1. Saved rows are queued in
        /// _linesToDeleteEditExistingMenus.
        /// </summary>
        private void RemoveLineExistingMenus(B1Form eventForm)
        {
            try
            {
                using (eventForm.Freeze())
                {
                    var matrix = eventForm.Matrixes[Matrixes.EditExistingMenus.Uid];
                    var selectedRow = matrix.GetNextSelectedRow();
                    if (selectedRow <= 0) throw new NoSelectedRowsException();
                    var continuwe = Notification.Prompt(SBO.QuariFen.LRF.SboTranslation.AreYouSureYouWantToDeleteTheSelectedLine);
                    if (!continuwe) return;

                    matrix.FlushToDataSource();
                    var dbds = eventForm.DBDatasources["@BOY_60_EEM"];
                    var lineOffsetIndex = selectedRow - 1;
                    var lineToBeDeleted = B1DBDatasource.ObjectGenerator<EditMenu>.GetRecord(dbds, lineOffsetIndex);
                    // Rows with an empty Code are only dropped from the data source, and a Code
                    // already in the queue is not added again.
                    if (!String.IsNullOrEmpty(lineToBeDeleted.Code) && _linesToDeleteEditExistingMenus.All(x => x.Code != lineToBeDeleted.Code)) _linesToDeleteEditExistingMenus.Add(lineToBeDeleted);
                    dbds.RemoveRecord(lineOffsetIndex);
                    matrix.LoadFromDataSource();
                    eventForm.SwitchToUpdate();
                }
            }
            catch (NoSelectedRowsException)
            {
                Notification.StatusbarError(Translation.NoRowWasSelected);
            }
        }

        /// <summary>
        /// Same order as UpdateAddMenus: validate, delete the queued rows, then insert and update.
        /// </summary>
        private void UpdateEditMenus(List<EditMenu> editMenus)
        {
            ValidateEditMenus(editMenus);
            EditMenuController.RemoveEditMenus(_linesToDeleteEditExistingMenus);
            EditMenuController.InsertAndUpdateEditMenus(editMenus);
        }

        /// <summary>
        /// Each row is first checked against the refused UID list, and a match throws
        /// IllegalMenuUidException carrying that UID. A row with a menu UID or a new title must
        /// then have both. Fully empty rows pass.
        /// </summary>
        private void ValidateEditMenus(IEnumerable<EditMenu> editMenus)
        {
            foreach (var editMenu in editMenus)
            {
                if (_illegalMenuUidsCollection.Contains(editMenu.MenuUid)) throw new IllegalMenuUidException(editMenu.MenuUid);
                if (!String.IsNullOrEmpty(editMenu.MenuUid) || !String.IsNullOrEmpty(editMenu.NewTitle))
                {
                    if (editMenu.MenuUid == String.Empty)
                        throw new MissingMandatoryTableFieldException(SBO.QuariFen.LRF.SboTranslation.MenuUid);
                    if (editMenu.NewTitle == String.Empty)
                        throw new MissingMandatoryTableFieldException(Translation.NewTitle);
                }
            }
        }

        /// <summary>
        /// Fixed list of menu UIDs that ValidateEditMenus rejects.
        /// </summary>
        private void InitializeIllegalMenuUidsCollection()
        {
            _illegalMenuUidsCollection = new List<string> {"43564", "1024", "4864", "43520", "5888", "1280", "40960", "768", "512"};
        }

        /// <summary>
        /// Keeps the base help handling and then sets this window's help topic.
        /// </summary>
        public override void ShowHelp(B1Form eventForm, HelpEventArgs e)
        {
            base.ShowHelp(eventForm, e);
            e.TopicId = "AddAndEditMenusWindow";
        }
    }
}
