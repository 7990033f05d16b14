/*
 * Names the sources of exchange rates, and the Obsolete attribute makes each use of the enum
 * produce a warning.
 */
using System;
namespace SBO.Businesslogic
{
	[Obsolete("Contact XYZ if you see this (candidate for deletion))02-11-2011")]
	public enum RateProvider
	{
		NationalBankDk,
		EuropeanCentralBank,
		BankOfIsrael,
		WestPacNz,
		BankOfCanada,
		CzechNationalBank,
		Nordea
	}
}
