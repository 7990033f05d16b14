/*
 * Reports whether an exchange rate is recorded for a date: SystemCurrencyRateCheck reads the
 * company's local and system currencies and, when they differ, hands the system currency to
 * CurrencyRateCheck, which counts ORTT rows for that date and currency.
 */
using System;
using System.Runtime.CompilerServices;
using SBO.UI;
using SBO.DataAccess;

namespace SBO.Businesslogic
{
    public class ExchangeRateCheck
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool SystemCurrencyRateCheck(DateTime date)
        {
            B1CompanyInfo companyInfo = B1CompanyInfo.GetCompanyInfo();

            var localCurrency = companyInfo.LocalCurrency;
            var systemCurrency = companyInfo.SystemCurrency;

            // Equal currencies need no rate, so the check passes without querying.
            if (systemCurrency == localCurrency)
            {
                return true;
            }

            return CurrencyRateCheck(date, systemCurrency);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool CurrencyRateCheck(DateTime date, string currency)
        {
            var dataLayerCommand = new DataLayerCommand(@"SELECT COUNT(*) FROM ORTT T0 WHERE T0.RateDate = @Date AND T0.Currency = @Currency");
            dataLayerCommand.AddParameter("@Date", date, DateTimeParameterOptions.ParameterTypeInputOutputVariableOnStoredProceduresOnly);
            dataLayerCommand.AddParameter("@Currency", currency);

            // Any nonzero count, duplicates included, means a rate exists.
            return DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsInteger(dataLayerCommand, QueryParsingOptions.NoCheck) != 0;
        }
    }
}
