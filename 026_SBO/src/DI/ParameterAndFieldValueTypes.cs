/*
 * Value types for recordset command parameters and for field values, where only FieldValueType has
 * B1Time and Boolean, and DateTime is 3 in one enum and 4 in the other, so a cast between them
 * gives the wrong value.
 */
namespace SBO.DI
{
	public enum B1RecordsetCommandParameterType
	{
		String,
		Integer,
		Double,
		DateTime,
		Decimal
	}

	public enum FieldValueType
	{
		String,
		Integer,
		Double,
		Decimal,
		DateTime,
		B1Time, 
		Boolean
	}
}
