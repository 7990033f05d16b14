/*
 * Bundles report options into one read-only object: the constructor copies its nineteen arguments
 * into properties with private setters and checks none of them.
 */
namespace RecurringInvoices.Model
{
    public class ListReportParameters
    {
        public bool Details { get; private set; }
        /// <summary>
        /// Any int is kept; nothing limits it to a day of the month, so 0 or 40 pass through
        /// unchanged.
        /// </summary>
        public int InvoiceDay { get; private set; }
        /// <summary>
        /// Filled from the sortByInvoiceDate parameter despite the name difference.
        /// </summary>
        public bool SortByInvoiceDay { get; private set; }
        /// <summary>
        /// One flag per month, January through December; all twelve can be false, and nothing here
        /// rejects that.
        /// </summary>
        public bool IncludeJan { get; private set; }
        public bool IncludeFeb { get; private set; }
        public bool IncludeMar { get; private set; }
        public bool IncludeApr { get; private set; }
        public bool IncludeMay { get; private set; }
        public bool IncludeJun { get; private set; }
        public bool IncludeJul { get; private set; }
        public bool IncludeAug { get; private set; }
        public bool IncludeSep { get; private set; }
        public bool IncludeOct { get; private set; }
        public bool IncludeNov { get; private set; }
        public bool IncludeDec { get; private set; }
        /// <summary>
        /// Active and inactive are independent flags, so both true, both false or one of each are
        /// all stored as given.
        /// </summary>
        public bool IncludeActive { get; private set; }
        public bool IncludeInactive { get; private set; }
        /// <summary>
        /// The customer range bounds are plain strings with no order or null check; FromCustomer
        /// may be greater than ToCustomer.
        /// </summary>
        public string FromCustomer { get; private set; }
        public string ToCustomer { get; private set; }

        public ListReportParameters(bool details, int invoiceDay, bool sortByInvoiceDate,
                                    bool includeJan, bool includeFeb, bool includeMar,
                                    bool includeApr, bool includeMay, bool includeJun,
                                    bool includeJul, bool includeAug, bool includeSep,
                                    bool includeOct, bool includeNov, bool includeDec,
                                    bool includeActive, bool includeInactive,
                                    string fromCustomer, string toCustomer)
        {
            Details = details;
            InvoiceDay = invoiceDay;
            SortByInvoiceDay = sortByInvoiceDate;
            IncludeJan = includeJan;
            IncludeFeb = includeFeb;
            IncludeMar = includeMar;
            IncludeApr = includeApr;
            IncludeMay = includeMay;
            IncludeJun = includeJun;
            IncludeJul = includeJul;
            IncludeAug = includeAug;
            IncludeSep = includeSep;
            IncludeOct = includeOct;
            IncludeNov = includeNov;
            IncludeDec = includeDec;
            IncludeActive = includeActive;
            IncludeInactive = includeInactive;
            FromCustomer = fromCustomer;
            ToCustomer = toCustomer;
        }
    }
}
