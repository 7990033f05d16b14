/*
 * Downloads exchange rates from the configured provider and writes them through B1BOB for every
 * currency in OCRN except the company's local currency. SetCurrencyRates reads the configuration
 * and company info, then calls SetCurrency once per currency. SetCurrency may compare the last
 * stored rate with the online rate and ask the caller's delegate whether to go on. It then writes
 * the target date, or the whole month, and fills earlier days through SetRateForDateTime. Online
 * rates are fetched once per run into the static _cachedRates, which the outer finally clears.
 * Deviations and Errors are static counters that this class increments but never resets.
 */
using System;
using System.Collections.Generic;
using System.Net;
using Elderix.ExchangeRates;
using ExchangeRates.LRF;
using ExchangeRates.Model;
using SBO.Logging;
using SBO.Businesslogic;
using SBO.DataAccess;

namespace ExchangeRates.Control
{
    public static class SetCurrencyRatesController 
    {
        /// <summary>
        /// Called when the stored rate falls outside the tolerance band. The arguments are the SAP
        /// currency code, the online rate after fees and rounding, and the last stored rate.
        /// Returning true writes the rates anyway, and false skips that currency.
        /// </summary>
        public  delegate bool HandleCurrencyDeviations (string sapCurrency,double rateForToday,double lastRate);

        /// <summary>
        /// Incremented once for each currency whose deviation is passed to the delegate.
        /// </summary>
        public static int Deviations;
        /// <summary>
        /// Incremented when the currency loop fails before the exception is rethrown.
        /// </summary>
        public static int Errors;
        /// <summary>
        /// Created lazily by GetOnlineRatesForToday. It is shared by every currency and date within
        /// one SetCurrencyRates call and reset to null in that method's finally.
        /// </summary>
        private static OnlineExchangeRatesChecker _cachedRates = null;

        /// <summary>
        /// Set Currency Rates
        /// </summary> 
        /// <returns>Each currency code and whether its rates were set</returns>
        public static List<KeyValuePair<string,bool>> SetCurrencyRates(SBO.DI.B1BOB bob, HandleCurrencyDeviations handleCurrencyDeviations, WebProxy proxy, bool fillEvenIfThere)
        {
            var retList = new List<KeyValuePair<string, bool>>();

            try
            {
                Config config = ConfigController.GetConfiguration();
                DateTime today = DateTime.Today; 

                B1CompanyInfo curCompanyInfo = B1CompanyInfo.GetCompanyInfo();

                bool directRate = curCompanyInfo.DirectRate;

                GC.Collect();
                try
                {
                    string orgLocalCurrency = curCompanyInfo.LocalCurrency;
                    // Excludes the local currency, because rates are quoted against it. Alongside
                    // the SAP and ISO codes, it reads the user field that holds an alternative
                    // exchange code.
                    DataLayerCommand command = new DataLayerCommand(string.Format("SELECT CurrCode AS CurrSap, ISOCurrCod AS CurrIso, U_{0} FROM {1} WHERE CurrCode <> @LocalCurrency", Tables.Currencies.Fields.B1UpExchangeCodes, "OCRN"));
                    command.AddParameter("@LocalCurrency", orgLocalCurrency);
                    using(IDataLayerReader reader = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(command))
                    {
                        foreach(IDataLayerReaderRow row in reader.Rows)
                        {
                            string sapCurrency = row.GetValueAsString("CurrSap");
                            string isoCurrency = row.GetValueAsString("CurrIso");

                            // Fallback order for the lookup code is the ISO code, then the user
                            // exchange-code field, then the SAP code itself. For example, a
                            // currency "XYZ" with both fields empty is looked up as "XYZ".
                            if (string.IsNullOrEmpty(isoCurrency))
                            {
                                isoCurrency = row.GetValueAsString(string.Format("U_{0}", Tables.Currencies.Fields.B1UpExchangeCodes));
                            }

                            if (string.IsNullOrEmpty(isoCurrency))
                            {
                                isoCurrency = sapCurrency;
                            }

                            bool setResult = SetCurrency(today, bob, sapCurrency, isoCurrency, config,
                                                            directRate, orgLocalCurrency, handleCurrencyDeviations, proxy, fillEvenIfThere);
                            retList.Add(new KeyValuePair<string, bool>(sapCurrency,setResult));
                        }
                    }
                }
                catch (Exception e)
                {
                    Errors++;
                    Log.WriteDefaultLogEntry(string.Format("{0}: {1}", Translation.CouldNotSetCurrencyRates, e), LogEntryType.ErrorLog);
                    throw new Exception(Translation.CouldNotSetCurrencyRates + " " + Translation.FromProvider + ": " + (new RateProviderController()).GetProviderName(config.RateProvider) + " - : " + e.Message, e);
                }
            }
            finally
            {
                // Runs on success and on failure, so the next run always downloads fresh rates.
                _cachedRates = null;
            }

            return retList;
        }

        private static bool SetCurrency(DateTime today, SBO.DI.B1BOB bob, string sapCurrency, string isoCurrency, Config config, bool directRate, string orgLocalCurrency, HandleCurrencyDeviations handleCurrencyDeviations, WebProxy proxy, bool fillEvenIfThere)
        {
            bool warnAboutDeviation = false;

            if(config.SetInFuture != 0)
            {
                // Shifts the target date forward. For example, SetInFuture 2 on day 10 of a month
                // targets day 12.
                today = today.AddDays(config.SetInFuture);
            }

            double lastRate = 0;

            if(config.WarnOfDeviations != 0)
            {
                // The non-short-circuit | always calls HaveRateForDay. The deviation check runs
                // only when the target date has no rate or when overwriting is forced.
                if(!HaveRateForDay(bob, sapCurrency, today) | fillEvenIfThere)
                {
                    // Searches back from the target date over up to 31 days. A result of 0 means
                    // nothing was found, and then no warning is raised.
                    lastRate = GetLastSetRate(bob, sapCurrency, today);
                    if(lastRate != 0)
                    {
                        var ratesForToday = GetOnlineRatesForToday(orgLocalCurrency, config, proxy);
                        if (ratesForToday.IsCurrencySupported(isoCurrency))
                        {
                            double rateToday = GetRateForToday(config, ratesForToday, isoCurrency, directRate);
                            
                            // The tolerance band is the online rate plus or minus WarnOfDeviations
                            // percent. For example, with 5 and an online rate of 7.0 the band is
                            // 6.65 to 7.35, so a last rate of 7.5 triggers a warning.
                            double from = rateToday - ((rateToday * Convert.ToDouble(config.WarnOfDeviations)) / 100);
                            double to = rateToday + ((rateToday * Convert.ToDouble(config.WarnOfDeviations)) / 100);

                            if (lastRate > to || lastRate < from)
                            {
                                warnAboutDeviation = true;
                            }
                        }
                    }
                }
            }

            // True by default, so a currency with no warning is written without asking.
            bool saveOverRatesWhenUserIsPromtedToAcceptDeviation = true;

            if (warnAboutDeviation)
            {
                // Returns the cached checker, so the rate recomputed here equals the one used in
                // the band check above.
                var ratesForToday = GetOnlineRatesForToday(orgLocalCurrency, config, proxy);
                if (ratesForToday.IsCurrencySupported(isoCurrency))
                {
                    double rateToday = GetRateForToday(config, ratesForToday, isoCurrency, directRate);

                    Deviations++;
                    // The delegate is only invoked here, so it may be null unless warnings are
                    // enabled and a deviation occurs.
                    saveOverRatesWhenUserIsPromtedToAcceptDeviation = handleCurrencyDeviations(sapCurrency, rateToday,
                                                                                               lastRate);
                }
            }

            if (saveOverRatesWhenUserIsPromtedToAcceptDeviation)
            {
                // Set for today
                if (config.Interval == "M")
                {
                    DateTime firstOneplOfMonthToSet = new DateTime(today.Year, today.Month, 1);
                    int monthSetArround = firstOneplOfMonthToSet.Month;
                    while (firstOneplOfMonthToSet.Month == monthSetArround)
                    {
                        SetRateForDateTime(bob, firstOneplOfMonthToSet, sapCurrency, orgLocalCurrency, config,
                                       isoCurrency, directRate, proxy, fillEvenIfThere);
                        firstOneplOfMonthToSet = firstOneplOfMonthToSet.AddDays(1);
                    }
                }
                else
                {
                    SetRateForDateTime(bob, today, sapCurrency, orgLocalCurrency, config, isoCurrency, directRate, proxy, fillEvenIfThere);
                }

                // Set for previous days
                bool alsoSetFillEvenIfThereOnFirst = config.SetInFuture == config.FillMissingDays & fillEvenIfThere;
            
                // Steps back one day at a time from the target date, not from the start of the
                // month. In monthly mode these days may already have been written above, and they
                // are then skipped unless overwriting applies.
                for(int i = 0;i < config.FillMissingDays;i++)
                {
                    today = today.AddDays(-1);
                    SetRateForDateTime(bob, today, sapCurrency, orgLocalCurrency, config,
                                       isoCurrency, directRate, proxy, alsoSetFillEvenIfThereOnFirst);
                }
                // Returns true even when the provider does not support the currency and nothing
                // was written.
                return true;
            }

            return false;
        }
        
        private static OnlineExchangeRatesChecker GetOnlineRatesForToday(string orgLocalCurrency, Config config, WebProxy proxy)
        {
            // Only the first call in a run queries the database and builds the checker. Later
            // calls return the cached one, whatever arguments they pass.
            if(_cachedRates == null)
            {
                DataLayerCommand getLocalCurrency = new DataLayerCommand(string.Format("SELECT ISOCurrCod, U_{0} FROM OCRN WHERE CurrCode = @CurrCode", Tables.Currencies.Fields.B1UpExchangeCodes));
                getLocalCurrency.AddParameter("@CurrCode", orgLocalCurrency);
                string isoLocalCurrency;
                IDataLayerRecord row = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecord(getLocalCurrency);
                try
                {
                    if(!row.HasRow)
                    {
                        // A missing local currency aborts the run. The finally below still closes
                        // the record.
                        throw new Exception(string.Format("Currency {0} was not found in OCRN", orgLocalCurrency));
                    }

                    isoLocalCurrency = row.GetValueAsString("ISOCurrCod");

                    if (string.IsNullOrEmpty(isoLocalCurrency))
                    {
                        isoLocalCurrency = row.GetValueAsString("U_" + Tables.Currencies.Fields.B1UpExchangeCodes);
                    }

                    // Fix for SBO/SAP issue regarding the ISO code for shekel
                    if (isoLocalCurrency == "ILS" && config.RateProvider == ExchangeRatesProvider.BankOfIsrael)
                    {
                        isoLocalCurrency = "NIS";
                    }
                }
                finally
                {
                    row.Close();
                }

                if (string.IsNullOrEmpty(isoLocalCurrency))
                {
                    // When both code fields are empty, the SAP code is used as the base currency.
                    isoLocalCurrency = orgLocalCurrency;
                }

                _cachedRates = new OnlineExchangeRatesChecker(isoLocalCurrency, config.RateProvider, proxy, config.Username);    
            }
             
            return _cachedRates;
        }

        private static double GetRateForToday(Config config, OnlineExchangeRatesChecker ratesForToday, string isoCurrency, bool directRate)
        {
            // Fees are applied in order. DirectFee is added first, then ProcentageFee scales the
            // sum, then the result is inverted when the company does not use direct quotation, and
            // it is rounded last. For example, 2.0 with DirectFee 0.5 gives 2.5, which becomes 0.4
            // for indirect quotation.
            double rate = ratesForToday.GetRate(isoCurrency);

            if(config.DirectFee != 0)
            {
                rate = rate + config.DirectFee;
            }
            if(config.ProcentageFee != 0)
            {
                rate = rate * (1 + (config.ProcentageFee / 100));
            }
            if(!directRate)
            {
                rate = 1 / rate;
            }

            // Math.Round uses banker's rounding by default. Decimals outside 0 to 15 make it throw
            // ArgumentOutOfRangeException.
            rate = Math.Round(rate, config.Decimals);

            return rate;
        }

        private static void SetRateForDateTime(SBO.DI.B1BOB bob, DateTime dateTimeToSet, string currency, string orgLocalCurrency, Config config, string isoCurrency, bool directRate, WebProxy proxy, bool fillEvenIfThere)
        {
            double lastRate = 0;
            try
            {
                // Any exception from reading the rate is treated as "no rate set".
                lastRate = bob.GetCurrencyRate(currency, dateTimeToSet);
            }catch{} // It was not set

            // Downloads and writes only when the date has no rate or overwriting is requested.
            if(lastRate == 0 | fillEvenIfThere)
            {
                OnlineExchangeRatesChecker ratesForToday = GetOnlineRatesForToday(orgLocalCurrency, config, proxy);
                if (ratesForToday.IsCurrencySupported(isoCurrency))
                {
                    // No date reaches the checker, so every date written in a run, including month
                    // days and filled days, gets the same current online rate.
                    double rateForDateTime = GetRateForToday(config, ratesForToday, isoCurrency, directRate);
                    // A rate that rounds to 0 is not written.
                    if (rateForDateTime != 0)
                    {
                        bob.SetCurrencyRate(currency, dateTimeToSet, rateForDateTime, true);
                    }
                }
            }
        }

        /// <summary>
        /// Checks dateToCheckFrom and then up to 30 earlier days, stopping at the first non-zero
        /// rate. For example, a rate set only three days earlier is found on the fourth check. The
        /// method returns 0 when no rate is found.
        /// </summary>
        private static double GetLastSetRate(SBO.DI.B1BOB bob, string currency, DateTime dateToCheckFrom)
        {
            double returnRate = 0;
            bool rateFound = false;

            int daysCount = 0;
            // Uses a non-short-circuit &, so both conditions are evaluated each time. The loop
            // ends after 31 dates have been examined.
            while(!rateFound & daysCount<31) // Max month count
            {
                double rateForToday = 0; 
                try
                {
                    rateForToday = bob.GetCurrencyRate(currency, dateToCheckFrom);
                }catch{}
            
                if(rateForToday != 0)
                {
                    returnRate = rateForToday;
                    rateFound =  true;
                }
                else
                {
                    dateToCheckFrom = dateToCheckFrom.AddDays(-1);
                    daysCount++;
                }
            }
            
            return returnRate;
        }

        private static bool HaveRateForDay(SBO.DI.B1BOB bob, string currency, DateTime dateToCheck)
        {
            double rateForToday = 0;
            try
            {
                rateForToday = bob.GetCurrencyRate(currency, dateToCheck);
            } catch {}
            // A read that throws and a stored rate of 0 both count as "no rate for the day".
            return !(rateForToday == 0);
        }
    }
}
