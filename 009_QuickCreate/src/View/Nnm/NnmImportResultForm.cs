/*
 * Shows the outcome of an import as a read-only grid, one row per result entry. OpenForm gets the
 * form from DesignForm, which loads a saved XML definition or builds the layout and saves it. It
 * then copies every entry into the form's data table, closes the other search and campaign forms
 * of the same area, and sets grid captions and sorting. Last it posts the success and failure
 * counts to the status bar. All of this runs while the form is frozen, and a finally block always
 * unfreezes it.
 */
using SBO.UI.FormItems;
using System;
using System.Linq;

namespace QuickCreate.View.Nnm {
    public class NnmImportResultForm {
        public const string FormType = "BOY_23_NIRF";

        /// <summary>
        /// Every entry must be an NnmResultEntry, because the contact name is read through a cast;
        /// an entry of another type throws before the grid is shaped.
        /// </summary>
        public static void OpenForm(Model.ResultEntryCollection resultEntryCollection) {
            var form = DesignForm();
            try {
                form.Freeze();
                var dt = form.DataTables[Datatables.Result.Uid];
                // Adds all rows in one call, so the loop below can write to rows 0 to Count-1 by
                // index.
                dt.Rows.Add(resultEntryCollection.Count);
                // The counts exist only for the status bar message: seven entries with five
                // successes give "Success: 5 - Failure: 2".
                var success = resultEntryCollection.Count(x => x.Success);
                var fail = resultEntryCollection.Count(x => !x.Success);
                for (int i = 0; i < resultEntryCollection.Count; i++) {
                    // The flag is written as "Y" or "N" so it fits the one-character Success
                    // column that DesignForm defines and the check box column shows below.
                    dt.SetValue(Datatables.Result.Columns.Success, i, resultEntryCollection[i].Success ? "Y" : "N");
                    dt.SetValue(Datatables.Result.Columns.Code, i, resultEntryCollection[i].Code);
                    dt.SetValue(Datatables.Result.Columns.Name, i, resultEntryCollection[i].Name);
                    dt.SetValue(Datatables.Result.Columns.ContactName, i, ((Model.Nnm.NnmResultEntry)resultEntryCollection[i]).ContactName);
                    dt.SetValue(Datatables.Result.Columns.Note, i, resultEntryCollection[i].Note);
                }
                // Closes the campaign, full-load and search result forms before the grid is
                // configured; this result form is not one of those types, so it stays open.
                CloseOpenForms(form);
                var grid = form.Grids[Grids.Result];
                var success_column = grid.CheckBoxColumns[Datatables.Result.Columns.Success];
                success_column.TitleObject.Caption = "Success";
                success_column.Editable = false;
                success_column.TitleObject.Sortable = true;
                var code_column = grid.EditTextColumns[Datatables.Result.Columns.Code];
                code_column.TitleObject.Caption = "Bp Code";
                code_column.Editable = false;
                code_column.LinkedObjectType = "2";
                code_column.TitleObject.Sortable = true;
                var name_column = grid.EditTextColumns[Datatables.Result.Columns.Name];
                name_column.TitleObject.Caption = "Bp";
                name_column.Editable = false;
                name_column.TitleObject.Sortable = true;
                var contact_column = grid.EditTextColumns[Datatables.Result.Columns.ContactName];
                contact_column.TitleObject.Caption = "Contact";
                contact_column.Editable = false;
                contact_column.TitleObject.Sortable = true;
                var note_column = grid.EditTextColumns[Datatables.Result.Columns.Note];
                note_column.TitleObject.Caption = "Notes";
                note_column.Editable = false;
                note_column.TitleObject.Sortable = true;
                // Runs after captions are set, so column widths take the caption text into
                // account.
                grid.AutoResizeColumns();
                SBO.UI.Notification.StatusbarSuccess("Success: " + success + " - Failure: " + fail, SAPbouiCOM.BoMessageTime.bmt_Long);
            } finally {
                // Unfreezing in finally keeps the form from staying frozen if a cast or SetValue
                // throws.
                form.UnFreeze();
            }
        }

        /// <summary>
        /// Walks every open form and closes those whose TypeEx matches one of three form types.
        /// </summary>
        private static void CloseOpenForms(SBO.UI.B1Form form) {
            foreach (var item in SBO.UI.B1Form.GetOpenForms()) {
                if (item.TypeEx == NnmCampaignForm.FormType) {
                    item.Close();
                } else if (item.TypeEx == NnmFullLoadForm.FormType) {
                    item.Close();
                } else if (item.TypeEx == NnmSearchResultForm.FormType) {
                    item.Close();
                }
            }
        }

        /// <summary>
        /// Builds the layout only when GetFromXml returns null; SaveToXML stores it, so later calls
        /// load the saved design instead of adding the data table and grid again.
        /// </summary>
        private static SBO.UI.B1Form DesignForm() {
            var form = SBO.UI.B1Form.GetFromXml(FormType);
            if (form == null) {
                form = new SBO.UI.B1Form(ImportResults, FormType, SAPbouiCOM.BoFormBorderStyle.fbs_Sizable, 700, 500);

                // Column widths: 1 for the Y/N flag, 20 for the code, 100 for the name, 50 for the
                // contact, and a 254 text column for notes.
                var dt = form.DataTables.Add(Datatables.Result.Uid);
                dt.Columns.Add(Datatables.Result.Columns.Success, SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 1);
                dt.Columns.Add(Datatables.Result.Columns.Code, SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 20);
                dt.Columns.Add(Datatables.Result.Columns.Name, SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 100);
                dt.Columns.Add(Datatables.Result.Columns.ContactName, SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 50);
                dt.Columns.Add(Datatables.Result.Columns.Note, SAPbouiCOM.BoFieldsType.ft_Text, 254);
                form.Grids.Add(Grids.Result, dt, 680, 430).Move(5, 5);

                // Uses item id "1" for the OK button, with its caption taken from the shared
                // translation.
                form.Buttons.AddOk("1", SBO.QuariFen.LRF.SboTranslation.Ok);
                form.SaveToXML();
            }
            return form;
        }

        /// <summary>
        /// Fixed English caption passed to the form constructor as the window title.
        /// </summary>
        private static string ImportResults {
            get {
                //SBO(NNM_FORM_IMPORT_RESULTS)***************************************************START
                //ENU=Import Results
                //SBO(NNM_FORM_IMPORT_RESULTS)***************************************************SLUT
                return "Import Results";
            }
        }

        /// <summary>
        /// Ids for the data table and its columns; the grid binds to these ids, so they must stay
        /// unique within the form.
        /// </summary>
        struct Datatables {
            public struct Result {
                public const string Uid = "BOY_DT1";

                public struct Columns {
                    public const string Success = "BOY_DT1A";
                    public const string Code = "BOY_DT1B";
                    public const string Name = "BOY_DT1C";
                    public const string Note = "BOY_DT1D";
                    public const string ContactName = "BOY_DT1E";
                }
            }
        }

        struct Grids {
            public const string Result = "BOY_G1";
        }
    }
}
