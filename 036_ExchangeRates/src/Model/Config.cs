/*
 * Holds the add-on settings as one row of the @BOY_EXCHANGE_CONFIG user table, each property bound
 * to its column by the B1Field attribute; ConfigController loads it by code Setup and caches it.
 */
using Elderix.ExchangeRates;
using SBO;

namespace ExchangeRates.Model
{
    [B1Table("@BOY_EXCHANGE_CONFIG")]
    public class Config : IB1Object
    {
        [B1Field("Code")]
        public string Code { get; set; }

        /// <summary>
        /// Most setters are private, so the shown code can assign only Code, ConfigurationId,
        /// ServerFillEvenIfThere, Username and DoNotSetRatesWhenUserLogIn.
        /// </summary>
        [B1Field("U_BOY_SRC")]
        public ExchangeRatesProvider RateProvider { get; private set; }

        [B1Field("U_BOY_RND")]
        public int Decimals { get; private set; }

        /// <summary>
        /// The interval of which we will look for the server to run
        /// </summary>
        [B1Field("U_BOY_INT")]
        public string Interval { get; private set; }

        [B1Field("U_BOY_FM")]
        public int FillMissingDays { get; private set; }
        
        [B1Field("U_BOY_DWP")]
        public int WarnOfDeviations { get; private set; }

        [B1Field("U_BOY_PFEE")]
        public double ProcentageFee { get; private set; }

        [B1Field("U_BOY_DFEE")]
        public double DirectFee { get; private set; }
        
        [B1Field("U_BOY_SIF")]
        public int SetInFuture { get; private set; }

        [B1Field("U_BOY_CONFID")]
        public string ConfigurationId { get; set; }

        /// <summary>
        /// Passed by the server component as the last argument to SetCurrencyRates; the client path
        /// passes false instead.
        /// </summary>
        [B1Field("U_BOY_SUA")]
        public bool ServerFillEvenIfThere { get; set; }
        /// <summary>
        /// The username we will pull the credentails from.
        /// </summary>
        [B1Field("U_BOY_USER")]
        public string Username { get; set; }

        [B1Field("U_BOY_DNSRWULI")]
        public bool DoNotSetRatesWhenUserLogIn { get; set; }
    }
}
