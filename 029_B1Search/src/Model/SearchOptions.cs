/*
 * Describes which areas a search covers, with one flag per area. It also holds the date range,
 * whether closed data and only the user's own data are included, and the list of custom search
 * codes. GetDefaultSearchOptions builds the standard set, and GetNumberOfActiveSearchOptions
 * counts the enabled area flags. Code inside the assembly can change most area flags after
 * construction. The date range, the two data filters and the custom list are fixed by the
 * constructor.
 */
namespace B1Search.Model
{
    using System;
    using System.Collections.Generic;

    public class SearchOptions
    {
        public SearchOptions(bool activities, bool serviceCalls, bool serviceContract, bool customerEquipmentCard, bool salesOpportunities, 
                                    bool outgoingPayments, bool apDocuments, bool arDocuments, bool apDocumentLines, 
                                    bool arDocumentLines, bool production, bool incomingPayments, bool employees, 
                                    bool items, bool businessPartners, bool alsoClosedData, bool onlyMyData, DateRange dateRange, List<string> customSearchCodes)
        {
            // dateRange is the only argument that is checked; customSearchCodes may be null and is
            // stored as given.
            if (dateRange == null) throw new ArgumentNullException("dateRange");

            Activities = activities;
            ServiceCalls = serviceCalls;
            ServiceContract = serviceContract;
            CustomerEquipmentCard = customerEquipmentCard;
            SalesOpportunities = salesOpportunities;
            OutgoingPayments = outgoingPayments;
            ApDocuments = apDocuments;
            ArDocuments = arDocuments;
            ApDocumentLines = apDocumentLines;
            ArDocumentLines = arDocumentLines;
            Production = production;
            IncomingPayments = incomingPayments;
            Employees = employees;
            Items = items;
            BusinessPartners = businessPartners;
            DateRange = dateRange;
            AlsoClosedData = alsoClosedData;
            OnlyMyData = onlyMyData;
            CustomSearches = customSearchCodes;
        }

        public bool Activities { get; internal set; }
        public bool ServiceCalls { get; internal set; }
        public bool ServiceContract { get; internal set; }
		/// <summary>
		/// The only area flag with a public setter, so code outside the assembly can change it.
		/// </summary>
		public bool CustomerEquipmentCard { get; set; }
        public bool SalesOpportunities { get; internal set; }
        public bool OutgoingPayments { get; internal set; }
        public bool ApDocuments { get; internal set; }
        public bool ArDocuments { get; internal set; }
        public bool Production { get; internal set; }
        public bool IncomingPayments { get; internal set; }
        public bool Employees { get; internal set; }
        public bool Items { get; internal set; }
        public bool BusinessPartners { get; internal set; }
        /// <summary>
        /// Only code inside the assembly can read the date range.
        /// </summary>
        internal DateRange DateRange { get; private set; }
        public bool AlsoClosedData { get; private set; }
        public bool OnlyMyData { get; private set; }
        public bool ArDocumentLines { get; internal set; }
        public bool ApDocumentLines { get; internal set; }
        public List<string> CustomSearches { get; private set; }

        public static SearchOptions GetDefaultSearchOptions()
        {
            // The default enables every area except AP and AR document lines. It leaves closed
            // data out, does not restrict results to the user's own data, uses the full DateRange
            // and starts with an empty custom search list.
            return new SearchOptions(true, true, true, true, true, true, true, true, false, false, true, true, true, true, true, false, false, new DateRange(), new List<string>());
        }

        /// <summary>
        /// Counts thirteen area flags. The two document-line flags, the data filters and the custom
        /// searches are not counted. With the defaults all thirteen counted flags are true, so the
        /// result is 13; turning off Items and Employees gives 11.
        /// </summary>
        public int GetNumberOfActiveSearchOptions()
        {
            int activeSearches = 0;

            if (Activities)
            {
                activeSearches++;
            }
            if (BusinessPartners)
            {
                activeSearches++;
            }
            if (Items)
            {
                activeSearches++;
            }
            if (SalesOpportunities)
            {
                activeSearches++;
            }
            if (IncomingPayments)
            {
                activeSearches++;
            }
            if (OutgoingPayments)
            {
                activeSearches++;
            }
            if (Production)
            {
                activeSearches++;
            }
            if (ServiceCalls)
            {
                activeSearches++;
            }
            if (ServiceContract)
            {
                activeSearches++;
            }
            if (CustomerEquipmentCard)
            {
                activeSearches++;
            }
            if (Employees)
            {
                activeSearches++;
            }
            if (ArDocuments)
            {
                activeSearches++;
            }
            if (ApDocuments)
            {
                activeSearches++;
            }

            return activeSearches;
        }
    }
}
