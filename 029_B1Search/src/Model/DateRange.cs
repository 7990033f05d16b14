/*
 * Immutable date range; the parameterless constructor spans DateTime.MinValue to
 * DateTime.MaxValue, covering every representable date.
 */
namespace B1Search.Model
{
	using System;

	public class DateRange
	{
		public DateRange(DateTime from, DateTime to)
		{
			From = from;
			To = to;
		}

		public DateRange()
			: this(DateTime.MinValue, DateTime.MaxValue)
		{ }

		public DateTime From { get; private set; }

		public DateTime To { get; private set; }
	}
}
