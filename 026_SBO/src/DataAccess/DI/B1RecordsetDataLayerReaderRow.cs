/*
 * Presents one DI recordset row through the data layer reader-row interface, with every value
 * reachable by column name or by position. Each getter forwards to the wrapped row or to one of
 * its fields. Decimals are derived from the double reading. Column types collapse the DI field
 * types into four data layer types.
 */
using System;
using System.Globalization;
using System.Runtime.CompilerServices;
using SBO.DI;

namespace SBO.DataAccess.DI
{
	internal class B1RecordsetDataLayerReaderRow : IDataLayerReaderRow
	{
		/// <summary>
		/// All reads go through this row, which is set once in the constructor.
		/// </summary>
		private readonly B1RecordsetRow _row;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public B1RecordsetDataLayerReaderRow(B1RecordsetRow row)
		{
			_row = row;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public object GetValueAsObject(string uid)
		{
			return _row.GetValueAsObject(uid);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public string GetValueAsString(string uid)
		{
			return _row.GetValueAsString(uid);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public int GetValueAsInteger(string uid)
		{
			return _row.GetValueAsInteger(uid);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public double GetValueAsDouble(string uid)
		{
			return _row.GetValueAsDouble(uid);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public decimal GetValueAsDecimal(string uid)
		{
			// Decimal is read as a double and converted, so it carries double precision.
			// Convert.ToDecimal keeps at most 15 significant digits, so a stored 0.1 comes back as
			// 0.1m.
			return Convert.ToDecimal(GetValueAsDouble(uid), CultureInfo.InvariantCulture);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public DateTime GetValueAsDateTime(string uid)
		{
			// By name this uses the row's Ex date reader, while the index overload uses the
			// field's own GetValueAsDateTime.
			return _row.GetValueAsDateTimeEx(uid);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool GetValueAsBoolean(string uid)
		{
			return _row.GetValueAsBoolean(uid);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public DataLayerColumnType GetColumnType(string uid)
		{
			// db_Numeric maps to Integer, db_Date to DateTime and db_Float to Double. Every other
			// DI type, such as alphanumeric or memo, is reported as String.
			switch (_row[uid].Type)
			{
				case SAPbobsCOM.BoFieldTypes.db_Numeric:
					return DataLayerColumnType.Integer;
				case SAPbobsCOM.BoFieldTypes.db_Date:
					return DataLayerColumnType.DateTime;
				case SAPbobsCOM.BoFieldTypes.db_Float:
					return DataLayerColumnType.Double;
				default:
					return DataLayerColumnType.String;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public string GetValueAsString(int index)
		{
			return _row[index].GetValueAsString();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public int GetValueAsInteger(int index)
		{
			return _row[index].GetValueAsInteger();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public double GetValueAsDouble(int index)
		{
			return _row[index].GetValueAsDouble();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public decimal GetValueAsDecimal(int index)
		{
			return Convert.ToDecimal(GetValueAsDouble(index), CultureInfo.InvariantCulture);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public DateTime GetValueAsDateTime(int index)
		{
			return _row[index].GetValueAsDateTime();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool GetValueAsBoolean(int index)
		{
			return _row[index].GetValueAsBoolean();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public DataLayerColumnType GetColumnType(int index)
		{
			// Same mapping as the name overload, applied to the field at the given position; the
			// two switches must change together.
			switch (_row[index].Type)
			{
				case SAPbobsCOM.BoFieldTypes.db_Numeric:
					return DataLayerColumnType.Integer;
				case SAPbobsCOM.BoFieldTypes.db_Date:
					return DataLayerColumnType.DateTime;
				case SAPbobsCOM.BoFieldTypes.db_Float:
					return DataLayerColumnType.Double;
				default:
					return DataLayerColumnType.String;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public string GetColumnName(int index)
		{
			return _row[index].Name;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public string GetColumnName(string uid)
		{
			return _row[uid].Name;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool IsDbNull(string uid)
		{
			// IsNull returns a BoYesNoEnum rather than a bool, so only tYES counts as null. No
			// positional null check exists.
			return _row[uid].IsNull() == SAPbobsCOM.BoYesNoEnum.tYES;
		}
	}
}
