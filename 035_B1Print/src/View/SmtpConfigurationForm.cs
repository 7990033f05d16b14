/*
 * Runs an SAP Business One window where users keep a list of SMTP delivery profiles in a matrix
 * bound to a database datasource. OpenForm builds or loads the layout, stores the calling form's
 * id in a user datasource and queries the stored rows. EventItem then sends button presses to the
 * add, remove, save and test handlers. Removed codes are only queued in a form data table and
 * deleted when Ok is pressed in update mode; each record read from the datasource is then passed
 * to AddOrUpdate. Closing the window pushes the SMTP data back to the parent form.
 */
#region Using
using System;
using System.Collections.Generic;
using System.Linq;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.Model;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;

using B1Print.Control;
#endregion

namespace B1Print.View
{
    /// <summary>
    /// Form adapter for the SMTP profile window; all handlers except EventItem and ShowHelp are
    /// static and work only through the B1Form passed to them.
    /// </summary>
    public class SmtpConfigurationForm : ModuleFormAdapter
    {
        #region Constructors
        public SmtpConfigurationForm(AddonData addonData)
            :base(addonData)
        {
            // Sets the same form type string that DesignForm creates the window with and that
            // EventItem compares against.
            DefinedFormType = FormType;
        }
        #endregion

        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            // The base handler runs first, and the hash column call below runs for every event
            // before the form type filter, with this form's type passed in.
            base.EventItem(pVal, eventForm);

            pVal.DisableMatrixColumnSelectEx(FormType, Matrix.Settings.Uid, Matrix.Settings.Columns.Hash);

            if (pVal.FormTypeEx == FormType)
            {
                // Only the first matching branch runs for an event. Ok is handled only in update
                // mode, the test button only in the after phase, and the closing check only when
                // no button matched.
                if (pVal.IsItemPressed(Button.Add))
                    AddLine(eventForm, pVal);
                else if (pVal.IsItemPressed(Button.Remove))
                    RemoveLine(eventForm, pVal);
                else if (pVal.IsItemPressed(SboButton.Ok, BoFormMode.fm_UPDATE_MODE))
                    Update(eventForm, pVal);
                else if (pVal.IsItemPressed(Button.TestEmail, EventState.After))
                    TestSmtp(eventForm);
                else if (pVal.IsFormClosing())
                    UpdateParentForm(eventForm);
            }
        }

        #region External events handlers
        private void TestSmtp(B1Form eventForm)
        {
            // Only the first selected row is tested; with no selection a status bar error is shown
            // instead.
            B1MatrixRow selectedRow = eventForm.Matrixes[Matrix.Settings.Uid].Rows.SelectedRows.FirstOrDefault();
            
            if (selectedRow != null)
            {
                string from = selectedRow.GetValueAsString(Matrix.Settings.Columns.FromMail);
                // A checkbox counts as ticked only when its value equals SboOptions.Y; any other
                // value, including an empty one, gives false.
                bool useAuthentication = selectedRow.GetValueAsString(Matrix.Settings.Columns.UseAuthentication) == SboOptions.Y;
                bool useTls = selectedRow.GetValueAsString(Matrix.Settings.Columns.UseTls) == SboOptions.Y;
                string server = selectedRow.GetValueAsString(Matrix.Settings.Columns.Server);
                int port = selectedRow.GetValueAsInteger(Matrix.Settings.Columns.Port);
                string domain = selectedRow.GetValueAsString(Matrix.Settings.Columns.Domain);
                string username = selectedRow.GetValueAsString(Matrix.Settings.Columns.Username);
                string password = selectedRow.GetValueAsString(Matrix.Settings.Columns.Password);

                // Values come from the matrix row rather than the datasource, so edits not yet
                // saved are what gets tested; code and name are passed as empty strings.
                Model.SmtpConfiguration selectedConfiguration = new Model.SmtpConfiguration(string.Empty, string.Empty,
                                                                                             from, useAuthentication, useTls,
                                                                                             server, domain, port,
                                                                                             username, password);
                TestSmtpForm.OpenForm(selectedConfiguration);
            }
            else
                Notification.StatusbarError(LRF.Translation.PleaseSelectARow);
        }

        private static void UpdateParentForm(B1Form eventForm)
        {
            // Reads the parent form id stored by OpenForm.
            string parentFormTypeId = eventForm.UserDatasources[Userdatasource.ParentFormUid].ValueAsString;
            try
            {
                // Any exception from finding or updating the parent form is discarded, so closing
                // this window is never blocked by it.
                ReportActionForm.UpdateSmtpData(B1Form.GetForm(parentFormTypeId));
            }
            catch { }
        }

        private static void Update(B1Form eventForm, B1ItemEvent pVal)
        {
            B1Matrix matrix = eventForm.Matrixes[Matrix.Settings.Uid];
            // Copies grid edits into the datasource first, so validation and the records read
            // below see what the user typed.
            matrix.FlushToDataSource();
            
            // On duplicate names nothing is written and BubbleEvent is set to false, which cancels
            // the Ok press and leaves the window in update mode.
            if (ValidateConfiguration(eventForm))
            {
                B1DBDatasource datasource = eventForm.DBDatasources[Model.SmtpConfiguration.DatasourceTableName];
                bool saved = false;

                try
                {
                    // Queued removals are deleted before the remaining rows are saved; entries
                    // whose stored code is empty are skipped.
                    B1DataTable dataTable = eventForm.DataTables[DataTable.CodesToRemove.Uid];

                    for (int i = 0; i < dataTable.Rows.Count; i++)
                    {
                        string deletedCode = dataTable.GetValueAsString(DataTable.CodesToRemove.Columns.Code, i);

                        if (!string.IsNullOrEmpty(deletedCode))
                            SmtpConfigurationController.Remove(new Model.SmtpConfiguration { Code = deletedCode });
                    }

                    // Clearing the queue stops the same codes from being deleted again on the next
                    // save. If a delete throws, this line is not reached and the queue is kept for
                    // the next attempt.
                    dataTable.Rows.Clear();
                    
                    foreach (Model.SmtpConfiguration smtpConfiguration in B1DBDatasource.ObjectGenerator<Model.SmtpConfiguration>.GetRecords(datasource))
                        SmtpConfigurationController.AddOrUpdate(smtpConfiguration);
                    // Set only after every delete and every AddOrUpdate has succeeded; the finally
                    // block decides whether to reload from it.
                    saved = true;
                }
                catch (Exception ex)
                {
                    Notification.MessageBox(ex.Message);
                    // Cancels the Ok press so the form stays in update mode with the user's edits.
                    pVal.BubbleEvent = false;
                }
                finally
                {
                    // After a successful save the datasource and the grid are reloaded from the
                    // database, so the window shows what was really stored; after a failure the
                    // unsaved edits stay on screen. The controller caches are refreshed either way,
                    // so later report delivery does not use stale profiles.
                    if (saved)
                    {
                        datasource.Query();
                        matrix.LoadFromDataSource();
                    }
                    
                    SmtpConfigurationController.Refresh();
                    ReportConfigurationController.RefreshCachedConfigurations();
                }
            }
            else
            {
                pVal.BubbleEvent = false;
                Notification.StatusbarError(LRF.Translation.DuplicateNames);
            }
        }

        /// <summary>
        /// Returns false as soon as two rows share a name, compared case-insensitively through
        /// ToUpperInvariant: "Main" and "MAIN" both become "MAIN" and fail. Two empty names also
        /// count as duplicates. With zero rows the loop does not run and the result is true.
        /// </summary>
        private static bool ValidateConfiguration(B1Form eventForm)
        {
            B1DBDatasource datasource = eventForm.DBDatasources[Model.SmtpConfiguration.DatasourceTableName];
            List<string> configurationNames = new List<string>();

            bool valid = true;

            bool duplicateFound = false;
            for (int i = 0; i < datasource.Size; i++)
            {
                // The datasource size includes every row flushed from the grid, so new unsaved
                // lines are checked as well.
                string name = datasource.GetValueAsString(Model.SmtpConfiguration.Columns.Name, i).ToUpperInvariant();

                if (configurationNames.Contains(name))
                    duplicateFound = true;
                else
                    configurationNames.Add(name);

                if (duplicateFound)
                {
                    valid = false;
                    break;
                }
            }

            return valid;
        }
        #endregion

        #region Internal events handlers
        /// <summary>
        /// Blocks removal of a profile that any report action still uses. Otherwise it asks for
        /// confirmation, queues the code for deletion at the next save and drops the row from the
        /// grid and datasource.
        /// </summary>
        private static void RemoveLine(B1Form eventForm, B1ItemEvent pVal)
        {
            B1DBDatasource datasource = eventForm.DBDatasources[Model.SmtpConfiguration.DatasourceTableName];
            B1Matrix matrix = eventForm.Matrixes[Matrix.Settings.Uid];
            // Returns the first selected row counting from 0, or -1 when none is selected.
            int selectedRow = matrix.GetNextSelectedRow(0, BoOrderType.ot_RowOrder);

            if (selectedRow != -1)
            {
                // Loads the row into the datasource so the column's datasource value below reads
                // this row's code, not another one.
                matrix.GetLineData(selectedRow);

                string selectedConfigurationCode = matrix.Columns[Matrix.Settings.Columns.Code].GetDataSourceValueAsString();
                Dictionary<string, Model.ReportAction> reportActionsUsingConfiguration =
                    ReportActionController.GetReportActionsWithSmtpUsage(selectedConfigurationCode);

                if (reportActionsUsingConfiguration.Count > 0)
                {
                    // Joins the report action names from the dictionary keys, e.g. keys "Invoice"
                    // and "Order" give "[Invoice] [Order] " with a trailing space.
                    string reportActionNames =
                        reportActionsUsingConfiguration.Aggregate(string.Empty,
                                                                  (current, reportAction) =>
                                                                  current + string.Format("[{0}] ", reportAction.Key));

                    Notification.StatusbarError(string.Format(LRF.Translation.CantDeleteLineSinceItIsInUseInTheFollowingReportActions, reportActionNames));
                }
                else if (Notification.Prompt(SBO.QuariFen.LRF.SboTranslation.AreYouSureYouWantToDeleteTheSelectedLine))
                {
                    // The database delete waits until Update runs; closing without pressing Ok in
                    // update mode leaves the profile stored.
                    B1DataTable dataTable = eventForm.DataTables[DataTable.CodesToRemove.Uid];
                    dataTable.Rows.Add();
                    dataTable.SetValue(DataTable.CodesToRemove.Columns.Code, dataTable.Rows.Count - 1,
                                       selectedConfigurationCode);

                    matrix.Data.RemoveSelected(pVal, datasource, true, string.Empty, false);
                }
            }
            else
                Notification.StatusbarWarning(SBO.QuariFen.LRF.SboTranslation.NoLineSelected);
        }

        /// <summary>
        /// Adds a new row through the matrix helper, bound to the SMTP datasource and passing the
        /// Name column.
        /// </summary>
        private static void AddLine(B1Form eventForm, B1ItemEvent pVal)
        {
            B1DBDatasource datasource = eventForm.DBDatasources[Model.SmtpConfiguration.DatasourceTableName];

            eventForm.Matrixes[Matrix.Settings.Uid].Data.Add(pVal, datasource, true, Matrix.Settings.Columns.Name, false);
        }
        #endregion

        #region Form loading
        /// <summary>
        /// Entry point for opening the window from a parent form, whose uid is kept so closing can
        /// update it.
        /// </summary>
        public static void OpenForm(string parentFormUid)
        {
            B1Form eventForm = DesignForm();

            // Freezing the form during setup batches the changes; the using block ends the freeze
            // even if a step throws.
            using (eventForm.Freeze())
            {
                eventForm.AddEnviromentInformationToTitle();

                eventForm.UserDatasources[Userdatasource.ParentFormUid].ValueAsString = parentFormUid;
                // The query must run before LoadFromDataSource, otherwise the grid would show an
                // empty datasource.
                eventForm.DBDatasources[Model.SmtpConfiguration.DatasourceTableName].Query();

                B1Matrix matrix = eventForm.Matrixes[Matrix.Settings.Uid];
                matrix.LoadFromDataSource();
                matrix.AutoResizeColumns();
            }
        }
        

        /// <summary>
        /// Returns the layout saved as XML when GetFromXml finds it. Otherwise it builds the 720 by
        /// 480 fixed window, its datasources, removal queue table, matrix columns and buttons, then
        /// saves that layout so later opens load it from XML.
        /// </summary>
        private static B1Form DesignForm()
        {
            B1Form eventForm = B1Form.GetFromXml(FormType);

            if (eventForm == null)
            {
                eventForm = new B1Form(LRF.Translation.ManageSmtp, FormType, BoFormBorderStyle.fbs_Fixed, 720, 480, true);
                eventForm.DBDatasources.Add(Model.SmtpConfiguration.DatasourceTableName);
                eventForm.UserDatasources.Add(Userdatasource.ParentFormUid, BoDataType.dt_SHORT_TEXT, 254);
                var dataTable = eventForm.DataTables.Add(DataTable.CodesToRemove.Uid);
                // Single alphanumeric column of length 50 that holds the codes queued by
                // RemoveLine.
                dataTable.Columns.Add(DataTable.CodesToRemove.Columns.Code, BoFieldsType.ft_AlphaNumeric, 50);

                B1Matrix matrixThresholdConfiguration = eventForm.Matrixes.Add(Matrix.Settings.Uid, 600, 400, BoMatrixSelect.ms_Auto);

                // Each data column is bound to its field in the SMTP table, so FlushToDataSource
                // and LoadFromDataSource move values between grid and datasource.
                matrixThresholdConfiguration.Columns.AddEditText(Matrix.Settings.Columns.Hash, string.Empty, 20, false, true);
                matrixThresholdConfiguration.Columns.AddEditText(Matrix.Settings.Columns.Code, SBO.QuariFen.LRF.SboTranslation.Code, 50, true, false, Model.SmtpConfiguration.DatasourceTableName, Model.SmtpConfiguration.Columns.Code);
                matrixThresholdConfiguration.Columns.AddEditText(Matrix.Settings.Columns.Name, SBO.QuariFen.LRF.SboTranslation.Name, 50, true, true, Model.SmtpConfiguration.DatasourceTableName, Model.SmtpConfiguration.Columns.Name);
                matrixThresholdConfiguration.Columns.AddCheckBox(Matrix.Settings.Columns.UseAuthentication, LRF.Translation.UseAuthentication, 50, true, true, Model.SmtpConfiguration.DatasourceTableName, Model.SmtpConfiguration.Columns.UseAuthentication);
                matrixThresholdConfiguration.Columns.AddCheckBox(Matrix.Settings.Columns.UseTls, LRF.Translation.TLS, 50, true, true, Model.SmtpConfiguration.DatasourceTableName, Model.SmtpConfiguration.Columns.UseTls);
                matrixThresholdConfiguration.Columns.AddEditText(Matrix.Settings.Columns.Domain, LRF.Translation.Domain, 50, true, true, Model.SmtpConfiguration.DatasourceTableName, Model.SmtpConfiguration.Columns.Domain);
                matrixThresholdConfiguration.Columns.AddEditText(Matrix.Settings.Columns.Server, LRF.Translation.Server, 50, true, true, Model.SmtpConfiguration.DatasourceTableName, Model.SmtpConfiguration.Columns.Server);
                matrixThresholdConfiguration.Columns.AddEditText(Matrix.Settings.Columns.Port, LRF.Translation.Port, 25, true, true, Model.SmtpConfiguration.DatasourceTableName, Model.SmtpConfiguration.Columns.Port);
                matrixThresholdConfiguration.Columns.AddEditText(Matrix.Settings.Columns.Username, SBO.QuariFen.LRF.SboTranslation.Username, 50, true, true, Model.SmtpConfiguration.DatasourceTableName, Model.SmtpConfiguration.Columns.Username);
                matrixThresholdConfiguration.Columns.AddEditText(Matrix.Settings.Columns.Password, SBO.QuariFen.LRF.SboTranslation.Password, 50, true, true, Model.SmtpConfiguration.DatasourceTableName, Model.SmtpConfiguration.Columns.Password);
                matrixThresholdConfiguration.Columns.AddEditText(Matrix.Settings.Columns.FromMail, LRF.Translation.FromEmail, 50, true, true, Model.SmtpConfiguration.DatasourceTableName, Model.SmtpConfiguration.Columns.FromMail);
                
                eventForm.Buttons.AddBottomRight(Button.TestEmail, LRF.Translation.TestSelectedSMTP, 140);
                
                B1Button buttonAdd = eventForm.Buttons.Add(Button.Add, SBO.QuariFen.LRF.SboTranslation.Add);
                B1Button buttonRemove = eventForm.Buttons.Add(Button.Remove, SBO.QuariFen.LRF.SboTranslation.Remove);
                
                matrixThresholdConfiguration.Move(5, 5);
                // Position the matrix at 5,5 first so the Add and Remove buttons are placed
                // relative to its final location.
                matrixThresholdConfiguration.PlaceRelatedButtons(3, buttonAdd, buttonRemove);

                eventForm.AddSupportForHebrewLanguage();

                // Runs only on the build path, so this layout is reused on later opens.
                eventForm.SaveToXML();
            }

            return eventForm;
        }
        #endregion

        /// <summary>
        /// The topic id is set after the base call, so "EmailAction" is the value left in the event
        /// args.
        /// </summary>
        public override void ShowHelp(B1Form eventForm, HelpEventArgs e)
        {
            base.ShowHelp(eventForm, e);
            e.TopicId = "EmailAction";
        }

        /// <summary>
        /// Item ids of the window's custom buttons, matched in EventItem.
        /// </summary>
        private struct Button
        {
            public const string Add = "BOY_4";
            public const string Remove = "BOY_5";
            public const string TestEmail = "BOY_7";
        }

        #region Nested type: Matrix

        /// <summary>
        /// Ids of the settings matrix and its columns, used when building the layout and when
        /// reading rows.
        /// </summary>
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
                    public const string Domain = "BOY_2c";
                    public const string FromMail = "BOY_2d";
                    public const string Password = "BOY_2e";
                    public const string Server = "BOY_2f";
                    public const string UseAuthentication = "BOY_2g";
                    public const string Username = "BOY_2h";
                    public const string UseTls = "BOY_2j";
                    public const string Port = "BOY_2k";
                }
            }
        }

        #endregion

        #region Nested type: DataTable

        /// <summary>
        /// Ids of the form data table that queues profile codes for deletion until the next save.
        /// </summary>
        private struct DataTable
        {
            public struct CodesToRemove
            {
                public const string Uid = "BOY_3";

                public struct Columns
                {
                    public const string Code = "BOY_3a";
                }
            }
        }
        #endregion

        #region Nested type: Userdatasource

        /// <summary>
        /// Id of the user datasource holding the parent form's uid.
        /// </summary>
        private struct Userdatasource
        {
            public const string ParentFormUid = "BOY_6";
        }
        #endregion
        #region Constants
        /// <summary>
        /// Used both to create the window and to filter events in EventItem, so both must keep the
        /// same value.
        /// </summary>
        public const string FormType = "BOY_85_STMPMANAGER";
        #endregion
    }
}
