/*
 * Converts one SQL report configuration between three stores: a form's B1DBDatasource (U_BOY_*
 * columns), an XML element named SqlReportRoot, and a user-defined object record. GetFormData and
 * GetXmlData each start from ConfigurationSqlReport.CreateEmptyInstance and overwrite only what
 * they read, so anything not read keeps the empty instance's value. SetFormData, SetXmlData and
 * AddUdoObject copy the same properties the other way. The XML reader and writer share the private
 * XmlStructure names, so a SetXmlData element can be read back by GetXmlData. The class holds no
 * state, and its methods can be called in any order.
 */
using System;
using System.Xml;
using Elderix.Utilities;
using UniversalFunctions.Functions.SqlReport.Model;
using UniversalFunctions.Model;
using System.Globalization;

namespace UniversalFunctions.Functions.SqlReport.Control
{
    public static class ImportExportController
    {
        /// <summary>
        /// Reads each U_BOY_* column by name into a fresh configuration. The two enum properties
        /// are stored as plain integers and cast back. The cast does not check that the number is a
        /// defined member, so a stored 2 becomes RefreshOption value 2 whatever the enum declares.
        /// </summary>
        public static ConfigurationSqlReport GetFormData(SBO.UI.FormItems.B1DBDatasource dbds)
        {
            var sqlReport = ConfigurationSqlReport.CreateEmptyInstance();
            sqlReport.CollapseLevel = dbds.GetValueAsInteger("U_BOY_CL");
            sqlReport.Format = dbds.GetValueAsString("U_BOY_FOREX");
            sqlReport.FormState = dbds.GetValueAsString("U_BOY_STA");
            sqlReport.FormHeight = dbds.GetValueAsInteger("U_BOY_HGT");
            sqlReport.Sql = dbds.GetValueAsString("U_BOY_SQL");
            sqlReport.StartCollapsed = dbds.GetValueAsBoolean("U_BOY_SCL");
            sqlReport.FormTitle = dbds.GetValueAsString("U_BOY_TIT");
            sqlReport.FormWidth = dbds.GetValueAsInteger("U_BOY_WDT");
            sqlReport.Refresh = (RefreshOption)dbds.GetValueAsInteger("U_BOY_REFR");
            sqlReport.SelectDataTarget = dbds.GetValueAsString("U_BOY_SSDTEX");
            sqlReport.SqlVars = dbds.GetValueAsString("U_BOY_SQLVAREX");
            sqlReport.SqlVarsTitle = dbds.GetValueAsString("U_BOY_SQLVARTI");
            sqlReport.AutoRefreshSeconds = dbds.GetValueAsInteger("U_BOY_ARSEC");
            sqlReport.FormTypeSuffix = dbds.GetValueAsString("U_BOY_FT_SUFFIX");
            sqlReport.FixedColumnCount = dbds.GetValueAsInteger("U_BOY_FIXCOLCNT");
            sqlReport.FirstColumnIsSelectionCheckbox = dbds.GetValueAsBoolean("U_BOY_FCISCB");
            sqlReport.BandedRowColors = dbds.GetValueAsBoolean("U_BOY_BANDEDROWCOL");
            sqlReport.ReportingGroup1 = dbds.GetValueAsBoolean("U_BOY_REPGRP1");
            sqlReport.ReportingGroup2 = dbds.GetValueAsBoolean("U_BOY_REPGRP2");
            sqlReport.ReportingGroup3 = dbds.GetValueAsBoolean("U_BOY_REPGRP3");
            sqlReport.ReportingGroup4 = dbds.GetValueAsBoolean("U_BOY_REPGRP4");
            sqlReport.ReportingGroup5 = dbds.GetValueAsBoolean("U_BOY_REPGRP5");
            sqlReport.ReportingGroup6 = dbds.GetValueAsBoolean("U_BOY_REPGRP6");
            sqlReport.ReportingGroup7 = dbds.GetValueAsBoolean("U_BOY_REPGRP7");
            sqlReport.ReportingGroup8 = dbds.GetValueAsBoolean("U_BOY_REPGRP8");
            sqlReport.ReportingGroup9 = dbds.GetValueAsBoolean("U_BOY_REPGRP9");
            sqlReport.ReportingGroup10 = dbds.GetValueAsBoolean("U_BOY_REPGRP10");
            sqlReport.SqlReportViewTypeSelection = (SqlReportViewType)dbds.GetValueAsInteger("U_BOY_GRIDORCHART");
            sqlReport.SqlReportChartLayout = dbds.GetValueAsString("U_BOY_SQL_LAYOUT");
            sqlReport.ShowRowheaders = dbds.GetValueAsBoolean("U_BOY_SQL_ROWHEAD");
            return sqlReport;
        }

        /// <summary>
        /// Writes every property into the datasource column that GetFormData reads it from. The
        /// order of the writes is free, because each column is independent. Refresh and the view
        /// type are stored as their integer values, the form the reader casts back.
        /// </summary>
        public static void SetFormData(SBO.UI.FormItems.B1DBDatasource dbds, ConfigurationSqlReport sqlReport)
        {
            dbds.SetValue("U_BOY_SCL", sqlReport.StartCollapsed);
            dbds.SetValue("U_BOY_FOREX", sqlReport.Format);
            dbds.SetValue("U_BOY_STA", sqlReport.FormState);
            dbds.SetValue("U_BOY_HGT", sqlReport.FormHeight);
            dbds.SetValue("U_BOY_SQL", sqlReport.Sql);

            // A CollapseLevel of 0 is skipped, so U_BOY_CL keeps whatever the datasource already
            // held. A later GetFormData can then return that older level instead of 0.
            // AddUdoObject applies the same rule.
            if (sqlReport.CollapseLevel != 0)
            {
                dbds.SetValue("U_BOY_CL", sqlReport.CollapseLevel);
            }

            dbds.SetValue("U_BOY_TIT", sqlReport.FormTitle);
            dbds.SetValue("U_BOY_WDT", sqlReport.FormWidth);

            dbds.SetValue("U_BOY_REFR", Convert.ToInt32(sqlReport.Refresh));
            dbds.SetValue("U_BOY_SSDTEX", sqlReport.SelectDataTarget);
            dbds.SetValue("U_BOY_SQLVAREX", sqlReport.SqlVars);
            dbds.SetValue("U_BOY_SQLVARTI", sqlReport.SqlVarsTitle);
            dbds.SetValue("U_BOY_ARSEC", sqlReport.AutoRefreshSeconds);
            dbds.SetValue("U_BOY_FT_SUFFIX", sqlReport.FormTypeSuffix);
            dbds.SetValue("U_BOY_FIXCOLCNT", sqlReport.FixedColumnCount);
            dbds.SetValue("U_BOY_FCISCB", sqlReport.FirstColumnIsSelectionCheckbox);
            dbds.SetValue("U_BOY_BANDEDROWCOL", sqlReport.BandedRowColors);
            dbds.SetValue("U_BOY_REPGRP1", sqlReport.ReportingGroup1);
            dbds.SetValue("U_BOY_REPGRP2", sqlReport.ReportingGroup2);
            dbds.SetValue("U_BOY_REPGRP3", sqlReport.ReportingGroup3);
            dbds.SetValue("U_BOY_REPGRP4", sqlReport.ReportingGroup4);
            dbds.SetValue("U_BOY_REPGRP5", sqlReport.ReportingGroup5);
            dbds.SetValue("U_BOY_REPGRP6", sqlReport.ReportingGroup6);
            dbds.SetValue("U_BOY_REPGRP7", sqlReport.ReportingGroup7);
            dbds.SetValue("U_BOY_REPGRP8", sqlReport.ReportingGroup8);
            dbds.SetValue("U_BOY_REPGRP9", sqlReport.ReportingGroup9);
            dbds.SetValue("U_BOY_REPGRP10", sqlReport.ReportingGroup10);
            dbds.SetValue("U_BOY_GRIDORCHART", (int)sqlReport.SqlReportViewTypeSelection);
            dbds.SetValue("U_BOY_SQL_LAYOUT", sqlReport.SqlReportChartLayout);
            dbds.SetValue("U_BOY_SQL_ROWHEAD", sqlReport.ShowRowheaders);
        }

        /// <summary>
        /// Returns an empty instance when no SqlReportRoot element exists. Child elements with
        /// unknown names are ignored. If a name appears twice, the later child wins because each
        /// match simply overwrites the property.
        /// </summary>
        public static ConfigurationSqlReport GetXmlData(XmlDocument dd)
        {
            var sqlReport = ConfigurationSqlReport.CreateEmptyInstance();

            // GetElementsByTagName searches the whole document in document order. Only the first
            // SqlReportRoot found is used, and any later ones are ignored.
            var bookmarks = dd.GetElementsByTagName(XmlStructure.Uid);
            if (bookmarks.Count > 0)
            {
                // ChildNodes also holds text, whitespace and comment nodes. Their names, such as
                // "#text", match no case below, so they fall through the switch.
                for (var i = 0; i < bookmarks[0].ChildNodes.Count; i++)
                {
                    var value = bookmarks[0].ChildNodes[i].InnerText;
                    // Matching is by element name, not by position, so the order of elements in
                    // the file does not matter.
                    switch (bookmarks[0].ChildNodes[i].Name)
                    {
                        case XmlStructure.SqlReportCollapseLevel:
                            // Empty text becomes 0 before conversion, because Convert.ToInt32 of
                            // an empty string throws FormatException. Text that is not a number
                            // still throws and stops the whole read.
                            sqlReport.CollapseLevel = Convert.ToInt32(value == string.Empty ? "0" : value);
                            break;
                        case XmlStructure.SqlReportFormat:
                            sqlReport.Format = value;
                            break;
                        case XmlStructure.SqlReportFormState:
                            sqlReport.FormState = value;
                            break;
                        case XmlStructure.SqlReportHeight:
                            sqlReport.FormHeight = Convert.ToInt32(value == string.Empty ? "0" : value);
                            break;
                        case XmlStructure.SqlReportSql:
                            sqlReport.Sql = value;
                            break;
                        case XmlStructure.SqlReportVarsTitle:
                            sqlReport.SqlVarsTitle = value;
                            break;
                        case XmlStructure.SqlReportStartCollapsed:
                            // Only the exact text "Y" gives true. "y", "N", "true", empty text or
                            // anything else gives false, which matches the Y/N that SetXmlData
                            // writes.
                            sqlReport.StartCollapsed = value == "Y";
                            break;
                        case XmlStructure.SqlReportTitle:
                            sqlReport.FormTitle = value;
                            break;
                        case XmlStructure.SqlReportWidth:
                            sqlReport.FormWidth = Convert.ToInt32(value == string.Empty ? "0" : value);
                            break;
                        case XmlStructure.SqlReportRefresh:
                            // Unlike the other numeric fields, there is no default for empty text.
                            // An empty SqlReportRefresh element makes Convert.ToInt32 throw, so
                            // this element must carry a number when present.
                            sqlReport.Refresh = (RefreshOption)Convert.ToInt32(value);
                            break;
                        case XmlStructure.SqlReportSelectTarget:
                            sqlReport.SelectDataTarget = value;
                            break;
                        case XmlStructure.SqlReportVars:
                            sqlReport.SqlVars = value;
                            break;
                        case XmlStructure.SqlReportFormTypeSuffix:
                            // Passed through StringHelper.ShortenString with 6, the same call
                            // AddUdoObject makes before storing the suffix. SetFormData writes the
                            // suffix to the datasource without this call.
                            sqlReport.FormTypeSuffix = StringHelper.ShortenString(value, 6);
                            break;
                        case XmlStructure.SqlReportAutoRefreshSeconds:
                            sqlReport.AutoRefreshSeconds = Convert.ToInt32(value == string.Empty ? "0" : value);
                            break;
                        case XmlStructure.SqlReportFirstColumnIsSelectionCheckbox:
                            sqlReport.FirstColumnIsSelectionCheckbox = value == "Y";
                            break;
                        case XmlStructure.SqlReportFixedColumnCount:
                            // An empty element defaults to 1 here rather than 0. An explicit "0"
                            // still gives 0, so SetXmlData writing FixedColumnCount 0 reads back
                            // as 0.
                            sqlReport.FixedColumnCount = Convert.ToInt32(value == string.Empty ? "1" : value);
                            break;
                        case XmlStructure.SqlReportBandedRowColors:
                            sqlReport.BandedRowColors = value == "Y";
                            break;
                        case XmlStructure.SqlReportViewTypeSelection:
                            // Empty text defaults to view type value 1. Any other number is cast
                            // unchecked, just as GetFormData does.
                            sqlReport.SqlReportViewTypeSelection = (SqlReportViewType)Convert.ToInt32(value == string.Empty ? "1" : value);
                            break;
                        case XmlStructure.SqlReportChartLayout:
                            sqlReport.SqlReportChartLayout = value;
                            break;
                        case XmlStructure.SqlReportReportingGroup1:
                            sqlReport.ReportingGroup1 = value == "Y";
                            break;
                        case XmlStructure.SqlReportReportingGroup2:
                            sqlReport.ReportingGroup2 = value == "Y";
                            break;
                        case XmlStructure.SqlReportReportingGroup3:
                            sqlReport.ReportingGroup3 = value == "Y";
                            break;
                        case XmlStructure.SqlReportReportingGroup4:
                            sqlReport.ReportingGroup4 = value == "Y";
                            break;
                        case XmlStructure.SqlReportReportingGroup5:
                            sqlReport.ReportingGroup5 = value == "Y";
                            break;
                        case XmlStructure.SqlReportReportingGroup6:
                            sqlReport.ReportingGroup6 = value == "Y";
                            break;
                        case XmlStructure.SqlReportReportingGroup7:
                            sqlReport.ReportingGroup7 = value == "Y";
                            break;
                        case XmlStructure.SqlReportReportingGroup8:
                            sqlReport.ReportingGroup8 = value == "Y";
                            break;
                        case XmlStructure.SqlReportReportingGroup9:
                            sqlReport.ReportingGroup9 = value == "Y";
                            break;
                        case XmlStructure.SqlReportReportingGroup10:
                            sqlReport.ReportingGroup10 = value == "Y";
                            break;
                        case XmlStructure.SqlReportShowRowHeaders:
                            sqlReport.ShowRowheaders = value == "Y";
                            break;
                    }
                }
            }

            return sqlReport;
        }

        /// <summary>
        /// Writes one complete SqlReportRoot element at the writer's current position. The caller
        /// must already have the writer open at a point where an element is allowed, and remains
        /// responsible for closing the document. Every property is written on each call, so the
        /// reader finds all names.
        /// </summary>
        public static void SetXmlData(XmlTextWriter tw, ConfigurationSqlReport sqlReport)
        {
            tw.WriteStartElement(XmlStructure.Uid);

            // Numbers use the invariant culture so the text is plain digits whatever culture the
            // process runs under. For example, a width of 1200 is written as "1200" with no group
            // separator, which Convert.ToInt32 reads back.
            tw.WriteElementString(XmlStructure.SqlReportCollapseLevel, sqlReport.CollapseLevel.ToString(CultureInfo.InvariantCulture));
            tw.WriteElementString(XmlStructure.SqlReportFormat, sqlReport.Format);
            tw.WriteElementString(XmlStructure.SqlReportFormState, sqlReport.FormState);
            tw.WriteElementString(XmlStructure.SqlReportHeight, sqlReport.FormHeight.ToString(CultureInfo.InvariantCulture));
            tw.WriteElementString(XmlStructure.SqlReportSql, sqlReport.Sql);
            tw.WriteElementString(XmlStructure.SqlReportVarsTitle, sqlReport.SqlVarsTitle);
            // Booleans are written as "Y" or "N" because GetXmlData treats exactly "Y" as true.
            tw.WriteElementString(XmlStructure.SqlReportStartCollapsed, sqlReport.StartCollapsed ? "Y" : "N");
            tw.WriteElementString(XmlStructure.SqlReportTitle, sqlReport.FormTitle);
            tw.WriteElementString(XmlStructure.SqlReportWidth, sqlReport.FormWidth.ToString(CultureInfo.InvariantCulture));

            // Enums are written as their integer value, not their name, since GetXmlData converts
            // the text with Convert.ToInt32 before casting.
            tw.WriteElementString(XmlStructure.SqlReportRefresh, Convert.ToInt32(sqlReport.Refresh).ToString(CultureInfo.InvariantCulture));
            tw.WriteElementString(XmlStructure.SqlReportSelectTarget, sqlReport.SelectDataTarget);
            tw.WriteElementString(XmlStructure.SqlReportVars, sqlReport.SqlVars);
            tw.WriteElementString(XmlStructure.SqlReportFormTypeSuffix, sqlReport.FormTypeSuffix);
            tw.WriteElementString(XmlStructure.SqlReportAutoRefreshSeconds, sqlReport.AutoRefreshSeconds.ToString(CultureInfo.InvariantCulture));
            tw.WriteElementString(XmlStructure.SqlReportFirstColumnIsSelectionCheckbox, sqlReport.FirstColumnIsSelectionCheckbox ? "Y" : "N");
            tw.WriteElementString(XmlStructure.SqlReportFixedColumnCount, sqlReport.FixedColumnCount.ToString(CultureInfo.InvariantCulture));
            tw.WriteElementString(XmlStructure.SqlReportBandedRowColors, sqlReport.BandedRowColors ? "Y" : "N");
            tw.WriteElementString(XmlStructure.SqlReportViewTypeSelection, Convert.ToInt32(sqlReport.SqlReportViewTypeSelection).ToString(CultureInfo.InvariantCulture));
            tw.WriteElementString(XmlStructure.SqlReportChartLayout, sqlReport.SqlReportChartLayout);
            tw.WriteElementString(XmlStructure.SqlReportReportingGroup1, sqlReport.ReportingGroup1 ? "Y" : "N");
            tw.WriteElementString(XmlStructure.SqlReportReportingGroup2, sqlReport.ReportingGroup2 ? "Y" : "N");
            tw.WriteElementString(XmlStructure.SqlReportReportingGroup3, sqlReport.ReportingGroup3 ? "Y" : "N");
            tw.WriteElementString(XmlStructure.SqlReportReportingGroup4, sqlReport.ReportingGroup4 ? "Y" : "N");
            tw.WriteElementString(XmlStructure.SqlReportReportingGroup5, sqlReport.ReportingGroup5 ? "Y" : "N");
            tw.WriteElementString(XmlStructure.SqlReportReportingGroup6, sqlReport.ReportingGroup6 ? "Y" : "N");
            tw.WriteElementString(XmlStructure.SqlReportReportingGroup7, sqlReport.ReportingGroup7 ? "Y" : "N");
            tw.WriteElementString(XmlStructure.SqlReportReportingGroup8, sqlReport.ReportingGroup8 ? "Y" : "N");
            tw.WriteElementString(XmlStructure.SqlReportReportingGroup9, sqlReport.ReportingGroup9 ? "Y" : "N");
            tw.WriteElementString(XmlStructure.SqlReportReportingGroup10, sqlReport.ReportingGroup10 ? "Y" : "N");
            tw.WriteElementString(XmlStructure.SqlReportShowRowHeaders, sqlReport.ShowRowheaders ? "Y" : "N");
            // Closes SqlReportRoot. Without this call the following output would nest inside the
            // report element.
            tw.WriteEndElement();
        }

        /// <summary>
        /// Copies configuration.SqlReport into the UDO fields, using the same column names as the
        /// form datasource. Fields are set through typed accessors: integers, strings and booleans
        /// match the property types.
        /// </summary>
        public static void AddUdoObject(SBO.DI.B1UserObjectMasterData udo, Configuration configuration)
        {
            var sqlReport = configuration.SqlReport;

            if (sqlReport.CollapseLevel != 0)
            {
                udo["U_BOY_CL"].ValueAsInteger = sqlReport.CollapseLevel;
            }

            udo["U_BOY_FOREX"].ValueAsString = sqlReport.Format;
            udo["U_BOY_HGT"].ValueAsInteger = sqlReport.FormHeight;
            udo["U_BOY_STA"].ValueAsString = sqlReport.FormState;
            udo["U_BOY_TIT"].ValueAsString = sqlReport.FormTitle;
            udo["U_BOY_WDT"].ValueAsInteger = sqlReport.FormWidth;

            // Refresh and the view type go through ValueAsString as invariant integer text, for
            // example "2", while SetFormData writes the same columns as integers.
            udo["U_BOY_REFR"].ValueAsString = Convert.ToInt32(sqlReport.Refresh).ToString(CultureInfo.InvariantCulture);
            udo["U_BOY_SSDTEX"].ValueAsString = sqlReport.SelectDataTarget;
            udo["U_BOY_SQL"].ValueAsString = sqlReport.Sql;
            udo["U_BOY_SQLVAREX"].ValueAsString = sqlReport.SqlVars;
            udo["U_BOY_SQLVARTI"].ValueAsString = sqlReport.SqlVarsTitle;
            // The suffix is passed through StringHelper.ShortenString with 6 here, the same call
            // GetXmlData applies.
            udo["U_BOY_FT_SUFFIX"].ValueAsString = StringHelper.ShortenString(sqlReport.FormTypeSuffix, 6);
            udo["U_BOY_SCL"].ValueAsBoolean = sqlReport.StartCollapsed;
            udo["U_BOY_ARSEC"].ValueAsInteger = sqlReport.AutoRefreshSeconds;
            udo["U_BOY_FIXCOLCNT"].ValueAsInteger = sqlReport.FixedColumnCount;
            udo["U_BOY_FCISCB"].ValueAsBoolean = sqlReport.FirstColumnIsSelectionCheckbox;
            udo["U_BOY_BANDEDROWCOL"].ValueAsBoolean = sqlReport.BandedRowColors;
            udo["U_BOY_REPGRP1"].ValueAsBoolean = sqlReport.ReportingGroup1;
            udo["U_BOY_REPGRP2"].ValueAsBoolean = sqlReport.ReportingGroup2;
            udo["U_BOY_REPGRP3"].ValueAsBoolean = sqlReport.ReportingGroup3;
            udo["U_BOY_REPGRP4"].ValueAsBoolean = sqlReport.ReportingGroup4;
            udo["U_BOY_REPGRP5"].ValueAsBoolean = sqlReport.ReportingGroup5;
            udo["U_BOY_REPGRP6"].ValueAsBoolean = sqlReport.ReportingGroup6;
            udo["U_BOY_REPGRP7"].ValueAsBoolean = sqlReport.ReportingGroup7;
            udo["U_BOY_REPGRP8"].ValueAsBoolean = sqlReport.ReportingGroup8;
            udo["U_BOY_REPGRP9"].ValueAsBoolean = sqlReport.ReportingGroup9;
            udo["U_BOY_REPGRP10"].ValueAsBoolean = sqlReport.ReportingGroup10;
            udo["U_BOY_GRIDORCHART"].ValueAsString = Convert.ToInt32(sqlReport.SqlReportViewTypeSelection).ToString(CultureInfo.InvariantCulture);
            udo["U_BOY_SQL_LAYOUT"].ValueAsString = sqlReport.SqlReportChartLayout;
            udo["U_BOY_SQL_ROWHEAD"].ValueAsBoolean = sqlReport.ShowRowheaders;
        }

        /// <summary>
        /// These strings are the XML format itself: SetXmlData writes them and GetXmlData matches
        /// them exactly. Changing a value means XML already written with the old name no longer
        /// maps to its property and is silently ignored.
        /// </summary>
        private struct XmlStructure
        {
            /// <summary>
            /// Name of the container element. GetXmlData looks it up anywhere in the document, and
            /// SetXmlData opens it around all the fields.
            /// </summary>
            public const string Uid = "SqlReportRoot";
            public const string SqlReportTitle = "SqlReportTitle";
            public const string SqlReportWidth = "SqlReportWidth";
            public const string SqlReportHeight = "SqlReportHeight";
            public const string SqlReportFormState = "SqlReportFormState";
            public const string SqlReportCollapseLevel = "SqlReportCollapseLevel";
            public const string SqlReportFormat = "SqlReportFormat";
            public const string SqlReportSql = "SqlReportSql";
            public const string SqlReportStartCollapsed = "SqlReportStartCollapsed";
            public const string SqlReportRefresh = "SqlReportRefresh";
            public const string SqlReportSelectTarget = "SqlReportSelectTarget";
            public const string SqlReportVars = "SqlReportVars";
            public const string SqlReportAutoRefreshSeconds = "SqlReportAutoRefreshSeconds";
            public const string SqlReportFormTypeSuffix = "SqlReportFormTypeSuffix";
            public const string SqlReportFixedColumnCount = "SqlReportFixedColumnCount";
            public const string SqlReportBandedRowColors = "SqlReportBandedRowColors";
            public const string SqlReportFirstColumnIsSelectionCheckbox = "SqlReportFirstColumnIsSelectionCheckbox";
            /// <summary>
            /// The element text here is spelled differently from the constant's name. Reading and
            /// writing both use this constant, so the stored element name must stay exactly as
            /// written for existing XML to keep loading.
            /// </summary>
            public const string SqlReportViewTypeSelection = "SqlReportViewTypeSelction";
            public const string SqlReportChartLayout = "SqlReportChartLayout";
            public const string SqlReportReportingGroup1 = "SqlReportReportingGroup1";
            public const string SqlReportReportingGroup2 = "SqlReportReportingGroup2";
            public const string SqlReportReportingGroup3 = "SqlReportReportingGroup3";
            public const string SqlReportReportingGroup4 = "SqlReportReportingGroup4";
            public const string SqlReportReportingGroup5 = "SqlReportReportingGroup5";
            public const string SqlReportReportingGroup6 = "SqlReportReportingGroup6";
            public const string SqlReportReportingGroup7 = "SqlReportReportingGroup7";
            public const string SqlReportReportingGroup8 = "SqlReportReportingGroup8";
            public const string SqlReportReportingGroup9 = "SqlReportReportingGroup9";
            public const string SqlReportReportingGroup10 = "SqlReportReportingGroup10";
            public const string SqlReportVarsTitle = "SqlReportVarsTitle";
            public const string SqlReportShowRowHeaders = "SqlReportShowRowHeaders";
        }
    }
}
