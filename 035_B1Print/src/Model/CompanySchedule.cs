/*
 * Describes a named, possibly inactive schedule that links a mass delivery, a report configuration
 * and a report event, together with a full set of document and business partner filters. The
 * filter fields largely match those of ExecuteMassDeliveryParams: already handled or printed, open
 * only, exclude canceled, a posting date range, an internal number range, and BP range, group and
 * property settings. Every value is set once through the constructor.
 */
using System;

namespace B1Print.Model
{
    public class CompanySchedule
    {
        public string Name { get; private set; }
        public string MassDelivery { get; private set; }
        public string ReportConfiguration { get; private set; }
        public ReportEvent ReportEvent { get; private set; }
        public string ConfigurationId { get; private set; }
        public bool Active { get; private set; }
        public bool IncludeDocumentsAlreadyHandled { get; private set; }
        public bool IncludeDocumentsAlreadyPrinted { get; private set; }
        public bool OpenOnly { get; private set; }
        /// <summary>
        /// ExcludeCanceled is the only property here with a public setter, so it is the only one
        /// that can change after construction.
        /// </summary>
        public bool ExcludeCanceled { get; set; }
        public DateTime PostingdateFrom { get; private set; }
        public DateTime PostingdateTo { get; private set; }
        /// <summary>
        /// The internal number range is stored as given, with no ordering check. Zero or reversed
        /// bounds pass through unchanged.
        /// </summary>
        public int InternalNumberFrom { get; private set; }
        public int InternalNumberTo { get; private set; }
        public string BpFrom { get; private set; }
        public string BpTo { get; private set; }
        /// <summary>
        /// BpGroup is nullable and is null when the caller supplies no group.
        /// </summary>
        public int? BpGroup { get; private set; }
        /// <summary>
        /// BpProperties, BpPropertiesIgnore and BpPropertiesAndOr are kept exactly as passed.
        /// Nothing here parses the properties string.
        /// </summary>
        public string BpProperties { get; private set; }
        public bool BpPropertiesIgnore { get; private set; }
        public string BpPropertiesAndOr { get; private set; }
        public bool BpIncludeBpsWithZeroBalance { get; private set; }
         
        /// <summary>
        /// Copies all 21 arguments with no validation or substitution. Unlike
        /// AccountBalanceRunOptions, a DateTime.MinValue posting date stays MinValue here.
        /// </summary>
        public CompanySchedule(string name, string massDelivery, string reportConfiguration, ReportEvent reportEvent, string configurationId,  bool active, bool includeDocumentsAlreadyHandled, bool includeDocumentsAlreadyPrinted, bool openOnly, bool excludeCanceled, DateTime postingdateFrom, DateTime postingdateTo, int internalNumberFrom, int internalNumberTo, string bpFrom, string bpTo, int? bpGroup, string bpProperties, bool bpPropertiesIgnore, string bpPropertiesAndOr, bool bpIncludeBpsWithZeroBalance)
        {
            Name = name;
            MassDelivery = massDelivery;
            ReportConfiguration = reportConfiguration;
            ReportEvent = reportEvent;
            ConfigurationId = configurationId;
            Active = active;
            IncludeDocumentsAlreadyHandled = includeDocumentsAlreadyHandled;
            IncludeDocumentsAlreadyPrinted = includeDocumentsAlreadyPrinted;
            OpenOnly = openOnly;
            ExcludeCanceled = excludeCanceled;
            PostingdateFrom = postingdateFrom;
            PostingdateTo = postingdateTo;
            InternalNumberFrom = internalNumberFrom;
            InternalNumberTo = internalNumberTo;
            BpFrom = bpFrom;
            BpTo = bpTo;
            BpGroup = bpGroup;
            BpProperties = bpProperties;
            BpPropertiesIgnore = bpPropertiesIgnore;
            BpPropertiesAndOr = bpPropertiesAndOr;
            BpIncludeBpsWithZeroBalance = bpIncludeBpsWithZeroBalance;
        }
    }
}
