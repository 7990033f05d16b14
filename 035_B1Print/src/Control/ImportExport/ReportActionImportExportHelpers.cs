/*
 * Helpers for importing and exporting report actions: one derives the name of a companion
 * language-data file from an XML path, and the other turns a report action type into its
 * translated display name.
 */
using System;
using System.IO;
using B1Print.IXVONIX;
using B1Print.Model;

namespace B1Print.Control.ImportExport
{
    internal static class ReportActionImportExportHelpers
    {
        /// <summary>
        /// Keeps the directory, drops the extension and appends " - language data.xml", so
        /// C:\exp\Action.xml gives C:\exp\Action - language data.xml.
        /// </summary>
        public static string GetLanguageFileName(string path)
        {
            var directory = Path.GetDirectoryName(path);
            var xmlFileName = Path.GetFileNameWithoutExtension(path);

            return string.Format("{0}\\{1} - language data.xml", directory, xmlFileName);
        }

        /// <summary>
        /// Each listed ReportActionType maps to its Translation text; any other value throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public static string GetTypeNameFromEnum(ReportActionType reportActionType)
        {
            switch (reportActionType)
            {
                case ReportActionType.ShowReport:
                    return Translation.ShowReport;
                case ReportActionType.PrintReport:
                    return Translation.PrintReport;
                case ReportActionType.SaveReport:
                    return Translation.SaveReport;
                case ReportActionType.EmailReport:
                    return Translation.EmailReport;
                case ReportActionType.SqlAction:
                    return Translation.SQLAction;
                case ReportActionType.MultipleActions:
                    return Translation.MultipleActions;
                case ReportActionType.CreateActivity:
                    return Translation.CreateActivity;
                case ReportActionType.ConditionalAction:
                    return Translation.ConditionalAction;
                case ReportActionType.InternalMessage:
                    return Translation.InternalMessage;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }



    }
}
