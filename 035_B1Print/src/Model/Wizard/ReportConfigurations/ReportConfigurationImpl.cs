/*
 * Base for every report configuration: subclasses supply the category, the type codes, the report
 * definition id and the email and save action ids.
 */
using B1Print.Model.Wizard.Interface;
using System;
using System.Collections.Generic;

namespace B1Print.Model.Wizard.ReportConfigurations
{
    public abstract class ReportConfigurationImpl : IReportConfiguration
    {
        public abstract string Category { get; }

        public abstract List<string> Type { get; }

        public abstract string DependsOnCrystalReportDefinition { get; }

        /// <summary>
        /// This property and the print id below are not virtual, so every subclass gets RA-D002 for
        /// show and RA-D001 for print.
        /// </summary>
        public string DependsOnReportActionShow
        {
            get { return "RA-D002"; }
        }

        public string DependsOnReportActionPrint
        {
            get { return "RA-D001"; }
        }

        public abstract string DependsOnReportActionEmail { get; }

        public abstract string DependsOnReportActionSave { get; }
    }
}
