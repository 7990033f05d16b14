/*
 * Picker dialog listing form types with checkboxes, so the user can choose which ones a setting
 * applies to. OpenForm builds or reloads the form, fills its table from FormTypeController and
 * stores the calling form's UID and the display type in user datasources. When OK is pressed,
 * SelectDataBack turns the ticked rows into a string, writes it into the matching field of the
 * caller's configuration datasource and closes the picker. State passes only through those
 * datasources, so OpenForm must run before an OK press can be handled.
 */
using System;
using System.Collections.Generic;
using System.Text;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using Toolbox.Control;
using Toolbox.LRF;
using Toolbox.Model;

namespace Toolbox.View
{
    /// <summary>
    /// Event handling runs through the module adapter for forms of type FormType; the static
    /// members do the work because each picker's state lives on the form itself.
    /// </summary>
    public class SelectTypesForm : ModuleFormAdapter
    {
        public const string FormType = "BOY_TOOLBOX_GOTOC";
        private struct Button
        {
            public const string Ok = "BOY_7";
        }


        private struct DataTable
        {
            public struct Select
            {
                public const string Uid = "BOY_1";

                public struct Columns
                {
                    public const string Selected = "BOY_2";
                    public const string Title = "BOY_3";
                    public const string FormType = "BOY_4";
                }
            }
        }


        private struct Grid
        {
            public const string Select = "BOY_2";
        }


        private struct UserDataSource
        {
            public const string ParentFormUid = "BOY_5";
            public const string DisplayType = "BOY_6";
        }
        public SelectTypesForm(AddonData addonData) : base(addonData)
        {
            DefinedFormType = FormType;
        }

        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            // Runs on every item event before the OK check, given the form type, the grid and its
            // RowsHeader column.
            pVal.DisableGridColumnSelect(FormType, Grid.Select, "RowsHeader");

            // Checked before action; comparing FormTypeEx keeps an item with the same UID on
            // another form from triggering it.
            if (pVal.FormTypeEx == FormType && pVal.IsItemPressed(Button.Ok, EventState.BeforeAction))
            {
                SelectDataBack(eventForm);
                return;
            }
        }

        /// <summary>
        /// Each row ticked "Y" has its form type passed to TranformSelectedToString together with
        /// the shared builder. If the parent form is no longer open, the choice is dropped but the
        /// picker still closes.
        /// </summary>
        private static void SelectDataBack(B1Form eventForm)
        {
            B1DataTable data = eventForm.DataTables[DataTable.Select.Uid];
            var forDisplayType = (DisplayTypeEnum)eventForm.UserDatasources[UserDataSource.DisplayType].ValueAsInteger;

            StringBuilder builder = new StringBuilder();
            for (int i = 0; i < data.Rows.Count; i++)
            {
                if (data.GetValueAsString(DataTable.Select.Columns.Selected,i) == "Y")
                {
                    string formType = data.GetValueAsString(DataTable.Select.Columns.FormType,  i);
                    FormTypeController.Instance.TranformSelectedToString(builder, formType);
                }
            }


            string parentFormUid = eventForm.UserDatasources[UserDataSource.ParentFormUid].ValueAsString;

            if (B1Form.IsFormOpen(parentFormUid))
            {
                var form = B1Form.GetForm(parentFormUid);
                B1DBDatasource ds = form.DBDatasources["@BOY_TOOLBOX_CONFIG"];
                // Each display type writes its own pair of fields, and an empty selection also
                // sets the matching flag field to "N". An unknown display type throws before
                // Close, leaving the picker open.
                switch (forDisplayType)
                {
                    case DisplayTypeEnum.SalesDocuments:
                        if (string.IsNullOrEmpty(builder.ToString()))
                        {
                            ds.SetValue("U_BOY_GTNS", "N");
                        }

                        ds.SetValue("U_BOY_GTNSS", builder.ToString());
                        break;
                    case DisplayTypeEnum.PurchaseDocument:
                        if (string.IsNullOrEmpty(builder.ToString()))
                        {
                            ds.SetValue("U_BOY_GTNP", "N");
                        }

                        ds.SetValue("U_BOY_GTNPS", builder.ToString());
                        break;
                    case DisplayTypeEnum.LineSearch:
                        if (string.IsNullOrEmpty(builder.ToString()))
                        {
                            ds.SetValue("U_BOY_LINE", "N");
                        }

                        ds.SetValue("U_BOY_LINESEARCHFT", builder.ToString());
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }

                // Moving a parent in OK mode to update mode lets the change be saved; a parent
                // already in another mode is left as is.
                if (form.Mode == BoFormMode.fm_OK_MODE)
                    form.SwitchToUpdate();
            }
            eventForm.Close();
        }

        /// <summary>
        /// Freeze sits inside try so the finally unfreezes even if filling throws. GetList receives
        /// alreadySelected and returns entries whose Selected flag is written as "Y" or "N".
        /// </summary>
        public static void OpenForm(string parentFormUid, DisplayTypeEnum displayType, string alreadySelected)
        {
            B1Form form = DesignForm();
            try
            {
                form.Freeze();

                B1DataTable data = form.DataTables[DataTable.Select.Uid];
                List<FormTypeEntry> entries = FormTypeController.Instance.GetList(displayType, alreadySelected);

                // Rows are added in one call and then filled by index from 0 to Count-1; with no
                // entries the grid stays empty.
                data.Rows.Add(entries.Count);

                for (int i = 0; i < entries.Count; i++)
                {
                    FormTypeEntry entry = entries[i];
                    data.SetValue(DataTable.Select.Columns.Selected, i, entry.Selected ? "Y" : "N");
                    data.SetValue(DataTable.Select.Columns.Title, i, entry.Title);
                    data.SetValue(DataTable.Select.Columns.FormType, i, entry.FormType);
                }

                B1Grid grid = form.Grids[Grid.Select];
                grid.CheckBoxColumns[DataTable.Select.Columns.Selected].TitleObject.Caption = string.Empty;
                B1GridColumnEditText title = grid.EditTextColumns[DataTable.Select.Columns.Title];
                title.Editable = false;
                title.TitleObject.Caption = SboTranslation.Title;
                title.TitleObject.Sortable = true;
                grid.EditTextColumns[DataTable.Select.Columns.FormType].Visible = false;

                grid.AutoResizeColumns();


                form.UserDatasources[UserDataSource.ParentFormUid].ValueAsString = parentFormUid;
                form.UserDatasources[UserDataSource.DisplayType].ValueAsInteger = (int)displayType;
            }
            finally
            {
                form.UnFreeze();
            }
        }

        /// <summary>
        /// Reuses the definition saved as XML under FormType when GetFromXml finds one. Otherwise
        /// it builds the form with two datasources, a three-column table, a 220 by 190 grid and OK
        /// and Cancel buttons, then saves it as XML.
        /// </summary>
        private static B1Form DesignForm()
        {
            B1Form form = B1Form.GetFromXml(FormType);
            if (form == null)
            {
                form = new B1Form(Translation.SelectTypes, FormType, width: 250, height: 270);
                form.UserDatasources.Add(UserDataSource.ParentFormUid, BoDataType.dt_SHORT_TEXT, 254);
                form.UserDatasources.Add(UserDataSource.DisplayType, BoDataType.dt_LONG_NUMBER);
                B1DataTable data = form.DataTables.Add(DataTable.Select.Uid);
                data.Columns.Add(DataTable.Select.Columns.Selected, BoFieldsType.ft_AlphaNumeric, 1);
                data.Columns.Add(DataTable.Select.Columns.Title, BoFieldsType.ft_AlphaNumeric, 254);
                data.Columns.Add(DataTable.Select.Columns.FormType, BoFieldsType.ft_AlphaNumeric, 20);

                B1Grid grid = form.Grids.Add(Grid.Select, data, 220, 190, BoMatrixSelect.ms_None);
                grid.Move(5, 5);

                form.Buttons.AddOk(Button.Ok, SboTranslation.Ok);
                form.Buttons.AddCancel();

                form.AddSupportForHebrewLanguage();

                form.SaveToXML();
            }
            return form;
        }
    }
}
