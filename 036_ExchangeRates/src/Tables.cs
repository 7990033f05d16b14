/*
 * Database object names for the add-on's configuration table and its extra currency field, grouped
 * by table. SetCurrencyRatesController reads the currency field with a "U_" prefix on OCRN.
 */
namespace ExchangeRates
{
    public struct Tables 
    {
        public struct Config
        {
            /// <summary>
            /// Same string as MenuItems.Config.
            /// </summary>
            public const string Uid = "BOY_EXCHANGE_CONFIG";

            public struct Fields
            {
                public const string Source = "BOY_SRC";
                public const string Rounding = "BOY_RND";
                public const string Interval = "BOY_INT";
                public const string FillMissingDays = "BOY_FM";
                public const string DeviationWarningPercentage = "BOY_DWP";
                public const string ProcentageFee = "BOY_PFEE";
                public const string DirectFee = "BOY_DFEE";
                public const string SetInFuture = "BOY_SIF";
                public const string ConfigurationId = "BOY_CONFID";
                public const string ServerUpdateAlways = "BOY_SUA";
                public const string Username = "BOY_USER";
                public const string DoNotSetRatesWhenUserLogIn = "BOY_DNSRWULI";
            }
        }

        public struct Currencies
        {
            public struct Fields
            {
                /// <summary>
                /// Read as the column "U_" plus this name in OCRN queries. It supplies the lookup
                /// code when a currency's ISO code is empty.
                /// </summary>
                public const string B1UpExchangeCodes = "BOY_EXCODE";
            }
        }
    }
}
