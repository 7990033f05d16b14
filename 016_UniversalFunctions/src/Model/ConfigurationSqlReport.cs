/*
 * Holds the settings of an SQL report function. These cover the query; form size, title, state and
 * type suffix; grouping and collapse options; variable definitions and their title; refresh
 * behaviour; a select data target; grid display options; ten reporting group flags; the view type;
 * and a chart layout. CreateEmptyInstance gives UI defaults, and Clone copies every value through
 * the 30-parameter constructor.
 */
using UniversalFunctions.Functions.SqlReport.Model;

namespace UniversalFunctions.Model
{
    /// <summary>
    /// This is configuration SqlReport line.
    /// </summary>
    public class ConfigurationSqlReport
    {
        /// <summary>
        /// Positional, with 30 parameters, many of them adjacent bools. Some names differ from
        /// their properties: collapsLevel sets CollapseLevel, sqlReportViewType sets
        /// SqlReportViewTypeSelection, and layout sets SqlReportChartLayout. sqlVarsTitle is the
        /// 29th parameter, although its property sits next to SqlVars.
        /// </summary>
        public ConfigurationSqlReport(
            string sql, 
            int formHeight, 
            int formWidth, 
            int collapsLevel, 
            bool startCollapsed, 
            string formTitle, 
            string formState, 
            string format, 
            string sqlVars, 
            RefreshOption refresh, 
            string selectDataTarget, 
            int autoRefreshSeconds, 
            string formTypeSuffix, 
            int fixedColumnCount, 
            bool firstColumnIsSelectionCheckbox, 
            bool bandedRowColors, 
            bool reportingGroup1,
            bool reportingGroup2,
            bool reportingGroup3,
            bool reportingGroup4,
            bool reportingGroup5,
            bool reportingGroup6,
            bool reportingGroup7,
            bool reportingGroup8,
            bool reportingGroup9,
            bool reportingGroup10,
            SqlReportViewType sqlReportViewType,
            string layout,
            string sqlVarsTitle,
            bool showRowheaders)
        {
            this.Sql = sql;
            this.FormHeight = formHeight;
            this.FormWidth = formWidth;
            this.CollapseLevel = collapsLevel;
            this.StartCollapsed = startCollapsed;
            this.FormTitle = formTitle;
            this.FormState = formState;
            this.Format = format;
            this.SqlVars = sqlVars;
            this.Refresh = refresh;
            this.SelectDataTarget = selectDataTarget;
            this.AutoRefreshSeconds = autoRefreshSeconds;
            this.FormTypeSuffix = formTypeSuffix;
            this.FixedColumnCount = fixedColumnCount;
            this.FirstColumnIsSelectionCheckbox = firstColumnIsSelectionCheckbox;
            this.BandedRowColors = bandedRowColors;
            this.ReportingGroup1 = reportingGroup1;
            this.ReportingGroup2 = reportingGroup2;
            this.ReportingGroup3 = reportingGroup3;
            this.ReportingGroup4 = reportingGroup4;
            this.ReportingGroup5 = reportingGroup5;
            this.ReportingGroup6 = reportingGroup6;
            this.ReportingGroup7 = reportingGroup7;
            this.ReportingGroup8 = reportingGroup8;
            this.ReportingGroup9 = reportingGroup9;
            this.ReportingGroup10 = reportingGroup10;
            this.SqlReportViewTypeSelection = sqlReportViewType;
            this.SqlReportChartLayout = layout;
            this.SqlVarsTitle = sqlVarsTitle;
            this.ShowRowheaders = showRowheaders;
        }

        public string Sql { get; set; }

        public int FormHeight { get; set; }

        public int FormWidth { get; set; }

        public int CollapseLevel { get; set; }

        public bool StartCollapsed { get; set; }

        public string FormTitle { get; set; }

        public string FormState { get; set; }

        public string Format { get; set; }

        /// <summary>
        /// A semicolon-separated list of variable entries. The empty default holds %0 to %4, each
        /// marked STRING with a caption.
        /// </summary>
        public string SqlVars { get; set; }

        public string SqlVarsTitle { get; set; }

        public RefreshOption Refresh { get; set; }

        public string SelectDataTarget { get; set; }

        /// <summary>
        /// Stored as given; the empty default is 0, with Refresh set to NoRefresh.
        /// </summary>
        public int AutoRefreshSeconds { get; set; }

        public string FormTypeSuffix { get; set; }

        public int FixedColumnCount { get; set; }

        public bool FirstColumnIsSelectionCheckbox { get; set; }

        public bool BandedRowColors { get; set; }

        /// <summary>
        /// Ten independent flags, passed to the constructor and to Clone as one run of ten bools in
        /// order 1 to 10.
        /// </summary>
        public bool ReportingGroup1 { get; set; }
        public bool ReportingGroup2 { get; set; }
        public bool ReportingGroup3 { get; set; }
        public bool ReportingGroup4 { get; set; }
        public bool ReportingGroup5 { get; set; }
        public bool ReportingGroup6 { get; set; }
        public bool ReportingGroup7 { get; set; }
        public bool ReportingGroup8 { get; set; }
        public bool ReportingGroup9 { get; set; }
        public bool ReportingGroup10 { get; set; }

        public SqlReportViewType SqlReportViewTypeSelection { get; set; }
        
        public string SqlReportChartLayout { get; set; }

        public bool ShowRowheaders { get; set; }

        public static ConfigurationSqlReport CreateEmptyInstance()
        {
            string sql = string.Empty;
            string formTitle = string.Empty;
            string format = string.Empty;
            string dataTarget = string.Empty;

            // Defaults: empty query, title, format, data target, type suffix, layout and variable
            // title. Size and collapse level are 0, with start collapsed on, and the form state is
            // RE. The five variables above are set, with no refresh. There is one fixed column
            // without a selection checkbox, banded rows are on, and all ten reporting groups are
            // on. The view is a grid, and row headers are off.
            return new ConfigurationSqlReport(sql, 0, 0, 0, true, formTitle, "RE", format, "%0[STRING|Variable 0];%1[STRING|Variable 1];%2[STRING|Variable 2];%3[STRING|Variable 3];%4[STRING|Variable 4];", RefreshOption.NoRefresh,
                dataTarget, 0, string.Empty, 1, false, true, true, true, true, true, true, true, true, true, true, true, SqlReportViewType.Grid, string.Empty, string.Empty, false);
        }

        public ConfigurationSqlReport Clone()
        {
            // A new property must be added to the constructor and passed here and in
            // CreateEmptyInstance in the same position.
            return new ConfigurationSqlReport(Sql, FormHeight, FormWidth, CollapseLevel, StartCollapsed, FormTitle, FormState, Format, SqlVars, Refresh,
                SelectDataTarget, AutoRefreshSeconds, FormTypeSuffix, FixedColumnCount, FirstColumnIsSelectionCheckbox, BandedRowColors, ReportingGroup1, 
                ReportingGroup2, ReportingGroup3, ReportingGroup4, ReportingGroup5, ReportingGroup6, ReportingGroup7, ReportingGroup8, ReportingGroup9, 
                ReportingGroup10, SqlReportViewTypeSelection, SqlReportChartLayout, SqlVarsTitle, ShowRowheaders);
        }
    }
}
