namespace Elderix.Plugin
{
    using SAPbobsCOM;
    using SAPbouiCOM;

    /// <summary>
    /// Base class for plugin components
    /// </summary>
    public abstract class PluginAdapter : IPlugin
    {
        #region Fields and Properties ////////////////////////////////////////////////////

        /// <summary>
        /// Gets or sets the main company instance.
        /// </summary>
        /// <value>
        /// The SBO company.
        /// </value>
        public SAPbobsCOM.Company SboCompany { get; set; }

        /// <summary>
        /// Gets or sets the SBO application.
        /// </summary>
        /// <value>
        /// The SBO application.
        /// </value>
        public Application SboApplication { get; set; }

        /// <summary>
        /// Gets the event filter.
        /// </summary>
        /// <value>
        /// The event filter.
        /// </value>
        public AddonEventFilter EventFilter { get; protected set; }

        /// <summary>
        /// Gets or sets the product identifier.
        /// </summary>
        /// <value>
        /// The product identifier.
        /// </value>
        public string ProductIdentifier { get; set; }

        /// <summary>
        /// Gets or sets the plugin path.
        /// </summary>
        /// <value>
        /// The plugin path.
        /// </value>
        public string PluginPath { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether uses a license check.
        /// </summary>
        /// <value>
        /// A value indicating whether uses a license check.
        /// </value>
        public bool LicenseCheck { get; set; }

        #endregion Fields and Properties /////////////////////////////////////////////////

        /// <summary>
        /// Initializes a new instance of the <see cref="PluginAdapter"/> class.
        /// </summary>
        protected PluginAdapter()
        {
            // The filter starts empty. The base class never calls SetupEventFilter, and
            // EventFilter has a protected setter, so a derived class or its host must fill or
            // replace it.
            EventFilter = new AddonEventFilter();
        }

        /// <summary>
        /// Posts the check of the license.
        /// </summary>
        /// <param name="valid">if set to <c>true</c> [valid].</param>
        public virtual void PostLicenseCheck(bool valid)
        {
        }

        /// <summary>
        /// Handles the form data event.
        /// </summary>
        /// <param name="businessObjectInfo">The business object info.</param>
        /// <param name="bubbleEvent">Indicates if the event should bubble up to SAP.</param>
        public virtual void FormDataEvent(ref BusinessObjectInfo businessObjectInfo, out bool bubbleEvent)
        {
            // Every default handler sets bubbleEvent to true, so a plugin that does not override a
            // handler never blocks the host's normal processing of that event.
            bubbleEvent = true;
        }

        /// <summary>
        /// Handles the progress bar event.
        /// </summary>
        /// <param name="pVal">A COM struct that contain information about the item event.</param>
        /// <param name="bubbleEvent">Indicates if the event should bubble up to SAP.</param>
        public virtual void ProgressBarEvent(ref ProgressBarEvent pVal, out bool bubbleEvent)
        {
            // Progress bar events reach this handler only when the filter's CatchProgressbarEvent
            // is set, if the host honours the flag.
            bubbleEvent = true;
        }

        /// <summary>
        /// Handles the status bar event.
        /// </summary>
        /// <param name="text">The text shown on the SAP statusbar.</param>
        /// <param name="messageType">Type of the message.</param>
        public virtual void StatusBarEvent(string text, BoStatusBarMessageType messageType)
        {
        }

        /// <summary>
        /// Allows the setup of custom data like Company UDO and UDT, Defaults etc.
        /// </summary>
        public virtual void SetupData()
        {
        }

        /// <summary>
        /// Allows the setup of custom fields
        /// </summary>
        /// <param name="metadataChanges">The flag to indicate whether metadata have been added/removed</param>
        public virtual void SetupFields(ref bool metadataChanges)
        {
        }

        /// <summary>
        /// Allows the setup of custom UDO's
        /// </summary>
        /// <param name="metadataChanges">The flag to indicate whether metadata have been added/removed</param>
        public virtual void SetupUDO(ref bool metadataChanges)
        {
        }

        /// <summary>
        /// Allows the setup of custom language files
        /// </summary>
        public virtual void SetupLanguage()
        {
        }

        /// <summary>
        /// Allows the setup of custom menu items
        /// </summary>
        public virtual void SetupMenuItems()
        {
        }

        /// <summary>
        /// Allows the setup of custom tables
        /// </summary>
        /// <param name="metadataChanges">The flag to indicate whether metadata have been added/removed</param>
        public virtual void SetupTables(ref bool metadataChanges)
        {
        }

        /// <summary>
        /// Allows the setup of custom keys
        /// </summary>
        /// <param name="metadataChanges">The flag to indicate whether metadata have been added/removed</param>
        public virtual void SetupKeys(ref bool metadataChanges)
        {
        }

        /// <summary>
        /// Allows remove of custom menu items
        /// </summary>
        public virtual void RemoveMenuItems()
        {
        }

        /// <summary>
        /// Allows the setup of custom User Permission Tree.
        /// </summary>
        public virtual void SetupUserPermissionTree()
        {
        }

        /// <summary>
        /// Handles the item event.
        /// </summary>
        /// <param name="formUid">The form unique identifier.</param>
        /// <param name="pVal">A COM struct that contain information about the item event.</param>
        /// <param name="bubbleEvent">Indicates if the event should bubble up to SAP.</param>
        public virtual void ItemEvent(string formUid, ref ItemEvent pVal, out bool bubbleEvent)
        {
            // Override this and set bubbleEvent to false to stop the host from processing the item
            // event further.
            bubbleEvent = true;
        }

        /// <summary>
        /// Handles the menu event.
        /// </summary>
        /// <param name="pVal">A COM struct that contain information about the menu event.</param>
        /// <param name="bubbleEvent">Indicates if the event should bubble up to SAP.</param>
        public virtual void MenuEvent(ref MenuEvent pVal, out bool bubbleEvent)
        {
            bubbleEvent = true;
        }

        /// <summary>
        /// Handles the print event.
        /// </summary>
        /// <param name="eventInfo">A COM struct that contain information about the print event.</param>
        /// <param name="bubbleEvent">Indicates if the event should bubble up to SAP.</param>
        public virtual void PrintEvent(ref PrintEventInfo eventInfo, out bool bubbleEvent)
        {
            bubbleEvent = true;
        }

        /// <summary>
        /// Handles the report data event.
        /// </summary>
        /// <param name="eventInfo">A COM struct that contain information about the report data event.</param>
        /// <param name="bubbleEvent">Indicates if the event should bubble up to SAP.</param>
        public virtual void ReportDataEvent(ref ReportDataInfo eventInfo, out bool bubbleEvent)
        {
            bubbleEvent = true;
        }

        /// <summary>
        /// Handles the right click event.
        /// </summary>
        /// <param name="eventInfo">A COM struct that contain information about the right click event.</param>
        /// <param name="bubbleEvent">Indicates if the event should bubble up to SAP.</param>
        public virtual void RightClickEvent(ref ContextMenuInfo eventInfo, out bool bubbleEvent)
        {
            bubbleEvent = true;
        }

        /// <summary>
        /// Event shutdown.
        /// </summary>
        /// <param name="fullShutdown">if set to <c>true</c> [full shutdown].</param>
        public virtual void EventShutdown(bool fullShutdown)
        {
        }

        /// <summary>
        /// Event filter setup
        /// </summary>
        public abstract AddonEventFilter SetupEventFilter();
    }
}
