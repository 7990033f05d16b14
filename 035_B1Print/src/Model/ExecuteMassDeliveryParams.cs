/*
 * Bundles the inputs of one mass delivery run: the report event and configuration, preview flags,
 * a selected document, and document and business partner filters. These filters largely match the
 * fields of CompanySchedule. Only the first thirteen constructor arguments are required.
 */
using System;

namespace B1Print.Model
{
    public class ExecuteMassDeliveryParams
    {
        /// <summary>
        /// The BP filter arguments are optional and default to null or false, so callers filtering
        /// only by documents can omit them. Dates are stored as given, with no DateTime.MinValue
        /// substitution.
        /// </summary>
        public ExecuteMassDeliveryParams(ReportEvent reportEvent, ReportConfiguration reportConfiguration, bool openPreviewForm, bool previewOnly, string selectedDocument, bool includDocumentAlreadyHandled, bool includeDocumentsAlreadyPrinted, int internalNumberFrom, int internalNumberTo, bool openDocumentsOnly, bool excludeCanceled, DateTime fromDate, DateTime toDate, string bpFrom = null, string bpTo = null, int? bpGroup = null, string bpProperties = null, bool bpPropertiesIgnore = false, string bpPropertiesAndOr = null, bool bpIncludeBpsWithZeroBalance = false)
        {
            ReportEvent = reportEvent;
            ReportConfiguration = reportConfiguration; 
            OpenPreviewForm = openPreviewForm;
            PreviewOnly = previewOnly;
            SelectedDocument = selectedDocument;
            IncludDocumentAlreadyHandled = includDocumentAlreadyHandled;
            IncludeDocumentsAlreadyPrinted = includeDocumentsAlreadyPrinted;
            InternalNumberFrom = internalNumberFrom;
            InternalNumberTo = internalNumberTo;
            OpenDocumentsOnly = openDocumentsOnly;
            ExcludeCanceled = excludeCanceled;
            FromDate = fromDate;
            ToDate = toDate;
            BpFrom = bpFrom;
            BpTo = bpTo;
            BpGroup = bpGroup;
            BpProperties = bpProperties;
            BpPropertiesIgnore = bpPropertiesIgnore;
            BpPropertiesAndOr = bpPropertiesAndOr;
            BpIncludeBpsWithZeroBalance = bpIncludeBpsWithZeroBalance;
        }
        
        public ReportEvent ReportEvent { get; private set; }
        /// <summary>
        /// ReportConfiguration, ExcludeCanceled and BpIncludeBpsWithZeroBalance have public setters
        /// and can be changed after construction. All other properties are fixed.
        /// </summary>
        public ReportConfiguration ReportConfiguration { get; set; }
        public bool OpenPreviewForm { get; private set; }
        public bool PreviewOnly { get; private set; }
        public string SelectedDocument { get; private set; }
        public bool IncludDocumentAlreadyHandled { get; private set; }
        public bool IncludeDocumentsAlreadyPrinted { get; private set; }
        public int InternalNumberFrom { get; private set; }
        public int InternalNumberTo { get; private set; }
        public bool OpenDocumentsOnly { get; private set; }
        public bool ExcludeCanceled { get; set; }
        /// <summary>
        /// FromDate and ToDate form the run's single date range.
        /// </summary>
        public DateTime FromDate { get; private set; }
        public DateTime ToDate { get; private set; }
        public string BpFrom { get; private set; }
        public string BpTo { get; private set; }
        /// <summary>
        /// BpGroup is null when no group is passed.
        /// </summary>
        public int? BpGroup { get; private set; }
        public string BpProperties { get; private set; }
        public bool BpPropertiesIgnore { get; private set; }
        public string BpPropertiesAndOr { get; private set; }
        public bool BpIncludeBpsWithZeroBalance { get; set; }
    }
}
