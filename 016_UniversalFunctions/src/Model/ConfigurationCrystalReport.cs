/*
 * Holds the settings of a Crystal Reports function. These cover the report file; which actions to
 * take (open, print, save); save format and path; printer; database source; copy count; viewer
 * type; report parameters; variable settings; and an optional custom data source id.
 * CreateEmptyInstance supplies UI defaults, and Clone makes a copy with its own parameter list.
 */
using System.Collections.Generic;
using System.Linq;
using UniversalFunctions.Functions.CrystalReport.Model;

namespace UniversalFunctions.Model
{
    public class ConfigurationCrystalReport
    {
        /// <summary>
        /// Positional, with 16 parameters in an order that differs from the property order.
        /// activeSaveReport sets ActionSaveReport.
        /// </summary>
        public ConfigurationCrystalReport(string file, bool actionOpenReport, bool actionPrintReport,
            bool activeSaveReport, CrystalReportSaveFormat saveFormat,
            string printer, string saveFilePath, bool blockEvent, CrystalReportDatabaseSource dataSource, string numberOfCopies, bool openAfterGeneration, List<ConfigurationCrystalReportParameter> parameters, ReportViewerType reportViewType, string crystalVars, string crystalVarTitle, string customReportDataSource)
        {
            this.File = file;
            this.ActionOpenReport = actionOpenReport;
            this.ActionPrintReport = actionPrintReport;
            this.ActionSaveReport = activeSaveReport;
            this.SaveFormat = saveFormat;
            this.Printer = printer;
            this.SaveFilePath = saveFilePath;
            this.BlockEvent = blockEvent;
            this.DataSource = dataSource;
            this.NumberOfCopies = numberOfCopies;
            this.Parameters = parameters;
            this.OpenAfterGeneration = openAfterGeneration;
            this.ReportViewerType = reportViewType;
            this.CrystalVars = crystalVars;
            this.CrystalVarTitle = crystalVarTitle;
            this.CustomReportDataSource = customReportDataSource;
        }

        public string File { get; set; }

        public bool ActionOpenReport { get; set; }

        public bool ActionPrintReport { get; set; }

        public bool ActionSaveReport { get; set; }

        public CrystalReportSaveFormat SaveFormat { get; set; }

        public string Printer { get; set; }

        public string SaveFilePath { get; set; }

        public bool BlockEvent { get; set; }

        public CrystalReportDatabaseSource DataSource { get; set; }

        /// <summary>
        /// Kept as a string; the empty default is "1".
        /// </summary>
        public string NumberOfCopies { get; set; }

        /// <summary>
        /// Only the constructor sets the list, and Clone gives each copy its own list of cloned
        /// parameters.
        /// </summary>
        public List<ConfigurationCrystalReportParameter> Parameters { get; private set; }

        public bool OpenAfterGeneration { get; set; }

        public ReportViewerType ReportViewerType { get; set; }

        public string CrystalVars { get; set; }

        public string CrystalVarTitle { get; set; }

        /// <summary>
        /// This is custom ID for data source that will be used to dynamically create custom data source for crystal report. If this is set to nonempty value, instead of using default datasource, this custom datasource will be created. 
        /// </summary>
        public string CustomReportDataSource { get; set; }

        public static ConfigurationCrystalReport CreateEmptyInstance()
        {
            string file = string.Empty;
            string printer = string.Empty;
            string saveFilePath = string.Empty;
            List<ConfigurationCrystalReportParameter> parameters = new List<ConfigurationCrystalReportParameter>();
            string crystalVars = string.Empty;
            string crystalVarTitle = string.Empty;

            // Defaults: open the report but neither print nor save, PDF as the save format, block
            // event on, this database, one copy, no opening after generation, no parameters, the
            // external viewer, and every string empty.
            return new ConfigurationCrystalReport(file, true, false, false, CrystalReportSaveFormat.Pdf, printer, saveFilePath, true, CrystalReportDatabaseSource.ThisDatabase, "1", false, parameters, ReportViewerType.ExternalViewer, crystalVars, crystalVarTitle, string.Empty);
        }

        public ConfigurationCrystalReport Clone()
        {
            // Parameters is rebuilt from clones of each entry, so editing a copy's parameters
            // leaves the original unchanged.
            return new ConfigurationCrystalReport(File, ActionOpenReport, ActionPrintReport, ActionSaveReport, SaveFormat, Printer, SaveFilePath, BlockEvent, DataSource, NumberOfCopies,
                OpenAfterGeneration, Parameters.Select(line => line.Clone()).ToList(), ReportViewerType, CrystalVars, CrystalVarTitle, CustomReportDataSource);
        }
    }
}
