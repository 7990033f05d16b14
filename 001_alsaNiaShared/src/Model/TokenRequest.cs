/*
 * Maps a token request row through B1Table and B1Field attributes, holding the gateway, a primary
 * key, an object type and a reference.
 */
using SBO;

namespace alsaNia.Shared.Model
{
    [B1Table("@BOY_E0_CYB_TOKENR")]
    public class TokenRequest:IB1Object
    {
        [B1Field("Code")]
        public string Code { get; set; }
        [B1Field("Name")]
        public string Name { get; set; }
        [B1Field("U_GATEWAY")]
        public Gateways Gateway { get; set; }
        [B1Field("U_PRIMARYKEY")]
        public string PrimaryKey { get; set; }
        [B1Field("U_OBJECTYPE")]
        public string ObjectType { get; set; }
        [B1Field("U_REFERENCE")]
        public string Reference { get; set; }

        /// <summary>
        /// Code and Name are not set here and stay null until assigned.
        /// </summary>
        public TokenRequest(Gateways gateway, string primaryKey, string objectType, string reference)
        {
            Gateway = gateway;
            PrimaryKey = primaryKey;
            ObjectType = objectType;
            Reference = reference;
        }

        /// <summary>
        /// Leaves every property at its default so the object can be filled through setters.
        /// </summary>
        public TokenRequest()
        {
            
        }
    }
}
