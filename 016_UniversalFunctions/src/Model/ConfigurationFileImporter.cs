/*
 * Holds the settings for one file import: the GuidOfCSharpCode string, the work, success, error
 * and log folders, a file filter and code references. CreateEmptyInstance sets the seven
 * constructor values to empty strings.
 */
using System;

namespace UniversalFunctions.Model
{
    public class ConfigurationFileImporter
    {
        public string GuidOfCSharpCode { get; set; }
        public string WorkFolder { get; set; }
        public string SuccessFolder { get; set; }
        public string ErrorFolder { get; set; }
        public string LogFolder { get; set; }
        public string FileFilter { get; set; }
        public string CodeReferences { get; set; }
        /// <summary>
        /// Neither the constructor nor CreateEmptyInstance sets this, so it is null until someone
        /// assigns it.
        /// </summary>
        public string TemporaryImportExportCodeStorage { get; set; }

        public ConfigurationFileImporter(string guidOfCsharpCode, string workFolder, string successFolder, string errorFolder,
            string logfolder, string fileFilter, string codeReferences)
        {
            GuidOfCSharpCode = guidOfCsharpCode;
            WorkFolder = workFolder;
            SuccessFolder = successFolder;
            ErrorFolder = errorFolder;
            LogFolder = logfolder;
            FileFilter = fileFilter;
            CodeReferences = codeReferences;
        }

        public static ConfigurationFileImporter CreateEmptyInstance()
        {
            return new ConfigurationFileImporter(String.Empty, String.Empty, String.Empty, String.Empty, String.Empty, String.Empty, String.Empty);
        }
    }
}
