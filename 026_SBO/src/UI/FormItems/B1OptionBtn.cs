/*
 * Wraps an option button item of a SAP Business One form. Caption, selection, on/off values and
 * grouping are forwarded to the UI API object. It also reads or writes the value of the data
 * source the button is bound to. The UI API object is taken from the item's Specific once and
 * kept. Each data-source method reads the button's DataBind at call time and throws if the button
 * is not bound. It then uses the form's DB data source named by TableName or, when TableName is
 * empty, the user data source named by Alias. Decimal values pass through the double overloads.
 */
using System;
using System.Globalization;
using System.Runtime.CompilerServices;
using SAPbouiCOM;

namespace SBO.UI.FormItems
{
    public class B1OptionBtn : B1Item
    {
        /// <summary>
        /// Stays null until InnerOptionBtn is first read.
        /// </summary>
        private OptionBtn _cachedInnerSpecific;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public B1OptionBtn(Item innerItem, B1Form innerB1Form)
            : base(innerItem, innerB1Form)
        {
        }

        /// <summary>
        /// The ?? assignment casts Specific only on the first read; later reads return the kept
        /// object without touching the item again.
        /// </summary>
        public OptionBtn InnerOptionBtn
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _cachedInnerSpecific ?? (_cachedInnerSpecific = (OptionBtn)InnerItem.Specific); }
        }

        public string Caption
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return InnerOptionBtn.Caption; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { InnerOptionBtn.Caption = value; }
        }

        /// <summary>
        /// Forwarded with no local copy, so every read reflects the form's current state.
        /// </summary>
        public bool Selected
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return InnerOptionBtn.Selected; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { InnerOptionBtn.Selected = value; }
        }

        public string ValOff
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return InnerOptionBtn.ValOff; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { InnerOptionBtn.ValOff = value; }
        }

        /// <summary>
        /// Forwards the other item's UID to the UI API grouping call; nothing here checks that the
        /// UID exists on the form.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void GroupWith(string targetUid)
        {
            InnerOptionBtn.GroupWith(targetUid);
        }

        public string ValOn
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return InnerOptionBtn.ValOn; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { InnerOptionBtn.ValOn = value; }
        }

        /// <summary>
        /// Exposed read-only; this wrapper offers no way to change the binding.
        /// </summary>
        public SAPbouiCOM.DataBind DataBind
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return InnerOptionBtn.DataBind; }
        }

        /// <summary>
        /// The binding is read on every call, so a binding made after this wrapper was created is
        /// still used. An unbound button raises SetDatasouceValueException instead of silently
        /// doing nothing. A bound button with a table writes through
        /// DBDatasources[tableName].SetValue(alias, value); otherwise Alias names a user data
        /// source and its ValueAsString is set.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetDatasourceValue(string value)
        {
            var dataBind = InnerOptionBtn.DataBind;
            if (!dataBind.DataBound)
            {
                throw new SetDatasouceValueException(this);
            }
            else
            {
                var tableName = dataBind.TableName;
                var alias = dataBind.Alias;
                // string.IsNullOrEmpty treats a null and an empty TableName alike; either one
                // routes the value to the user data source.
                if (!string.IsNullOrEmpty(tableName))
                {
                    InnerForm.DBDatasources[tableName].SetValue(alias, value);
                }
                else
                {
                    InnerForm.UserDatasources[alias].ValueAsString = value;
                }
            }
        }

        /// <summary>
        /// Same unbound check and routing as the string overload; a user data source receives the
        /// value through ValueAsBoolean.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetDatasourceValue(bool value)
        {
            var dataBind = InnerOptionBtn.DataBind;
            if (!dataBind.DataBound)
            {
                throw new SetDatasouceValueException(this);
            }
            else
            {
                var tableName = dataBind.TableName;
                var alias = dataBind.Alias;
                if (!string.IsNullOrEmpty(tableName))
                {
                    InnerForm.DBDatasources[tableName].SetValue(alias, value);
                }
                else
                {
                    InnerForm.UserDatasources[alias].ValueAsBoolean = value;
                }
            }
        }

        /// <summary>
        /// Same routing again; a user data source receives the value through ValueAsDateTime.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetDatasourceValue(DateTime value)
        {
            var dataBind = InnerOptionBtn.DataBind;
            if (!dataBind.DataBound)
            {
                throw new SetDatasouceValueException(this);
            }
            else
            {
                var tableName = dataBind.TableName;
                var alias = dataBind.Alias;
                if (!string.IsNullOrEmpty(tableName))
                {
                    InnerForm.DBDatasources[tableName].SetValue(alias, value);
                }
                else
                {
                    InnerForm.UserDatasources[alias].ValueAsDateTime = value;
                }
            }
        }

        /// <summary>
        /// Converts to double with the invariant culture and calls the double overload. A value
        /// such as 0.1m is therefore stored as the nearest double, and digits beyond double
        /// precision are not kept.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetDatasourceValue(decimal value)
        {
            SetDatasourceValue(Convert.ToDouble(value, CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Same routing; a user data source receives the value through ValueAsDouble.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetDatasourceValue(double value)
        {
            var dataBind = InnerOptionBtn.DataBind;
            if (!dataBind.DataBound)
            {
                throw new SetDatasouceValueException(this);
            }
            else
            {
                var tableName = dataBind.TableName;
                var alias = dataBind.Alias;
                if (!string.IsNullOrEmpty(tableName))
                {
                    InnerForm.DBDatasources[tableName].SetValue(alias, value);
                }
                else
                {
                    InnerForm.UserDatasources[alias].ValueAsDouble = value;
                }
            }
        }

        /// <summary>
        /// Same routing; a user data source receives the value through ValueAsInteger.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetDatasourceValue(int value)
        {
            var dataBind = InnerOptionBtn.DataBind;
            if (!dataBind.DataBound)
            {
                throw new SetDatasouceValueException(this);
            }
            else
            {
                var tableName = dataBind.TableName;
                var alias = dataBind.Alias;
                if (!string.IsNullOrEmpty(tableName))
                {
                    InnerForm.DBDatasources[tableName].SetValue(alias, value);
                }
                else
                {
                    InnerForm.UserDatasources[alias].ValueAsInteger = value;
                }
            }
        }

        /// <summary>
        /// The getters test for an empty TableName first and read the user data source by Alias;
        /// otherwise they read DBDatasources[tableName] by alias. An unbound button raises
        /// GetDatasouceValueException rather than returning a default.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetDataSourceValueAsString()
        {
            var dataBind = InnerOptionBtn.DataBind;
            if (!dataBind.DataBound)
            {
                throw new GetDatasouceValueException(this);
            }
            var tableName = dataBind.TableName;
            var alias = dataBind.Alias;
            if (string.IsNullOrEmpty(tableName))
            {
                return InnerForm.UserDatasources[alias].ValueAsString;
            }
            return InnerForm.DBDatasources[tableName].GetValueAsString(alias);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool GetDataSourceValueAsBoolean()
        {
            var dataBind = InnerOptionBtn.DataBind;
            if (!dataBind.DataBound)
            {
                throw new GetDatasouceValueException(this);
            }
            var tableName = dataBind.TableName;
            var alias = dataBind.Alias;
            if (string.IsNullOrEmpty(tableName))
            {
                return InnerForm.UserDatasources[alias].ValueAsBoolean;
            }
            return InnerForm.DBDatasources[tableName].GetValueAsBoolean(alias);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public int GetDataSourceValueAsInteger()
        {
            var dataBind = InnerOptionBtn.DataBind;
            if (!dataBind.DataBound)
            {
                throw new GetDatasouceValueException(this);
            }
            var tableName = dataBind.TableName;
            var alias = dataBind.Alias;
            if (string.IsNullOrEmpty(tableName))
            {
                return InnerForm.UserDatasources[alias].ValueAsInteger;
            }
            return InnerForm.DBDatasources[tableName].GetValueAsInteger(alias);
        }

        /// <summary>
        /// Reads through GetDataSourceValueAsDouble and converts with the invariant culture, so the
        /// decimal has at most double precision; for example, a stored 19.99 comes back as 19.99m.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public decimal GetDataSourceValueAsDecimal()
        {
            return Convert.ToDecimal(GetDataSourceValueAsDouble(), CultureInfo.InvariantCulture);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public double GetDataSourceValueAsDouble()
        {
            var dataBind = InnerOptionBtn.DataBind;
            if (!dataBind.DataBound)
            {
                throw new GetDatasouceValueException(this);
            }
            var tableName = dataBind.TableName;
            var alias = dataBind.Alias;
            if (string.IsNullOrEmpty(tableName))
            {
                return InnerForm.UserDatasources[alias].ValueAsDouble;
            }
            return InnerForm.DBDatasources[tableName].GetValueAsDouble(alias);
        }

        /// <summary>
        /// Uses the same unbound check and routing as the other getters, reading ValueAsDateTime or
        /// GetValueAsDateTime.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DateTime GetDataSourceValueAsDateTime()
        {
            var dataBind = InnerOptionBtn.DataBind;
            if (!dataBind.DataBound)
            {
                throw new GetDatasouceValueException(this);
            }
            var tableName = dataBind.TableName;
            var alias = dataBind.Alias;
            if (string.IsNullOrEmpty(tableName))
            {
                return InnerForm.UserDatasources[alias].ValueAsDateTime;
            }
            return InnerForm.DBDatasources[tableName].GetValueAsDateTime(alias);
        }
    }
}
