namespace SBO.QuariFen.Model
{
	/// <summary>
	/// All is 0 so that it can act as the "any source" value in filters.
	/// </summary>
	public enum ErrorSource
	{
		All = 0,
		Unknown,
		Startup,
		EventItem,
		EventMenu,
		EventFormData,
		EventRightClick,
		EventReportData,
		EventPrint,
		EventStatusBar,
		EventProgressBar,
		EventApplication,
		EventExternal,
		EventWidget,
		// Sources the parts name: the add-on itself, the client (SAP), its UI, its business logic.
		Addon,
		AddonGeneral = Addon,
		Internal = Addon,
		Self = Addon,
		Sap,
		B1Core = Sap,
		Gui,
		BusinessLogic
	}
}
