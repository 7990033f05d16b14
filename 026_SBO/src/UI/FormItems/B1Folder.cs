/*
 * Wraps an SAP Business One folder item so callers can reach its caption, its on and off values
 * and its selection, and can read or write the datasource the folder is bound to. The typed Folder
 * object is taken from the item's Specific on first use and cached for later calls. Each
 * datasource getter and setter first reads the folder's DataBind and throws if the folder is
 * unbound. A non-empty TableName then routes to a DB datasource column named by Alias, and an
 * empty one routes to a user datasource named by Alias. Decimal values go through double in both
 * directions.
 */
using SAPbouiCOM;
namespace SBO.UI.FormItems
{
	public class B1Folder : B1Item
	{
		/// <summary>
		/// Stays null until InnerFolder is first read, then holds the cast Specific, so later reads
		/// reuse it instead of asking the item again.
		/// </summary>
		private Folder _cachedInnerSpecific;

		public B1Folder(Item innerItem, B1Form innerB1Form) : base(innerItem, innerB1Form)
		{
		}

		public Folder InnerFolder
		{
			get
			{
				// The cast fails if the wrapped item's Specific is not a folder.
				return _cachedInnerSpecific ?? (_cachedInnerSpecific = (Folder) InnerItem.Specific);
			}
		}

		public void GroupWith(string targetItemUid)
		{
			InnerFolder.GroupWith(targetItemUid);
		}

		public void Select()
		{
			InnerFolder.Select();
		}

		public string Caption
		{
			get { return InnerFolder.Caption; }
			set { InnerFolder.Caption = value; }
		}

		public bool Selected
		{
			get
			{
				return InnerFolder.Selected;
			}
		}

		public string ValOff
		{
			get { return InnerFolder.ValOff; }
			set { InnerFolder.ValOff = value; }
		}

		public string ValOn
		{
			get { return InnerFolder.ValOn; }
			set { InnerFolder.ValOn = value; }
		}

		public DataBind DataBind
		{
			get { return InnerFolder.DataBind; }
		}

		public void SetDatasourceValue(string value)
		{
			var dataBind = InnerFolder.DataBind;
			// Nothing is looked up for an unbound folder, so callers must check DataBound or catch
			// SetDatasouceValueException.
			if (!dataBind.DataBound)
				throw new SetDatasouceValueException(this);
				
			var tableName = dataBind.TableName;			
			var alias = dataBind.Alias;
			
			// A null table name and an empty one both select the user datasource branch.
			if (!string.IsNullOrEmpty(tableName))
				InnerForm.DBDatasources[tableName].SetValue(alias, value);
			else
				InnerForm.UserDatasources[alias].ValueAsString = value;
		}

		public void SetDatasourceValue(bool value)
		{
			var dataBind = InnerFolder.DataBind;
			if (!dataBind.DataBound)
				throw new SetDatasouceValueException(this);

			var tableName = dataBind.TableName;			
			var alias = dataBind.Alias;
			
			if (!string.IsNullOrEmpty(tableName))
				InnerForm.DBDatasources[tableName].SetValue(alias, value);
			else
				InnerForm.UserDatasources[alias].ValueAsBoolean = value;

		}

		public void SetDatasourceValue(System.DateTime value)
		{
			var dataBind = InnerFolder.DataBind;
			if (!dataBind.DataBound)
				throw new SetDatasouceValueException(this);

			var tableName = dataBind.TableName;			
			var alias = dataBind.Alias;
			
			if (!string.IsNullOrEmpty(tableName))
				InnerForm.DBDatasources[tableName].SetValue(alias, value);
			else
				InnerForm.UserDatasources[alias].ValueAsDateTime = value;
		}

		/// <summary>
		/// The decimal is stored through the double overload, so digits beyond what a double can
		/// hold are rounded before storage.
		/// </summary>
		public void SetDatasourceValue(decimal value)
		{
			SetDatasourceValue(System.Convert.ToDouble(value, System.Globalization.CultureInfo.InvariantCulture));
		}

		public void SetDatasourceValue(double value)
		{
			var dataBind = InnerFolder.DataBind;
			if (!dataBind.DataBound)
				throw new SetDatasouceValueException(this);

			var tableName = dataBind.TableName;			
			var alias = dataBind.Alias;
			
			if (!string.IsNullOrEmpty(tableName))
			{ InnerForm.DBDatasources[tableName].SetValue(alias, value);
			}
			else
				InnerForm.UserDatasources[alias].ValueAsDouble = value;
		}
		public void SetDatasourceValue(int value)
		{
			var dataBind = InnerFolder.DataBind;
			if (!dataBind.DataBound)
				throw new SetDatasouceValueException(this);

			var tableName = dataBind.TableName;			
			var alias = dataBind.Alias;
			
			if (!string.IsNullOrEmpty(tableName))
				InnerForm.DBDatasources[tableName].SetValue(alias, value);
			else
				InnerForm.UserDatasources[alias].ValueAsInteger = value;
		}

		/// <summary>
		/// The getters use the same routing as the setters, with the test reversed so the user
		/// datasource case returns early.
		/// </summary>
		public string GetDataSourceValueAsString()
		{
			var dataBind = InnerFolder.DataBind;
			if (!dataBind.DataBound)
				throw new GetDatasouceValueException(this);

			var tableName = dataBind.TableName;			
			var alias = dataBind.Alias;
			
			if (string.IsNullOrEmpty(tableName))
				return InnerForm.UserDatasources[alias].ValueAsString;
			
			return InnerForm.DBDatasources[tableName].GetValueAsString(alias);
		}

		public bool GetDataSourceValueAsBoolean()
		{
			var dataBind = InnerFolder.DataBind;
			if (!dataBind.DataBound)
				throw new GetDatasouceValueException(this);

			var tableName = dataBind.TableName;			
			var alias = dataBind.Alias;
			
			if (string.IsNullOrEmpty(tableName))
				return InnerForm.UserDatasources[alias].ValueAsBoolean;
			
			return InnerForm.DBDatasources[tableName].GetValueAsBoolean(alias);
		}

		public int GetDataSourceValueAsInteger()
		{
			var dataBind = InnerFolder.DataBind;
			if (!dataBind.DataBound)
				throw new GetDatasouceValueException(this);

			var tableName = dataBind.TableName;			
			var alias = dataBind.Alias;
			
			if (string.IsNullOrEmpty(tableName))
				return InnerForm.UserDatasources[alias].ValueAsInteger;
			
			return InnerForm.DBDatasources[tableName].GetValueAsInteger(alias);
		}

		/// <summary>
		/// The value is read as a double and then converted, so the decimal carries only the
		/// precision the double had.
		/// </summary>
		public decimal GetDataSourceValueAsDecimal()
		{
			return System.Convert.ToDecimal(GetDataSourceValueAsDouble(), System.Globalization.CultureInfo.InvariantCulture);
		}

		public double GetDataSourceValueAsDouble()
		{
			var dataBind = InnerFolder.DataBind;
			if (!dataBind.DataBound)
				throw new GetDatasouceValueException(this);

			var tableName = dataBind.TableName;			
			var alias = dataBind.Alias;
			
			if (string.IsNullOrEmpty(tableName))
				return InnerForm.UserDatasources[alias].ValueAsDouble;
			
			return InnerForm.DBDatasources[tableName].GetValueAsDouble(alias);
		}

		/// <summary>
		/// Dates follow the same route, reading ValueAsDateTime from a user datasource and
		/// GetValueAsDateTime from a DB datasource.
		/// </summary>
		public System.DateTime GetDataSourceValueAsDateTime()
		{
			var dataBind = InnerFolder.DataBind;
			if (!dataBind.DataBound)
				throw new GetDatasouceValueException(this);

			var tableName = dataBind.TableName;			
			var alias = dataBind.Alias;
			
			if (string.IsNullOrEmpty(tableName))
				return InnerForm.UserDatasources[alias].ValueAsDateTime;
			
			return InnerForm.DBDatasources[tableName].GetValueAsDateTime(alias);
		}
	}
}
