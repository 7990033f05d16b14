/*
 * Groups four header values of a business partner, a currency code, a customer group, a supplier
 * group and a type, set once through the constructor and read-only afterwards.
 */
namespace MasterDataManager.BusinessPartnerMasterDataManager.Model
{
    public class BusinessPartnerHeader
    {
        public BusinessPartnerHeader(string currency, int customerGroup, int supplierGroup, int type)
        {
            this.Currency = currency;
            this.CustomerGroup = customerGroup;
            this.SupplierGroup = supplierGroup;
            this.Type = type;
        }

        public string Currency { get; private set; }
        public int CustomerGroup { get; private set; }
        public int SupplierGroup { get; private set; }
        public int Type { get; private set; }
    }
}
