/*
 * Holds one OVTG row as VatController reads it, with one property per column and a constructor
 * that sets all 37. Property names follow the column names, except that EffectDate comes from
 * EffecDate, and IsEc, IsIgic and TaxCtgrBl use different casing than IsEC, IsIGIC and TaxCtgrBL.
 * Values keep the type the reader returned, so flag-like columns such as Locked, IsEc and Inactive
 * stay strings rather than becoming booleans.
 */
using System;

// ReSharper disable InconsistentNaming
namespace SBO.Businesslogic.VatHelper.Model
{
    /// <summary>
    /// Every property has a public setter. Because GetVat hands out the cached instance, a change
    /// made by one caller is seen by every later lookup until the cache is reloaded.
    /// </summary>
    public class VatLine
    {
        /// <summary>
        /// Equals the key under which VatController stores this line; changing it afterwards does
        /// not move the dictionary entry.
        /// </summary>
        public string Code { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// Rate, NonDedct, EquVatPr and FixedAmnt are the four double properties, each filled by
        /// GetValueAsDouble.
        /// </summary>
        public double Rate { get; set; }
        public DateTime EffectDate { get; set; }
        public string Category { get; set; }
        public string Account { get; set; }
        public string Locked { get; set; }
        public string DataSource { get; set; }
        /// <summary>
        /// UserSign, RepType, LogInstanc and UserSign2 are the integer properties, each filled by
        /// GetValueAsInteger.
        /// </summary>
        public int UserSign { get; set; }
        public string IsEc { get; set; }
        public string Indicator { get; set; }
        public string AcqstnRvrs { get; set; }
        public double NonDedct { get; set; }
        public string AcqsTax { get; set; }
        public string GoddsShip { get; set; }
        public string NonDedAcc { get; set; }
        public string DeferrAcc { get; set; }
        public double EquVatPr { get; set; }
        public string ReportCode { get; set; }
        public string FixdAssts { get; set; }
        public string CalcMethod { get; set; }
        public string TaxType { get; set; }
        public double FixedAmnt { get; set; }
        public string ExtCode { get; set; }
        public string Correction { get; set; }
        public string VatCrctn { get; set; }
        public string RetVatCode { get; set; }
        public int RepType { get; set; }
        public int LogInstanc { get; set; }
        public DateTime UpdateDate { get; set; }
        public string TaxCtgr { get; set; }
        public string ServSupply { get; set; }
        public string EquAccount { get; set; }
        public string IsIgic { get; set; }
        public int UserSign2 { get; set; }
        public string Inactive { get; set; }
        public string TaxCtgrBl { get; set; }

        /// <summary>
        /// This is the only constructor, so every value must be supplied, in the same order
        /// VatController passes them. A reordering on either side may still compile while putting
        /// values into the wrong properties.
        /// </summary>
        public VatLine(string code,
                       string name,
                       double rate,
                       DateTime effectDate,
                       string category,
                       string account,
                       string locked,
                       string dataSource,
                       int userSign,
                       string isEc,
                       string indicator,
                       string acqstnRvrs,
                       double nonDedct,
                       string acqsTax,
                       string goddsShip,
                       string nonDedAcc,
                       string deferrAcc,
                       double equVatPr,
                       string reportCode,
                       string fixdAssts,
                       string calcMethod,
                       string taxType,
                       double fixedAmnt,
                       string extCode,
                       string correction,
                       string vatCrctn,
                       string retVatCode,
                       int repType,
                       int logInstanc,
                       DateTime updateDate,
                       string taxCtgr,
                       string servSupply,
                       string equAccount,
                       string isIgic,
                       int userSign2,
                       string inactive,
                       string taxCtgrBl
)
        {
            // Each parameter is copied to its property with no checks or conversion, so null
            // strings and default dates pass through unchanged.
            Code = code;
            Name = name;
            Rate = rate;
            EffectDate = effectDate;
            Category = category;
            Account = account;
            Locked = locked;
            DataSource = dataSource;
            UserSign = userSign;
            IsEc = isEc;
            Indicator = indicator;
            AcqstnRvrs = acqstnRvrs;
            NonDedct = nonDedct;
            AcqsTax = acqsTax;
            GoddsShip = goddsShip;
            NonDedAcc = nonDedAcc;
            DeferrAcc = deferrAcc;
            EquVatPr = equVatPr;
            ReportCode = reportCode;
            FixdAssts = fixdAssts;
            CalcMethod = calcMethod;
            TaxType = taxType;
            FixedAmnt = fixedAmnt;
            ExtCode = extCode;
            Correction = correction;
            VatCrctn = vatCrctn;
            RetVatCode = retVatCode;
            RepType = repType;
            LogInstanc = logInstanc;
            UpdateDate = updateDate;
            TaxCtgr = taxCtgr;
            ServSupply = servSupply;
            EquAccount = equAccount;
            IsIgic = isIgic;
            UserSign2 = userSign2;
            Inactive = inactive;
            TaxCtgrBl = taxCtgrBl;
        }
    }
}
