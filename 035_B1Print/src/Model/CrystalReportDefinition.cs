/*
 * Holds one report definition: the report file path, a remarks text, its parameters and the
 * datasource settings, filled once through the full constructor. The parameterless constructor
 * leaves every property null or default, and only Code and Parameters can be set afterwards, so an
 * instance built that way can carry no more than those two.
 */
using System.Collections.Generic;

namespace B1Print.Model
{
    public class CrystalReportDefinition
    {
        public CrystalReportDefinition(string code, string name, string remarks, string crystalReportFilePath,
                                       ReportDatasource reportDataSource,
                                       List<CrystalReportDefinitionParameter> parameters, string customReportDataSource)
        {
            CrystalReportFilePath = crystalReportFilePath;
            Remarks = remarks;
            Code = code;
            Name = name;
            Parameters = parameters;
            CustomReportDataSource = customReportDataSource;
            ReportDataSource = reportDataSource;
        }

        public CrystalReportDefinition()
        {
        }

        public string Remarks { get; private set; }
        public string CrystalReportFilePath { get; private set; }
        public string Code { get; set; }
        public string Name { get; private set; }
        public List<CrystalReportDefinitionParameter> Parameters { get; set; }
        public ReportDatasource ReportDataSource { get; private set; }
        public string CustomReportDataSource { get; private set; }
    }
}
