/*
 * Maps a card entry's identifier and name through B1Field attributes; only the implicit
 * parameterless constructor exists.
 */
using SBO;

namespace alsaNia.Shared.Model
{
    [B1Table("OCRC")]
    public class SapCreditCard:IB1Object
    {
        [B1Field("CreditCard")]
        public string CreditCardId { get; set; }
        [B1Field("CardName")]
        public string CardName { get; set; }
    }
}
