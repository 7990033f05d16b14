/*
 * Plain mutable holder for one business partner match: provider UID, name, tax ID, address, city,
 * zip code and phone numbers.
 */
using System;

namespace QuickCreate.Model
{
    public class BpMatchResult
    {
        public String ProviderUid { get; set; }
        public String Name { get; set; }
        public String FederalTaxId { get; set; }
        public String Address { get; set; }
        public String City { get; set; }
        public String ZipCode { get; set; }
        public String Phone { get; set; }
        public String Mobile { get; set; }
    }
}
