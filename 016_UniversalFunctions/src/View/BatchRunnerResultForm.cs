/*
 * Shows the outcome of a batch export run. OpenForm first logs each failed status as an error. It
 * then builds or reloads the form and writes a summary line with the total, succeeded and failed
 * counts. Finally it splits the statuses into two grids, successes above and failures below, each
 * row holding the status's text form in a single wide column. The selection form's runner opens it
 * both for normal results and for a run that threw.
 */
using System.Collections.Generic;
using System.Linq;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.QuariFen.Model;
using SBO.Logging;
using SBO.UI;
using SBO.UI.FormItems;
using UniversalFunctions.LRF;
using UniversalFunctions.Model;

namespace UniversalFunctions.View
{
    /// <summary>
    /// Defines the <see cref="BatchRunnerResultForm" />
    /// </summary>
    public class BatchRunnerResultForm : ModuleFormAdapter
    {
        /// <summary>
        /// Defines the FormType
        /// </summary>
        public const string FormType = "BOY_41_BATCHRSERFROM";

        /// <summary>
        /// Defines the Grid
        /// </summary>
        private struct Grid
        {
            /// <summary>
            /// DesignForm places the success grid directly below the note and the error grid below
            /// the success grid.
            /// </summary>
            public const string ResultSuccess = "BOY_4";
            public const string ResultError = "BOY_7";
        }

        /// <summary>
        /// Defines the DataTable
        /// </summary>
        private struct DataTable
        {
            /// <summary>
            /// Defines the ErrorResult
            /// </summary>
            public struct ErrorResult
            {
                public const string Uid = "BOY_2";

                /// <summary>
                /// Defines the Columns
                /// </summary>
                public struct Columns
                {
                    public const string Error = "BOY_3";
                }
            }

            /// <summary>
            /// Defines the SucessResult
            /// </summary>
            public struct SucessResult
            {
                public const string Uid = "BOY_5";

                /// <summary>
                /// Defines the Columns
                /// </summary>
                public struct Columns
                {
                    public const string Success = "BOY_6";
                }
            }
        }

        /// <summary>
        /// Defines the StaticText
        /// </summary>
        private struct StaticText
        {
            /// <summary>
            /// Summary label whose caption OpenForm replaces with the counts.
            /// </summary>
            public const string Note = "BOY_1";
        }

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="BatchRunnerResultForm"/> class.
        /// </summary>
        /// <param name="addonData">The <see cref="AddonData"/>.</param>
        public BatchRunnerResultForm(AddonData addonData)
            : base(addonData)
        {
            DefinedFormType = FormType;
        }

        #endregion

        #region Use this form

        /// <summary>
        /// <para>This Method will open the form.</para>
        /// </summary>
        public static void OpenForm(List<UniversalFunctionGenerationStatus> result)
        {
            // Failures are logged before any UI work, so they reach the log even if building the
            // form fails.
            foreach (UniversalFunctionGenerationStatus universalFunctionGenerationStatus in result.Where(x=>x.Success==false))
            {
                Log.WriteDefaultLogEntry(universalFunctionGenerationStatus.ToString(),LogEntryType.Error);
            }
            var sapForm = DesignForm();
            try
            {
                sapForm.Freeze();
                sapForm.AddEnviromentInformationToTitle();
                // The format receives the total, succeeded and failed counts in that order. For
                // five statuses with one failure, the arguments are 5, 4 and 1.
                sapForm.StaticTexts[StaticText.Note].Caption = string.Format(Translation.ResultStaus, result.Count, result.Count(x=>x.Success), result.Count(x => x.Success==false));
                var success = result.Where(x => x.Success).ToList();
                LoadSuccess(sapForm, success);
                var error = result.Where(x => !x.Success).ToList();
                LoadErrors(sapForm, error);
            }
            catch (System.Exception e)
            {

                // Errors while filling the form are logged and rethrown unchanged, and the finally
                // still unfreezes the form.
                Log.WriteDefaultLogEntry("Error opening form: " + e, LogEntryType.Error);
                throw ;
            }
            finally
            {
                sapForm.UnFreeze();
            }
        }

        /// <summary>
        /// The LoadSuccess
        /// </summary>
        /// <param name="f">The <see cref="B1Form"/></param>
        /// <param name="success">The success<see cref="List{UniversalFunctionGenerationStatus}"/></param>
        static void LoadSuccess(B1Form f, List<UniversalFunctionGenerationStatus> success)
        {
            var dt = f.DataTables[DataTable.SucessResult.Uid];
            // Adds success.Count rows at once, then writes the text of the i-th status into row i.
            dt.Rows.Add(success.Count);
            for (int i = 0; i < success.Count; i++)
            {
                dt.SetValue(DataTable.SucessResult.Columns.Success, i, success[i].ToString());
            }
            B1Grid grid = f.Grids[Grid.ResultSuccess];
            B1GridColumn col = grid.Columns[DataTable.SucessResult.Columns.Success];
            col.Width = 775;
            col.TitleObject.Caption = Translation.Success;
            grid.RowHeaders.Width = 25;
        }

        /// <summary>
        /// The LoadErrors
        /// </summary>
        /// <param name="f">The <see cref="B1Form"/></param>
        /// <param name="errors">The errors<see cref="List{UniversalFunctionGenerationStatus}"/></param>
        static void LoadErrors(B1Form f, List<UniversalFunctionGenerationStatus> errors)
        {
            var dt = f.DataTables[DataTable.ErrorResult.Uid];
            // Fills the table the same way as LoadSuccess, but with the failed statuses into the
            // error table and grid.
            dt.Rows.Add(errors.Count);
            for (int i = 0; i < errors.Count; i++)
            {
                dt.SetValue(DataTable.ErrorResult.Columns.Error, i, errors[i].ToString());
            }
            B1Grid grid = f.Grids[Grid.ResultError];
            B1GridColumn col = grid.Columns[DataTable.ErrorResult.Columns.Error];
            col.TitleObject.Caption = Translation.ErrorDuringExecution;
            col.Width = 775;
            grid.RowHeaders.Width = 25;
        }

        #endregion

        #region Form Definition

        /// <summary>
        /// The DesignForm
        /// </summary>
        /// <returns>The <see cref="B1Form"/></returns>
        static B1Form DesignForm()
        {
            // The form is built in code only when no saved layout exists, and SaveToXML stores it
            // for later calls.
            var sapForm = B1Form.GetFromXml(FormType);

            if (sapForm == null)
            {
                sapForm = new B1Form(Translation.Result, FormType, BoFormBorderStyle.fbs_Fixed,
                    810, 600, false);

                B1StaticText txtNote = sapForm.StaticTexts.Add(StaticText.Note, Translation.Result, 700);

                var dtSuccess = sapForm.DataTables.Add(DataTable.SucessResult.Uid);
                dtSuccess.Columns.Add(DataTable.SucessResult.Columns.Success, BoFieldsType.ft_Text, -1);

                var dt = sapForm.DataTables.Add(DataTable.ErrorResult.Uid);
                dt.Columns.Add(DataTable.ErrorResult.Columns.Error, BoFieldsType.ft_Text, -1);

                B1Grid grdSuccess = sapForm.Grids.Add(Grid.ResultSuccess, dtSuccess, 790, 250, BoMatrixSelect.ms_None);
                B1Grid grd = sapForm.Grids.Add(Grid.ResultError, dt, 790, 250, BoMatrixSelect.ms_None);

                sapForm.Buttons.AddOk("2", SboTranslation.Cancel);

                // The note sits at (5,5), the success grid 10 below it, and the error grid 10
                // below that.
                txtNote.Move(5, 5);
                grdSuccess.PlaceBelow(txtNote, 10);
                grd.PlaceBelow(grdSuccess, 10);

                sapForm.AddSupportForHebrewLanguage();

                sapForm.SaveToXML();
            }

            return sapForm;
        }

        /// <summary>
        /// Possibility to alter the behavior of the Help button.
        /// </summary>
        /// <param name="eventForm">current <see cref="B1Form"/> object</param>
        /// <param name="e"> The <see cref="HelpEventArgs"/></param>
        public override void ShowHelp(B1Form eventForm, HelpEventArgs e)
        {
            base.ShowHelp(eventForm, e);
            // Same help topic as the batch selection form.
            e.TopicId = "UniversalFunctionBatchRunner";
        }

        #endregion

    }
}
