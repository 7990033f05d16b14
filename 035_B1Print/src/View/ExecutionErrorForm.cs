/*
 * Shows a list of execution errors in a fixed-size window with a caption giving the error count
 * and a single-column grid holding one row per error description. OpenForm logs every error first
 * and then builds or loads the window through DesignForm. DesignForm creates the layout in code
 * only when GetFromXml finds none, and saves it with SaveToXML for later openings. If the window
 * cannot be shown while a modal window is active, the user gets a message box and the logged
 * entries remain the record.
 */
namespace B1Print.View
{
    using System;
    using System.Collections.Generic;
    using B1Print.Control.DI;
    using B1Print.IXVONIX;
    using B1Print.Model;
    using SAPbouiCOM;
    using SBO.QuariFen;
    using SBO.QuariFen.Model;
    using SBO.UI;
    using SBO.UI.FormItems;

    public class ExecutionErrorForm : ModuleFormAdapter
    {
        /// <summary>
        /// Form type UID used both to load a saved layout and to register the built one.
        /// </summary>
        private const string FormType = "BOY_85_EXERROR";

        public ExecutionErrorForm(AddonData addonData)
            : base(addonData)
        {
            DefinedFormType = FormType;
        }

        public static void OpenForm(List<ExecutionError> errors)
        {
            foreach (var executionError in errors)
            {
                // Logging happens before any UI work, so each error's description and exception
                // reach the log even when the window later fails to open.
                SBO.Logging.Log.WriteDefaultLogEntry(string.Format("{0} ({1})", executionError.Description, executionError.Exception));
            }

            try
            {
                var form = DesignForm();
                // Freezing the form batches the caption, row and grid changes into a single
                // redraw.
                using (form.Freeze())
                {
                    form.AddEnviromentInformationToTitle();
                    form.StaticTexts[StaticText.Note].Caption = string.Format(Translation.NumberOfErrorsOccured, errors.Count);

                    var dataTable = form.DataTables[DataTable.Result.Uid];
                    // Adds all rows in one call so the loop can fill them by index; for three
                    // errors, rows 0, 1 and 2 receive errors[0..2].
                    dataTable.Rows.Add(errors.Count);

                    for (int i = 0; i < errors.Count; i++)
                    {
                        dataTable.SetValue(DataTable.Result.Columns.Error, i, errors[i].Description);
                    }

                    var grid = form.Grids[Grid.Result];
                    grid.Columns[DataTable.Result.Columns.Error].TitleObject.Caption = Translation.ErrorDuringExecution;
                    // Resize runs after the rows are filled so column widths fit the actual
                    // descriptions.
                    grid.AutoResizeColumns();
                }
            }
            catch (Exception)
            {
                // A failure is swallowed only when the active form is modal; any other failure is
                // rethrown to the caller.
                if (B1Form.ActiveForm.Modal)
                {
                    Notification.MessageBox("Could not show error window as there was a modal window (SDK limitation). Please see the Eventlog for details on the error instead");
                }
                else
                {
                    throw;
                }
            }
        }

        private static B1Form DesignForm()
        {
            var form = B1Form.GetFromXml(FormType);
            if (form == null)
            {
                // Reached only when no saved layout exists; the 810 by 600 size leaves room for
                // the 780 by 505 grid plus the note.
                form = new B1Form(Translation.ErrorDuringExecution, FormType, BoFormBorderStyle.fbs_Fixed, 810, 600);
                var note = form.StaticTexts.Add(StaticText.Note, string.Empty, 700);

                var dataTable = form.DataTables.Add(DataTable.Result.Uid);
                dataTable.Columns.Add(DataTable.Result.Columns.Error, BoFieldsType.ft_Text);

                var result = form.Grids.Add(Grid.Result, dataTable, 780, 505, BoMatrixSelect.ms_None);

                form.Buttons.AddOk("2", SBO.QuariFen.LRF.SboTranslation.Cancel);

                // Positioning happens after both items exist because PlaceBelow measures from the
                // note's final position, leaving a 10-pixel gap.
                note.Move(5, 5);
                result.PlaceBelow(note, 10);

                form.AddSupportForHebrewLanguage();
                form.SaveToXML();
            }

            return form;
        }

        public override void ShowHelp(B1Form eventForm, HelpEventArgs e)
        {
            base.ShowHelp(eventForm, e);
            // Set after the base call so the base topic is replaced with an empty one.
            e.TopicId = string.Empty;
        }

        private struct StaticText
        {
            public const string Note = "BOY_1";
        }

        private struct DataTable
        {
            public struct Result
            {
                public const string Uid = "BOY_2";

                public struct Columns
                {
                    public const string Error = "BOY_3";
                }
            }
        }

        private struct Grid
        {
            public const string Result = "BOY_4";
        }
    }
}
