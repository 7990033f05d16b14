using SAPbouiCOM;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SBO.UI.FormItems
{
    /// <summary>
    /// Represents an item with a combobox that appears only when the pane level is selected.
    /// </summary>
    [Obsolete("Candidate for deletion - Use Combobox instead")]
    public class B1PaneComboBox : B1Item
    {
        /// <summary>
        /// Holds the typed wrapper after the first cast so later calls skip the COM Specific lookup
        /// and cast.
        /// </summary>
        private PaneComboBox _cachedInnerSpecific;

        public B1PaneComboBox(Item innerItem, B1Form innerB1Form)
            : base(innerItem, innerB1Form)
        { }

        /// <summary>
        /// The inner item object. It is strongly typed.
        /// </summary>
        public PaneComboBox InnerPaneComboBox
        {
            get
            {
                // The cast happens once, on first access; if the item is not a pane combo box,
                // that first access throws an InvalidCastException.
                return _cachedInnerSpecific ?? (_cachedInnerSpecific = (PaneComboBox)InnerItem.Specific);
            }
        }

        /// <summary>
        /// Valid values.
        /// </summary>
        public B1ValidValues ValidValues
        {
            get { return new B1ValidValues(InnerPaneComboBox.ValidValues); }
        }

        /// <summary>
        /// Select a value in the combobox based on "the value".
        /// </summary>
        /// <param name="valueToSelect">"The value" to search for.</param>
        public void SelectByValue(string valueToSelect)
        {
            InnerPaneComboBox.Select(valueToSelect, BoSearchKey.psk_ByValue);
        }

        /// <summary>
        /// Select a value in the combobox based on index.
        /// </summary>
        /// <param name="indexToSelect">Index to select. Zero-based.</param>
        public void SelectByIndex(int indexToSelect)
        {
            InnerPaneComboBox.Select(indexToSelect, BoSearchKey.psk_Index);
        }

        /// <summary>
        /// Select a value in the combobox based on "the description".
        /// </summary>
        /// <param name="descriptionToSelect">"The description" to search for.</param>
        public void SelectByDescription(string descriptionToSelect)
        {
            InnerPaneComboBox.Select(descriptionToSelect, BoSearchKey.psk_ByDescription);
        }

        /// <summary>
        /// Clears the valid values. Makes the list empty.
        /// </summary>
        public void Clear()
        {
            PaneComboBox paneComboBox = InnerPaneComboBox;
            // An empty list gives a count of zero, so the loop does nothing.
            int noOfValidValues = paneComboBox.ValidValues.Count;

            for (int i = 0; i < noOfValidValues; i++)
            {
                // Always removes index 0 because each removal shifts the remaining values down;
                // the count is read once before the loop, so removing at i would skip every other
                // value and run past the end.
                paneComboBox.ValidValues.Remove(0, BoSearchKey.psk_Index);
            }
        }

        /// <summary>
        /// Gets the selected valid value.
        /// </summary>
        public B1ValidValue Selected
        {
            get
            {
                // Returns null when nothing is selected instead of wrapping a null value.
                ValidValue selected = InnerPaneComboBox.Selected;
                if (selected != null)
                {
                    return new B1ValidValue(selected);
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Indicates whether the PaneCombo is active, that is, whether its value was entered or selected by the user, or set programmatically.
        /// </summary>
        public bool Active
        {
            get { return InnerPaneComboBox.Active; }
            set { InnerPaneComboBox.Active = value; }
        }

        /// <summary>
        /// Gets or sets The expand type property used when filling the list.
        /// </summary>
        public BoExpandType ExpandType
        {
            get { return InnerPaneComboBox.ExpandType; }
            set { InnerPaneComboBox.ExpandType = value; }
        }

        /// <summary>
        /// Gets the data source value reference.
        /// </summary>
        public DataBind DataBind
        {
            get { return InnerPaneComboBox.DataBind; }
        }

        /// <summary>
        /// Sets the data source value.
        /// </summary>
        /// <param name="value">The value to set.</param>
        public void SetDatasourceValue(string value)
        {
            // Every data source accessor first requires the item to be data bound, because the
            // table name and alias are only meaningful then.
            DataBind dataBind = InnerPaneComboBox.DataBind;
            if (!dataBind.DataBound)
            {
                throw new SetDatasouceValueException(this);
            }

            string tableName = dataBind.TableName;
            string alias = dataBind.Alias;

            // An empty or null table name means the item is bound to a user data source keyed by
            // alias; otherwise the alias names a column of the database data source for that
            // table.
            if (!String.IsNullOrEmpty(tableName))
            {
                InnerForm.DBDatasources[tableName].SetValue(alias, value);
            }
            else //User datasource
            {
                InnerForm.UserDatasources[alias].ValueAsString = value;
            }
        }

        public void SetDatasourceValue(bool value)
        {
            DataBind dataBind = InnerPaneComboBox.DataBind;
            if (!dataBind.DataBound)
            {
                throw new SetDatasouceValueException(this);
            }

            string tableName = dataBind.TableName;
            string alias = dataBind.Alias;

            if (!String.IsNullOrEmpty(tableName))
            {
                // The database data source receives the typed value, while the user data source
                // branch uses the matching typed property.
                InnerForm.DBDatasources[tableName].SetValue(alias, value);
            }
            else //User datasource
            {
                InnerForm.UserDatasources[alias].ValueAsBoolean = value;
            }
        }

        public void SetDatasourceValue(DateTime value)
        {
            DataBind dataBind = InnerPaneComboBox.DataBind;
            if (!dataBind.DataBound)
            {
                throw new SetDatasouceValueException(this);
            }

            string tableName = dataBind.TableName;
            string alias = dataBind.Alias;

            if (!String.IsNullOrEmpty(tableName))
            {
                InnerForm.DBDatasources[tableName].SetValue(alias, value);
            }
            else //User datasource
            {
                InnerForm.UserDatasources[alias].ValueAsDateTime = value;
            }
        }

        public void SetDatasourceValue(decimal value)
        {
            // Decimal goes through the double overload, so precision beyond a double's is lost;
            // for example 0.1m is stored as the nearest double.
            SetDatasourceValue(Convert.ToDouble(value, System.Globalization.CultureInfo.InvariantCulture));
        }

        public void SetDatasourceValue(double value)
        {
            DataBind dataBind = InnerPaneComboBox.DataBind;
            if (!dataBind.DataBound)
            {
                throw new SetDatasouceValueException(this);
            }

            string tableName = dataBind.TableName;
            string alias = dataBind.Alias;

            if (!String.IsNullOrEmpty(tableName))
            {
                InnerForm.DBDatasources[tableName].SetValue(alias, value);
            }
            else //User datasource
            {
                InnerForm.UserDatasources[alias].ValueAsDouble = value;
            }
        }

        public void SetDatasourceValue(int value)
        {
            DataBind dataBind = InnerPaneComboBox.DataBind;
            if (!dataBind.DataBound)
            {
                throw new SetDatasouceValueException(this);
            }

            string tableName = dataBind.TableName;
            string alias = dataBind.Alias;

            if (!String.IsNullOrEmpty(tableName))
            {
                InnerForm.DBDatasources[tableName].SetValue(alias, value);
            }
            else //User datasource
            {
                InnerForm.UserDatasources[alias].ValueAsInteger = value;
            }
        }

        /// <summary>
        /// Gets the datasource value as a string.
        /// </summary>
        /// <returns>The value.</returns>
        public string GetDataSourceValueAsString()
        {
            DataBind dataBind = InnerPaneComboBox.DataBind;
            if (!dataBind.DataBound)
            {
                throw new GetDatasouceValueException(this);
            }

            string tableName = dataBind.TableName;
            string alias = dataBind.Alias;

            if (String.IsNullOrEmpty(tableName))
            {
                return InnerForm.UserDatasources[alias].ValueAsString;
            }
            else
            {
                return InnerForm.DBDatasources[tableName].GetValueAsString(alias);
            }
        }

        /// <summary>
        /// Gets the datasource value as a boolean.
        /// </summary>
        /// <returns>The value.</returns>
        public bool GetDataSourceValueAsBoolean()
        {
            DataBind dataBind = InnerPaneComboBox.DataBind;
            if (!dataBind.DataBound)
            {
                throw new GetDatasouceValueException(this);
            }

            string tableName = dataBind.TableName;
            string alias = dataBind.Alias;

            if (String.IsNullOrEmpty(tableName))
            {
                return InnerForm.UserDatasources[alias].ValueAsBoolean;
            }
            else
            {
                return InnerForm.DBDatasources[tableName].GetValueAsBoolean(alias);
            }
        }

        /// <summary>
        /// Gets the datasource value as an integer.
        /// </summary>
        /// <returns>The value.</returns>
        public int GetDataSourceValueAsInteger()
        {
            DataBind dataBind = InnerPaneComboBox.DataBind;
            if (!dataBind.DataBound)
            {
                throw new GetDatasouceValueException(this);
            }

            string tableName = dataBind.TableName;
            string alias = dataBind.Alias;

            if (String.IsNullOrEmpty(tableName))
            {
                return InnerForm.UserDatasources[alias].ValueAsInteger;
            }
            else
            {
                return InnerForm.DBDatasources[tableName].GetValueAsInteger(alias);
            }
        }

        /// <summary>
        /// Gets the datasource value as a decimal.
        /// </summary>
        /// <returns>The value.</returns>
        public decimal GetDataSourceValueAsDecimal()
        {
            // Read as a double and converted back, so values carry double precision and may not
            // round-trip exactly to the decimal written.
            return Convert.ToDecimal(GetDataSourceValueAsDouble(), System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Gets the datasource value as a double.
        /// </summary>
        /// <returns>The value.</returns>
        public double GetDataSourceValueAsDouble()
        {
            DataBind dataBind = InnerPaneComboBox.DataBind;
            if (!dataBind.DataBound)
            {
                throw new GetDatasouceValueException(this);
            }

            string tableName = dataBind.TableName;
            string alias = dataBind.Alias;

            if (String.IsNullOrEmpty(tableName))
            {
                return InnerForm.UserDatasources[alias].ValueAsDouble;
            }
            else
            {
                return InnerForm.DBDatasources[tableName].GetValueAsDouble(alias);
            }
        }

        /// <summary>
        /// Gets the datasource value as a DateTime value.
        /// </summary>
        /// <returns>The value.</returns>
        public DateTime GetDataSourceValueAsDateTime()
        {
            DataBind dataBind = InnerPaneComboBox.DataBind;
            if (!dataBind.DataBound)
            {
                throw new GetDatasouceValueException(this);
            }

            // Alias is read before table name here, unlike the other getters; the order has no
            // effect because both are only read.
            string alias = dataBind.Alias;
            string tableName = dataBind.TableName;

            if (String.IsNullOrEmpty(tableName))
            {
                return InnerForm.UserDatasources[alias].ValueAsDateTime;
            }
            else
            {
                return InnerForm.DBDatasources[tableName].GetValueAsDateTime(alias);
            }
        }
    }
}
