/*
 * Shows a read-only grid of business-partner update results, one row per ResultEntryCollection
 * entry, with success flag, code, name and note. OpenForm takes the form from DesignForm, where
 * the data table, grid and OK button are created once and saved as XML, then fills the rows and
 * sets captions and column behavior on every open.
 */
using QuickCreate.LRF;
using QuickCreate.Model;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.QuariFen.Model;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;

namespace QuickCreate.View
{
    public class UpdateResultForm : ModuleFormAdapter
    {
        private struct Datatable
        {
            public struct Result
            {
                public const string Uid = "BOY_D1";

                public struct Columns
                {
                    public const string Success = "BOY_D1A";
                    public const string Code = "BOY_D1B";
                    public const string Name = "BOY_D1C";
                    public const string Note = "BOY_D1D";
                }
            }
        }

        private struct Grid
        {
            public const string Result = "BOY_G1";
        }

        private const string FormType = "BOY_81_QCUR";

        public UpdateResultForm(AddonData addonData) : base(addonData)
        {
            DefinedFormType = FormType;
        }

        /// <summary>
        /// Results are written by index after preallocating Count rows, so an empty collection
        /// opens an empty grid; UnFreeze in finally restores drawing even if filling throws.
        /// </summary>
        public static void OpenForm(ResultEntryCollection results)
        {
            B1Form form = DesignForm();
            try
            {
                form.Freeze();

                form.AddEnviromentInformationToTitle();

                var datatable = form.DataTables[Datatable.Result.Uid];
                datatable.Rows.Add(results.Count);
                for (int i = 0; i < results.Count; i++)
                {
                    // Success is stored as "Y" or "N" in a one-character column that the grid
                    // shows as a checkbox.
                    datatable.SetValue(Datatable.Result.Columns.Success, i, results[i].Success ? "Y" : "N");
                    datatable.SetValue(Datatable.Result.Columns.Code, i, results[i].Code);
                    datatable.SetValue(Datatable.Result.Columns.Name, i, results[i].Name);
                    datatable.SetValue(Datatable.Result.Columns.Note, i, results[i].Note);
                }

                var grdResult = form.Grids[Grid.Result];

                var colSuccess = grdResult.CheckBoxColumns[Datatable.Result.Columns.Success];
                colSuccess.TitleObject.Caption = SboTranslation.Success;
                colSuccess.Editable = false;
                colSuccess.TitleObject.Sortable = true;


                var colBpCode = grdResult.EditTextColumns[Datatable.Result.Columns.Code];
                colBpCode.TitleObject.Caption = SboTranslation.BpCode;
                colBpCode.Editable = false;
                // Setting LinkedObjectType makes the code column a linked column for object type
                // "2".
                colBpCode.LinkedObjectType = "2";
                colBpCode.TitleObject.Sortable = true;

                var colBpName = grdResult.EditTextColumns[Datatable.Result.Columns.Name];
                colBpName.TitleObject.Caption = SboTranslation.BpName;
                colBpName.Editable = false;
                colBpName.TitleObject.Sortable = true;

                var colNote = grdResult.EditTextColumns[Datatable.Result.Columns.Note];
                colNote.TitleObject.Caption = Translation.ResultNotes;
                colNote.Editable = false;
                colNote.TitleObject.Sortable = true;

                grdResult.AutoResizeColumns();
            }
            finally
            {
                form.UnFreeze(); 
            }
        }

        /// <summary>
        /// The data table and grid belong to the saved layout here, so OpenForm can look them up
        /// directly by UID on both the new and the XML path.
        /// </summary>
        private static B1Form DesignForm()
        {
            var form = B1Form.GetFromXml(FormType);
            if (form == null)
            {
                form = new B1Form(Translation.UpdateResult, FormType, BoFormBorderStyle.fbs_Fixed, 590, 500);

                var datatable = form.DataTables.Add(Datatable.Result.Uid);
                datatable.Columns.Add(Datatable.Result.Columns.Success, BoFieldsType.ft_AlphaNumeric, 1);
                datatable.Columns.Add(Datatable.Result.Columns.Code, BoFieldsType.ft_AlphaNumeric, 20);
                datatable.Columns.Add(Datatable.Result.Columns.Name, BoFieldsType.ft_AlphaNumeric, 100);
                // Code and Name are alphanumeric of 20 and 100 characters; Note is a text column
                // of 254.
                datatable.Columns.Add(Datatable.Result.Columns.Note, BoFieldsType.ft_Text, 254);

                var grdResult = form.Grids.Add(Grid.Result, datatable, 580, 430, BoMatrixSelect.ms_None);
                grdResult.Move(5, 5);

                // The OK button uses UID "1" and is the only button on the form.
                form.Buttons.AddOk("1", SboTranslation.Ok);

                form.AddSupportForHebrewLanguage();
                form.SaveToXML();
            }

            return form;
        }

        /// <summary>
        /// Keeps the base help handling, then sets the topic to the QuickCreate entry.
        /// </summary>
        public override void ShowHelp(B1Form eventForm, HelpEventArgs e)
        {
            base.ShowHelp(eventForm, e);
            e.TopicId = "QuickCreate";
        }
    }
}
