/*
 * Row of the provider configuration user table: an access key and three switches for company,
 * private person and company status search. Code and Name are set only by the full constructor.
 * The parameterless constructor leaves strings null and switches false.
 */
using System;
using QuickCreate.Model;
using SBO;

namespace QuickCreate.Model.Nnm
{
    [B1Table("@BOY_23_QCP")]
    public class NnConfiguration : IB1Object
    {
        [B1Field("Code")]
        public String Code { get; private set; }

        [B1Field("Name")]
        public String Name { get; private set; }

        [B1Field("U_BOY_NNACCESSKEY")]
        public String AccessKey { get; set; }

        [B1Field("U_BOY_SEARCHBUSINESS")]
        public Boolean SearchCompany { get; set; }

        [B1Field("U_BOY_SEARCHPRIVATE")]
        public Boolean SearchPeople { get; set; }

        [B1Field("U_BOY_COMPSTATSEARCH")]
        public Boolean CompanyStatusSearchEnabled { get; set; }


        public NnConfiguration()
        {

        }

        public NnConfiguration(string code, string name, string accessKey, bool searchCompany, bool searchPeople, bool companyStatusSearchEnabled)
        {
            Code = code;
            Name = name;
            AccessKey = accessKey;
            SearchCompany = searchCompany;
            SearchPeople = searchPeople;
            CompanyStatusSearchEnabled = companyStatusSearchEnabled;
        }
    }
}
