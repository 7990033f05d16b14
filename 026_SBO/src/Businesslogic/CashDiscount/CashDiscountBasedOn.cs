/*
 * Chooses which date a cash discount is based on, numbered from 1.
 */
namespace SBO.Businesslogic.CashDiscount
{
	public enum CashDiscountBasedOn
	{
		PostingDate = 1,
		SystemDate, 
		DocumentDate
	}
}
