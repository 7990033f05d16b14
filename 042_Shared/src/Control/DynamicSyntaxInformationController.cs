/*
 * Builds the dynamic syntax strings that refer to one form item or matrix column. It also returns
 * the bound table and field and, for combo boxes, the current value. GetInformation wraps the item
 * by type to read its data binding and looks up the bound DB or user datasource to learn the field
 * type. It maps that type to DATE, NUMBER or 0 and packs everything into a
 * DynamicSyntaxInformation. LastPressed is static and shared by every caller; this class only
 * clears it.
 */
using System;
using Elderix.Utilities;
using SBO.UI;
using SBO.UI.FormItems;
using SAPbouiCOM;

namespace Shared.Control
{
    public class DynamicSyntaxInformationController
    {
        /// <summary>
        /// Static, so one value is shared by every caller; ResetLastPressed sets it back to null.
        /// </summary>
        public static DynamicSyntaxInformation LastPressed;

        public static void ResetLastPressed()
        {
            LastPressed = null;
        }
          
        /// <summary>
        /// Only the listed item types yield a binding. Any other type, or a matrix with no column
        /// given, leaves the binding null, so the result has data type 0, no table syntax and no
        /// value. Lookup failures in the datasources are swallowed and have the same effect.
        /// </summary>
        public DynamicSyntaxInformation GetInformation(B1Form eventForm, string itemUid, string colUid)
        {            
            var item = eventForm.Items[itemUid];
            DataBind itemOrColDatabind = null;

            // Get the databind-object
            switch (item.Type)
            {
                // Specificly selected the types that we *do* support (instead of those we don't, because the types might change and then we will have to make changes)
                case BoFormItemTypes.it_EXTEDIT:
                case BoFormItemTypes.it_EDIT:
                    itemOrColDatabind = new B1EditText(item.InnerItem, eventForm).DataBind;
                    break;
                case BoFormItemTypes.it_COMBO_BOX:
                    itemOrColDatabind = new B1ComboBox(item.InnerItem, eventForm).DataBind;
                    break;
                case BoFormItemTypes.it_PICTURE:
                    itemOrColDatabind = new B1PictureBox(item.InnerItem, eventForm).DataBind;
                    break;
                case BoFormItemTypes.it_CHECK_BOX:
                    itemOrColDatabind = new B1CheckBox(item.InnerItem, eventForm).DataBind;
                    break;
                case BoFormItemTypes.it_OPTION_BUTTON:
                    itemOrColDatabind = new B1OptionBtn(item.InnerItem, eventForm).DataBind;
                    break;
                case BoFormItemTypes.it_MATRIX:
                    var matrix = new B1Matrix(item.InnerItem, eventForm);
                    if (!string.IsNullOrEmpty(colUid))
                    {
                        // A matrix binds per column, so only the chosen column's binding is used.
                        itemOrColDatabind = matrix.Columns[colUid].DataBind;
                    }
                    break;
                case BoFormItemTypes.it_BUTTON_COMBO:  
                    itemOrColDatabind = new B1ButtonCombobox(item.InnerItem, eventForm).DataBind;
                    break;
            }

            // Get table
            BoFieldsType? itemTableFieldType = null;
            string itemTableName = null;
            string itemTableField = null;
            var itemValue = default(string);
            BoDataType? itemUserField = null;
            if (itemOrColDatabind != null)
            {
                itemTableName = itemOrColDatabind.TableName;
                itemTableField = itemOrColDatabind.Alias;
                // A binding with both table and alias points to a DB datasource. One with only an
                // alias points to the user datasource named by that alias.
                if (!string.IsNullOrWhiteSpace(itemTableName) && !string.IsNullOrWhiteSpace(itemTableField))
                {
                    try
                    {
                        var b1DbDatasource = eventForm.DBDatasources[itemTableName];
                        var b1Field = b1DbDatasource.Fields.Item(itemTableField);
                        itemTableFieldType = b1Field.Type;
                        // Value - Only when combobox
                        if (item.Type == BoFormItemTypes.it_COMBO_BOX)
                        {
                            itemValue = b1DbDatasource.GetValueAsString(itemTableField);
                        }
                    }
                    catch
                    {

                    }
                }
                else if (!string.IsNullOrWhiteSpace(itemTableField))
                {
                    try
                    {
                        var b1UserDatasource = eventForm.UserDatasources[itemTableField];
                        itemUserField = b1UserDatasource.DataType;
                        // Value - Only when combobox
                        if (item.Type == BoFormItemTypes.it_COMBO_BOX)
                        {
                            itemValue = b1UserDatasource.ValueAsString;
                        }
                    }
                    catch
                    {

                    }
                    finally
                    {
                        // The alias is cleared after a user-datasource lookup, whether or not it
                        // succeeded. TableField is therefore null for such items, and no table
                        // syntax is built because TableName is blank.
                        itemTableField = null;
                    }
                }
            }
            
            // 0 covers anything not recognised as a date or number, including text fields and
            // failed lookups. The user-datasource type is checked first, though the branches above
            // never set both types.
            var dataType = "0";
            if (itemUserField != null)
            {
                switch (itemUserField.Value)
                {
                    case BoDataType.dt_DATE:
                        dataType = "DATE";
                        break;
                    case BoDataType.dt_SHORT_NUMBER:
                    case BoDataType.dt_LONG_NUMBER:
                    case BoDataType.dt_RATE:
                    case BoDataType.dt_SUM:
                    case BoDataType.dt_PRICE:
                    case BoDataType.dt_QUANTITY:
                    case BoDataType.dt_PERCENT:
                    case BoDataType.dt_MEASURE:
                        dataType = "NUMBER";
                        break;
                }
            }
            else if (itemTableFieldType != null)
            {
                switch (itemTableFieldType.Value)
                {
                    case BoFieldsType.ft_Date:
                        dataType = "DATE";
                        break;
                    case BoFieldsType.ft_Integer:
                    case BoFieldsType.ft_Float:
                    case BoFieldsType.ft_ShortNumber:
                    case BoFieldsType.ft_Quantity:
                    case BoFieldsType.ft_Price:
                    case BoFieldsType.ft_Rate:
                    case BoFieldsType.ft_Measure:
                    case BoFieldsType.ft_Sum:
                    case BoFieldsType.ft_Percent:
                        dataType = "NUMBER";
                        break;
                }
            }

            // For matrix items the user will want the value of the specific row/col
            var replaceString = !string.IsNullOrWhiteSpace(colUid) ? string.Format("$[${0}.{1}.{2}]", itemUid, colUid, dataType) : string.Format("$[${0}.0.{1}]", itemUid, dataType);

            // It is only possible to select the tablename+fieldnfor non-cells
            var replaceStringCell = default(string);
            // Item syntax examples: item txt1 bound to a number field gives "$[$txt1.0.NUMBER]",
            // and column c2 of matrix mtx bound to a date field gives "$[$mtx.c2.DATE]". Table
            // syntax needs a table name and no column, e.g. table TAB with field FLD gives
            // "$[TAB.FLD]".
            if (!string.IsNullOrWhiteSpace(itemTableName) && string.IsNullOrWhiteSpace(colUid))
            {
                replaceStringCell = string.Format("$[{0}.{1}]", itemTableName, itemTableField);
            }

            // Table syntax stays null for matrix cells, user-datasource items and unbound items.
            return new DynamicSyntaxInformation(replaceString, replaceStringCell, itemTableName, itemTableField, itemUid, colUid, itemValue);
        }
    }

    /// <summary>
    /// Plain holder for what GetInformation produces; ItemSyntax is always set, the other values
    /// may be null.
    /// </summary>
    public class DynamicSyntaxInformation
    {
        public string ItemSyntax { get; set; } // Syntax for item (use in event manager)

        public string TableSyntax { get; set; } // Only for M/UREG

        public string TableName { get; set; }

        public string TableField { get; set; }

        public string ItemUid { get; set; }

        public string ColUid { get; set; }

        public string Value { get; set; } // Only return from Combobox

        public DynamicSyntaxInformation(string itemSyntax, string tableSyntax, string tableName, string tableField, string itemUid, string colUid, string value)
        {
            ItemSyntax = itemSyntax;
            TableSyntax = tableSyntax;
            TableName = tableName;
            TableField = tableField;
            ItemUid = itemUid;
            ColUid = colUid;
            Value = value;
        }
    }
}
