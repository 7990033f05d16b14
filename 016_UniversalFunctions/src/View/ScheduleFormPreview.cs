/*
 * Shows a floating, read-only preview that lists the first column of every row a SQL statement
 * returns, with one button that closes it. OpenForm gets the form from DesignForm, which loads the
 * saved XML layout or builds and saves one. It then runs the query, loads the values into the
 * form's data table and formats the grid through FormatGrid. If the query throws, an SQL error
 * form opens and the preview is closed. The nested structs hold the item and data-table
 * identifiers shared by the designer, the loader and the event handler.
 */
using System.Collections.Generic;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.Atrributes;
using SBO.QuariFen.LRF;
using SBO.QuariFen.View;
using SBO.DataAccess;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using UniversalFunctions.LRF;

namespace UniversalFunctions.View
{
    [ModuleForm(FormType)]
    public class ScheduleFormPreview : ModuleFormAdapter
    {
        public const string FormType = "BOY_41_SCHPREV";

        public ScheduleFormPreview(AddonData addonData)
            : base(addonData)
        {
            DefinedFormType = FormType;
        }

        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            pVal.DisableMatrixColumnSelectEx(FormType, Grids.Data);

            // The form-type check limits the close to this preview's own OK button.
            if (pVal.FormTypeEx == FormType && pVal.IsItemPressed(Buttons.Ok))
            {
                eventForm.Close();
            }
        }

        public static void OpenForm(string sql)
        {
            var form = DesignForm();
            try
            {
                // records stays null when the query throws; the catch opens the SQL error form
                // without rethrowing, and the null makes the preview close below.
                IDataLayerReader records = null;
                try
                {
                    records = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(sql);
                }
                catch
                {
                    SqlErrorForm.OpenForm(sql);
                }

                try
                {
                    if (records != null)
                    {
                        var rows = new List<B1DataTableRow>();
                        // Only column 0 of each row is kept, so a query with several columns still
                        // shows just its first one.
                        foreach (IDataLayerReaderRow row in records.Rows)
                        {
                            var cols = new List<B1DataTableColumn>(1);
                            cols.Add(new B1DataTableColumn(DataTable.Preview.Column.Key, row.GetValueAsString(0)));
                            rows.Add(new B1DataTableRow(cols));
                        }

                        form.DataTables[DataTable.Preview.Uid].LoadData(rows);

                        FormatGrid(form);
                    }
                    else
                    {
                        form.Close();
                    }
                }
                finally
                {
                    // The reader is closed even when loading or formatting throws.
                    if (records != null)
                        records.Close();
                }
            }
            finally
            {
                // The outer finally unfreezes the form however the query or the loading ends.
                form.UnFreeze();
            }
        }

        static void FormatGrid(B1Form form)
        {
            try
            {
                // Freeze pauses redrawing while the column is changed; the finally undoes it even
                // if a column lookup throws.
                form.Freeze();

                var grid = form.Grids[Grids.Data];

                var col = grid.EditTextColumns[DataTable.Preview.Column.Key];
                col.TitleObject.Caption = Translation.DocKey;
                col.Editable = false;
                col.Width = 255;

                grid.RowHeaders.Width = 25;
            }
            finally
            {
                form.UnFreeze();
            }
        }

        static B1Form DesignForm()
        {
            B1Form form = B1Form.GetFromXml(FormType);
            // When GetFromXml gives null, the form is built in code and then stored with SaveToXML
            // for later opens.
            if (form == null)
            {
                form = new B1Form(Translation.Preview, FormType, BoFormBorderStyle.fbs_Floating, 315, 350, false);

                var previewDataTable = form.DataTables.Add(DataTable.Preview.Uid);
                // The only column holds each key as text, up to 254 characters.
                previewDataTable.Columns.Add(DataTable.Preview.Column.Key, BoFieldsType.ft_AlphaNumeric, 254);

                var preview = form.Grids.Add(Grids.Data, previewDataTable, 300, 280, BoMatrixSelect.ms_Extended);
                preview.SelectionMode = BoMatrixSelect.ms_Auto;
                preview.Move(5, 5);

                // The OK button carries the Cancel caption; EventItem closes the form when it is
                // pressed.
                form.Buttons.AddOk(Buttons.Ok, SboTranslation.Cancel);
                form.AddSupportForHebrewLanguage();

                form.SaveToXML();
            }
            return form;
        }

        public override void ShowHelp(B1Form eventForm, SBO.QuariFen.Model.HelpEventArgs e)
        {
            base.ShowHelp(eventForm, e);
            // Set after the base handler runs, so this topic replaces whatever the base set.
            e.TopicId = "UniversalFunctionSchedules";
        }

        struct Buttons
        {
            public const string Ok = "BOY_10";
        }

        public struct DataTable
        {
            public struct Preview
            {
                public const string Uid = "BOY_8";

                public struct Column
                {
                    public const string Key = "BOY_6";
                }
            }
        }

        public struct Grids
        {
            public const string Data = "BOY_11";
        }
    }
}
