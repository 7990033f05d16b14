/*
 * Wraps an SAP Business One UI edit-text item and converts its raw string value to and from typed
 * values: prices with currency, times, floating-point numbers, integers and dates. The item's
 * specific EditText object is looked up once through InnerEditText, and every accessor reuses it.
 * Typed setters write a fixed text form: invariant-culture numbers, yyyyMMdd dates and HHmm times.
 * Most of them rethrow UI failures with the value and the item's unique ID in the message. A
 * second group reads and writes the data source the edit text is bound to. It uses the database
 * data source for the bind's table when a table name is set, and a user data source named by the
 * bind alias otherwise, and it throws when the item is not bound.
 */
using System;
using System.Globalization;
using System.Runtime.CompilerServices;
using SAPbouiCOM;
using SBO.Businesslogic;

namespace SBO.UI.FormItems
{
	public class B1EditText : B1Item
	{
        /// <summary>
        /// Filled by InnerEditText on first access; until then it stays null, and afterwards the
        /// same cast object is returned on every call.
        /// </summary>
        private EditText _cachedInnerSpecific;

        [MethodImpl(MethodImplOptions.NoInlining)]
		public B1EditText(Item innerItem, B1Form innerB1Form) : base(innerItem, innerB1Form)
		{
		}

        /// <summary>
        /// Casts InnerItem.Specific to EditText once and caches it, so later accesses skip the COM
        /// lookup; the cast throws if the item is not an edit text.
        /// </summary>
        public EditText InnerEditText => _cachedInnerSpecific ?? (_cachedInnerSpecific = (EditText)InnerItem.Specific);

        public bool Active
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => InnerEditText.Active;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => InnerEditText.Active = value;
        }
        
        public int TabOrder
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => InnerEditText.TabOrder;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => InnerEditText.TabOrder = value;
        }

		/// <summary>
		/// Assigns the UID before the alias; a failure in either assignment is rethrown with both
		/// arguments in the message, and only the original exception's message text is carried
		/// over.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void SetChooseFromList(string chooseFromListUid, string fieldName)
		{
			try
			{
				InnerEditText.ChooseFromListUID = chooseFromListUid;
				InnerEditText.ChooseFromListAlias = fieldName;
			}
			catch (Exception ex)
			{
				throw new Exception("Error setting Choose From List: " + chooseFromListUid + " (FieldName: " + fieldName + ") - " + ex.Message);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public string GetChooseFromListUID()
		{
            return InnerEditText.ChooseFromListUID;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetChooseFromListAlias()
		{
            return InnerEditText.ChooseFromListAlias;
        }

        public bool SuppressZeros
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => InnerEditText.SuppressZeros;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => InnerEditText.SuppressZeros = value;
        }

        /// <summary>
        /// The getter returns the raw text; the setter rethrows any UI failure with the value and
        /// the item's UniqueID in the message.
        /// </summary>
        public string Value
		{
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => InnerEditText.Value;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                try
                {
                    InnerEditText.Value = value;
                }
                catch (Exception ex)
                {
                    throw new Exception("Error setting value " + value + " on item " + InnerItem.UniqueID + ": " + ex.Message);
                }
            }
		}

        /// <summary>
        /// Behaves the same as Value; ValueAsB1Price reads the field through this property.
        /// </summary>
        public string ValueAsString
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => InnerEditText.Value;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                try
                {
                    InnerEditText.Value = value;
                }
                catch (Exception ex)
                {
                    throw new Exception(string.Concat("Error setting value ", value, " on item ", InnerItem.UniqueID, ": ", ex.Message));
                }
            }
        }

        public B1Price ValueAsB1Price
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Separators come from the company settings, so parsing follows the company's
                // decimal and thousands symbols rather than the thread culture.
                var companyInfo = B1CompanyInfo.GetCompanyInfo();
                var info = new NumberFormatInfo { NumberDecimalSeparator = companyInfo.DecimalAndSeparators.DecimalSeperator, NumberGroupSeparator = companyInfo.DecimalAndSeparators.ThousandsSeparator };
                var value = ValueAsString;
                // Null or empty text yields a price with no currency and an amount of 0, without
                // consulting the currency lookup.
                if (string.IsNullOrEmpty(value))
                {
                    return new B1Price(null, 0);
                }

                // The currency found in the text has its code removed, so only the amount and any
                // brackets remain for parsing.
                var currency = Currencies.GetCurrencyFromString(value);
                value = value.Replace(currency.CurrencyCode, string.Empty);
                // A negative amount is recognised by brackets: the sign is taken only when both
                // '(' and ')' are present, and then both are stripped. For example, with ',' as
                // the decimal and '.' as the thousands separator, "(1.234,50)" is stripped to
                // "1.234,50", parses to 1234.5 and is returned as -1234.5.
                var isNegative = value.Contains("(") && value.Contains(")");
                value = value.Replace("(", string.Empty);
                value = value.Replace(")", string.Empty);
                double doubleValue;
                try
                {
                    // Trim removes the space left where the currency code was cut out, before the
                    // company-specific parse.
                    doubleValue = Convert.ToDouble(value.Trim(), info);
                }
                catch (FormatException)
                {
                    // Only a FormatException is turned into an ApplicationException carrying the
                    // stripped text; other conversion exceptions propagate as they are.
                    throw new ApplicationException(string.Format("Error while converting {0}to a number", value));
                }
                return new B1Price(currency, isNegative ? -doubleValue : doubleValue);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // A null price clears the field to an empty string.
                string newValue = string.Empty;
                if (value != null)
                {
                    var companyInfo = B1CompanyInfo.GetCompanyInfo();
                    var info = new NumberFormatInfo { NumberDecimalSeparator = companyInfo.DecimalAndSeparators.DecimalSeperator, NumberGroupSeparator = companyInfo.DecimalAndSeparators.ThousandsSeparator };
                    if (value.Currency != null)
                    {
                        // The company setting decides whether the currency's string form follows
                        // or precedes the amount, separated by one space. For currency X and
                        // amount 12.5 with '.' as the decimal separator, the text is "12.5 X" or
                        // "X 12.5".
                        newValue = string.Format(companyInfo.DecimalAndSeparators.DisplayCurrencyOnTheRight ? "{1} {0}" : "{0} {1}", value.Currency, value.Price.ToString(info));
                    }
                    else
                    {
                        newValue = value.Price.ToString(info);
                    }
                }

                // Unlike most setters in this class, a UI failure here propagates without being
                // wrapped.
                InnerEditText.Value = newValue;
            }
        }

        public B1Time ValueAsB1Time
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => new B1Time(InnerEditText.Value);
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                try
                {
                    // Hour and minute are each zero-padded to two digits and joined with no
                    // separator, so 9:05 is written as "0905".
                    var tyman = value.Hour.ToString().PadLeft(2, '0') + value.Minute.ToString().PadLeft(2, '0');
                    InnerEditText.Value = tyman;
                }
                catch (Exception ex)
                {
                    throw new Exception("Error setting value " + value + " on item " + InnerItem.UniqueID + ": " + ex.Message);
                }
            }
        }

        public double ValueAsDouble
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                string value = InnerEditText.Value;
                // Empty text reads as 0. Any other text must be an invariant-culture number with
                // '.' as the decimal point, or Convert throws.
                if (string.IsNullOrEmpty(value)) { return 0; }

                return Convert.ToDouble(value, CultureInfo.InvariantCulture);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                try
                {
                    // Writes with the invariant culture, so the text always matches what the
                    // getter parses.
                    InnerEditText.Value = value.ToString(CultureInfo.InvariantCulture);
                }
                catch (Exception ex)
                {
                    throw new Exception(string.Concat("Error setting value ", value, " on item ", InnerItem.UniqueID, ": ", ex.Message));
                }
            }
        }

        public decimal ValueAsDecimal
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => Convert.ToDecimal(ValueAsDouble, CultureInfo.InvariantCulture);
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => ValueAsDouble = Convert.ToDouble(value, CultureInfo.InvariantCulture);
        }

        public int ValueAsInteger
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            { 
                string value = InnerEditText.Value;
                // Empty text reads as 0; text with a fraction such as "1.5" makes Convert.ToInt32
                // throw.
                if (string.IsNullOrEmpty(value)) { return 0; }

                return Convert.ToInt32(value, CultureInfo.InvariantCulture);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                try
                {
                    InnerEditText.Value = value.ToString();
                }
                catch (Exception ex)
                {
                    throw new Exception("Error setting value " + value + " on item " + InnerItem.UniqueID + ": " + ex.Message);
                }
            }
        }

        public DateTime ValueAsDateTime
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            { 
                string value = InnerEditText.Value;
                // Only exactly empty text maps to DateTime.MinValue. Any other text must be eight
                // digits in year-month-day order, or ParseExact throws.
                return value == string.Empty ? DateTime.MinValue : DateTime.ParseExact(value, "yyyyMMdd", CultureInfo.InvariantCulture);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                try
                {
                    // Writes the same eight-digit form the getter reads, so the time of day is
                    // dropped.
                    InnerEditText.Value = value.ToString("yyyyMMdd", CultureInfo.InvariantCulture);
                }
                catch (Exception ex)
                {
                    throw new Exception(string.Concat("Error setting value ", value, " on item ", InnerItem.UniqueID, ": ", ex.Message));
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ClickPicker()
        {
            InnerEditText.ClickPicker();
        }

        public string String
        {
            // Reads the edit text's separate String property instead of Value.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => InnerEditText.String;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                try
                {
                    InnerEditText.String = value;
                }
                catch (Exception ex)
                {
                    throw new Exception("Error setting value " + value + " on item " + InnerItem.UniqueID + ": " + ex.Message);
                }
            }
        }

		public DataBind DataBind => InnerEditText.DataBind;

        /// <summary>
        /// Writes to the bound data source rather than the displayed text. An unbound item throws
        /// SetDatasouceValueException before any lookup. A non-empty bind table name selects that
        /// table's DB data source, with the bind alias as the field; otherwise the alias names a
        /// user data source. The other overloads follow the same routing and differ only in the
        /// typed setter they call.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetDatasourceValue(string value)
		{
			var dataBind = InnerEditText.DataBind;
			if (!dataBind.DataBound) { throw new SetDatasouceValueException(this); }
			
			string tableName = dataBind.TableName;
			string alias = dataBind.Alias;
			if (!string.IsNullOrEmpty(tableName))
			{
			    InnerForm.DBDatasources[tableName].SetValue(alias, value);
			}
			else
			{
			    InnerForm.UserDatasources[alias].ValueAsString = value;
			}
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetDatasourceValue(bool value)
		{
			var dataBind = InnerEditText.DataBind;
			if (!dataBind.DataBound) { throw new SetDatasouceValueException(this); }
			
			string tableName = dataBind.TableName;
			string alias = dataBind.Alias;
			if (!string.IsNullOrEmpty(tableName))
			{
			    InnerForm.DBDatasources[tableName].SetValue(alias, value);
			}
			else
			{
			    InnerForm.UserDatasources[alias].ValueAsBoolean = value;
			}
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetDatasourceValue(DateTime value)
		{
			var dataBind = InnerEditText.DataBind;
			if (!dataBind.DataBound) { throw new SetDatasouceValueException(this); }
			
			string tableName = dataBind.TableName;
			string alias = dataBind.Alias;
			if (!string.IsNullOrEmpty(tableName))
			{
			    InnerForm.DBDatasources[tableName].SetValue(alias, value);
			}
			else
			{
			    InnerForm.UserDatasources[alias].ValueAsDateTime = value;
			}
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetDatasourceValue(decimal value)
		{
            // Converts to double and reuses the double overload, so the stored value has double
            // precision.
            SetDatasourceValue(Convert.ToDouble(value, CultureInfo.InvariantCulture));
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetDatasourceValue(double value)
		{
			var dataBind = InnerEditText.DataBind;
			if (!dataBind.DataBound) { throw new SetDatasouceValueException(this); }
			
			string tableName = dataBind.TableName;
			string alias = dataBind.Alias;
			if (!string.IsNullOrEmpty(tableName))
			{
			    InnerForm.DBDatasources[tableName].SetValue(alias, value);
			}
			else
			{
			    InnerForm.UserDatasources[alias].ValueAsDouble = value;
			}
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetDatasourceValue(int value)
		{
			var dataBind = InnerEditText.DataBind;
			if (!dataBind.DataBound) { throw new SetDatasouceValueException(this); }
			
			string tableName = dataBind.TableName;
			string alias = dataBind.Alias;
			if (!string.IsNullOrEmpty(tableName))
			{
			    InnerForm.DBDatasources[tableName].SetValue(alias, value);
			}
			else
			{
			    InnerForm.UserDatasources[alias].ValueAsInteger = value;
			}
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetDatasourceValue(B1Time value)
        {
            var dataBind = InnerEditText.DataBind;
            if (!dataBind.DataBound) { throw new SetDatasouceValueException(this); }
            
            // The time is stored as the integer HHmm, so 9:05 becomes "0905" and then 905, losing
            // its leading zero.
            var time = Convert.ToInt32(value.Hour.ToString().PadLeft(2, '0') + value.Minute.ToString().PadLeft(2, '0'));
            
            var tableName = dataBind.TableName;
            var alias = dataBind.Alias;
            if (!string.IsNullOrEmpty(tableName))
            {
                InnerForm.DBDatasources[tableName].SetValue(alias, time);
            }
            else
            {
                InnerForm.UserDatasources[alias].ValueAsInteger = time;
            }
        }

        /// <summary>
        /// Reading mirrors the setters: an unbound item throws GetDatasouceValueException, an empty
        /// table name means the user data source, and anything else means the DB data source of
        /// that table.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetDataSourceValueAsString()
		{
			var dataBind = InnerEditText.DataBind;
			if (!dataBind.DataBound) { throw new GetDatasouceValueException(this); }
			
			var tableName = dataBind.TableName;
			var alias = dataBind.Alias;
			return string.IsNullOrEmpty(tableName) ? InnerForm.UserDatasources[alias].ValueAsString : InnerForm.DBDatasources[tableName].GetValueAsString(alias);
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
        public B1Time GetDataSourceValueAsB1Time()
        {
            var dataBind = InnerEditText.DataBind;
            if (!dataBind.DataBound) { throw new GetDatasouceValueException(this); }

            var tableName = dataBind.TableName;
            var alias = dataBind.Alias;
            // Left-padding to four characters restores the zero lost when the time was stored as
            // an integer, so a stored 905 reaches B1Time as "0905".
            return string.IsNullOrEmpty(tableName) ? new B1Time(InnerForm.UserDatasources[alias].ValueAsString.PadLeft(4, '0')) : new B1Time(InnerForm.DBDatasources[tableName].GetValueAsString(alias).PadLeft(4, '0'));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool GetDataSourceValueAsBoolean()
		{
			var dataBind = InnerEditText.DataBind;
			if (!dataBind.DataBound) { throw new GetDatasouceValueException(this); }
			
			var tableName = dataBind.TableName;
			var alias = dataBind.Alias;
			return string.IsNullOrEmpty(tableName) ? InnerForm.UserDatasources[alias].ValueAsBoolean : InnerForm.DBDatasources[tableName].GetValueAsBoolean(alias);
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
        public int GetDataSourceValueAsInteger()
		{
			var dataBind = InnerEditText.DataBind;
			if (!dataBind.DataBound) { throw new GetDatasouceValueException(this); }
			
			var tableName = dataBind.TableName;
			var alias = dataBind.Alias;
			return string.IsNullOrEmpty(tableName) ? InnerForm.UserDatasources[alias].ValueAsInteger : InnerForm.DBDatasources[tableName].GetValueAsInteger(alias);
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
        public decimal GetDataSourceValueAsDecimal()
		{
			// Reads the value as a double and then converts it to decimal, so the result carries
			// double precision only.
			return Convert.ToDecimal(GetDataSourceValueAsDouble(), CultureInfo.InvariantCulture);
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
        public double GetDataSourceValueAsDouble()
		{
			var dataBind = InnerEditText.DataBind;
			if (!dataBind.DataBound) { throw new GetDatasouceValueException(this); }
			
			var tableName = dataBind.TableName;
			var alias = dataBind.Alias;
			return string.IsNullOrEmpty(tableName) ? InnerForm.UserDatasources[alias].ValueAsDouble : InnerForm.DBDatasources[tableName].GetValueAsDouble(alias);
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
        public DateTime GetDataSourceValueAsDateTime()
		{
			var dataBind = InnerEditText.DataBind;
			if (!dataBind.DataBound) { throw new GetDatasouceValueException(this); }
			
			var tableName = dataBind.TableName;
			var alias = dataBind.Alias;
			return string.IsNullOrEmpty(tableName) ? InnerForm.UserDatasources[alias].ValueAsDateTime : InnerForm.DBDatasources[tableName].GetValueAsDateTime(alias);
		}

        public BoPickerType PickerType => InnerEditText.PickerType;

        public BoScrollBars ScrollBars
        {
            get => InnerEditText.ScrollBars;
            set => InnerEditText.ScrollBars = value;
        }

		public bool IsPassword
		{
			get => InnerEditText.IsPassword;
            set => InnerEditText.IsPassword = value;
        }

	    /// <summary>
	    /// Returns the same value as GetChooseFromListUID, exposed as a read-only property.
	    /// </summary>
	    public string ChooseFromListUid => InnerEditText.ChooseFromListUID;
	}
}
