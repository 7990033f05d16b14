/*
 * Lets the user pick an installed printer and writes that choice into an edit field on another
 * form. OpenForm builds or loads the form, stores the parent form's unique ID and the target item
 * ID in two user data sources, and fills a grid with the installed printers. Choose or a
 * double-click reads those IDs back, sets the printer name in the parent field, switches the
 * parent to update mode if it was in OK mode, and closes the picker. A single click only selects
 * the row.
 */
using System;
using System.Drawing.Printing;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.Model;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using UniversalFunctions.LRF;
using HelpEventArgs = SBO.QuariFen.Model.HelpEventArgs;
using SboTranslation = SBO.QuariFen.LRF.SboTranslation;

namespace UniversalFunctions.Functions.CrystalReport.View
{
    public class ChoosePrinterForm : ModuleFormAdapter
    {
        public const string FormType = "BOY_41_PRINTER";

        public ChoosePrinterForm(AddonData addonData) : base(addonData)
        {
            DefinedFormType = FormType;
        }

        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);
            // Events of other form types are ignored.
            if (pVal.FormTypeEx != FormType) return;

            if (pVal.IsItemPressed(Buttons.Choose))
            {
                SelectPrinter(eventForm);
            }
            else if (pVal.EventType == BoEventTypes.et_ITEM_PRESSED && pVal.BeforeAction == false && pVal.ItemUID == Grid.Printers && pVal.Row != -1)
            {
                // A click adds the row to the grid's selection, so Choose has a row to read.
                eventForm.Grids[Grid.Printers].Rows.SelectedRows.Add(pVal.Row);
            }
            else if (pVal.EventType == BoEventTypes.et_DOUBLE_CLICK && pVal.BeforeAction == false && pVal.ItemUID == Grid.Printers && pVal.Row != -1)
            {
                SelectPrinter(eventForm);
            }
        }

        private static void SelectPrinter(B1Form eventForm)
        {
            // Set printer in parent form and close
            var parentForm = eventForm.UserDatasources[UserDatasource.ParentForm].ValueAsString;
            var parentItemUid = eventForm.UserDatasources[UserDatasource.ParentItemUid].ValueAsString;
            var grid = eventForm.Grids[Grid.Printers];
            var table = eventForm.DataTables[Datatable.Printers.Uid];

            // With no selected row nothing happens and the picker stays open.
            if (grid.Rows.SelectedRows.Count != 0)
            {
                // Only the first selected row in row order is used. It is mapped to its data-table
                // index because grid row numbers and data-table row numbers need not match.
                var whichRow = grid.Rows.SelectedRows.Item(0, BoOrderType.ot_RowOrder);
                var printer = table.GetValueAsString(Datatable.Printers.Columns.Printer, grid.GetDataTableRowIndex(whichRow));
                try
                {
                    var form = B1Form.GetForm(parentForm);
                    var edit = form.EditTexts[parentItemUid];
                    edit.SetDatasourceValue(printer);

                    // Writing a field on a form in OK mode moves that form to update mode, so the
                    // new value can be saved there.
                    if (form.Mode == BoFormMode.fm_OK_MODE)
                    {
                        form.SwitchToUpdate();
                    }
                }
                catch (Exception ex)
                {
                    // If the parent form or its field cannot be found, the error goes to the
                    // status bar, and the finally still closes the picker.
                    Notification.StatusbarError(Translation.CouldNotFindTheWindow + " (" + ex.Message + ")");
                }
                finally
                {
                    eventForm.Close();
                }
            }
        }

        public static void OpenForm(string parentFormUid, string parentItemUid)
        {
            var form = DesignForm();
            try
            {
                // Freezing stops redraws while the IDs and rows are filled, and the finally
                // unfreezes the form even if filling fails.
                form.Freeze();

                form.UserDatasources[UserDatasource.ParentForm].ValueAsString = parentFormUid;
                form.UserDatasources[UserDatasource.ParentItemUid].ValueAsString = parentItemUid;

                AddPrintersToChooseFrom(form);
            }
            finally
            {
                form.UnFreeze();
            }
        }

        private static B1Form DesignForm()
        {
            // A layout saved earlier as XML is reused. Only when none exists is the form built
            // here and saved, so later opens take the shorter path.
            var form = B1Form.GetFromXml(FormType);
            if (form == null)
            {
                form = new B1Form(SboTranslation.ChoosePrinter, FormType, BoFormBorderStyle.fbs_Fixed, 500, 400, false);

                // ParentForm holds up to 100 characters and ParentItemUid up to 10, which limits
                // the IDs OpenForm can store.
                form.UserDatasources.Add(UserDatasource.ParentForm, BoDataType.dt_SHORT_TEXT, 100);
                form.UserDatasources.Add(UserDatasource.ParentItemUid, BoDataType.dt_SHORT_TEXT, 10);

                var dataTable = form.DataTables.Add(Datatable.Printers.Uid);
                dataTable.Columns.Add(Datatable.Printers.Columns.Printer, BoFieldsType.ft_AlphaNumeric, 100);

                var grid = form.Grids.Add(Grid.Printers, dataTable, 470, 330, BoMatrixSelect.ms_Auto);
                grid.Move(5, 5);

                form.Buttons.AddOk(Buttons.Choose, SboTranslation.Choose);
                form.Buttons.AddCancel();

                form.AddSupportForHebrewLanguage();

                form.SaveToXML();
            }

            return form;
        }

        private static void AddPrintersToChooseFrom(B1Form eventForm)
        {
            var grid = eventForm.Grids[Grid.Printers];
            grid.RowHeaders.Width = 20;

            var printerColumn = grid.Columns[Datatable.Printers.Columns.Printer];
            printerColumn.Editable = false;
            printerColumn.TitleObject.Caption = SboTranslation.Printer;

            var printers = PrinterSettings.InstalledPrinters;
            var dataTable = eventForm.DataTables[Datatable.Printers.Uid];
            // All rows are added first and then filled by index, so row i holds the i-th installed
            // printer.
            dataTable.Rows.Add(printers.Count);

            for (var i = 0; i < printers.Count; i++)
            {
                var printer = printers[i];
                dataTable.SetValue(Datatable.Printers.Columns.Printer, i, printer);
            }

            grid.AutoResizeColumns();
        }

        public override void ShowHelp(B1Form eventForm, HelpEventArgs e)
        {
            base.ShowHelp(eventForm, e);
            // Help requests from this form open the CrystalReport topic.
            e.TopicId = "CrystalReport";
        }

        private struct Grid
        {
            public const string Printers = "BOY_3";
        }

        private struct UserDatasource
        {
            public const string ParentForm = "BOY_1";
            public const string ParentItemUid = "BOY_5";
        }

        private struct Datatable
        {
            public struct Printers
            {
                public const string Uid = "BOY_2";

                public struct Columns
                {
                    public const string Printer = "BOY_2a";
                }
            }
        }

        private struct Buttons
        {
            public const string Choose = "BOY_4";
        }
    }
}
