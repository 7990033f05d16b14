/*
 * Holds one complete function configuration: the shared header fields Code, Name, Remarks,
 * Category and Function, plus one settings object for each function kind. The constructor only
 * assigns its arguments. CreateEmptyInstance builds a blank configuration for the UI, taking every
 * settings object from that type's own CreateEmptyInstance, so none of them is null.
 * Configurations built in other ways may carry null parts, and the external launcher function
 * treats a null ExternalLauncher as not configured.
 */
namespace UniversalFunctions.Model
{
    /// <summary>
    /// Configuration represents a complete configuration, with all datafields
    /// </summary>
    public class Configuration
    {
        /// <summary>
        /// Positional, with 17 parameters in an order that differs from the property order:
        /// description is stored as Remarks, and category comes last. The first four parameters are
        /// all strings, so swapped arguments still compile.
        /// </summary>
        public Configuration(string code, string name, string description, string function, ConfigurationMessage message, ConfigurationSqlReport sqlReport, 
            ConfigurationExternalLauncher externalLauncher, ConfigurationMacro macro, ConfigurationCrystalReport crystalReport, ConfigurationDynamicCode dynamicCode, ConfigurationLineLoop lineLoop, 
            ConfigurationMustHaveSpecificValue mustHaveSpecificValue, ConfigurationContentCreator contentCreator, ConfigurationFileExporter fileExporter, ConfigurationFileImporter fileImporter,
            ConfigurationDashboard dashboard, string category)
        {
            this.Code = code;
            this.Name = name;
            this.Remarks = description;
            this.Function = function;
            this.Message = message;
            this.SqlReport = sqlReport;
            this.ExternalLauncher = externalLauncher;
            this.Macro = macro;
            this.CrystalReport = crystalReport;
            this.DynamicCode = dynamicCode;
            this.LineLoop = lineLoop;
            this.MustHaveSpecificValue = mustHaveSpecificValue;
            this.ContentCreator = contentCreator;
            this.FileExporter = fileExporter;
            this.FileImporter = fileImporter;
            this.Dashboard = dashboard;
            this.Category = category;
        }

        public string Code { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// This is the description of the usage of this configuration
        /// </summary>
        public string Remarks { get; set; }
        /// <summary>
        /// This is used to group similar Configurations together when displaying a list of configurations
        /// </summary>
        public string Category { get; set; }
        /// <summary>
        /// Stored as given; nothing here checks it against which settings object is filled in.
        /// </summary>
        public string Function { get; set; }
        public ConfigurationMessage Message { get; set; }
        public ConfigurationSqlReport SqlReport { get; set; }
        /// <summary>
        /// Read by the external launcher function, which launches nothing when this is null.
        /// </summary>
        public ConfigurationExternalLauncher ExternalLauncher { get; set; }
        public ConfigurationMacro Macro { get; set; }
        public ConfigurationCrystalReport CrystalReport { get; set; }
        public ConfigurationDynamicCode DynamicCode { get; set; }
        public ConfigurationLineLoop LineLoop { get; set; }
        public ConfigurationMustHaveSpecificValue MustHaveSpecificValue { get; set; }
        public ConfigurationContentCreator ContentCreator { get; set; }
        public ConfigurationFileExporter FileExporter { get; set; }
        public ConfigurationFileImporter FileImporter { get; set; }
        public ConfigurationDashboard Dashboard { get; set; }


        /// <summary>
        /// Returns an empty instance of type configuration. This instance can be used to create a new Configuration in the UI. 
        /// </summary>
        /// <returns></returns>
        public static Configuration CreateEmptyInstance()
        {
            // All header strings start empty, not null.
            string code = string.Empty;
            string name = string.Empty;
            string category = string.Empty;
            string remark = string.Empty;
            string function = string.Empty;
            
            // The defaults for each part live in that part's own CreateEmptyInstance.
            var formDataContentCreator = ConfigurationContentCreator.CreateEmptyInstance();
            var externalLauncher = ConfigurationExternalLauncher.CreateEmptyInstance();
            var macro = ConfigurationMacro.CreateEmptyInstance();
            var message = ConfigurationMessage.CreateEmptyInstance();
            
            var mustHaveSpecificValue = ConfigurationMustHaveSpecificValue.CreateEmptyInstance();
            var sqlReport = ConfigurationSqlReport.CreateEmptyInstance();
            var crystalReport = ConfigurationCrystalReport.CreateEmptyInstance();
            var lineLoop = ConfigurationLineLoop.CreateEmptyInstance();
            var dynamicCode = ConfigurationDynamicCode.CreateEmptyInstance();
            var fileExporter = ConfigurationFileExporter.CreateEmptyInstance();
            var fileImporter = ConfigurationFileImporter.CreateEmptyInstance();

            var dashboard = ConfigurationDashboard.CreateEmptyInstance();

            // Arguments follow the constructor order, so remark fills the description slot and
            // category goes last.
            var configuration = new Configuration(code, name, remark, function, message, sqlReport, externalLauncher, macro, crystalReport, dynamicCode, lineLoop, 
                mustHaveSpecificValue, formDataContentCreator, fileExporter, fileImporter, dashboard, category);

            return configuration;

        }
    }
}
