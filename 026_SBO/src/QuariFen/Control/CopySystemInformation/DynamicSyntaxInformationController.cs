/*
 * Builds reference strings that let a form item, or one column of a matrix, be addressed by its
 * position on the form and, when it is bound to a database table field, by that table and field.
 * GetInformation finds the item's data binding through a wrapper chosen by item type and checks
 * whether the binding points to a DB datasource field or a user datasource. It then derives a
 * NUMBER, DATE or "0" type tag and packs the strings, identifiers and any combo box value into a
 * DynamicSyntaxInformation. LastPressed is a static slot shared by all controller instances, and
 * ResetLastPressed clears it.
 */
using SAPbouiCOM;
using SBO.UI;
using SBO.UI.FormItems;
using System;
using System.Runtime.CompilerServices;

namespace SBO.QuariFen.Control.CopySystemInformation
{
    internal class DynamicSyntaxInformationController
    {
        /// <summary>
        /// Static, so every controller instance sees the same value; the only write shown here is
        /// the reset to null.
        /// </summary>
        internal static DynamicSyntaxInformation LastPressed;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ResetLastPressed()
        {
            LastPressed = null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal DynamicSyntaxInformation GetInformation(B1Form eventForm, string itemUid, string colUid)
        {
            var formItem = eventForm.Items[itemUid];
            SAPbouiCOM.DataBind dataBind = null;
            var itemType = formItem.Type;
            // Item types not listed leave dataBind null, so the result carries the "0" tag, no
            // table syntax and no value.
            switch (itemType)
            {
                case BoFormItemTypes.it_EDIT:
                case BoFormItemTypes.it_EXTEDIT:
                    dataBind = new B1EditText(formItem.InnerItem, eventForm).DataBind;
                    break;
                case BoFormItemTypes.it_COMBO_BOX:
                    dataBind = new B1ComboBox(formItem.InnerItem, eventForm).DataBind;
                    break;
                case BoFormItemTypes.it_PICTURE:
                    dataBind = new B1PictureBox(formItem.InnerItem, eventForm).DataBind;
                    break;
                case BoFormItemTypes.it_CHECK_BOX:
                    dataBind = new B1CheckBox(formItem.InnerItem, eventForm).DataBind;
                    break;
                case BoFormItemTypes.it_OPTION_BUTTON:
                    dataBind = new B1OptionBtn(formItem.InnerItem, eventForm).DataBind;
                    break;
                case BoFormItemTypes.it_MATRIX:
                    B1Matrix matrix = new B1Matrix(formItem.InnerItem, eventForm);
                    // A matrix with no column given has no binding of its own, so it falls through
                    // like an unbound item.
                    if (!string.IsNullOrEmpty(colUid))
                    {
                        dataBind = matrix.Columns[colUid].DataBind;
                    }
                    break;
                case BoFormItemTypes.it_BUTTON_COMBO:
                    dataBind = new B1ButtonCombobox(formItem.InnerItem, eventForm).DataBind;
                    break;
            }

            BoFieldsType? coreType = null;
            string tSyntax = null;
            string tName = null;
            string value = null;
            BoDataType? dataType = null;

            if (dataBind != null)
            {
                tSyntax = dataBind.TableName;
                tName = dataBind.Alias;

                // A table name plus an alias marks a DB datasource field; an alias alone marks a
                // user datasource.
                if (!string.IsNullOrEmpty(tSyntax) && !string.IsNullOrEmpty(tName))
                {
                    // ===== It is DBField
                    try
                    {
                        // Any lookup failure is swallowed and leaves coreType null, but tSyntax
                        // and tName keep their values, so table syntax is still built below.
                        B1DBDatasource dBDatasource = eventForm.DBDatasources[tSyntax];
                        SAPbouiCOM.Field field = dBDatasource.Fields.Item(tName);
                        coreType = field.Type;
                        // Only combo boxes get their current value captured; for every other type
                        // Value stays null.
                        if (itemType == BoFormItemTypes.it_COMBO_BOX)
                        {
                            value = dBDatasource.GetValueAsString(tName);
                        }
                    }
                    catch { }
                }
                else if (!string.IsNullOrEmpty(tName))
                {
                    // ===== It is UserField
                    try
                    {
                        // The finally block clears tName whether or not this lookup succeeds, so
                        // user-bound items never report a table field.
                        B1UserDatasource uDS = eventForm.UserDatasources[tName];
                        dataType = uDS.DataType;

                        if (itemType == BoFormItemTypes.it_COMBO_BOX)
                        {
                            value = uDS.ValueAsString;
                        }
                    }
                    catch { }
                    finally
                    {
                        // ===== Is no DBField, so don't use that information
                        tName = null;
                    }
                }
            }

            // "0" is the tag for unknown types and for any type not matched below, such as text
            // fields.
            string syntax = "0";

            if (coreType.HasValue)
            {
                switch (coreType)
                {
                    case BoFieldsType.ft_Integer:
                    case BoFieldsType.ft_Float:
                    case BoFieldsType.ft_ShortNumber:
                    case BoFieldsType.ft_Quantity:
                    case BoFieldsType.ft_Price:
                    case BoFieldsType.ft_Rate:
                    case BoFieldsType.ft_Measure:
                    case BoFieldsType.ft_Sum:
                    case BoFieldsType.ft_Percent:
                        syntax = "NUMBER";
                        break;
                    case BoFieldsType.ft_Date:
                        syntax = "DATE";
                        break;
                }
            }
            // At most one of coreType and dataType can be set, because they come from exclusive
            // branches, so this switch never overrides the one above.
            if (dataType.HasValue)
            {
                switch (dataType)
                {
                    case BoDataType.dt_SHORT_NUMBER:
                    case BoDataType.dt_LONG_NUMBER:
                    case BoDataType.dt_SUM:
                    case BoDataType.dt_PRICE:
                    case BoDataType.dt_RATE:
                    case BoDataType.dt_QUANTITY:
                    case BoDataType.dt_PERCENT:
                    case BoDataType.dt_MEASURE:
                        syntax = "NUMBER";
                        break;
                    case BoDataType.dt_DATE:
                        syntax = "DATE";
                        break;
                }
            }

            // With item "12" and a numeric field, no column gives "$[$12.0.NUMBER]" and column "5"
            // gives "$[$12.5.NUMBER]".
            string itemSyntax = string.IsNullOrEmpty(colUid)
                ? $"$[${itemUid}.0.{syntax}]"
                : $"$[${itemUid}.{colUid}.{syntax}]";

            string tableSyntax = null;
            // Table syntax is built only at item level. With table T and field F it reads
            // "$[T.F]". A user-bound item has an empty table name, so it gets none.
            if (!string.IsNullOrEmpty(tSyntax) && string.IsNullOrEmpty(colUid))
            {
                tableSyntax = $"$[{tSyntax}.{tName}]";
            }

            // tSyntax becomes TableName and tName becomes TableField, which is null for user
            // datasource bindings.
            return new DynamicSyntaxInformation(itemSyntax, tableSyntax, tSyntax, tName, itemUid, colUid, value);
        }
    }

    /// <summary>
    /// Holds one GetInformation result. Every property except Value has a private setter, so
    /// callers can change the captured value but not the identifiers.
    /// </summary>
    internal class DynamicSyntaxInformation
    {
        public string ItemSyntax { get; private set; }
        public string TableSyntax { get; private set; }
        public string TableName { get; private set; }
        public string TableField { get; private set; }
        public string ItemUid { get; private set; }
        public string ColUid { get; private set; }
        public string Value { get; set; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public DynamicSyntaxInformation(string itemSyntax, string tableSyntax, string tableName, string tableField, string itemUid, string colUid, string value)
        {
            this.ItemSyntax = itemSyntax;
            this.TableSyntax = tableSyntax;
            this.TableName = tableName;
            this.TableField = tableField;
            this.ItemUid = itemUid;
            this.ColUid = colUid;
            this.Value = value;
        }
    }
}
