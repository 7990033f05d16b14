/*
 * Shows the registered Word templates in a grid and writes the user's changes back through
 * ConfigurationFileController. OpenForm builds a data table with a hidden Code column, fills one
 * row per stored configuration and adds the grid and buttons. EventItem then adds an empty row on
 * the add button and saves on the update button. Save turns the rows into ConfigurationFile
 * objects plus a list of codes to remove, and after a successful update copies the codes back into
 * the hidden column.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LetterMerge.Control;
using LetterMerge.Model;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.UI;
using SBO.UI.Events;
using SboTranslation = SBO.QuariFen.LRF.SboTranslation;

namespace LetterMerge.View
{
    /// <summary>
    /// The letter merge configuration (menu BOY_20_01, or the browse button of the mass merge
    /// form): the Word templates offered for merges, with their description, file path and which
    /// one is the default. A row whose path is cleared is removed when the form is updated.
    /// </summary>
    public class ConfigurationForm : ModuleFormAdapter
    {
        /// <summary>
        /// EventItem compares each event against this type, so only this form's item events are
        /// handled.
        /// </summary>
        public const string FormType = "BOY_20_LMC";
        public const string MenuUid = "BOY_20_01";

        public ConfigurationForm(AddonData addonData)
            : base(addonData)
        {
            DefinedFormType = FormType;
        }

        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            base.EventMenu(pVal, eventForm);
            // The BeforeAction check makes the form open once per menu click and not for both the
            // before and the after event.
            if (pVal.MenuUID == MenuUid && !pVal.BeforeAction)
            {
                OpenForm();
            }
        }

        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);
            // Events of other form types return here, so a button "1" on another form does not
            // trigger a save.
            if (pVal.FormTypeEx != FormType)
                return;

            if (pVal.IsItemPressed(Button.AddLine, EventState.ebsAfter))
            {
                // The new row has an empty Code and Path, and Save skips it unless a path is typed
                // in.
                eventForm.DataTables[DataTable.Uid].Rows.Add();
            }
            else if (pVal.IsItemPressed(Button.Update, EventState.ebsAfter))
            {
                Save(eventForm);
            }
        }

        public static void OpenForm()
        {
            var form = new B1Form(LRF.Translation.LetterMergeConfiguration, FormType, BoFormBorderStyle.fbs_Fixed, 560, 300, false);
            // The form is frozen while its items are added, and the using block ends the freeze
            // before Update draws it.
            using (form.Freeze())
            {
                var dataTable = form.DataTables.Add(DataTable.Uid);
                dataTable.Columns.Add(DataTable.Columns.Code, BoFieldsType.ft_AlphaNumeric, 50);
                dataTable.Columns.Add(DataTable.Columns.Description, BoFieldsType.ft_AlphaNumeric, 100);
                dataTable.Columns.Add(DataTable.Columns.Path, BoFieldsType.ft_AlphaNumeric, 254);
                // Default is stored as "Y" or "N" text for the check box column, and Save reads
                // only "Y" as true.
                dataTable.Columns.Add(DataTable.Columns.Default, BoFieldsType.ft_AlphaNumeric, 1);

                var files = ConfigurationFileController.GetConfigurations().ToList();
                // All rows are added at once and then filled by index, so row i holds files[i].
                dataTable.Rows.Add(files.Count);
                for (int i = 0; i < files.Count; i++)
                {
                    dataTable.SetValue(DataTable.Columns.Code, i, files[i].Code);
                    dataTable.SetValue(DataTable.Columns.Description, i, files[i].Description);
                    dataTable.SetValue(DataTable.Columns.Path, i, files[i].Path);
                    dataTable.SetValue(DataTable.Columns.Default, i, files[i].Default ? "Y" : "N");
                }

                var grid = form.Grids.Add(Grid.Uid, dataTable, 530, 220, BoMatrixSelect.ms_None);
                // The code stays hidden but is kept per row, and Save uses it to tell stored rows
                // from new ones and to find the rows to remove.
                grid.Columns[DataTable.Columns.Code].Visible = false;
                grid.Columns[DataTable.Columns.Default].Type = BoGridColumnType.gct_CheckBox;
                grid.Move(10, 10);

                form.Buttons.AddOk(Button.Update, SboTranslation.Update);
                form.Buttons.Add(Button.AddLine, SboTranslation.Add);
                form.Buttons.AddCancel();
            }
            form.Update();
        }

        /// <summary>
        /// Stores the rows: rows with a path are added or updated, stored rows whose path was
        /// cleared are removed.
        /// </summary>
        private static void Save(B1Form eventForm)
        {
            var dataTable = eventForm.DataTables[DataTable.Uid];
            var files = new List<ConfigurationFile>();
            var codesToRemove = new List<string>();
            for (int i = 0; i < dataTable.Rows.Count; i++)
            {
                string code = dataTable.GetValueAsString(DataTable.Columns.Code, i);
                string path = dataTable.GetValueAsString(DataTable.Columns.Path, i);
                // A row with an empty path is never saved. With a code, for example "3", it is
                // added to codesToRemove, and without one (an added line left blank) it is
                // dropped.
                if (path == string.Empty)
                {
                    if (code != string.Empty)
                        codesToRemove.Add(code);
                    continue;
                }
                // An empty code is passed on as it is, which marks the row as new.
                files.Add(new ConfigurationFile(code, dataTable.GetValueAsString(DataTable.Columns.Default, i) == "Y",
                                                dataTable.GetValueAsString(DataTable.Columns.Description, i), path));
            }

            try
            {
                ConfigurationFileController.UpdateConfiguration(files, codesToRemove);
                // New rows got their codes from the controller; they are shown so a second update
                // changes the same rows.
                for (int i = 0, row = 0; i < dataTable.Rows.Count; i++)
                {
                    // This check matches the one in the first loop, so row walks files in the same
                    // order: rows with paths A, empty, B take the codes of files[0] and files[1].
                    if (dataTable.GetValueAsString(DataTable.Columns.Path, i) != string.Empty)
                        dataTable.SetValue(DataTable.Columns.Code, i, files[row++].Code);
                }
                Notification.StatusbarSuccess(SboTranslation.Update);
            }
            catch (Exception ex)
            {
                // When the update throws, the copy loop is skipped, so new rows keep an empty code
                // and only the message appears in the status bar.
                Notification.StatusbarError(ex.Message);
            }
        }

        private struct Button
        {
            /// <summary>
            /// "1" is the id AddOk is given, so the form's OK button serves as the Update button.
            /// </summary>
            public const string Update = "1";
            public const string AddLine = "BOY_01";
        }

        private struct Grid
        {
            public const string Uid = "BOY_02";
        }

        private struct DataTable
        {
            public const string Uid = "BOY_03";

            public struct Columns
            {
                public const string Code = "Code";
                public const string Description = "Description";
                public const string Path = "Path";
                public const string Default = "Default";
            }
        }
    }
}
