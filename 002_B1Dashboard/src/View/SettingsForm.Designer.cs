using System;
using System.Collections.Generic;
using System.Linq;
using Elderix.Utilities;
using B1Dashboard.Control;
using B1Dashboard.Model;
using B1Dashboard.Properties;
using DevExpress.XtraEditors;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.QuariFen.Model;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using Shared.Control;
using Shared.Model;

using B1Dashboard.IXVONIX;

namespace B1Dashboard.View
{
    [B1FormAttribute("GARRINEX_SETTINGS", B1EventTypes.etItemPressed, B1EventTypes.etClick, B1EventTypes.etComboSelect)]
    public class SettingsForm : ModuleFormAdapterEx
    {
        public const string FormType = "GARRINEX_SETTINGS";

        private readonly List<WidgetAreaView> _widgetAreaTabs;

        struct DataTable
        {
            public const string Data = "DT1";
            
            public struct Columns
            {
                public const string Code = "A";
                public const string Title = "C";
                public const string RefreshRate = "D";
            }
        }

        struct Grid
        {
            public const string Data = "G1";
        }

        struct Button
        {
            public const string Add = "B1";
            public const string Remove = "B2";
            public const string MoveUp = "B3";
            public const string MoveDown = "B4";
        }

        private B1Grid GridData
        {
            get { return Grids[Grid.Data]; }
        }

        private B1DataTable DataTableData
        {
            get { return DataTables[DataTable.Data]; }
        }

        public SettingsForm()
            : base(Translation.SettingsDashboard, SAPbouiCOM.BoFormBorderStyle.fbs_Sizable, width: 800, height: 600)
        {
            Notification.StatusbarWarning(Translation.Loading);

            Module.SaveDashboardLayout();

            DesignForm();

            using (Freeze())
            {
                FormatGrid();

                var controller = new WidgetAreaViewController(UsernameController.GetUsername());
                _widgetAreaTabs = controller.GetAll().OrderBy(x => x.SortOrder).ToList();

                LoadData();
            }

            Notification.StatusbarClear();
        }

        public override void EventItem(B1ItemEvent pVal)
        {
            base.EventItem(pVal);

            pVal.DisableGridColumnSelect(FormType, Grid.Data);

            if (pVal.IsItemPressed(Button.Add))
            {
                AddNewRecord();
            }
            else if (pVal.IsItemPressed("1", SAPbouiCOM.BoFormMode.fm_UPDATE_MODE))
            {
                SaveChanges(pVal);
            }
            else if (pVal.IsItemPressed(Button.Remove))
            {
                RemoveDashboard();
            }
            else if (pVal.IsItemPressed(Button.MoveUp))
            {
                MoveUp();
            }
            else if (pVal.IsItemPressed(Button.MoveDown))
            {
                MoveDown();
            }
            else if (pVal.IsComboSelect(Grid.Data, DataTable.Columns.RefreshRate))
            {
                SetRefreshRate(pVal);
            }
        }

        private void MoveUp()
        {
            MoveUpDown(true);
        }

        private void MoveDown()
        {
            MoveUpDown(false);
        }

        private void SetRefreshRate(B1ItemEvent pVal)
        {
            var index        = GridData.GetDataTableRowIndex(pVal.Row);
            var code         = DataTableData.GetValueAsString(DataTable.Columns.Code, index);
            var refreshrate  = (DashboardRefreshRate) DataTableData.GetValueAsInteger(DataTable.Columns.RefreshRate, index);
            var widgetArea   = _widgetAreaTabs.First(x => x.Code == code);
            widgetArea.RefreshRate = refreshrate;
        }

        private void MoveUpDown(bool moveUp)
        {
            using (Freeze())
            {
                //identify first selected row

                var selectedRows = GridData.Rows.SelectedRows;

                if (selectedRows.Count > 0)
                {
                    int currentIndex = selectedRows.Item(0, SAPbouiCOM.BoOrderType.ot_RowOrder);
                    var code = DataTableData.GetValueAsString(DataTable.Columns.Code, currentIndex);
                    var title = DataTableData.GetValueAsString(DataTable.Columns.Title, currentIndex);
                    var refreshrate = (DashboardRefreshRate) DataTableData.GetValueAsInteger(DataTable.Columns.RefreshRate, currentIndex);

                    if (moveUp)
                        currentIndex--;
                    else
                        currentIndex++;

                    if (currentIndex >= 0 && currentIndex < GridData.Rows.Count)
                    {
                        var widgetArea = _widgetAreaTabs.FirstOrDefault(x => x.Code == code);
                        if (widgetArea != null)
                        {
                            widgetArea.Title = title;
                            widgetArea.RefreshRate = refreshrate;
                            
                            _widgetAreaTabs.Remove(widgetArea);
                            _widgetAreaTabs.Insert(currentIndex, widgetArea);
                        }

                        LoadData();

                        GridData.Columns["RowsHeader"].Click(currentIndex);
                        SwitchToUpdate();
                        return;
                    }
                }
                else
                {
                    Notification.StatusbarError(SboTranslation.NoLineSelected);
                }
            }
        }

        private void AddNewRecord()
        {
            using (Freeze())
            {
                SwitchToUpdate();

                DataTableData.Rows.Add();
                int index = GridData.Rows.Count - 1;
                var uid = Guid.NewGuid().ToString();

                DataTableData.SetValue(DataTable.Columns.Code, index, uid);
                DataTableData.SetValue(DataTable.Columns.RefreshRate, index, 0.ToString());

                _widgetAreaTabs.Add(new WidgetAreaView(uid, string.Empty, UsernameController.GetUsername(), index, string.Empty, DashboardRefreshRate.Disabled, new List<Widget>()));

                GridData.SetCellFocus(index, DataTable.Columns.Title);
            }
        }

        private void RemoveDashboard()
        {
            var selectedRows = GridData.Rows.SelectedRows;
            if (selectedRows.Count > 0)
            {
                if (Notification.Prompt(SboTranslation.AreYouSureYouWantToDeleteTheSelectedLine))
                {
                    using (Freeze())
                    {
                        int index = selectedRows.Item(0, SAPbouiCOM.BoOrderType.ot_RowOrder);
                        var code = DataTableData.GetValueAsString(DataTable.Columns.Code, index);

                        if (!string.IsNullOrEmpty(code))
                        {
                            DataTableData.Rows.Remove(index);

                            var widgetArea = _widgetAreaTabs.FirstOrDefault(x => x.Code == code);
                            if (widgetArea != null)
                            {
                                _widgetAreaTabs.Remove(widgetArea);
                            }

                            SwitchToUpdate();
                        }
                    }
                }
            }
            else
            {
                Notification.StatusbarError(SboTranslation.NoLineSelected);
            }
        }

        private void SaveChanges(B1ItemEvent pVal)
        {
            if (Mode != SAPbouiCOM.BoFormMode.fm_UPDATE_MODE)
                return;

            using (Freeze())
            {
                if(DataTableData.Rows.Any(row => string.IsNullOrEmpty(row.GetValueAsString(DataTable.Columns.Title))))
                {
                    Notification.StatusbarError(Translation.PleaseProvideATitleForAllRows);
                    pVal.BubbleEvent = false;
                    return;
                }

                foreach (var row in DataTableData.Rows)
                {
                    var widgetArea = _widgetAreaTabs.FirstOrDefault(x => x.Code == row.GetValueAsString(DataTable.Columns.Code));
                    if (widgetArea != null)
                    {
                        widgetArea.Title = row.GetValueAsString(DataTable.Columns.Title);
                        widgetArea.RefreshRate = (DashboardRefreshRate) row.GetValueAsInteger(DataTable.Columns.RefreshRate);
                    }
                }

                for (int i = 0; i < _widgetAreaTabs.Count; i++)
                {
                    _widgetAreaTabs[i].SortOrder = i;
                }

                var controller = new WidgetAreaViewController(UsernameController.GetUsername());
                controller.Save(_widgetAreaTabs);

                LoadData();

                Notification.StatusbarWarning(Translation.B1DashboardReloadingDashboards);
                Module.ReloadDashboards();
            }
        }

        private void FormatGrid()
        {
            var code = GridData.EditTextColumns[DataTable.Columns.Code];
            code.TitleObject.Caption = "Code";
            code.Visible = false;

            var title = GridData.EditTextColumns[DataTable.Columns.Title];
            title.TitleObject.Caption = Translation.Title;
            title.TitleObject.Sortable = false;

            var autoRefresh = GridData.ComboBoxColumns[DataTable.Columns.RefreshRate];
            autoRefresh.TitleObject.Caption = Translation.AutoRefresh;
            autoRefresh.DisplayType = SAPbouiCOM.BoComboDisplayType.cdt_Description;
            autoRefresh.ExpandType = SAPbouiCOM.BoExpandType.et_ValueDescription;
            var refresh = new Dictionary<String, string>
                          {
                              { Convert.ToInt32(DashboardRefreshRate.Disabled).ToString(), Translation.Disabled },
                              { Convert.ToInt32(DashboardRefreshRate.EveryFiveMinutes).ToString(), Translation.x5Min },
                              { Convert.ToInt32(DashboardRefreshRate.EveryTenMinutes).ToString(), Translation.x10Min },
                              { Convert.ToInt32(DashboardRefreshRate.EveryFifteenMinutes).ToString(), Translation.x15Min },
                              { Convert.ToInt32(DashboardRefreshRate.EveryThirtyMinutes).ToString(), Translation.x30Min },
                              { Convert.ToInt32(DashboardRefreshRate.EveryHour).ToString(), Translation.x1Hour },
                              { Convert.ToInt32(DashboardRefreshRate.EveryTwoHours).ToString(), Translation.x2Hours },
                              { Convert.ToInt32(DashboardRefreshRate.EveryFourHours).ToString(), Translation.x4Hours },
                              { Convert.ToInt32(DashboardRefreshRate.EverySixHours).ToString(), Translation.x6Hours },
                          };
            autoRefresh.SetValidValues(refresh);
        }

        private void LoadData()
        {
            DataTableData.Rows.Clear();
            DataTableData.Rows.Add(_widgetAreaTabs.Count);
            int index = 0;
            foreach (var dashboard in _widgetAreaTabs)
            {
                DataTableData.SetValue(DataTable.Columns.Code, index, dashboard.Code);
                DataTableData.SetValue(DataTable.Columns.Title, index, dashboard.Title);
                DataTableData.SetValue(DataTable.Columns.RefreshRate, index, dashboard.RefreshRate);
                index++;
            }

            GridData.AutoResizeColumns();
        }

        private void DesignForm()
        {
            if (LoadedFromXml())
                return;

            //B1Data
            {
                var dataTable = DataTables.Add(DataTable.Data);
                dataTable.Columns.Add(DataTable.Columns.Code, SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 254);
                dataTable.Columns.Add(DataTable.Columns.Title, SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 254);
                dataTable.Columns.Add(DataTable.Columns.RefreshRate, SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 254);
            }

            //B1Grid
            var gridData = Grids.Add(Grid.Data, DataTables[DataTable.Data], 680, 520, SAPbouiCOM.BoMatrixSelect.ms_Auto);
            gridData.Move(5, 5);

            //Buttons
            var buttonAdd = Buttons.Add(Button.Add, SboTranslation.Add);
            var buttonMoveUp = Buttons.Add(Button.MoveUp, SboTranslation.MoveUp);
            var buttonMoveDown = Buttons.Add(Button.MoveDown, SboTranslation.MoveDown);
            var buttonRemove = Buttons.Add(Button.Remove, SboTranslation.Remove);

            gridData.PlaceRelatedButtons(buttonAdd, buttonMoveUp, buttonMoveDown, buttonRemove);

            Buttons.AddOk();

            AddSupportForHebrewLanguage();

            SaveToXML();
        }

        public override void ShowHelp(HelpEventArgs e)
        {
            base.ShowHelp(e);
            e.TopicId = "DashboardSettings";
        }
    }
}
