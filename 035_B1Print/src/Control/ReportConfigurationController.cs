/*
 * Keeps an in-memory copy of the active report configurations and their lines, and inserts new
 * configurations through the user object document. GetConfigurations loads lazily through
 * GetFromDatabase. GetFromDatabase first reloads categories, types, report actions and Crystal
 * report definitions, then reads the active headers, and finally AddLineData resolves each line's
 * codes against those lookups. An unknown type code raises NotifyConfigurationProblems and falls
 * back to a placeholder type, while unknown definition or action codes become null. The button
 * checks read only the cached copy, so they reflect the database as of the last load or refresh.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using B1Print.Model;
using SBO.DataAccess;
using SBO.DI;
using SBO.Logging;

namespace B1Print.Control
{
    /// <summary> Controller class for the report configuration UDO </summary>
    public static class ReportConfigurationController
    {
        /// <summary>
        /// Null until the first GetConfigurations or RefreshCachedConfigurations call; each reload
        /// then replaces it as a whole rather than editing it in place.
        /// </summary>
        private static ReportConfigurationCollection _cachedConfigurations;
        /// <summary>
        /// Rebuilt on every GetFromDatabase call and used to resolve header type codes.
        /// </summary>
        private static Dictionary<string, ReportConfigurationType> _configurationTypes;
        private static Dictionary<string, ReportConfigurationCategory> _configurationCategories;

        /// <summary> Creates the ReportConfiguration when it does not exist yet and refreshes the cache </summary>
        public static void AddReportConfigurationToUdo(ReportConfiguration reportConfiguration)
        {
            B1UserObjectDocument b1Doc = new B1UserObjectDocument("BOY_85_REPORTCONFIG");
            // Only inserts, so an existing DocEntry is left as it is; booleans are stored as "Y"
            // or "N".
            if (!b1Doc.ExistRecord(reportConfiguration.DocEntry))
            {
                b1Doc["U_BOY_ACTIVE"].ValueAsString = reportConfiguration.Active ? "Y" : "N";
                // Category and type are read from the configuration's Type, so Type and its
                // Category must be non-null.
                b1Doc["U_BOY_CATEGORY"].ValueAsString = reportConfiguration.Type.Category.Code;
                b1Doc["U_BOY_DEFAULT"].ValueAsString = reportConfiguration.Default ? "Y" : "N";
                b1Doc["U_BOY_DESC"].ValueAsString = reportConfiguration.Description;
                b1Doc["U_BOY_TYPE"].ValueAsString = reportConfiguration.Type.Code;
                b1Doc["U_BOY_SHOW"].ValueAsString = reportConfiguration.ShowOnRightClick ? "Y" : "N";

                B1UserObjectLineCollection lines = b1Doc.Childs["BOY_85_REP_CONFIGL"].Lines;
                foreach (ReportConfigurationLine line in reportConfiguration.Lines)
                {
                    B1UserObjectLine newLine = lines.Add();
                    // Every line needs a CrystalReportDefinition. Action columns are written only
                    // when an action is present and otherwise keep their default.
                    newLine["U_BOY_CRYSTAL"].ValueAsString = line.CrystalReportDefinition.Code;
                    if (line.AddAction != null) newLine["U_BOY_ADD"].ValueAsString = line.AddAction.Code;
                    if (line.DocumentPrintingAction != null) newLine["U_BOY_DOCPRINT"].ValueAsString = line.DocumentPrintingAction.Code;
                    if (line.EmailAction != null) newLine["U_BOY_EMAIL"].ValueAsString = line.EmailAction.Code;
                    if (line.PdfAction != null) newLine["U_BOY_PDF"].ValueAsString = line.PdfAction.Code;
                    if (line.PreviewAction != null) newLine["U_BOY_PREVIEW"].ValueAsString = line.PreviewAction.Code;
                    if (line.PrintAction != null) newLine["U_BOY_PRINT"].ValueAsString = line.PrintAction.Code;
                }
                b1Doc.Add();
            }
            // Runs even when nothing was inserted, and reloads everything from the database.
            RefreshCachedConfigurations();
        }

        /// <summary> Creates the ReportConfiguration when it does not exist yet (specific for making a wizard thats easier to understand) </summary>
        public static void AddReportConfigurationToUdoWizard(int docEntry, bool active, bool @default, bool showOnRightClick, string description, string category, string type, IEnumerable<ReportConfigurationWizardLine> lines)
        {
            B1UserObjectDocument b1Doc = new B1UserObjectDocument("BOY_85_REPORTCONFIG");
            // Same write path as AddReportConfigurationToUdo, but it takes raw codes instead of
            // model objects. It does not refresh the cache, so GetConfigurations keeps returning
            // earlier data until RefreshCachedConfigurations is called.
            if (!b1Doc.ExistRecord(docEntry))
            {
                b1Doc["U_BOY_ACTIVE"].ValueAsString = active ? "Y" : "N";
                b1Doc["U_BOY_CATEGORY"].ValueAsString = category;
                b1Doc["U_BOY_DEFAULT"].ValueAsString = @default ? "Y" : "N";
                b1Doc["U_BOY_DESC"].ValueAsString = description;
                b1Doc["U_BOY_TYPE"].ValueAsString = type;
                b1Doc["U_BOY_SHOW"].ValueAsString = showOnRightClick ? "Y" : "N";

                B1UserObjectLineCollection ulines = b1Doc.Childs["BOY_85_REP_CONFIGL"].Lines;
                foreach (ReportConfigurationWizardLine line in lines)
                {
                    B1UserObjectLine newLine = ulines.Add();
                    // Codes are written as given, with no check that the definition or actions
                    // exist; unknown codes later resolve to null in AddLineData.
                    newLine["U_BOY_CRYSTAL"].ValueAsString = line.CrystalReportDefinition;
                    if (line.AddAction != null) newLine["U_BOY_ADD"].ValueAsString = line.AddAction;
                    if (line.DocumentPrintingAction != null) newLine["U_BOY_DOCPRINT"].ValueAsString = line.DocumentPrintingAction;
                    if (line.EmailAction != null) newLine["U_BOY_EMAIL"].ValueAsString = line.EmailAction;
                    if (line.PdfAction != null) newLine["U_BOY_PDF"].ValueAsString = line.PdfAction;
                    if (line.PreviewAction != null) newLine["U_BOY_PREVIEW"].ValueAsString = line.PreviewAction;
                    if (line.PrintAction != null) newLine["U_BOY_PRINT"].ValueAsString = line.PrintAction;
                }
                b1Doc.Add();
            }
        }

        /// <summary> Get all the active Report Configurations from the database </summary>
        /// <returns> ReportConfigurationCollection </returns>
        private static ReportConfigurationCollection GetFromDatabase()
        {
            var result = new ReportConfigurationCollection();
            // Categories load first because GetConfigurationTypes needs them to build the types.
            _configurationCategories = CategoryAndTypeController.GetConfigurationCategories();
            _configurationTypes = CategoryAndTypeController.GetConfigurationTypes(_configurationCategories);
            // These two properties are set here as a side effect and then used by AddLineData.
            // They stay null until the first load.
            ReportActions = ReportActionController.GetReportActions();
            CrystalReportDefinitions = CrystalReportDefinitionController.GetCrystalReportDefinitions();
     
            StringBuilder query = new StringBuilder();
            query.AppendFormat("SELECT ");
            query.AppendFormat("DocEntry, ");
            query.AppendFormat("U_{0}, ", "BOY_TYPE");
            query.AppendFormat("U_{0}, ", "BOY_DESC");
            query.AppendFormat("U_{0}, ", "BOY_DEFAULT");
            query.AppendFormat("U_{0}, ", "BOY_ACTIVE");
            query.AppendFormat("U_{0} ", "BOY_SHOW");
            query.AppendFormat("FROM [@{0}] ", "BOY_85_REP_CONFIG");
            // Only active headers are read, so inactive configurations never reach the cache.
            query.AppendFormat("WHERE U_{0}='Y' ", "BOY_ACTIVE");
            // Rows arrive sorted by description.
            query.AppendFormat("ORDER BY U_{0} ", "BOY_DESC");

            var reportConfigurationReader = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(query.ToString());
            try
            {
                foreach (var reportConfigurationRow in reportConfigurationReader.Rows)
                {
                    int docEntry = reportConfigurationRow.GetValueAsInteger("DocEntry");
                    string type = reportConfigurationRow.GetValueAsString("U_BOY_TYPE");
                    string description = reportConfigurationRow.GetValueAsString("U_BOY_DESC");
                    bool isDefault = reportConfigurationRow.GetValueAsString("U_BOY_DEFAULT") == "Y";
                    bool isActive = reportConfigurationRow.GetValueAsString("U_BOY_ACTIVE") == "Y";
                    bool showOnRightClick = reportConfigurationRow.GetValueAsString("U_BOY_SHOW") == "Y";

                    ReportConfigurationType reportConfigurationType;
                    // A type code missing from the lookup does not stop the load. Subscribers to
                    // NotifyConfigurationProblems get an error message, and the configuration gets
                    // a placeholder type.
                    if (!_configurationTypes.ContainsKey(type))
                    {
                        CreateNotification(string.Format("Configurationtype with code: {0} was not found for report-configuration {1}. Please correct this", type, docEntry), NotificationType.Error);
                        reportConfigurationType = GetDummyConfigurationType();
                    }
                    else
                    {
                        reportConfigurationType = _configurationTypes[type];
                    }
                    // Lines start as null and are set later in AddLineData.
                    result.Add(docEntry, new ReportConfiguration(docEntry, reportConfigurationType, description, null, isDefault, isActive, showOnRightClick));
                }
            }
            finally
            {
                reportConfigurationReader.Close();
            }

            // Passes the definitions and actions loaded above, so every line resolves against the
            // same snapshot.
            AddLineData(result, CrystalReportDefinitions, ReportActions);

            return result;
        }

        /// <summary>
        /// A placeholder with category "Dummy" lets a configuration with an unknown type still load
        /// instead of failing the whole load. Its category code is not "CUSTOM", so
        /// GetCustomReportConfigurations skips it.
        /// </summary>
        private static ReportConfigurationType GetDummyConfigurationType()
        {
            return new ReportConfigurationType("-999", new ReportConfigurationCategory("-999", "Dummy"), "-999", "Dummy", false);
        }

        /// <summary> Get all the report definition lines from the database and store them in a <see cref="ReportConfiguration"/> </summary>
        /// <param name="result"> <see cref="ReportConfigurationCollection"/> without the lines </param>
        private static void AddLineData(IDictionary<int, ReportConfiguration> result, IDictionary<string, CrystalReportDefinition> crystalReportDefinitions, IDictionary<string, ReportAction> reportActions)
        {
            // The lines of all configurations are read in one query, including lines of inactive
            // headers. Those lines are dropped later because their DocEntry is not a key in
            // result.
            List<ReportConfigurationLine> allLines = new List<ReportConfigurationLine>();

            StringBuilder query = new StringBuilder();
            query.AppendFormat("SELECT ");
            query.AppendFormat("DocEntry, ");
            query.AppendFormat("U_{0}, ", "BOY_CRYSTAL");
            query.AppendFormat("U_{0}, ", "BOY_PRINT");
            query.AppendFormat("U_{0}, ", "BOY_PREVIEW");
            query.AppendFormat("U_{0}, ", "BOY_EMAIL");
            query.AppendFormat("U_{0}, ", "BOY_ADD");
            query.AppendFormat("U_{0}, ", "BOY_PDF");
            query.AppendFormat("U_{0}, ", "BOY_WORD");
            query.AppendFormat("U_{0}, ", "BOY_EXCEL");
            query.AppendFormat("U_{0}, ", "BOY_DOCPRINT");
            query.AppendFormat("U_{0}, ", "BOY_SMS");
            query.AppendFormat("U_{0} ", "BOY_FAX");
            query.AppendFormat("FROM [@{0}] ", "BOY_85_REP_CONFIGL");

            var reportConfigurationReader = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(query.ToString());
            try
            {
                foreach (var reportConfigurationRow in reportConfigurationReader.Rows)
                {
                    int docEntry = reportConfigurationRow.GetValueAsInteger("DocEntry");
                    string crystalReportDefinition = reportConfigurationRow.GetValueAsString("U_BOY_CRYSTAL");
                    string print = reportConfigurationRow.GetValueAsString("U_BOY_PRINT");
                    string preview = reportConfigurationRow.GetValueAsString("U_BOY_PREVIEW");
                    string email = reportConfigurationRow.GetValueAsString("U_BOY_EMAIL");
                    string add = reportConfigurationRow.GetValueAsString("U_BOY_ADD");
                    string pdf = reportConfigurationRow.GetValueAsString("U_BOY_PDF");
                    string word = reportConfigurationRow.GetValueAsString("U_BOY_WORD");
                    string excel = reportConfigurationRow.GetValueAsString("U_BOY_EXCEL");
                    string sms = reportConfigurationRow.GetValueAsString("U_BOY_SMS");
                    string fax = reportConfigurationRow.GetValueAsString("U_BOY_FAX");
                    string documentPrinting = reportConfigurationRow.GetValueAsString("U_BOY_DOCPRINT");

                    // The action arguments are passed in the order print, preview, email, add,
                    // pdf, word, excel, document printing, sms, fax, which is not the SELECT
                    // column order. Keep this order aligned with the constructor when editing.
                    allLines.Add(new ReportConfigurationLine(docEntry, GetCrystalReportDefinitionFromCode(crystalReportDefinitions, crystalReportDefinition), GetReportActionFromCode(reportActions, print), GetReportActionFromCode(reportActions, preview), GetReportActionFromCode(reportActions, email), GetReportActionFromCode(reportActions, add), GetReportActionFromCode(reportActions, pdf), GetReportActionFromCode(reportActions, word), GetReportActionFromCode(reportActions, excel), GetReportActionFromCode(reportActions, documentPrinting), GetReportActionFromCode(reportActions, sms), GetReportActionFromCode(reportActions, fax)));
                }
            }
            finally
            {
                reportConfigurationReader.Close();
            }

            // Each loaded configuration gets its matching lines as a list, empty when it has none.
            // For example, lines with DocEntry 3, 3 and 8 give configuration 3 two lines and
            // configuration 8 one line.
            foreach (KeyValuePair<int, ReportConfiguration> keyValuePair in result)
            {
                int key = keyValuePair.Key;
                if(result.ContainsKey(key))
                    result[key].Lines =
                        allLines.Where(x => x.DocEntry == key).ToList();
            }
        }

        internal static Dictionary<string, CrystalReportDefinition> CrystalReportDefinitions { get; private set; }
        internal static Dictionary<string, ReportAction> ReportActions { get; private set; }

        private static CrystalReportDefinition GetCrystalReportDefinitionFromCode(IDictionary<string, CrystalReportDefinition> crystalReportDefinitions, string crystalDefinitionCode)
        {
            // Returns null for an empty or unknown code. The dictionary from
            // GetCrystalReportDefinitions uses the default comparer, so this lookup is
            // case-sensitive, unlike the parameter matching there.
            if (!string.IsNullOrEmpty(crystalDefinitionCode) && crystalReportDefinitions.ContainsKey(crystalDefinitionCode))
                return crystalReportDefinitions[crystalDefinitionCode];
            return null;
        }

        /// <summary> Return the <see cref="ReportAction"/> for a certain code </summary>
        private static ReportAction GetReportActionFromCode(IDictionary<string, ReportAction> reportActions, string  code)
        {
            // An empty or unknown code yields null, which HasConfigurations reads as the action
            // not being configured.
            if (!string.IsNullOrEmpty(code) && reportActions.ContainsKey(code))
                return reportActions[code];
            return null;
        }

        /// <summary> All the active configurations </summary>
        public static ReportConfigurationCollection GetConfigurations()
        {
            // The first call hits the database; later calls return the same collection until a
            // refresh.
            if(_cachedConfigurations == null)
            {
                _cachedConfigurations = GetFromDatabase();
            }
            return _cachedConfigurations;
        }

        /// <summary>
        /// Lets callers test whether the first load has happened without triggering it.
        /// </summary>
        public static bool IsCached
        {
            get { return _cachedConfigurations != null; }
        }

        /// <summary> Updates <see cref="_cachedConfigurations"/> </summary>
        public static void RefreshCachedConfigurations()
        {
            // Reloads unconditionally, including categories, types, actions and definitions.
            _cachedConfigurations = GetFromDatabase();
        }

        #region Button Enabled

        /// <summary> If there are configurations attached to a certain Event on a certain formtype then return true </summary>
        public static bool HasConfigurations(string formType, ReportEvent reportEvent)
        {
            // Walks every line of every configuration for the form type and returns on the first
            // line that has the action for the event. A break leaves only the switch, so the loop
            // moves on to the next line. Calling this loads the cache if it is not loaded yet.
            foreach (var line in GetConfigurations().GetConfigurationsFromFormType(formType).SelectMany(pair => pair.Value.Lines))
            {
                switch (reportEvent)
                {
                    #region Event switch
                    case ReportEvent.PrintButton:
                        if (line.PrintAction != null)
                            return true;
                        break;

                    case ReportEvent.PrintPreviewButton:
                        if (line.PreviewAction != null)
                            return true;
                        break;

                    case ReportEvent.AddDocument:
                        if (line.AddAction != null)
                            return true;
                        break;

                    case ReportEvent.EmailButton:
                        if(line.EmailAction != null)
                            return true;
                        break;

                    case ReportEvent.PdfButton:
                        if (line.PdfAction != null)
                            return true;
                        break;

                    case ReportEvent.WordButton:
                        // Word and Excel buttons are checked against their own Word or Excel action.
                        if (line.WordAction != null)
                            return true;
                        break;

                    case ReportEvent.ExcelButton:
                        if (line.ExcelAction != null)
                            return true;
                        break;

                    case ReportEvent.DocumentPrinting:
                        if (line.DocumentPrintingAction != null)
                            return true;
                        break;

                    case ReportEvent.SmsButton:
                        if (line.SmsAction != null)
                            return true;
                        break;

                    case ReportEvent.FaxButton:
                        if (line.FaxAction != null)
                            return true;
                        break;
                        #endregion
                }
            }
            // Reached when no line has the action, when the form type has no configurations, or
            // when the event has no case above.
            return false;
        }

        /// <summary> Return true if the formtype has atleast 1 report-config form </summary>
        /// <param name="formType">the type of the object e.g. 13 is AR_INVOICE </param>
        public static bool HasConfiguration(string formType)
        {
            try
            {
                // Any exception, including one from a first database load inside
                // GetConfigurations, is logged as an error and reported as false.
                return GetConfigurations().GetConfigurationsFromFormType(formType).Count != 0;
            }
            catch (Exception e)
            {
                Log.WriteDefaultLogEntry(e.ToString(), LogEntryType.Error);
                return false;
            }
        }
        #endregion

        #region Other
        /// <summary>
        /// Clears the default flag on the configurations of the given type; docEntry is used only
        /// in update mode, to exclude that record.
        /// </summary>
        public static void SetConfigurationAsDefault(int docEntry, string type, bool isInUpdateMode)
        {
            StringBuilder query = new StringBuilder();
            query.AppendFormat("UPDATE [@{0}] ", "BOY_85_REP_CONFIG");
            query.AppendFormat("SET U_{0}='N' ", "BOY_DEFAULT");
            query.AppendFormat("WHERE U_{0} = '{1}' ", "BOY_TYPE", (type ?? string.Empty).Replace("'", "''"));

            if (isInUpdateMode) //the default in this record is set to yes, so we need to remove all others (Only one report-config can be default for every specified type)
            {
                // For example, docEntry 5 and type "13" give ...WHERE U_BOY_TYPE = '13'  AND
                // DocEntry != 5, which leaves record 5 as it is. Outside update mode every row of
                // the type is cleared.
                query.Append(" AND DocEntry != " + docEntry);
            }

            // The cache is not refreshed here.
            DataLayer.ExecuteCommand(query.ToString());
        }

        public static int GetNumberOfReportActions()
        {
            // Counts every row of the configuration header table, active or not.
            string query = "SELECT COUNT(*) FROM [@BOY_85_REP_CONFIG]";
            return DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsInteger(query);
        }

        #endregion

        #region Notification
        public delegate void NotificationDelegate(NotificationEventArgs e);
        public static event NotificationDelegate NotifyConfigurationProblems;
        /// <summary> Raises the <see cref="NotifyConfigurationProblems"/> event </summary>
        private static void CreateNotification(string message, NotificationType type)
        {
            // Raised only when there is at least one subscriber. GetFromDatabase raises it during
            // a load, so handlers must be attached before the first GetConfigurations or a refresh
            // to see problems.
            if(NotifyConfigurationProblems != null)
                NotifyConfigurationProblems(new NotificationEventArgs(message, type));
        }

        #endregion

        public static List<ReportConfiguration> GetCustomReportConfigurations()
        {
            // Compares the category code with "CUSTOM" exactly and case-sensitively, and loads the
            // cache on first use.
            return GetConfigurations().Where(x => x.Value.Type.Category.Code == "CUSTOM").Select(x => x.Value).ToList();
        }
    }
}
