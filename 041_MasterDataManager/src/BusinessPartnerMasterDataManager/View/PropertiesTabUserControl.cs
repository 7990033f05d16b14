/*
 * Provides the Properties tab, a grid that lists business-partner properties, each with a combo
 * choosing Yes, No or leave unchanged, plus three buttons that set every row at once. Design
 * creates the data table and grid, and Fill loads the properties and formats the grid. GetOptions
 * turns the rows into a map from property number to value, wrapped in ManagerSettingsProperties
 * for the updater. The value -999 is the "do not change this field" choice, used both as the
 * starting state and as the reset state.
 */
using System;
using System.Collections.Generic;
using SAPbobsCOM;
using SBO.QuariFen.LRF;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using MasterDataManager.LRF;
using MasterDataManager.SharedMasterData.Control;
using MasterDataManager.SharedMasterData.Model;

namespace MasterDataManager.BusinessPartnerMasterDataManager.View {
    public class PropertiesTabUserControl : SBO.UI.B1UserControl, IOptionsTab<ManagerSettingsProperties> {
        private struct DataTable
        {
            public struct Properties
            {
                public const string Uid = "BOY_124";

                public struct Columns
                {
                    public const string PropertyName = "BOY_124A";
                    public const string Property = "BOY_124B";
                    public const string Value = "BOY_124C";
                }
            }
        }

        private struct Grid {
            public const string Properties = "BOY_122";
        }

        private struct Button
        {
            public const string YesToAllProperties = "BOY_126";
            public const string NoToAllProperties = "BOY_127";
            public const string IgnoreToAllProperties = "BOY_129";
        }

        public PropertiesTabUserControl(B1Form form)
            : base(form) { }

        public override void EventItem(B1ItemEvent pVal)
        {
            base.EventItem(pVal);
            if (pVal.IsItemPressed(Button.YesToAllProperties))
            {
                // Yes and No are stored as the integer values of BoYesNoEnum, the same values used
                // as keys in the combo's valid values.
                ChangeAllPropertyValues(Convert.ToInt32(BoYesNoEnum.tYES));
            }
            else if (pVal.IsItemPressed(Button.NoToAllProperties))
            {
                ChangeAllPropertyValues(Convert.ToInt32(BoYesNoEnum.tNO));
            }
            else if (pVal.IsItemPressed(Button.IgnoreToAllProperties))
            {
                // -999 selects the "do not change" entry on every row.
                ChangeAllPropertyValues(-999);
            }
        }

        public override void Design(B1UserControlPlacement placement)
        {
            var dataTable = Form.DataTables.Add(DataTable.Properties.Uid);
            // Property holds the property number and is later hidden. Value is alphanumeric
            // because combo values are strings, but GetOptions reads it back as an integer.
            dataTable.Columns.Add(DataTable.Properties.Columns.Property, SAPbouiCOM.BoFieldsType.ft_Integer, 11);
            dataTable.Columns.Add(DataTable.Properties.Columns.PropertyName, SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 50);
            dataTable.Columns.Add(DataTable.Properties.Columns.Value, SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 50);

            var propertiesGrid = Form.Grids.AddToPane(placement.Panelevel, Grid.Properties, dataTable, 520, 380, SAPbouiCOM.BoMatrixSelect.ms_None);
            var yesToAll = Form.Buttons.AddToPane(placement.Panelevel, Button.YesToAllProperties, Translation.AllYes);
            var noToAll = Form.Buttons.AddToPane(placement.Panelevel, Button.NoToAllProperties, Translation.AllNo);
            var ignoreToAll = Form.Buttons.AddToPane(placement.Panelevel, Button.IgnoreToAllProperties, Translation.AllIgnore);

            PlaceFirstItem(propertiesGrid, placement);
            propertiesGrid.PlaceRelatedButtons(5, yesToAll, noToAll, ignoreToAll);
        }

        public void Reset()
        {
            // Puts every row back to -999, the same value Fill starts with.
            ChangeAllPropertyValues(-999);
        }

        public ManagerSettingsProperties GetOptions()
        {
            // Keys are property numbers, and Dictionary.Add throws if two rows carry the same
            // number. For example, rows (1, tYES) and (5, -999) give {1: tYES, 5: -999}.
            var settings = new Dictionary<int, int>();
            var dataTable = Form.DataTables[DataTable.Properties.Uid];
            var rowCount = dataTable.Rows.Count;
            for (var i = 0; i < rowCount; i++)
            {
                settings.Add(dataTable.GetValueAsInteger(DataTable.Properties.Columns.Property, i),
                             dataTable.GetValueAsInteger(DataTable.Properties.Columns.Value, i));
            }
            return new ManagerSettingsProperties(settings);
        }

        /// <summary>
        /// 	Loads all available properties and fills the grid with the data
        /// </summary>
        public void Fill()
        {
            // Reads the property list from the OCQG table, where each entry gives a number and a
            // name.
            var properties = PropertyController.GetProperties("OCQG");

            var dataTable = Form.DataTables[DataTable.Properties.Uid];
            // Adds all rows in one call, indexed 0 to Count-1 for the loop below.
            dataTable.Rows.Add(properties.Count);

            for (var i = 0; i < properties.Count; i++)
            {
                dataTable.SetValue(DataTable.Properties.Columns.Property, i, properties[i].Number);
                dataTable.SetValue(DataTable.Properties.Columns.PropertyName, i, properties[i].Name);
                // Every row starts on the do-not-change entry.
                dataTable.SetValue(DataTable.Properties.Columns.Value, i, -999);
            }
            FormatPropertiesGrid();
        }

        /// <summary>
        /// 	Formats the properties grid
        /// </summary>
        private void FormatPropertiesGrid()
        {
            var grid = Form.Grids[Grid.Properties];
            // The number column stays in the table for GetOptions but is hidden, and names are
            // made read-only so that only the value combo can be edited.
            grid.Columns[DataTable.Properties.Columns.Property].Visible = false;

            var nameColumn = grid.Columns[DataTable.Properties.Columns.PropertyName];
            nameColumn.TitleObject.Caption = SboTranslation.Property;
            nameColumn.Editable = false;

            var valueColumn = grid.ComboBoxColumns[DataTable.Properties.Columns.Value];
            valueColumn.ExpandType = SAPbouiCOM.BoExpandType.et_ValueDescription;
            valueColumn.TitleObject.Caption = SboTranslation.Value;
            valueColumn.DisplayType = SAPbouiCOM.BoComboDisplayType.cdt_Description;
            // Valid values are added only when the combo has none, so formatting again adds no
            // duplicates. Keys are invariant-culture strings of the same integers written to the
            // Value column.
            if (valueColumn.ValidValues.Count == 0)
            {
                var validValues = new Dictionary<string, string>
                                      {
                                          { Convert.ToInt32(-999).ToString(System.Globalization.CultureInfo.InvariantCulture), Translation.DoNotChangeThisField },
                                          { Convert.ToInt32(BoYesNoEnum.tYES).ToString(System.Globalization.CultureInfo.InvariantCulture), Translation.YesChecked },
                                          { Convert.ToInt32(BoYesNoEnum.tNO).ToString(System.Globalization.CultureInfo.InvariantCulture), Translation.NoUnchecked }
                                      };
                valueColumn.SetValidValues(validValues);
            }
            grid.AutoResizeColumns();
        }

        private void ChangeAllPropertyValues(int valueToSet)
        {
            // Freeze wraps the per-row writes, and the using block releases it after the loop.
            using (Form.Freeze())
            {
                var dataTable = Form.DataTables[DataTable.Properties.Uid];
                for (var i = 0; i < dataTable.Rows.Count; i++)
                {
                    dataTable.SetValue(DataTable.Properties.Columns.Value, i, valueToSet);
                }
            }
        }
    }
}
