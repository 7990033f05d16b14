/*
 * Runs the plugin administration form for a SAP Business One company. A grid lists every plugin
 * returned by VelreVikDatabaseController.GetAllPlugins and marks the ones the company has active.
 * For each plugin it also shows a license status, its users and a user setting. OpenForm checks
 * both database connections, then builds or loads the form, fills its data table through
 * LoadAvaliablePlugins and formats the grid. EventItem sends button presses and grid clicks to the
 * handlers, and most of them act on the first selected grid row, then reload the table. Pressing
 * the form's update button writes the active rows back through UpdateCompanyPlugins. Clicking a
 * row header switches the pane level so that the demo-activation button or the license-assignment
 * button appears.
 */
using System.Diagnostics;
using SBO.QuariFen;
using SBO.QuariFen.Control;
using SBO.QuariFen.View;
using SBO.UI.FormItems;
using System.Collections.Generic;
using System.Linq;
using Config.Controller;
using Config.Controller.Plugin;
using Config.Model;
using SBO.Enviroment;
using SBO.UI;
using SBO.UI.Dialogs;
using SBO.UI.Events;
using SBO.QuariFen.LRF;
using SBO.Businesslogic;
using Shared.Model;
using Forms = System.Windows.Forms;
using SAPbouiCOM;
using B1Form = SBO.UI.B1Form;

namespace Config.View
{
    /// <summary>
    /// Keeps no fields of its own. All working state lives on the B1 form passed to each handler:
    /// its data table, its grid and its pane level.
    /// </summary>
    public class PluginForm : ModuleFormAdapter
    {
        /// <summary>
        /// This form type filters events in EventItem and is passed to the grid column-select
        /// helper. It is also the key under which DesignForm saves the layout to XML and loads it
        /// back.
        /// </summary>
        public const string FormType = "BOY_B1UP_PLUGIN";

        #region Inner classes

        /// <summary>
        /// Item UIDs of the buttons. They must equal the UIDs given in DesignForm, because
        /// EventItem matches presses only by these strings, including on a form loaded from saved
        /// XML.
        /// </summary>
        private struct Button
        {
            public const string RegisterPlugin = "BOY_04";
            public const string RemovePlugin = "BOY_05";
            public const string MoreInformation = "BOY_06";
            public const string ActivateDemo = "BOY_07";
            public const string UserAdministration = "BOY_08";
            public const string OpenPluginFolder = "BOY_10";
        }

        /// <summary>
        /// Pane levels that carry the two license buttons. Pane 0 is the normal view, where neither
        /// button shows. SetPaneLevel picks one of these levels from the selected row's license
        /// status.
        /// </summary>
        private struct PaneLevel
        {
            public const int ActivateDemo = 1;
            public const int UserAdministration = 2;
        }

        /// <summary>
        /// UIDs of the form's single data table and its columns. The grid is bound to this table,
        /// so the same column UIDs address the grid columns in FormatGrid and EventItem.
        /// </summary>
        private struct DataTable
        {
            public struct AvailablePlugins
            {
                public const string Uid = "BOY_01";

                public struct Column
                {
                    public const string Identifier = "BOY_01a";
                    public const string Active = "BOY_01b";
                    public const string Name= "BOY_01c";
                    public const string Description = "BOY_01d";
                    public const string PartnerName = "BOY_01e";
                    public const string Version = "BOY_01f";
                    public const string MoreInformation = "BOY_01g";
                    public const string LicenseInformation = "BOY_01h";
                    public const string Users = "BOY_01i";
                    public const string UserSetting = "BOY_01j";
                    public const string Is64BitAddon = "BOY_01k";
                }
            }
        }

        private struct StaticText
        {
            public const string AvailablePlugins = "BOY_03";
            public const string SelectARowToChangeLicenseInformation = "BOY_09";
        }

        private struct Grid
        {
            public const string AvailablePlugins = "BOY_02";
        }

        /// <summary>
        /// Integer codes written into the LicenseInformation column. FormatGrid registers the same
        /// numbers, as strings, as combo keys, so each stored code displays as its translated
        /// description.
        /// </summary>
        private enum LicenseStatus
        {
            LicenseValid = 1,
            ThisModuleIsNotActiveForYourCurrentLicense = 2,
            CurrentUserIsNotAssignedALicense = 3,
            DemoExpiredPleaseContactYourPartner = 4
        }

        #endregion
        
        #region Constructor

        public PluginForm(AddonData addonData) : base(addonData)
        {
            DefinedFormType = FormType;
        }

        #endregion

        #region Eventhandlers

        /// <summary>
        /// The base handler runs first and the grid column-select helper runs for every event; only
        /// events from this form type go further. Each branch handles one trigger and returns. The
        /// last chain only passes a double click, after the action, on a Users cell of a real row.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            pVal.DisableGridColumnSelect(FormType, Grid.AvailablePlugins);

            if (pVal.FormTypeEx != FormType)
                return;

            if (pVal.IsItemPressed(Button.RegisterPlugin))
            {
                RegisterPlugin(eventForm);
                return;
            }

            if (pVal.IsItemPressed(Button.OpenPluginFolder))
            {
                OpenPluginFolder();
                return;
            }

            if (pVal.IsItemPressed(Button.RemovePlugin))
            {
                RemovePlugin(eventForm);
                return;
            }

            if (pVal.IsItemPressed(Button.MoreInformation))
            {
                MoreInformation(eventForm);
                return;
            }

            // Item "1" is the form's standard OK/Update button. Acting after the action in update
            // mode saves the plugin list only once the platform has accepted the press.
            if (pVal.IsItemPressed("1", BoFormMode.fm_UPDATE_MODE, EventState.ebeAfterAction))
            {
                UpdateCompanyPlugins(eventForm);
                return;
            }

            // A click on the grid's row header selects that row, so the pane is switched to fit
            // the selected row's license status.
            if (pVal.IsClick(Grid.AvailablePlugins, "RowsHeader"))
            {
                SetPaneLevel(eventForm);
                return;
            }

            if (pVal.IsItemPressed(Button.ActivateDemo))
            {
                ActivateDemo(eventForm);
                return;    
            }

            if (pVal.IsItemPressed(Button.UserAdministration))
            {
                OpenUserAdministration(eventForm);
                return;                
            }

            if (!pVal.IsDoubleClick(Grid.AvailablePlugins, EventState.ebeAfterAction))
                return;

            if (pVal.ColUID != DataTable.AvailablePlugins.Column.Users)
                return;

            // Row -1 is the column title row, which has no Users cell to edit.
            if (pVal.Row == -1)
                return;

            // The user selection form gets the form, the grid item type, the grid UID, the column
            // and the row of the double-clicked cell.
            Shared.SelectUsers.OpenForm(eventForm, BoFormItemTypes.it_GRID, pVal.ItemUID, pVal.ColUID, pVal.Row);
        }

        /// <summary>
        /// Process.Start on a folder path opens the folder in the shell. Any failure, for example a
        /// missing folder, becomes a status bar error carrying the exception text instead of
        /// leaving the event handler.
        /// </summary>
        private void OpenPluginFolder()
        {
            try
            {
                Process.Start(Addon.AddonData.GetUserFolder());
            }
            catch (System.Exception e)
            {
                Notification.StatusbarError("Could not open plugin folder " + e);
            }
        }

        /// <summary>
        /// Only the first selected row counts. Its hidden Identifier value is the key passed to
        /// LicenseForm, and with no selection only a status bar error is shown.
        /// </summary>
        private static void OpenUserAdministration(B1Form eventForm)
        {
            var row = eventForm.Grids[Grid.AvailablePlugins].Rows.SelectedRows.FirstOrDefault();

            if (row != null)
            {
                LicenseForm.OpenForm(row.GetValueAsString(DataTable.AvailablePlugins.Column.Identifier));
                return;
            }

            Notification.StatusbarError(SboTranslation.NoLineSelected);
        }

        /// <summary>
        /// After a confirmation prompt, this asks LicenseChecker to start a demo for the selected
        /// plugin. The parent license key is built from the installation id, the text "_BOY_" and
        /// the system id. Each failure result is reported in a message box. On success the table is
        /// reloaded to show the new status, the form enters update mode and the license form opens
        /// for assigning users.
        /// </summary>
        private void ActivateDemo(B1Form eventForm)
        {
            if (Notification.Prompt(LRF.Translation.AreYouSureYouWishToActivateYour20DayDemo))
            {
                // Stays "UNKNOWN" until a row has been read, so the catch message still names
                // something if a failure happens before that.
                var identifier = "UNKNOWN";
                try
                {
                    var row = eventForm.Grids[Grid.AvailablePlugins].Rows.SelectedRows.FirstOrDefault();

                    if (row != null)
                    {
                        identifier = row.GetValueAsString(DataTable.AvailablePlugins.Column.Identifier);
                        var parentLicense = Addon.CurrentInstallationId + "_BOY_" + Addon.CurrentSystemId;
                        switch (LicenseChecker.ActivateComponentDemo(AddonData.ProductIdentifier, parentLicense, identifier))
                        {
                            case DemoActivationResult.ErrorActivatingLicense:
                                Notification.MessageBox(string.Format("{0} ({1}). {2}", LRF.Translation.CouldNotActivateLicense, LRF.Translation.UnknownReason, LRF.Translation.SeeEventLogForDetailedError));
                                break;
                            case DemoActivationResult.UnknownComponent:
                                Notification.MessageBox(string.Format("{0} ({1}). {2}", LRF.Translation.CouldNotActivateLicense, LRF.Translation.UnknownComponent, LRF.Translation.SeeEventLogForDetailedError));
                                break;
                            case DemoActivationResult.Success:
                                // Pane 0 hides both license buttons. The reload shows the changed
                                // license status. SwitchToUpdate lets the update-button branch of
                                // EventItem run UpdateCompanyPlugins when the user presses it.
                                eventForm.PaneLevel = 0;
                                LoadAvaliablePlugins(eventForm);
                                eventForm.SwitchToUpdate();
                                LicenseForm.OpenForm(identifier);
                                Notification.MessageBox(LRF.Translation.DemoActivatedPleaseUpdateAndAssignUsers);
                                break;
                            case DemoActivationResult.ComponentAllreadyLicensed:
                                Notification.MessageBox(string.Format("{0} ({1})", LRF.Translation.CouldNotActivateLicense, LRF.Translation.ComponentAllreadyHaveALicense));
                                break;
                            case DemoActivationResult.NoParentLicenseFound:
                                Notification.MessageBox(string.Format("{0} ({1})", LRF.Translation.CouldNotActivateLicense, LRF.Translation.NoParentLicenseFound));
                                break;
                            default:
                                // An unexpected result throws inside the try block, so it lands in
                                // the catch below and is shown as a message box.
                                throw new System.ArgumentOutOfRangeException();
                        }
                        // Returning here keeps the no-selection error below for the case where no
                        // row is selected.
                        return;
                    }
                    Notification.StatusbarError(SboTranslation.NoLineSelected);
                }
                catch (System.Exception ex)
                {
                    Notification.MessageBox("Error activating plugin-demo for plugin (Please check your internet connection) " + identifier + ". (" + ex.Message + ")");
                }
            }

        }

        /// <summary>
        /// Status 2 (module not active) switches to pane 1 with the Activate demo button; status 3
        /// (no user license) switches to pane 2 with the Assign license button. For example, a
        /// component whose license status is Demo gets 3 from GetStatusForLicense, so selecting its
        /// row shows pane 2. Any other status, or no selected row, leaves the current pane level as
        /// it is.
        /// </summary>
        private static void SetPaneLevel(B1Form eventForm)
        {
            var row = eventForm.Grids[Grid.AvailablePlugins].Rows.SelectedRows.FirstOrDefault();

            if (row != null)
            {
                switch ((LicenseStatus)row.GetValueAsInteger(DataTable.AvailablePlugins.Column.LicenseInformation))
                {
                    case LicenseStatus.ThisModuleIsNotActiveForYourCurrentLicense:
                        eventForm.PaneLevel = PaneLevel.ActivateDemo;
                        break;
                    case LicenseStatus.CurrentUserIsNotAssignedALicense:
                        eventForm.PaneLevel = PaneLevel.UserAdministration;
                        break;
                    default:
                        return;
                }
            }
        }

        /// <summary>
        /// Reads the MoreInformation value of the first selected row and hands it to
        /// ExternalLauncher. FormatGrid hides that column, but it stays in the data table for this
        /// lookup.
        /// </summary>
        private void MoreInformation(B1Form eventForm)
        {
            var row = eventForm.Grids[Grid.AvailablePlugins].Rows.SelectedRows.FirstOrDefault();

            if (row != null)
            {
                ExternalLauncher.Run(row.GetValueAsString(DataTable.AvailablePlugins.Column.MoreInformation));
                return;
            }

            Notification.StatusbarError(SboTranslation.NoLineSelected);
        }

        /// <summary>
        /// Rebuilds the company's plugin list from the data table. Every row with Active checked
        /// becomes a CompanyPlugin carrying its identifier, users and user setting, with Code and
        /// Name left empty. Unchecked rows are left out, so unticking a plugin drops it from the
        /// list handed to CompanyController.UpdatePlugins. A status bar warning then asks for a
        /// restart.
        /// </summary>
        private void UpdateCompanyPlugins(B1Form eventForm)
        {
            var table = eventForm.DataTables[DataTable.AvailablePlugins.Uid];
            var companyPlugins = new List<CompanyPlugin>();

            foreach (var row in table.Rows)
            {
                if (!row.GetValueAsBoolean(DataTable.AvailablePlugins.Column.Active))
                    continue;

                var identifier = row.GetValueAsString(DataTable.AvailablePlugins.Column.Identifier);
                var users = row.GetValueAsString(DataTable.AvailablePlugins.Column.Users);
                // The column stores the combo key "0" or "1" set up in FormatGrid. It is read as
                // an integer and cast to UserSetting.
                var userSettings = (UserSetting)row.GetValueAsInteger(DataTable.AvailablePlugins.Column.UserSetting);
                companyPlugins.Add(new CompanyPlugin(string.Empty, string.Empty, identifier, users, userSettings));
            }
            
            Config.Controller.Plugin.CompanyController.UpdatePlugins(companyPlugins);
            Notification.StatusbarWarning(string.Format(LRF.Translation.PleaseRestartForTheChangesToTakeAffect, AddonData.AddonHumanName));
                }

        /// <summary>
        /// Asks for confirmation, then removes the selected plugin from the plugin database. The
        /// table is reloaded so that UpdateCompanyPlugins rebuilds the company list from rows read
        /// after the removal. The final reload refreshes the grid from the stored company plugins.
        /// With no selection, only a status bar error is shown.
        /// </summary>
        private void RemovePlugin(B1Form eventForm)
        {
            var row = eventForm.Grids[Grid.AvailablePlugins].Rows.SelectedRows.FirstOrDefault();

            if (row != null)
            {
                if (Notification.Prompt(LRF.Translation.AreYouSurYouWantToRemoveThePluginFromTheDatabase))
                {
                    VelreVikDatabaseController.RemovePlugin(row.GetValueAsString(DataTable.AvailablePlugins.Column.Identifier));
                    LoadAvaliablePlugins(eventForm);
                    Notification.StatusbarSuccess(LRF.Translation.PluginRemovedFromDatabase);
                    UpdateCompanyPlugins(eventForm);
                    LoadAvaliablePlugins(eventForm);
                }

                return;
            }

            Notification.StatusbarError(SboTranslation.NoLineSelected);
        }

        /// <summary>
        /// Offers a file dialog filtered to DLLs. An empty or null path means no file was chosen
        /// and nothing happens. Otherwise the file is registered and the table is reloaded to list
        /// it.
        /// </summary>
        private void RegisterPlugin(B1Form eventForm)
        {
            var selectedFile = OpenFileDialog.ChooseFile(CommonDialogFilterTypes.DynamicLinkLibraries);

            if (!string.IsNullOrEmpty(selectedFile))
            {
                RegistrationAndUploadController.RegisterPlugin(selectedFile);
                LoadAvaliablePlugins(eventForm);
            }
        }
        
        #endregion

        #region Form functionality

        /// <summary>
        /// Opens the form only when both connections work. If the SQL database information cannot
        /// connect, the user may open the credentials form. Otherwise VELREVIK's connection is
        /// tested. Title, data and grid formatting are applied inside one outer freeze, and the
        /// nested freezes in the helpers sit within it.
        /// </summary>
        public static void OpenForm()
        {
            var databaseInformation = DatabaseInformationController.CanConnect(DatabaseInformationController.GetDatabaseInformation());

            if (!databaseInformation.CanConnect)
            {
                if (Notification.Prompt(string.Format(LRF.Translation.ToUseThePluginSystemB1UPNeedsAccessToTheSQLDatabaseTheUserShouldHaveReadWriteAndCreateDatabasePermissionsSupplyCredentialsNow)))
                    DatabaseInformationInternalForm.OpenForm();
            }

            else
            {
                if (VELREVIK.Control.DatabaseController.CanConnectToDatabase(VelreVikDatabaseController.GetConnection(), true))
                {
                    var form = DesignForm();
                                   
                    using (form.Freeze())
                    {
                        form.AddEnviromentInformationToTitle();
                        LoadAvaliablePlugins(form);
                        FormatGrid(form);
                    }
                }
                else 
                {
                    Notification.StatusbarError("Could not connect to VELREVIK");
                }
            }
        }
            
        

        /// <summary>
        /// Refills the data table from scratch. Rows are cleared and one row is added per available
        /// plugin before any value is written, because SetValue addresses rows by index. For
        /// example, with three plugins and a company entry only for the second, rows 0 to 2 are
        /// filled and only row 1 is marked Active with its stored users and setting.
        /// </summary>
        private static void LoadAvaliablePlugins(B1Form f)
        {
            using (f.Freeze())
            {
                var avaliablePlugins = VelreVikDatabaseController.GetAllPlugins();
                var table = f.DataTables[DataTable.AvailablePlugins.Uid];
                table.Rows.Clear();
                table.Rows.Add(avaliablePlugins.Count);
                var licensedPlugins = CompanyController.GetPlugins();
                for (var i = 0; i < avaliablePlugins.Count; ++i)
                {
                    var plugin = avaliablePlugins[i];
                    // Matches by identifier with string equality. If the company list holds the
                    // same identifier twice, the first entry wins.
                    var companyPlugin = licensedPlugins.FirstOrDefault(x => x.PluginIdentifier == plugin.Identifier);
                    if (companyPlugin != null)
                    {
                        table.SetValue(DataTable.AvailablePlugins.Column.Active, i, true);
                        table.SetValue(DataTable.AvailablePlugins.Column.Users, i, companyPlugin.Users);
                        table.SetValue(DataTable.AvailablePlugins.Column.UserSetting, i, (int)companyPlugin.UserSettings);
                        }
                    else
                    {
                        // Unmatched plugins stay inactive and default to including the listed
                        // users.
                        table.SetValue(DataTable.AvailablePlugins.Column.UserSetting, i, UserSetting.IncludedUsers);
                    }
                    table.SetValue(DataTable.AvailablePlugins.Column.Identifier, i, plugin.Identifier);
                    table.SetValue(DataTable.AvailablePlugins.Column.MoreInformation, i, plugin.MoreInformation);
                    table.SetValue(DataTable.AvailablePlugins.Column.Name, i, plugin.Name);
                    table.SetValue(DataTable.AvailablePlugins.Column.Description, i, plugin.Description);
                    table.SetValue(DataTable.AvailablePlugins.Column.PartnerName, i, plugin.PartnerName);
                    table.SetValue(DataTable.AvailablePlugins.Column.Version, i, plugin.Version.ToString());
                    table.SetValue(DataTable.AvailablePlugins.Column.Is64BitAddon, i, plugin.Is64BitPlugin);
                    // Plugins that need no license always show status 1. The status goes in as an
                    // integer so it matches the string keys of the LicenseInformation combo.
                    table.SetValue(DataTable.AvailablePlugins.Column.LicenseInformation, i, plugin.RequireLicense ? System.Convert.ToInt32(GetStatusForLicense(plugin.Identifier)) : System.Convert.ToInt32(LicenseStatus.LicenseValid));
                }
            }
        }

        /// <summary>
        /// Maps the add-on license's status for the component to a LicenseStatus. Valid gives 1,
        /// Demo gives 3 (a user must be assigned a license), and each listed failure state gives 4.
        /// </summary>
        private static LicenseStatus GetStatusForLicense(string componentIdentifier)
        {
            if (Addon.License.Components.ContainsKey(componentIdentifier))
            {
                switch (Addon.License.Components[componentIdentifier].Status)
                {
                    case SBOLicense.SboLicenseStatus.Valid:
                        return LicenseStatus.LicenseValid;

                    case SBOLicense.SboLicenseStatus.Demo:
                        return LicenseStatus.CurrentUserIsNotAssignedALicense;

                    case SBOLicense.SboLicenseStatus.Unlicenced:
                    case SBOLicense.SboLicenseStatus.BestDemoUsed:
                    case SBOLicense.SboLicenseStatus.DemoExpired:
                    case SBOLicense.SboLicenseStatus.DemoUsed:
                    case SBOLicense.SboLicenseStatus.Expired:
                    case SBOLicense.SboLicenseStatus.FileFromFuture:
                    case SBOLicense.SboLicenseStatus.NotInstalled:
                    case SBOLicense.SboLicenseStatus.Invalid:
                    case SBOLicense.SboLicenseStatus.Blocked:
                        return LicenseStatus.DemoExpiredPleaseContactYourPartner;
                }
            }

            // Reached when the component is absent from the license or its status is not one of
            // the listed cases. It yields 2, which SetPaneLevel answers with the demo button.
            return LicenseStatus.ThisModuleIsNotActiveForYourCurrentLicense;
        }
        
        /// <summary>
        /// Sets captions and combo values and makes the descriptive columns read-only. Active,
        /// Users and User setting are not set read-only here.
        /// </summary>
        private static void FormatGrid(B1Form form)
        {
            using (form.Freeze())
            {
                var grid = form.Grids[Grid.AvailablePlugins];
                // Identifier and MoreInformation are hidden from view but stay in the data table,
                // where the button handlers read them.
                grid.EditTextColumns[DataTable.AvailablePlugins.Column.Identifier].Visible = false;
                grid.EditTextColumns[DataTable.AvailablePlugins.Column.MoreInformation].Visible = false;
                grid.CheckBoxColumns[DataTable.AvailablePlugins.Column.Active].TitleObject.Caption = SboTranslation.Active;

                var name = grid.EditTextColumns[DataTable.AvailablePlugins.Column.Name];
                name.TitleObject.Caption = Config.LRF.Translation.PluginName;
                name.Editable = false;
                
                var description = grid.EditTextColumns[DataTable.AvailablePlugins.Column.Description];
                description.TitleObject.Caption = SboTranslation.Description;
                description.Editable = false;
                
                var partnerName = grid.EditTextColumns[DataTable.AvailablePlugins.Column.PartnerName];
                partnerName.TitleObject.Caption = Config.LRF.Translation.PartnerName;
                partnerName.Editable = false;
                
                var version = grid.EditTextColumns[DataTable.AvailablePlugins.Column.Version];
                version.TitleObject.Caption = Config.LRF.Translation.Version;
                version.Editable = false;

                var licenseInformation = grid.ComboBoxColumns[DataTable.AvailablePlugins.Column.LicenseInformation];
                licenseInformation.TitleObject.Caption = Config.LRF.Translation.LicenseStatus;
                licenseInformation.Editable = false;
                // Shows the description for each stored key. For example, a stored "2" displays
                // the translated not-active text.
                licenseInformation.DisplayType = BoComboDisplayType.cdt_Description;

                // Valid values are added only while the column has none, so formatting a form that
                // already has them does not add the same keys again.
                if (licenseInformation.ValidValues.Count == 0)
                {
                    var values = new Dictionary<string, string>{
                    {System.Convert.ToInt32(LicenseStatus.LicenseValid).ToString(), Config.LRF.Translation.LicenseValid},
                    {System.Convert.ToInt32(LicenseStatus.CurrentUserIsNotAssignedALicense).ToString(), Config.LRF.Translation.CurrentUserIsNotAssignedALicense},
                    {System.Convert.ToInt32(LicenseStatus.DemoExpiredPleaseContactYourPartner).ToString(), Config.LRF.Translation.DemoExpiredPleaseContactYourPartner},
                    {System.Convert.ToInt32(LicenseStatus.ThisModuleIsNotActiveForYourCurrentLicense).ToString(), Config.LRF.Translation.ThisModuleIsNotActiveForYourCurrentLicense}
                    };

                    licenseInformation.SetValidValues(values);
                }

                grid.EditTextColumns[DataTable.AvailablePlugins.Column.Users].TitleObject.Caption = SboTranslation.Users;

                var userSettings = grid.ComboBoxColumns[DataTable.AvailablePlugins.Column.UserSetting];
                userSettings.TitleObject.Caption = LRF.Translation.UserSettings;
                userSettings.DisplayType = BoComboDisplayType.cdt_Description;

                // Keys "0" and "1" are what the single-character UserSetting column stores, and
                // UpdateCompanyPlugins reads them back as integers.
                var userSettingValues = new Dictionary<string, string>
                {
                    {"0", LRF.Translation.IncludeUsers},
                    {"1", LRF.Translation.ExcludeUsers}
                };
                userSettings.SetValidValues(userSettingValues);

                var is64Bit = grid.CheckBoxColumns[DataTable.AvailablePlugins.Column.Is64BitAddon];
                is64Bit.TitleObject.Caption = LRF.Translation.x64;

                // The 64-bit column is hidden when the raw client version value is below 900046.
                // It is still filled by LoadAvaliablePlugins and kept read-only.
                if (SboVersion.Raw < 900046)
                {
                    is64Bit.Visible = false;                
                }

                is64Bit.Editable = false;

                grid.AutoResizeColumns();
                
            }
        }

        /// <summary>
        /// Returns the layout from its saved XML when GetFromXml finds it, and otherwise builds the
        /// layout in code. The built form is saved, so later openings take the XML path. Layout
        /// changes made here only appear when no saved definition is found.
        /// </summary>
        private static B1Form DesignForm()
        {
            // Initial setup
            var form = B1Form.GetFromXml(FormType);

            // If we could not get the form from XML we create it
            if (form == null)
            {
                form = new B1Form(Config.LRF.Translation.PluginAdministration, FormType, BoFormBorderStyle.fbs_Fixed, 780, 290, true);

                // DataTables
                var availablePlugins = form.DataTables.Add(DataTable.AvailablePlugins.Uid);
                // The single-character columns hold the Active flag, the "0"/"1" user setting and
                // the 64-bit flag. Users is the only ft_Text column, and LicenseInformation holds
                // the status code as text.
                availablePlugins.Columns.Add(DataTable.AvailablePlugins.Column.Identifier, BoFieldsType.ft_AlphaNumeric, 100);
                availablePlugins.Columns.Add(DataTable.AvailablePlugins.Column.Active, BoFieldsType.ft_AlphaNumeric, 1);
                availablePlugins.Columns.Add(DataTable.AvailablePlugins.Column.Name, BoFieldsType.ft_AlphaNumeric, 254);
                availablePlugins.Columns.Add(DataTable.AvailablePlugins.Column.LicenseInformation, BoFieldsType.ft_AlphaNumeric, 254);
                availablePlugins.Columns.Add(DataTable.AvailablePlugins.Column.MoreInformation, BoFieldsType.ft_AlphaNumeric, 254);
                availablePlugins.Columns.Add(DataTable.AvailablePlugins.Column.PartnerName, BoFieldsType.ft_AlphaNumeric, 254);
                availablePlugins.Columns.Add(DataTable.AvailablePlugins.Column.Version, BoFieldsType.ft_AlphaNumeric, 254);
                availablePlugins.Columns.Add(DataTable.AvailablePlugins.Column.Users, BoFieldsType.ft_Text, 254);
                availablePlugins.Columns.Add(DataTable.AvailablePlugins.Column.UserSetting, BoFieldsType.ft_AlphaNumeric, 1);
                availablePlugins.Columns.Add(DataTable.AvailablePlugins.Column.Description, BoFieldsType.ft_AlphaNumeric, 254);
                availablePlugins.Columns.Add(DataTable.AvailablePlugins.Column.Is64BitAddon, BoFieldsType.ft_AlphaNumeric, 1);

                // Statics
                var availablePluginsTitle = form.StaticTexts.Add(StaticText.AvailablePlugins, Config.LRF.Translation.AvailablePlugins);
                // The hint is drawn in maroon and placed to the right of item "2", the form's
                // standard cancel button.
                var selectARowToChangeLicenseInformation = form.StaticTexts.Add(StaticText.SelectARowToChangeLicenseInformation, Config.LRF.Translation.TipsSelectARowToChangeLicenseInformationDoubleClickUsersCellToChooseUsers, 500);
                selectARowToChangeLicenseInformation.ForeColorEx = System.Drawing.Color.Maroon;

                // Buttons

                var registerPlugin = form.Buttons.Add(Button.RegisterPlugin, Config.LRF.Translation.RegisterPlugin, 130);
                var removePlugin = form.Buttons.Add(Button.RemovePlugin, Config.LRF.Translation.RemovePlugin, 130);
                var moreInformation = form.Buttons.Add(Button.MoreInformation, Config.LRF.Translation.MoreInformation, 130);
                // These two buttons go on panes 1 and 2 and share one position below More
                // information, since the pane level decides which of them is shown.
                var activateDemo = form.Buttons.AddToPane(PaneLevel.ActivateDemo, Button.ActivateDemo, Config.LRF.Translation.ActivateDemo, 130);
                var userAdministration = form.Buttons.AddToPane(PaneLevel.UserAdministration, Button.UserAdministration, Config.LRF.Translation.AssignLicense, 130);
                var openPluginFolder = form.Buttons.Add(Button.OpenPluginFolder, Config.LRF.Translation.OpenPluginFolder, 130);                

                // Grids

                var availablePluginsGrid = form.Grids.Add(Grid.AvailablePlugins, availablePlugins, 600, 200, BoMatrixSelect.ms_Auto);

                // Positioning
                availablePluginsTitle.Move(5, 5);
                selectARowToChangeLicenseInformation.PlaceRightTo("2", 10);
                availablePluginsGrid.PlaceBelow(availablePluginsTitle);
                openPluginFolder.PlaceRightTo(availablePluginsGrid);
                registerPlugin.PlaceBelow(openPluginFolder, 5);
                removePlugin.PlaceBelow(registerPlugin, 5);
                moreInformation.PlaceBelow(removePlugin, 5);
                activateDemo.PlaceBelow(moreInformation, 10);
                userAdministration.PlaceBelow(moreInformation, 10);

                // Advanced
                form.AddSupportForHebrewLanguage();

                // Save the form for later use
                form.SaveToXML();
            }
            return form;
        }

        #endregion

        #region IHelpText

        /// <summary>
        /// Runs after the base handler, so this topic id replaces any value the base set.
        /// </summary>
        public override void ShowHelp(B1Form eventForm, SBO.QuariFen.Model.HelpEventArgs e)
        {
            base.ShowHelp(eventForm, e);
            e.TopicId = "ManagingPlugins";
        }

        #endregion
    }
}
