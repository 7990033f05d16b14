/*
 * Maps a contact person record to an integer ContactCode, a Name and a CardCode.
 */
using SBO;

namespace alsaNia.Shared.Model
{
    [B1Table("OCPR")]
    public class ContactPerson : IB1Object
    {
        [B1Field("CntctCode")]
        public int ContactCode { get; set; }

        [B1Field("Name")]
        public string Name { get; set; }

        [B1Field("CardCode")]
        public string CardCode { get; set; }
    }
}
