/*
 * Holds a user's cash limit flag and four numeric limits as they are copied between users or
 * through XML. Its properties have public setters so that GetFromXml can start from defaults and
 * overwrite only the values the file provides.
 */
using SAPbobsCOM;

namespace MasterDataManager.AuthorizationManager.Model
{
    /// <summary>
    /// Every field is written to and read from XML with invariant culture.
    /// </summary>
    internal class UserGeneralPermissions
    {
        public UserGeneralPermissions(BoYesNoEnum cashLimit, double maxCashAmtForIncmngPayts, double maxDiscountGeneral, double maxDiscountPurchase, double maxDiscountSales)
        {
            CashLimit = cashLimit;
            MaxCashAmtForIncmngPayts = maxCashAmtForIncmngPayts;
            MaxDiscountGeneral = maxDiscountGeneral;
            MaxDiscountPurchase = maxDiscountPurchase;
            MaxDiscountSales = maxDiscountSales;
        }

        public BoYesNoEnum CashLimit
        {
            get; set;
        }

        public double MaxDiscountSales
        {
            get; set;
        }

        public double MaxDiscountPurchase
        {
            get; set;
        }

        public double MaxDiscountGeneral
        {
            get; set;
        }

        public double MaxCashAmtForIncmngPayts
        {
            get; set;
        }
    }
}
