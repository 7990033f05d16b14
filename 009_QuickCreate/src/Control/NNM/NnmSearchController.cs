/*
 * Searches a company directory and a people directory through two SOAP clients, both authenticated
 * with the access key from NnmConfigurationController, and converts every hit with
 * NnmConverterController. PerformSearch and SearchForTdcId each run SearchCompanies and
 * SearchPeople according to a flag, and list company hits before people hits.
 * SearchByTdcIdPeopleCompanySwitch resolves an id to comparison data by trying the company service
 * first, and asks the people service only when that returns nothing. By their types, the
 * target-group helpers chain together: SearchTargetGroup yields basic company rows, FillObjects
 * adds contact details, FillFullCompanyObject expands each company into rows per contact, and
 * SplitFullCompanyObject adds a company-only copy next to each row that has a contact.
 */
namespace QuickCreate.Control.NNM
{
    using System.Collections.Generic;
    using System.Linq;

    using dk.nnerhverv.service;
    using dk.nno.tunnel;

    using Model;
    using Model.Nnm;

    using QuickCreate.Control.Common;

    using Question = dk.nnerhverv.service.Question;

    public class NnmSearchController : ISearchController
    {
        #region Constants and Fields

        /// <summary>
        /// Every company search asks for this page only, so hits beyond hitsPrPage are never
        /// fetched.
        /// </summary>
        private const int WantedPageNo = 1;

        #endregion

        #region Methods

        /// <summary>
        /// Fills one question by priority. A numeric TdcId alone wins. Otherwise the cvr number
        /// plus phone is used, then phone plus a numeric zip. Failing those, every non-empty field
        /// is added, with name and street as prefix matches. For example, TdcId "abc", FederalTaxId
        /// "12345678", an empty Phone and ZipCode "2100" fall to the last branch and send cvrNo
        /// 12345678 with zipCode 2100.
        /// </summary>
        private static List<SearchResult> SearchCompanies(QuickCreate.Model.Search search, bool includeAdProtectedCompanies, int hitsPrPage, string accessKey)
        {
            var question = new dk.nnerhverv.service.Question();

            // NB including unprotected and protected companies gives the same result as only including unprotected comapnies, so setting this value to true does not have an effect.
            var adProtected = includeAdProtectedCompanies ? 1 : 0;

            // Search by TDC-id.
            int tdcSearchId;
            if (int.TryParse(search.TdcId, out tdcSearchId))
            {
                question.tdcId = tdcSearchId;
            }
            else    // Search through other Ids
            {
                int cvrNo;
                if (int.TryParse(search.FederalTaxId, out cvrNo) && !string.IsNullOrEmpty(search.Phone))
                {
                    question.cvrNo = cvrNo;
                    question.phone = search.Phone;
                }
                else
                {
                    int zipCode;
                    if (!string.IsNullOrEmpty(search.Phone) && int.TryParse(search.ZipCode, out zipCode))
                    {
                        question.phone = search.Phone;
                        question.zipCode = zipCode;
                    }
                    else
                    {
                        if (int.TryParse(search.FederalTaxId, out cvrNo))
                        {
                            question.cvrNo = cvrNo;
                        }

                        if (!string.IsNullOrEmpty(search.Phone))
                        {
                            question.phone = search.Phone;
                        }

                        if (!string.IsNullOrEmpty(search.Name))
                        {
                            question.name = search.Name;
                            question.nameStartsWith = true;
                        }

                        if (!string.IsNullOrEmpty(search.Street))
                        {
                            question.street = search.Street;
                            question.streetStartsWith = true;
                        }

                        if (!string.IsNullOrEmpty(search.HouseNumber))
                        {
                            question.houseNo = search.HouseNumber;
                        }

                        if (!string.IsNullOrEmpty(search.City))
                        {
                            question.district = search.City;
                        }

                        if (int.TryParse(search.ZipCode, out zipCode))
                        {
                            question.zipCode = zipCode;
                        }
                    }
                }
            }

            var nne = new dk.nnerhverv.service.NNE();

            // includeAdProtectedCompanies is sent as 1 or 0. A null answer or a null companyBasic
            // array gives an empty list instead of an error.
            var answer = nne.search(question, hitsPrPage, WantedPageNo, adProtected, accessKey);

            var searchResults = new List<SearchResult>();

            if (answer != null)
            {
                if (answer.companyBasic != null)
                {
                    foreach (var companyBasic in answer.companyBasic)
                    {
                        searchResults.Add(NnmConverterController.ConvertNnCompanyLookupToSearchResult(companyBasic));
                    }
                }
            }

            return searchResults;
        }

        /// <summary>
        /// Builds the question in two tiers: phone and name as a pair, otherwise every non-empty
        /// field. The zip is sent as text, so unlike the company search a non-numeric ZipCode is
        /// still passed on. The access key goes in the question's username.
        /// </summary>
        private static List<SearchResult> SearchPeople(QuickCreate.Model.Search search, string accessKey)
        {
            var nnn = new NavneNumreBasis();

            var question = new SearchQuestion
                               {
                                   username = accessKey
                               };

            if (!string.IsNullOrEmpty(search.Phone) && !string.IsNullOrEmpty(search.Name))
            {
                question.phone = search.Phone;
                question.name = search.Name;
                question.startswith = "y";
            }
            else
            {
                if (!string.IsNullOrEmpty(search.Phone))
                {
                    question.phone = search.Phone;
                }

                if (!string.IsNullOrEmpty(search.Name))
                {
                    question.name = search.Name;
                    question.startswith = "y";
                }

                if (!string.IsNullOrEmpty(search.Street))
                {
                    question.street = search.Street;
                    question.streetstartswith = "y";
                }

                if (!string.IsNullOrEmpty(search.HouseNumber))
                {
                    question.housenumber = search.HouseNumber;
                }

                if (!string.IsNullOrEmpty(search.City))
                {
                    question.district = search.City;
                }

                if (!string.IsNullOrEmpty(search.ZipCode))
                {
                    question.zip = search.ZipCode;
                }
            }

            var subscribers = nnn.lookupSubscribers(question).subscribers;

            var searchResults = new List<SearchResult>();

            if (subscribers != null)
            {
                foreach (var subscriber in subscribers)
                {
                    searchResults.Add(NnmConverterController.ConvertNnPeopleLookupToSearchResult(subscriber));
                }
            }

            return searchResults;
        }

        /// <summary>
        /// Returns null only when neither service finds the id. A non-numeric id fails both parses
        /// and also yields null, and a company hit means the people service is never called.
        /// </summary>
        public static BpDataToCompare SearchByTdcIdPeopleCompanySwitch(string tdcId)
        {
            return SearchForCompanyByTdcId(tdcId)
                   ?? SearchForPeopleByTdcId(tdcId);
        }

        private static BpDataToCompare SearchForCompanyByTdcId(string tdcId)
        {
            var nne = new NNE();

            // Search for company by TDC-Id.
            int tdcSearchId;
            // The company service takes an int id. An id too large for int fails here and falls
            // through to the people lookup, which parses it as a long.
            if (int.TryParse(tdcId, out tdcSearchId))
            {
                var nnmConfig = NnmConfigurationController.GetConfiguration();

                var company = nne.fetchCompany(tdcSearchId, -1, string.Empty, nnmConfig.AccessKey);

                if (company != null)
                {
                    return NnmConverterController.ConvertNnCompanyLookupToBpDataToCompare(company);
                }
            }

            return null;
        }

        private static BpDataToCompare SearchForPeopleByTdcId(string tdcId)
        {
            var nnn = new NavneNumreBasis();

            // Search for people by TDC-Id.
            long tdcSearchId;
            var accessKey = NnmConfigurationController.GetConfiguration().AccessKey;

            if (long.TryParse(tdcId, out tdcSearchId))
            {
                var question = new SearchIDQuestion
                {
                    TDC_PID = tdcSearchId,
                    username = accessKey
                };

                var subscribers = nnn.lookupSubscribersByID(question).subscribers;

                // When the service returns several subscribers for one id, only the first is used.
                var subscriber = subscribers != null ? subscribers.FirstOrDefault() : null;

                if (subscriber != null)
                {
                    return NnmConverterController.ConvertNnPeopleLookupToBpDataToCompare(subscriber);
                }
            }

            return null;
        }

        /// <summary>
        /// Appends to dataForMatching.BpMatchResults in place and returns the same object, keeping
        /// any matches already there. The company part always includes ad-protected companies and
        /// takes up to 50 hits. Mobile is copied too, though only people hits from the converter
        /// carry it.
        /// </summary>
        public static BpDataForMatching SearchForTdcId(BpDataForMatching dataForMatching, bool searchForPeople, bool searchForCompanies)
        {
            var nnmConfig = NnmConfigurationController.GetConfiguration();

            var search = SearchController.CreateSearchObjectFromBpLookupData(dataForMatching);

            var searchResults = new List<SearchResult>();

            if (searchForCompanies)
            {
                searchResults.AddRange(SearchCompanies(search, true, 50, nnmConfig.AccessKey));
            }

            if (searchForPeople)
            {
                searchResults.AddRange(SearchPeople(search, nnmConfig.AccessKey));
            }

            if (searchResults.Count > 0)
            {
                foreach (var searchResult in searchResults)
                {
                    var bpMatchResult = new BpMatchResult
                    {
                        ProviderUid = searchResult.ProviderUid,
                        Name = searchResult.BpName,
                        FederalTaxId = searchResult.FederalTaxId,
                        Address = searchResult.Street,
                        City = searchResult.City,
                        ZipCode = searchResult.ZipCode,
                        Phone = searchResult.Phone,
                        Mobile = searchResult.Mobile
                    };

                    dataForMatching.BpMatchResults.Add(bpMatchResult);
                }
            }

            return dataForMatching;
        }

        /// <summary>
        /// Makes one fetchCompany request per row, so the number of service calls grows with the
        /// list. It writes email, fax, tdfName, homepage and phone into the existing objects and
        /// returns the same list.
        /// </summary>
        public static List<NnmCompanyBasicObject> FillObjects(List<NnmCompanyBasicObject> results)
        {
            var nne = new NNE();

            var nnmConfig = NnmConfigurationController.GetConfiguration();

            foreach (var r in results)
            {
                var company = nne.fetchCompany(r.TdcId, 0, null, nnmConfig.AccessKey);

                r.Email = company.email;
                r.Fax = company.fax;
                r.TdfName = company.tdfName;
                r.WebPage = company.homePage;
                r.Tlf = company.phone;
            }

            return results;
        }

        /// <summary>
        /// Produces one full row per contact that CompanyContactObjects returns. That method
        /// returns a blank contact when there are no decision makers, so every company yields at
        /// least one row.
        /// </summary>
        public static List<NnmCompanyBasicFullObject> FillFullCompanyObject(List<NnmCompanyBasicObject> companyObjects)
        {
            var fulls = new List<NnmCompanyBasicFullObject>();

            foreach (var companyObject in companyObjects)
            {
                var companyFirstContacts = CompanyContactObjects(companyObject.TdcId);

                fulls.AddRange(companyFirstContacts.Select(nnmContactObject => new NnmCompanyBasicFullObject(companyObject, nnmContactObject)));
            }

            return fulls;
        }

        /// <summary>
        /// isChosen is stamped on every contact. When the service returns no decision makers, a
        /// single blank contact is returned instead, so the list is never empty. Duplicates are
        /// filtered with List.Contains, so contacts equal under NnmContactObject.Equals are kept
        /// once.
        /// </summary>
        public static List<NnmContactObject> CompanyContactObjects(int tdcid, bool isChosen = false)
        {
            var nnmConfig = NnmConfigurationController.GetConfiguration();
            var accessKey = nnmConfig.AccessKey;

            var nnmContactObjects = new List<NnmContactObject>();

            // Fetch decision makers.
            var nne = new NNE();
            var fetchedDecisionMakers = nne.fetchCompanyDecisionmakers(tdcid, 0, "", accessKey);

            if (!fetchedDecisionMakers.Any())
            {
                var nnmContactObject = new NnmContactObject { IsChosen = isChosen };
                nnmContactObjects.Add(nnmContactObject);
            }
            else
            {
                foreach (var fetchedDecisionMaker in fetchedDecisionMakers)
                {
                    // Name is built surname first, so "First" and "Last" give "Last First", unlike
                    // the "First Last" BpName built by the converter.
                    var nnmContactObject = new NnmContactObject 
                                               {
                                                   IsChosen = isChosen,
                                                   FirstName = fetchedDecisionMaker.firstName,
                                                   LastName = fetchedDecisionMaker.lastName,
                                                   Title = fetchedDecisionMaker.title,
                                                   Name = fetchedDecisionMaker.lastName + " " + fetchedDecisionMaker.firstName
                                               };

                    if (!nnmContactObjects.Contains(nnmContactObject))
                    {
                        nnmContactObjects.Add(nnmContactObject);
                    }
                }
            }
            
            return nnmContactObjects;
        }

        /// <summary>
        /// A non-null errorMessage is turned into a general Exception carrying that text, so the
        /// caller sees the failure instead of an empty list. Each company row is created with its
        /// first constructor argument set to false.
        /// </summary>
        public static List<NnmCompanyBasicObject> SearchTargetGroup(QuestionTargetGroup results, int hitsPerPage)
        {
            var nne = new NNE();
            
            var nnmConfig = NnmConfigurationController.GetConfiguration();
            var accessKey = nnmConfig.AccessKey;

            var searchTargetGroup = nne.searchTargetGroup(results, hitsPerPage, 0, 1, accessKey);

            if (searchTargetGroup.errorMessage != null)
            {
                throw new System.Exception(searchTargetGroup.errorMessage);
            }

            return searchTargetGroup.companyBasic.Select(x => new NnmCompanyBasicObject(false, x.officialName, x.street, x.tdcId, x.zipCode)).ToList();
        }

        /// <summary>
        /// Keeps the original order and inserts, right after each row with a contact name, a clone
        /// whose four contact fields are blanked. For example, rows [A with contact, B without]
        /// become [A, A-blank, B].
        /// </summary>
        public static List<NnmCompanyBasicFullObject> SplitFullCompanyObject(List<NnmCompanyBasicFullObject> fullObjects)
        {
            var moreFullObjects = new List<NnmCompanyBasicFullObject>();

            foreach (var fullObject in fullObjects)
            {
                moreFullObjects.Add(fullObject);

                // If the result contains a contact person then add the total of the company to the accounts
                if (!string.IsNullOrEmpty(fullObject.ContactName))
                {
                    var moreFullObject = fullObject.Clone();

                    moreFullObject.ContactName = string.Empty;
                    moreFullObject.FirstName = string.Empty;
                    moreFullObject.LastName = string.Empty;
                    moreFullObject.Title = string.Empty;

                    moreFullObjects.Add(moreFullObject);
                }
            }

            return moreFullObjects;
        }
        #endregion

        #region Implemented Interfaces

        #region ISearchController

        /// <summary>
        /// The SearchCompany and SearchPeople flags in the stored configuration decide which
        /// directories are queried. With both off, the result is an empty list.
        /// </summary>
        public List<SearchResult> PerformSearch(QuickCreate.Model.Search searchCriteria)
        {
            var nnmConfig = NnmConfigurationController.GetConfiguration();

            var searchResults = new List<SearchResult>();

            if (nnmConfig.SearchCompany)
            {
                // When both flags are set, the two lists are simply concatenated, and a hit found
                // by both searches is not merged.
                searchResults.AddRange(SearchCompanies(searchCriteria, true, 50, nnmConfig.AccessKey));
            }

            if (nnmConfig.SearchPeople)
            {
                searchResults.AddRange(SearchPeople(searchCriteria, nnmConfig.AccessKey));
            }

            return searchResults;
        }

        /// <summary>
        /// Passes the ProviderUid, which for these results holds the id the converter took from
        /// tdcId or TDC_PID.
        /// </summary>
        public KeyValuePair<bool, string> GetCompanyStatus(SearchResult result)
        {
            return NnmCompanyStatusController.CompanyStatusIsValid(result.ProviderUid);
        }

        #endregion
        #endregion
    }
}
