/*
 * Exposes a DI recordset as a data layer record that is read by column name from its current row.
 * Row presence comes from the record count. Close and Dispose both end in a forced garbage
 * collection instead of closing the recordset.
 */
using System;
using System.Globalization;
using System.Runtime.CompilerServices;
using SBO.DI;

namespace SBO.DataAccess.DI
{
	public class B1RecordsetDataLayerRecord : IDataLayerRecord, IDisposable
	{
		private readonly B1Recordset _rs;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public B1RecordsetDataLayerRecord(B1Recordset rs)
		{
			_rs = rs;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public string GetValueAsString(string uid)
		{
			return _rs.GetValueAsString(uid);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public int GetValueAsInteger(string uid)
		{
			return _rs.GetValueAsInteger(uid);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public double GetValueAsDouble(string uid)
		{
			return _rs.GetValueAsDouble(uid);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public decimal GetValueAsDecimal(string uid)
		{
			// Decimal is converted from the double reading, so it is limited to double precision.
			return Convert.ToDecimal(GetValueAsDouble(uid), CultureInfo.InvariantCulture);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public DateTime GetValueAsDateTime(string uid)
		{
			return _rs.GetValueAsDateTimeEx(uid);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool GetValueAsBoolean(string uid)
		{
			return _rs.GetValueAsBoolean(uid);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Close()
		{
			// Nothing on _rs is released directly; the only effect is a full, blocking garbage
			// collection.
			GC.Collect();
		}

		public bool HasRow
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return _rs.RecordCount != 0; }
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool IsDbNull(string uid)
		{
			return _rs[uid].IsNull() == SAPbobsCOM.BoYesNoEnum.tYES;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Dispose()
		{
			// Dispose only calls Close, so a using block ends with the same garbage collection.
			Close();
		}
	}
}
