/*
 * Shows every stored dashboard as a row in a grid bound to one data table, and lets the user add,
 * edit, remove, import, export and reset them. The constructor refreshes the dashboard cache,
 * builds or reloads the form layout, then formats and fills the grid while the form is frozen.
 * Removed codes wait in a list until OK is pressed in update mode. SaveChanges then deletes them,
 * upserts every remaining row, refreshes the cache and reloads the grid. A dashboard's layout XML
 * is edited separately on its own STA thread, and its callback writes straight to the extended
 * data store without going through the grid's save.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Elderix.Utilities.Extensions;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.QuariFen.Model;
using SBO.Businesslogic;
using SBO.DataAccess;
using SBO.UI;
using SBO.UI.Dialogs;
using SBO.UI.FormItems;
using SBO.UI.Events;
using Shared.Control;
using Shared.Model;
using Shared.LRF;
using DataRow = SBO.UI.FormItems.B1DataRow;

namespace Shared.View
{
   /// <summary>
   /// Covers the event kinds handled below: item press, validate, double click and combo select
   /// reach EventItem, while right click and menu click reach their own overrides.
   /// </summary>
   [B1Form(FormType, new[]
   {
      B1EventTypes.ET_ITEM_PRESSED,
      B1EventTypes.ET_VALIDATE,
      B1EventTypes.ET_DOUBLE_CLICK,
      B1EventTypes.ET_MENU_CLICK,
      B1EventTypes.ET_RIGHT_CLICK,
      B1EventTypes.ET_COMBO_SELECT
   })]
   public class DashboardManagementForm : ModuleFormAdapterEx
   {
      public const string FormType = "BOY_E7_DBEDIT";
      // Combo key placed last among the connection choices; picking it opens the add-connection
      // form, and the row is set back to "-1" (this database).
      private const string AddDatabaseInformationKey = "-2";
      private B1Grid GridData => Grids[Grid.Data];
      private B1DataTable DataTableData => DataTables[DataTable.Data];
      // Holds codes of removed rows that were already stored; SaveChanges removes each one from
      // both the extended store and the dashboard table.
      private readonly List<string> _deletedDashboardCodes = new List<string>();
      // Stores dashboard layout XML by dashboard code: it is read when the editor opens, written
      // by the editor's callback and cleared for deleted codes on save.
      private readonly ExtendedDataStore _extendedDataStore = new ExtendedDataStore();

      public DashboardManagementForm() : base(Translation.DashboardEditor, BoFormBorderStyle.fbs_Fixed, 800, 600, null)
      {
         DashboardController.Instance.RefreshCache();
         DesignForm();
         // Freeze holds back redraws while columns are formatted and rows are filled, and
         // disposing it ends the freeze.
         using (Freeze())
         {
            FormatGrid();
            LoadData();
         }
      }

      public override void EventItem(B1ItemEvent pVal)
      {
         // The branches are exclusive, so only the first matching condition handles an event.
         base.EventItem(pVal);
         if (pVal.IsItemPressed(Button.Add))
         {
            AddNewRecord();
         }
         else if (pVal.IsItemPressed("1", BoFormMode.fm_UPDATE_MODE, EventState.ES_BEFORE))
         {
            SaveChanges(pVal);
         }
         else if (pVal.IsItemPressed(Button.Edit))
         {
            EditDashboard();
         }
         else if (pVal.IsItemPressed(Button.Remove))
         {
            RemoveDashboard();
         }
         else if (pVal.IsDoubleClick(Grid.Data, "RowsHeader"))
         {
            EditDashboardDoubleClick(pVal);
         }
         else if (pVal.IsItemPressed(Button.RestoreDefaults))
         {
            RestoreDefaults();
         }
         else if (pVal.IsDoubleClick(Grid.Data, DataTable.Columns.Image))
         {
            SelectImage(pVal);
         }
         else if (pVal.IsItemPressed(Button.Export))
         {
            Export();
         }
         else if (pVal.IsItemPressed(Button.Import))
         {
            Import();
         }
         else if (pVal.IsDoubleClick(Grid.Data, EventState.ES_BEFORE) && pVal.ColUID == DataTable.Columns.Users && pVal.Row != -1)
         {
            SelectUsers.OpenForm(this, BoFormItemTypes.it_GRID, pVal.ItemUID, pVal.ColUID, pVal.Row);
         }
         else if (pVal.IsValidate(Grid.Data, DataTable.Columns.DatabaseInformation))
         {
            ValidateDatabaseSelect(pVal);
         }
         else if (pVal.IsComboSelect(Grid.Data, DataTable.Columns.DatabaseInformation))
         {
            HandleDatabaseSelect(pVal);
         }
      }

      // Rejects a HANA connection by cancelling the validate event. A row still on "-1" matches no
      // stored connection, so info is null and the value passes.
      private void ValidateDatabaseSelect(B1ItemEvent pVal)
      {
         if (pVal.Row < 0)
            return;
         // Grid row numbers are turned into data table row indexes before any value is read or
         // written.
         var rowIndex = GridData.GetDataTableRowIndex(pVal.Row);
         var dbInfoKey = DataTableData.GetValueAsString(DataTable.Columns.DatabaseInformation, rowIndex);
         var info = AdditionalDatabaseInformationController.GetDatabaseInformations().FirstOrDefault(x => x.Code == dbInfoKey);

         if (info != null && info.ServerTypeAsEnum == SAPbobsCOM.BoDataServerTypes.dst_HANADB)
         {
            Notification.StatusbarError(Translation.HanaIsNotSupportedByB1DashboardPleaseSelectAMsSqlConnection);
            pVal.BubbleEvent = false;
         }
      }

      // When the "-2" entry is picked, it opens the add-connection form, whose callback rebuilds
      // the combo choices so a newly added connection shows up.
      private void HandleDatabaseSelect(B1ItemEvent pVal)
      {
         if (pVal.Row < 0)
            return;
         var rowIndex = GridData.GetDataTableRowIndex(pVal.Row);
         if (DataTableData.GetValueAsString(DataTable.Columns.DatabaseInformation, rowIndex) == AddDatabaseInformationKey)
         {
            new AdditionalDatabaseInformationForm(() =>
            {
               using (Freeze())
               {
                  SetDatabaseInformationValidValues();
               }
            });
            // Resets the cell straight away so the "-2" entry is not left as the row's value while
            // the add form is open.
            DataTableData.SetValue(DataTable.Columns.DatabaseInformation, rowIndex, "-1");
         }
      }

      // Closes this form after opening the import form; Export leaves it open.
      private void Import()
      {
         new DashboardManagementImportExportForm(true);
         Close();
      }

      private void Export()
      {
         new DashboardManagementImportExportForm(false);
      }

      public override void EventRightClick(B1RightClickEvent pVal)
      {
         base.EventRightClick(pVal);
         // Right click is passed to SelectUsers, which deals with the Users column of the grid.
         SelectUsers.HandleRightClickEvent(pVal, this, FormType, Grid.Data, DataTable.Columns.Users);
      }

      public override void EventMenu(B1MenuEvent pVal)
      {
         base.EventMenu(pVal);
         SelectUsers.HandleMenuEvent(pVal, this, FormType, BoFormItemTypes.it_GRID, Grid.Data, DataTable.Columns.Users);
      }

      // Only gif and png files can be picked. A cancelled dialog gives an empty or blank path, and
      // then nothing changes.
      private void SelectImage(B1ItemEvent pVal)
      {
         Notification.MessageBox(Translation.PleaseSelectTheImage);
         var chosenPath = SBO.UI.Dialogs.OpenFileDialog.ChooseFile(new System.Windows.Forms.OpenFileDialog
         {
            RestoreDirectory = true,
            Multiselect = false,
            Filter = "Image (*.gif, *.png)|*.gif;*.png"
         });

         if (string.IsNullOrWhiteSpace(chosenPath))
            return;

         var rowIndex = GridData.GetDataTableRowIndex(pVal.Row);
         // The full chosen path is stored, because FormatGrid makes the Image column read-only and
         // this double click is the only way to set it.
         DataTableData.SetValue(DataTable.Columns.Image, rowIndex, chosenPath);
         // Entering update mode lets the next OK press run SaveChanges and store the path.
         SwitchToUpdate();
      }

      // Requires OK mode because LoadData at the end clears and refills the grid, which would drop
      // unsaved edits.
      private void RestoreDefaults()
      {
         if (Mode != BoFormMode.fm_OK_MODE)
         {
            Notification.StatusbarError(Translation.PleaseSaveYourChangesFirst);
            return;
         }
         if (!Notification.Prompt(Translation.ThisWillReimportTheDefaultDashboards)) 
            return;

         using (Freeze())
         {
            var dashboardDatabaseController = new Control.DashboardDatabaseController();
            // The second prompt only chooses the overwrite flag; either answer imports the
            // defaults.
            if (SBO.UI.Notification.Prompt(Translation.DoYouWantToOverwriteTheExistingDashboards))
            {
               dashboardDatabaseController.ImportDefaultDashboards(true);
            }
            else
            {
               dashboardDatabaseController.ImportDefaultDashboards(false);
            }
            LoadData();
         }
      }

      private void EditDashboardDoubleClick(B1ItemEvent pVal)
      {
         // A row below 0 is the header, so nothing opens.
         if (pVal.Row < 0)
            return;
         int dataTableRowIndex = GridData.GetDataTableRowIndex(pVal.Row);
         OpenEditorForDataTableRowIndex(dataTableRowIndex);
      }

      private void EditDashboard()
      {
         var selectedRows = GridData.Rows.SelectedRows;
         if (selectedRows.Count == 0)
         {
            Notification.StatusbarError(SboTranslation.NoLineSelected);
            return;
         }
         // Only the first selected row, in row order, is opened.
         int rowId = selectedRows.Item(0, BoOrderType.ot_RowOrder);
         int rowIndex = GridData.GetDataTableRowIndex(rowId);

         OpenEditorForDataTableRowIndex(rowIndex);
      }

      // Opens the external layout designer for one data table row, and is shared by the Edit
      // button, the row-header double click and OpenFormAndLaunchEditor.
      private void OpenEditorForDataTableRowIndex(int dataTableRowIndex)
      {
         var code = DataTableData.GetValueAsString(DataTable.Columns.Code, dataTableRowIndex);
         // Rows added with AddNewRecord have no code until they are saved and reloaded, so they
         // cannot be edited yet.
         if (string.IsNullOrWhiteSpace(code))
         {
            Notification.MessageBox(Translation.PleaseUpdateBeforeYouEdit);
            return;
         }

         var dbInfoKey = DataTableData.GetValueAsString(DataTable.Columns.DatabaseInformation, dataTableRowIndex);
         var dbInfo = Control.DashboardConnectionInformationController.GetDatabaseInformationFromKey(dbInfoKey);

         // An unresolved connection key ends the call without a message.
         if (dbInfo == null)
            return;

         // The XML is read once, before the thread starts; the editor works on this copy.
         var xml       = _extendedDataStore.GetData(code);

         // The designer is a WinForms dialog shown with ShowDialog, so it runs on its own STA
         // thread and blocks that thread instead of this form's event handling.
         var thread = new Thread(() =>
         {
            Notification.StatusbarWarning(Translation.B1DashboardLoadingDesigner);

            // The callback saves the edited XML under the dashboard code and refreshes the cache,
            // whatever mode this form is in.
            var model = new DashboardEditorForm(new DashboardEditorModel(code, xml, dbInfo), m =>
            {
               // Save changes
               _extendedDataStore.AddOrUpdateData(m.Code, m.Xml);
               DashboardController.Instance.RefreshCache();
            });

            Notification.StatusbarWarning(Translation.B1DashboardDesignerLoaded);

            model.ShowDialog();
         });
         thread.SetApartmentState(ApartmentState.STA);
         thread.Start();
      }

      private void RemoveDashboard()
      {
         var selectedRows = GridData.Rows.SelectedRows;
         if (selectedRows.Count == 0)
         {
            Notification.StatusbarError(SboTranslation.NoLineSelected);
            return;
         }

         // Only the first selected row is removed, after confirmation.
         if (!Notification.Prompt(SboTranslation.AreYouSureYouWantToDeleteTheSelectedLine))
            return;

         using (Freeze())
         {
            var rowId = GridData.GetDataTableRowIndex(selectedRows.Item(0, BoOrderType.ot_RowOrder));
            var code  = DataTableData.GetValueAsString(DataTable.Columns.Code, rowId);
            // A row that was never saved has no code, so it simply leaves the grid and nothing is
            // queued for deletion.
            if (!string.IsNullOrEmpty(code))
            {
               _deletedDashboardCodes.Add(code);
            }

            DataTableData.Rows.Remove(rowId);
            // The removal is written only when OK is pressed in update mode.
            SwitchToUpdate();
         }
      }

      private void SaveChanges(B1ItemEvent pVal)
      {
         // The event is already filtered on update mode; this check guards direct calls.
         if (Mode != BoFormMode.fm_UPDATE_MODE)
            return;

         using (Freeze())
         {
            // Every row needs a title; a single empty one cancels the whole save and leaves the
            // form in update mode.
            if (DataTableData.Rows.Any(row => string.IsNullOrEmpty(row.GetValueAsString(DataTable.Columns.Title))))
            {
               Notification.StatusbarError(Translation.PleaseProvideATitleForAllRows);
               pVal.BubbleEvent = false;
               return;
            }

            var dashboardDatabaseController = new Control.DashboardDatabaseController();
            // Deletions run before the upserts, and each one clears both the stored XML and the
            // table record for that code.
            foreach (var dashboardCode in _deletedDashboardCodes)
            {
               _extendedDataStore.RemoveData(dashboardCode);
               dashboardDatabaseController.Remove(dashboardCode);
            }

            foreach (DataRow row in DataTableData.Rows)
            {
               var active                 = row.GetValueAsBoolean(DataTable.Columns.Active);
               var code                   = row.GetValueAsString(DataTable.Columns.Code);
               var title                  = row.GetValueAsString(DataTable.Columns.Title);
               var imagePath              = row.GetValueAsString(DataTable.Columns.Image);
               var users                  = row.GetValueAsString(DataTable.Columns.Users);
               // The cell holds the integer text written by LoadData or AddNewRecord, and is cast
               // back to the enum here.
               var userSetting            = (UserSetting)row.GetValueAsInteger(DataTable.Columns.UserSetting);
               var databaseInformationKey = row.GetValueAsString(DataTable.Columns.DatabaseInformation);
               dashboardDatabaseController.AddOrUpdate(new DatabaseDashboard(code, 
                  active, 
                  title, 
                  imagePath, 
                  users, 
                  userSetting, 
                  databaseInformationKey), UserTableAddOption.AddOrUpdate);
            }

            // The reload gives newly saved rows the codes they need before the editor can be
            // opened for them.
            DashboardController.Instance.RefreshCache();
            LoadData();
         }
      }

      private void AddNewRecord()
      {
         using (Freeze())
         {
            // Update mode is set first so the new row is written by the next OK press.
            SwitchToUpdate();
            DataTableData.Rows.Add(1);
            // The new row is taken to be the grid's last row; with 3 existing rows it gets index
            // 3.
            var rowIndex = GridData.Rows.Count - 1;
            // A new row starts on "-1" (this database) with the Include user setting, and focus
            // moves to its title.
            DataTableData.SetValue(DataTable.Columns.DatabaseInformation, rowIndex, "-1");
            DataTableData.SetValue(DataTable.Columns.UserSetting, rowIndex, Convert.ToInt32(UserSetting.Include).ToString());
            GridData.SetCellFocus(rowIndex, DataTable.Columns.Title);
         }
      }

      private void FormatGrid()
      {
         GridData.CheckBoxColumns[DataTable.Columns.Active].TitleObject.Caption = SboTranslation.Active;

         var codeColumn        = GridData.EditTextColumns[DataTable.Columns.Code];
         codeColumn.TitleObject.Caption = "Code";
         // The Code column stays in the table but is hidden, because save, edit, remove and code
         // lookup read it.
         codeColumn.Visible     = false;
         GridData.EditTextColumns[DataTable.Columns.Title].TitleObject.Caption = Translation.Title;

         var imagePathColumn = GridData.EditTextColumns[DataTable.Columns.Image];
         imagePathColumn.TitleObject.Caption = Translation.Image;
         // Not editable, so an image can only be set with the double-click file picker.
         imagePathColumn.Editable          = false;

         GridData.EditTextColumns[DataTable.Columns.Users].TitleObject.Caption = SboTranslation.Users;

         var userSettingColumn = GridData.ComboBoxColumns[DataTable.Columns.UserSetting];
         userSettingColumn.TitleObject.Caption = Translation.UserSettings;

         userSettingColumn.DisplayType = BoComboDisplayType.cdt_Description;
         userSettingColumn.ExpandType  = BoExpandType.et_ValueDescription;
         // The keys are the text of the integer UserSetting values that LoadData and AddNewRecord
         // write into the column.
         var validValues = new Dictionary<string, string>
         {
            { "0", Translation.IncludeUsers },
            { "1", Translation.ExcludeUsers },
         };
         userSettingColumn.SetValidValues(validValues);

         GridData.ComboBoxColumns[DataTable.Columns.DatabaseInformation].TitleObject.Caption = Translation.ConnectionInformation;
         SetDatabaseInformationValidValues();
      }

      // Builds the connection choices: "-1" (this database) first, then each stored connection
      // keyed by its code, then the "-2" add-new entry last. It runs from FormatGrid and again
      // after a connection is added.
      private void SetDatabaseInformationValidValues()
      {
         var infoColumn = GridData.ComboBoxColumns[DataTable.Columns.DatabaseInformation];
         Dictionary<string, string> infoValidValues =
            Control.AdditionalDatabaseInformationController.GetDatabaseInformations().ToDictionary(x => x.Code, x => x.Name);
         infoValidValues.AddFixedValidValueInFront(new KeyValuePair<string, string>("-1", Translation.ThisDatabase));
         infoValidValues.Add(AddDatabaseInformationKey, Translation.AddNewWithDash);

         infoColumn.SetValidValues(infoValidValues, true);
         infoColumn.DisplayType = BoComboDisplayType.cdt_Description;
         infoColumn.ExpandType  = BoExpandType.et_DescriptionOnly;
      }

      // Clears the table and fills it with one row per stored dashboard, sorted by title, so any
      // unsaved grid edits are replaced.
      private void LoadData()
      {
         var controller = new Control.DashboardDatabaseController();
         var dashboards = controller.GetAll().OrderBy(x => x.Title).ToList();

         DataTableData.Rows.Clear();
         // All rows are added in one call before their values are set, so indexes 0 to count-1
         // exist in the loop.
         DataTableData.Rows.Add(dashboards.Count);

         var rowIndex = 0;
         foreach (var dashboard in dashboards)
         {
            DataTableData.SetValue(DataTable.Columns.Active, rowIndex, dashboard.Active);
            DataTableData.SetValue(DataTable.Columns.Code, rowIndex, dashboard.Code);
            DataTableData.SetValue(DataTable.Columns.Title, rowIndex, dashboard.Title);
            DataTableData.SetValue(DataTable.Columns.Image, rowIndex, dashboard.ImagePath);
            DataTableData.SetValue(DataTable.Columns.Users, rowIndex, dashboard.Users);
            // Written as integer text to match the combo keys set in FormatGrid.
            DataTableData.SetValue(DataTable.Columns.UserSetting, rowIndex, ((int)dashboard.UserSetting).ToString());
            DataTableData.SetValue(DataTable.Columns.DatabaseInformation, rowIndex, dashboard.DatabaseInformation);
            rowIndex++;
         }

         GridData.AutoResizeColumns();
      }

      // If the form comes from its saved XML layout, the data table, grid and buttons already
      // exist, so nothing is built; otherwise they are created and then saved as XML for the next
      // load.
      private void DesignForm()
      {
         if (LoadedFromXml())
            return;

         var ds = DataTables.Add(DataTable.Data);
         // Active and UserSetting hold one character each; the other text columns allow 254.
         ds.Columns.Add(DataTable.Columns.Active,              BoFieldsType.ft_AlphaNumeric, 1);
         ds.Columns.Add(DataTable.Columns.Code,                BoFieldsType.ft_AlphaNumeric, 254);
         ds.Columns.Add(DataTable.Columns.Title,               BoFieldsType.ft_AlphaNumeric, 254);
         ds.Columns.Add(DataTable.Columns.DatabaseInformation, BoFieldsType.ft_AlphaNumeric, 254);
         ds.Columns.Add(DataTable.Columns.Users,               BoFieldsType.ft_AlphaNumeric, 254);
         ds.Columns.Add(DataTable.Columns.UserSetting,         BoFieldsType.ft_AlphaNumeric, 1);
         ds.Columns.Add(DataTable.Columns.Image,               BoFieldsType.ft_AlphaNumeric, 254);

         var dataGrid = Grids.Add(Grid.Data, ds, 680, 520, BoMatrixSelect.ms_Auto);
         dataGrid.Move(5, 5);
         var addButton    = Buttons.Add(Button.Add, SboTranslation.Add);
         var editButton   = Buttons.Add(Button.Edit, Translation.Edit);
         var removeButton = Buttons.Add(Button.Remove, SboTranslation.Remove);
         dataGrid.PlaceRelatedButtons(addButton, editButton, removeButton);

         Buttons.AddOk();
         var exportButton  = Buttons.AddBottomRight(Button.Export, SboTranslation.Export);
         var importButton  = Buttons.Add(Button.Import, SboTranslation.Import);
         var restoreButton = Buttons.Add(Button.RestoreDefaults, Translation.RestoreDefaultDashboards, 200);
         importButton.PlaceLeftTo(exportButton);
         restoreButton.PlaceLeftTo(importButton);
         AddSupportForHebrewLanguage();
         SaveToXML();
      }

      // Reuses an open instance of this form if there is one, otherwise creates one, which loads
      // the grid, then opens the editor for the row with the given code.
      public static void OpenFormAndLaunchEditor(string dashboardCodeToLoad)
      {
         var classForm = GetFirstFormOfType(FormType);
         var form      = classForm != null ? GetFormInstance<DashboardManagementForm>(classForm.UniqueID) : new DashboardManagementForm();
         var rowIndex  = form.GetDataTableRowIndexFromCode(dashboardCodeToLoad);
         if (rowIndex != null)
         {
            form.OpenEditorForDataTableRowIndex(rowIndex.Value);
         }
         else
         {
            Notification.StatusbarError($"Dashboard with code: {dashboardCodeToLoad} was not found");
         }
      }

      private int? GetDataTableRowIndexFromCode(string code)
      {
         // Returns null when no row has the code, and the caller shows an error then.
         return DataTableData.Rows.FirstOrDefault(x => x.GetValueAsString(DataTable.Columns.Code) == code)?.RowIndex;
      }

      public override void ShowHelp(SBO.QuariFen.Model.HelpEventArgs e)
      {
         base.ShowHelp(e);
         // Set after the base call so this help topic replaces any set there.
         e.TopicId = "DashboardWidget";
      }

      // Item UIDs for the buttons added in DesignForm and matched in EventItem.
      private struct Button
      {
         public const string Add             = "B2";
         public const string Remove          = "B3";
         public const string Edit            = "B4";
         public const string RestoreDefaults = "B5";
         public const string Import          = "B6";
         public const string Export          = "B7";
      }

      private struct Grid
      {
         public const string Data = "G1";
      }

      private struct DataTable
      {
         public const string Data = "DT1";

         /// <summary>
         /// The same UIDs name the data table columns and the grid columns bound to them.
         /// </summary>
         public struct Columns
         {
            public const string Code                = "A";
            public const string Title               = "C";
            public const string Image               = "D";
            public const string Users               = "E";
            public const string UserSetting         = "F";
            public const string DatabaseInformation = "G";
            public const string Active              = "H";
         }
      }
   }
}
