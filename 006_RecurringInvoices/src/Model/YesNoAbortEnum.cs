/*
 * Three-way answer holding Yes, No or Abort as separate values.
 */
namespace RecurringInvoices.Model
{
	internal enum YesNoAbortEnum
	{
		Yes,
		No,
		Abort
	}
}
