/*
 * Row of a user table that links a business partner code to a provider and that provider's UID,
 * plus a last-updated value stored as text. Every property is settable, and the parameterless
 * constructor leaves all of them null.
 */
using System;
using SBO;

namespace QuickCreate.Model.Nnm
{
    [B1Table("@BOY_23_QCPI")]
    public class NnmBpUid : IB1Object
    {
        [B1Field("Code")]
        public String Code { get; set; }

        [B1Field("Name")]
        public String Name { get; set; }

        [B1Field("U_BOY_PROVIDER")]
        public String Provider { get; set; }

        [B1Field("U_BOY_PROVIDERUID")]
        public String ProviderUid { get; set; }

        [B1Field("U_BOY_LASTUPDATED")]
        public String Lastupdated { get; set; }

        [B1Field("U_BOY_BPCODE")]
        public String BpCode { get; set; }

        public NnmBpUid(string code, string name, string provider, string providerUid, string lastupdated, string bpCode)
        {
            Code = code;
            Name = name;
            Provider = provider;
            ProviderUid = providerUid;
            Lastupdated = lastupdated;
            BpCode = bpCode;
        }

        public NnmBpUid()
        {

        }
    }
}
