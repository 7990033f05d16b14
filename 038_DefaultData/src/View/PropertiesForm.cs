/*
 * Shows a dialog listing business partner or item properties, each with a checkbox, seeded from a
 * property-settings string passed in. Construction builds the form, formats the grid and fills it.
 * The grid order follows property code, from PropertyController, with flags parsed by
 * PropertyStringConverter. Select All and Select None set every checkbox. OK joins the checkbox
 * values, one per row, into a new settings string. It then hands that string to the
 * ConfigurationForm whose UID was supplied and closes the dialog.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using SAPbobsCOM;
using SAPbouiCOM;

using DefaultData.Control;
using DefaultData.LRF;
using DefaultData.Model;
using ItemProperties = DefaultData.Model.ItemProperties;

using Shared.Control;

using SBO.QuariFen;
using SBO.QuariFen.Model;
using SBO.QuariFen.LRF;

using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;


namespace DefaultData.View
{
    /// <summary>
    /// Subscribes the form type to item-pressed, click and resize events, which EventItem then
    /// dispatches on.
    /// </summary>
    [B1Form(PropertiesForm.FormType, B1EventTypes.etItemPressed,B1EventTypes.etClick,B1EventTypes.etFormResize)]
    public class PropertiesForm : ModuleFormAdapterEx
    {
        /// <summary>
        /// These UIDs must match the B1Data and B1DataColumn names on PropertiesViewModel for
        /// LoadData to bind rows to columns.
        /// </summary>
        public struct DataTable {
            public struct PropertyList {
                public const string Uid = "BOY_D1";
                
                public struct Columns {
                    public const string Display = "BOY_D1A";
                    public const string GroupCode = "BOY_D1B";
                    public const string Active = "BOY_D1C";
                }
            }
        };

        private struct Button {
            public const string Ok = "BOY_B1";
            public const string SelectAll = "BOY_B2";
            public const string SelectNone = "BOY_B3";
        }

        private struct Grid {
            public const string PropertyList = "BOY_G1";
        }

        private const string FormType = "BOY_DEFAULT_PROP";
        private readonly PropertyType _type;
        private readonly string _parentFormUid;

        #region Construct

        /// <summary>
        /// DesignForm runs before Format and Fill because both look up the grid and data table by
        /// UID. Title, format and fill run inside Freeze so the form redraws once.
        /// </summary>
        public PropertiesForm(string propertySettings, PropertyType type, string configUid) : base(Translation.Properties, BoFormBorderStyle.fbs_Fixed, 380, 400) {

            // Construct class
            this._type = type;
            this._parentFormUid = configUid;

            this.DesignForm();

            // Format form
            using (Freeze()) {
                this.Title = type + " " + Translation.Properties;
                this.AddEnviromentInformationToTitle();

                this.Format();

                // Fill form
                this.Fill(propertySettings);
            }
        }

        #endregion


        #region Event handlers

        public override void EventItem(SBO.UI.Events.B1ItemEvent pVal) {
            base.EventItem(pVal);
            
            pVal.DisableGridColumnSelect(FormType, Grid.PropertyList);

            if (pVal.IsItemPressed(Button.Ok)) {
                // The parent may have been closed. If so, nothing is passed back, but this form
                // still closes.
                var parentForm = B1Form.GetFormInstance<ConfigurationForm>(_parentFormUid);

                if (parentForm != null) {
                    parentForm.SetPropertySetting(this.BuildPropertySettingString(), _type);
                }

                this.Close();
                return;
            }

            if (pVal.IsItemPressed(Button.SelectAll)) {
                this.SelectAllNone(true);
                return;
            }

            if (pVal.IsItemPressed(Button.SelectNone)) {
                this.SelectAllNone(false);
                return;
            }

            if (pVal.IsFormResized(this)) {
                this.GridProperties.AutoResizeColumns();
            }
        }

        #endregion


        #region Helpers

        private void Fill(string propertySettings) {
            var propertyList = new List<PropertiesViewModel>();
            DataTablePropertyList.Rows.Clear();

            switch (this._type) {
                case PropertyType.BusinessPartner:
                    var bpPropertyValues = PropertyStringConverter.GetDefaultPropertyValues(propertySettings);

                    // Each flag is looked up by the property's Code used as an index into the
                    // parsed values. Every code must therefore fall within the parsed list.
                    foreach (BpProperties item in PropertyController.GetBpProperties().OrderBy(x => x.Code)) {
                        bool active = bpPropertyValues[Convert.ToInt32(item.Code)];
                        propertyList.Add(new PropertiesViewModel(item.Code, item.Name, active));
                    }

                    break;
                case PropertyType.Item:
                    var itemPropertyValues = PropertyStringConverter.GetDefaultPropertyValues(propertySettings);

                    foreach (ItemProperties item in PropertyController.GetItemProperties().OrderBy(x => x.Code)) {
                        bool active = itemPropertyValues[Convert.ToInt32(item.Code)];
                        propertyList.Add(new PropertiesViewModel(item.Code, item.Name, active));
                    }
                    break;
            }

            // Update Form
            using (Freeze()) {
                // ClearAndInsert replaces all rows, so calling Fill again never duplicates
                // entries.
                B1DataTable.LoadData(this, propertyList, false, B1DataTableLoadMethod.ClearAndInsert);
            }
        }

        private void Format() {
            B1GridColumnEditText displayColumn = this.GridProperties.EditTextColumns[DataTable.PropertyList.Columns.Display];
            displayColumn.TitleObject.Caption = SboTranslation.Property;
            displayColumn.Editable = false;

            this.GridProperties.CheckBoxColumns[DataTable.PropertyList.Columns.Active].TitleObject.Caption = SboTranslation.Active;
            // The group code stays in the data table for binding but is hidden from the user.
            this.GridProperties.EditTextColumns[DataTable.PropertyList.Columns.GroupCode].Visible = false;

            this.GridProperties.AutoResizeColumns();
        }

        private void DesignForm() {

            // Skip if form has already been creted from XML
            if (this.LoadedFromXml()) return;

            // Create formitems
            B1DataTable dataTable = this.DataTables.Add(DataTable.PropertyList.Uid);
            dataTable.Columns.Add(DataTable.PropertyList.Columns.Display, BoFieldsType.ft_AlphaNumeric, 50);
            dataTable.Columns.Add(DataTable.PropertyList.Columns.Active, BoFieldsType.ft_AlphaNumeric, 1);
            dataTable.Columns.Add(DataTable.PropertyList.Columns.GroupCode, BoFieldsType.ft_ShortNumber, 254);

            B1Grid propertyList = this.Grids.Add(Grid.PropertyList, dataTable, 250, 320, BoMatrixSelect.ms_None);
            B1Button ok = this.Buttons.Add(Button.Ok, SboTranslation.Ok);
            B1Button selectAll = this.Buttons.Add(Button.SelectAll, SboTranslation.SelectAll);
            B1Button selectNone = this.Buttons.Add(Button.SelectNone, SboTranslation.SelectNone);
            B1Button cancel = this.Buttons.AddCancel();

            // Move them inside screen
            propertyList.Move(5, 5);
            selectAll.PlaceRightTo(propertyList);
            selectNone.PlaceBelow(selectAll);
            ok.PlaceLeftTo(cancel);

            this.AddSupportForHebrewLanguage();
            // Saving the layout lets later instances restore it instead of rebuilding.
            this.SaveToXML();
        }

        /// <summary>
        /// Each grid row adds its Active value to the string, in row order. Three rows therefore
        /// give a three-character string whose positions follow the properties in code order, as
        /// Fill loaded them.
        /// </summary>
        private string BuildPropertySettingString() {
            StringBuilder sb = new StringBuilder(string.Empty);

            foreach (B1GridRow row in GridProperties.Rows) {
                sb.Append(this.DataTablePropertyList.GetValueAsString(DataTable.PropertyList.Columns.Active, row.GridRowIndex));
            }

            return sb.ToString();
        }

        private void SelectAllNone(bool select) {
            int rowCount = this.DataTablePropertyList.Rows.Count;

            using (this.Freeze()) {
                for (int index = 0; index < rowCount; index++) {
                    this.DataTablePropertyList.SetValue(DataTable.PropertyList.Columns.Active, index, select);

                    if (index % 10 == 0) {
                        // Reports progress at indexes 0, 10, 20 and so on. With 25 rows the status
                        // bar shows 1, 11 and 21 of 25 and is then cleared.
                        Notification.StatusbarWarning(String.Format(Translation.ProcessingXofY, index + 1, rowCount));
                    }
                }

                Notification.StatusbarClear();
            }
        }

        #endregion

        #region Descendant Members

        /// <summary>
        /// Both accessors look the item up by UID on each use instead of holding a reference.
        /// </summary>
        private B1DataTable DataTablePropertyList => this.DataTables[DataTable.PropertyList.Uid];

        private B1Grid GridProperties => this.Grids[Grid.PropertyList];

        #endregion

        public override void ShowHelp(HelpEventArgs e)
        {
            base.ShowHelp(e);
            // The topic ID is set after the base call.
            e.TopicId = "DefaultDataConfiguration";
        }
    }
}
