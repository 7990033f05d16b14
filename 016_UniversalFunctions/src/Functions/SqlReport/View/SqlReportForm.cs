/*
 * Shows the result of a configured SQL report query in a grid on a SAP Business One form or
 * widget, formats its columns from a ';'-separated format string, and copies chosen rows back into
 * the form that opened it. OpenForm, or EventWidget for widgets, gets the layout from DesignForm.
 * PresentData then sizes the form, places the buttons and calls ShowResultData, which runs the SQL
 * and hands the grid to Format and SetFormat. The SQL that was run is stored in a form datasource,
 * so the refresh button, the right-click entry and the auto-refresh timers can run it again
 * through Refresh. EventItem routes clicks, double clicks, link arrows and key presses to the
 * selection, search and link handlers, and these reload the report configuration by its code on
 * each use. The static timer list and the _openingForm flag are shared by every open report form.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Timers;
using Elderix.Utilities;
using System.Data;
using SAPbouiCOM;
using SBO;
using SBO.QuariFen;
using SBO.QuariFen.Control;
using SBO.QuariFen.Model;
using SBO.QuariFen.View;
using SBO.Businesslogic;
using SBO.DataAccess;
using SBO.Enviroment;
using SBO.ID;
using SBO.Logging;
using SBO.UI.Events;
using SBO.UI;
using SBO.UI.FormItems;
using UniversalFunctions.Control;
using UniversalFunctions.Model;
using UniversalFunctions.Functions.SqlReport.Model;
using Shared.Control;
using Shared.Model;
using UF = UniversalFunctions.Control.UniversalFunctionController;
using BoDataType = SAPbouiCOM.BoDataType;
using BoFormItemTypes = SAPbouiCOM.BoFormItemTypes;
using BoMatrixSelect = SAPbouiCOM.BoMatrixSelect;
using DataTable = System.Data.DataTable;
using SboTranslation = SBO.QuariFen.LRF.SboTranslation;

namespace UniversalFunctions.Functions.SqlReport.View
{
    /// <summary>
    /// Per-form state lives in the form's user datasources: the executed SQL, the configuration
    /// code, the parent form id, the widget flag and the search columns. That lets the static
    /// helpers serve any open report given only its B1Form. The static Timers list pairs the
    /// UniqueID of each auto-refreshing form with its System.Timers.Timer. PresentData writes to it
    /// on the UI thread and AutoRefreshElapsed on timer threads, which is why every access takes a
    /// lock on the list.
    /// </summary>
    public class SqlReportForm : ModuleFormAdapter
    {
        // private::
        private static readonly List<KeyValuePair<string, Timer>> Timers = new List<KeyValuePair<string, Timer>>();

        // public::
        public const string FormType = "BOY_41_SQLREPORT";
        
        // private::
        private struct Buttons
        {
           /// <summary>
           /// Item ids of the report form's buttons. DesignForm creates all of them except Search.
           /// Search is handed to the line search design through LineSearchFields and later read
           /// back by id in ShowHideSearch and CreateLineSearch.
           /// </summary>
           public const string Search = "BOY_B1";
           public const string Expand = "BOY_4";
           public const string Collaps = "BOY_3";
           public const string Refresh = "BOY_6";
           public const string Select = "BOY_10";
           public const string SelectNone = "BOY_14";
           public const string SelectAll = "BOY_13";
        }

        private struct Datatables
        {
            public const string View = "BOY_2";
        }

        private struct Grids
        {
            public const string View = "BOY_1";
        }

        /// <summary>
        /// Ids of the form's user datasources. ExecutedSql holds the SQL text that Format stored
        /// and Refresh runs again. UniversalFunctionCode and ParentFormUid are written only after a
        /// successful load in PresentData. IsWidget switches the sizing rules in ResizeForm.
        /// SearchFields holds the ';'-joined names of the columns marked SEARCH, which Search
        /// splits again.
        /// </summary>
        private struct UserDatasource
        {
            public const string ParentFormUid = "BOY_11";
            public const string ExecutedSql = "BOY_7";
            public const string UniversalFunctionCode = "BOY_15";
            public const string IsWidget = "BOY_U1";
            public const string Search = "BOY_U2";
            public const string SearchFields = "BOY_U3";
        }

        private struct EditText
        {
            public const string Search = "BOY_E1";
        }

        private struct StaticText
        {
            /// <summary>
            /// Hint label that PresentData shows in place of the grid when the configuration code
            /// it receives is empty.
            /// </summary>
            public const string SelectSqlReport = "BOY_S1";
            /// <summary>
            /// Label of the line search bar. ResizeForm and PresentData test whether it is visible:
            /// if so the grid is made 90 pixels shorter than the form, otherwise 70, leaving room
            /// for the bar.
            /// </summary>
            public const string Search = "BOY_S2";
        }

        /// <summary>
        /// Prefixes of special format parts, for example "WIDTH:120" or "LB:code". SetFormat and
        /// ActivateLinkedButton upper-case each part before calling StartsWith, so these constants
        /// must stay upper case or they would never match.
        /// </summary>
        private const string SpecialLinkButtonPrefix = "LB:";
        private const string SpecialCaptionPrefix = "CAP:";
        private const string SpecialWidthPrefix = "WIDTH:";
        private const string SpecialMultiLinkButtonPrefix = "MULTI:";
        private const string SpecialComboBoxPrefix = "COMBO:";
        /// <summary>
        /// ActivateLinkedButton removes this suffix from an unmatched part that contains it, so
        /// "OINV_DRAFT" gives the table code "OINV" used for the draft lookup.
        /// </summary>
        private const string DraftKeyword = "_DRAFT";

        /// <summary>
        /// Static, so shared by all report forms. It is set at the start of OpenForm and cleared in
        /// PresentData's finally block; while it is set, EventItem does not pass resize events to
        /// ResizeForm.
        /// </summary>
        private static bool _openingForm;

        /// <summary>
        /// Only the base type is registered here. The handlers below check
        /// Module.PossibleSqlReportFormTypes instead, because OpenForm can append a suffix to this
        /// type.
        /// </summary>
        public SqlReportForm(AddonData addonData) : base(addonData)
        {
            DefinedFormType = FormType;
        }

        /// <summary>
        /// Dispatches item events of report forms through one else-if chain, so at most one branch
        /// handles an event and the order of the tests decides which one. Double clicks and item
        /// presses on the grid are handled after the action, while link arrows and plain clicks are
        /// handled before it.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            if (Module.PossibleSqlReportFormTypes != null &&
                Module.PossibleSqlReportFormTypes.Contains(pVal.FormTypeEx))
            {
                // Expand and Collapse act on the grid's groups. PlaceButtonsOnReport shows these
                // buttons only when a collapse level is configured.
                if (pVal.IsItemPressed(Buttons.Collaps))
                {
                    eventForm.Grids[Grids.View].Rows.CollapseAll();
                }
                else if (pVal.IsItemPressed(Buttons.Expand))
                {
                    eventForm.Grids[Grids.View].Rows.ExpandAll();
                }
                else if (pVal.IsItemPressed(Buttons.Select))
                {
                    SelectValueFromSqlReport(eventForm);
                }
                else if (pVal.EventType == BoEventTypes.et_DOUBLE_CLICK &&
                         !pVal.BeforeAction && pVal.ItemUID == Grids.View &&
                         pVal.Row != -1)
                {
                    SelectValueFromSqlReport(eventForm);
                }
                else if (pVal.EventType == BoEventTypes.et_ITEM_PRESSED && !pVal.BeforeAction &&
                         pVal.ItemUID == Grids.View && pVal.Row != -1 && pVal.ColUID != "RowsHeader")
                {
                    SelectLine(pVal, eventForm);
                }
                else if (!_openingForm && pVal.IsFormResized(eventForm))
                {
                    ResizeForm(eventForm);
                }
                else if (pVal.IsItemPressed(Buttons.Refresh))
                {
                    Refresh(eventForm);
                }
                else if (pVal.EventType == BoEventTypes.et_MATRIX_LINK_PRESSED && pVal.BeforeAction &&
                         pVal.ItemUID == Grids.View)
                {
                    try
                    {
                        ActivateLinkedButton(pVal, eventForm, AddonData, Grids.View, UserDatasource.UniversalFunctionCode);
                    }
                    catch (Exception exc)
                    {
                        string message = LRF.Translation.CouldNotActivateTheUniversalLinkButtonGoldenArrowDueToAnIncorrectConfiguration;
                        Log.WriteDefaultLogEntry(string.Format(message, exc));
                        Notification.MessageBox(string.Format(message, exc.Message));
                    }
                }
                else if (pVal.ItemUID == Grids.View && pVal.EventType == BoEventTypes.et_CLICK && pVal.BeforeAction)
                {
                    DynamicallyEnableAndDisableSelectionMode(pVal, eventForm);
                }
                else if (pVal.IsItemPressed(Buttons.SelectAll))
                {
                    SelectAll(eventForm);
                }
                else if (pVal.IsItemPressed(Buttons.SelectNone))
                {
                    SelectNone(eventForm);
                }
                else if (pVal.IsWidgetAboutPressed())
                {
                    Notification.MessageBox(
                        "This widget can display UF - SQL reports. Press settings to choose what SQL report among the defined it should show");
                }
                else if (pVal.IsWidgetSettingsPressed())
                {
                    // Opens the widget settings form, passing this form's UniqueID and its current
                    // configuration code.
                    SqlReportWidgetSettingsForm.OpenForm(eventForm.UniqueID,
                                                         eventForm.UserDatasources[UserDatasource.UniversalFunctionCode]
                                                             .ValueAsString);
                }
                else if (pVal.IsItemPressed(Buttons.Search))
                {
                    Search(eventForm);
                }
                else if (pVal.BeforeAction && pVal.ItemUID == EditText.Search &&
                         pVal.EventType == BoEventTypes.et_KEY_DOWN && pVal.CharPressed == 13)
                {
                    // Key 13 in the search box becomes a click on the search button before the
                    // action. BubbleEvent is then cleared so the key press goes no further.
                    eventForm.Buttons[Buttons.Search].Click();
                    pVal.BubbleEvent = false;
                }
            }
        }

        /// <summary>
        /// Before searching, the grid switches to automatic selection mode and the first row that
        /// was selected is added back to the selection.
        /// </summary>
        private static void Search(B1Form eventForm)
        {
            B1Grid grid = eventForm.Grids[Grids.View];
            B1GridRow selectedRow = grid.Rows.SelectedRows.FirstOrDefault();
            grid.SelectionMode = SAPbouiCOM.BoMatrixSelect.ms_Auto;
            if (selectedRow != null)
            {
                grid.Rows.SelectedRows.Add(selectedRow.GridRowIndex);
            }
            List<string> searchFields =
                eventForm.UserDatasources[UserDatasource.SearchFields].ValueAsString.Split(';').ToList();
            // The search covers the columns named in the SearchFields datasource, split at ';'
            // back into the list that ShowResultData joined.
            new LineSearchController().DoLineSearch(eventForm, new LineSearchParameters(Grids.View,
                                                                                        EditText.Search,
                                                                                        "RowsHeader",
                                                                                        searchFields,
                                                                                        null));
        }

        /// <summary>
        /// Recomputes the grid size after the user resizes the form; the form is frozen so the
        /// changes are drawn together. A widget's grid fills the form less 25 pixels of width and
        /// 70 of height, and gets 22 pixels back when the report has no refresh button. For a 500
        /// by 400 widget with refresh off, the grid becomes 475 by 352. Non-widget forms keep the
        /// grid width and lose 90 or 70 pixels of height depending on the search bar. Buttons are
        /// only moved for widgets that have a code.
        /// </summary>
        private static void ResizeForm(B1Form eventForm)
        {
            try
            {
                eventForm.Freeze();
                
                B1Grid grid = eventForm.Grids[Grids.View];
                if (eventForm.UserDatasources[UserDatasource.IsWidget].ValueAsBoolean)
                {
                    string ufCode = eventForm.UserDatasources[UserDatasource.UniversalFunctionCode].ValueAsString;
                    if (!String.IsNullOrEmpty(ufCode))
                    {
                        // The configuration is loaded again and throws if the code no longer
                        // belongs to a SQL report; the finally block still unfreezes the form.
                        ConfigurationSqlReport sqlReport = GetSqlReportConfiguration(ufCode);
                        if (sqlReport.Refresh == RefreshOption.NoRefresh)
                        {
                            grid.Width = eventForm.Width - 25;
                            grid.Height = (eventForm.Height - 70 + 22);
                        }
                        else
                        {
                            grid.Width = eventForm.Width - 25;
                            grid.Height = eventForm.Height - 70;
                        }
                        PlaceButtonsOnReport(true, sqlReport, eventForm);
                    }
                }
                else if (eventForm.Items[StaticText.Search].Visible)
                {
                    grid.Height = eventForm.Height - 90;
                }
                else
                {
                    grid.Height = eventForm.Height - 70;
                }
                // Skipped when the grid has no columns.
                if (grid.Columns.Count > 0) grid.AutoResizeColumns();
            }
            finally
            {
                eventForm.UnFreeze();
            }
        }

        /// <summary>
        /// Adds two context menu entries while the right-click menu is built (before the action)
        /// and removes them after it, so they appear only on report forms. The edit entry is
        /// offered only to users that the additional super-user check accepts, and never with
        /// browser access. The refresh entry is offered on every report form. Both icons are bitmap
        /// files in the add-on resource folder.
        /// </summary>
        public override void EventRightClick(B1RightClickEvent pVal, B1Form eventForm)
        {
            base.EventRightClick(pVal, eventForm);

            string resourceFolder = AddonData.GetAddonResourceFolder();
            string currentFormTypeEx = eventForm.TypeEx;
            if (AdditionalSuperUserController.IsCurrentUserB1UPSuperUserAndIsNotBrowserMode() &&
                !Addon.IsBrowserAccess() && Module.PossibleSqlReportFormTypes != null &&
                Module.PossibleSqlReportFormTypes.Contains(currentFormTypeEx))
            {
                if (pVal.BeforeAction)
                {
                    // The menu id BOY_41_EQSLR is the one EventMenu matches to open the
                    // configuration.
                    string editIcon = string.Format(@"{0}\edit_sql_report.bmp", resourceFolder);
                    RightClickController.GetRightClickMenuItemParent()
                                        .AddMenuItem("BOY_41_EQSLR",
                                                     (LRF.Translation.EditThisSqlReportConfiguration), editIcon);
                }
                else
                {
                    B1MenuItem.RemoveMenuItem("BOY_41_EQSLR");
                }
            }
            if (Module.PossibleSqlReportFormTypes != null &&
                Module.PossibleSqlReportFormTypes.Contains(currentFormTypeEx))
            {
                if (pVal.BeforeAction)
                {
                    string refreshIcon = string.Format(@"{0}\refresh.bmp", resourceFolder);
                    RightClickController.GetRightClickMenuItemParent()
                                        .AddMenuItem("BOY_41_REFRESHRC", SboTranslation.Refresh, refreshIcon);
                }
                else
                {
                    B1MenuItem.RemoveMenuItem("BOY_41_REFRESHRC");
                }
            }
        }

        /// <summary>
        /// Both custom menu entries act only after the action, on the form the menu was opened
        /// from; every other menu id is ignored here.
        /// </summary>
        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            base.EventMenu(pVal, eventForm);

            switch (pVal.MenuUID)
            {
                case "BOY_41_EQSLR": //Edit this SQL report configuration
                    if (!pVal.BeforeAction)
                    {
                        OpenUniversalFunction(eventForm);
                    }
                    break;
                case "BOY_41_REFRESHRC": //Refresh right click
                    if (!pVal.BeforeAction)
                    {
                        Refresh(eventForm);
                    }
                    break;
            }
        }

        /// <summary>
        /// Opens the configuration form for the code stored on this report form. This is the target
        /// of the edit context menu entry.
        /// </summary>
        private static void OpenUniversalFunction(B1Form eventForm)
        {
            UniversalFunctions.View.ConfigurationForm.OpenForm(eventForm.UserDatasources[UserDatasource.UniversalFunctionCode].ValueAsString);
        }

        /// <summary>
        /// Clears the selection according to the report's selection style. In checkbox mode, column
        /// 0 of every data-table row is set to false. Otherwise the grid returns to single
        /// selection mode and its selected rows are cleared. The configuration is reloaded by code,
        /// so a code that is no longer a SQL report throws here; the finally block still unfreezes
        /// the form.
        /// </summary>
        private static void SelectNone(B1Form eventForm)
        {
            try
            {
                eventForm.Freeze();
                ConfigurationSqlReport sqlReport =
                    GetSqlReportConfiguration(eventForm.UserDatasources[UserDatasource.UniversalFunctionCode].ValueAsString);

                B1Grid grid = eventForm.Grids[Grids.View];
                if (sqlReport.FirstColumnIsSelectionCheckbox)
                {
                    foreach (B1DataRow row in grid.DataTable.Rows)
                    {
                        row.SetValue(0, false);
                    }
                }
                else
                {
                    grid.SelectionMode = BoMatrixSelect.ms_Single;
                    grid.Rows.SelectedRows.Clear();
                }
            }
            finally
            {
                eventForm.UnFreeze();   
            }
        }

        /// <summary>
        /// Counterpart of SelectNone. In checkbox mode, every data row gets true in column 0.
        /// Otherwise the grid moves to automatic selection, every group is expanded, and rows from
        /// 0 up to Rows.Count are selected. The count is read after ExpandAll, so it is taken with
        /// every group open.
        /// </summary>
        private static void SelectAll(B1Form eventForm)
        {
            try
            {
                eventForm.Freeze();
                ConfigurationSqlReport sqlReport =
                    GetSqlReportConfiguration(eventForm.UserDatasources[UserDatasource.UniversalFunctionCode].ValueAsString);

                B1Grid grid = eventForm.Grids[Grids.View];
                if (sqlReport.FirstColumnIsSelectionCheckbox)
                {
                    foreach (B1DataRow row in grid.DataTable.Rows)
                    {
                        row.SetValue(0, true);
                    }
                }
                else
                {
                    grid.SelectionMode = SAPbouiCOM.BoMatrixSelect.ms_Auto;
                    grid.Rows.ExpandAll();
                    grid.Rows.SelectedRows.AddRange(0, grid.Rows.Count);
                }
            }
            finally
            {
                eventForm.UnFreeze();   
            }
        }

        /// <summary>
        /// Makes the pressed row the only selected row and forces single selection mode, which
        /// undoes the automatic mode that SelectAll or Search may have switched on. In checkbox
        /// mode the checkboxes alone mark rows, so nothing changes.
        /// </summary>
        private static void SelectLine(B1ItemEvent pVal, B1Form eventForm)
        {
            ConfigurationSqlReport sqlReport =
                    GetSqlReportConfiguration(eventForm.UserDatasources[UserDatasource.UniversalFunctionCode].ValueAsString);
            if (!sqlReport.FirstColumnIsSelectionCheckbox)
            {
                B1Grid grid = eventForm.Grids[Grids.View];
                grid.SelectionMode = SAPbouiCOM.BoMatrixSelect.ms_Single;
                grid.Rows.SelectedRows.Clear();
                grid.Rows.SelectedRows.Add(pVal.Row);
            }
        }

        /// <summary>
        /// Called before a grid click. A click on the header row (Row -1) sets selection mode to
        /// none. A click on a data row restores single selection only if the mode was none, so an
        /// automatic mode set by SelectAll or Search stays in place.
        /// </summary>
        private static void DynamicallyEnableAndDisableSelectionMode(B1ItemEvent pVal, B1Form eventForm)
        {
            B1Grid grid = eventForm.Grids[Grids.View];
            if (pVal.Row == -1)
            {
                grid.SelectionMode = BoMatrixSelect.ms_None;
            }
            else if (grid.SelectionMode == BoMatrixSelect.ms_None)
            {
                grid.SelectionMode = BoMatrixSelect.ms_Single;
            }
        }

        /// <summary>
        /// Every handler that needs the report settings comes through here with the code stored on
        /// the form. If the configuration's Function is not 3, a translated exception stops the
        /// caller. Otherwise the SqlReport part is returned through Clone.
        /// </summary>
        private static ConfigurationSqlReport GetSqlReportConfiguration(string ufCode)
        {
            Configuration configuration = ConfigurationController.GetConfiguration(ufCode);
            if (Convert.ToInt32(configuration.Function) != 3)
                throw new Exception(
                    LRF.Translation.TheConfigurationBehindIsNoLongerAUfSqlReportCantContinue);
            return configuration.SqlReport.Clone();
        }

        /// <summary>
        /// Runs the SQL stored in the ExecutedSql datasource again rather than rebuilding it from
        /// the configuration. The form is frozen first, and UnFreeze runs only when ShowResultData
        /// succeeds, because on failure ShowResultData has already closed the form. It is also
        /// called from the auto-refresh timer thread.
        /// </summary>
        private static void Refresh(B1Form eventForm)
        {
            eventForm.Freeze();
            
            string sql = eventForm.UserDatasources[UserDatasource.ExecutedSql].ValueAsString;
            string ufCode = eventForm.UserDatasources[UserDatasource.UniversalFunctionCode].ValueAsString;
            bool widget = eventForm.UserDatasources[UserDatasource.IsWidget].ValueAsBoolean;
            ConfigurationSqlReport sqlReport = GetSqlReportConfiguration(ufCode);

            if (ShowResultData(sql, sqlReport, eventForm, eventForm.Grids[Grids.View], widget))
                eventForm.UnFreeze();
        }

        /// <summary>
        /// Returns the form for this type and suffix from its saved XML when GetFromXml finds one;
        /// otherwise it builds the form and calls SaveToXML. A widget form gets a new GUID in "N"
        /// format as its unique id, and other forms use the constructor without an id. Every button
        /// and the hint label start hidden, and PresentData and PlaceButtonsOnReport decide what to
        /// show. The grid starts at 10 by 10 and is sized later.
        /// </summary>
        private static B1Form DesignForm(string formTypeSuffix, bool widget)
        {
            B1Form eventForm = B1Form.GetFromXml(FormType + formTypeSuffix);
            if (eventForm == null)
            {
                if (widget)
                {
                    eventForm = new B1Form(Guid.NewGuid().ToString("N"), LRF.Translation.Result,
                                    FormType + formTypeSuffix, SAPbouiCOM.BoFormBorderStyle.fbs_Fixed, 10, 10);
                }
                else
                {
                    eventForm = new B1Form(LRF.Translation.Result, FormType + formTypeSuffix,
                                    SAPbouiCOM.BoFormBorderStyle.fbs_Fixed, 10, 10, false);
                }

                // The SQL is long text, the parent form id holds up to 254 characters and the code
                // up to 50. The widget flag is a single character, read and written through
                // ValueAsBoolean.
                eventForm.UserDatasources.Add(UserDatasource.ExecutedSql, SAPbouiCOM.BoDataType.dt_LONG_TEXT);
                eventForm.UserDatasources.Add(UserDatasource.ParentFormUid, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 254);
                eventForm.UserDatasources.Add(UserDatasource.UniversalFunctionCode, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 50);
                eventForm.UserDatasources.Add(UserDatasource.IsWidget, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 1);

                B1StaticText staticText = eventForm.StaticTexts.Add(StaticText.SelectSqlReport, LRF.Translation.PleaseSelectYourSqlReportViaSettingsInTopRightCorner, 400);
                staticText.Visible = false;

                // PlaceButtonsOnReport looks this button up by id "2" and captions it Close when
                // there is no select target.
                B1Button cancelButton = eventForm.Buttons.Add("2", SboTranslation.Cancel);
                B1Button selectButton = eventForm.Buttons.Add(Buttons.Select, SboTranslation.Select);
                B1Button selectAllButton = eventForm.Buttons.Add(Buttons.SelectAll, SboTranslation.SelectAll);
                B1Button selectNoneButton = eventForm.Buttons.Add(Buttons.SelectNone, SboTranslation.SelectNone);
                B1Button expandButton = eventForm.Buttons.Add(Buttons.Expand, SboTranslation.Expand);
                B1Button collapsButton = eventForm.Buttons.Add(Buttons.Collaps, SboTranslation.Collapse);
                B1Button refreshButton = eventForm.Buttons.Add(Buttons.Refresh, SboTranslation.Refresh);

                cancelButton.Visible = false;
                selectButton.Visible = false;
                selectAllButton.Visible = false;
                selectNoneButton.Visible = false;
                expandButton.Visible = false;
                collapsButton.Visible = false;
                refreshButton.Visible = false;
                
                B1DataTable dataTable = eventForm.DataTables.Add(Datatables.View);
                // The grid is created in single selection mode; PresentData, SelectAll, Search and
                // the click handlers change the mode later.
                B1Grid grid = eventForm.Grids.Add(Grids.View, dataTable, 10, 10, BoMatrixSelect.ms_Single);
                grid.Move(5, 5);

                staticText.Move(5, 5);

                // SearchFields is added along with the line search parts. DesignLineSearch
                // receives the ids of the label, edit text, button, search datasource and grid,
                // and the bar stays hidden until ShowResultData finds SEARCH columns.
                eventForm.UserDatasources.Add(UserDatasource.SearchFields, SAPbouiCOM.BoDataType.dt_LONG_TEXT);
                LineSearchFields lineSearchFields = new LineSearchFields(StaticText.Search, EditText.Search,
                                                                         Buttons.Search, UserDatasource.Search,
                                                                         Grids.View, 80,
                                                                         150, 0);
                new LineSearchController().DesignLineSearch(eventForm, lineSearchFields, 0, 1);
                ShowHideSearch(eventForm, false);

                eventForm.SaveToXML();
            }
            return eventForm;
        }

        /// <summary>
        /// Entry point for a report form. It maps the configured FormState to a form state, gets
        /// the layout, presents the data, then positions the line search bar. FormState "RE", "MI"
        /// and "MA" give restore, minimized and maximized; any other value, including an empty one,
        /// gives restore. PresentData applies the state only to non-widget forms, and only after
        /// data has loaded.
        /// </summary>
        public static B1Form OpenForm(string sql, string title, string selectDataParentFormUid,
                                      string universalFunctionCode, string formTypeSuffix, bool widget,
                                      ConfigurationSqlReport sqlReport)
        {
                
            SAPbouiCOM.BoFormStateEnum state;
            switch (sqlReport.FormState)
            {
                case "RE":
                    state = SAPbouiCOM.BoFormStateEnum.fs_Restore;
                    break;
                case "MI":
                    state = SAPbouiCOM.BoFormStateEnum.fs_Minimized;
                    break;
                case "MA":
                    state = SAPbouiCOM.BoFormStateEnum.fs_Maximized;
                    break;
                default:
                    state = SAPbouiCOM.BoFormStateEnum.fs_Restore;
                    break;
            }
            // Set before design so that EventItem ignores resize events raised while the form is
            // built and sized. PresentData's finally block clears it, even when loading fails.
            _openingForm = true;
            try
            {
                // External load events for XML forms are switched off during design and
                // presentation. The finally block switches them back on, even if DesignForm or
                // PresentData throws.
                B1Form.SendExternalEventOnLoadOfXmlForm = false;
                B1Form eventForm = DesignForm(formTypeSuffix, widget);
                // CreateLineSearch runs after PresentData, once the grid has its final width, so
                // that the search button lines up with the grid's right edge.
                PresentData(sql, title, selectDataParentFormUid, universalFunctionCode, widget, sqlReport, eventForm,
                            state);
                CreateLineSearch(eventForm);
                return eventForm;
            }
            finally
            {
                B1Form.SendExternalEventOnLoadOfXmlForm = true;
            }
        }

        /// <summary>
        /// Reads the three search parts from the form by id and lays them out.
        /// </summary>
        private static void CreateLineSearch(B1Form eventForm)
        {
            B1StaticText staticText = eventForm.StaticTexts[StaticText.Search];
            B1EditText editText = eventForm.EditTexts[EditText.Search];
            B1Button button = eventForm.Buttons[Buttons.Search];
            PlaceLineSearch(eventForm, button, editText, staticText);
        }

        /// <summary>
        /// Lays out the search bar above the grid. In left-to-right languages the button's right
        /// edge lines up with the grid's: a grid at left 5 and 775 wide with a 65-wide button puts
        /// the button at left 715. The edit text sits 2 pixels to its left and the label left of
        /// that. In Hebrew the order is mirrored from the left edge at 5, and the label is
        /// right-justified.
        /// </summary>
        private static void PlaceLineSearch(B1Form eventForm, B1Button searchButton, B1EditText editText,
                                            B1StaticText staticText)
        {
            if (Addon.CurrentRunningLanguage != BoLanguages.ln_Hebrew)
            {
                B1Grid grid = eventForm.Grids["BOY_1"];
                searchButton.Top = 5;
                searchButton.Left = grid.Left + grid.Width - searchButton.Width;

                editText = eventForm.EditTexts["BOY_E1"];
                editText.PlaceLeftTo(searchButton, 2);

                staticText.PlaceLeftTo(editText);
            }
            else
            {
                searchButton.Top = 5;
                searchButton.Left = 5;

                editText.PlaceRightTo(searchButton, 2);

                staticText.PlaceRightTo(editText);
                staticText.RightJustified = true;
            }
        }

        // internal::

        internal static void PresentData(string sql, string title, string selectDataParentFormUid,
                                         string universalFunctionCode, bool widget,
                                         ConfigurationSqlReport sqlReport, B1Form eventForm, SAPbouiCOM.BoFormStateEnum state)
        {
            // PresentData sets the title, sizes the grid and buttons, and runs the query. On
            // success it stores the code and parent form id and starts the auto-refresh timer. A
            // title error is caught on its own, so a failing title query still lets the report
            // load; the fallback title is the message plus the exception text passed through
            // ShortenString(254).
            try
            {
                eventForm.Title = RepleaceFormTitleIfStartWithSqlColon(title);
            }
            catch (Exception exc)
            {
            	var message = "Could not set SQL Report title ";
                Log.WriteDefaultLogEntry(message + exc);
                eventForm.Title = message + exc.Message.ShortenString(254);
            }
                
            // Stays false when ShowResultData fails and closes the form, and also when an
            // exception is thrown before loading finishes. In both cases the finally block skips
            // UnFreeze.
            bool dataHasBeenLoaded = false;
            try
            {
                eventForm.Freeze();

                eventForm.UserDatasources[UserDatasource.IsWidget].ValueAsBoolean = widget;

                B1Grid grid = eventForm.Grids[Grids.View];
                B1StaticText staticText = eventForm.StaticTexts[StaticText.SelectSqlReport];

                // With a code the grid is shown; without one the hint label replaces it and no
                // query runs.
                if (!String.IsNullOrEmpty(universalFunctionCode))
                {
                    grid.Visible = true;
                    staticText.Visible = false;
                }
                else
                {
                    grid.Visible = false;
                    staticText.Visible = true;
                }

                // Non-widget forms take their size from the configuration, and the grid fills it
                // less 25 by 70 pixels, so FormWidth 800 and FormHeight 600 give a 775 by 530
                // grid. Widgets keep their current size, and the grid is fitted to it.
                if (!widget)
                {
                    eventForm.Width = sqlReport.FormWidth;
                    eventForm.Height = sqlReport.FormHeight;

                    grid.Width = sqlReport.FormWidth - 25;
                    grid.Height = sqlReport.FormHeight - 70;
                }
                else
                {
                    grid.Width = eventForm.Width - 25;
                    grid.Height = eventForm.Height - 70;
                }

                // Checkbox mode turns row selection off, since the checkbox in the first column
                // marks rows instead.
                if (sqlReport.FirstColumnIsSelectionCheckbox)
                {
                    grid.SelectionMode = BoMatrixSelect.ms_None;
                }
                // Buttons are placed before the query runs. A widget without a refresh button
                // gives the 22 pixels of the button row back to the grid, as ResizeForm does.
                PlaceButtonsOnReport(widget, sqlReport, eventForm);
                if (sqlReport.Refresh == RefreshOption.NoRefresh && widget)
                {
                    grid.Height += 22;
                }

                if (Addon.CurrentRunningLanguage == SAPbouiCOM.BoLanguages.ln_Hebrew)
                {
                    eventForm.AddSupportForHebrewLanguage();
                }

                // ShowResultData can move the grid and set its height again depending on whether
                // the search bar is shown, which overrides the heights set above.
                if (!String.IsNullOrEmpty(universalFunctionCode))
                {
                    dataHasBeenLoaded = ShowResultData(sql, sqlReport, eventForm, grid, widget);


                    // The code and parent form id are stored only after a successful load;
                    // Refresh, selection and the link handlers read them back from these
                    // datasources.
                    if (dataHasBeenLoaded)
                    {
                        eventForm.UserDatasources[UserDatasource.UniversalFunctionCode].ValueAsString =
                            universalFunctionCode;
                        eventForm.UserDatasources[UserDatasource.ParentFormUid].ValueAsString =
                            selectDataParentFormUid;

                        // The form state is applied after loading. A maximized form has a new
                        // height, so the grid height is worked out again from it: less 90 when the
                        // search bar shows, less 70 otherwise.
                        if (!widget)
                        {
                            eventForm.State = state;

                              if (state == SAPbouiCOM.BoFormStateEnum.fs_Maximized)
                              {
                                if (eventForm.Items[StaticText.Search].Visible)
                                {
                                  grid.Height = eventForm.Height - 90;
                                }
                                else
                                {
                                    grid.Height = eventForm.Height - 70;
                                }
                              }
                        }

                        // AutoRefreshSeconds is turned into milliseconds, so 30 gives a 30000 ms
                        // interval. The timer is registered under the form's UniqueID so that
                        // AutoRefreshElapsed can find the form on each tick.
                        if (sqlReport.AutoRefreshSeconds > 0)
                        {
                            var timer = new System.Timers.Timer(sqlReport.AutoRefreshSeconds*1000);
                            timer.Elapsed += AutoRefreshElapsed;
                            timer.Start();
                            lock (Timers)
                            {
                                Timers.Add(new KeyValuePair<string, Timer>(eventForm.UniqueID, timer));
                            }
                        }
                    }
                }
                else
                {
                    // Without a code nothing was queried and the form is still open, so it counts
                    // as loaded for the UnFreeze below.
                    dataHasBeenLoaded = true;
                }

                // Row numbers are written once here; Refresh does not call UpdateGridRowNumbers.
                if (sqlReport.ShowRowheaders)
                {
                    UpdateGridRowNumbers(eventForm);
                }
            }
            finally
            {
                if (dataHasBeenLoaded)
                {
                    eventForm.UnFreeze();
                }
                // Cleared in every case, so a failed open does not leave resize handling switched
                // off for other report forms.
                _openingForm = false;
                
                // Non-widget forms report their load to the external event sender with the
                // application id, the form's UniqueID and both user names.
                if (!widget)
                {
                    ElderixExternalEventSender.InformEventToElderixAddonLoad(Connection.SboApplication.AppId,
                                                                         eventForm.UniqueID,
                                                                         Addon.CurrentUsername, Environment.UserName);
                }
            }
        }

        /// <summary>
        /// A title starting with "SQL:" in any letter case is treated as a query: the prefix is
        /// removed, the rest is run through the data layer, and the string result becomes the
        /// title. For example, "sql:SELECT 'Orders'" runs "SELECT 'Orders'". Other titles are
        /// returned unchanged.
        /// </summary>
        private static string RepleaceFormTitleIfStartWithSqlColon(string title)
        {
            var sqlColon = "SQL:";
            if (title.ToUpperInvariant().StartsWith(sqlColon))
            {
                               title = title.Remove(0, sqlColon.Length);

                title = DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsString(title, QueryParsingOptions.AddSpecialSboKeywordCasting);
            }
            return title;
        }

        /// <summary>
        /// Writes 1-based numbers into the row headers, so row index 0 shows "1". This happens only
        /// where SboVersion reports support for the row headers title object; otherwise nothing is
        /// done.
        /// </summary>
        private static void UpdateGridRowNumbers(B1Form eventForm)
        {
            if (SboVersion.IsRowHeadersTitleObjectSupported())
            {
                B1Grid grid = eventForm.Grids[Grids.View];
                RowHeaders rowHeaders = grid.RowHeaders;
                foreach (B1GridRow row in grid.Rows)
                {
                    rowHeaders.SetText(row.GridRowIndex, (row.GridRowIndex + 1).ToString());
                }
            }
        }

        /// <summary>
        /// Decides which buttons show and where. Every button is hidden first, so repeated calls
        /// from ResizeForm start with all buttons hidden. Expand and Collapse appear when a
        /// collapse level is set, and Refresh appears when the refresh option is not NoRefresh.
        /// Each is placed left of the previous one, starting from the bottom-right corner.
        /// </summary>
        private static void PlaceButtonsOnReport(bool widget, ConfigurationSqlReport sqlReport, B1Form b1Form)
        {
            B1Button collaps = b1Form.Buttons[Buttons.Collaps];
            B1Button expand = b1Form.Buttons[Buttons.Expand];
            B1Button select = b1Form.Buttons[Buttons.Select];
            B1Button selectAll = b1Form.Buttons[Buttons.SelectAll];
            B1Button selectNone = b1Form.Buttons[Buttons.SelectNone];

            B1Button refresh = b1Form.Buttons[Buttons.Refresh];
            B1Button cancel = b1Form.Buttons["2"];

            cancel.Visible = false;
            select.Visible = false;
            selectNone.Visible = false;
            selectAll.Visible = false;
            expand.Visible = false;
            collaps.Visible = false;
            refresh.Visible = false;

            if (!widget)
            {
                if (sqlReport.SelectDataTarget == string.Empty)
                {
                    // Without a select target, the cancel button alone is shown, captioned Close
                    // and set as the default button in the bottom-left slot.
                    cancel.Visible = true;
                    PlaceInAddOkPosition(cancel, b1Form);
                    cancel.Caption = SboTranslation.Close;
                }
                else
                {
                    // With a select target, Select is the default button bottom left with Cancel
                    // next to it, and Select None starts in the bottom-right corner; the block at
                    // the end of this method moves it.
                    select.Visible = true;
                    PlaceInAddOkPosition(select, b1Form);

                    cancel.Visible = true;
                    PlaceInCancelPosition(cancel, b1Form);

                    selectNone.Visible = true;
                    PlaceInBottomRightPosition(selectNone, b1Form);
                    
                    selectAll.Visible = true;
                }
            }
            // A nonzero collapse level puts Expand in the bottom-right corner, Collapse to its
            // left and Refresh left of Collapse. Without grouping, Refresh takes the bottom-right
            // corner itself.
            if (sqlReport.CollapseLevel != 0)
            {
                expand.Visible = true;
                PlaceInBottomRightPosition(expand, b1Form);

                collaps.Visible = true;
                collaps.PlaceLeftTo(expand);
                
                if (sqlReport.Refresh != RefreshOption.NoRefresh)
                {
                    refresh.Visible = true;
                    refresh.PlaceLeftTo(collaps);
                }
            }
            else
            {
                if (sqlReport.Refresh != RefreshOption.NoRefresh)
                {
                    refresh.Visible = true;
                    PlaceInBottomRightPosition(refresh, b1Form);
                }
            }

            // Moves Select None out of the corner it was given above. It goes left of Refresh when
            // both select buttons show and the option is exactly Refresh; otherwise it goes left
            // of Collapse when grouping is on. Select All is then placed left of Select None, so
            // the pair moves together.
            if (selectAll.Visible && selectNone.Visible && sqlReport.Refresh == RefreshOption.Refresh)
            {
                selectNone.PlaceLeftTo(refresh);
            }
            else if (selectNone != null && sqlReport.CollapseLevel != 0)
            {
                selectNone.PlaceLeftTo(collaps);
            }
            if (selectAll != null)
            {
                selectAll.PlaceLeftTo(selectNone);
            }
        }

        /// <summary>
        /// Bottom-right corner: a 20-high button on a form with client height 500 gets top 475. Its
        /// left is the form width less the button width and a 20-pixel margin.
        /// </summary>
        private static void PlaceInBottomRightPosition(B1Button button, B1Form eventForm)
        {
            button.Top = eventForm.ClientHeight - 5 - button.Height;
            button.Left = eventForm.Width - button.Width - 20;
        }

        /// <summary>
        /// Second slot on the left: 5 pixels from the edge, plus the button's own width, plus 5.
        /// That lands just right of a button of the same width placed by PlaceInAddOkPosition.
        /// </summary>
        private static void PlaceInCancelPosition(B1Button button, B1Form eventForm)
        {
           button.Left = 5 + button.Width + 5;
           button.Top = eventForm.ClientHeight - 5 - button.Height;
        }

        /// <summary>
        /// First slot on the left at the bottom; the button also becomes the form's DefButton.
        /// </summary>
        private static void PlaceInAddOkPosition(B1Button button, B1Form eventForm)
        {
            button.Left = 5;
            button.Top = eventForm.ClientHeight - 5 - button.Height;
            eventForm.DefButton = button.UniqueID;
        }

        /// <summary>
        /// Timer events arrive on a thread-pool thread. The loop runs over a copy taken under a
        /// lock, and the timer of a closed form is disposed on its next tick.
        /// </summary>
        private static void AutoRefreshElapsed(object sender, ElapsedEventArgs e)
        {
            List<KeyValuePair<string, Timer>> snapshot;
            lock (Timers)
            {
                snapshot = new List<KeyValuePair<string, Timer>>(Timers);
            }
            // Timers are matched to entries by reference to the sender. If the form is still open,
            // Refresh freezes it, runs its stored SQL again and unfreezes it, all on this timer
            // thread.
            for (var i = snapshot.Count - 1; i >= 0; i--)
            {
                var timer = snapshot[i];
                if (timer.Value == sender)
                {
                    string formUid = timer.Key;
                    if (B1Form.IsFormOpen(formUid, false))
                    {
                        Refresh(B1Form.GetForm(formUid));
                    }
                    else
                    {
                        timer.Value.Close();
                        lock (Timers)
                        {
                            Timers.Remove(timer);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs the SQL into the form's data table and formats the grid. If the query fails, it
        /// opens the SQL error form with the SQL text and exception, closes the report form and
        /// returns false. Callers must then leave the form alone, which is why Refresh and
        /// PresentData skip UnFreeze on false. Exceptions from Format are not caught here and reach
        /// the caller.
        /// </summary>
        private static bool ShowResultData(string sql, ConfigurationSqlReport sqlReport, B1Form eventForm, B1Grid grid,
                                           bool widget)
        {
            B1DataTable b1DataTable = eventForm.DataTables[Datatables.View];
            try
            {
                b1DataTable.ExecuteQuery(sql, QueryParsingOptions.AddSpecialSboKeywordCasting);
            }
            catch (Exception exc)
            {
                SqlErrorForm.OpenForm(new SqlErrorException("Error showing SQL Report", sql, exc));
                eventForm.Close();
                return false;
            }
            // Widgets never use checkbox mode, whatever the configuration says; the flag is
            // cleared on the object passed in, before Format reads it.
            if (widget)
            {
                sqlReport.FirstColumnIsSelectionCheckbox = false;
            }
            // Format fills this list with the data-table column names of the columns whose format
            // has a SEARCH part.
            var columnsToSearchIn = new List<string>();
            Format(sql, sqlReport, eventForm, grid, b1DataTable, UserDatasource.ExecutedSql, true, columnsToSearchIn);
            // The search bar appears only on non-widget forms whose grid has no grouping and at
            // least one SEARCH column. The grid then starts at top 25 instead of 5 and is 90
            // rather than 70 pixels shorter than the form, leaving room for the bar. The names are
            // stored ';'-joined for Search to split.
            if (columnsToSearchIn.Count > 0 && !widget && grid.CollapseLevel == 0)
            {
                grid.Top = 25;
                grid.Height = eventForm.Height - 90;

                eventForm.UserDatasources[UserDatasource.SearchFields].ValueAsString = String.Join(";", columnsToSearchIn.ToArray());
                ShowHideSearch(eventForm, true);
            }
            else
            {
                grid.Top = 5;
                grid.Height = eventForm.Height - 70;

                ShowHideSearch(eventForm, false);
            }
            return true;
        }

        /// <summary>
        /// Shows or hides all three search parts together and lays them out again, so the bar stays
        /// aligned with the grid after its size changes.
        /// </summary>
        private static void ShowHideSearch(B1Form eventForm, bool visible)
        {
            B1Button searchButton = eventForm.Buttons[Buttons.Search];
            searchButton.Visible = visible;

            B1EditText editText = eventForm.EditTexts[EditText.Search];
            editText.Visible = visible;

            B1StaticText staticText = eventForm.StaticTexts[StaticText.Search];
            staticText.Visible = visible;

            PlaceLineSearch(eventForm, searchButton, editText, staticText);
        }

        /// <summary>
        /// Applies the report configuration to a grid whose data table is filled. It sets column
        /// editing and sorting, grouping, fixed columns, the per-column format string, widths and
        /// banding, then stores the SQL under the datasource id it is given. If columnsToSearchIn
        /// is null, SEARCH parts are ignored.
        /// </summary>
        public static void Format(string sql,
                                  ConfigurationSqlReport sqlReport,
                                  B1Form eventForm,
                                  B1Grid grid,
                                  B1DataTable b1DataTable,
                                  string userdatasourceForUsedUid,
                                  bool showLoadConfirm,
                                  List<string> columnsToSearchIn = null)
        {
            // Checkbox mode and grouping do not mix: both the grid and the configuration object
            // get collapse level 0, so the code below that reads sqlReport.CollapseLevel sees 0.
            if (sqlReport.FirstColumnIsSelectionCheckbox)
            {
                grid.CollapseLevel = 0;
                sqlReport.CollapseLevel = 0;
            }
            // Every column is made read-only and sortable. Only in checkbox mode is column 0 taken
            // as a checkbox column and made editable, so the user can tick rows; EDIT parts in the
            // format string can make other columns editable afterwards.
            int totalColumns = grid.Columns.Count;
            for (int i = 0; i < totalColumns; i++)
            {
                if (sqlReport.FirstColumnIsSelectionCheckbox && i == 0)
                {
                    B1GridColumnCheckBox column = grid.CheckBoxColumns[i];
                    column.Editable = true;
                    column.TitleObject.Sortable = true;
                }
                else
                {
                    grid.Columns[i].Editable = false;
                    grid.Columns[i].TitleObject.Sortable = true;
                }
            }
            // Limits are clamped to the column count: the collapse level into 0..totalColumns and
            // fixed columns into 1..totalColumns. With 4 columns, CollapseLevel 6 becomes 4 and
            // FixedColumnCount 0 becomes 1.
            int collapseLevel = sqlReport.CollapseLevel;
            if (collapseLevel > totalColumns) collapseLevel = totalColumns;

            int fixedColumnCount = sqlReport.FixedColumnCount;
            if (fixedColumnCount > totalColumns) fixedColumnCount = totalColumns;

            if (collapseLevel < 0) collapseLevel = 0;
            if (fixedColumnCount < 1) fixedColumnCount = 1;

            if (collapseLevel != 0)
            {
                grid.CollapseLevel = collapseLevel;
            }
            // Fixed columns are applied only when the count is above 1 and greater than the
            // collapse level. Collapse level 2 with 3 fixed columns works, but 2 with 2 shows a
            // status bar error and leaves the grid's fixed count as it was.
            if (fixedColumnCount > 1)
            {
                if (fixedColumnCount > collapseLevel)
                {
                    grid.FixedColumnsCount = fixedColumnCount;
                }
                else
                {
                    Notification.StatusbarError(
                        LRF.Translation.CouldNotApplyFixedColumnCountAsCollapsLevelHadAHigherOrSameValue);
                }
            }
            // StartCollapsed collapses every group right after grouping is set.
            if (sqlReport.StartCollapsed)
            {
                grid.Rows.CollapseAll();
            }
            // setformat parses the userquery for indexes, links or formatting 
            bool autoResizeHasBeenOverwritten = false;
            // Format parts run only when a format string exists. Any exception from parsing or
            // applying them is thrown again with a translated message and the original as inner
            // exception, so the remaining parts are not applied.
            if (sqlReport.Format != string.Empty)
            {
                try
                {
                    SetFormat(grid, sqlReport, ref autoResizeHasBeenOverwritten, ref columnsToSearchIn);
                }
                catch (Exception exc)
                {
                    throw new Exception(string.Format(LRF.Translation.ErrorSettingFormatOfSqlReport, exc.Message), exc);
                }
            }
            // Column widths are fitted automatically unless a WIDTH part set one, and not on an
            // empty table.
            if (!autoResizeHasBeenOverwritten && !b1DataTable.IsEmpty)
            {
                grid.AutoResizeColumns();
            }
            if (showLoadConfirm)
            {
                Notification.StatusbarSuccess(LRF.Translation.DataLoaded);
            }
            // The SQL is stored only after formatting succeeds; Refresh runs whatever is stored
            // here.
            eventForm.UserDatasources[userdatasourceForUsedUid].ValueAsString = sql;

            // Banding colours every other row, starting with the first. SetRowBackColor gets i +
            // 1, so data rows 0, 2 and 4 of a five-row table colour grid rows 1, 3 and 5.
            if (sqlReport.BandedRowColors)
            {
                for (int i = 0, totalRows = b1DataTable.Rows.Count; i < totalRows; ++i)
                {
                    if (i % 2 == 0)
                    {
                        grid.SetRowBackColor(i + 1, Color.Gainsboro);
                    }
                }
            }
        }

        /// <summary>
        /// Parses the format string, a ';'-separated list of entries "N[part|part|...]" where N is
        /// a 1-based column number. Each part is compared in upper case, but CAP: and COMBO: texts
        /// are taken from the original part, so captions and queries keep their case. customWidths
        /// is raised when a WIDTH part applies, and SEARCH parts add the column's data-table name
        /// to columnsToSearchIn.
        /// </summary>
        private static void SetFormat(B1Grid grid, ConfigurationSqlReport sqlReport, ref bool customWidths, ref List<string> columnsToSearchIn)
        {
            string formatProperty = sqlReport.Format;
            // A trailing ';' is dropped first; otherwise Split would give an empty entry, and its
            // missing '[' would make Substring throw.
            if (formatProperty.EndsWith(";"))
            {
                formatProperty = formatProperty.Substring(0, formatProperty.Length - 1);
            }

            var dt = grid.DataTable;
            
            foreach (var style in formatProperty.Split(';'))
            {
                // For the entry "2[OCRD|RIGHT]" (13 characters), '[' is at index 1, so col is "2".
                // The parts start at index 2 with length 13 - 1 - 2 = 10, giving "OCRD|RIGHT", so
                // the length formula drops both '[' and the closing ']'.
                string col = style.Substring(0, style.IndexOf(@"[", StringComparison.Ordinal));
                string styleParts = style.Substring(style.IndexOf(@"[", StringComparison.Ordinal) + 1,
                                                    style.Length - col.Length - 2);
                // Column numbers are 1-based in the string, so "2" addresses grid column 1.
                // Numbers past the last column are skipped without an error.
                int colIndex = Convert.ToInt32(col) - 1;
                if (colIndex < grid.Columns.Count)
                {
                    // The checkbox column accepts only CAP: parts; every other part set for column
                    // 1 is ignored in checkbox mode.
                    if (colIndex == 0 && sqlReport.FirstColumnIsSelectionCheckbox)
                    {
                        foreach (string stylePart in styleParts.Split('|'))
                        {
                            var checkBox = grid.CheckBoxColumns[colIndex];
                            if (stylePart.ToUpperInvariant().StartsWith(SpecialCaptionPrefix))
                            {
                                checkBox.TitleObject.Caption = stylePart.Substring(SpecialCaptionPrefix.Length);
                            }
                        }
                    }
                    else
                    {
                        // Other columns are handled as edit text columns; the parts below set
                        // their LinkedObjectType, justification, editing and visibility.
                        var column = grid.EditTextColumns[colIndex];

                        foreach (string s in styleParts.Split('|'))
                        {
                            var stylePart = s.ToUpperInvariant();

                            switch (stylePart)
                            {
                                // Each table code sets a fixed LinkedObjectType on the column,
                                // which the grid uses for its link arrow. Several codes share the
                                // value "143", as do the _DRAFT codes and the LB:/MULTI: parts.
                                // ActivateLinkedButton handles the arrow of every "143" column
                                // itself by reading the format string again.
                                case "OCRD":
                                    column.LinkedObjectType = "2";
                                    break;
                                case "OITM":
                                    column.LinkedObjectType = "4";
                                    break;
                                case "OACT":
                                    column.LinkedObjectType = "1";
                                    break;
                                case "OOPR":
                                    column.LinkedObjectType = "97";
                                    break;
                                case "OCLG":
                                    column.LinkedObjectType = "33";
                                    break;
                                case "OPKL":
                                    column.LinkedObjectType = "156";
                                    break;
                                case "OHEM":
                                    column.LinkedObjectType = "171";
                                    break;
                                case "OSCL":
                                    column.LinkedObjectType = "191";
                                    break;
                                case "OCTR":
                                    column.LinkedObjectType = "190";
                                    break;
                                case "OSLT":
                                    column.LinkedObjectType = "189";
                                    break;
                                case "OINS":
                                    column.LinkedObjectType = "176";
                                    break;
                                case "OFCT":
                                    column.LinkedObjectType = "198";
                                    break;
                                case "OCPN":
                                    column.LinkedObjectType = "1320000012";
                                    break;
                                case "DRAFT_ENTRY":
                                    column.LinkedObjectType = "112";
                                    break;
                                case "OJDT":
                                case "OQUT":
                                case "ORDR":
                                case "ODLN":
                                case "ORDN":
                                case "OINV":
                                case "ORIN":
                                case "OPQT":
                                case "OPOR":
                                case "OPDN":
                                case "ORPD":
                                case "OPCH":
                                case "ORPC":
                                case "OPRQ":
                                case "ORCT":
                                case "OVPM":
                                case "OIGN":
                                case "OIGE":
                                case "OWOR":
                                case "OWTR":
                                case "OWTQ":
                                    column.LinkedObjectType = "143";
                                    break;
                                case "OCPR":
                                    column.LinkedObjectType = "143";
                                    break;
                                case "ODPI":
                                case "ODPO":
                                    column.LinkedObjectType = "143";
                                    break;
                                case "OIPF":
                                    column.LinkedObjectType = "143";
                                    break;
                                case "RIGHT":
                                    column.RightJustified = true;
                                    break;
                                // EDIT makes the column editable with AffectsFormMode off, so
                                // typing in it does not change the form's mode.
                                case "EDIT":
                                    column.Editable = true;
                                    column.AffectsFormMode = false;
                                    break;
                                case "HIDE":
                                    column.Visible = false;
                                    break;
                                // SEARCH records the data-table column's name, not its caption. It
                                // is ignored when Format was called without a list.
                                case "SEARCH":
                                    if (columnsToSearchIn != null)
                                    {
                                        var column1 = ((IDataColumns) dt.Columns).Item(colIndex);
                                        columnsToSearchIn.Add(column1.Name);
                                    }
                                    break;
                                case "CHECK":
                                    B1GridColumnCheckBox checkBox = grid.CheckBoxColumns[colIndex];
                                    break;
                                // SUM turns on an automatic column total; see SetSumInformation.
                                case "SUM":
                                    SetSumInformation(grid, colIndex);
                                    break;
                                // The _ENTRY codes each set their own LinkedObjectType value
                                // instead of "143".
                                case "OJDT_ENTRY":
                                    column.LinkedObjectType = "30";
                                    break;
                                case "OQUT_ENTRY":
                                    column.LinkedObjectType = "23";
                                    break;
                                case "ORDR_ENTRY":
                                    column.LinkedObjectType = "17";
                                    break;
                                case "ODLN_ENTRY":
                                    column.LinkedObjectType = "15";
                                    break;
                                case "ORDN_ENTRY":
                                    column.LinkedObjectType = "16";
                                    break;
                                case "OINV_ENTRY":
                                    column.LinkedObjectType = "13";
                                    break;
                                case "ORIN_ENTRY":
                                    column.LinkedObjectType = "14";
                                    break;
                                case "OPOR_ENTRY":
                                    column.LinkedObjectType = "22";
                                    break;
                                case "OPRQ_ENTRY":
                                    column.LinkedObjectType = "1470000113";
                                    break;
                                case "OPQT_ENTRY":
                                    column.LinkedObjectType = "540000006";
                                    break;
                                case "OPDN_ENTRY":
                                    column.LinkedObjectType = "20";
                                    break;
                                case "ORPD_ENTRY":
                                    column.LinkedObjectType = "21";
                                    break;
                                case "OPCH_ENTRY":
                                    column.LinkedObjectType = "18";
                                    break;
                                case "ORPC_ENTRY":
                                    column.LinkedObjectType = "19";
                                    break;
                                case "ORCT_ENTRY":
                                    column.LinkedObjectType = "24";
                                    break;
                                case "OVPM_ENTRY":
                                    column.LinkedObjectType = "46";
                                    break;
                                case "OIGN_ENTRY":
                                    column.LinkedObjectType = "59";
                                    break;
                                case "OIGE_ENTRY":
                                    column.LinkedObjectType = "60";
                                    break;
                                case "OWTR_ENTRY":
                                    column.LinkedObjectType = "67";
                                    break;
                                case "OWTQ_ENTRY":
                                    column.LinkedObjectType = "1250000001";
                                    break;
                                case "OWOR_ENTRY":
                                    column.LinkedObjectType = "202";
                                    break;
                                // Draft variants of the table codes all get "143";
                                // ActivateLinkedButton then recognizes them by their _DRAFT suffix
                                // and opens the matching draft.
                                case "OCRD_DRAFT":
                                case "OITM_DRAFT":
                                case "OACT_DRAFT":
                                case "OOPR_DRAFT":
                                case "OCLG_DRAFT":
                                case "OPKL_DRAFT":
                                case "OHEM_DRAFT":
                                case "OSCL_DRAFT":
                                case "OCTR_DRAFT":
                                case "OSLT_DRAFT":
                                case "OINS_DRAFT":
                                case "OFCT_DRAFT":
                                case "OJDT_DRAFT":
                                case "OQUT_DRAFT":
                                case "ORDR_DRAFT":
                                case "ODLN_DRAFT":
                                case "ORDN_DRAFT":
                                case "OINV_DRAFT":
                                case "ORIN_DRAFT":
                                case "OPRQ_DRAFT":
                                case "OPQT_DRAFT":
                                case "OPOR_DRAFT":
                                case "OPDN_DRAFT":
                                case "ORPD_DRAFT":
                                case "OPCH_DRAFT":
                                case "ORPC_DRAFT":
                                case "ORCT_DRAFT":
                                case "OVPM_DRAFT":
                                case "OIGN_DRAFT":
                                case "OIGE_DRAFT":
                                case "OWTR_DRAFT":
                                case "OWOR_DRAFT":
                                case "OCPR_DRAFT":
                                case "ODPI_DRAFT":
                                case "ODPO_DRAFT":
                                case "OIPF_DRAFT":
                                    column.LinkedObjectType = "143";
                                    break;
                                // Unmatched parts: LB: and MULTI: link parts get "143" so that
                                // ActivateLinkedButton handles their arrow. The COMBO:, WIDTH: and
                                // CAP: tests form a separate chain, so a part is checked against
                                // them after the link test as well.
                                default:
                                    if (stylePart.StartsWith(SpecialLinkButtonPrefix) ||
                                        stylePart.StartsWith(SpecialMultiLinkButtonPrefix))
                                    {
                                        column.LinkedObjectType = "143";
                                    }
                                    // COMBO: turns the column into a combo box that shows
                                    // descriptions. The text after the prefix, taken from the
                                    // original-case part and passed through
                                    // PipeCharController.ReplacePipe, goes to GenerateValidValues,
                                    // which builds the value and description pairs.
                                    if (stylePart.StartsWith(SpecialComboBoxPrefix))
                                    {
                                        B1GridColumnComboBox comboBox = grid.ComboBoxColumns[colIndex];
                                        comboBox.DisplayType = BoComboDisplayType.cdt_Description;
                                        Dictionary<string, string> values = SBO.Businesslogic.ValidValuesHelper.Common.GenerateValidValues(PipeCharController.ReplacePipe(s.Substring(SpecialComboBoxPrefix.Length)), QueryParsingOptions.AddSpecialSboKeywordCasting);
                                        comboBox.SetValidValues(values, true);
                                    }
                                    else if (stylePart.StartsWith(SpecialWidthPrefix))
                                    {
                                        // WIDTH:120 sets a width of 120 and stops Format from
                                        // auto-resizing the columns, which would override it. A
                                        // non-numeric width throws, and Format wraps the
                                        // exception.
                                        column.Width = Convert.ToInt32(stylePart.Substring(SpecialWidthPrefix.Length));
                                        customWidths = true;
                                    }
                                    else if(stylePart.StartsWith(SpecialCaptionPrefix))
                                    {
                                        // CAP: sets the column title to the text after the prefix,
                                        // in its original case.
                                        column.TitleObject.Caption = s.Substring(SpecialCaptionPrefix.Length);
                                    }
                                    break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The column is retyped as an edit text column on the inner grid before the cast; if the
        /// cast still gives null, no total is set.
        /// </summary>
        private static void SetSumInformation(B1Grid grid, int colIndex)
        {
            grid.InnerGrid.Columns.Item(colIndex).Type = BoGridColumnType.gct_EditText;
            var column = grid.InnerGrid.Columns.Item(colIndex) as EditTextColumn;
            if (column != null)
            {
                column.ColumnSetting.SumType = BoColumnSumType.bst_Auto;
            }
        }

        /// <summary>
        /// Handles a link-arrow press on a grid column. Columns whose LinkedObjectType is not "143"
        /// are left alone, so the event goes on to the default link handling. For "143" columns,
        /// the format string is parsed again to learn what the column links to. The clicked row's
        /// value then runs a universal function and opens a two-column link, a draft or a linked
        /// object, and the default action is cancelled.
        /// </summary>
        public static void ActivateLinkedButton(B1ItemEvent pVal, B1Form eventForm, AddonData addonData, string gridUid, string userdatasourceForUfCode)
        {
            B1Grid grid = eventForm.Grids[gridUid];
            string linkedObjectType = grid.EditTextColumns[pVal.ColUID].LinkedObjectType;

            if (linkedObjectType == "143")
            {
                int i = 0;
                int index = -1;
                bool found = false;
                // Finds the pressed column by UniqueID. index is 1-based to match the numbers in
                // the format string, so the third grid column gets 3. If the id is not found,
                // nothing is opened.
                while (!found && i < grid.Columns.Count)
                {
                    if (grid.Columns[i].UniqueID == pVal.ColUID)
                    {
                        found = true;
                        index = i + 1;
                    }
                    else
                    {
                        i++;
                    }
                }
                if (index != -1)
                {
                    // Empty entries are removed while splitting, so a trailing ';' produces no
                    // empty entry here.
                    string[] styles = GetSqlReportConfiguration(eventForm.UserDatasources[userdatasourceForUfCode].ValueAsString)
                        .Format.Split(new[] {
                            ';'
                        }, StringSplitOptions.RemoveEmptyEntries);
                    string linkedType = String.Empty;
                    string linkedDraft = String.Empty;
                    string uf = String.Empty;
                    string specialMultilink = String.Empty;
                    foreach (string style in styles)
                    {
                        string col = style.Substring(0, style.IndexOf(@"[", StringComparison.Ordinal));
                        string styleParts =
                            style.Substring(style.IndexOf(@"[", StringComparison.Ordinal) + 1,
                                            style.Length - col.Length - 2);
                        // Only entries for the pressed column count; if several parts of the same
                        // kind apply, the last one read wins.
                        if (Convert.ToInt32(col) == index)
                        {
                            // Parts are upper-cased before use, so function codes from LB: and
                            // table codes come out in upper case.
                            foreach (string stylePart in styleParts.Split('|').Select(stylePart => stylePart.ToUpperInvariant()))
                            {
                                // A CAP: part ends the scan of this entry, so parts written after
                                // a caption are not used for linking.
                                if(stylePart.ToUpperInvariant().StartsWith(SpecialCaptionPrefix)){
                                    break;

                                }
                                // Known plain parts fall through with no effect. Any other unknown
                                // part ends up as linkedType in the final else branch.
                                switch (stylePart)
                                {                                    
                                    case "OCRD":
                                        break;
                                    case "OITM":
                                        break;
                                    case "OACT":
                                        break;
                                    case "OOPR":
                                        break;
                                    case "OCLG":
                                        break;
                                    case "OPKL":
                                        break;
                                    case "OHEM":
                                        break;
                                    case "OSCL":
                                        break;
                                    case "OCTR":
                                        break;
                                    case "OSLT":
                                        break;
                                    case "SUM":
                                        break;
                                    case "RIGHT":
                                        break;
                                    case "OINS":
                                        break;
                                    case "DRAFT_ENTRY":
                                        break;
                                    case "SEARCH":
                                    case "EDIT":
                                    case "HIDE":
                                        break;
                                default:
                                        // LB:code names a universal function to run, and MULTI:2,3
                                        // names two columns. A part containing _DRAFT, such as
                                        // OINV_DRAFT, gives the table code OINV for the draft
                                        // lookup.
                                        if (stylePart.StartsWith(SpecialLinkButtonPrefix))
                                        {
                                            uf = stylePart.Substring(SpecialLinkButtonPrefix.Length);
                                        }
                                        else if (stylePart.StartsWith(SpecialMultiLinkButtonPrefix))
                                        {
                                            specialMultilink = stylePart.Substring(SpecialMultiLinkButtonPrefix.Length);
                                        }
                                        else if (stylePart.ToUpperInvariant().Contains(DraftKeyword.ToUpperInvariant()))
                                        {
                                            linkedDraft = stylePart.Replace(DraftKeyword, string.Empty);
                                        }
                                        else if (!stylePart.StartsWith(SpecialWidthPrefix))
                                        {
                                            linkedType = stylePart;
                                        }
                                        break;
                                }
                            }
                        }
                    }
                    // In a grouped grid, a group row maps to -1; CorrectIndexIfNotBeingALeaf
                    // replaces it with the first leaf row below it.
                    int dataTableRowIndex = grid.GetDataTableRowIndex(pVal.Row);
                    dataTableRowIndex = CorrectIndexIfNotBeingALeaf(grid, pVal, dataTableRowIndex);
                    B1DataTable b1DataTable = grid.DataTable;
                    string entryValue = b1DataTable.GetValueAsString(pVal.ColUID, dataTableRowIndex);
                    // An empty cell opens nothing.
                    if (entryValue != string.Empty)
                    {
                        // The universal function runs when its code exists, regardless of the
                        // other link kinds, which may still open a form afterwards.
                        if (!String.IsNullOrEmpty(uf) && UF.ExistUniversalFunction(uf))
                        {
                            Module.ActivateUniversalFunction(addonData, pVal, eventForm, uf);
                        }
                        // MULTI:2,3 reads the object type from the second column and the key from
                        // the third column of the clicked row, then opens that form. Any field
                        // count other than two does nothing.
                        if (!String.IsNullOrEmpty(specialMultilink))
                        {
                            //linking two fields
                            //split string by comma
                            string[] fields = specialMultilink.Split(',');
                            if (fields.Length == 2)
                            {
                                int firstField = Convert.ToInt32(fields[0]);
                                int secondField = Convert.ToInt32(fields[1]);
                                string objType = b1DataTable.GetValueAsString(firstField - 1, dataTableRowIndex);
                                string fieldValue = b1DataTable.GetValueAsString(secondField - 1, dataTableRowIndex);

                                Connection.SboApplication.OpenForm(objType, fieldValue);
                            }
                        }
                        else if (!String.IsNullOrEmpty(linkedDraft))
                        {
                            // Drafts are found by number: the cell value is looked up as DocNum in
                            // ODRF together with the object type derived from the table code.
                            // Single quotes in the value are doubled to keep the literal intact,
                            // and the DocEntry found opens form type "112".
                            string docEntry =
                                String.Format("SELECT DocEntry FROM ODRF WHERE DocNum = '{0}' AND ObjType = '{1}'",
                                              entryValue.Replace("'", "''"),
                                              ObjectType.GetFromTable(linkedDraft));
                            int draftDocEntry =
                                DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsInteger(docEntry, QueryParsingOptions.None);
                            Connection.SboApplication.OpenForm("112", draftDocEntry);
                        }
                        else if (linkedType != string.Empty)
                        {
                            string formType;
                            // GetLinkedButtonEntry turns the cell value and table code into the
                            // object key and the form type to open; an empty key opens nothing.
                            string linkedObjectEntry = Function.GetLinkedButtonEntry(entryValue, linkedType, out formType);
                            if (linkedObjectEntry != string.Empty && linkedObjectType != string.Empty)
                            {
                                Connection.SboApplication.OpenForm(formType, linkedObjectEntry);
                            }
                        }
                    }
                }
            // Cancels the default link action for every "143" column, even when nothing was
            // opened.
            pVal.BubbleEvent = false;
            }
        }

        /// <summary>
        /// When the clicked row is a group row (index -1), the visible rows below it are walked
        /// until a leaf is found, and that leaf's data-table row is used. Clicking group row 3
        /// whose first leaf is row 4 returns row 4's data index.
        /// </summary>
        private static int CorrectIndexIfNotBeingALeaf(B1Grid grid, B1ItemEvent pVal, int index)
        {
            if (index == -1)
            {
                int row = pVal.Row;
                while (!grid.Rows.IsLeaf(row))
                {
                    row++;
                }
                index = grid.GetDataTableRowIndex(row);
            }
            return index;
        }

        /// <summary>
        /// Copies data from the report into the parent form recorded when the report was opened,
        /// following the ';'-separated SelectDataTarget; nothing happens without a target. In
        /// checkbox mode every ticked row is copied, otherwise the selected rows. The parent form
        /// stays frozen while it is written. On an exception the user sees a message, the parent is
        /// unfrozen and the report stays open.
        /// </summary>
        private static void SelectValueFromSqlReport(B1Form eventForm)
        {
            ConfigurationSqlReport sqlReport = GetSqlReportConfiguration(eventForm.UserDatasources[UserDatasource.UniversalFunctionCode].ValueAsString);
            string targetArguments = sqlReport.SelectDataTarget;
            if (string.IsNullOrEmpty(targetArguments)) return;
            
            string parentFormUid = eventForm.UserDatasources[UserDatasource.ParentFormUid].ValueAsString;
            B1Form targetForm = null;
            try
            {
                targetForm = B1Form.GetForm(parentFormUid);
                targetForm.Freeze();
                B1Grid grid = eventForm.Grids[Grids.View];
                B1DataTable dt = grid.DataTable;
                // Every grid row is visited and mapped to its data-table row, where column 0 holds
                // the tick. A progress message appears on every tenth row, counted against the
                // data table's row count, so 25 rows show messages at 10 and 20.
                if (sqlReport.FirstColumnIsSelectionCheckbox)
                {
                    int i = 1;
                    int rows = dt.Rows.Count;

                    foreach (B1GridRow row in grid.Rows)
                    {
                        if (i % 10 == 0)
                        {
                            Notification.StatusbarWarning(string.Format("{0}... ({1}/{2})",  LRF.Translation.SelectingDataPleaseWait,i,rows));
                        }
                        i++;
                        int selectedIndex = grid.GetDataTableRowIndex(row.GridRowIndex);
                        if (dt.GetValueAsBoolean(0, selectedIndex))
                        {
                            SelectValueFromSqlReportSetdata(targetForm, dt, selectedIndex, false, targetArguments, sqlReport);
                        }
                    }
                    eventForm.Close();
                }
                else
                {
                    B1GridSelectedRows rows = grid.Rows.SelectedRows;
                    int totalRows = rows.Count;
                    if (totalRows > 0)
                    {
                        // A single selected row is copied with multipleRows false, which lets row
                        // modifiers such as FIRST or SELECTED choose the target row. With several
                        // rows, each one goes to the last row of the target matrix, and progress
                        // shows at rows 1, 11, 21 and so on.
                        if (totalRows == 1)
                        {
                            int index = grid.GetDataTableRowIndex(rows.Item(0, BoOrderType.ot_RowOrder));
                            // A selected group row maps to -1 and is skipped, as in the loop
                            // below.
                            if (index != -1)
                            {
                                SelectValueFromSqlReportSetdata(targetForm, dt, index, false, targetArguments, sqlReport);
                            }
                        }
                        else
                        {
                            for (int i = 0; i < totalRows; i++)
                            {
                                if (i % 10 == 0)
                                {
                                    Notification.StatusbarWarning(string.Format("{0}... ({1}/{2})", LRF.Translation.SelectingDataPleaseWait, i+1, totalRows));
                                }
                                int selectedIndex = grid.GetDataTableRowIndex(rows.Item(i, BoOrderType.ot_RowOrder));
                                if (selectedIndex != -1)
                                {
                                    SelectValueFromSqlReportSetdata(targetForm, dt, selectedIndex, true, targetArguments, sqlReport);
                                }
                            }
                        }
                        eventForm.Close();

                    }
                }
                targetForm.UnFreeze();
                Notification.StatusbarClear();
            }
            catch (Exception exc)
            {
                Notification.MessageBox(LRF.Translation.ErrorSelectingData+ ": " + exc.Message);
                if (targetForm != null)
                {
                    targetForm.UnFreeze();
                }
            }
        }

        /// <summary>
        /// Writes one report row into the target form. Targets map to data columns in order,
        /// starting at column 1 instead of 0 when column 0 is the checkbox, and every target, even
        /// an empty one, moves on to the next column. In checkbox mode with targets "A;;B", A takes
        /// column 1, the empty entry skips column 2, and B takes column 3.
        /// </summary>
        private static void SelectValueFromSqlReportSetdata(B1Form targetForm, B1DataTable dt, int selectedIndex,
                                                            bool multipleRows, string targetArguments,
                                                            ConfigurationSqlReport sqlReport)
        {
            string[] targets = targetArguments.Split(';');
            var offset = 0;
            if (sqlReport.FirstColumnIsSelectionCheckbox) offset++;
            // True until the first matrix-column target of this row is written. It decides which
            // matrix row later targets use, and whether forms whose type starts with UDO_ get a
            // new line.
            var goToNext = true;

            foreach (string target in targets)
            {
                if (!string.IsNullOrEmpty(target))
                {
                    string targetItem;
                    string targetColumn;
                    string originalValue;
                    string originalTargetType;
                    string specialModifier;

                    // Splits a target into item id, column id, value type and row modifier.
                    // Targets whose column is "0" take the header-item branch below.
                    DynamicItemData.GetItemColumnAndTypeByKeyword(target, out originalValue,
                                                                  out targetItem, out targetColumn,
                                                                  out originalTargetType,
                                                                  out specialModifier);

                    object value;
                    // The value is read with the type the target asks for: DATE as DateTime,
                    // NUMBER and CURRENCY as double, and anything else as string.
                    switch (originalTargetType)
                    {
                        case "DATE":
                            value = dt.GetValueAsDateTime(offset, selectedIndex);
                            break;
                        case "NUMBER":
                        case "CURRENCY":
                            value = dt.GetValueAsDouble(offset, selectedIndex);
                            break;
                        default:
                            value = dt.GetValueAsString(offset, selectedIndex);
                            break;
                    }
                    try
                    {
                        // An empty value leaves the target untouched and moves on to the next
                        // column.
                        if (string.IsNullOrEmpty(value.ToString()))
                        {
                            offset++;
                            continue;
                        }
                        // An empty item id writes nothing but still moves on to the next column.
                        if (targetItem != string.Empty)
                        {
                            B1Item item = targetForm.Items[targetItem];
                            if (targetColumn != "0")
                            {
                                switch (item.Type)
                                {
                                    case BoFormItemTypes.it_MATRIX:
                                        var matrix = new B1Matrix(item.InnerItem, targetForm);
                                        int row = -1;
                                        // Row modifiers apply only when a single row is copied.
                                        // FIRST is row 1, LAST the last visual row and LAST-1 the
                                        // one before it; SELECTED is the first selected row and
                                        // FOCUSED the row holding the cell focus. When several
                                        // rows are copied, or there is no modifier, the last row
                                        // is used.
                                        if (specialModifier != string.Empty && !multipleRows)
                                        {
                                            switch (specialModifier)
                                            {
                                                case "FIRST":
                                                    row = 1;
                                                    break;
                                                case "LAST":
                                                    row = matrix.VisualRowCount;
                                                    break;
                                                case "LAST-1":
                                                    row = matrix.VisualRowCount - 1;
                                                    break;
                                                case "SELECTED":
                                                    int selectedRow = matrix.GetNextSelectedRow(-1, BoOrderType.ot_RowOrder);
                                                    if (selectedRow != -1)
                                                    {
                                                        row = selectedRow;
                                                    }
                                                    break;
                                                case "FOCUSED":
                                                    B1ColumnCellPosition focused = matrix.GetCellFocus();
                                                    if (focused != null)
                                                    {
                                                        row = focused.RowIndex;
                                                    }
                                                    break;
                                                default:
                                                    int providedRow;
                                                    // A number such as "3" writes to row 3. Text that is
                                                    // neither a keyword nor a number leaves the row at
                                                    // -1, as do SELECTED without a selection and FOCUSED
                                                    // without a focused cell.
                                                    if (Int32.TryParse(specialModifier, out providedRow))
                                                    {
                                                       row = providedRow;
                                                    }
                                                    break;
                                            }

                                        }
                                        else if (row == -1)
                                        {
                                            // The first matrix target writes into the last visual
                                            // row. Later targets of the same report row step back
                                            // one row whenever AutoLineAdded returns true for the
                                            // target, so with 5 rows after the first write, the
                                            // next target writes row 4.
                                            row = matrix.VisualRowCount;
                                            if (!goToNext && AutoLineAdded(targetForm, targetItem))
                                            {
                                                row--;
                                            }
                                        }

                                        // Matrix cells are set as strings: dates as yyyyMMdd, and
                                        // numbers in the invariant culture, so 1234.5 becomes
                                        // "1234.5" whatever the user's locale.
                                        switch (originalTargetType.ToUpperInvariant())
                                        {
                                            case "DATE":
                                                var date = Convert.ToDateTime(value);
                                                matrix.Columns[targetColumn].SetValue(row, date.ToString("yyyyMMdd", CultureInfo.InvariantCulture));
                                                break;
                                            case "NUMBER":
                                            case "CURRENCY":
                                                double number = Convert.ToDouble(value,
                                                                                 CultureInfo.InvariantCulture);
                                                matrix.Columns[targetColumn].SetValue(row,
                                                                                      number.ToString(
                                                                                          CultureInfo.
                                                                                              InvariantCulture));
                                                break;

                                            default:
                                                matrix.Columns[targetColumn].SetValue(row, value.ToString());
                                                break;
                                        }

                                        // On form types starting with UDO_, the first matrix write
                                        // is followed by a new line. Its LineId is one above the
                                        // highest in the data source bound to matrix column 1, so
                                        // LineIds 1, 2 and 3 give 4. GetLineData and SetLineData
                                        // move the new row through that data source so the id can
                                        // be written.
                                        if (goToNext && targetForm.TypeEx.StartsWith("UDO_"))
                                        {
                                            string tableName = matrix.Columns[1].DataBind.TableName;
                                            B1DBDatasource datasource = targetForm.DBDatasources[tableName];
                                            int maxLine =
                                                datasource.Rows.Max(x => x.GetValueAsInteger("LineId"));
                                            matrix.AddRow();
                                            int currentRow = matrix.VisualRowCount;
                                            matrix.GetLineData(currentRow);
                                            datasource.SetValue("LineId", maxLine + 1);
                                            matrix.SetLineData(currentRow);
                                        }

                                        break;
                                    case BoFormItemTypes.it_GRID:
                                        break;
                                }
                                // Cleared after any target with a column, grid items included, so
                                // only the first one can add a UDO line.
                                goToNext = false;
                            }
                            else
                            {
                                // Header items: edit fields take typed values; check boxes and
                                // option buttons change only when the value equals their on or off
                                // value and stay as they are for any other value. Combo boxes
                                // select by value, and pictures get the value as their Picture.
                                switch (item.Type)
                                {
                                    case BoFormItemTypes.it_EDIT:
                                    case BoFormItemTypes.it_EXTEDIT:
                                        var editText = new B1EditText(item.InnerItem, targetForm);
                                        switch (originalTargetType)
                                        {
                                            case "DATE":
                                                editText.ValueAsDateTime = Convert.ToDateTime(value);
                                                break;
                                            case "NUMBER":
                                            case "CURRENCY":
                                                editText.ValueAsDouble = Convert.ToDouble(value);
                                                break;
                                            default:
                                                editText.ValueAsString = value.ToString();
                                                break;
                                        }
                                        break;
                                    case BoFormItemTypes.it_CHECK_BOX:
                                        var checkBox = new B1CheckBox(item.InnerItem, targetForm);
                                        if (value.ToString() == checkBox.ValOn)
                                        {
                                            checkBox.Checked = true;
                                        }
                                        else if (value.ToString() == checkBox.ValOff)
                                        {
                                            checkBox.Checked = false;
                                        }
                                        break;
                                    case BoFormItemTypes.it_OPTION_BUTTON:
                                        var optionButton = new B1OptionBtn(item.InnerItem, targetForm);
                                        if (value.ToString() == optionButton.ValOn)
                                        {
                                            optionButton.Selected = true;
                                        }
                                        else if (value.ToString() == optionButton.ValOff)
                                        {
                                            optionButton.Selected = false;
                                        }
                                        break;
                                    case BoFormItemTypes.it_COMBO_BOX:
                                        var comboBox = new B1ComboBox(item.InnerItem, targetForm);
                                        comboBox.SelectByValue(value.ToString());
                                        break;
                                    case BoFormItemTypes.it_PICTURE:
                                        var pictureBox = new B1PictureBox(item.InnerItem, targetForm);
                                        pictureBox.Picture = value.ToString();
                                        break;
                                }
                            }
                        }
                    }
                    catch (Exception exc)
                    {
                        // A failure on one target is shown to the user, and the loop goes on with
                        // the next target and column.
                        Notification.MessageBox(LRF.Translation.ErrorSelectingData + ": " + exc.Message);
                    }
                    offset++;
                }
                else
                {
                    offset++;
                }
            }
        }

        /// <summary>
        /// Returns true for every form and item except the listed pairs. For those pairs, later
        /// targets of a report row keep writing to the last visual row instead of stepping back one
        /// row.
        /// </summary>
        private static bool AutoLineAdded(B1Form targetForm, string item)
        {
            switch (targetForm.TypeEx)
            {
                case "BOY_ABON_MAIN":
                    if (item == "BOY_46") return false;
                    break;
                case "134":
                    if (item == "107" || item == "178") return false;
                    break;
            }
            return true;
        }

        /// <summary>
        /// Creates the report for a widget, and stores its configuration code in the widget key
        /// UF_CODE when the widget content is saved. Without a stored code, an empty configuration
        /// is used. Widgets are opened with no parent form id.
        /// </summary>
        public override void EventWidget(B1WidgetEvent pVal)
        {
            base.EventWidget(pVal);

            if (pVal.IsWidgetCreated("BOY_41_WID_SQL"))
            {
                // When the active form is modal, or the check fails, the widget is not loaded; a
                // status bar warning is shown and a log entry written.
                if (ModalFormIsActive())
                {
                    string message = LRF.Translation.CouldNotLoadSQLReportWidget;
                    Notification.StatusbarWarning(message);
                    Log.WriteDefaultLogEntry(message);
                    return;
                }

                //Get configuration details
                string ufCode = pVal.GetWidgetKeyValue("UF_CODE");
                Configuration configuration = (!string.IsNullOrEmpty(ufCode))
                                                  ? ConfigurationController.GetConfiguration(ufCode)
                                                  : Configuration.CreateEmptyInstance();
                ConfigurationSqlReport sqlReport = configuration.SqlReport;
                //Creating variables required for presenting data
                string parentFormUid = string.Empty;
                string formTypeSuffix = string.Empty;
                // A non-empty FormTypeSuffix gives its own form type, the base type plus "_" plus
                // the suffix, and so its own saved layout in DesignForm.
                if (!string.IsNullOrEmpty(configuration.SqlReport.FormTypeSuffix))
                {
                    formTypeSuffix = "_" + sqlReport.FormTypeSuffix;
                }
                string sql = sqlReport.Sql;

                // Special keywords are replaced first, then dynamic keywords with values from the
                // active form. The resulting text is what Format stores and Refresh later runs
                // again.
                sql = Module.ReplaceSpecialKeywords(sql, true);

                sql = DynamicItemData.ReplaceDynamicKeywordsWithData(0, B1Form.ActiveForm, sql, string.Empty);
                // Opened with the widget flag set and an empty parent form id; the form is handed
                // back through pVal.B1Form.
                pVal.B1Form = OpenForm(sql, sqlReport.FormTitle, parentFormUid, configuration.Code,
                                       formTypeSuffix, true, sqlReport);
            }
            else if (pVal.IsWidgetContentSaved("BOY_41_WID_SQL"))
            {
                // Saving writes the code from the form back to the widget key; failures are logged
                // and reported in the status bar.
                try
                {
                    pVal.SetWidgetKeyValue("UF_CODE",
                                           pVal.B1Form.UserDatasources[UserDatasource.UniversalFunctionCode].ValueAsString);
                }
                catch (Exception exc)
                {
                    Log.WriteDefaultLogEntry(exc.ToString());
                    Notification.StatusbarWarning("Could not save UF code. SAP Business One threw an exception: " +
                                                  exc.Message);
                }
            }
        }

        /// <summary>
        /// Any error while reading the active form is logged as a warning and counted as modal, so
        /// the widget is not loaded.
        /// </summary>
        private static bool ModalFormIsActive()
        {
            try
            {
                return (B1Form.ActiveForm.Modal);
            }
            catch (Exception exc)
            {
                Log.WriteDefaultLogEntry(
                    "Error checking for modal form in B1 Search (" + exc.Message + ")", LogEntryType.Warning);
                return true;
            }
        }

        /// <summary>
        /// After the base handling, the help request is pointed at the SQL report topic.
        /// </summary>
        public override void ShowHelp(B1Form eventForm, HelpEventArgs e)
        {
            base.ShowHelp(eventForm, e);

            e.TopicId = "SQLReportFunction";
        }
    }
}
