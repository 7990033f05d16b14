/*
 * Grid row for a basic company search result. Its tagged properties map to the same data table id
 * that NnmContactObject uses, but with a different column layout; for example, Name is column B
 * here and column A there.
 */
using System;
using SBO;

namespace QuickCreate.Model.Nnm
{
    [B1Data("BOY_DT1")]
    public class NnmCompanyBasicObject : IB1Object
    {
        /// <summary>
        /// This constructor leaves Email, Tlf, Fax, WebPage and TdfName null.
        /// </summary>
        public NnmCompanyBasicObject(bool chosen, string name, string street, int tdcId, int zipCode)
        {
            Chosen = chosen;
            Name = name;
            Street = street;
            TdcId = tdcId;
            ZipCode = zipCode;
        }

        public NnmCompanyBasicObject()
        {

        }

        [B1DataColumn("BOY_DT1_A")]
        public Boolean Chosen { get; set; }

        [B1DataColumn("BOY_DT1_B")]
        public String Name { get; set; }

        [B1DataColumn("BOY_DT1_C")]
        public String Street { get; set; }

        [B1DataColumn("BOY_DT1_E")]
        public int TdcId { get; set; }

        [B1DataColumn("BOY_DT1_D")]
        public int ZipCode { get; set; }

        public String Email { get; set; }

        public String Tlf { get; set; }

        public String Fax { get; set; }

        public String WebPage { get; set; }

        public String TdfName { get; set; }
    }
}
