/*
 * Wraps an SDK PictureBox item, exposing its picture and giving typed read and write access to
 * whatever datasource the item is bound to. Every Set and Get method follows the same path: read
 * DataBind, throw if the item is not bound, then use a non-empty TableName to reach a DB
 * datasource column named by Alias, or otherwise a user datasource named by Alias. The decimal
 * overloads convert through double and reuse the double methods. InnerPictureBox caches the typed
 * object, so all members share one cast.
 */
using SAPbouiCOM;
using System;

namespace SBO.UI.FormItems
{
    /// <summary>
    /// Represents an item with a picture box, such as a logo or a graphical interface button.
    /// </summary>
    public class B1PictureBox : B1Item
    {
        /// <summary>
        /// Filled lazily by InnerPictureBox; null until the first access.
        /// </summary>
        private PictureBox _cachedInnerSpecific;

        public B1PictureBox(Item innerItem, B1Form innerB1Form)
            : base(innerItem, innerB1Form)
        {
        }

        /// <summary>
        /// The inner item object. It is strongly typed.
        /// </summary>
        public PictureBox InnerPictureBox
        {
            get
            {
                // Casts InnerItem.Specific once and reuses the result on later calls; if the item
                // is not a picture box the cast throws InvalidCastException on first use.
                return _cachedInnerSpecific ?? (_cachedInnerSpecific = (PictureBox)InnerItem.Specific);
            }
        }

        /// <summary>
        /// Set/get the picture displayed in the picture box, either set/get a file path on the user's
        /// computer or set/get image URL for a multiple language image.
        /// </summary>
        public string Picture
        {
            // Passes straight to the SDK object, with no check on the path or image reference.
            get { return InnerPictureBox.Picture; }
            set { InnerPictureBox.Picture = value; }
        }

        /// <summary>
        /// Gets the data source value reference.
        /// </summary>
        public DataBind DataBind
        {
            // Read from the SDK object on each call; the Set and Get methods below also fetch it
            // anew instead of keeping a copy.
            get { return InnerPictureBox.DataBind; }
        }

        /// <summary>
        /// Sets the data source value.
        /// </summary>
        /// <param name="value">The value to set.</param>
        public void SetDatasourceValue(string value)
        {
            // The binding is read at call time, so a binding changed after construction is the one
            // used here.
            DataBind dataBind = InnerPictureBox.DataBind;

            // An unbound item has no table or alias to write to, so the call fails with
            // SetDatasouceValueException instead of writing anywhere.
            if (!dataBind.DataBound)
            {
                throw new SetDatasouceValueException(this);
            }

            string tableName = dataBind.TableName;
            string alias = dataBind.Alias;

            // The table name decides the target: e.g. TableName "T1" with Alias "Code" writes
            // column Code of DB datasource T1, while an empty TableName with Alias "UD_1" writes
            // user datasource UD_1.
            if (!String.IsNullOrEmpty(tableName))
            {
                InnerForm.DBDatasources[tableName].SetValue(alias, value);
            }
            else //User datasource
            {
                // Null and empty table names both fall through to this branch.
                InnerForm.UserDatasources[alias].ValueAsString = value;
            }
        }

        public void SetDatasourceValue(bool value)
        {
            DataBind dataBind = InnerPictureBox.DataBind;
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
                // User datasources take the bool through ValueAsBoolean, whereas DB datasources
                // take it through their SetValue overload.
                InnerForm.UserDatasources[alias].ValueAsBoolean = value;
            }
        }

        public void SetDatasourceValue(DateTime value)
        {
            DataBind dataBind = InnerPictureBox.DataBind;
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
            // No separate decimal path exists: 12.5m becomes the double 12.5 and follows the
            // double overload, so a decimal with more digits than a double holds is rounded before
            // it is stored.
            SetDatasourceValue(Convert.ToDouble(value, System.Globalization.CultureInfo.InvariantCulture));
        }

        public void SetDatasourceValue(double value)
        {
            DataBind dataBind = InnerPictureBox.DataBind;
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
            DataBind dataBind = InnerPictureBox.DataBind;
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
                // Integers reach user datasources through ValueAsInteger; DB datasources take them
                // through their SetValue overload.
                InnerForm.UserDatasources[alias].ValueAsInteger = value;
            }
        }

        /// <summary>
        /// Gets the datasource value as a string.
        /// </summary>
        /// <returns>The value.</returns>
        public string GetDataSourceValueAsString()
        {
            // Each Get method mirrors its Set counterpart's routing, but tests for an empty table
            // name first and takes the user datasource branch on that.
            DataBind dataBind = InnerPictureBox.DataBind;
            if (!dataBind.DataBound)
            {
                // Reading an unbound item fails with GetDatasouceValueException, distinct from the
                // exception the setters throw.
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
            DataBind dataBind = InnerPictureBox.DataBind;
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
            DataBind dataBind = InnerPictureBox.DataBind;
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
            // Reads through GetDataSourceValueAsDouble, so the result carries only a double's
            // precision and throws the same exception on an unbound item; e.g. a stored 12.5
            // returns 12.5m.
            return Convert.ToDecimal(GetDataSourceValueAsDouble(), System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Gets the datasource value as a double.
        /// </summary>
        /// <returns>The value.</returns>
        public double GetDataSourceValueAsDouble()
        {
            DataBind dataBind = InnerPictureBox.DataBind;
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
            DataBind dataBind = InnerPictureBox.DataBind;
            if (!dataBind.DataBound)
            {
                throw new GetDatasouceValueException(this);
            }

            string tableName = dataBind.TableName;
            string alias = dataBind.Alias;

            // Same empty-table test as the other getters, so a user datasource and a DB column
            // sharing an alias are told apart only by TableName.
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
