/*
 * Looks up the numbering series defined for A/R invoices by asking the series service for a
 * DocumentTypeParams object and setting its Document to the invoice object type code, as text.
 */
using SAPbobsCOM;

namespace RecurringInvoices.Controller
{
	internal static partial class DocumentSeriesController
	{
		internal static ISeriesCollection GetInvoiceSeriesCollection()
		{
			return GetSeriesService().GetDocumentSeries(GetInvoiceDocumentTypeParams());
		}

		private static DocumentTypeParams GetInvoiceDocumentTypeParams()
		{
			DocumentTypeParams docTypeParam = (DocumentTypeParams)GetSeriesService().GetDataInterface(SeriesServiceDataInterfaces.ssdiDocumentTypeParams);
			docTypeParam.Document = ((int)BoObjectTypes.oInvoices).ToString();
			return docTypeParam;
		}
	}
}
