/*
 * Holds the settings for one file export: the SQL text, C# code text and template for the header,
 * body and footer; mark-as-handled SQL and C#; number and date formatting; export and save file
 * types; save path, encoding and log folder; and a list of keyed body lines. CreateEmptyInstance
 * supplies defaults, and Clone returns a copy with its own body line objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace UniversalFunctions.Model
{
    public class ConfigurationFileExporter
    {

        /// <summary>
        /// The header, body and footer each come as a Sql/CSharp pair whose halves are stored
        /// independently; nothing here stops both halves from being set.
        /// </summary>
        public string HeaderDataSql { get; set; }
        public string HeaderDataCSharp { get; set; }
        public string BodyDataSql { get; set; }
        public string BodyDataCSharp { get; set; }
        public string FooterDataSql { get; set; }
        public string FooterDataCSharp { get; set; }
        public string HeaderTemplate { get; set; }
        public string BodyTemplate { get; set; }
        public string FooterTemplate { get; set; }
        public string MarkAsHandledSql { get; set; }
        public string MarkAsHandledCSharp { get; set; }
        /// <summary>
        /// The separators are plain strings and are not checked here, so an empty or
        /// multi-character separator is stored as is.
        /// </summary>
        public string NumberGroupSeparator { get; set; }
        public string NumberDecimalSeparator { get; set; }
        /// <summary>
        /// CreateEmptyInstance sets this to 2; the constructor accepts any int, including
        /// negatives.
        /// </summary>
        public int NumberDecimalDigits { get; set; }
        public string DateTimeFormat { get; set; }
        public ConfigurationFileExporterType ExporterType { get; set; }
        public string SaveFilePath { get; set; }
        public string FileEncoding { get; set; }
        public ConfigurationFileExporterFileType SaveFileType { get; set; }
        public bool OpenAfterGenerating { get; set; }
        public bool AddLineBreakBetweenBody { get; set; }
        public string CodeReferences { get; set; }
        public string LogFolder { get; set; }
        
        
        

        /// <summary>
        /// Unlike the other list-holding configuration classes, this setter is public, so the whole
        /// list can be swapped after construction.
        /// </summary>
        public List<ConfigurationFileExporterBodyLines> BodyLines { get; set; }

        /// <summary>
        /// Arguments are copied into properties in order, without validation or defaulting, so
        /// nulls passed here stay null.
        /// </summary>
        public ConfigurationFileExporter(string headerDataSql, string headerDataCSharp, string bodyDataSql,
            string bodyDataCSharp, string footerDataSql, string footerDataCSharp, string headerTemplate,
            string bodyTemplate, string footerTemplate, string markAsHandledSql, string markAsHandledCSharp,
            string numberGroupSeparator, string numberDecimalSeparator, int numberDecimalDigits, string dateTimeFormat,
            ConfigurationFileExporterType exporterType, string saveFilePath, string fileEncoding, ConfigurationFileExporterFileType saveFileType, 
            bool openAfterGenerating, bool addLineBreakBetweenBody, string codeReferences, string logFolder, List<ConfigurationFileExporterBodyLines> bodyLines)
        {
            HeaderDataSql = headerDataSql;
            HeaderDataCSharp = headerDataCSharp;
            BodyDataSql = bodyDataSql;
            BodyDataCSharp = bodyDataCSharp;
            FooterDataSql = footerDataSql;
            FooterDataCSharp = footerDataCSharp;
            HeaderTemplate = headerTemplate;
            BodyTemplate = bodyTemplate;
            FooterTemplate = footerTemplate;
            MarkAsHandledSql = markAsHandledSql;
            MarkAsHandledCSharp = markAsHandledCSharp;
            NumberGroupSeparator = numberGroupSeparator;
            NumberDecimalSeparator = numberDecimalSeparator;
            NumberDecimalDigits = numberDecimalDigits;
            DateTimeFormat = dateTimeFormat;
            ExporterType = exporterType;
            SaveFilePath = saveFilePath;
            FileEncoding = fileEncoding;
            SaveFileType = saveFileType;
            OpenAfterGenerating = openAfterGenerating;
            AddLineBreakBetweenBody = addLineBreakBetweenBody;
            CodeReferences = codeReferences;
            LogFolder = logFolder;
            BodyLines = bodyLines;
        }
        
        /// <summary>
        /// Defaults are every string empty, 2 decimal digits, the Single exporter type, the Xml
        /// save file type, both flags off and an empty, non-null body line list.
        /// </summary>
        public static ConfigurationFileExporter CreateEmptyInstance()
        {
            return new ConfigurationFileExporter(string.Empty, string.Empty, string.Empty, string.Empty, string.Empty,
                string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty,
                string.Empty, 2, string.Empty, ConfigurationFileExporterType.Single, string.Empty, string.Empty,
                ConfigurationFileExporterFileType.Xml, false, false, string.Empty, string.Empty, new List<ConfigurationFileExporterBodyLines>());
        }

        /// <summary>
        /// Strings and enums are copied as is and each body line is cloned, so the copy's lines can
        /// be edited alone; if BodyLines was set to null, Select throws ArgumentNullException.
        /// </summary>
        public ConfigurationFileExporter Clone()
        {
            return new ConfigurationFileExporter(HeaderDataSql, HeaderDataCSharp, BodyDataSql, BodyDataCSharp,
                FooterDataSql, FooterDataCSharp, HeaderTemplate, BodyTemplate, FooterTemplate, MarkAsHandledSql,
                MarkAsHandledCSharp, NumberGroupSeparator, NumberDecimalSeparator, NumberDecimalDigits, DateTimeFormat,
                ExporterType, SaveFilePath, FileEncoding, SaveFileType, OpenAfterGenerating, AddLineBreakBetweenBody, CodeReferences, LogFolder,
                BodyLines.Select(line => line.Clone()).ToList());
        }
    }
}
