/*
 * Defines two configurations, Purchase and Sales, that differ only in category and type codes.
 * Both depend on report definition CR-D001 and on the email and save actions RA-D004 and RA-D003,
 * so the shared action pair serves all nineteen codes.
 */
using B1Print.Model.Wizard.Interface;
using System;
using System.Collections.Generic;

namespace B1Print.Model.Wizard.ReportConfigurations
{
    /// <summary>
    /// Covers nine type codes under the PURCHASE category.
    /// </summary>
    public class Purchase : ReportConfigurationImpl
    {
        public override string Category
        {
            get { return "PURCHASE"; }
        }
        public override List<string> Type
        {
            // A new list is built on each read, so changing it leaves later reads untouched.
            get { return new List<string> { "00000017", "00000013", "00000014", "00000012", "00000011", "00000015", "00000010", "00000027", "00000016" }; }
        }
        public override string DependsOnCrystalReportDefinition
        {
            get { return "CR-D001"; }
        }
        public override string DependsOnReportActionEmail
        {
            get { return "RA-D004"; }
        }
        public override string DependsOnReportActionSave
        {
            get { return "RA-D003"; }
        }
    }
    /// <summary>
    /// Covers ten type codes under the SALES category, with the same definition and action ids as
    /// Purchase.
    /// </summary>
    public class Sales : ReportConfigurationImpl
    {
        public override string Category
        {
            get { return "SALES"; }
        }
        public override List<string> Type
        {
            get { return new List<string> { "00000009", "00000002", "00000004", "00000005", "00000006", "00000007", "00000001", "00000000", "00000008", "00000003" }; }
        }
        public override string DependsOnCrystalReportDefinition
        {
            get { return "CR-D001"; }
        }
        public override string DependsOnReportActionEmail
        {
            get { return "RA-D004"; }
        }
        public override string DependsOnReportActionSave
        {
            get { return "RA-D003"; }
        }
    }
    
}
