/*
 * Shows a sizable grid that pairs each code from an import file with the code assigned to it
 * during import. Pressing a new code's link opens the matching configuration. OpenForm builds or
 * reloads the form, records the result type in a static field, stores the sender form type and
 * fills one grid row per mapping. EventItem runs for forms of this type and checks for the link
 * press. GoToNewConfiguration then reads that row's new code and opens either a report definition
 * or a report action form. Because resultType is static, every open instance uses the type set by
 * the latest OpenForm call.
 */
using B1Print.Control;
using B1Print.Control.ImportExport;
using B1Print.IXVONIX;
using B1Print.Model;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.QuariFen.Model;
using SBO.UI;
using SBO.UI.Events;
using SAPbouiCOM;
using SBO.UI.FormItems;

namespace B1Print.View
{
    internal class ImportResultForm : ModuleFormAdapter
    {
        public const string FormType = "BOY_41_IRFCD";
        /// <summary>
        /// Set by each OpenForm call and read on link presses; it holds the enum's default value
        /// until OpenForm first runs.
        /// </summary>
        private static ImportResultType resultType;

        public ImportResultForm(AddonData addonData)
            : base(addonData)
        {
            // Ties this adapter to forms of FormType, which EventItem checks again before acting.
            DefinedFormType = FormType;
        }
       
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            if (pVal.FormTypeEx == FormType)
            {
                if (pVal.IsColumnLinkedButtonPressed(Grid.Mapping, DataTable.Columns.NewCode))
                {
                    GoToNewConfiguration(pVal, eventForm);
                }
            }
        }

        private static void GoToNewConfiguration(B1ItemEvent pVal, B1Form eventForm)
        {
            // Cancels the default link handling, so only the form opened below appears.
            pVal.BubbleEvent = false;
            var grid = eventForm.Grids[Grid.Mapping];
            // The grid row is turned into a data table row index before reading, because the two
            // indices need not match.
            var index = grid.GetDataTableRowIndex(pVal.Row);
            var code = grid.DataTable.GetValueAsString(DataTable.Columns.NewCode, index);

            // Any other result type matches no case, and nothing opens.
            switch (resultType)
            {
                case ImportResultType.ReportDefinition:
                    new ReportDefinitionForm(code);
                    break;
                case ImportResultType.ReportAction:
                    ReportActionForm.OpenForm(code);
                    break;
            }
        }

        public static void OpenForm(ImportResult importResult, string senderFormType, ImportResultType reportAction)
        {
            var form = DesignForm();
            using (form.Freeze())
            {
                resultType = reportAction;
                form.UserDatasources[Userdatasource.SenderFormType].ValueAsString = senderFormType;

                var dataTable = form.DataTables[DataTable.Uid];
                // All rows are added in one call, so a mapping count of 0 leaves an empty grid.
                // Entries are then written in the collection's enumeration order.
                dataTable.Rows.Add(importResult.NewCodeMappings.Count);

                var rowIndex = 0;
                foreach (var entry in importResult.NewCodeMappings)
                {
                    dataTable.SetValue(DataTable.Columns.OldCode, rowIndex, entry.Key);
                    dataTable.SetValue(DataTable.Columns.NewCode, rowIndex, entry.Value);
                    rowIndex++;
                }

                var grid = form.Grids[Grid.Mapping];
                grid.Columns[DataTable.Columns.OldCode].SetInfo(false, 100, "Code From Import File");

                var colEdit = grid.EditTextColumns[DataTable.Columns.NewCode];
                // Setting object type 143 gives the new-code cells a link arrow, and EventItem
                // intercepts presses on it.
                colEdit.LinkedObjectType = "143";
                colEdit.SetInfo(false, 100, "Code Assigned During Import");

                grid.AutoResizeColumns();
            }
        }

        private static B1Form DesignForm()
        {
            // Reuses a saved layout when one exists. Otherwise the form is built here and saved,
            // so later calls skip this branch.
            var form = B1Form.GetFromXml(FormType);

            if (form == null)
            {
                form = new B1Form("Import contained new code mappings", FormType, BoFormBorderStyle.fbs_Sizable, 600, 400, false);
                form.UserDatasources.Add(Userdatasource.SenderFormType, BoDataType.dt_SHORT_TEXT, 20);

                var dataTable = form.DataTables.Add(DataTable.Uid);
                dataTable.Columns.Add(DataTable.Columns.OldCode, BoFieldsType.ft_AlphaNumeric, 50);
                dataTable.Columns.Add(DataTable.Columns.NewCode, BoFieldsType.ft_AlphaNumeric, 50);

                var grid = form.Grids.Add(Grid.Mapping, dataTable, 570, 340, BoMatrixSelect.ms_Single);
                grid.Move(5, 5);

                // The single button uses item ID 2 and has a Cancel caption.
                form.Buttons.AddOk("2", SboTranslation.Cancel);

                form.AddSupportForHebrewLanguage();
                form.SaveToXML();
            }

            return form;
        }

        public override void ShowHelp(B1Form eventForm, HelpEventArgs e)
        {
            base.ShowHelp(eventForm, e);
            // This form has no help topic.
            e.TopicId = string.Empty;
        }

        private struct DataTable
        {
            public const string Uid = "BOY_3";

            public struct Columns
            {
                public const string OldCode = "BOY_3a";
                public const string NewCode = "BOY_3b";
            }
        }

        private struct Grid
        {
            public const string Mapping = "BOY_2";
        }

        private struct Userdatasource
        {
            public const string SenderFormType = "BOY_UDS1";
        }
    }
}
