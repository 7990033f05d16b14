/*
 * Shows two forms' user data sources side by side in a fixed-size, read-only grid and marks each
 * row "Same" or "Different". The constructor first calls DesignForm to build the data table and
 * grid, unless the layout was loaded from XML. Then, inside a freeze, Fill writes one row per
 * compare object and sets the column captions from the two form descriptions. The grid and data
 * table are looked up by the constant UIDs in the nested DataTable struct, so DesignForm, Fill and
 * the two lookup properties must use the same keys.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using SAPbouiCOM;
using SBO.UI;
using static SBO.QuariFen.View.FormSpyForm;
using SBO.UI.Events;
using SBO.UI.FormItems;

namespace SBO.QuariFen.View
{
    [B1Form(FormType)]
    public class FormSpyUserdatasourceComparerForm : ModuleFormAdapterEx
    {
        public const string FormType = "SBO_SBO_FSCUDS";

        public FormSpyUserdatasourceComparerForm(string form1Description, string form2Description, List<UserDatasoureCompareObject> compareObjects)
            : base("Compare: Userdatasources", BoFormBorderStyle.fbs_Fixed, 800, 600)
        {
            // Must run before Fill, because Fill reads the grid and data table that DesignForm
            // creates.
            DesignForm();

            using (Freeze())
            {
                Fill(form1Description, form2Description, compareObjects);
            }
        }

        private void Fill(string form1, string form2, List<UserDatasoureCompareObject> compareObjects)
        {
            // All rows are added at once, and the loop then fills rows 0 to Count-1 in list order;
            // an empty list adds no rows and leaves the loop idle.
            DataTableCompare.Rows.Add(compareObjects.Count);

            int i = 0;
            foreach (var o in compareObjects)
            {
                // The data table is 0-based but SetRowFontColor is given a 1-based row number: the
                // third object writes data-table row 2 and colors grid row 3.
                var count = i + 1;

                DataTableCompare.SetValue(DataTable.Compare.Columns.UsdUid, i, o.Uid);
                DataTableCompare.SetValue(DataTable.Compare.Columns.Type, i, o.Type);

                DataTableCompare.SetValue(DataTable.Compare.Columns.Form1Value, i, o.Form1Value);
                DataTableCompare.SetValue(DataTable.Compare.Columns.Form2Value, i, o.Form2Value);

                // Compared with !=; a mismatch writes "Different" and turns the row red, otherwise
                // the status is "Same" with the default color.
                if (o.Form1Value != o.Form2Value)
                {
                    DataTableCompare.SetValue(DataTable.Compare.Columns.CompareStatus, i, "Different");
                    GridCompare.SetRowFontColor(count, Color.Red);
                }
                else
                {
                    DataTableCompare.SetValue(DataTable.Compare.Columns.CompareStatus, i, "Same");
                }

                i++;
            }

            
            // Disabling the grid keeps the compared values from being edited.
            GridCompare.Enabled = false;
            GridCompare.CollapseLevel = 1;
            // The status column gets an empty header, and the two value columns are titled with
            // the descriptions passed to the constructor.
            GridCompare.Columns[DataTable.Compare.Columns.CompareStatus].TitleObject.Caption = "";
            GridCompare.Columns[DataTable.Compare.Columns.UsdUid].TitleObject.Caption = "Uid";
            GridCompare.Columns[DataTable.Compare.Columns.Type].TitleObject.Caption = "Type";
            GridCompare.Columns[DataTable.Compare.Columns.Form1Value].TitleObject.Caption = form1;
            GridCompare.Columns[DataTable.Compare.Columns.Form2Value].TitleObject.Caption = form2;

            // Resizing comes after the captions are set, so the widths also account for the new
            // titles.
            GridCompare.AutoResizeColumns();
        }

        B1Grid GridCompare
        {
            // "BOY_G1" must match the grid ID used in DesignForm.
            get { return Grids["BOY_G1"]; }
        }

        B1DataTable DataTableCompare
        {
            get { return DataTables[DataTable.Compare.Uid]; }
        }

        private void DesignForm()
        {
            // If the form came from XML, the items already exist and building them again is
            // skipped.
            if (LoadedFromXml()) return;

            //DataTables
            var dtCompare = DataTables.Add(DataTable.Compare.Uid);
            dtCompare.Columns.Add(DataTable.Compare.Columns.CompareStatus, BoFieldsType.ft_AlphaNumeric, 254);
            dtCompare.Columns.Add(DataTable.Compare.Columns.UsdUid, BoFieldsType.ft_AlphaNumeric, 254);
            dtCompare.Columns.Add(DataTable.Compare.Columns.Type, BoFieldsType.ft_AlphaNumeric, 254);
            // The two value columns use ft_Text instead of the 254-character alphanumeric type, so
            // longer values are not limited to that size.
            dtCompare.Columns.Add(DataTable.Compare.Columns.Form1Value, BoFieldsType.ft_Text);
            dtCompare.Columns.Add(DataTable.Compare.Columns.Form2Value, BoFieldsType.ft_Text);

            //Formitems
            Grids.Add("BOY_G1", dtCompare, 780, 560, BoMatrixSelect.ms_Auto);

            SaveToXML();
        }

        /// <summary>
        /// Holds the data table UID and its column UIDs in one place for DesignForm, Fill and
        /// DataTableCompare.
        /// </summary>
        private struct DataTable
        {
            public struct Compare
            {
                public const string Uid = "BOY_DT1";
                public struct Columns
                {
                    public const string UsdUid = "BOY_DT1A";
                    public const string Type = "BOY_DT1B";
                    public const string Form1Value = "BOY_DT1C";
                    public const string Form2Value = "BOY_DT1D";
                    public const string CompareStatus = "BOY_DT1E";
                }
            }
        }
    }
}
