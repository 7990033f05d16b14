/*
 * Wraps a form item whose specific object is a SAPbouiCOM CheckBox and passes its caption, checked
 * state, on and off values and data binding straight through to that object. All typed
 * SetDatasourceValue and GetDataSourceValueAs methods follow one path. Each reads the check box's
 * DataBind and throws if the item is unbound. A bound table name selects a DB datasource, with the
 * alias as the field; otherwise the alias selects a user datasource. The decimal overloads convert
 * and then delegate to the double ones rather than reading the binding themselves.
 */
using System;
using System.Globalization;
using System.Runtime.CompilerServices;
using SAPbouiCOM;

namespace SBO.UI.FormItems {
    public class B1CheckBox : B1Item {
        /// <summary>
        /// Holds the result of casting InnerItem.Specific once InnerCheckBox has been read. It is
        /// null until then and is never reset afterwards.
        /// </summary>
        private CheckBox _cachedInnerSpecific;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public B1CheckBox(Item innerItem, B1Form innerB1Form) : base(innerItem, innerB1Form) {}

        #region Inner Specific Properties

        /// <summary>
        /// Casts InnerItem.Specific to CheckBox on first access and returns the cached object after
        /// that. If the item is not a check box, the cast throws InvalidCastException before the
        /// field is assigned, so nothing is cached and every later access tries the cast again.
        /// </summary>
        public CheckBox InnerCheckBox {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _cachedInnerSpecific ?? (_cachedInnerSpecific = (CheckBox)InnerItem.Specific); }
        }

        public string Caption {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return InnerCheckBox.Caption; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { InnerCheckBox.Caption = value; }
        }

        /// <summary>
        /// Reads and writes the checked state on the check box itself, not through the datasource
        /// methods further down.
        /// </summary>
        public bool Checked {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return InnerCheckBox.Checked; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { InnerCheckBox.Checked = value; }
        }

        public string ValOff {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return InnerCheckBox.ValOff; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { InnerCheckBox.ValOff = value; }
        }

        public string ValOn {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return InnerCheckBox.ValOn; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { InnerCheckBox.ValOn = value; }
        }

        /// <summary>
        /// Exposes the same DataBind object that the datasource methods below check for DataBound,
        /// TableName and Alias.
        /// </summary>
        public DataBind DataBind {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return InnerCheckBox.DataBind; }
        }

        #endregion

        #region SetDatasourceValue

        /// <summary>
        /// Writes a string to whatever the check box is bound to. When the item is unbound,
        /// SetDatasouceValueException is thrown before the table name or alias is read. A non-empty
        /// TableName selects DBDatasources[tableName] and the alias names the field. A null or
        /// empty TableName falls back to UserDatasources[alias]. For example, a binding with an
        /// empty table name and Alias "UD_1" sets UserDatasources["UD_1"].ValueAsString.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetDatasourceValue(string value) {
            DataBind databind = InnerCheckBox.DataBind;
            if (!databind.DataBound) throw new SetDatasouceValueException(this);

            string tableName = databind.TableName;
            string alias = databind.Alias;
            if (!string.IsNullOrEmpty(tableName))
                InnerForm.DBDatasources[tableName].SetValue(alias, value);
            else
                InnerForm.UserDatasources[alias].ValueAsString = value;
        }

        /// <summary>
        /// Uses the same lookup as the string overload. On the user datasource path the value is
        /// assigned through ValueAsBoolean, so that typed setter handles the value.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetDatasourceValue(bool value) {
            DataBind databind = InnerCheckBox.DataBind;
            if (!databind.DataBound) throw new SetDatasouceValueException(this);

            string tableName = databind.TableName;
            string alias = databind.Alias;
            if (!string.IsNullOrEmpty(tableName))
                InnerForm.DBDatasources[tableName].SetValue(alias, value);
            else
                InnerForm.UserDatasources[alias].ValueAsBoolean = value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetDatasourceValue(DateTime value) {
            DataBind databind = InnerCheckBox.DataBind;
            if (!databind.DataBound) throw new SetDatasouceValueException(this);

            string tableName = databind.TableName;
            string alias = databind.Alias;
            if (!string.IsNullOrEmpty(tableName))
                InnerForm.DBDatasources[tableName].SetValue(alias, value);
            else
                InnerForm.UserDatasources[alias].ValueAsDateTime = value;
        }

        /// <summary>
        /// Converts to double and reuses the double overload, so the value stored is the nearest
        /// double. A decimal with more significant digits than a double can hold is rounded before
        /// it reaches the datasource.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetDatasourceValue(decimal value) {
            SetDatasourceValue(Convert.ToDouble(value, CultureInfo.InvariantCulture));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetDatasourceValue(double value) {
            DataBind databind = InnerCheckBox.DataBind;
            if (!databind.DataBound) throw new SetDatasouceValueException(this);

            string tableName = databind.TableName;
            string alias = databind.Alias;
            if (!string.IsNullOrEmpty(tableName))
                InnerForm.DBDatasources[tableName].SetValue(alias, value);
            else
                InnerForm.UserDatasources[alias].ValueAsDouble = value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetDatasourceValue(int value) {
            DataBind databind = InnerCheckBox.DataBind;
            if (!databind.DataBound) throw new SetDatasouceValueException(this);

            string tableName = databind.TableName;
            string alias = databind.Alias;
            if (!string.IsNullOrEmpty(tableName))
                InnerForm.DBDatasources[tableName].SetValue(alias, value);
            else
                InnerForm.UserDatasources[alias].ValueAsInteger = value;
        }

        #endregion

        #region Get Datasource Value

        /// <summary>
        /// Reads the bound value back using the same binding rules as the setters but throws
        /// GetDatasouceValueException when the item is unbound. The ternary tests for an empty
        /// table name first, so the user datasource is used whenever TableName is null or empty.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetDataSourceValueAsString() {
            DataBind databind = InnerCheckBox.DataBind;
            if (!databind.DataBound) throw new GetDatasouceValueException(this);

            string tableName = databind.TableName;
            string alias = databind.Alias;

            return string.IsNullOrEmpty(tableName)
                ? InnerForm.UserDatasources[alias].ValueAsString
                : InnerForm.DBDatasources[tableName].GetValueAsString(alias);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool GetDataSourceValueAsBoolean() {
            DataBind databind = InnerCheckBox.DataBind;
            if (!databind.DataBound) throw new GetDatasouceValueException(this);

            string tableName = databind.TableName;
            string alias = databind.Alias;

            return string.IsNullOrEmpty(tableName)
                ? InnerForm.UserDatasources[alias].ValueAsBoolean
                : InnerForm.DBDatasources[tableName].GetValueAsBoolean(alias);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public int GetDataSourceValueAsInteger() {
            DataBind databind = InnerCheckBox.DataBind;
            if (!databind.DataBound) throw new GetDatasouceValueException(this);

            string tableName = databind.TableName;
            string alias = databind.Alias;

            return string.IsNullOrEmpty(tableName)
                ? InnerForm.UserDatasources[alias].ValueAsInteger
                : InnerForm.DBDatasources[tableName].GetValueAsInteger(alias);
        }

        /// <summary>
        /// Reads the value as a double and converts it. Convert.ToDecimal(double) keeps at most 15
        /// significant digits, so a stored 0.1 comes back as exactly 0.1m rather than the double's
        /// longer binary expansion.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public decimal GetDataSourceValueAsDecimal() {
            return Convert.ToDecimal(GetDataSourceValueAsDouble(), CultureInfo.InvariantCulture);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public double GetDataSourceValueAsDouble() {
            DataBind databind = InnerCheckBox.DataBind;
            if (!databind.DataBound) throw new GetDatasouceValueException(this);

            string tableName = databind.TableName;
            string alias = databind.Alias;

            return string.IsNullOrEmpty(tableName)
                ? InnerForm.UserDatasources[alias].ValueAsDouble
                : InnerForm.DBDatasources[tableName].GetValueAsDouble(alias);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public DateTime GetDataSourceValueAsDateTime() {
            DataBind databind = InnerCheckBox.DataBind;
            if (!databind.DataBound) throw new GetDatasouceValueException(this);

            string tableName = databind.TableName;
            string alias = databind.Alias;

            return string.IsNullOrEmpty(tableName)
                ? InnerForm.UserDatasources[alias].ValueAsDateTime
                : InnerForm.DBDatasources[tableName].GetValueAsDateTime(alias);
        }

        #endregion
    }
}
