/*
 * Runs one search across up to three sources and merges the hits into a single list of
 * Model.SearchResult: files under a configured root folder, activity attachments of a business
 * partner, and SAP Business One records queried through BusinessObjectSearch. For the database
 * part, each selected object type code becomes a SearchObjects description. That description holds
 * Like filters the search term is compared against and Equal filters built from the partner, item
 * and keyword criteria; for marketing documents it also holds raw SQL conditions. The file and
 * attachment parts first fetch candidates, then narrow them in place through a chain of ref filter
 * methods. Every step reads the one readonly options object given to the constructor, and progress
 * events from the inner search controller are relayed through this class's Notify event.
 */
using B1DocumentManager.Control.Caches;
#region

using System;
using System.Collections.Generic;
using System.Linq;
using static Elderix.Utilities.EventHelper;

#endregion

namespace B1DocumentManager.Control
{
    #region

    using System.IO;

    #endregion

    /// <summary>
    /// The search controller.
    /// </summary>
    public class SearchController : INotificationSender
    {
        #region Constants and Fields

        /// <summary>
        /// The file object type.
        /// </summary>
        public const string FileObjectType = "FILE";

        /// <summary>
        /// The _search options.
        /// </summary>
        private readonly Model.SearchOptions _searchOptions;

        #endregion

        #region Public Events

        /// <summary>
        /// The notify.
        /// </summary>
        public event NotifyDelegate Notify;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SearchController"/> class.
        /// </summary>
        /// <param name="searchOptions">
        /// The search options.
        /// </param>
        public SearchController(Model.SearchOptions searchOptions)
        {
            // Every search step reads this options object when Search runs. The constructor does
            // not check it for null, so a null argument only fails later, at the first property
            // access inside Search.
            this._searchOptions = searchOptions;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// The search.
        /// </summary>
        /// <returns>
        /// The <see cref="List{T}"/>.
        /// </returns>
        public List<Model.SearchResult> Search()
        {
            // Results are appended in a fixed order: folder files first, then activity
            // attachments, then SAP records, so a caller that shows the list unsorted sees that
            // grouping. With both SearchInFiles and SearchInSapBusinessOne false the method
            // returns an empty list, not null.
            var results = new List<B1DocumentManager.Model.SearchResult>();
            if (this._searchOptions.SearchInFiles)
            {
                results.AddRange(this.GetFileSearchResults());

                // Activity attachments are looked up by business partner code, so they are added
                // only when file search is on and a partner is set; an item-only search, or one
                // with no partner, skips them entirely.
                if (!string.IsNullOrEmpty(this._searchOptions.BusinessPartner))
                {
                    results.AddRange(this.GetActivityAttachments());
                }
            }

            // The database search does not depend on the file switch; it builds its own criteria
            // from the same options and can run alone when SearchInFiles is false.
            if (this._searchOptions.SearchInSapBusinessOne)
            {
                results.AddRange(this.GetSapObjectSearchResults());
            }

            return results;
        }
        #endregion

        #region Methods

        /// <summary>
        /// The get sap object search results.
        /// </summary>
        /// <returns>
        /// The <see cref="IEnumerable{T}"/>.
        /// </returns>
        private IEnumerable<Model.SearchResult> GetSapObjectSearchResults()
        {
            // These two flags decide which partner-bound and item-bound object types take part.
            // With neither a partner nor an item set, both become true and every selected type is
            // searched. Naming only a partner turns the item-bound type off, and naming only an
            // item turns the partner-bound types off. Example: BusinessPartner set and Item empty
            // gives isBusinessPartnerSearch true and isItemSearch false.
            var isBusinessPartnerSearch = false;
            var isItemSearch = false;

            if (string.IsNullOrEmpty(this._searchOptions.BusinessPartner) && string.IsNullOrEmpty(this._searchOptions.Item))
            {
                isBusinessPartnerSearch = isItemSearch = true;
            }
            else
            {
                if (!string.IsNullOrEmpty(this._searchOptions.BusinessPartner))
                {
                    isBusinessPartnerSearch = true;
                }

                if (!string.IsNullOrEmpty(this._searchOptions.Item))
                {
                    isItemSearch = true;
                }
            }

            // Each code in ObjectTypesToIncludeInSearch maps to at most one SearchObjects entry. A
            // code the switch does not list falls into the default branch and adds nothing, and a
            // code listed twice adds two entries.
            var searchObjects = new List<BusinessObjectSearch.Model.SearchObjects>();
            foreach (var objectType in this._searchOptions.ObjectTypesToIncludeInSearch)
            {
                switch (objectType)
                {
                    // Codes 33, 2, 97, 24 and 46 are gated on isBusinessPartnerSearch, and code 4
                    // on isItemSearch; when the gate is false the inner break leaves the switch
                    // without adding an entry.
                    case "33":
                        if (!isBusinessPartnerSearch)
                        {
                            break;
                        }

                        searchObjects.Add(this.GetSearchObjectFromContactWithCustAndVend(objectType));
                        break;
                    case "2":
                        if (!isBusinessPartnerSearch)
                        {
                            break;
                        }

                        searchObjects.Add(this.GetSearchObjectFromBusinessPartner(objectType));
                        break;
                    case "4":
                        if (!isItemSearch)
                        {
                            break;
                        }

                        searchObjects.Add(this.GetSearchObjectFromItems(objectType));
                        break;
                    case "97":
                        if (!isBusinessPartnerSearch)
                        {
                            break;
                        }

                        searchObjects.Add(this.GetSearchObjectFromSalesOpportunity(objectType));
                        break;
                    case "24":
                        if (!isBusinessPartnerSearch)
                        {
                            break;
                        }

                        searchObjects.Add(this.GetSearchObjectFromIncomingPayment(objectType));
                        break;
                    case "46":
                        if (!isBusinessPartnerSearch)
                        {
                            break;
                        }

                        searchObjects.Add(this.GetSearchObjectsFromOutgoingPayment(objectType));
                        break;
                    // From here on, a selected code is added whatever the two flags say. Its
                    // builder still applies the partner and item as Equal filters wherever it has
                    // a matching column.
                    case "202":
                        searchObjects.Add(this.GetSearchObjectsProductionOrder(objectType));
                        break;
                    case "191":
                        searchObjects.Add(this.GetSearchObjectFromServiceCall(objectType));
                        break;
                    case "171":
                        searchObjects.Add(this.GetSearchObjectFromEmployees(objectType));
                        break;
                    // All marketing document codes share one builder that receives a table suffix
                    // and derives the header, line and expense table names from it. Adding another
                    // document type therefore needs only a new case with its code and suffix.
                    case "14":
                        searchObjects.Add(this.GetSearchObjectFromSalesAndPurchaseDocuments(objectType, "RIN"));
                        break;
                    case "15":
                        searchObjects.Add(this.GetSearchObjectFromSalesAndPurchaseDocuments(objectType, "DLN"));
                        break;
                    case "203":
                        searchObjects.Add(this.GetSearchObjectFromSalesAndPurchaseDocuments(objectType, "DPI"));
                        break;
                    case "13":
                        searchObjects.Add(this.GetSearchObjectFromSalesAndPurchaseDocuments(objectType, "INV"));
                        break;
                    case "17":
                        searchObjects.Add(this.GetSearchObjectFromSalesAndPurchaseDocuments(objectType, "RDR"));
                        break;
                    case "23":
                        searchObjects.Add(this.GetSearchObjectFromSalesAndPurchaseDocuments(objectType, "QUT"));
                        break;
                    case "16":
                        searchObjects.Add(this.GetSearchObjectFromSalesAndPurchaseDocuments(objectType, "RDN"));
                        break;
                    case "19":
                        searchObjects.Add(this.GetSearchObjectFromSalesAndPurchaseDocuments(objectType, "RPC"));
                        break;
                    case "204": // Down Payment Invoice
                        searchObjects.Add(this.GetSearchObjectFromSalesAndPurchaseDocuments(objectType, "DPO"));
                        break;
                    case "20": // Goods Receipt PO
                        searchObjects.Add(this.GetSearchObjectFromSalesAndPurchaseDocuments(objectType, "PDN"));
                        break;
                    case "18": // A/P Invoice
                        searchObjects.Add(this.GetSearchObjectFromSalesAndPurchaseDocuments(objectType, "PCH"));
                        break;
                    case "540000006":
                        searchObjects.Add(this.GetSearchObjectFromSalesAndPurchaseDocuments(objectType, "PQT"));
                        break;
                    case "22":
                        searchObjects.Add(this.GetSearchObjectFromSalesAndPurchaseDocuments(objectType, "POR"));
                        break;
                    case "21": // Return
                        searchObjects.Add(this.GetSearchObjectFromSalesAndPurchaseDocuments(objectType, "RPD"));
                        break;
                    default:
                        // Unsupported document type
                        break;
                }
            }

            // The inner BusinessObjectSearch controller is created anew on each call with the
            // search term, the assembled object list, the date bounds and a translated status
            // text. Its Notify handler is attached before Search is called, so progress raised
            // during that call reaches this class's subscribers.
            var search = new BusinessObjectSearch.Control.SearchController(new BusinessObjectSearch.Model.SearchOptions(this._searchOptions.SearchTerm, searchObjects, this._searchOptions.FromDate, this._searchOptions.ToDate, 100, LRF.Translation.ExecutingSearch));
            search.Notify += this.BusinessObjectSearchControllerNotify;
            // Each database hit is copied into Model.SearchResult. The fifth position gets an
            // empty string; file results put their path there. The last position gets the record
            // key, which file results leave empty. ToList materializes the mapped results before
            // the method returns.
            return search.Search().Select(searchResult => new Model.SearchResult(searchResult.ObjectType, searchResult.Id, searchResult.Details, searchResult.Date, string.Empty, searchResult.ObjectKey)).ToList();
        }

        /// <summary>
        /// The get search object from incoming payment.
        /// </summary>
        /// <param name="objectType">
        /// The object type.
        /// </param>
        /// <returns>
        /// The <see cref="BusinessObjectSearch.Model.SearchObjects"/>.
        /// </returns>
        private BusinessObjectSearch.Model.SearchObjects GetSearchObjectFromIncomingPayment(string objectType)
        {
            // The Like filters name the payment header columns, the contact name and the project
            // name that the search term is compared with. Every Like filter has a null value,
            // whereas the Equal filters below carry the value they compare against.
            var filters = new List<BusinessObjectSearch.Model.SearchObjectFilter>
                              {
                                  new BusinessObjectSearch.Model.SearchObjectFilter("ORCT.CardCode", BusinessObjectSearch.Model.SearchOperation.Like, null),
                                  new BusinessObjectSearch.Model.SearchObjectFilter("ORCT.CardName", BusinessObjectSearch.Model.SearchOperation.Like, null),
                                  new BusinessObjectSearch.Model.SearchObjectFilter("ORCT.Address", BusinessObjectSearch.Model.SearchOperation.Like, null),
                                  new BusinessObjectSearch.Model.SearchObjectFilter("ORCT.PaymentRef", BusinessObjectSearch.Model.SearchOperation.Like, null),
                                  new BusinessObjectSearch.Model.SearchObjectFilter("ORCT.CounterRef", BusinessObjectSearch.Model.SearchOperation.Like, null),
                                  new BusinessObjectSearch.Model.SearchObjectFilter("ORCT.Comments", BusinessObjectSearch.Model.SearchOperation.Like, null),
                                  new BusinessObjectSearch.Model.SearchObjectFilter("ORCT.JrnlMemo", BusinessObjectSearch.Model.SearchOperation.Like, null),
                                  new BusinessObjectSearch.Model.SearchObjectFilter("OCPR.Name", BusinessObjectSearch.Model.SearchOperation.Like, null),
                                  new BusinessObjectSearch.Model.SearchObjectFilter("OPRJ.PrjName", BusinessObjectSearch.Model.SearchOperation.Like, null),
                              };


            // Equal filters narrow payments apart from the search term. A given partner code must
            // equal ORCT.CardCode, and each business partner keyword that KeywordController
            // classifies as a project adds an exact match on ORCT.Project.
            var filtersOnParentsTable = new List<BusinessObjectSearch.Model.SearchObjectFilter>();

            if (!string.IsNullOrEmpty(this._searchOptions.BusinessPartner))
            {
                filtersOnParentsTable.Add(new BusinessObjectSearch.Model.SearchObjectFilter("ORCT.CardCode", BusinessObjectSearch.Model.SearchOperation.Equal, this._searchOptions.BusinessPartner));
            }

            foreach (var keyword in this._searchOptions.BusinessPartnerKeywordsFilter)
            {
                string relevantDocumentType;
                // GetTypeFromKeyword returns a nullable type. Keywords it does not recognise yield
                // null and are skipped, and recognised types other than Project fall through the
                // switch without adding a filter. The out document type is not used in this
                // builder.
                var keywordType = KeywordController.GetTypeFromKeyword(Model.RootType.BusinessPartner, keyword.Key, out relevantDocumentType);
                if (keywordType != null)
                {
                    switch (keywordType.Value)
                    {
                        case Model.KeywordType.Project:
                            filtersOnParentsTable.Add(new BusinessObjectSearch.Model.SearchObjectFilter("ORCT.Project", BusinessObjectSearch.Model.SearchOperation.Equal, keyword.Value));
                            break;
                    }
                }
            }

            // Fill UDFs
            filters.AddRange(GetSearchableFieldsFromUdf("ORCT", "ORCT"));

            // No raw SQL additions are passed, and the fifth argument is false, as in the
            // activity, outgoing payment, production order, service call and employee builders.
            // The sales opportunity, item, business partner and document builders pass true
            // instead. CurrentUserDataOnly and IncludeClosedAndFrozenData are forwarded unchanged.
            return new BusinessObjectSearch.Model.SearchObjects(objectType, filtersOnParentsTable, filters, null, false, this._searchOptions.CurrentUserDataOnly, _searchOptions.IncludeClosedAndFrozenData);
        }

        /// <summary>
        /// The get search object from contact with cust and vend.
        /// </summary>
        /// <param name="objectType">
        /// The object type.
        /// </param>
        /// <returns>
        /// The <see cref="BusinessObjectSearch.Model.SearchObjects"/>.
        /// </returns>
        private BusinessObjectSearch.Model.SearchObjects GetSearchObjectFromContactWithCustAndVend(string objectType)
        {
            // Activities are matched on their own details, code, phone and notes columns, plus the
            // partner name from OCRD and the contact name from OCPR.
            var filters = new List<BusinessObjectSearch.Model.SearchObjectFilter>
                              {
                                  new BusinessObjectSearch.Model.SearchObjectFilter("OCLG.Details", BusinessObjectSearch.Model.SearchOperation.Like, null),
                                  new BusinessObjectSearch.Model.SearchObjectFilter("OCLG.CardCode", BusinessObjectSearch.Model.SearchOperation.Like, null),
                                  new BusinessObjectSearch.Model.SearchObjectFilter("OCRD.CardName", BusinessObjectSearch.Model.SearchOperation.Like, null),
                                  new BusinessObjectSearch.Model.SearchObjectFilter("OCLG.Tel", BusinessObjectSearch.Model.SearchOperation.Like, null),
                                  new BusinessObjectSearch.Model.SearchObjectFilter("OCLG.Notes", BusinessObjectSearch.Model.SearchOperation.Like, null),
                                  new BusinessObjectSearch.Model.SearchObjectFilter("OCPR.Name", BusinessObjectSearch.Model.SearchOperation.Like, null),
                              };


            // Only the partner code narrows activities; neither keywords nor the item criterion
            // apply to them. When both a partner and an item are given, the item therefore has no
            // effect on activity results.
            var filtersOnParentsTable = new List<BusinessObjectSearch.Model.SearchObjectFilter>();

            if (!string.IsNullOrEmpty(this._searchOptions.BusinessPartner))
            {
                filtersOnParentsTable.Add(new BusinessObjectSearch.Model.SearchObjectFilter("OCLG.CardCode", BusinessObjectSearch.Model.SearchOperation.Equal, this._searchOptions.BusinessPartner));
            }

            // Fill UDFs
            filters.AddRange(GetSearchableFieldsFromUdf("OCLG", "OCLG"));

            return new BusinessObjectSearch.Model.SearchObjects(objectType, filtersOnParentsTable, filters, null, false, this._searchOptions.CurrentUserDataOnly, _searchOptions.IncludeClosedAndFrozenData);
        }

        /// <summary>
        /// The get search objects from outgoing payment.
        /// </summary>
        /// <param name="objectType">
        /// The object type.
        /// </param>
        /// <returns>
        /// The <see cref="BusinessObjectSearch.Model.SearchObjects"/>.
        /// </returns>
        private BusinessObjectSearch.Model.SearchObjects GetSearchObjectsFromOutgoingPayment(string objectType)
        {
            // Mirrors the incoming payment builder column for column, with OVPM in place of ORCT:
            // same Like columns, same partner filter and same project keyword handling.
            var filters = new List<BusinessObjectSearch.Model.SearchObjectFilter>
                              {
                                  new BusinessObjectSearch.Model.SearchObjectFilter("OVPM.CardCode", BusinessObjectSearch.Model.SearchOperation.Like, null),
                                  new BusinessObjectSearch.Model.SearchObjectFilter("OVPM.CardName", BusinessObjectSearch.Model.SearchOperation.Like, null),
                                  new BusinessObjectSearch.Model.SearchObjectFilter("OVPM.Address", BusinessObjectSearch.Model.SearchOperation.Like, null),
                                  new BusinessObjectSearch.Model.SearchObjectFilter("OVPM.PaymentRef", BusinessObjectSearch.Model.SearchOperation.Like, null),
                                  new BusinessObjectSearch.Model.SearchObjectFilter("OVPM.CounterRef", BusinessObjectSearch.Model.SearchOperation.Like, null),
                                  new BusinessObjectSearch.Model.SearchObjectFilter("OVPM.Comments", BusinessObjectSearch.Model.SearchOperation.Like, null),
                                  new BusinessObjectSearch.Model.SearchObjectFilter("OVPM.JrnlMemo", BusinessObjectSearch.Model.SearchOperation.Like, null),
                                  new BusinessObjectSearch.Model.SearchObjectFilter("OCPR.Name", BusinessObjectSearch.Model.SearchOperation.Like, null),
                                  new BusinessObjectSearch.Model.SearchObjectFilter("OPRJ.PrjName", BusinessObjectSearch.Model.SearchOperation.Like, null),
                              };


            // Several project keywords add several Equal filters on OVPM.Project, one per keyword,
            // next to the optional exact partner filter on OVPM.CardCode.
            var filtersOnParentsTable = new List<BusinessObjectSearch.Model.SearchObjectFilter>();

            if (!string.IsNullOrEmpty(this._searchOptions.BusinessPartner))
            {
                filtersOnParentsTable.Add(new BusinessObjectSearch.Model.SearchObjectFilter("OVPM.CardCode", BusinessObjectSearch.Model.SearchOperation.Equal, this._searchOptions.BusinessPartner));
            }

            foreach (var keyword in this._searchOptions.BusinessPartnerKeywordsFilter)
            {
                string relevantDocumentType;
                var keywordType = KeywordController.GetTypeFromKeyword(Model.RootType.BusinessPartner, keyword.Key, out relevantDocumentType);
                if (keywordType != null)
                {
                    switch (keywordType.Value)
                    {
                        case Model.KeywordType.Project:
                            filtersOnParentsTable.Add(new BusinessObjectSearch.Model.SearchObjectFilter("OVPM.Project", BusinessObjectSearch.Model.SearchOperation.Equal, keyword.Value));
                            break;
                    }
                }
            }

            // Fill UDFs
            filters.AddRange(GetSearchableFieldsFromUdf("OVPM", "OVPM"));

            return new BusinessObjectSearch.Model.SearchObjects(objectType, filtersOnParentsTable, filters, null, false, this._searchOptions.CurrentUserDataOnly, _searchOptions.IncludeClosedAndFrozenData);
        }

        /// <summary>
        /// The get search objects production order.
        /// </summary>
        /// <param name="objectType">
        /// The object type.
        /// </param>
        /// <returns>
        /// The <see cref="BusinessObjectSearch.Model.SearchObjects"/>.
        /// </returns>
        private BusinessObjectSearch.Model.SearchObjects GetSearchObjectsProductionOrder(string objectType)
        {
            // Production orders are matched on their item, comment, memo, origin, partner and
            // number columns, plus the item name from OITM.
            var filters = new List<BusinessObjectSearch.Model.SearchObjectFilter>
                              {
                                  new BusinessObjectSearch.Model.SearchObjectFilter("OWOR.ItemCode", BusinessObjectSearch.Model.SearchOperation.Like, null),
                                  new BusinessObjectSearch.Model.SearchObjectFilter("OWOR.Comments", BusinessObjectSearch.Model.SearchOperation.Like, null),
                                  new BusinessObjectSearch.Model.SearchObjectFilter("OWOR.JrnlMemo", BusinessObjectSearch.Model.SearchOperation.Like, null),
                                  new BusinessObjectSearch.Model.SearchObjectFilter("OITM.ItemName", BusinessObjectSearch.Model.SearchOperation.Like, null),
                                  new BusinessObjectSearch.Model.SearchObjectFilter("OWOR.OriginNum", BusinessObjectSearch.Model.SearchOperation.Like, null),
                                  new BusinessObjectSearch.Model.SearchObjectFilter("OWOR.CardCode", BusinessObjectSearch.Model.SearchOperation.Like, null),
                                  new BusinessObjectSearch.Model.SearchObjectFilter("OWOR.DocNum", BusinessObjectSearch.Model.SearchOperation.Like, null),
                              };


            // This builder applies both criteria when set, the item to OWOR.ItemCode and the
            // partner to OWOR.CardCode. Code 202 is not gated by the flags, so with both set both
            // filters are added.
            var filtersOnParentsTable = new List<BusinessObjectSearch.Model.SearchObjectFilter>();

            if (!string.IsNullOrEmpty(this._searchOptions.Item))
            {
                filtersOnParentsTable.Add(new BusinessObjectSearch.Model.SearchObjectFilter("OWOR.ItemCode", BusinessObjectSearch.Model.SearchOperation.Equal, this._searchOptions.Item));
            }

            if (!string.IsNullOrEmpty(this._searchOptions.BusinessPartner))
            {
                filtersOnParentsTable.Add(new BusinessObjectSearch.Model.SearchObjectFilter("OWOR.CardCode", BusinessObjectSearch.Model.SearchOperation.Equal, this._searchOptions.BusinessPartner));
            }

            // Only item keywords are read here. A keyword classified as Document adds an exact
            // match on OWOR.OriginNum, and only when its relevant document type is "17"; Document
            // keywords naming other types, and every other keyword type, add nothing.
            foreach (var keyword in this._searchOptions.ItemKeywordsFilter)
            {
                string relevantDocumentType;
                var keywordType = KeywordController.GetTypeFromKeyword(Model.RootType.Items, keyword.Key, out relevantDocumentType);
                if (keywordType != null)
                {
                    switch (keywordType.Value)
                    {
                        case Model.KeywordType.Document:
                            if (relevantDocumentType == "17")
                            {
                                filtersOnParentsTable.Add(new BusinessObjectSearch.Model.SearchObjectFilter("OWOR.OriginNum", BusinessObjectSearch.Model.SearchOperation.Equal, keyword.Value));
                            }

                            break;
                    }
                }
            }

            // Fill UDFs
            filters.AddRange(GetSearchableFieldsFromUdf("OWOR", "OWOR"));

            // Like the payment builders, this passes no raw SQL and false as the fifth argument.
            return new BusinessObjectSearch.Model.SearchObjects(objectType, filtersOnParentsTable, filters, null, false, this._searchOptions.CurrentUserDataOnly, _searchOptions.IncludeClosedAndFrozenData);
        }

        /// <summary>
        /// The get search object from service call.
        /// </summary>
        /// <param name="objectType">
        /// The object type.
        /// </param>
        /// <returns>
        /// The <see cref="BusinessObjectSearch.Model.SearchObjects"/>.
        /// </returns>
        private BusinessObjectSearch.Model.SearchObjects GetSearchObjectFromServiceCall(string objectType)
        {
            // Service calls are matched on their own customer, item, subject, text and
            // serial-number columns, and on contact and partner phone numbers from OCPR and OCRD.
            var filters = new List<BusinessObjectSearch.Model.SearchObjectFilter>
                              {
                                  new BusinessObjectSearch.Model.SearchObjectFilter("OSCL.customer", BusinessObjectSearch.Model.SearchOperation.Like, null),
                                  new BusinessObjectSearch.Model.SearchObjectFilter("OSCL.custmrName", BusinessObjectSearch.Model.SearchOperation.Like, null),
                                  new BusinessObjectSearch.Model.SearchObjectFilter("OSCL.itemCode", BusinessObjectSearch.Model.SearchOperation.Like, null),
                                  new BusinessObjectSearch.Model.SearchObjectFilter("OSCL.itemName", BusinessObjectSearch.Model.SearchOperation.Like, null),
                                  new BusinessObjectSearch.Model.SearchObjectFilter("OSCL.subject", BusinessObjectSearch.Model.SearchOperation.Like, null),
                                  new BusinessObjectSearch.Model.SearchObjectFilter("OSCL.descrption", BusinessObjectSearch.Model.SearchOperation.Like, null),
                                  new BusinessObjectSearch.Model.SearchObjectFilter("OSCL.resolution", BusinessObjectSearch.Model.SearchOperation.Like, null),
                                  new BusinessObjectSearch.Model.SearchObjectFilter("OSCL.manufSN", BusinessObjectSearch.Model.SearchOperation.Like, null),
                                  new BusinessObjectSearch.Model.SearchObjectFilter("OSCL.internalSN", BusinessObjectSearch.Model.SearchOperation.Like, null),
                                  new BusinessObjectSearch.Model.SearchObjectFilter("OCPR.Name", BusinessObjectSearch.Model.SearchOperation.Like, null),
                                  new BusinessObjectSearch.Model.SearchObjectFilter("OCPR.Tel1", BusinessObjectSearch.Model.SearchOperation.Like, null),
                                  new BusinessObjectSearch.Model.SearchObjectFilter("OCPR.Tel2", BusinessObjectSearch.Model.SearchOperation.Like, null),
                                  new BusinessObjectSearch.Model.SearchObjectFilter("OCPR.Cellolar", BusinessObjectSearch.Model.SearchOperation.Like, null),
                                  new BusinessObjectSearch.Model.SearchObjectFilter("OCRD.Phone1", BusinessObjectSearch.Model.SearchOperation.Like, null),
                                  new BusinessObjectSearch.Model.SearchObjectFilter("OCRD.Phone2", BusinessObjectSearch.Model.SearchOperation.Like, null),
                                  new BusinessObjectSearch.Model.SearchObjectFilter("OCRD.Cellular", BusinessObjectSearch.Model.SearchOperation.Like, null),
                              };


            // Partner and item each add an exact filter when set, on OSCL.customer and
            // OSCL.itemCode; no keywords are used for service calls.
            var filtersOnParentsTable = new List<BusinessObjectSearch.Model.SearchObjectFilter>();

            if (!string.IsNullOrEmpty(this._searchOptions.BusinessPartner))
            {
                filtersOnParentsTable.Add(new BusinessObjectSearch.Model.SearchObjectFilter("OSCL.customer", BusinessObjectSearch.Model.SearchOperation.Equal, this._searchOptions.BusinessPartner));
            }

            if (!string.IsNullOrEmpty(this._searchOptions.Item))
            {
                filtersOnParentsTable.Add(new BusinessObjectSearch.Model.SearchObjectFilter("OSCL.itemCode", BusinessObjectSearch.Model.SearchOperation.Equal, this._searchOptions.Item));
            }

            // Fill UDFs
            filters.AddRange(GetSearchableFieldsFromUdf("OSCL", "OSCL"));

            return new BusinessObjectSearch.Model.SearchObjects(objectType, filtersOnParentsTable, filters, null, false, this._searchOptions.CurrentUserDataOnly, _searchOptions.IncludeClosedAndFrozenData);
        }

        /// <summary>
        /// The get search object from employees.
        /// </summary>
        /// <param name="objectType">
        /// The object type.
        /// </param>
        /// <returns>
        /// The <see cref="BusinessObjectSearch.Model.SearchObjects"/>.
        /// </returns>
        private BusinessObjectSearch.Model.SearchObjects GetSearchObjectFromEmployees(string objectType)
        {
            // Employees get no Equal filters at all, so partner, item and keyword criteria never
            // narrow them. Only the search term, the dates and the two flags passed at the end
            // apply.
            var filtersOnParentsTable = new List<BusinessObjectSearch.Model.SearchObjectFilter>();

            // The first filter is an SQL expression rather than a column. string.Format puts OHEM
            // into all three placeholders, giving OHEM.firstName + ' ' + OHEM.middleName + ' ' +
            // OHEM.lastName, so a term spanning first and last name can match the joined full
            // name.
            var filters = new List<BusinessObjectSearch.Model.SearchObjectFilter>
                              {
                                  new BusinessObjectSearch.Model.SearchObjectFilter(string.Format("{0}.firstName + ' ' + {0}.middleName + ' ' + {0}.lastName", "OHEM"), BusinessObjectSearch.Model.SearchOperation.Like, null),
                                  new BusinessObjectSearch.Model.SearchObjectFilter("OHEM.jobTitle", BusinessObjectSearch.Model.SearchOperation.Like, null),
                                  new BusinessObjectSearch.Model.SearchObjectFilter("OHEM.officeTel", BusinessObjectSearch.Model.SearchOperation.Like, null),
                                  new BusinessObjectSearch.Model.SearchObjectFilter("OHEM.mobile", BusinessObjectSearch.Model.SearchOperation.Like, null),
                                  new BusinessObjectSearch.Model.SearchObjectFilter("OHEM.pager", BusinessObjectSearch.Model.SearchOperation.Like, null),
                                  new BusinessObjectSearch.Model.SearchObjectFilter("OHEM.homeTel", BusinessObjectSearch.Model.SearchOperation.Like, null),
                                  new BusinessObjectSearch.Model.SearchObjectFilter("OHEM.fax", BusinessObjectSearch.Model.SearchOperation.Like, null),
                                  new BusinessObjectSearch.Model.SearchObjectFilter("OHEM.email", BusinessObjectSearch.Model.SearchOperation.Like, null),
                                  new BusinessObjectSearch.Model.SearchObjectFilter("OHEM.workStreet", BusinessObjectSearch.Model.SearchOperation.Like, null),
                                  new BusinessObjectSearch.Model.SearchObjectFilter("OHEM.workBlock", BusinessObjectSearch.Model.SearchOperation.Like, null),
                                  new BusinessObjectSearch.Model.SearchObjectFilter("OHEM.workZip", BusinessObjectSearch.Model.SearchOperation.Like, null),
                                  new BusinessObjectSearch.Model.SearchObjectFilter("OHEM.workCity", BusinessObjectSearch.Model.SearchOperation.Like, null),
                                  new BusinessObjectSearch.Model.SearchObjectFilter("OHEM.workCounty", BusinessObjectSearch.Model.SearchOperation.Like, null),
                                  new BusinessObjectSearch.Model.SearchObjectFilter("OHEM.workState", BusinessObjectSearch.Model.SearchOperation.Like, null),
                                  new BusinessObjectSearch.Model.SearchObjectFilter("OHEM.workCountr", BusinessObjectSearch.Model.SearchOperation.Like, null),
                                  new BusinessObjectSearch.Model.SearchObjectFilter("OHEM.homeStreet", BusinessObjectSearch.Model.SearchOperation.Like, null),
                                  new BusinessObjectSearch.Model.SearchObjectFilter("OHEM.homeBlock", BusinessObjectSearch.Model.SearchOperation.Like, null),
                                  new BusinessObjectSearch.Model.SearchObjectFilter("OHEM.homeZip", BusinessObjectSearch.Model.SearchOperation.Like, null),
                                  new BusinessObjectSearch.Model.SearchObjectFilter("OHEM.homeCity", BusinessObjectSearch.Model.SearchOperation.Like, null),
                                  new BusinessObjectSearch.Model.SearchObjectFilter("OHEM.homeCounty", BusinessObjectSearch.Model.SearchOperation.Like, null),
                                  new BusinessObjectSearch.Model.SearchObjectFilter("OHEM.homeState", BusinessObjectSearch.Model.SearchOperation.Like, null),
                                  new BusinessObjectSearch.Model.SearchObjectFilter("OHEM.homeCountr", BusinessObjectSearch.Model.SearchOperation.Like, null),
                                  new BusinessObjectSearch.Model.SearchObjectFilter("OHEM.govID", BusinessObjectSearch.Model.SearchOperation.Like, null),
                                  new BusinessObjectSearch.Model.SearchObjectFilter("OHEM.remark", BusinessObjectSearch.Model.SearchOperation.Like, null),
                              };

            // Fill UDFs
            filters.AddRange(GetSearchableFieldsFromUdf("OHEM", "OHEM"));

            return new BusinessObjectSearch.Model.SearchObjects(objectType, filtersOnParentsTable, filters, null, false, this._searchOptions.CurrentUserDataOnly, _searchOptions.IncludeClosedAndFrozenData);
        }

        /// <summary>
        /// The get search object from sales opportunity.
        /// </summary>
        /// <param name="objectType">
        /// The object type.
        /// </param>
        /// <returns>
        /// The <see cref="BusinessObjectSearch.Model.SearchObjects"/>.
        /// </returns>
        private BusinessObjectSearch.Model.SearchObjects GetSearchObjectFromSalesOpportunity(string objectType)
        {
            // Besides the opportunity's own columns, the term is compared with the contact name,
            // the sales employee name and two joined employee names. The two-part form is needed
            // because the three-part one puts the middle name in between. For firstName Ann,
            // middleName M and lastName Lee the expressions give "Ann M Lee" and "Ann Lee", and
            // only the second contains the term "Ann Lee".
            var filters = new List<BusinessObjectSearch.Model.SearchObjectFilter>
                              {
                                  new BusinessObjectSearch.Model.SearchObjectFilter("OOPR.Name", BusinessObjectSearch.Model.SearchOperation.Like, null),
                                  new BusinessObjectSearch.Model.SearchObjectFilter("OOPR.CardCode", BusinessObjectSearch.Model.SearchOperation.Like, null),
                                  new BusinessObjectSearch.Model.SearchObjectFilter("OOPR.CardName", BusinessObjectSearch.Model.SearchOperation.Like, null),
                                  new BusinessObjectSearch.Model.SearchObjectFilter("OOPR.Memo", BusinessObjectSearch.Model.SearchOperation.Like, null),
                                  new BusinessObjectSearch.Model.SearchObjectFilter("OCPR.Name", BusinessObjectSearch.Model.SearchOperation.Like, null),
                                  new BusinessObjectSearch.Model.SearchObjectFilter("OSLP.SlpName", BusinessObjectSearch.Model.SearchOperation.Like, null),
                                  new BusinessObjectSearch.Model.SearchObjectFilter("OHEM.firstName+' '+OHEM.middleName+' '+OHEM.lastName", BusinessObjectSearch.Model.SearchOperation.Like, null),
                                  new BusinessObjectSearch.Model.SearchObjectFilter("OHEM.firstName+' '+OHEM.lastName", BusinessObjectSearch.Model.SearchOperation.Like, null),
                              };


            // The partner code narrows on OOPR.CardCode, and each project keyword adds an exact
            // filter on OOPR.ProjectCod.
            var filtersOnParentsTable = new List<BusinessObjectSearch.Model.SearchObjectFilter>();
            if (!string.IsNullOrEmpty(this._searchOptions.BusinessPartner))
            {
                filtersOnParentsTable.Add(new BusinessObjectSearch.Model.SearchObjectFilter("OOPR.CardCode", BusinessObjectSearch.Model.SearchOperation.Equal, this._searchOptions.BusinessPartner));
            }

            foreach (var keyword in this._searchOptions.BusinessPartnerKeywordsFilter)
            {
                string relevantDocumentType;
                var keywordType = KeywordController.GetTypeFromKeyword(Model.RootType.BusinessPartner, keyword.Key, out relevantDocumentType);
                if (keywordType != null)
                {
                    switch (keywordType.Value)
                    {
                        case Model.KeywordType.Project:
                            filtersOnParentsTable.Add(new BusinessObjectSearch.Model.SearchObjectFilter("OOPR.ProjectCod", BusinessObjectSearch.Model.SearchOperation.Equal, keyword.Value));
                            break;
                    }
                }
            }

            // Fill UDFs
            filters.AddRange(GetSearchableFieldsFromUdf("OOPR", "OOPR"));

            return new BusinessObjectSearch.Model.SearchObjects(objectType, filtersOnParentsTable, filters, null, true, this._searchOptions.CurrentUserDataOnly, _searchOptions.IncludeClosedAndFrozenData);
        }

        /// <summary>
        /// The get search object from items.
        /// </summary>
        /// <param name="objectType">
        /// The object type.
        /// </param>
        /// <returns>
        /// The <see cref="BusinessObjectSearch.Model.SearchObjects"/>.
        /// </returns>
        private BusinessObjectSearch.Model.SearchObjects GetSearchObjectFromItems(string objectType)
        {
            // Items are matched on code, name, barcode, foreign name and supplier catalogue
            // number.
            var filters = new List<BusinessObjectSearch.Model.SearchObjectFilter>
                              {
                                  new BusinessObjectSearch.Model.SearchObjectFilter("OITM.ItemCode", BusinessObjectSearch.Model.SearchOperation.Like, null),
                                  new BusinessObjectSearch.Model.SearchObjectFilter("OITM.ItemName", BusinessObjectSearch.Model.SearchOperation.Like, null),
                                  new BusinessObjectSearch.Model.SearchObjectFilter("OITM.CodeBars", BusinessObjectSearch.Model.SearchOperation.Like, null),
                                  new BusinessObjectSearch.Model.SearchObjectFilter("OITM.FrgnName", BusinessObjectSearch.Model.SearchOperation.Like, null),
                                  new BusinessObjectSearch.Model.SearchObjectFilter("OITM.SuppCatNum", BusinessObjectSearch.Model.SearchOperation.Like, null),
                              };


            // The item code narrows on OITM.ItemCode and the partner code on OITM.CardCode. Code 4
            // is searched only when isItemSearch is true, which includes the case where neither
            // criterion is set; with a partner set as well, both filters are added.
            var filtersOnParentsTable = new List<BusinessObjectSearch.Model.SearchObjectFilter>();
            if (!string.IsNullOrEmpty(this._searchOptions.Item))
            {
                filtersOnParentsTable.Add(new BusinessObjectSearch.Model.SearchObjectFilter("OITM.ItemCode", BusinessObjectSearch.Model.SearchOperation.Equal, this._searchOptions.Item));
            }

            if (!string.IsNullOrEmpty(this._searchOptions.BusinessPartner))
            {
                filtersOnParentsTable.Add(new BusinessObjectSearch.Model.SearchObjectFilter("OITM.CardCode", BusinessObjectSearch.Model.SearchOperation.Equal, this._searchOptions.BusinessPartner));
            }


            // Fill UDFs
            filters.AddRange(GetSearchableFieldsFromUdf("OITM", "OITM"));

            return new BusinessObjectSearch.Model.SearchObjects(objectType, filtersOnParentsTable, filters, null, true, this._searchOptions.CurrentUserDataOnly, _searchOptions.IncludeClosedAndFrozenData);
        }

        /// <summary>
        /// The get search object from business partner.
        /// </summary>
        /// <param name="objectType">
        /// The object type.
        /// </param>
        /// <returns>
        /// The <see cref="BusinessObjectSearch.Model.SearchObjects"/>.
        /// </returns>
        private BusinessObjectSearch.Model.SearchObjects GetSearchObjectFromBusinessPartner(string objectType)
        {
            // The term is compared with the partner header columns, the contact person columns
            // from OCPR, the address columns from CRD1 and the sales employee name, so a partner
            // is found through any of its contacts or addresses.
            var filters = new List<BusinessObjectSearch.Model.SearchObjectFilter>
                              {
                                  new BusinessObjectSearch.Model.SearchObjectFilter("OCRD.CardCode", BusinessObjectSearch.Model.SearchOperation.Like, null),
                                  new BusinessObjectSearch.Model.SearchObjectFilter("OCRD.CardName", BusinessObjectSearch.Model.SearchOperation.Like, null),
                                  new BusinessObjectSearch.Model.SearchObjectFilter("OCRD.CardFName", BusinessObjectSearch.Model.SearchOperation.Like, null),
                                  new BusinessObjectSearch.Model.SearchObjectFilter("OCRD.Phone1", BusinessObjectSearch.Model.SearchOperation.Like, null),
                                  new BusinessObjectSearch.Model.SearchObjectFilter("OCRD.Phone2", BusinessObjectSearch.Model.SearchOperation.Like, null),
                                  new BusinessObjectSearch.Model.SearchObjectFilter("OCRD.Cellular", BusinessObjectSearch.Model.SearchOperation.Like, null),
                                  new BusinessObjectSearch.Model.SearchObjectFilter("OCRD.E_Mail", BusinessObjectSearch.Model.SearchOperation.Like, null),
                                  new BusinessObjectSearch.Model.SearchObjectFilter("OCRD.Fax", BusinessObjectSearch.Model.SearchOperation.Like, null),
                                  new BusinessObjectSearch.Model.SearchObjectFilter("OCRD.IntrntSite", BusinessObjectSearch.Model.SearchOperation.Like, null),
                                  new BusinessObjectSearch.Model.SearchObjectFilter("OCRD.LicTradNum", BusinessObjectSearch.Model.SearchOperation.Like, null),
                                  new BusinessObjectSearch.Model.SearchObjectFilter("OCRD.Free_Text", BusinessObjectSearch.Model.SearchOperation.Like, null),
                                  new BusinessObjectSearch.Model.SearchObjectFilter("OCPR.Name", BusinessObjectSearch.Model.SearchOperation.Like, null),
                                  new BusinessObjectSearch.Model.SearchObjectFilter("OCPR.Tel1", BusinessObjectSearch.Model.SearchOperation.Like, null),
                                  new BusinessObjectSearch.Model.SearchObjectFilter("OCPR.Tel2", BusinessObjectSearch.Model.SearchOperation.Like, null),
                                  new BusinessObjectSearch.Model.SearchObjectFilter("OCPR.Cellolar", BusinessObjectSearch.Model.SearchOperation.Like, null),
                                  new BusinessObjectSearch.Model.SearchObjectFilter("OCPR.E_MailL", BusinessObjectSearch.Model.SearchOperation.Like, null),
                                  new BusinessObjectSearch.Model.SearchObjectFilter("OCPR.Fax", BusinessObjectSearch.Model.SearchOperation.Like, null),
                                  new BusinessObjectSearch.Model.SearchObjectFilter("OCPR.Notes1", BusinessObjectSearch.Model.SearchOperation.Like, null),
                                  new BusinessObjectSearch.Model.SearchObjectFilter("OCPR.Notes2", BusinessObjectSearch.Model.SearchOperation.Like, null),
                                  new BusinessObjectSearch.Model.SearchObjectFilter("CRD1.Address", BusinessObjectSearch.Model.SearchOperation.Like, null),
                                  new BusinessObjectSearch.Model.SearchObjectFilter("CRD1.Street", BusinessObjectSearch.Model.SearchOperation.Like, null),
                                  new BusinessObjectSearch.Model.SearchObjectFilter("CRD1.Block", BusinessObjectSearch.Model.SearchOperation.Like, null),
                                  new BusinessObjectSearch.Model.SearchObjectFilter("CRD1.ZipCode", BusinessObjectSearch.Model.SearchOperation.Like, null),
                                  new BusinessObjectSearch.Model.SearchObjectFilter("CRD1.City", BusinessObjectSearch.Model.SearchOperation.Like, null),
                                  new BusinessObjectSearch.Model.SearchObjectFilter("CRD1.County", BusinessObjectSearch.Model.SearchOperation.Like, null),
                                  new BusinessObjectSearch.Model.SearchObjectFilter("CRD1.State", BusinessObjectSearch.Model.SearchOperation.Like, null),
                                  new BusinessObjectSearch.Model.SearchObjectFilter("CRD1.Country", BusinessObjectSearch.Model.SearchOperation.Like, null),
                                  new BusinessObjectSearch.Model.SearchObjectFilter("OSLP.SlpName", BusinessObjectSearch.Model.SearchOperation.Like, null),
                              };


            // The partner code narrows on OCRD.CardCode, and each project keyword on
            // OCRD.ProjectCod.
            var filtersOnParentsTable = new List<BusinessObjectSearch.Model.SearchObjectFilter>();
            if (!string.IsNullOrEmpty(this._searchOptions.BusinessPartner))
            {
                filtersOnParentsTable.Add(new BusinessObjectSearch.Model.SearchObjectFilter("OCRD.CardCode", BusinessObjectSearch.Model.SearchOperation.Equal, this._searchOptions.BusinessPartner));
            }

            foreach (var keyword in this._searchOptions.BusinessPartnerKeywordsFilter)
            {
                string relevantDocumentType;
                var keywordType = KeywordController.GetTypeFromKeyword(Model.RootType.BusinessPartner, keyword.Key, out relevantDocumentType);
                if (keywordType != null)
                {
                    switch (keywordType.Value)
                    {
                        case Model.KeywordType.Project:
                            filtersOnParentsTable.Add(new BusinessObjectSearch.Model.SearchObjectFilter("OCRD.ProjectCod", BusinessObjectSearch.Model.SearchOperation.Equal, keyword.Value));
                            break;
                    }
                }
            }


            // Fill UDFs
            filters.AddRange(GetSearchableFieldsFromUdf("OCRD", "OCRD"));
            // User fields are collected from all three searched tables, not just OCRD, so text
            // UDFs on contacts and addresses are searchable too.
            filters.AddRange(GetSearchableFieldsFromUdf("OCPR", "OCPR"));
            filters.AddRange(GetSearchableFieldsFromUdf("CRD1", "CRD1"));

            return new BusinessObjectSearch.Model.SearchObjects(objectType, filtersOnParentsTable, filters, null, true, this._searchOptions.CurrentUserDataOnly, _searchOptions.IncludeClosedAndFrozenData);
        }

        /// <summary>
        /// The get search object from sales and purchase documents.
        /// </summary>
        /// <param name="objectType">
        /// The object type.
        /// </param>
        /// <param name="table">
        /// The table.
        /// </param>
        /// <returns>
        /// The <see cref="BusinessObjectSearch.Model.SearchObjects"/>.
        /// </returns>
        private BusinessObjectSearch.Model.SearchObjects GetSearchObjectFromSalesAndPurchaseDocuments(string objectType, string table)
        {
            // Table names are derived from the suffix the switch passes. For "INV" the header is
            // OINV, the lines INV1 and the expenses INV10. Each name then serves as the alias
            // prefix of its columns.
            var tableHeader = "O" + table;
            var tableDetail = table + "1";
            var tableDetailExpenses = table + "10";

            // Header Like filters come first, followed by contact, project, sales employee and two
            // joined employee-name expressions. As in the sales opportunity builder, the two name
            // forms match both with and without the middle name.
            var filters = new[]
                              {
                                  new BusinessObjectSearch.Model.SearchObjectFilter(tableHeader + ".DocNum", BusinessObjectSearch.Model.SearchOperation.Like, null), 
                                  new BusinessObjectSearch.Model.SearchObjectFilter(tableHeader + ".CardCode", BusinessObjectSearch.Model.SearchOperation.Like, null), 
                                  new BusinessObjectSearch.Model.SearchObjectFilter(tableHeader + ".CardName", BusinessObjectSearch.Model.SearchOperation.Like, null), 
                                  new BusinessObjectSearch.Model.SearchObjectFilter(tableHeader + ".PaymentRef", BusinessObjectSearch.Model.SearchOperation.Like, null), 
                                  new BusinessObjectSearch.Model.SearchObjectFilter(tableHeader + ".NumAtCard", BusinessObjectSearch.Model.SearchOperation.Like, null), 
                                  new BusinessObjectSearch.Model.SearchObjectFilter(tableHeader + ".Comments", BusinessObjectSearch.Model.SearchOperation.Like, null),
                                  new BusinessObjectSearch.Model.SearchObjectFilter(tableHeader + ".Address", BusinessObjectSearch.Model.SearchOperation.Like, null),
                                  new BusinessObjectSearch.Model.SearchObjectFilter(tableHeader + ".Address2", BusinessObjectSearch.Model.SearchOperation.Like, null),
                                  new BusinessObjectSearch.Model.SearchObjectFilter(tableHeader + ".JrnlMemo", BusinessObjectSearch.Model.SearchOperation.Like, null),
                                  new BusinessObjectSearch.Model.SearchObjectFilter(tableHeader + ".TrackNo", BusinessObjectSearch.Model.SearchOperation.Like, null), 
                                  new BusinessObjectSearch.Model.SearchObjectFilter("OCPR.Name", BusinessObjectSearch.Model.SearchOperation.Like, null),
                                  new BusinessObjectSearch.Model.SearchObjectFilter("OPRJ.PrjName", BusinessObjectSearch.Model.SearchOperation.Like, null),
                                  new BusinessObjectSearch.Model.SearchObjectFilter("OSLP.SlpName", BusinessObjectSearch.Model.SearchOperation.Like, null),
                                  new BusinessObjectSearch.Model.SearchObjectFilter("OHEM.firstName + ' ' + OHEM.middleName + ' ' + OHEM.lastName", BusinessObjectSearch.Model.SearchOperation.Like, null),
                                  new BusinessObjectSearch.Model.SearchObjectFilter("OHEM.firstName + ' ' + OHEM.lastName", BusinessObjectSearch.Model.SearchOperation.Like, null),
                              };

            // The Like list is built in this order: header columns, header user fields, line
            // columns, profit center name, line project name, expense line text, then line user
            // fields. Whatever the variable name suggests, this list is passed as the Like
            // filters, while the Equal filters live in filtersOnParentsTable.
            var parentsTableFilters = new List<BusinessObjectSearch.Model.SearchObjectFilter>();
            parentsTableFilters.AddRange(filters);
            // Fill UDFs
            parentsTableFilters.AddRange(GetSearchableFieldsFromUdf(tableHeader, tableHeader));
            // Line columns use the detail alias, for INV reading INV1.ItemCode, INV1.Dscription
            // and so on, so text held on document lines is searched as well as text on the header.
            parentsTableFilters.Add(new BusinessObjectSearch.Model.SearchObjectFilter(tableDetail + ".ItemCode", BusinessObjectSearch.Model.SearchOperation.Like, null));
            parentsTableFilters.Add(new BusinessObjectSearch.Model.SearchObjectFilter(tableDetail + ".Dscription", BusinessObjectSearch.Model.SearchOperation.Like, null));
            parentsTableFilters.Add(new BusinessObjectSearch.Model.SearchObjectFilter(tableDetail + ".SubCatNum", BusinessObjectSearch.Model.SearchOperation.Like, null));
            parentsTableFilters.Add(new BusinessObjectSearch.Model.SearchObjectFilter(tableDetail + ".CodeBars", BusinessObjectSearch.Model.SearchOperation.Like, null));
            parentsTableFilters.Add(new BusinessObjectSearch.Model.SearchObjectFilter(tableDetail + ".VendorNum", BusinessObjectSearch.Model.SearchOperation.Like, null));
            parentsTableFilters.Add(new BusinessObjectSearch.Model.SearchObjectFilter(tableDetail + ".SerialNum", BusinessObjectSearch.Model.SearchOperation.Like, null));
            parentsTableFilters.Add(new BusinessObjectSearch.Model.SearchObjectFilter(tableDetail + ".FreeTxt", BusinessObjectSearch.Model.SearchOperation.Like, null));

            // The profit center name, the line project name and the expense line text widen the
            // term match to data linked from lines and expenses.
            parentsTableFilters.Add(new BusinessObjectSearch.Model.SearchObjectFilter("OOCR.OcrName", BusinessObjectSearch.Model.SearchOperation.Like, null));
            parentsTableFilters.Add(new BusinessObjectSearch.Model.SearchObjectFilter("OPRJ_LINE.PrjName", BusinessObjectSearch.Model.SearchOperation.Like, null));
            parentsTableFilters.Add(new BusinessObjectSearch.Model.SearchObjectFilter(tableDetailExpenses + ".LineText", BusinessObjectSearch.Model.SearchOperation.Like, null));
            parentsTableFilters.AddRange(GetSearchableFieldsFromUdf(tableDetail, tableDetail));


            var filtersOnParentsTable = new List<BusinessObjectSearch.Model.SearchObjectFilter>();
            // Raw SQL conditions collected here are handed to SearchObjects as the fourth
            // argument; this is the only builder that passes a non-null list there.
            var sqlAdditionList = new List<string>();
            // The partner code narrows on the header CardCode, while the item code narrows on the
            // line ItemCode.
            if (!string.IsNullOrEmpty(this._searchOptions.BusinessPartner))
            {
                filtersOnParentsTable.Add(new BusinessObjectSearch.Model.SearchObjectFilter(tableHeader + ".CardCode", BusinessObjectSearch.Model.SearchOperation.Equal, this._searchOptions.BusinessPartner));
            }

            if (!string.IsNullOrEmpty(this._searchOptions.Item))
            {
                filtersOnParentsTable.Add(new BusinessObjectSearch.Model.SearchObjectFilter(tableDetail + ".ItemCode", BusinessObjectSearch.Model.SearchOperation.Equal, this._searchOptions.Item));
            }

            // Business partner keywords narrow documents in three ways. A project keyword becomes
            // a raw SQL condition rather than a filter, because it must match when the project
            // sits on the header or on a line, which a single-column Equal filter cannot express.
            // A profit center keyword matches the line OcrCode exactly.
            foreach (var keyword in this._searchOptions.BusinessPartnerKeywordsFilter)
            {
                string relevantDocumentType;
                var keywordType = KeywordController.GetTypeFromKeyword(Model.RootType.BusinessPartner, keyword.Key, out relevantDocumentType);
                if (keywordType != null)
                {
                    switch (keywordType.Value)
                    {
                        case Model.KeywordType.Project:
                            // A null keyword value becomes an empty project code, and each
                            // apostrophe is doubled as SQL string literals require, so the value
                            // stays inside its quotes. Example for OINV with project P'1:
                            // (OINV.Project = 'P''1' OR INV1.Project = 'P''1').
                            var project = (keyword.Value ?? string.Empty).Replace("'", "''");
                            sqlAdditionList.Add("(" + tableHeader + ".Project = '" + project + "' OR " + tableDetail + ".Project = '" + project + "')");
                            break;
                        case Model.KeywordType.ProfitCenter:
                            filtersOnParentsTable.Add(new BusinessObjectSearch.Model.SearchObjectFilter(tableDetail + ".OcrCode", BusinessObjectSearch.Model.SearchOperation.Equal, keyword.Value));
                            break;
                        case Model.KeywordType.Document:
                            // A Document keyword names one document type. For the type it names,
                            // it adds DocNum equal to the keyword value. For every other type it
                            // still adds a DocNum filter, but compares with int.MinValue as text,
                            // so those types only let through a document whose number equals that
                            // value.
                            filtersOnParentsTable.Add(relevantDocumentType == objectType
                                                          ? new BusinessObjectSearch.Model.SearchObjectFilter(tableHeader + ".DocNum", BusinessObjectSearch.Model.SearchOperation.Equal, keyword.Value)
                                                          : new BusinessObjectSearch.Model.SearchObjectFilter(tableHeader + ".DocNum", BusinessObjectSearch.Model.SearchOperation.Equal, int.MinValue.ToString()));
                            break;
                    }
                }
            }

            // Item keywords follow the same Document rule and use the same line OcrCode filter for
            // profit centers. Their Project keyword, however, compares only the line Project
            // column, without the header alternative used for partner keywords.
            foreach (var keyword in this._searchOptions.ItemKeywordsFilter)
            {
                string relevantDocumentType;
                var keywordType = KeywordController.GetTypeFromKeyword(Model.RootType.Items, keyword.Key, out relevantDocumentType);
                if (keywordType != null)
                {
                    switch (keywordType.Value)
                    {
                        case Model.KeywordType.ProfitCenter:
                            filtersOnParentsTable.Add(new BusinessObjectSearch.Model.SearchObjectFilter(tableDetail + ".OcrCode", BusinessObjectSearch.Model.SearchOperation.Equal, keyword.Value));
                            break;
                        case Model.KeywordType.Project:
                            filtersOnParentsTable.Add(new BusinessObjectSearch.Model.SearchObjectFilter(tableDetail + ".Project", BusinessObjectSearch.Model.SearchOperation.Equal, keyword.Value));
                            break;
                        case Model.KeywordType.Document:
                            filtersOnParentsTable.Add(relevantDocumentType == objectType
                                                          ? new BusinessObjectSearch.Model.SearchObjectFilter(tableHeader + ".DocNum", BusinessObjectSearch.Model.SearchOperation.Equal, keyword.Value)
                                                          : new BusinessObjectSearch.Model.SearchObjectFilter(tableHeader + ".DocNum", BusinessObjectSearch.Model.SearchOperation.Equal, int.MinValue.ToString()));
                            break;
                    }
                }
            }


            // All three lists go into one SearchObjects. When both keyword loops add filters on
            // the same column, such as OcrCode, each one stays a separate Equal filter.
            return new BusinessObjectSearch.Model.SearchObjects(objectType, filtersOnParentsTable, parentsTableFilters, sqlAdditionList, true, this._searchOptions.CurrentUserDataOnly, this._searchOptions.IncludeClosedAndFrozenData);
        }


        /// <summary>
        /// The business object search controller notify.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void BusinessObjectSearchControllerNotify(object sender, NotifyEventArgs e)
        {
            // Forwards events from the inner search controller and keeps that controller as the
            // sender instead of substituting this instance; with no subscriber the event is
            // dropped.
            if (this.Notify != null)
            {
                this.Notify(sender, e);
            }
        }


        /// <summary>
        /// The get file search results.
        /// </summary>
        /// <returns>
        /// The <see cref="IEnumerable{T}"/>.
        /// </returns>
        private IEnumerable<Model.SearchResult> GetFileSearchResults()
        {
            // File results come from one root only, chosen by SearchType. A business partner
            // search reads the partner root folder with the partner code, and an item search reads
            // the items root folder with the item code. Any other SearchType throws
            // ArgumentOutOfRangeException, which ends the whole Search call before the database
            // part runs.
            var results = new List<Model.SearchResult>();

            // The folder configuration is read here on every file search rather than kept in a
            // field of this class.
            var folderConfiguration = FolderConfigurationController.GetConfiguration();

            switch (this._searchOptions.SearchType)
            {
                case Model.RootType.BusinessPartner:
                    // Candidates are narrowed in a fixed order: category folder, search term,
                    // date, keywords. The string filters need only the path, while the date filter
                    // creates a FileInfo per file, so by the time dates are checked the category
                    // and term have already shrunk the array.
                    var filesFromBusinessPartner = FileHandler.GetFiles(folderConfiguration.BpRootFolder, this._searchOptions.BusinessPartner);
                    FilterByCategory(ref filesFromBusinessPartner, this._searchOptions.CategoryFolderBusinessPartner);
                    FilterBySearchTerm(ref filesFromBusinessPartner);
                    FilterByDate(ref filesFromBusinessPartner);
                    FilterbyKeywords(ref filesFromBusinessPartner, this._searchOptions.BusinessPartnerKeywordsFilter);
                    results.AddRange(filesFromBusinessPartner.Select(CreateSearchResultFromFile));
                    break;
                case Model.RootType.Items:
                    // The item branch runs the same chain, using the item category folder and the
                    // item keyword list.
                    var filesFromItem = FileHandler.GetFiles(folderConfiguration.ItemsRootFolder, this._searchOptions.Item);
                    FilterByCategory(ref filesFromItem, this._searchOptions.CategoryFolderItem);
                    FilterBySearchTerm(ref filesFromItem);
                    FilterByDate(ref filesFromItem);
                    FilterbyKeywords(ref filesFromItem, this._searchOptions.ItemKeywordsFilter);
                    results.AddRange(filesFromItem.Select(CreateSearchResultFromFile));
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            return results;
        }

        /// <summary>
        /// Filter by category.
        /// </summary>
        /// <param name="files">The files to filter.</param>
        /// <param name="categoryFolder">The category folder to find in the file path.</param>
        private static void FilterByCategory(ref string[] files, string categoryFolder)
        {
            // A null or empty category leaves the array unchanged. Otherwise a file stays when its
            // directory path contains the category text, compared case-insensitively as a
            // substring of the whole directory path, so category "inv" keeps
            // C:\Docs\C001\Invoices\a.pdf. Paths whose directory name is null are dropped.
            if (!string.IsNullOrEmpty(categoryFolder))
            {
                files = (from path in files let directoryName = Path.GetDirectoryName(path) where directoryName != null && directoryName.ToUpperInvariant().Contains(categoryFolder.ToUpperInvariant()) select path).ToArray();
            }
        }

        /// <summary>
        /// Filter search results with search criteria (= files containing search term).
        /// </summary>
        /// <param name="files">The files to filter.</param>
        private void FilterBySearchTerm(ref string[] files)
        {
            // The term is tested against the whole path, not only the file name, after both are
            // upper-cased with the invariant culture. An empty term keeps every file, since every
            // string contains the empty string, and a null term throws.
            files = (from file in files where file.ToUpperInvariant().Contains(this._searchOptions.SearchTerm.ToUpperInvariant()) select file).ToArray();
        }

        /// <summary>
        /// Create SearchResult object from a file.
        /// </summary>
        /// <param name="file">The file to create a SearchResult object from.</param>
        /// <returns>Returns SearchResult object.</returns>
        private static Model.SearchResult CreateSearchResultFromFile(string file)
        {
            // The display name is cut at the first underscore, keeps the extension, and gets the
            // name of its folder appended. Example: C:\Docs\C001\Invoices\C001_PRJ_A.pdf gives
            // underscorePos 4, and C001_PRJ_A.Remove(4) leaves C001. Adding .pdf and then " -
            // Invoices" makes the result C001.pdf - Invoices.
            var fileName = Path.GetFileName(file);
            var fileNameWithoutExtension = Path.GetFileNameWithoutExtension(file);

            if (fileName != null)
            {
                // Search if it has a '_' and remove text after.
                var underscorePos = fileName.IndexOf('_');
                if (underscorePos != -1 && fileNameWithoutExtension != null)
                {
                    // Keep BPCODE
                    fileName = fileNameWithoutExtension.Remove(underscorePos) + Path.GetExtension(file);
                }
            }

            // Append the category folder the document resides in
            var directoryName = Path.GetDirectoryName(file);
            if (directoryName != null)
            {
                // The folder label is the text after the last backslash of the directory. When
                // there is no backslash, LastIndexOf returns -1, the start becomes 0 and the whole
                // directory name is used.
                var categoryFolder = directoryName.Substring(directoryName.LastIndexOf("\\") + 1);
                fileName = fileName + " - " + categoryFolder;
            }

            // FileInfo supplies the creation time, reduced to its date part. The path fills both
            // the details and path positions, the object key stays empty, and FILE as object type
            // sets file hits apart from database records.
            var fileInfo = new FileInfo(file);
            return new Model.SearchResult(FileObjectType, fileName, file, fileInfo.CreationTime.Date, file, string.Empty);
        }

        /// <summary>
        /// The filterby keywords.
        /// </summary>
        /// <param name="files">
        /// The files.
        /// </param>
        /// <param name="keywordsToMatch">
        /// The keywords to match.
        /// </param>
        private static void FilterbyKeywords(ref string[] files, ICollection<KeyValuePair<string, string>> keywordsToMatch)
        {
            // Keywords combine with AND: a path stays only if it contains KEY_VALUE for every
            // pair, with underscores in the value turned into hyphens and both sides upper-cased.
            // Example: the pair (Prj, A_1) looks for PRJ_A-1 anywhere in the path. An empty
            // collection leaves the array unchanged, and a null value in any pair throws.
            if (keywordsToMatch.Count > 0)
            {
                var searchResults = new List<string>();

                foreach (var filePath in files)
                {
                    var match = true;
                    // The inner loop does not stop at the first mismatch, but since match only
                    // ever goes from true to false the outcome is the same.
                    foreach (var keyValuePair in keywordsToMatch)
                    {
                        if (!filePath.ToUpperInvariant().Contains(keyValuePair.Key.ToUpperInvariant() + "_" + keyValuePair.Value.Replace('_', '-').ToUpperInvariant()))
                        {
                            match = false;
                        }
                    }

                    if (match)
                    {
                        searchResults.Add(filePath);
                    }
                }

                // The filtered array replaces the caller's variable through ref; the array passed
                // in is not changed.
                files = searchResults.ToArray();
            }
        }

        /// <summary>
        /// The filterby date.
        /// </summary>
        /// <param name="files">
        /// The files.
        /// </param>
        private void FilterByDate(ref string[] files)
        {
            // Date filtering runs only when at least one bound differs from DateTime.MinValue.
            // The lower bound is then applied as given and the upper bound only when it is set,
            // on the date part of the creation time, inclusive at both ends.
            if (this._searchOptions.FromDate != DateTime.MinValue || this._searchOptions.ToDate != DateTime.MinValue)
            {
                var searchResults = new List<string>();

                foreach (var filePath in files)
                {
                    // Creation time is read from the file system once for each path still in the
                    // array.
                    var fileInfo = new FileInfo(filePath);
                    if (fileInfo.CreationTime.Date >= this._searchOptions.FromDate)
                    {
                        if (this._searchOptions.ToDate == DateTime.MinValue || fileInfo.CreationTime.Date <= this._searchOptions.ToDate)
                        {
                            searchResults.Add(filePath);
                        }
                    }
                }

                files = searchResults.ToArray();
            }
        }

        /// <summary>
        /// The get searchable fields from udf.
        /// </summary>
        /// <param name="table">
        /// The table.
        /// </param>
        /// <param name="tablePrefix">
        /// The table prefix.
        /// </param>
        /// <returns>
        /// The <see cref="IEnumerable{T}"/>.
        /// </returns>
        private static IEnumerable<BusinessObjectSearch.Model.SearchObjectFilter> GetSearchableFieldsFromUdf(string table, string tablePrefix)
        {
            // Reads the user-defined fields of the table and keeps only the four text-like UDF
            // types, so fields of any other type never get a Like filter. Each kept field becomes
            // a Like filter on prefix.U_alias; table OCRD with alias Region yields OCRD.U_Region.
            // Every caller passes the same string as table and prefix.
            return SBO.Businesslogic.UdfHelper.GetUdfsFromTable(table)
                .Where(udf => udf.UdfType == SBO.Businesslogic.UdfType.Text || udf.UdfType == SBO.Businesslogic.UdfType.LongText || udf.UdfType == SBO.Businesslogic.UdfType.ShortText || udf.UdfType == SBO.Businesslogic.UdfType.Memo)
                .Select(udf => new BusinessObjectSearch.Model.SearchObjectFilter(tablePrefix + ".U_" + udf.Alias, BusinessObjectSearch.Model.SearchOperation.Like, null)).ToList();
        }

        /// <summary>
        /// The get activity attachments.
        /// </summary>
        /// <returns>
        /// The <see cref="IEnumerable{T}"/>.
        /// </returns>
        private IEnumerable<Model.SearchResult> GetActivityAttachments()
        {
            // Attachments for the partner code are filtered by term, then by date, and become FILE
            // results that carry their path. Unlike folder files, they get no category or keyword
            // filter.
            var results = new List<Model.SearchResult>();

            var activityAttachments = ActivityAttachmentController.GetAttachments(this._searchOptions.BusinessPartner);
            this.FilterAttachmentBySearchTerm(ref activityAttachments);
            this.FilterAttachmentByDate(ref activityAttachments);

            results.AddRange(activityAttachments.Select(CreateSearchResultFromActivityAttachment));

            return results;
        }

        /// <summary>
        /// The filter attachment by date.
        /// </summary>
        /// <param name="activityAttachments">
        /// The activity attachments.
        /// </param>
        private void FilterAttachmentByDate(ref List<Model.ActivityAttachment> activityAttachments)
        {
            // Uses the same bounds rule as FilterByDate, but compares AttachmentDate as stored,
            // without taking its date part, and Where builds a new list rather than changing the
            // old one.
            if (this._searchOptions.FromDate != DateTime.MinValue || this._searchOptions.ToDate != DateTime.MinValue)
            {
                activityAttachments = activityAttachments.Where(a => a.AttachmentDate >= this._searchOptions.FromDate && (this._searchOptions.ToDate == DateTime.MinValue || a.AttachmentDate <= this._searchOptions.ToDate)).ToList();
            }
        }

        /// <summary>
        /// Filter search results with search criteria (= files containing search term).
        /// </summary>
        /// <param name="activityAttachments">The activity attachments to filter.</param>
        private void FilterAttachmentBySearchTerm(ref List<Model.ActivityAttachment> activityAttachments)
        {
            // Only the attachment file name is tested, whereas folder files are tested on their
            // full path. The comparison is case-insensitive, and an empty term keeps every
            // attachment.
            activityAttachments = activityAttachments.Where(a => a.Filename.ToUpperInvariant().Contains(this._searchOptions.SearchTerm.ToUpperInvariant())).ToList();
        }


        /// <summary>
        /// Create SearchResult object from a file.
        /// </summary>
        /// <param name="activityAttachment">The file to create a SearchResult object from.</param>
        /// <returns>Returns SearchResult object.</returns>
        private static Model.SearchResult CreateSearchResultFromActivityAttachment(Model.ActivityAttachment activityAttachment)
        {
            // The attachment file name is used unchanged as the display name, with no underscore
            // trimming or folder suffix, and its path fills both the details and path positions.
            return new Model.SearchResult(FileObjectType, activityAttachment.Filename, activityAttachment.Path, activityAttachment.AttachmentDate, activityAttachment.Path, string.Empty);
        }

        #endregion
    }
}
