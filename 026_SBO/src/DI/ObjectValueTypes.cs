/*
 * Kinds of master data values, from business partner details to items, numbered from 0 in the
 * order they are declared, and the Obsolete attribute flags every use.
 */
using System;
namespace SBO.DI
{
	[Obsolete("20110905: Candidate for deletion - Contact XYZ if you see this message")]
	public enum ObjectValueTypes
	{
		BusinesspartnerType,
		BusinesspartnerGroup,
		Currency,
		ShippingType,
		Indicator,
		Project,
		Language,
		SalesEmployee,
		Country,
		PaymentTerms,
		Pricelist,
		DunningTerm,
		CreditCardType,
		Bank,
		TaxStatus,
		Businesspartner,
		Item
	}
}
