/*
 * Edits the rows of the @BOY_85_EXCH_CONF user table in a matrix bound to that table, each row
 * being an Exchange server connection with name, server, version, username and password. Add and
 * Remove change only the matrix and its datasource, and removed codes are queued in a hidden data
 * table. Nothing reaches the controller until the form's "1" button is pressed in update mode.
 * Update then flushes the matrix, rejects duplicate names, deletes the queued codes, writes every
 * row through ExchangeConfigurationController and refreshes the cached Exchange and report
 * configurations. Test Exchange builds a configuration from the selected row and opens a test
 * form. Closing pushes fresh Exchange data to the parent form whose uid was stored at open.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.UI;
using SBO.QuariFen.Model;
using SBO.UI.Events;

namespace B1Print.View
{
    using B1Print.Control;
    using B1Print.Model;

    public class ExchangeConfigurationForm : ModuleFormAdapter
    {
        public const string FormType = "BOY_85_EXCHANGECONFIG";
        public ExchangeConfigurationForm(AddonData addonData)
            : base(addonData)
        {
            DefinedFormType = FormType;
        }

        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            pVal.DisableMatrixColumnSelectEx(FormType, Matrix.Settings.Uid, Matrix.Settings.Columns.Hash);

            if (pVal.FormTypeEx == FormType)
            {
                if (pVal.IsItemPressed(Button.Add))
                {
                    AddLine(eventForm, pVal);
                }
                else if (pVal.IsItemPressed(Button.Remove))
                {
                    RemoveLine(eventForm, pVal);
                }
                else if (pVal.IsItemPressed("1", BoFormMode.fm_UPDATE_MODE, EventState.eState_Before))
                {
                    Update(eventForm, pVal);
                }
                else if (pVal.IsFormClosing())
                {
                    UpdateParentForm(eventForm);
                }
                else if (pVal.IsItemPressed(Button.TestEmail, EventState.eState_After))
                {
                    TestExchange(eventForm);
                }
            }
        }

        /// <summary>
        /// Values are read from the selected matrix row as displayed, so the test uses edited
        /// values even before they are saved. The version combo holds an ExchangeVersion's integer
        /// value (set up in OpenForm), which is cast back here.
        /// </summary>
        private void TestExchange(B1Form eventForm)
        {
            var matrix = eventForm.Matrixes[Matrix.Settings.Uid];
            // Only the first selected row is tested. With none selected, an error is shown
            // instead.
            var selectedRow = matrix.Rows.SelectedRows.FirstOrDefault();

            if (selectedRow != null)
            {
                var code = selectedRow.GetValueAsString(Matrix.Settings.Columns.Code);
                var name = selectedRow.GetValueAsString(Matrix.Settings.Columns.Name);
                var server = selectedRow.GetValueAsString(Matrix.Settings.Columns.Server);
                var version = (Microsoft.Exchange.WebServices.Data.ExchangeVersion)selectedRow.GetValueAsInteger(Matrix.Settings.Columns.Version);
                var password = selectedRow.GetValueAsString(Matrix.Settings.Columns.Password);
                var username = selectedRow.GetValueAsString(Matrix.Settings.Columns.Username);

                var exchangeConfiguration = new ExchangeConfiguration(
                    code,
                    name,
                    server,
                    version,
                    username,
                    password);

                TestExchangeForm.OpenForm(exchangeConfiguration);
            }
            else
            {
                Notification.StatusbarError(LRF.Translation.PleaseSelectARow);
            }
        }

        /// <summary>
        /// The parent uid was written in OpenForm. Any exception from finding or updating the
        /// parent is swallowed, so closing this form is never blocked by it.
        /// </summary>
        private static void UpdateParentForm(B1Form eventForm)
        {
            string parentUid = eventForm.UserDatasources[Userdatasource.ParentFormUid].ValueAsString;
            try
            {
                var form = B1Form.GetForm(parentUid);
                ReportActionForm.UpdateExchangeData(form);
            }
            catch
            {
                // Don't care if the parent is closed
            }
        }

        /// <summary>
        /// Order matters. The matrix is flushed so the datasource holds the edited values,
        /// validation runs on those values, queued deletions run before the upserts, and then every
        /// datasource row is sent to AddUpdateExchangeConfiguration whether or not it changed.
        /// </summary>
        private static void Update(B1Form eventForm, B1ItemEvent pVal)
        {
            var settingsMatrix = eventForm.Matrixes[Matrix.Settings.Uid];
            settingsMatrix.FlushToDataSource();

            bool validConfiguration = ValidateConfiguration(eventForm);
            if (validConfiguration)
            {
                var exchangeConfigurations = eventForm.DBDatasources["@BOY_85_EXCH_CONF"];
                // Becomes true only after every delete and upsert has succeeded. The finally block
                // uses it to decide whether to reload, while the two controller refreshes there
                // run after a failure as well.
                bool saved = false;
                try
                {
                    // Remove codes we're allowed to remove
                    var codesToRemove = eventForm.DataTables[DataTable.CodesToRemove.Uid];
                    // Each queued code is deleted, then the queue is emptied so a later save does
                    // not delete it again. If a removal throws, Clear is skipped and the codes
                    // stay queued.
                    for (int i = 0; i < codesToRemove.Rows.Count; i++)
                    {
                        ExchangeConfigurationController
                            .RemoveConfiguration(codesToRemove.GetValueAsString(DataTable.CodesToRemove.Columns.Code, i));
                    }
                    codesToRemove.Rows.Clear();

                    // Add/update configurations
                    for (int rowIndex = 0; rowIndex < exchangeConfigurations.Size; rowIndex++)
                    {
                        var code = exchangeConfigurations.GetValueAsString("Code", rowIndex);
                        var name = exchangeConfigurations.GetValueAsString("Name", rowIndex);
                        var server = exchangeConfigurations.GetValueAsString("U_BOY_EXCH_SERVER", rowIndex);
                        var version = (Microsoft.Exchange.WebServices.Data.ExchangeVersion)exchangeConfigurations.GetValueAsInteger("U_BOY_EXCH_VER", rowIndex);
                        var username = exchangeConfigurations.GetValueAsString("U_BOY_EXCH_USER", rowIndex);
                        var password = exchangeConfigurations.GetValueAsString("U_BOY_EXCH_PASS", rowIndex);

                        ExchangeConfigurationController
                            .AddUpdateExchangeConfiguration(
                                new ExchangeConfiguration(
                                    code,
                                    name,
                                    server,
                                    version,
                                    username,
                                    password));
                    }
                    saved = true;
                }
                catch (Exception exception)
                {
                    // Work done before the failing call is not undone here. The message is shown
                    // and the "1" action is cancelled through BubbleEvent.
                    Notification.MessageBox(exception.Message);
                    pVal.BubbleEvent = false;
                }
                finally
                {
                    // Reloaded only after a successful save, so unsaved edits stay on screen after a failure
                    if (saved)
                    {
                        exchangeConfigurations.Query(); 
                        settingsMatrix.LoadFromDataSource();
                    }
                    // Reload configurations so the configuration is usable again, without reopen the addon!
                    ExchangeConfigurationController.Refresh();
                    // Refresh cached configurations, since they might demand some refreshing due to changes in
                    // the address book
                    ReportConfigurationController.RefreshCachedConfigurations();
                }
            }
            else
            {
                // Duplicate names are the only validation failure. The save is cancelled before
                // any delete or upsert runs, and queued removals stay queued.
                pVal.BubbleEvent = false;
                Notification.StatusbarError(LRF.Translation.DuplicateNames);
            }
        }

        /// <summary>
        /// Names are upper-cased with the invariant culture before comparing, so "Main" and "MAIN"
        /// count as duplicates and make this return false, as do two blank names. An empty
        /// datasource, or all distinct names, returns true.
        /// </summary>
        private static bool ValidateConfiguration(B1Form eventForm)
        {
            var exchangeConfigurations = eventForm.DBDatasources["@BOY_85_EXCH_CONF"];
            var names = new List<string>();

            bool configurationOK = true;
            bool duplicatesExists = false;
            for (int rowIndex = 0; rowIndex < exchangeConfigurations.Size; rowIndex++)
            {
                var name = exchangeConfigurations.GetValueAsString("Name", rowIndex).ToUpperInvariant();

                if (names.Contains(name))
                {
                    duplicatesExists = true;
                }
                else
                {
                    names.Add(name);
                }
            }

            if (duplicatesExists)
            {
                configurationOK = false;
            }

            return configurationOK;
        }

        /// <summary>
        /// Removal only marks the line. It checks that no report action uses the code, asks for
        /// confirmation, queues the code in CodesToRemove and drops the row from the matrix and
        /// datasource; the table row itself is deleted later by Update.
        /// </summary>
        private static void RemoveLine(B1Form eventForm, B1ItemEvent pVal)
        {
            var exchangeConfigurations = eventForm.DBDatasources["@BOY_85_EXCH_CONF"];
            var settingsMatrix = eventForm.Matrixes[Matrix.Settings.Uid];

            // Remove line
            var selectedRowIndex1Based = settingsMatrix.GetNextSelectedRow(0, BoOrderType.ot_RowOrder);
            // GetNextSelectedRow gives a 1-based row, or -1 when nothing is selected.
            if (selectedRowIndex1Based != -1)
            {
                // GetLineData moves the matrix's datasource onto the selected row, which is what
                // lets GetDataSourceValueAsString below read that row's code.
                settingsMatrix.GetLineData(selectedRowIndex1Based);

                var codeForLine = settingsMatrix.Columns[Matrix.Settings.Columns.Code].GetDataSourceValueAsString();

                var usages = ReportActionController.GetReportActionsWithExchangeUsage(codeForLine);
                if (usages.Count > 0)
                {
                    // Lists every using report action by key, for example keys A and B give "[A]
                    // [B] ", and returns without prompting or removing anything.
                    var usedBy = usages.Aggregate(string.Empty, (current, reportAction) => current + "[" + reportAction.Key + "] ");
                    Notification.StatusbarError(string.Format(LRF.Translation.CantDeleteLineSinceItIsInUseInTheFollowingReportActions, usedBy));
                    return;
                }

                if (Notification.Prompt(SboTranslation.AreYouSureYouWantToDeleteTheSelectedLine))
                {
                    // MUST update to make sure we don't delete the wrong line, because things have
                    // moved...
                    var codesToRemove = eventForm.DataTables[DataTable.CodesToRemove.Uid];
                    // One row is added and the code is written at the last index, which is that
                    // new row. With two codes already queued, the new one lands at index 2.
                    codesToRemove.Rows.Add(1);
                    codesToRemove.SetValue(DataTable.CodesToRemove.Columns.Code, codesToRemove.Rows.Count - 1, codeForLine);

                    settingsMatrix.Data.RemoveSelected(pVal, exchangeConfigurations, true, string.Empty, false);
                }
            }
            else
            {
                Notification.StatusbarWarning(SboTranslation.NoLineSelected);
            }
        }

        /// <summary>
        /// The new row exists only in the matrix and datasource until Update saves it.
        /// </summary>
        private static void AddLine(B1Form eventForm, B1ItemEvent pVal)
        {
            var exchangeConfigurations = eventForm.DBDatasources["@BOY_85_EXCH_CONF"];
            var settingsMatrix = eventForm.Matrixes[Matrix.Settings.Uid];

            // Add line
            settingsMatrix.Data.Add(pVal, exchangeConfigurations, true, Matrix.Settings.Columns.Name, false);
        }

        /// <summary>
        /// Each open loads or builds the form, then inside Freeze fills the version combo, stores
        /// the parent uid for the close handler, reloads all rows from the table and resizes the
        /// columns.
        /// </summary>
        public static void OpenForm(string parentFormUid)
        {
            var form = DesignForm();

            using (form.Freeze())
            {
                form.AddEnviromentInformationToTitle();

                // Each combo value is an ExchangeVersion's integer value as a string, the same
                // integer that TestExchange and Update cast back. Only these five versions are
                // offered.
                var exchangeServerVersions = new Dictionary<string, string>
                {
                    {((int) Microsoft.Exchange.WebServices.Data.ExchangeVersion.Exchange2007_SP1).ToString(), LRF.Translation.Exchange2007SP1},
                    {((int) Microsoft.Exchange.WebServices.Data.ExchangeVersion.Exchange2010).ToString(), LRF.Translation.Exchange2010},
                    {((int) Microsoft.Exchange.WebServices.Data.ExchangeVersion.Exchange2010_SP1).ToString(), LRF.Translation.Exchange2010SP1},
                    {((int) Microsoft.Exchange.WebServices.Data.ExchangeVersion.Exchange2013).ToString(), LRF.Translation.Exchange2013},
                    {((int) Microsoft.Exchange.WebServices.Data.ExchangeVersion.Exchange2013_SP1).ToString(), LRF.Translation.Exchange2013SP1}
                };
                form.Matrixes[Matrix.Settings.Uid].Columns[Matrix.Settings.Columns.Version].SetValidValues(exchangeServerVersions);

                form.UserDatasources[Userdatasource.ParentFormUid].ValueAsString = parentFormUid;

                form.DBDatasources["@BOY_85_EXCH_CONF"].Query();
                var settingsMatrix = form.Matrixes[Matrix.Settings.Uid];
                settingsMatrix.LoadFromDataSource();
                settingsMatrix.AutoResizeColumns();
            }
        }

        /// <summary>
        /// When GetFromXml finds a saved layout for FormType it is used as is. Otherwise the form
        /// is built in code and stored with SaveToXML, so the build runs only when no saved layout
        /// is found.
        /// </summary>
        private static B1Form DesignForm()
        {
            var form = B1Form.GetFromXml(FormType);
            if (form == null)
            {
                form = new B1Form(LRF.Translation.ManageExchangeServer, FormType, BoFormBorderStyle.fbs_Fixed, 720, 480, true);

                // DB datasource for exchange server configuration
                form.DBDatasources.Add("@BOY_85_EXCH_CONF");

                // User datasources
                form.UserDatasources.Add(Userdatasource.ParentFormUid, BoDataType.dt_SHORT_TEXT, 254);

                // Data tables
                var codesToRemove = form.DataTables.Add(DataTable.CodesToRemove.Uid);
                codesToRemove.Columns.Add(DataTable.CodesToRemove.Columns.Code, BoFieldsType.ft_AlphaNumeric, 50);

                // Settings matrix
                var settingsMatrix = form.Matrixes.Add(Matrix.Settings.Uid, 600, 400, BoMatrixSelect.ms_Auto);
                // Hash is hidden and bound to no table field, unlike the other columns, which are
                // bound to @BOY_85_EXCH_CONF fields. Code is shown read-only.
                settingsMatrix.Columns.AddEditText(Matrix.Settings.Columns.Hash, string.Empty, 20, editable: true, visible: false);
                settingsMatrix.Columns.AddEditText(Matrix.Settings.Columns.Code, SboTranslation.Code, 50, editable: false, visible: true, table: "@BOY_85_EXCH_CONF", field: "Code");
                settingsMatrix.Columns.AddEditText(Matrix.Settings.Columns.Name, SboTranslation.Name, 50, editable: true, visible: true, table: "@BOY_85_EXCH_CONF", field: "Name");
                settingsMatrix.Columns.AddEditText(Matrix.Settings.Columns.Server, LRF.Translation.Server, 50, editable: true, visible: true, table: "@BOY_85_EXCH_CONF", field: "U_BOY_EXCH_SERVER");
                settingsMatrix.Columns.AddEditText(Matrix.Settings.Columns.Username, SboTranslation.Username, 50, editable: true, visible: true, table: "@BOY_85_EXCH_CONF", field: "U_BOY_EXCH_USER");
                settingsMatrix.Columns.AddEditText(Matrix.Settings.Columns.Password, SboTranslation.Password, 50, editable: true, visible: true, table: "@BOY_85_EXCH_CONF", field: "U_BOY_EXCH_PASS");
                settingsMatrix.Columns.AddComboBox(Matrix.Settings.Columns.Version, LRF.Translation.ExchangeVersion, 5, editable: true, visible: true, table: "@BOY_85_EXCH_CONF", field: "U_BOY_EXCH_VER");

                // Buttons
                var addButton = form.Buttons.Add(Button.Add, SboTranslation.Add);
                var removeButton = form.Buttons.Add(Button.Remove, SboTranslation.Remove);
                form.Buttons.AddBottomRight(Button.TestEmail, LRF.Translation.TestExchange, 140);

                // The matrix goes at 5,5 and the Add and Remove buttons are placed relative to it,
                // while Test Exchange sits at the bottom right.
                settingsMatrix.Move(5, 5);
                settingsMatrix.PlaceRelatedButtons(3, addButton, removeButton);

                form.AddSupportForHebrewLanguage();
                form.SaveToXML();
            }

            return form;
        }

        public override void ShowHelp(B1Form eventForm, HelpEventArgs e)
        {
            base.ShowHelp(eventForm, e);
            e.TopicId = "EmailAction";
        }

        #region UI Names
        /// <summary>
        /// DesignForm creates the items under these ids and the event handlers find them by the
        /// same ids.
        /// </summary>
        private struct Button
        {
            public const string Add = "BOY_4";
            public const string Remove = "BOY_5";
            public const string TestEmail = "BOY_7";
        }

        private struct Matrix
        {
            public struct Settings
            {
                public const string Uid = "BOY_2";

                public struct Columns
                {
                    public const string Hash = "BOY_2i";
                    public const string Code = "BOY_2a";
                    public const string Name = "BOY_2b";
                    public const string Version = "BOY_2c";
                    public const string Password = "BOY_2d";
                    public const string Server = "BOY_2e";
                    public const string Username = "BOY_2f";
                }
            }
        }
        private struct DataTable
        {
            /// <summary>
            /// Holds the codes queued by RemoveLine until Update deletes them.
            /// </summary>
            public struct CodesToRemove
            {
                public const string Uid = "BOY_3";

                public struct Columns
                {
                    public const string Code = "BOY_3a";
                }
            }
        }
        private struct Userdatasource
        {
            /// <summary>
            /// Holds the uid of the form that opened this one, read when closing.
            /// </summary>
            public const string ParentFormUid = "BOY_6";
        }
        #endregion
    }
}
