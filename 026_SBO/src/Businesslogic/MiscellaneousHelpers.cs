/*
 * Converts single-letter database codes into SAP Business One DI API enums, scales sizes to the
 * client font, and reads holidays and currencies from the database. Holiday and currency lists are
 * loaded on first use into static fields and then reused for the rest of the process. Only the
 * currency cache can be reloaded, through Refresh. B1Price pairs an amount with a currency and
 * formats it with the current UI culture.
 */
using SBO.DataAccess;
using System;
using System.Collections.Generic;
using System.Linq;
using SBO.Enviroment;

namespace SBO.Businesslogic {
    /// <summary>
    /// Nested structs group the converters by business object. Each switch is case-sensitive, and
    /// any code it does not list, including null or a lowercase letter, falls to default and throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    public static class DiValueConverter {
        public struct BusinessPartner {
            public static SAPbobsCOM.BoCardTypes ConvertTypeDatabaseValueToBoCardTypesEnum(string businessPartnerType) {
                switch (businessPartnerType) {
                    case "C":
                        return SAPbobsCOM.BoCardTypes.cCustomer;

                    case "L":
                        return SAPbobsCOM.BoCardTypes.cLid;

                    case "S":
                        return SAPbobsCOM.BoCardTypes.cSupplier;

                    default:
                        throw new ArgumentOutOfRangeException("businessPartnerType", businessPartnerType, null);
                }
            }


            /// <summary>
            /// Inverse of the method above: each of the three enum values maps back to the same
            /// letter, so a round trip returns the original value.
            /// </summary>
            public static string ConvertBoCardTypesEnumToTypeDatabaseValue(SAPbobsCOM.BoCardTypes cardType) {
                switch (cardType) {

                    case SAPbobsCOM.BoCardTypes.cCustomer:
                        return "C";

                    case SAPbobsCOM.BoCardTypes.cSupplier:
                        return "S";

                    case SAPbobsCOM.BoCardTypes.cLid:
                        return "L";
                    default:
                        throw new ArgumentOutOfRangeException("cardType", cardType, null);
                }
            }
        }

        public struct Activity {
            /// <summary>
            /// The letters do not follow the enum names, for example "E" yields cn_Note and "N"
            /// yields cn_Other. Check the table before adding or reusing a code.
            /// </summary>
            public static SAPbobsCOM.BoActivities ConvertActivityDatabaseValueToBoActivitiesEnum(string activity) {
                switch (activity) {
                    case "C":
                        return SAPbobsCOM.BoActivities.cn_Conversation;

                    case "M":
                        return SAPbobsCOM.BoActivities.cn_Meeting;

                    case "T":
                        return SAPbobsCOM.BoActivities.cn_Task;

                    case "E":
                        return SAPbobsCOM.BoActivities.cn_Note;

                    case "P":
                        return SAPbobsCOM.BoActivities.cn_Campaign;

                    case "N":
                        return SAPbobsCOM.BoActivities.cn_Other;

                    default:
                        throw new ArgumentOutOfRangeException("activity", activity, null);
                }
            }
        }

        public struct ProductionOrder {
            /// <summary>
            /// "L" yields closed and "C" yields cancelled. There is no reverse converter for these
            /// statuses.
            /// </summary>
            public static SAPbobsCOM.BoProductionOrderStatusEnum ConvertStatusDatabaseValueToBoProductionOrderStatusEnum(string status) {
                switch (status) {
                    case "P":
                        return SAPbobsCOM.BoProductionOrderStatusEnum.boposPlanned;

                    case "L":
                        return SAPbobsCOM.BoProductionOrderStatusEnum.boposClosed;

                    case "C":
                        return SAPbobsCOM.BoProductionOrderStatusEnum.boposCancelled;

                    case "R":
                        return SAPbobsCOM.BoProductionOrderStatusEnum.boposReleased;

                    default:
                        throw new ArgumentOutOfRangeException("status", status, null);
                }
            }
        }

        public struct ServiceCall {

            /// <summary>
            /// Only L, M and H are accepted. Any other priority code throws.
            /// </summary>
            public static SAPbobsCOM.BoSvcCallPriorities ConvertPriorityDatabaseValueToBoSvcCallPrioritiesEnum(string priority) {
                switch (priority) {
                    case "L":
                        return SAPbobsCOM.BoSvcCallPriorities.scp_Low;

                    case "M":
                        return SAPbobsCOM.BoSvcCallPriorities.scp_Medium;

                    case "H":
                        return SAPbobsCOM.BoSvcCallPriorities.scp_High;

                    default:
                        throw new ArgumentOutOfRangeException("priority", priority, null);
                }
            }
        }
    }

public static class FontHelper
	{
		/// <summary>
		/// Scales a size given for font size 10 to the configured font size. For example, with font
		/// 12 the factor is 1.2, so 25 becomes 30. Convert.ToInt32 rounds to the nearest integer,
		/// with ties going to the even one.
		/// </summary>
		public static int CorrectForFontSize(int wantedSizeInDefaultFont)
		{
			int convertFont = SBO.Enviroment.ClientConfiguration.CurrentConfiguration.FontSize;
			if (10 != convertFont)
			{
				double factor = Convert.ToDouble(convertFont)/Convert.ToDouble(10);
				wantedSizeInDefaultFont = Convert.ToInt32(wantedSizeInDefaultFont*factor);                
			}
			return wantedSizeInDefaultFont;
		}
	}

public static class Holidays {
    /// <summary>
    /// Stays null until the first IsHoliday call, then holds every row read. There is no way to
    /// reload it, so later database changes are not seen.
    /// </summary>
    private static List<Holiday> _cachedHolidays;

    //Check if the date is a holiday
    public static bool IsHoliday(DateTime date) {

        //If there is no cached values, get the holidays from database
        if (_cachedHolidays == null) {
            _cachedHolidays = GetFromDatabase();
        }

        //If any of the holidays contain specified date, return true
        return _cachedHolidays.Any(_ => _.BeginDate <= date && _.EndDate >= date);
    }

    /// <summary>
    /// Reads every StrDate and EndDate pair from HLD1 into a new list. IsHoliday counts a date as a
    /// holiday when it falls inclusively between the two values.
    /// </summary>
    private static List<Holiday> GetFromDatabase() {
        var cachedHolidays = new List<Holiday>();

        //Get the list of holidays from database
        var dataLayer = DataLayerHelper.GetBestPossibleDataLayerInstance();

        // The using block disposes the reader even if reading a row throws.
        using (var reader = dataLayer.GetRecords("SELECT StrDate, EndDate FROM HLD1")) {

            //Parse the holidays
            foreach (var row in reader.Rows) {
                DateTime beginDate = row.GetValueAsDateTime("StrDate");
                DateTime endDate = row.GetValueAsDateTime("EndDate");

                cachedHolidays.Add(new Holiday(beginDate, endDate));
            }
        }

        GC.Collect();

        return cachedHolidays;
    }

    /// <summary>
    /// Immutable date range: both bounds are set only in the constructor.
    /// </summary>
    private class Holiday {

        public DateTime BeginDate { get; private set; }
        public DateTime EndDate { get; private set; }

        public Holiday(DateTime beginDate, DateTime endDate) {
            BeginDate = beginDate;
            EndDate = endDate;
        }
    }
}

    /// <summary>
    /// Immutable pairing of an amount with its currency.
    /// </summary>
    public class B1Price {
        private readonly B1Currency _currency;
        private readonly double _price;

        public B1Price(B1Currency currency, double price) {
            _currency = currency;
            _price = price;
        }

        public B1Currency Currency { get { return _currency; } }
        public double Price { get { return _price; } }

        /// <summary>
        /// "N" formats the amount with the UI culture's group separator and decimal digit count. A
        /// space and the currency's string form follow it.
        /// </summary>
        public override string ToString() {
            SapCultureInfo uiCulture = SapCultureInfo.GetCurrentUiCulture();
            return String.Format("{0} {1}", Price.ToString("N", uiCulture.NumberFormat), Currency);
        }
    }

    public class Currencies {
        private static List<B1Currency> _cachedCurrencies;

        /// <summary>
        /// Loads the list on the first call and stores it, so later calls return the same list
        /// instance until Refresh runs.
        /// </summary>
        public static List<B1Currency> GetCurrencies() {
            return _cachedCurrencies ?? (_cachedCurrencies = GetFromDatabase());
        }

        private static List<B1Currency> GetFromDatabase() {
            return DataLayerHelper.GetBestPossibleDataLayerInstance().GetListOfStrings("SELECT CurrCode FROM OCRN").Select(x => new B1Currency(x)).ToList();
        }

        public static B1Currency GetCurrencyFromString(string inputString) {
            // Matches when the upper-cased input contains a currency code anywhere, so "100 usd"
            // finds USD. If the input contains several codes, the first currency in list order
            // wins. A null input throws NullReferenceException.
            var foundCurrency = GetCurrencies().FirstOrDefault(currency => inputString.ToUpperInvariant().Contains(currency.CurrencyCode.ToUpperInvariant()));

            if (foundCurrency == null) {
                throw new ArgumentException("Unknown currency.", "inputString");
            }

            return foundCurrency;
        }

        /// <summary>
        /// Replaces the cached list with a fresh read, even if nothing was cached yet.
        /// </summary>
        public static void Refresh() {
            _cachedCurrencies = GetFromDatabase();
        }

        /// <summary>
        /// Builds a new B1Currency from company info on each call, without checking it against the
        /// cached list.
        /// </summary>
        public static B1Currency GetLocalCurrency() {
            return new B1Currency(B1CompanyInfo.GetCompanyInfo().LocalCurrency);
        }

        public static B1Currency GetSystemCurrency() {
            return new B1Currency(B1CompanyInfo.GetCompanyInfo().SystemCurrency);
        }
                
    }
}
