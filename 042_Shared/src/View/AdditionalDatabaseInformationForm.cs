/*
 * Maintains records of the @BOY_B1UP_ADDDBINFO table in a floating SAP Business One form. Each
 * record holds a code, name, server, server type, database, user, encrypted password and a
 * Windows-authentication flag. The constructor builds the layout, and the item, menu and form-data
 * handlers keep the authentication controls, the unbound password field and the bound record in
 * step. On load, the stored flag and decrypted password are copied into the form; before saving,
 * they are validated and copied back. Import and export work on the current record as one XML file
 * or pass on to the multi-record import/export form.
 */
using System;
using SAPbouiCOM;
using Shared.Control;
using Shared.LRF;
using SBO.QuariFen;
using SBO.QuariFen.Control;
using SBO.QuariFen.LRF;
using SBO.QuariFen.Model;
using SBO.UI;
using SBO.UI.Collections;
using SBO.UI.Dialogs;
using SBO.UI.Events;
using SBO.UI.FormItems;
using SAP = SAPbobsCOM;

using CommonDialogFilterTypes = SBO.UI.Dialogs.CommonDialogFilterTypes;
using CommonDialogFunctions = SBO.UI.Dialogs.CommonDialogFunctions;
using SaveFileDialog = System.Windows.Forms.SaveFileDialog;

//// ReSharper disable InconsistentNaming

namespace Shared.View
{
    [B1Form(FormType, B1EventTypes.ET_ITEM_PRESSED, B1EventTypes.ET_FORM_DATA_LOAD, B1EventTypes.ET_COMBO_SELECT, B1EventTypes.ET_FORM_DATA_DELETE, B1EventTypes.ET_FORM_DATA_UPDATE, B1EventTypes.ET_FORM_DATA_ADD)]
    public class AdditionalDatabaseInformationForm : ModuleFormAdapterEx
    {
        /// <summary>
        /// Used in the B1Form registration and compared in EventFormData, so data events of other
        /// form types are ignored.
        /// </summary>
        public const string FormType = "BOY_B1UP_DBINFO";
        /// <summary>
        /// Run after each successful add, update or delete; it may be null, in which case
        /// EventFormData calls a no-op instead.
        /// </summary>
        private readonly Action _onSaveAction;

        #region Constructors

        /// <summary>
        /// Builds the items, then inside one freeze centres the form, disables menu 1287 and sets
        /// the authentication controls to match the server type and the stored flag. The server
        /// type combo is set to show value and description.
        /// </summary>
        public AdditionalDatabaseInformationForm(Action onSaveAction)
            : base(SboTranslation.DatabaseInformation, BoFormBorderStyle.fbs_Floating, 400, 300, "BOY_B1UP_ADDDBINFO")
        {
            _onSaveAction = onSaveAction;
            DesignForm();

            using (Freeze())
            {
                Centrer();
                EnableMenu("1287", false);
                SetRadioButtons();
                ComboBoxServerType.ExpandType = BoExpandType.et_ValueDescription;
            }
        }

        #endregion

        #region Properties

        internal B1DBDatasource Dbds
        {
            get { return DBDatasources["@BOY_B1UP_ADDDBINFO"]; }
        }

        #endregion

        /// <summary>
        /// Opens a record by switching to find mode, entering the code and clicking the add/find/OK
        /// button; with a null or blank code the form is left in find mode and nothing is searched.
        /// </summary>
        public void NavigateTo(string code)
        {
            SwitchToFind();
            if (!string.IsNullOrWhiteSpace(code))
            {
                EditTextCode.Value = code;
                Buttons[B1Button.AddFindOkButtonUid].Click();
            }
        }

        #region SetRadioButtons

        /// <summary>
        /// For value "9", which the combo lists as HANA, the Windows option is hidden and
        /// username/password is forced; for any other value, including none, the option is shown
        /// and U_BOY_UIS chooses "W" or "U". Writing the connection type datasource selects the
        /// matching radio button, because both buttons are bound to it with ValOn "W" and "U".
        /// </summary>
        private void SetRadioButtons()
        {
            if (ComboBoxServerType.SelectedValue == 9.ToString())
            {
                RadioButtonsUseWindowsAuthentication.Visible = false;
                UserDatasourceConnectionType.ValueAsString = "U";
                SwithToUsernameAndPassword();
            }
            else
            {
                RadioButtonsUseWindowsAuthentication.Visible = true;
                if (Dbds.GetValueAsBoolean("U_BOY_UIS"))
                {
                    UserDatasourceConnectionType.ValueAsString = "W";
                    SwithToWindowsAuthentication();
                }
                else
                {
                    UserDatasourceConnectionType.ValueAsString = "U";
                    SwithToUsernameAndPassword();
                }
            }
        }

        /// <summary>
        /// Focus moves to the off-screen dummy item before the credential fields are hidden, so it
        /// is not left on a field that disappears.
        /// </summary>
        private void SwithToWindowsAuthentication()
        {
            EditTextDummyItemForFocus.Focus();
            StaticTextUsername.Visible = false;
            StaticTextPassword.Visible = false;
            EditTextUsername.Visible = false;
            EditTextPassword.Visible = false;
        }

        /// <summary>
        /// Shows the credential labels and fields and puts focus on the username field.
        /// </summary>
        private void SwithToUsernameAndPassword()
        {
            StaticTextUsername.Visible = true;
            StaticTextPassword.Visible = true;
            EditTextUsername.Visible = true;
            EditTextPassword.Visible = true;
            EditTextUsername.Focus();
        }

        #endregion

        #region EventHandler

        #region EventItem

        /// <summary>
        /// The first check runs while the add/find/OK button is pressed in add mode and assigns a
        /// new code; the following chain handles the same button's save step, the other buttons,
        /// the radio buttons and the server type combo.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal)
        {
            base.EventItem(pVal);

            pVal.SetupLogInstanceOpen(FormType, "BOY_B1UP_ADDDBINFO", this);

            if (pVal.IsItemPressed(B1Button.AddFindOkButtonUid, EventState.ES_PRESSED) && pVal.IsFormModeAdd)
            {
                SetNewCode();
                SetRadioButtons();
            }

            // In add or update mode, the record is validated and the unbound values are copied
            // into it. Failed validation sets BubbleEvent to false, which stops the event.
            if (pVal.IsItemPressed(B1Button.AddFindOkButtonUid, EventState.ES_NOT_PRESSED))
            {
                if (pVal.IsFormModeAdd || pVal.IsFormModeUpdate)
                {
                    ValidateConfigurationAndSave(pVal);
                }
            }
            else if (pVal.IsItemPressed(Button.Test, EventState.ES_NOT_PRESSED))
            {
                TestConnection();
            }
            else if (pVal.IsItemPressed(RadioButtons.UseWindowsAuthentication))
            {
                SwithToWindowsAuthentication();
            }
            else if (pVal.IsItemPressed(RadioButtons.UseTheFollowingUsernameAndPassword))
            {
                SwithToUsernameAndPassword();
            }
            else if (pVal.IsItemPressed(Button.Export))
            {
                Export();
            }
            else if (pVal.IsItemPressed(Button.Import))
            {
                Import();
            }
            else if (pVal.IsComboSelect(ComboBox.ServerType))
            {
                SetRadioButtons();
            }
        }

        /// <summary>
        /// Offers one file, several configurations or cancel. For one file, the chosen XML is
        /// checked before anything is loaded into this form, and menu 1282 is activated first
        /// unless the form is already in add mode. An invalid file only shows a message. For
        /// several, the import/export form opens with argument 1; any other answer does nothing.
        /// </summary>
        private void Import()
        {
            var import = Notification.Prompt(
                SboTranslation.ImportOneOrMultipleConfigurations,
                SboTranslation.One,
                SboTranslation.Multiple,
                SboTranslation.Cancel);

            switch (import)
            {
                case MessageBoxButton.First:
                    string file = OpenFileDialog.ChooseFile(CommonDialogFilterTypes.Xml);
                    if (!string.IsNullOrEmpty(file))
                    {
                        if (Mode != BoFormMode.fm_ADD_MODE)
                        {
                            B1MenuItem.ActivateMenuItem("1282");
                        }

                        if (AdditionalDatabaseImportExportController.IsAdditionalDatabaseInformation(file))
                        {
                            AdditionalDatabaseImportExportController.ImportFromXml(file, this);
                            // Imported values can change stored configurations, so the controller
                            // cache is dropped.
                            AdditionalDatabaseInformationController.ResetCache();
                        }
                        else
                        {
                            Notification.MessageBox(string.Format(
                                SboTranslation.TheFileYouHaveSelectedIsNotValid,
                                "Database information"));
                        }
                    }

                    break;

                case MessageBoxButton.Second:
                    new AdditionalDatabaseInformationImportExportForm().OpenForm(1);
                    break;

                case MessageBoxButton.Third:
                    return;
            }
        }

        /// <summary>
        /// Single-record export is offered only in OK or update mode, when a record is displayed;
        /// in any other mode the multi-record form opens directly.
        /// </summary>
        private void Export()
        {
            if (Mode == BoFormMode.fm_OK_MODE || Mode == BoFormMode.fm_UPDATE_MODE)
            {
                var export = Notification.Prompt(
                    SboTranslation.ExportThisOrMultipleConfigurations,
                    SboTranslation.This,
                    SboTranslation.Multiple,
                    SboTranslation.Cancel);

                switch (export)
                {
                    case MessageBoxButton.First:
                        // The suggested file name is the record's code with each character invalid
                        // in file names replaced by '_'; for example, "DB:1" becomes "DB_1" on
                        // Windows.
                        string fileName = string.Format(
                            "{0}",
                            EditTexts[EditText.Code].ValueAsString);

                        foreach (var c in System.IO.Path.GetInvalidFileNameChars())
                        {
                            fileName = fileName.Replace(c, '_');
                        }

                        string filePath = SBO.UI.Dialogs.SaveFileDialog.ChooseFile(
                            new SaveFileDialog
                            {
                                RestoreDirectory = true,
                                Filter = CommonDialogFunctions.GetFilter(CommonDialogFilterTypes.Xml),
                                FileName = fileName
                            });

                        // With an empty path, nothing is exported and no success message is shown.
                        if (!string.IsNullOrEmpty(filePath))
                        {
                            AdditionalDatabaseImportExportController.Export(this, filePath);
                            Notification.StatusbarSuccess(SboTranslation.ExportComplete);
                        }

                        break;

                    case MessageBoxButton.Second:
                        ExportMultiple();
                        break;
                }
            }
            else
            {
                ExportMultiple();
            }
        }

        /// <summary>
        /// Opens the import/export form with argument 2, whereas the multi-record choice in Import
        /// passes 1.
        /// </summary>
        private static void ExportMultiple()
        {
            new AdditionalDatabaseInformationImportExportForm().OpenForm(2);
        }

        /// <summary>
        /// Tests the values currently on the form without saving them. It uses the validated
        /// datasource fields, the plain password from the unbound password datasource and the
        /// Windows choice from the radio button. The stored server type integer is cast directly to
        /// SAP.BoDataServerTypes, so the combo values 8 and 9 are passed as those enum values.
        /// </summary>
        private void TestConnection()
        {
            if (!ValidateConfiguration())
            {
                return;
            }

            var server = Dbds.GetValueAsString("U_BOY_DB_SERVER");
            var username = Dbds.GetValueAsString("U_BOY_DB_USER");
            var database = Dbds.GetValueAsString("U_BOY_DB_DATABASE");
            var dbServerType = Dbds.GetValueAsInteger("U_BOY_DB_SERVTYPE");
            var password = UserDatasourcePassword.ValueAsString;
            // Reads the radio button itself, not U_BOY_UIS, so an unsaved change of authentication
            // is tested.
            var userWindows = base.OptionBtns[RadioButtons.UseWindowsAuthentication].Selected;

            DatabaseInformationConnectionResult result = DatabaseInformationController.CanConnect(new DatabaseInformation(username, password, userWindows, server, database, (SAP.BoDataServerTypes)dbServerType));

            // On failure, the controller's error message is inserted into the CouldNotConnect
            // text.
            Notification.MessageBox(
                result.CanConnect ? SboTranslation.ConnectedSuccessfully : string.Format(SboTranslation.CouldNotConnect, result.ErrorMessage));
        }

        /// <summary>
        /// The Windows flag and the plain password live outside the bound table fields, so they are
        /// copied here into U_BOY_UIS and, encrypted, into U_BOY_DB_PASS. Without this step, the
        /// record would be saved with whatever those fields already held. FillPasswordField
        /// reverses the password step on load.
        /// </summary>
        private void ValidateConfigurationAndSave(B1ItemEvent pVal)
        {
            if (!ValidateConfiguration())
            {
                pVal.BubbleEvent = false;
                return;
            }

            var boolUI = base.OptionBtns[RadioButtons.UseWindowsAuthentication].Selected;

            //// Set the value into the boolean datasource (which will be save into the database)

            Dbds.SetValue(
                "U_BOY_UIS",
                boolUI);

            //// Encrypt password

            var encryptedPassword = AdditionalDatabaseInformationController.Encrypt(UserDatasourcePassword.ValueAsString);

            //// Set the password field

            Dbds.SetValue(
                "U_BOY_DB_PASS",
                encryptedPassword);
        }

        /// <summary>
        /// Checks code, server, database and server type in that order, then the code length; only
        /// the first failure is reported in the status bar. A code needs at least three characters,
        /// so "AB" fails and "ABC" passes. Both saving and connection testing depend on it.
        /// </summary>
        private bool ValidateConfiguration()
        {
            var code = Dbds.GetValueAsString("Code");
            var hanaOrSqlServer = Dbds.GetValueAsString("U_BOY_DB_SERVER");
            var databaseName = Dbds.GetValueAsString("U_BOY_DB_DATABASE");
            var serverType = Dbds.GetValueAsString("U_BOY_DB_SERVTYPE");

            if (string.IsNullOrWhiteSpace(code))
            {
                Notification.StatusbarError(Translation.CodeIsMandatory);
                return false;
            }

            if (string.IsNullOrWhiteSpace(hanaOrSqlServer))
            {
                Notification.StatusbarError(Translation.ServerIsMandatory);
                return false;
            }

            if (string.IsNullOrWhiteSpace(databaseName))
            {
                Notification.StatusbarError(Translation.DatabaseIsMandatory);
                return false;
            }

            if (string.IsNullOrWhiteSpace(serverType))
            {
                Notification.StatusbarError(Translation.ServerTypeIsMandatory);
                return false;
            }

            if (code.Length <= 2)
            {
                Notification.StatusbarError(Translation.CodeShouldBeAtLeast3Chars);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Asks the controller for the next code only when Code is empty, so a code already typed
        /// or loaded is kept.
        /// </summary>
        private void SetNewCode()
        {
            if (Dbds.GetValueAsString("Code") == string.Empty)
            {
                var code = AdditionalDatabaseInformationController.GetNextCode(null);
                Dbds.SetValue("Code", code);
            }
        }

        #endregion

        #region EventMenu

        /// <summary>
        /// After 1281, focus goes to the code field. After 1282, a new code is assigned, the
        /// authentication controls are reset and focus goes to the code field.
        /// </summary>
        public override void EventMenu(B1MenuEvent pVal)
        {
            base.EventMenu(pVal);

            switch (pVal.MenuUID)
            {
                case "1283":
                    {
                        if (pVal.BeforeAction)
                        {
                            // Before menu 1283 runs, the user must confirm the removal; a refusal
                            // sets BubbleEvent to false so the action does not happen.
                            if (Notification.Prompt(Translation.AreYouSureYouWantToRemoveThis) == false)
                            {
                                pVal.BubbleEvent = false;
                            }
                        }

                        break;
                    }

                case "1281":
                    if (!pVal.BeforeAction)
                    {
                        EditTextCode.Focus();
                    }

                    break;

                case "1282":
                    if (!pVal.BeforeAction)
                    {
                        SetNewCode();
                        SetRadioButtons();
                        EditTextCode.Focus();
                    }

                    break;
            }
        }

        #endregion

        #region EventFormData

        public override void EventFormData(B1FormDataEvent pVal)
        {
            base.EventFormData(pVal);

            if (pVal.FormTypeEx == FormType)
            {
                if (pVal.IsDataAdd() || pVal.IsDataUpdate() || pVal.IsDataDelete())
                {
                    // After a failed action, neither the cache nor the callback is touched.
                    if (pVal.ActionSuccess)
                    {
                        // The cache is reset before the callback runs, so the callback does not
                        // read stale cached entries.
                        AdditionalDatabaseInformationController.ResetCache();
                        (_onSaveAction ?? (() => { }))();
                    }
                }

                // On load, the stored flag and the decrypted password are copied into the unbound
                // controls, which the record binding does not fill.
                if (pVal.IsDataLoad())
                {
                    SetRadioButtons();
                    FillPasswordField();
                }
            }
        }

        /// <summary>
        /// Decrypts U_BOY_DB_PASS into the unbound password datasource that the masked password
        /// field displays.
        /// </summary>
        private void FillPasswordField()
        {
            //// Fill the password field

            var password = AdditionalDatabaseInformationController.DecryptPassword(Dbds.GetValueAsString("U_BOY_DB_PASS"));
            UserDatasourcePassword.ValueAsString = password;
        }

        #endregion

        #endregion

        #region DesignForm

        /// <summary>
        /// When LoadedFromXml reports a saved layout, the items already exist and nothing is added;
        /// SaveToXML at the end stores the layout built here. The password and connection type
        /// datasources are not table-bound, which is why load and save copy them by hand.
        /// </summary>
        private void DesignForm()
        {
            if (LoadedFromXml())
            {
                return;
            }

            // 254 characters for the plain password, and one character for "W" or "U".
            UserDatasources.Add(UserDatasource.Password, BoDataType.dt_SHORT_TEXT, 254);
            UserDatasources.Add(UserDatasource.ConnectionType, BoDataType.dt_SHORT_TEXT, 1);

            var staticTextCode = StaticTexts.Add(StaticText.Code, SboTranslation.Code, 100);
            var staticTextDescription = StaticTexts.Add(StaticText.Description, SboTranslation.Description, 100);
            var staticTextServer = StaticTexts.Add(StaticText.Server, Translation.Server, 95);
            var staticTextServerType = StaticTexts.Add(StaticText.ServerType, Translation.ServerType, 95);
            var staticTextDatabase = StaticTexts.Add(StaticText.Database, Translation.Database, 95);
            var staticTextUsername = StaticTexts.Add(StaticText.Username, SboTranslation.Username, 75);
            var staticTextPassword = StaticTexts.Add(StaticText.Password, SboTranslation.Password, 75);

            // Shared width of the input controls.
            var controllWidth = 200;

            var editTextCode = EditTexts.Add(EditText.Code, SboTranslation.Code, "@BOY_B1UP_ADDDBINFO", "Code", controllWidth);
            var editTextDescription = EditTexts.Add(EditText.Description, SboTranslation.Name, "@BOY_B1UP_ADDDBINFO", "Name", controllWidth);
            var editTextUsername = EditTexts.Add(EditText.Username, SboTranslation.Username, "@BOY_B1UP_ADDDBINFO", "U_BOY_DB_USER", controllWidth);
            var editTextServer = EditTexts.Add(EditText.Server, Translation.Server, "@BOY_B1UP_ADDDBINFO", "U_BOY_DB_SERVER", controllWidth);
            var editTextDatabase = EditTexts.Add(EditText.Database, Translation.Server, "@BOY_B1UP_ADDDBINFO", "U_BOY_DB_DATABASE", controllWidth);
            var editTextPassword = EditTexts.Add(EditText.Password, SboTranslation.Password, UserDatasource.Password, controllWidth);
            editTextPassword.IsPassword = true;

            // Takes focus when the credential fields are hidden; it is moved off screen so it is
            // never seen.
            var editTextDummyItemForFocus = EditTexts.Add(EditText.DummyItemForFocus, "Dummy item for focus");
            editTextDummyItemForFocus.MoveOffScreen();

            // Stored values are the strings "8" and "9"; SetRadioButtons compares against "9", and
            // TestConnection casts the stored integer.
            var serverTypeValidValues = new SBO.UI.Collections.ValidValues();
            serverTypeValidValues.Add(8.ToString(), Translation.MsSql);
            serverTypeValidValues.Add(9.ToString(), Translation.HANA);
            var serverType = ComboBoxes.Add(ComboBox.ServerType, serverTypeValidValues, true, "@BOY_B1UP_ADDDBINFO", "U_BOY_DB_SERVTYPE", controllWidth);

            // Both option buttons share ConnectionType, with the second grouped to the first, so
            // selecting one writes its ValOn into that datasource.
            var useWindowsAuthentication = OptionBtns.Add(RadioButtons.UseWindowsAuthentication, Translation.UseWindowsAuthentication, UserDatasource.ConnectionType, string.Empty);
            useWindowsAuthentication.Width = 250;
            var useTheFollowingUsernameAndPassword = OptionBtns.Add(RadioButtons.UseTheFollowingUsernameAndPassword, Translation.UseTheFollowingUsernameAndPassword, UserDatasource.ConnectionType, RadioButtons.UseWindowsAuthentication);
            useTheFollowingUsernameAndPassword.Width = 250;
            var panelDbInfo = Rectangles.Add(Rectangle.PanelDbInfo, 375, 200);

            useWindowsAuthentication.ValOn = "W";
            useWindowsAuthentication.ValOff = "U";
            useTheFollowingUsernameAndPassword.ValOn = "U";
            useTheFollowingUsernameAndPassword.ValOff = "W";

            staticTextCode.Move(5, 5);
            PlaceItems(2, true, staticTextCode, editTextCode, staticTextDescription, editTextDescription);
            // Code is editable in every mode except OK mode, so the code of a displayed record
            // cannot be changed.
            editTextCode.SetEnabledStatus(BoAutoFormMode.afm_All, true);
            editTextCode.SetEnabledStatus(BoAutoFormMode.afm_Ok, false);
            panelDbInfo.PlaceBelow(staticTextDescription);

            staticTextServer.PlaceBelow(staticTextDescription);
            staticTextServer.Move(5, 5);
            PlaceItems(2, true, staticTextServer, editTextServer, staticTextServerType, serverType, staticTextDatabase, editTextDatabase);

            useWindowsAuthentication.PlaceBelow(staticTextDatabase);
            useTheFollowingUsernameAndPassword.PlaceBelow(useWindowsAuthentication);
            staticTextUsername.PlaceBelow(useTheFollowingUsernameAndPassword);
            staticTextUsername.Move(20, 0);
            PlaceItems(2, true, staticTextUsername, editTextUsername, staticTextPassword, editTextPassword);

            // Tab moves through the inputs in this order and ends on the dummy item.
            SetTabOrder(editTextCode, editTextDescription, editTextServer, serverType, editTextDatabase, editTextUsername, editTextPassword, editTextDummyItemForFocus);

            var button = Buttons.Add(Button.Test, SboTranslation.TestConnection, 100);
            button.PlaceBelow(useTheFollowingUsernameAndPassword, 30);

            Buttons.AddBottomRight(Button.Export, SboTranslation.Export);
            Buttons.Add(Button.Import, SboTranslation.Import).PlaceLeftTo(Button.Export);

            // Record browsing is keyed on the code field.
            BrowseBy = editTextCode.UniqueID;

            Buttons.AddOk();
            Buttons.AddCancel();
            AddEnviromentInformationToTitle();
            AddSupportForHebrewLanguage();

            SaveToXML();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Unique IDs of the form items, used both when creating them and when looking them up
        /// later.
        /// </summary>
        private struct Button
        {
            public const string Test = "BOY_B1";
            public const string Import = "BOY_B2";
            public const string Export = "BOY_B3";
        }

        private struct ComboBox
        {
            public const string ServerType = "BOY_CB1";
        }

        private struct EditText
        {
            public const string Code = "BOY_E1";
            public const string Description = "BOY_E2";
            public const string Server = "BOY_E3";
            public const string Username = "BOY_E4";
            public const string Password = "BOY_E5";
            public const string DummyItemForFocus = "BOY_E6";
            public const string Database = "BOY_E7";
        }

        private struct RadioButtons
        {
            public const string UseWindowsAuthentication = "BOY_RB1";
            public const string UseTheFollowingUsernameAndPassword = "BOY_RB2";
        }

        private struct Rectangle
        {
            public const string PanelDbInfo = "BOY_P1";
        }

        private struct StaticText
        {
            public const string Code = "BOY_S1";
            public const string Description = "BOY_S2";
            public const string Server = "BOY_S3";
            public const string Username = "BOY_S4";
            public const string Password = "BOY_S5";
            public const string Database = "BOY_S6";
            public const string ServerType = "BOY_S7";
        }

        /// <summary>
        /// IDs of the two unbound datasources; unlike the other ID groups, this one is public.
        /// </summary>
        public struct UserDatasource
        {
            public const string Password = "BOY_U1";
            public const string ConnectionType = "BOY_U2";
        }

        #endregion

        #region Item

        /// <summary>
        /// These lookups assume the items exist, either from DesignForm or from a saved layout.
        /// </summary>
        private B1EditText EditTextCode
        {
            get { return EditTexts[EditText.Code]; }
        }

        private B1EditText EditTextDummyItemForFocus
        {
            get { return EditTexts[EditText.DummyItemForFocus]; }
        }

        private B1EditText EditTextUsername
        {
            get { return EditTexts[EditText.Username]; }
        }

        private B1EditText EditTextPassword
        {
            get { return EditTexts[EditText.Password]; }
        }

        private B1UserDatasource UserDatasourceConnectionType
        {
            get { return UserDatasources[UserDatasource.ConnectionType]; }
        }

        private B1OptionBtn RadioButtonsUseWindowsAuthentication
        {
            get { return OptionBtns[RadioButtons.UseWindowsAuthentication]; }
        }

        private B1UserDatasource UserDatasourcePassword
        {
            get { return UserDatasources[UserDatasource.Password]; }
        }

        private B1ComboBox ComboBoxServerType
        {
            get { return ComboBoxes[ComboBox.ServerType]; }
        }

        private B1StaticText StaticTextUsername
        {
            get { return StaticTexts[StaticText.Username]; }
        }

        private B1StaticText StaticTextPassword
        {
            get { return StaticTexts[StaticText.Password]; }
        }

        #endregion

        #region Help

        /// <summary>
        /// Clears the help topic that the base class set.
        /// </summary>
        public override void ShowHelp(HelpEventArgs e)
        {
            base.ShowHelp(e);
            e.TopicId = string.Empty;
        }

        #endregion
    }
}
