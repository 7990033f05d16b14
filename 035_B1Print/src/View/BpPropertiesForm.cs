/*
 * Lets the user pick business-partner property groups and passes the choice back to the opening
 * form as a string of Y/N flags. OpenForm loads one grid row per group from OCQG ordered by
 * GroupCode and checks row i when character i of the incoming string is 'Y'. It also sets the
 * ignore flag and the And/Or choice. EventItem handles select-all, clear, presses on the
 * checkbox-column header, and OK. On OK, SelectProperties rebuilds the flag string from the rows
 * and hands it to AccountBalanceForm or ScheduleForm, chosen by the parent form's type. The string
 * and the grid rely on the same row order.
 */
using System;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.QuariFen.Model;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using SAPbouiCOM;
using Elderix.Utilities;
using B1Print.IXVONIX;

namespace B1Print.View
{
    public class BpPropertiesForm : ModuleFormAdapter
    {
        public const string FormType = "SBO_85_PROP";

        private struct Grid
        {
            public const string Properties = "BOY_7";
        }

        private struct DataTable
        {
            public struct Properties
            {
                public const string Uid = "BOY_8";

                public struct Columns
                {
                    public const string Property = "PROPERTY";
                    public const string CheckBox = "CHECKBOX";
                }
            }
        }
        private struct CheckBoxes
        {
            public const string IgnoreProperties = "BOY_3";
        }

        private struct StaticTexts
        {
            public const string Link = "BOY_6";
        }

        private struct OptionButtons
        {
            public const string Or = "BOY_4";
            public const string And = "BOY_5";
        }
        private struct Buttons
        {
            public const string Ok = "BOY_10";
            public const string ClearSelection = "BOY_1";
            public const string SelectAll = "BOY_2";
        }

        /// <summary>
        /// ParentForm holds the opening form's UID, and And backs both option buttons;
        /// IgnoreProperties backs the ignore checkbox.
        /// </summary>
        private struct UserDatasources
        {
            public const string IgnoreProperties = "BOY_11";
            public const string And = "BOY_12";
            public const string ParentForm = "BOY_13";
        }

        public BpPropertiesForm(AddonData addonData) : base(addonData)
        {
            DefinedFormType = FormType;

        }

        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);
            // Called before the FormTypeEx check, with FormType and the grid ID passed in
            // explicitly.
            pVal.DisableGridColumnSelect(FormType, Grid.Properties);
            if (pVal.FormTypeEx == FormType)
            {
                // Each branch returns, so one event runs at most one action.
                if (pVal.IsItemPressed(Buttons.Ok))
                {
                    SelectProperties(eventForm);
                    return;
                }
                if (pVal.IsItemPressed(Buttons.ClearSelection))
                {
                    SelectOrDeselectAllPropertiesInGrid(eventForm, "N");
                    return;
                }
                if (pVal.IsItemPressed(Buttons.SelectAll))
                {
                    SelectOrDeselectAllPropertiesInGrid(eventForm, "Y");
                    return;
                }
                // A row of -1 means the press was not on a data row but on the column's title. The
                // check uses the after-action state of the press.
                if (pVal.IsItemPressed(Grid.Properties, DataTable.Properties.Columns.CheckBox, EventState.es_AfterAction) && pVal.Row == -1)
                {
                    CheckAndSelectAllOrNoCheckBoxesInProperties(eventForm);
                    return;
                }
            }
        }

        /// <summary>
        /// Example: properties "YNY" checks rows 0 and 2. Every character advances the index, so
        /// position i always refers to row i of the query result, which is ordered by GroupCode.
        /// </summary>
        public static void OpenForm(B1Form eventForm, string properties, string propertiesAndOr, string propertiesIgnore)
        {
            var formProperties = DesignForm();
            using (formProperties.Freeze())
            {
                formProperties.UserDatasources[UserDatasources.ParentForm].ValueAsString = eventForm.UniqueID;
                var gridProperties = formProperties.Grids[Grid.Properties];
                var dataTableProperties = formProperties.DataTables[DataTable.Properties.Uid];
                // The query aliases match the column IDs used elsewhere in this class, and every
                // row starts unchecked with 'N'.
                dataTableProperties.ExecuteQuery("SELECT GroupName AS PROPERTY, 'N' AS CHECKBOX FROM OCQG ORDER BY GroupCode");
                int index = 0;
                foreach (char c in properties)
                {
                    if (c == 'Y')
                    {
                        dataTableProperties.SetValue(DataTable.Properties.Columns.CheckBox, index, "Y");
                    }
                    index++;
                }
                // The checkbox column gets an empty title and the property names are read-only, so
                // only the checkboxes can be changed.
                var columnCheckbox = gridProperties.CheckBoxColumns[DataTable.Properties.Columns.CheckBox];
                columnCheckbox.Title = String.Empty;
                var colProperty = gridProperties.EditTextColumns[DataTable.Properties.Columns.Property];
                colProperty.Title = SboTranslation.Property;
                colProperty.Editable = false;

                formProperties.UserDatasources[UserDatasources.IgnoreProperties].ValueAsString = propertiesIgnore;

                // Only "O" selects Or; any other value, including null or empty, selects And.
                if (propertiesAndOr == "O")
                {
                    formProperties.OptionBtns[OptionButtons.Or].Selected = true;
                }
                else
                {
                    formProperties.OptionBtns[OptionButtons.And].Selected = true;
                }
                gridProperties.AutoResizeColumns();
            }
        }

        /// <summary>
        /// Returns the form from saved XML when GetFromXml finds it; otherwise it builds the layout
        /// and stores it with SaveToXML.
        /// </summary>
        private static B1Form DesignForm()
        {
            B1Form eventForm = null;
            eventForm = B1Form.GetFromXml(FormType);
            if (eventForm == null)
            {
                eventForm = new B1Form(SboTranslation.Properties, FormType, BoFormBorderStyle.fbs_Fixed, 365, 350);

                //Userdatasources
                eventForm.UserDatasources.Add(UserDatasources.IgnoreProperties, BoDataType.dt_SHORT_TEXT, 1);
                eventForm.UserDatasources.Add(UserDatasources.And, BoDataType.dt_SHORT_TEXT, 1);
                eventForm.UserDatasources.Add(UserDatasources.ParentForm, BoDataType.dt_SHORT_TEXT, 100);

                //Datatables 
                var dataTableProperties = eventForm.DataTables.Add(DataTable.Properties.Uid);
                dataTableProperties.Columns.Add(DataTable.Properties.Columns.Property, BoFieldsType.ft_AlphaNumeric, 50);
                dataTableProperties.Columns.Add(DataTable.Properties.Columns.CheckBox, BoFieldsType.ft_Integer, 1);

                //Grid
                var gridProperties = eventForm.Grids.Add(Grid.Properties, dataTableProperties, 335, 240, BoMatrixSelect.ms_Auto);

                //CheckBox
                var ignore = eventForm.CheckBoxes.Add(CheckBoxes.IgnoreProperties, Translation.IgnoreProperties, UserDatasources.IgnoreProperties, 100);

                //Buttons
                var clearSelection = eventForm.Buttons.Add(Buttons.ClearSelection, Translation.ClearSelection, 100);
                var selectAll = eventForm.Buttons.Add(Buttons.SelectAll, SboTranslation.SelectAll, 100);
                eventForm.Buttons.AddCancel();
                eventForm.Buttons.AddOk(Buttons.Ok, SboTranslation.Ok);
                // Both option buttons share the And data source and Or is grouped with And, so
                // selecting one clears the other.
                var and = eventForm.OptionBtns.Add(OptionButtons.And, SboTranslation.And, UserDatasources.And);
                var or = eventForm.OptionBtns.Add(OptionButtons.Or, SboTranslation.Or, UserDatasources.And, OptionButtons.And);

                //staticText
                var staticLink = eventForm.StaticTexts.Add(StaticTexts.Link, Translation.Link, 20);

                //Place/Format form items
                clearSelection.PlaceRightTo("2", 2);
                selectAll.PlaceRightTo(clearSelection,2);
                gridProperties.Move(5, 45);
                ignore.Move(5, 5);
                or.Move(285, 5);
                and.PlaceBelow(or, 2);
                staticLink.PlaceLeftTo(or, 2);

                //Save
                eventForm.AddSupportForHebrewLanguage();
                eventForm.SaveToXML();
            }
            return eventForm;
        }

        /// <summary>
        /// Example: rows checked Y, N, Y give properties "YNY" and count 2. ignore becomes "Y" or
        /// "N" and andOr becomes "O" or "A", the same codes OpenForm reads.
        /// </summary>
        private static void SelectProperties(B1Form eventForm)
        {
            var dataTable = eventForm.DataTables[DataTable.Properties.Uid];

            string properties = string.Empty;

            int count = 0;
            for (int i = 0; i < dataTable.Rows.Count; i++)
            {
                string checkbox = dataTable.GetValueAsString(DataTable.Properties.Columns.CheckBox, i);
                properties += checkbox;
                if (checkbox == "Y")
                {
                    count++;
                }
            }
            string ignore = eventForm.CheckBoxes[CheckBoxes.IgnoreProperties].Checked ? "Y" : "N";
            string andOr = eventForm.OptionBtns[OptionButtons.Or].Selected ? "O" : "A";


            //Fetching parentform
            string parentFormUid = eventForm.UserDatasources[UserDatasources.ParentForm].ValueAsString;
            // The switch below only updates parents of type BOY_85_ACCTBAL or BOY_85_SFPRINT. For
            // any other type nothing is written back, but the form still closes.
            B1Form parentForm = B1Form.GetForm(parentFormUid);


            //Find right form to call methods set properties datas
            switch (parentForm.TypeEx)
            {
                case "BOY_85_ACCTBAL":
                    AccountBalanceForm.SetPropertiesData(parentForm, properties, count, ignore, andOr);
                    break;
                case "BOY_85_SFPRINT":
                    ScheduleForm.SetPropertiesData(parentForm, properties, count, ignore, andOr);
                    break;

            }
            eventForm.Close();

        }


        /// <summary>
        /// Sets every row's checkbox to value, "Y" or "N", under a single freeze.
        /// </summary>
        private static void SelectOrDeselectAllPropertiesInGrid(B1Form formProperties, string value)
        {
            var dataTableProperties = formProperties.DataTables[BpPropertiesForm.DataTable.Properties.Uid];
            using (formProperties.Freeze())
            {

                for (int i = 0; i < dataTableProperties.Rows.Count; i++)
                {
                    dataTableProperties.SetValue(BpPropertiesForm.DataTable.Properties.Columns.CheckBox, i, value);

                }
            }
        }

        /// <summary>
        /// allChecked ends true only when no row holds "Y", and the loop stops at the first "Y". So
        /// if nothing is checked, every row becomes checked, and if any row is checked, every row
        /// is cleared. An empty table is left alone.
        /// </summary>
        private static void CheckAndSelectAllOrNoCheckBoxesInProperties(B1Form eventForm)
        {
            var dataTable = eventForm.DataTables[DataTable.Properties.Uid];
            if (dataTable.Rows.Count > 0)
            {
                bool allChecked = true;
                for (int i = 0; i < dataTable.Rows.Count && allChecked; i++)
                {
                    if (dataTable.GetValueAsString(DataTable.Properties.Columns.CheckBox, i) == "Y")
                    {
                        allChecked = false;
                    }
                }
                SelectOrDeselectAllPropertiesInGrid(eventForm, allChecked ? "Y" : "N");
            }
        }

        public override void ShowHelp(B1Form eventForm, HelpEventArgs e)
        {
            base.ShowHelp(eventForm, e);
            // Keeps the base help handling, then overrides the topic ID shown for this form.
            e.TopicId = "BPAccountBalancePrinting";
        }


    }
}
