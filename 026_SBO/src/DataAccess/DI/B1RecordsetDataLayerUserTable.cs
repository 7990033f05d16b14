using System;
using System.Runtime.CompilerServices;
using SBO.DI;

namespace SBO.DataAccess.DI
{
	public class B1RecordsetDataLayerUserTable : DataLayerUserTable
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override string AddRecord(IB1Object @object, UserTableAddOption option = UserTableAddOption.Default)
		{
			// Default keeps the Code and Name the object sets and lets the user table helper choose
			// an empty one, UseGUID stores a new GUID as the record code; any other value throws.
			switch (option)
			{
				case UserTableAddOption.Default:
					return B1UserTable.AddRecord(@object, true, true, true);
				case UserTableAddOption.UseGUID:
					return B1UserTable.AddRecordWithGuidAsCode(@object, true);
				default:
					// Guards against option values cast from integers that match no enum member.
					throw new ArgumentOutOfRangeException("option", option, null);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void AddRecordIfItDoesNotExist(IB1Object @object)
		{
			B1UserTable.AddRecordIfItDoesNotExist(@object);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void UpdateRecord(IB1Object @object)
		{
			B1UserTable.UpdateRecord(@object);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void RemoveRecord(IB1Object @object)
		{
			B1UserTable.RemoveRecord(@object);
		}
	}
}
