/*
 * Edits the rows of a user table of launcher functions, each holding a name, a program path and
 * arguments, through a matrix bound to a database datasource. OpenForm gets the form from
 * DesignForm, which reuses a saved XML layout when one exists, then queries the table into the
 * matrix. EventItem routes this form's events: a double-click in the program column opens a file
 * chooser, and the add and remove buttons edit matrix lines. Pressing item "1" sends every row,
 * plus the codes gathered by earlier removals, to DataLauncherController and then reloads the
 * table.
 */
using System;
using System.Collections.Generic;
using FunctionButtons.Control;
using FunctionButtons.LRF;
using FunctionButtons.Model;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.QuariFen.Model;
using SBO.UI;
using SBO.UI.Dialogs;
using SBO.UI.Events;
using SBO.UI.FormItems;
using Translation = FunctionButtons.LRF.Translation;

namespace FunctionButtons.View
{
    public class DataLauncherFunctionsForm : ModuleFormAdapter
    {
        #region Constants

        public const string FormType = "BOY_BUTTON_DLF";

        private const string FunctionsTable = "@BOY_BUTTONS_DLF";

        #endregion

        /// <summary>
        /// Codes of removed lines, filled by RemoveFunctionLine and passed by UpdateFunctions to
        /// the controller together with the current rows. Lines whose code is empty are never
        /// added.
        /// </summary>
        private readonly List<string> _functionCodesToDelete = new List<string>();

        public DataLauncherFunctionsForm(AddonData addonData) : base(addonData)
        {
            DefinedFormType = FormType;
        }

        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            // Runs before the form-type check below; the call is given this form type, the matrix
            // and the hash column itself.
            pVal.DisableMatrixColumnSelectEx(FormType, Matrix.Lines.Uid, Matrix.Lines.Columns.Hash);

            if (pVal.FormTypeEx != FormType) return;

            // Handled before the default action. Row 0 is excluded, so a double-click on the
            // column title opens no dialog.
            if (pVal.BeforeAction && pVal.EventType == BoEventTypes.et_DOUBLE_CLICK && pVal.ItemUID == Matrix.Lines.Uid && pVal.ColUID == Matrix.Lines.Columns.Program && pVal.Row != 0)
            {
                // Open the "Choose file" dialog
                ChooseFile(pVal, eventForm);
            }
            else if (pVal.IsItemPressed(Button.Add))
            {
                AddFunctionLine(pVal, eventForm);
            }
            else if (pVal.IsItemPressed(Button.Remove))
            {
                RemoveFunctionLine(pVal, eventForm);
            }
            else if (pVal.IsItemPressed("1"))
            {
                UpdateFunctions(eventForm);
            }
        }

        private void UpdateFunctions(B1Form eventForm)
        {
            var matrixLines = eventForm.Matrixes[Matrix.Lines.Uid];
            // Copies pending cell edits into the datasource; without it the loop below would read
            // the values as they were before the user typed.
            matrixLines.FlushToDataSource();

            var ds = eventForm.DBDatasources[FunctionsTable];
            var functions = new List<DataLauncherFunction>();

            // One DataLauncherFunction is built per datasource row, so the controller receives the
            // full table as currently shown, not only the changed lines.
            for (var i = 0; i < ds.Size; i++)
            {
                functions.Add(
                    new DataLauncherFunction(
                        ds.GetValueAsString(Field.Code, i),
                        ds.GetValueAsString(Field.Name, i),
                        ds.GetValueAsString(Field.Program, i),
                        ds.GetValueAsString(Field.Arguments, i)
                        ));
            }

            DataLauncherController.UpdateDataLauncherFunctions(functions, _functionCodesToDelete);

            // Requeries the table and reloads the matrix so the lines show the stored state after
            // the controller's update.
            ds.Query();
            matrixLines.LoadFromDataSource();
        }

        private void RemoveFunctionLine(B1ItemEvent pVal, B1Form eventForm)
        {
            var matrixLines = eventForm.Matrixes[Matrix.Lines.Uid];
            var ds = eventForm.DBDatasources[FunctionsTable];

            // Returns the first selected row in row order, or -1 when none is selected; in that
            // case nothing is prompted or removed.
            var lineToBeRemoved = matrixLines.GetNextSelectedRow(0, BoOrderType.ot_RowOrder);

            if (lineToBeRemoved != -1 && Notification.Prompt(Translation.AreYouSureYouWantToRemoveTheSelectedFunction))
            {
                // Loads that matrix row into the datasource so the following read of Code refers
                // to it.
                matrixLines.GetLineData(lineToBeRemoved);

                var funcCode = ds.GetValueAsString(Field.Code);

                // A line with an empty code adds nothing to the delete list, but it is still
                // removed from the matrix below.
                if (funcCode != string.Empty) _functionCodesToDelete.Add(funcCode);

                matrixLines.Data.RemoveSelected(pVal, ds, true, SboTranslation.NoLineSelected);
            }
        }

        private static void AddFunctionLine(B1ItemEvent pVal, B1Form eventForm)
        {
            var matrixLines = eventForm.Matrixes[Matrix.Lines.Uid];
            var ds = eventForm.DBDatasources[FunctionsTable];

            matrixLines.Data.Add(pVal, ds, true, Matrix.Lines.Columns.Name);
        }

        /// <summary>
        /// Chooses the file to be the program for the function.
        /// </summary>
        /// <param name="pVal"><see cref="B1ItemEvent"/></param>
        /// <param name="eventForm"><see cref="B1Form"/></param>
        private static void ChooseFile(B1ItemEvent pVal, B1Form eventForm)
        {
            string file = OpenFileDialog.ChooseFile();
            if (!string.IsNullOrEmpty(file))
                eventForm.Matrixes[Matrix.Lines.Uid].Columns[Matrix.Lines.Columns.Program].SetValue(pVal.Row, file);
        }

        private static B1Form DesignForm()
        {
            // Reuses the layout saved by SaveToXML below; only a call with no saved layout builds
            // the form in code.
            var eventForm = B1Form.GetFromXml(FormType);
            if (eventForm != null) return eventForm;

            eventForm = new B1Form(LRF.Translation.DataLauncherFunctions, FormType, BoFormBorderStyle.fbs_Sizable, 600, 280, true);
            eventForm.DBDatasources.Add(FunctionsTable); //Table record function

            //Layout
            var btnAdd = eventForm.Buttons.Add(Button.Add, SboTranslation.Add);
            var btnRemove = eventForm.Buttons.Add(Button.Remove, SboTranslation.Remove);

            var matrixLines = eventForm.Matrixes.Add(Matrix.Lines.Uid, 493, 200, BoMatrixSelect.ms_Auto);
            matrixLines.Columns.AddEditText(Matrix.Lines.Columns.Hash, String.Empty, 25, false, true);
            // The Code column is bound to the table's Code field, so RemoveFunctionLine and
            // UpdateFunctions can read each line's code from the datasource.
            matrixLines.Columns.AddEditText(Matrix.Lines.Columns.Code, String.Empty, 100, false, false, FunctionsTable, Field.Code);
            matrixLines.Columns.AddEditText(Matrix.Lines.Columns.Name, SboTranslation.Name, 150, true, true, FunctionsTable, Field.Name);
            matrixLines.Columns.AddEditText(Matrix.Lines.Columns.Program, FunctionButtons.LRF.Translation.Program, 150, true, true, FunctionsTable, Field.Program);
            matrixLines.Columns.AddEditText(Matrix.Lines.Columns.Arguments, SboTranslation.Parameters, 150, true, true, FunctionsTable, Field.Arguments);

            matrixLines.Move(5, 5);
            matrixLines.PlaceRelatedButtons(5, btnAdd, btnRemove);

            eventForm.AddSupportForHebrewLanguage();

            // Stores the built layout so later calls return early through GetFromXml above.
            eventForm.SaveToXML();

            return eventForm;
        }

        public static void OpenForm()
        {
            var eventForm = DesignForm();

            try
            {
                // Freeze and UnFreeze are paired in try/finally, so the form is unfrozen even if
                // the query or the load throws.
                eventForm.Freeze();

                eventForm.DBDatasources[FunctionsTable].Query();

                eventForm.Matrixes[Matrix.Lines.Uid].LoadFromDataSource();
            }
            finally
            {
                eventForm.UnFreeze();
            }
        }

        public override void ShowHelp(B1Form eventForm, HelpEventArgs e)
        {
            base.ShowHelp(eventForm, e);
            // Set after the base call, so this topic replaces whatever the base handler assigned.
            e.TopicId = "DataLauncherFunctionConfiguration";
        }

        #region Nested type: Button

        struct Button
        {
            public const string Add = "BOY_1";
            public const string Remove = "BOY_2";
        }

        #endregion

        #region Nested type: Field

        /// <summary>
        /// Column names in the functions table, used both for binding the matrix columns and for
        /// reading rows from the datasource.
        /// </summary>
        struct Field
        {
            public const string Code = "Code";
            public const string Name = "U_BOY_NAME";
            public const string Program = "U_BOY_FILE";
            public const string Arguments = "U_BOY_ARG";
        }

        #endregion

        #region Nested type: Matrix

        struct Matrix
        {
            #region Nested type: Lines

            public struct Lines
            {
                #region Nested type: Columns

                public struct Columns
                {
                    public const string Arguments = "BOY_3e";
                    public const string Code = "BOY_3b";
                    public const string Hash = "BOY_3a";
                    public const string Name = "BOY_3c";
                    public const string Program = "BOY_3d";
                }

                #endregion

                public const string Uid = "BOY_3";
            }

            #endregion
        }

        #endregion
    }
}
