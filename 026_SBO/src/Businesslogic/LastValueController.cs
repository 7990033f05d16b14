/*
 * Remembers the values that configured form items or user data sources held, per form type and
 * current user, and puts them back on a later load. SaveLastValues reads each configured entry
 * from the form and classifies it as string, integer, double or date, based on its bound field or
 * data type. It then replaces the user's rows for that form type in the BOY_SBO_LASTVALUE user
 * table with one row per value, stored as invariant-culture text. LoadLastValues reads those rows
 * back, drops rows whose item is no longer configured, and parses each by its stored type. It
 * writes each value to a user data source, to the item itself, or to the item's bound datasource
 * while the form is frozen. A failure on a single entry while reading or writing the form only
 * raises a status bar warning, so the remaining entries still go through.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using SBO.DataAccess;
using SBO.DI;
using SBO.Enviroment;
using SBO.UI;
using SBO.UI.Collections;
using SBO.UI.FormItems;
using SAPbouiCOM;

namespace SBO.Businesslogic
{
    /// <summary>
    /// Holds no fields; the save and load paths share data only through table rows keyed by form
    /// type and user key.
    /// </summary>
    public class LastValueController
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void SaveLastValues(B1Form eventForm, LastValueItemCollection configuredItems)
        {
            // Entries that fail or give no value are left out of the list, and SaveNewValues
            // deletes all old rows first, so such an entry ends up with no stored value at all.
            var values = GetValuesFromForm(eventForm, configuredItems.InnerList);

            SaveNewValues(eventForm, values);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void LoadLastValues(B1Form eventForm, LastValueItemCollection configuredItems)
        {
            // TypeEx is the lookup key, so every form of the same type shares one stored set per
            // user.
            var typeEx = eventForm.TypeEx;

            // Only rows whose item UID is in the current configuration come back.
            var values = GetValuesFromDatabase(typeEx, configuredItems.InnerList);

            SetValuesOnForm(eventForm, values);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void SaveNewValues(B1Form eventForm, List<LastValueItemValue> valueItems)
        {
            var formType = eventForm.TypeEx;
            // Form type plus user key identify the set of rows that is replaced below.
            var userKey = UserInformation.CurrentUser.InternalKey;

            // Delete all old entries
            string deleteQuery = String.Format("DELETE FROM [@{0}] WHERE U_{1} = @FormType AND U_{2} = @UserSign", 
                "BOY_SBO_LASTVALUE", 
                "BOY_FORM", 
                "BOY_USER");

            // The values are bound as parameters; only the fixed table and column names are
            // formatted into the text.
            IDataLayerCommand deleteQueryCommand = new DataLayerCommand(deleteQuery);
            deleteQueryCommand.AddParameter("@FormType", formType);
            deleteQueryCommand.AddParameter("@UserSign", userKey);

            // Deleting first turns the save into a replace: afterwards the table holds only the
            // rows added below for this form and user, and none at all when valueItems is empty.
            DataLayer.ExecuteCommand(deleteQueryCommand);

            // Save new entries
            B1UserTable lastValue = new B1UserTable("BOY_SBO_LASTVALUE");

            // One B1UserTable object is reused, and every field is set again before each add, so
            // no value carries over from the previous row.
            foreach (var item in valueItems)
            {
                lastValue["U_BOY_FORM"].ValueAsString = formType;
                lastValue["U_BOY_ITEM"].ValueAsString = item.LastValueItem.Uid;
                lastValue["U_BOY_USER"].ValueAsInteger = userKey;
                // The enum's number (1 to 4) is what GetValuesFromDatabase casts back, so the enum
                // numbers are part of the stored format.
                lastValue["U_BOY_TYPE"].ValueAsInteger = Convert.ToInt32(item.ValueType);

                string valueAsString;

                // The boxed Value must have the runtime type matching ValueType or the cast
                // throws; the GetValueFrom methods always build them in matching pairs.
                switch (item.ValueType)
                {
                    case LastValueItemValueType.String:
                        valueAsString = (string) item.Value;
                        break;
                    case LastValueItemValueType.Integer:
                        valueAsString = ((int) item.Value).ToString(CultureInfo.InvariantCulture);
                        break;
                    case LastValueItemValueType.Double:
                        // Invariant culture keeps the text stable whatever the user's settings,
                        // e.g. 1234.5 is stored as "1234.5" even where the decimal separator is a
                        // comma.
                        valueAsString = ((double) item.Value).ToString(CultureInfo.InvariantCulture);
                        break;
                    case LastValueItemValueType.DateTime:
                        // Only year, month and day are kept as eight digits; any time of day is
                        // dropped.
                        valueAsString = ((DateTime) item.Value).ToString("yyyyMMdd", CultureInfo.InvariantCulture);
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }

                lastValue["U_BOY_VALUE"].ValueAsString = valueAsString;

                // Called once per value, so each value becomes its own row.
                lastValue.AddWithGuidAsCode(true);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private List<LastValueItemValue> GetValuesFromDatabase(string formType, List<LastValueItem> configuredItems)
        {
            // The same user key as in SaveNewValues, so a user only sees the values they saved.
            int userKey = UserInformation.CurrentUser.InternalKey;

            var selectQuery = new System.Text.StringBuilder();
            selectQuery.AppendFormat(" SELECT ");
            selectQuery.AppendFormat(" U_{0}, ", "BOY_ITEM");
            selectQuery.AppendFormat(" U_{0}, ", "BOY_TYPE");
            selectQuery.AppendFormat(" U_{0} ", "BOY_VALUE");
            selectQuery.AppendFormat(" FROM [@{0}] ", "BOY_SBO_LASTVALUE");
            selectQuery.AppendFormat(" WHERE U_{0} = @FormType ", "BOY_FORM");
            selectQuery.AppendFormat(" AND U_{0} = @UserSign ", "BOY_USER");

            DataLayerCommand command = new DataLayerCommand(selectQuery.ToString());
            command.AddParameter("@FormType", formType);
            command.AddParameter("@UserSign", userKey);

            var resultList = new List<LastValueItemValue>();

            using (IDataLayerReader records = DataLayer.GetRecords(command))
            {
                foreach (IDataLayerReaderRow row in records.Rows)
                {
                    string itemUid = row.GetValueAsString("U_BOY_ITEM");
                    // The match is on Uid, and the first configured entry with that UID is used.
                    LastValueItem item = configuredItems.FirstOrDefault(x => x.Uid == itemUid);

                    // Rows for entries no longer configured are skipped here and stay in the table
                    // until the next save for this form and user deletes them.
                    if (item == null)
                        continue;

                    // A type number outside 1 to 4 reaches the default branch below, and that
                    // exception leaves LoadLastValues because nothing here catches it.
                    LastValueItemValueType valueType = (LastValueItemValueType)row.GetValueAsInteger("U_BOY_TYPE");
                    string valueAsString = row.GetValueAsString("U_BOY_VALUE");

                    object valueAsValueType;

                    switch (valueType)
                    {
                        case LastValueItemValueType.String:
                            // Nothing to do since it's already a string
                            valueAsValueType = valueAsString;
                            break;
                        case LastValueItemValueType.Integer:
                            // The parsing mirrors the formatting in SaveNewValues and must stay in
                            // step with it, e.g. "1234.5" reads back as 1234.5 under any culture.
                            valueAsValueType = Convert.ToInt32(valueAsString, CultureInfo.InvariantCulture);
                            break;
                        case LastValueItemValueType.Double:
                            valueAsValueType = Convert.ToDouble(valueAsString, CultureInfo.InvariantCulture);
                            break;
                        case LastValueItemValueType.DateTime:
                            // The exact pattern "yyyyMMdd" matches what was written; the parsed
                            // date has a time of midnight.
                            valueAsValueType = DateTime.ParseExact(valueAsString, "yyyyMMdd", CultureInfo.InvariantCulture);
                            break;
                        default:
                            throw new ArgumentOutOfRangeException();
                    }

                    resultList.Add(new LastValueItemValue(item, valueType, valueAsValueType));
                }
            }

            return resultList;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void SetValuesOnForm(B1Form eventForm, List<LastValueItemValue> valueItems)
        {
            try
            {
                // The form is frozen while values are written, and the finally block unfreezes it
                // even when an exception escapes the loop.
                eventForm.Freeze();

                foreach (LastValueItemValue valueItem in valueItems)
                {
                    // Each value has its own try, so one failing item only produces a warning and
                    // the rest are still set.
                    try
                    {
                        switch (valueItem.LastValueItem.ValueSetType)
                        {
                            case LastValueSetType.UserdataSource:
                                SetValuesOnFormUserdataSource(eventForm, valueItem);
                                break;
                            case LastValueSetType.Gui:
                            // Both GUI kinds go to the same method, which decides per value
                            // whether to write to the item or to its datasource.
                            case LastValueSetType.GuiDatasource:
                                SetValuesOnFormGui(eventForm, valueItem);
                                break;
                            default:
                                throw new ArgumentOutOfRangeException();
                        }
                    }
                    catch (Exception exception)
                    {
                        Notification.StatusbarWarning("Error setting last value on item: " + valueItem.LastValueItem.Uid + " (" + exception + ")");
                    }
                }
            }
            finally
            {

                eventForm.UnFreeze();
            }

        }



        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void SetValuesOnFormUserdataSource(B1Form eventForm, LastValueItemValue valueItem)
        {
            // For this kind the configured UID names the user data source itself, not a form item.
            B1UserDatasource userdatasource = eventForm.UserDatasources[valueItem.LastValueItem.Uid];

            switch (valueItem.ValueType)
            {
                case LastValueItemValueType.Integer:
                    userdatasource.ValueAsInteger = (int)valueItem.Value;
                    break;
                case LastValueItemValueType.Double:
                    userdatasource.ValueAsDouble = (double)valueItem.Value;
                    break;
                case LastValueItemValueType.DateTime:
                    userdatasource.ValueAsDateTime = (DateTime)valueItem.Value;
                    break;
                default:
                    // String values and any other type land here and are cast to string.
                    userdatasource.ValueAsString = (string)valueItem.Value;
                    break;
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void SetValuesOnFormGui(B1Form eventForm, LastValueItemValue valueItem)
        {
            var formItem = eventForm.Items[valueItem.LastValueItem.Uid];

            // Only edit, extended edit, combo box and check box items are handled; any other item
            // type leaves the value unset without a warning.
            switch (formItem.Type)
            {
                case BoFormItemTypes.it_EDIT:
                case BoFormItemTypes.it_EXTEDIT:
                    var editText = new B1EditText(formItem.InnerItem, eventForm);

                    switch (valueItem.ValueType)
                    {
                        case LastValueItemValueType.Integer:
                            // Gui writes through the item's own value property; GuiDatasource
                            // writes with SetDatasourceValue into what the item is bound to, as
                            // described in the collection's comments.
                            if (valueItem.LastValueItem.ValueSetType == LastValueSetType.Gui)
                                editText.ValueAsInteger = (int)valueItem.Value;
                            else
                                editText.SetDatasourceValue((int)valueItem.Value);
                            break;
                        case LastValueItemValueType.Double:
                            if (valueItem.LastValueItem.ValueSetType == LastValueSetType.Gui)
                                editText.ValueAsDouble = (double)valueItem.Value;
                            else
                                editText.SetDatasourceValue((double)valueItem.Value);
                            break;
                        case LastValueItemValueType.DateTime:
                            if (valueItem.LastValueItem.ValueSetType == LastValueSetType.Gui)
                                editText.ValueAsDateTime = (DateTime)valueItem.Value;
                            else
                                editText.SetDatasourceValue((DateTime)valueItem.Value);
                            break;
                        default:
                            if (valueItem.LastValueItem.ValueSetType == LastValueSetType.Gui)
                                editText.ValueAsString = (string)valueItem.Value;
                            else
                                editText.SetDatasourceValue((string)valueItem.Value);
                            break;
                    }
                    break;
                case BoFormItemTypes.it_COMBO_BOX:
                    var comboBox = new B1ComboBox(formItem.InnerItem, eventForm);

                    // Combo boxes accept only integer and string values; a double or date reaches
                    // the default branch, where the string cast throws and SetValuesOnForm reports
                    // a warning.
                    switch (valueItem.ValueType)
                    {
                        case LastValueItemValueType.Integer:
                            if (valueItem.LastValueItem.ValueSetType == LastValueSetType.Gui)
                                comboBox.SelectByValue((int)valueItem.Value);
                            else
                                comboBox.SetDatasourceValue((int)valueItem.Value);
                            break;
                        default:
                            if (valueItem.LastValueItem.ValueSetType == LastValueSetType.Gui)
                                comboBox.SelectByValue((string)valueItem.Value);
                            else
                                comboBox.SetDatasourceValue((string)valueItem.Value);
                            break;
                    }
                    break;
                case BoFormItemTypes.it_CHECK_BOX:
                    var checkBox = new B1CheckBox(formItem.InnerItem, eventForm);

                    switch (valueItem.ValueType)
                    {
                        // An integer checks the box only when it is 1, and a string only when it
                        // is "Y"; any other value, such as 0, "N" or "", unchecks it.
                        case LastValueItemValueType.Integer:
                            if (valueItem.LastValueItem.ValueSetType == LastValueSetType.Gui)
                                checkBox.Checked = ((int)valueItem.Value == 1);
                            else
                                checkBox.SetDatasourceValue((int)valueItem.Value == 1);
                            break;
                        default:
                            if (valueItem.LastValueItem.ValueSetType == LastValueSetType.Gui)
                                checkBox.Checked = ((string)valueItem.Value == "Y");
                            else
                                checkBox.SetDatasourceValue((string)valueItem.Value == "Y");
                            break;
                    }
                    break;
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private List<LastValueItemValue> GetValuesFromForm(B1Form eventForm, List<LastValueItem> configuredItems)
        {
            // Each GetValueFrom call appends zero or one entry for its configured entry.
            var result = new List<LastValueItemValue>();

            foreach (LastValueItem item in configuredItems)
            {
                try
                {
                    // An unknown set type throws and is turned into a warning by the catch below,
                    // as is any other failure for that entry.
                    switch (item.ValueSetType)
                    {
                        case LastValueSetType.UserdataSource:
                            GetValueFromFormUds(eventForm, item, result);
                            break;
                        case LastValueSetType.Gui:
                        case LastValueSetType.GuiDatasource:
                            GetValueFromFormGui(eventForm, item, result);
                            break;
                        default:
                            throw new ArgumentOutOfRangeException();
                    }
                }
                catch (Exception exception)
                {
                    Notification.StatusbarWarning("Error getting last value for item : " + item.Uid + " (" + exception + ")");
                }
            }

            return result;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void GetValueFromFormGui(B1Form eventForm, LastValueItem lastItem, List<LastValueItemValue> result)
        {
            var formItem = eventForm.Items[lastItem.Uid];

            DataBind dataBinding = null;

            switch (formItem.Type)
            {
                case BoFormItemTypes.it_EDIT:
                case BoFormItemTypes.it_EXTEDIT:
                    dataBinding = new B1EditText(formItem.InnerItem, eventForm).DataBind;
                    break;
                case BoFormItemTypes.it_COMBO_BOX:
                    dataBinding = new B1ComboBox(formItem.InnerItem, eventForm).DataBind;
                    break;
                case BoFormItemTypes.it_CHECK_BOX:
                    dataBinding = new B1CheckBox(formItem.InnerItem, eventForm).DataBind;
                    break;
                // Other item types give no value, so they are not saved.
                default:
                    return;
            }

            // An unbound item is skipped, so a GUI entry is remembered only when its item is bound
            // to a datasource.
            if (!dataBinding.DataBound)
                return;

            string tableName = dataBinding.TableName;
            string alias = dataBinding.Alias;

            // A table name means the item is bound to a DB datasource; without one, the alias
            // names a user data source.
            if (!String.IsNullOrEmpty(tableName))
            {
                // It's an item datasource
                var datasource = eventForm.DBDatasources[tableName];

                // The datasource field's type, not the item type, decides the stored kind.
                var fieldType = datasource.Fields.Item(alias).Type;

                switch (fieldType)
                {
                    case BoFieldsType.ft_Integer:
                    case BoFieldsType.ft_ShortNumber:
                        result.Add(new LastValueItemValue(lastItem, LastValueItemValueType.Integer, datasource.GetValueAsInteger(alias)));
                        break;
                    case BoFieldsType.ft_Date:
                        var dateTime = datasource.GetValueAsDateTime(alias);
                        // DateTime.MinValue is treated as an empty date and not stored, so
                        // restoring leaves that field as it is.
                        if (dateTime != DateTime.MinValue)
                            result.Add(new LastValueItemValue(lastItem, LastValueItemValueType.DateTime, dateTime));
                        break;
                    case BoFieldsType.ft_Float:
                    case BoFieldsType.ft_Quantity:
                    case BoFieldsType.ft_Price:
                    case BoFieldsType.ft_Rate:
                    case BoFieldsType.ft_Measure:
                    case BoFieldsType.ft_Sum:
                    case BoFieldsType.ft_Percent:
                        result.Add(new LastValueItemValue(lastItem, LastValueItemValueType.Double, datasource.GetValueAsDouble(alias)));
                        break;
                    default:
                        // Still a string if it went undefined or done above
                        var valueAsString = datasource.GetValueAsString(alias);

                        // Empty strings are kept only for combo boxes, so a combo left empty is
                        // restored as empty, while an empty edit text is not stored.
                        if (!String.IsNullOrEmpty(valueAsString))
                            result.Add(new LastValueItemValue(lastItem, LastValueItemValueType.String, valueAsString));
                        else
                        {
                            if (formItem.Type == BoFormItemTypes.it_COMBO_BOX)
                                result.Add(new LastValueItemValue(lastItem, LastValueItemValueType.String, valueAsString));
                        }
                        break;
                }

                // Returning here keeps a DB-bound item from also being read as a user data source
                // below.
                return;
            }

            // We're working with userdata then
            var userdatasource = eventForm.UserDatasources[alias];

            switch (userdatasource.DataType)
            {
                case BoDataType.dt_SHORT_NUMBER:
                case BoDataType.dt_LONG_NUMBER:
                    result.Add(new LastValueItemValue(lastItem, LastValueItemValueType.Integer, userdatasource.ValueAsInteger));
                    break;

                case BoDataType.dt_RATE:
                case BoDataType.dt_SUM:
                case BoDataType.dt_PRICE:
                case BoDataType.dt_QUANTITY:
                case BoDataType.dt_PERCENT:
                case BoDataType.dt_MEASURE:
                    result.Add(new LastValueItemValue(lastItem, LastValueItemValueType.Double, userdatasource.ValueAsDouble));
                    break;

                case BoDataType.dt_DATE:
                    var dateTime = userdatasource.ValueAsDateTime;
                    // As with DB fields, an empty date (MinValue) is not stored.
                    if (dateTime != DateTime.MinValue)
                        result.Add(new LastValueItemValue(lastItem, LastValueItemValueType.DateTime, dateTime));
                    break;

                default:
                    // Still a string if it went undefined or done above
                    var valueAsString = userdatasource.ValueAsString;

                    if (!String.IsNullOrEmpty(valueAsString))
                        result.Add(new LastValueItemValue(lastItem, LastValueItemValueType.String, valueAsString));
                    else
                    {
                        if (formItem.Type == BoFormItemTypes.it_COMBO_BOX)
                            result.Add(new LastValueItemValue(lastItem, LastValueItemValueType.String, valueAsString));
                    }
                    break;
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void GetValueFromFormUds(B1Form eventForm, LastValueItem lastItem, List<LastValueItemValue> result)
        {
            // Unlike the GUI path, no empty checks are made: empty strings are stored, and a
            // MinValue date is stored as "00010101" and read back as the same date.
            var userdatasource = eventForm.UserDatasources[lastItem.Uid];

            switch (userdatasource.DataType)
            {
                case BoDataType.dt_SHORT_NUMBER:
                case BoDataType.dt_LONG_NUMBER:
                    result.Add(new LastValueItemValue(lastItem, LastValueItemValueType.Integer, userdatasource.ValueAsInteger));
                    break;

                case BoDataType.dt_RATE:
                case BoDataType.dt_SUM:
                case BoDataType.dt_PRICE:
                case BoDataType.dt_QUANTITY:
                case BoDataType.dt_PERCENT:
                case BoDataType.dt_MEASURE:
                    result.Add(new LastValueItemValue(lastItem, LastValueItemValueType.Double, userdatasource.ValueAsDouble));
                    break;

                case BoDataType.dt_DATE:
                    result.Add(new LastValueItemValue(lastItem, LastValueItemValueType.DateTime, userdatasource.ValueAsDateTime));
                    break;

                default:
                    // Still a string if it went undefined or done above
                    result.Add(new LastValueItemValue(lastItem, LastValueItemValueType.String, userdatasource.ValueAsString));
                    break;
            }
        }

        /// <summary>
        /// Pairs a configured entry with its value kind and boxed value; the boxed type must be
        /// string, int, double or DateTime to match ValueType, since every consumer casts without
        /// checking.
        /// </summary>
        private class LastValueItemValue
        {
            public LastValueItem LastValueItem { get; private set; }
            public LastValueItemValueType ValueType { get; private set; }
            public object Value { get; private set; }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public LastValueItemValue(LastValueItem lastValueItem, LastValueItemValueType valueType, object value)
            {
                LastValueItem = lastValueItem;
                ValueType = valueType;
                Value = value;
            }
        }

        /// <summary>
        /// These numbers are persisted in U_BOY_TYPE, so changing them would make existing rows be
        /// read as the wrong kind.
        /// </summary>
        private enum LastValueItemValueType
        {
            String = 1,
            Integer = 2,
            Double = 3,
            DateTime = 4,
        }
    }
}
