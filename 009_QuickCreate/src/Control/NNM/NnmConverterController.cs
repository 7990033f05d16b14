/*
 * Static mapping helpers convert lookup answers from the people and company services into the
 * SearchResult and BpDataToCompare models. The people mappings use the subscriber's displayinfo
 * code to decide which of name, address and contact data are copied. The company mappings copy
 * fields directly, prefix the cvr number with "DK" and format numbers with the invariant culture.
 */
namespace QuickCreate.Control.NNM
{
    using System.Globalization;

    using dk.nnerhverv.service;
    using dk.nno.tunnel;

    using Model;

    public class NnmConverterController
    {
        /// <summary>
        /// Builds the names in two forms. With both parts present, BpName is "First Last" and
        /// FormDisplayedName is "Last, First". With only one part, both fields get that part. With
        /// neither part, both get lastName as it is, which may be null or empty.
        /// </summary>
        public static SearchResult ConvertNnPeopleLookupToSearchResult(Subscriber subscriber)
        {
            var searchResult = new SearchResult();

            searchResult.ProviderUid = subscriber.TDC_PID.ToString(CultureInfo.InvariantCulture);

            var firstName = subscriber.christianname;
            var lastName = subscriber.surname;

            if (!string.IsNullOrEmpty(firstName)
                && !string.IsNullOrEmpty(lastName))
            {
                searchResult.BpName = firstName + " " + lastName;
                searchResult.FormDisplayedName = lastName + ", " + firstName;
            }
            else if (!string.IsNullOrEmpty(firstName))
            {
                searchResult.BpName = firstName;
                searchResult.FormDisplayedName = firstName;
            }
            else
            {
                searchResult.BpName = lastName;
                searchResult.FormDisplayedName = lastName;
            }

            // Only return name if 22 is the info-id (Only name)
            if (subscriber.displayinfo == 22)
            {
                return searchResult;
            }

            // Return full address if address is available
            if (subscriber.displayinfo != 21)
            {
                // Reached for every displayinfo except 22 and 21, so only those two codes withhold
                // the address. CountryCode is set only together with the address.
                searchResult.Street = subscriber.address;
                searchResult.ZipCode = subscriber.zipcode;
                searchResult.City = subscriber.district;
                searchResult.CountryCode = "DK";
            }

            // Return contact info if it is available
            if (subscriber.displayinfo != 20)
            {
                // Runs for every displayinfo except 20 and 22. Phone gets the number only when
                // phonetype is 1, and any other type, 2 and 4 included, puts it in Mobile.
                searchResult.Email = subscriber.email;

                // 1 = phone, 2 = mobile, 4 = fax
                if (subscriber.phonetype == 1)
                {
                    searchResult.Phone = subscriber.phone;
                }
                else
                {
                    searchResult.Mobile = subscriber.phone;
                }
            }

            return searchResult;
        }

        public static SearchResult ConvertNnCompanyLookupToSearchResult(CompanyBasic companyBasic)
        {
            // AdProtected is true only when adProtection is exactly 1. A cvrNo of 12345678 becomes
            // the FederalTaxId "DK12345678".
            return new SearchResult
                                   {
                                       ProviderUid = companyBasic.tdcId.ToString(CultureInfo.InvariantCulture),
                                       FederalTaxId = "DK" + companyBasic.cvrNo.ToString(CultureInfo.InvariantCulture),
                                       BpName = companyBasic.officialName,
                                       FormDisplayedName = companyBasic.officialName,
                                       Street = companyBasic.street,
                                       City = companyBasic.district,
                                       ZipCode = companyBasic.zipCode.ToString(CultureInfo.InvariantCulture),
                                       CountryCode = "DK",
                                       Phone = companyBasic.phone,
                                       AdProtected = companyBasic.adProtection == 1
                                   };
        }
        
        /// <summary>
        /// Applies the displayinfo rules of the search-result mapping more strictly. Email and
        /// phone are left out for 20 and 22, and the address for 21 and 22. A phone is kept only
        /// for phonetype 1, with no mobile fallback, so a mobile-only subscriber gives a null
        /// NewPhone.
        /// </summary>
        public static BpDataToCompare ConvertNnPeopleLookupToBpDataToCompare(Subscriber subscriber)
        {
            var bp = new BpDataToCompare
                         {
                             BpProviderUid = subscriber.TDC_PID.ToString(CultureInfo.InvariantCulture),
                             NewEmail = subscriber.displayinfo != 20 && subscriber.displayinfo != 22 ? subscriber.email : null
                         };

            // Only add address to the BpDataToCompare object if it exsists from NN
            if (subscriber.displayinfo != 21 && subscriber.displayinfo != 22)
            {
                bp.NewStreet = subscriber.address;
                bp.NewZipCode = subscriber.zipcode;
                bp.NewCity = subscriber.district;
            }

            if (subscriber.displayinfo != 20 && subscriber.displayinfo != 22 && subscriber.phonetype == 1)
            {
                bp.NewPhone = subscriber.phone;
            }

            return bp;
        }

        /// <summary>
        /// Copies every company field with no displayinfo filtering. NewFedTaxId concatenates cvrNo
        /// directly, which gives the same "DK" plus digits form as the search mapping.
        /// </summary>
        public static BpDataToCompare ConvertNnCompanyLookupToBpDataToCompare(Company company)
        {
            var bp = new BpDataToCompare
                         {
                             NewStreet = company.street,
                             NewCity = company.district,
                             NewZipCode = company.zipCode.ToString(CultureInfo.InvariantCulture),
                             NewPhone = company.phone,
                             NewEmail = company.email,
                             NewCompanyStatus = company.statusText,
                             NewFedTaxId = "DK" + company.cvrNo,
                             NewLastUpdated = DateController.ConvertToQuickCreateDateTimeStandard(System.Convert.ToDateTime(company.updateDate))
                         };

            return bp;
        }
    }
}
