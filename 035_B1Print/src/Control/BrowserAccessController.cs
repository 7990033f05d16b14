/*
 * Under browser access every report event becomes print preview; otherwise the given event is
 * returned unchanged.
 */
using B1Print.Model;
using SBO.QuariFen;

namespace B1Print.Control
{
	internal static class BrowserAccessController
	{
		internal static ReportEvent GetCorrectedReportEventForBrowserMode(ReportEvent currentReportEvent)
		{
			if (!Addon.IsBrowserAccess())
			{
				return currentReportEvent;
			}

			return ReportEvent.PrintPreviewButton;
		}
	}
}
