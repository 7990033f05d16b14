/*
 * Grid row that merges company fields from a basic search result with one contact's fields.
 * Properties tagged with a column name map to that column of the data table. Email, Tlf, Fax,
 * WebPage and TdfName have no column tag and only travel with the object. Clone returns an
 * independent copy through DeepClone, which depends on this class being marked [Serializable].
 */
using System;
using SBO;

namespace QuickCreate.Model.Nnm
{
    [Serializable]
    [B1Data("BOY_DT2")]
    public class NnmCompanyBasicFullObject : IB1Object, ICloneable<NnmCompanyBasicFullObject>
    {
        public NnmCompanyBasicFullObject()
        {

        }

        /// <summary>
        /// Chosen comes from the company object; the contact's IsChosen is not copied, and the
        /// contact's Name goes into ContactName. A null argument throws NullReferenceException.
        /// </summary>
        public NnmCompanyBasicFullObject(NnmCompanyBasicObject consumeBasicObject, NnmContactObject nnmContactObject)
        {
            Chosen = consumeBasicObject.Chosen;
            Name = consumeBasicObject.Name;
            Email = consumeBasicObject.Email;
            Fax = consumeBasicObject.Fax;
            Street = consumeBasicObject.Street;
            TdcId = consumeBasicObject.TdcId;
            Tlf = consumeBasicObject.Tlf;
            TdfName = consumeBasicObject.TdfName;
            WebPage = consumeBasicObject.WebPage;
            ZipCode = consumeBasicObject.ZipCode;

            ContactName = nnmContactObject.Name;
            FirstName = nnmContactObject.FirstName;
            LastName = nnmContactObject.LastName;
            Title = nnmContactObject.Title;
        }

        /// <summary>
        /// Sets every property in one call, including the five that have no column tag.
        /// </summary>
        public NnmCompanyBasicFullObject(bool chosen, string name, string street, int tdcId, string email, int zipCode, string tlf,
            string fax, string webPage, string tdfName, string contactName, string title, string firstName, string lastName)
        {
            Chosen = chosen;
            Name = name;
            Street = street;
            TdcId = tdcId;
            Email = email;
            ZipCode = zipCode;
            Tlf = tlf;
            Fax = fax;
            WebPage = webPage;
            TdfName = tdfName;
            ContactName = contactName;
            Title = title;
            FirstName = firstName;
            LastName = lastName;
        }

        [B1DataColumn("BOY_DT2_A")]
        public Boolean Chosen { get; set; }

        [B1DataColumn("BOY_DT2_C")]
        public String Name { get; set; }

        [B1DataColumn("BOY_DT2_G")]
        public String Street { get; set; }

        [B1DataColumn("BOY_DT2_I")]
        public Int32 TdcId { get; set; }

        [B1DataColumn("BOY_DT2_H")]
        public Int32 ZipCode { get; set; }

        public String Email { get; set; }
        public String Tlf { get; set; }
        public String Fax { get; set; }
        public String WebPage { get; set; }
        public String TdfName { get; set; }

        [B1DataColumn("BOY_DT2_F")]
        public String ContactName { get; set; }

        [B1DataColumn("BOY_DT2_B")]
        public String Title { get; set; }

        [B1DataColumn("BOY_DT2_D")]
        public String FirstName { get; set; }

        [B1DataColumn("BOY_DT2_E")]
        public String LastName { get; set; }

        /// <summary>
        /// DeepClone round-trips the object through DataContractSerializer, so all fields are
        /// copied, not only the column-tagged ones. Editing the copy leaves this object untouched.
        /// </summary>
        public NnmCompanyBasicFullObject Clone()
        {
            return this.DeepClone<NnmCompanyBasicFullObject>();
        }
    }
}
