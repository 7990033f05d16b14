namespace Elderix.Plugin
{
    using SAPbobsCOM;
    using SAPbouiCOM;

    /// <summary>
    /// Plugin interface used in main addon
    /// </summary>
    public interface IPlugin
    {
        /// <summary>
        /// The company instance for metadata operations
        /// </summary>
        SAPbobsCOM.Company SboCompany { get; set; }

        /// <summary>
        /// The application instance
        /// </summary>
        Application SboApplication { get; set; }

        /// <summary>
        /// The event filter instance
        /// </summary>
        AddonEventFilter EventFilter { get; }

        /// <summary>
        /// Indicates if the plugin should be license checked
        /// </summary>
        bool LicenseCheck { get; set; }

        /// <summary>
        /// The plugin product identifier
        /// </summary>
        string ProductIdentifier { get; set; }

        /// <summary>
        /// The absolute path to the plugin dll
        /// </summary>
        string PluginPath { get; set; }

        /// <summary>
        /// Called when the license check is done
        /// </summary>
        /// <param name="valid">Indicates if the plugin is valid</param>
        void PostLicenseCheck(bool valid);

        /// <summary>
        /// Called when a right click is performed
        /// </summary>
        /// <param name="eventInfo">The event data</param>
        /// <param name="bubbleEvent">A flag to indicate bubble event</param>
        void RightClickEvent(ref ContextMenuInfo eventInfo, out bool bubbleEvent);

        /// <summary>
        /// Called just before the data is sent to report
        /// </summary>
        /// <param name="eventInfo">The event data</param>
        /// <param name="bubbleEvent">A flag to indicate bubble event</param>
        void ReportDataEvent(ref ReportDataInfo eventInfo, out bool bubbleEvent);

        /// <summary>
        /// Called just before print
        /// </summary>
        /// <param name="eventInfo">The event data</param>
        /// <param name="bubbleEvent">A flag to indicate bubble event</param>
        void PrintEvent(ref PrintEventInfo eventInfo, out bool bubbleEvent);

        /// <summary>
        /// Called when a form data event is performed
        /// </summary>
        /// <param name="businessObjectInfo">The event data</param>
        /// <param name="bubbleEvent">A flag to indicate bubble event</param>
        void FormDataEvent(ref BusinessObjectInfo businessObjectInfo, out bool bubbleEvent);

        /// <summary>
        /// Called when a menu click is performed
        /// </summary>
        /// <param name="pVal">The event data</param>
        /// <param name="bubbleEvent">A flag to indicate bubble event</param>
        void MenuEvent(ref MenuEvent pVal, out bool bubbleEvent);

        /// <summary>
        /// Called when an item event is performed
        /// </summary>
        /// <param name="formUid">The form id</param>
        /// <param name="pVal">The event data</param>
        /// <param name="bubbleEvent">A flag to indicate bubble event</param>
        void ItemEvent(string formUid, ref ItemEvent pVal, out bool bubbleEvent);

        /// <summary>
        /// Called when a progressbar is shown
        /// </summary>
        /// <param name="pVal">The event data</param>
        /// <param name="bubbleEvent">A flag to indicate bubble event</param>
        void ProgressBarEvent(ref ProgressBarEvent pVal, out bool bubbleEvent);

        /// <summary>
        /// Called when a statusbar message is sent
        /// </summary>
        /// <param name="text">The statusbar text</param>
        /// <param name="messageType">The message type</param>
        void StatusBarEvent(string text, BoStatusBarMessageType messageType);

        /// <summary>
        /// Called when the custom data should be setup
        /// </summary>
        void SetupData();

        /// <summary>
        /// Called when the fields should be setup
        /// </summary>
        /// <param name="metadataChanges">Indicates that metadata have been changed</param>
        void SetupFields(ref bool metadataChanges);

        /// <summary>
        /// Called when the UDO's should be setup
        /// </summary>
        /// <param name="metadataChanges">Indicates that metadata have been changed</param>
        void SetupUDO(ref bool metadataChanges);

        /// <summary>
        /// Called when the language should be setup
        /// </summary>
        void SetupLanguage();

        /// <summary>
        /// Called when the menu items should be setup
        /// </summary>
        void SetupMenuItems();

        /// <summary>
        /// Called when the tables should be setup
        /// </summary>
        /// <param name="metadataChanges">Indicates that metadata have been changed</param>
        void SetupTables(ref bool metadataChanges);

        /// <summary>
        /// Called when the keys should be setup
        /// </summary>
        /// <param name="metadataChanges">Indicates that metadata have been changed</param>
        void SetupKeys(ref bool metadataChanges);

        /// <summary>
        /// Called when the plugins menu item should be removed
        /// </summary>
        void RemoveMenuItems();

        /// <summary>
        /// Called to setup the plugin event filters
        /// </summary>
        AddonEventFilter SetupEventFilter();

        /// <summary>
        /// Called when the user permissions should be setup
        /// </summary>
        void SetupUserPermissionTree();

        /// <summary>
        /// Called shutting down the addon
        /// </summary>
        /// <param name="fullShutdown">Hard shutdown of the addon is required. The Application and DB connection will be terminated.</param>
        void EventShutdown(bool fullShutdown);
    }
}
