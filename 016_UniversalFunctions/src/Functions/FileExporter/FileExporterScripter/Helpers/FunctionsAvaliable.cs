/*
 * Holds the functions a template can call by name through FunctionCaller. Each takes the looked-up
 * value as its first argument and an optional maximum length as its second, and throws
 * ArgumentException when called with no arguments. Non-string values always come back unchanged.
 * They differ in escaping: GetRaw never escapes. Get, and GetXmlEncoded when a length is given,
 * escape strings only when Function.FileExportType is Xml. GetXmlEncoded without a length always
 * escapes strings.
 */
using System;
using System.Security;
using UniversalFunctions.Model;
using UniversalFunctions.Functions.FileExporter.FileExporterScripter.Functions;

namespace UniversalFunctions.Functions.FileExporter.FileExporterScripter.Helpers
{
    static class FunctionsAvaliable
    {
        /// <summary>
        /// Example: GetRaw("Hello", 3) returns "Hel"; a non-string value is returned as is even
        /// when a length is given.
        /// </summary>
        public static FileExporterValue GetRaw(params FileExporterValue[] args)
        {
            if (args.Length == 0)
                throw new ArgumentException(
                    "You need to provide the GetRaw(); command with a parameter");

            var val = args[0];

            if (args.Length > 1)
            {
                int i = args[1].IntValue;

                if (val.ValueType == FileExporterValue.FileExportValueType.String)
                {
                    return new FileExporterValue(Truncate(val.StringValue, i));
                }
            }

            return args[0];
        }

        /// <summary>
        /// With a length this takes the same path as Get, so the text is escaped only for Xml
        /// exports. Without a length, a string is escaped through SecurityElement.Escape whatever
        /// the export type.
        /// </summary>
        public static FileExporterValue GetXmlEncoded(params FileExporterValue[] args)
        {
            if (args.Length == 0)
                throw new ArgumentException(
                    "You need to provide the GetXmlEncoded(); command with a parameter");

            var fileExporterValue = args[0];
            if (args.Length > 1)
            {
                return DoSubStringOnString(args, fileExporterValue);
            }

            if (fileExporterValue.ValueType == FileExporterValue.FileExportValueType.String)
            {
                return new FileExporterValue(SecurityElement.Escape(fileExporterValue.StringValue));
            }

            return fileExporterValue;
        }

        public static FileExporterValue Get(params FileExporterValue[] args)
        {
            if (args.Length == 0)
                throw new ArgumentException(
                    "You need to provide the Get(); command with a parameter");

            var fileExporterValue = args[0];
            
            if (args.Length > 1)
            {
                return DoSubStringOnString(args, fileExporterValue);
            }

            if (fileExporterValue.ValueType == FileExporterValue.FileExportValueType.String && Function.FileExportType == UniversalFunctions.Model.ConfigurationFileExporterFileType.Xml)
            {
                return new FileExporterValue(SecurityElement.Escape(fileExporterValue.StringValue));
            }
            
            return fileExporterValue;
        }

        /// <summary>
        /// Escaping happens before truncation, so the limit counts escaped characters and the cut
        /// may split an entity. Example: "a&amp;b" escapes to "a&amp;amp;b", truncating to 4 gives
        /// "a&amp;am", and the fix-up trims that to "a".
        /// </summary>
        private static FileExporterValue DoSubStringOnString(FileExporterValue[] args, FileExporterValue fileExporterValue)
        {
            int i = args[1].IntValue;

            if (fileExporterValue.ValueType == FileExporterValue.FileExportValueType.String)
            {
                if (Function.FileExportType == UniversalFunctions.Model.ConfigurationFileExporterFileType.Xml)
                {
                    return new FileExporterValue(FixDefectiveSpecialCharSequenceAtTheEndAfterSubstring(Truncate(SecurityElement.Escape(fileExporterValue.StringValue), i)));
                }
                return new FileExporterValue(Truncate(fileExporterValue.StringValue, i));
            }

            return fileExporterValue;
        }

        /// <summary>
        /// Text at or under maxLength comes back unchanged; a negative maxLength makes Substring
        /// throw ArgumentOutOfRangeException.
        /// </summary>
        public static string Truncate(string value, int maxLength)
        {
            return value.Length <= maxLength ? value : value.Substring(0, maxLength);
        }

        /// <summary>
        /// Cuts from the last "&amp;" when no ";" follows it, dropping an entity left incomplete by
        /// truncation. "x&amp;lt;" is kept because its ";" comes after the "&amp;".
        /// </summary>
        private static string FixDefectiveSpecialCharSequenceAtTheEndAfterSubstring(string description)
        {
            var lastIndexOf = description.LastIndexOf("&");
            if (lastIndexOf != -1 && description.LastIndexOf(";") < lastIndexOf)
            {
                description = description.Substring(0, lastIndexOf);
            }
            return description;
        }
    }
}
