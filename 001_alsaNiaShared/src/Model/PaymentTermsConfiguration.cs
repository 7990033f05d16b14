/*
 * Maps one payment terms configuration row through B1Table and B1Field attributes that name the
 * table and each column. The class defines no constructor, so only the implicit parameterless one
 * exists and every property is filled through its setter.
 */
using SBO;

namespace alsaNia.Shared.Model
{
    [B1Table("@BOY_E0_PT_CONFIG")]
    public class PaymentTermsConfiguration:IB1Object
    {
        #region Table Fields
        [B1Field("Code")]
        public string Code { get; set; }
        [B1Field("Name")]
        public string Name { get; set; }
        [B1Field("U_GroupNum")]
        public string PaymentTermsGroupNum { get; set; }
        [B1Field("U_AutSalOrderType")]
        public AuthorizationTypes AuthorizeSalesOrderType { get; set; }
        [B1Field("U_AutSalDelType")]
        public AuthorizationTypes AuthorizeSalesDeliveryType { get; set; }
        [B1Field("U_AutSalDwPayInvType")]
        public AuthorizationTypes AuthorizeSalesDownPaymentInvoiceType { get; set; }
        [B1Field("U_AutSalInvPopType")]
        public AuthorizationTypes AuthorizeSalesInvoiceType { get; set; }
        [B1Field("U_AutSalResInvType")]
        public AuthorizationTypes AuthorizeSalesReserveInvoiceType { get; set; }
        /// <summary>
        /// Markup is described by a type, a decimal value and a currency, plus a flag for whether
        /// it may be edited when authorizing.
        /// </summary>
        [B1Field("U_AutMarkupType")]
        public MarkupType AuthorizationMarkupType { get; set; }
        [B1Field("U_AutMarkupValue")]
        public decimal AuthorizationMarkupValue { get; set; }
        [B1Field("U_AutMarkupCur")]
        public string AuthorizationMarkupCurrency { get; set; }
        [B1Field("U_AllowEditMarkup")]
        public bool AllowEditingOfMarkupAtAuthorization { get; set; }
        #endregion

    }
}
