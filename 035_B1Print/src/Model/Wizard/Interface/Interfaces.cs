using System;
using System.Collections.Generic;

namespace B1Print.Model.Wizard.Interface
{
    /// <summary>
    /// Crystal report definition as read by the wizard. Parameters hold the name and value pairs
    /// stored in the definition parameter lines table.
    /// </summary>
    public interface ICrystalReportDefinition
    {
        /// <summary>
        /// Code
        /// </summary>
        string Code { get; }

        /// <summary>
        /// Name
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Remarks
        /// </summary>
        string Remarks { get; }

        /// <summary>
        /// Path to report file
        /// </summary>
        string ReportFileName { get; }
              
        /// <summary>
        /// Report parameters
        /// </summary>
        List<CrystalReportDefinitionParameter> Parameters { get; }
    }

    /// <summary>
    /// Report configuration as seen by the wizard. Each DependsOn value names the definition or
    /// action that must exist before this configuration can be created, so import that item first.
    /// Type is a list, so one configuration can cover several report types.
    /// </summary>
    public interface IReportConfiguration
    {
        /// <summary>
        /// Category
        /// </summary>
        string Category { get; }
        
        /// <summary>
        /// Type
        /// </summary>
        List<string> Type { get; }
        
        /// <summary>
        /// DependsOnCrystalReportDefinition
        /// </summary>
        string DependsOnCrystalReportDefinition { get; }

        /// <summary>
        /// DependsOnReportActionEmail
        /// </summary>
        string DependsOnReportActionEmail { get; }

        /// <summary>
        /// DependsOnReportActionSave
        /// </summary>
        string DependsOnReportActionSave { get; }

        /// <summary>
        /// DependsOnReportActionShow
        /// </summary>
        string DependsOnReportActionShow { get; }

        /// <summary>
        /// DependsOnReportActionPrint
        /// </summary>
        string DependsOnReportActionPrint { get; }
    }

    /// <summary>
    /// The four single-purpose actions the wizard builds, one per action type: email, save, print
    /// and show.
    /// </summary>
    public interface IReportActions
    {
        /// <summary>
        /// Email action
        /// </summary>
        B1Print.Model.ReportAction ReportActionEmail { get; }

        /// <summary>
        /// Save action
        /// </summary>
        B1Print.Model.ReportAction ReportActionSave { get; }

        /// <summary>
        /// Print action
        /// </summary>
        B1Print.Model.ReportAction ReportActionPrint { get; }

        /// <summary>
        /// Show action
        /// </summary>
        B1Print.Model.ReportAction ReportActionShow { get; }
       

    }
}
