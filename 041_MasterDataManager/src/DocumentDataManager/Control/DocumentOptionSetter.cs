/*
 * Applies a settings object to an SAP Business One document in one pass. The constructor splits
 * the settings into header, content, logistics, accounting, UDF and advanced parts and gives each
 * part to its own setter. SetData then runs those setters on the same Documents object in a fixed
 * order. Each grouped setter writes a field only when its setting asks for a change, so options
 * left unset keep the document's current values.
 */
using System.Globalization;
using MasterDataManager.DocumentDataManager.Model;
using MasterDataManager.SharedMasterData.Control;

namespace MasterDataManager.DocumentDataManager.Control
    {
    public class DocumentOptionSetter
        {
        private readonly DocumentOptionSetterHeader _header;
        private readonly DocumentOptionSetterContent _content;
        private readonly DocumentOptionSetterLogistics _logistics;
        private readonly DocumentOptionSetterAccounting _accounting;
        private readonly DocumentOptionSetterUdf _udfs;
        private readonly SetterAdvanced _advanced;

        /// <summary>
        /// The settings object must be non-null, because each of its parts is read here; the
        /// sub-setters keep references to those parts rather than copies of single values.
        /// </summary>
        public DocumentOptionSetter(DocumentManagerSettings settings)
            {
            _header = new DocumentOptionSetterHeader(settings.Header);
            _content = new DocumentOptionSetterContent(settings.Content);
            _logistics = new DocumentOptionSetterLogistics(settings.Logistics);
            _accounting = new DocumentOptionSetterAccounting(settings.Accounting);
            _udfs = new DocumentOptionSetterUdf(settings.Udfs);
            _advanced = new SetterAdvanced(settings.Advanced);
            }

        internal void SetData(SAPbobsCOM.Documents doc)
            {
            _header.SetDueDate(doc);
            _header.SetDocumentDate(doc);
            _header.SetPostingDate(doc);
            _header.SetSalesEmployee(doc);
            _header.SetDiscount(doc);
            _header.SetComment(doc);

            _content.SetSummaryType(doc);

            _logistics.AllowPartialDelivery(doc);
            _logistics.Approved(doc);    
            _logistics.BpChannelContact(doc);
            _logistics.BpChannelName(doc);
            _logistics.PickAndPackRemark(doc);
            _logistics.SetPrintPickingList(doc);
            _logistics.ShippingType(doc);
            _logistics.TrackpingNumber(doc);

            _accounting.BpProject(doc);
            _accounting.CancelationDate(doc);
            _accounting.FederalTaxId(doc);
            _accounting.Indicator(doc);
            _accounting.PaymentMethod(doc);
            _accounting.PaymentTerms(doc);
            _accounting.RequiredDate(doc);

            // Runs after the grouped setters and gets the IDocuments interface type together with
            // DocEntry formatted with the invariant culture, so the number carries no
            // culture-specific grouping or digits.
            _advanced.SetAdvanced(doc, typeof(SAPbobsCOM.IDocuments), doc.DocEntry.ToString(CultureInfo.InvariantCulture));

            // User fields are set last: their PROPERTY: values read document properties by
            // reflection, so they see the values the setters above have just written.
            _udfs.SetUdfs(doc);
            }
        }
    }
