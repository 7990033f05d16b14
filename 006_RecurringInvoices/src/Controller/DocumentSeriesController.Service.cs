/*
 * Fetches the numbering-series service from the company service of the DI connection on each call
 * and casts it to SeriesService.
 */
using SAPbobsCOM;

namespace RecurringInvoices.Controller
{
	internal static partial class DocumentSeriesController
	{
		/// <summary>
		/// The company's numbering-series service.
		/// </summary>
		private static SeriesService GetSeriesService()
		{
			return (SeriesService)SBO.DI.Connection.SboCompany.GetCompanyService().GetBusinessService(ServiceTypes.SeriesService);
		}
	}
}
