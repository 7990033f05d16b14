/*
 * Hosts a DevExpress dashboard viewer as a dashboard widget whose saved state is a dashboard code
 * plus the user's master filter selections. LoadFromPersistentModel reads the code and checks that
 * the current user may see that dashboard. If so, it loads the Base64 dashboard XML from extended
 * storage into the viewer, forces client-side data processing, reapplies the saved filters and
 * adds a "..." header button that opens the popup menu; if not, it only reveals the permission
 * label. While the widget runs, viewer events keep _dashboardFilters in step with the user's
 * selections and supply connection details and parameter values, and GetPersistentModel writes the
 * code and filters back out.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.Serialization;
using System.Windows.Forms;
using System.IO;
using B1Dashboard.Control;
using B1Dashboard.IXVONIX;
using B1Dashboard.Model;
using DevExpress.DashboardCommon;
using DevExpress.DataAccess.ConnectionParameters;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraBars.Docking2010;
using DevExpress.XtraBars.Docking2010.Views;
using DevExpress.XtraBars.Docking2010.Views.Widget;
using SBO.QuariFen;
using SBO.Logging;
using SBO.UI;
using Shared.Control;
using Shared.View;
using Image = System.Drawing.Image;

namespace B1Dashboard.View.Widgets.DashboardWidget.View
{
    public partial class DashboardWidgetUserControl : UserControl, IWidget
    {
        private PopupMenu _rightClickMenu;

        /// <summary>
        /// Keys into WidgetAdditionalData; saving and loading use the same constants, so renaming
        /// one stops existing saved widgets from finding their data.
        /// </summary>
        public const string DashboardXmlKey = "DashboardToLoadFromExtendedStorage";
        public const string DashboardFilterKey = "DashboardFilter";
        /// <summary>
        /// Dashboard code, used both as the key for the dashboard XML in extended storage and for
        /// lookups through DashboardController; it is null until LoadFromPersistentModel runs or
        /// when the model has no code.
        /// </summary>
        private string _dashboardToLoad;
        /// <summary>
        /// Created only when the dashboard passes the permission check, so it stays null for a
        /// widget showing the permission label.
        /// </summary>
        private CustomHeaderButton _optionButton;
        private BarButtonItem _previewButton;
        private BarButtonItem _parameterButton;
        /// <summary>
        /// Stays null unless the current user passed the super-user check when the menu was built.
        /// </summary>
        private BarButtonItem _editDashboardButton;

        //Dictionary of filters and their values, persisted with the widget and restored when it is loaded
        private readonly Dictionary<string, DashboardFilter> _dashboardFilters = new Dictionary<string, DashboardFilter>();

        /// <summary>
        /// Selections for one dashboard item, serialized as part of a JSON list; values are kept in
        /// separate typed lists so they can be passed straight back to SetMasterFilter.
        /// </summary>
        [DataContract]
        // ReSharper disable once InconsistentNaming
        private class DashboardFilter
        {
            [DataMember]
            public string DashboardItemName { get; set; }

            [DataMember]
            public List<string> StringValues { get; set; }

            [DataMember]
            public List<DateTime> DateTimeValues { get; set; }

            /// <summary>
            /// Starts with empty lists so the event handlers can Clear and Add without null checks.
            /// </summary>
            public DashboardFilter(string dashboardItemName)
            {
                DashboardItemName = dashboardItemName;
                StringValues = new List<string>();
                DateTimeValues = new List<DateTime>();
            }

            /// <summary>
            /// Used for deserialization; it leaves both lists null.
            /// </summary>
            public DashboardFilter()
            {
            }
        }

        public string WidgetIdentifier { get; set; }

        public WidgetType WidgetType => WidgetType.Dashboard;

        public UserControl GetUserControl => this;

        /// <summary>
        /// InitializeComponent creates dashboardViewer, so it must run before the handlers attach,
        /// and the menu is built here so _parameterButton exists before any header button click.
        /// </summary>
        public DashboardWidgetUserControl()
        {
            InitializeComponent();
            SetupRightClickMenu();
            dashboardViewer.ConfigureDataConnection +=
                DashboardViewer_ConfigureDataConnection;
            dashboardViewer.ValidateCustomSqlQuery +=
                DashboardViewerOnValidateCustomSqlQuery;
            dashboardViewer.CustomParameters +=
                DashboardViewerOnCustomParameters;

            dashboardViewer.MasterFilterSet +=
                DashboardViewerOnMasterFilterSet;

            dashboardViewer.MasterFilterCleared +=
               DashboardViewerOnMasterFilterCleared;
        }

        private void DashboardViewerOnMasterFilterSet(object sender, MasterFilterSetEventArgs masterFilterSetEventArgs)
        {
            try
            {
                if (masterFilterSetEventArgs == null)
                    return;
                if (string.IsNullOrWhiteSpace(masterFilterSetEventArgs.DashboardItemName))
                    return;
                if (masterFilterSetEventArgs.SelectedValues == null)
                    return;

                // An item gets its entry on its first selection and reuses it afterwards.
                if (!_dashboardFilters.ContainsKey(masterFilterSetEventArgs.DashboardItemName))
                {
                    _dashboardFilters.Add(masterFilterSetEventArgs.DashboardItemName, new DashboardFilter(masterFilterSetEventArgs.DashboardItemName));
                }
                var dashboardFilter = _dashboardFilters[masterFilterSetEventArgs.DashboardItemName];

                // A new selection replaces the item's previous values rather than merging with
                // them.
                dashboardFilter.StringValues.Clear();
                dashboardFilter.DateTimeValues.Clear();


                var dashboardDataSet = masterFilterSetEventArgs.SelectedValues;
                // Every column of every selected row is flattened into the two lists, and values
                // that are neither string nor DateTime are dropped. For example, a selection
                // holding only numbers leaves both lists empty, and SetDashboardFilters later
                // skips that entry.
                for (int i = 0; i < dashboardDataSet.RowCount; i++)
                {
                    var dashboardDataRow = dashboardDataSet[i];
                    for (int j = 0; j < dashboardDataRow.Length; j++)
                    {
                        var obj = dashboardDataRow[j];
                        if (obj is string)
                        {
                            dashboardFilter.StringValues.Add((string)obj);
                        }
                        else if (obj is DateTime)
                        {
                            dashboardFilter.DateTimeValues.Add((DateTime)obj);
                        }
                    }
                }
            }
            catch (Exception localException)
            {
                Log.WriteDefaultLogEntry("Could not save dashboard filters: " + localException);
            }
        }

        /// <summary>
        /// Any clear event discards the stored filters of every item, not just the one that raised
        /// it.
        /// </summary>
        private void DashboardViewerOnMasterFilterCleared(object sender, MasterFilterClearedEventArgs masterFilterClearedEventArgs)
        {
            try
            {
                _dashboardFilters.Clear();
            }
            catch (Exception localException)
            {
                Log.WriteDefaultLogEntry("Could not clear dashboard filters: " + localException);
            }
        }

        /// <summary>
        /// For each parameter whose name maps to a non-null value through
        /// DashboardParameterController, that value replaces the current one; the others keep their
        /// values.
        /// </summary>
        private void DashboardViewerOnCustomParameters(object sender, CustomParametersEventArgs customParametersEventArgs)
        {
            var dashboardParameterController = new DashboardParameterController();
            foreach (var param in customParametersEventArgs.Parameters)
            {
                var paramValue = dashboardParameterController.GetValueFromKey(param.Name);
                if (paramValue != null)
                {
                    param.Value = paramValue;
                }
            }
        }

        /// <summary>
        /// The filter key is written only when at least one filter exists. For example, two
        /// filtered items produce a JSON list of two DashboardFilter objects, and no filters leave
        /// the key absent, which reads back as null on load.
        /// </summary>
        public WidgetAdditionalData GetPersistentModel()
        {
            var widgetAdditionalData = new WidgetAdditionalData();
            widgetAdditionalData.AddOrUpdate(DashboardXmlKey, _dashboardToLoad);

            if (_dashboardFilters.Count > 0)
            {
                var filterValues = new List<DashboardFilter>();
                foreach (var filter in _dashboardFilters)
                {
                    filterValues.Add(filter.Value);
                }
                var jsonFilter = JsonController.CreateJsonFromObject(filterValues);
                widgetAdditionalData.AddOrUpdate(DashboardFilterKey, jsonFilter);
            }
            return widgetAdditionalData;
        }

        public void LoadFromPersistentModel(WidgetAdditionalData model, Document document)
        {
            // A missing key yields a null code, which is then passed on to the lookup and to
            // extended storage.
            _dashboardToLoad = model.Get(DashboardXmlKey, (string)null);
            var dashboard = DashboardController.Instance.GetByCode(_dashboardToLoad, false);
            if (DashboardController.Instance.IsRelevantForCurrentUser(dashboard))
            {
                LoadDashboardFromDatabase();

                try
                {
                    // If the dashboard failed to load, Dashboard may be null; the exception is
                    // logged and loading continues with the filters.
                    foreach (IDashboardDataSource dashFwDataSource in dashboardViewer.Dashboard.DataSources)
                    {
                        dashFwDataSource.DataProcessingMode = DataProcessingMode.Client;
                    }
                }
                catch (Exception exception)
                {
                    Log.WriteDefaultLogEntry("Error setting DataProcessingMode to client: " + exception);
                }

                // Filters are applied after the dashboard is loaded, since they address its items
                // by name.
                var dashboardFilter = model.Get(DashboardFilterKey, (string)null);
                SetDashboardFilters(dashboardFilter);

                _optionButton = new CustomHeaderButton { Caption = "..." };
                _optionButton.Appearance.ForeColor = Color.Gray;
                document.CustomHeaderButtons.Add(_optionButton);
                // The handler reacts only to _optionButton, because the document can carry other
                // custom buttons.
                document.CustomButtonClick += Document_CustomButtonClick;
            }
            else
            {
                labelYouDoNotHavePermission.Visible = true;
            }
        }

        private void Document_CustomButtonClick(object sender, ButtonEventArgs e)
        {
            if (e.Button == _optionButton)
            {
                // Parameter visibility is recomputed on each opening instead of once at load.
                SetVisibilityOfParameterButton();
                _rightClickMenu.ShowPopup(MousePosition);
            }
        }

        private void SetVisibilityOfParameterButton()
        {
            var visiblel = false;
            // When Dashboard is null, the lifted comparison with a null count is false, so the
            // loop never runs and the parameter item is hidden.
            for (var i = 0; i < dashboardViewer.Dashboard?.Parameters.Count; i++)
            {
                if (dashboardViewer.Dashboard.Parameters[i].Visible)
                {
                    visiblel = true;
                    break;
                }
            }
            _parameterButton.Visibility = visiblel ? BarItemVisibility.Always : BarItemVisibility.Never;
        }

        private void SetDashboardFilters(string dashboardFilters)
        {
            // Null or blank input returns at once and keeps whatever filters are already stored.
            if (string.IsNullOrWhiteSpace(dashboardFilters)) return;
            DashboardFilter df;
            try
            {
                var filters = JsonController.DeserializeObject<List<DashboardFilter>>(dashboardFilters);
                // Existing filters are cleared only after deserialization succeeds. A duplicate
                // item name in the JSON makes Add throw, and the entries added before it are still
                // applied below.
                _dashboardFilters.Clear();
                foreach (var filter in filters)
                {
                    df = new DashboardFilter(filter.DashboardItemName);
                    df.StringValues.AddRange(filter.StringValues);
                    df.DateTimeValues.AddRange(filter.DateTimeValues);
                    _dashboardFilters.Add(filter.DashboardItemName, df);
                }
            }
            catch (Exception localException)
            {
                Log.WriteDefaultLogEntry("Could not load dashboard filters: " + localException);
            }

            try
            {
                foreach (var filter in _dashboardFilters)
                {
                    // String values take precedence: an item with both lists non-empty is filtered
                    // by its strings only.
                    if (filter.Value.StringValues.Count > 0)
                    {
                        dashboardViewer.SetMasterFilter(filter.Key, filter.Value.StringValues);
                    }
                    else if (filter.Value.DateTimeValues.Count > 0)
                    {
                        dashboardViewer.SetMasterFilter(filter.Key, filter.Value.DateTimeValues);
                    }
                }
            }
            catch (Exception localException)
            {
                Log.WriteDefaultLogEntry("Could not set dashboard filters: " + localException);
            }
        }

        /// <summary>
        /// Inner failures while decoding or loading are only logged, whereas failures reading the
        /// store go to the unhandled-exception handler.
        /// </summary>
        private void LoadDashboardFromDatabase()
        {
            try
            {
                var dataStore = new ExtendedDataStore();
                // The dashboard XML is stored as a Base64 string keyed by the dashboard code.
                var xmlBase64 = dataStore.GetData(_dashboardToLoad);

                // A null or empty result is treated as a deleted dashboard and reported to the
                // user.
                if (!string.IsNullOrEmpty(xmlBase64))
                {
                    try
                    {
                        var documentBytes = Convert.FromBase64String(xmlBase64);
                        using (var memory = new MemoryStream(documentBytes))
                        {
                            dashboardViewer.LoadDashboard(memory);
                        }

                        // Printing of items is enabled only after the dashboard has loaded without
                        // error.
                        dashboardViewer.AllowPrintDashboardItems = true;
                    }
                    catch (Exception localException)
                    {
                        Log.WriteDefaultLogEntry("Could not load dashboard: " + localException);
                    }
                }
                else
                {
                    Notification.MessageBox(Translation.CouldNotLoadDashboardAsItHasBeenDeleted);
                }
            }
            catch (Exception exception)
            {
                UnhandledExceptionController.HandleException(exception);
            }
        }

        public void RefreshData()
        {
            dashboardViewer.ReloadData();
        }

        private void DashboardViewerOnValidateCustomSqlQuery(object sender, ValidateDashboardCustomSqlQueryEventArgs validateDashboardCustomSqlQueryEventArgs)
        {
            validateDashboardCustomSqlQueryEventArgs.Valid = true;
        }

        /// <summary>
        /// The dashboard is looked up again by code each time the viewer asks for connection
        /// parameters.
        /// </summary>
        private void DashboardViewer_ConfigureDataConnection(object sender, DashboardConfigureDataConnectionEventArgs e)
        {
            var dashboard = DashboardController.Instance.GetByCode(_dashboardToLoad, false);
            if (dashboard != null)
            {
                var info = DashboardConnectionInformationController.GetDatabaseInformationFromKey(dashboard.DatabaseInformation);
                if (info != null)
                {
                    if (info.UseIntegratedSecurity)
                    {
                        // Integrated security uses Windows authentication with empty user name and
                        // password.
                        e.ConnectionParameters = new MsSqlConnectionParameters(info.Server, info.Database, string.Empty, string.Empty, MsSqlAuthorizationType.Windows);
                        return;
                    }
                    e.ConnectionParameters = new MsSqlConnectionParameters(info.Server, info.Database, info.DatabaseUsername, info.DatabasePassword, MsSqlAuthorizationType.SqlServer);
                    return;
                }
            }
            // This is reached when either the dashboard or its connection information is not
            // found; the event's connection parameters are left as the viewer supplied them.
            Notification.StatusbarError(Translation.B1DashboardCouldNotFindDatabaseConnectionInformation);
            Log.WriteDefaultLogEntry("B1 dashboard - Could not find database connection information: " + _dashboardToLoad);
        }
        #region Right Click Menu

        /// <summary>
        /// The popup menu needs a BarManager bound to this control; Form is set between BeginInit
        /// and EndInit.
        /// </summary>
        private void SetupRightClickMenu()
        {
            BarManager barManager = new DevExpress.XtraBars.BarManager();
            barManager.BeginInit();
            barManager.Form = this;
            barManager.EndInit();

            _rightClickMenu = new PopupMenu { Manager = barManager };

            _previewButton = new BarButtonItem { Caption = Translation.PrintPreview };
            _previewButton.ItemClick += PreviewButton_ItemClick;
            _rightClickMenu.LinksPersistInfo.Add(new LinkPersistInfo(_previewButton));

            _parameterButton = new BarButtonItem { Caption = Translation.Parameters + "..." };
            _parameterButton.ItemClick += ParameterButton_ItemClick;
            _rightClickMenu.LinksPersistInfo.Add(new LinkPersistInfo(_parameterButton));

            // The super-user check runs once at construction, so the edit item's presence is fixed
            // for the life of the widget.
            if (AdditionalSuperUserController.IsCurrentUserB1UPSuperUserAndIsNotBrowserMode())
            {
                _editDashboardButton = new BarButtonItem { Caption = Translation.OpenInDashboardEditor };
                _editDashboardButton.ItemClick += EditDashboardButton_ItemClick;
                _rightClickMenu.LinksPersistInfo.Add(new LinkPersistInfo(_editDashboardButton));
            }
        }

        private void EditDashboardButton_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                DashboardManagementForm.OpenFormAndLaunchEditor(_dashboardToLoad);
            }
            catch (Exception localException)
            {
                // Errors from opening the editor are shown to the user in a message box rather
                // than logged.
                System.Windows.Forms.MessageBox.Show(@"Error opening dashboard editor: " + localException.Message);
            }
        }

        private void PreviewButton_ItemClick(object sender, ItemClickEventArgs e)
        {
            dashboardViewer.ShowPrintPreview();
        }

        private void ParameterButton_ItemClick(object sender, ItemClickEventArgs e)
        {
            dashboardViewer.ShowDashboardParametersForm();
        }
        #endregion
    }
}
