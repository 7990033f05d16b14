/*
 * Converts a FileExporterValue into the text written to an export, using the separators, decimal
 * digits and date format from FileExporterValueFormat.
 */
using System;
using System.Globalization;
using UniversalFunctions.Functions.FileExporter.Model;
using UniversalFunctions.Model;

namespace UniversalFunctions.Functions.FileExporter.Control
{
   internal static class ValueFormatController
   {
      private const string BlankSeperator = "_BLANK_";

      public static string GetStringFormValue(FileExporterValue fileExporterValue, FileExporterValueFormat fileExporterValueFormat)
      {
         switch (fileExporterValue.ValueType)
         {
            case FileExporterValue.FileExportValueType.String:
               // Every "@" is doubled, so a@b becomes a@@b.
               return fileExporterValue.StringValue.Replace("@", "@@");
            case FileExporterValue.FileExportValueType.Integer:
               return fileExporterValue.IntValue.ToString(CultureInfo.InvariantCulture);
            case FileExporterValue.FileExportValueType.Decimal:
               var numberFormatInfo = new NumberFormatInfo();
               // Custom formatting applies only when both separators are set; otherwise the
               // decimal uses the current culture's default ToString.
               if (!string.IsNullOrEmpty(fileExporterValueFormat.NumberGroupSeparator) && 
                  !string.IsNullOrEmpty(fileExporterValueFormat.NumberDecimalSeparator))
               {
                  // "BLANK", in any letter case, means no separator. A placeholder is formatted in
                  // and removed afterwards because NumberFormatInfo rejects an empty decimal
                  // separator. Example: 1234.5 with group BLANK, decimal "," and 2 digits gives
                  // 1_BLANK_234,50, then 1234,50.
                  numberFormatInfo.NumberGroupSeparator = fileExporterValueFormat.NumberGroupSeparator.ToUpperInvariant() == "BLANK" ? BlankSeperator : fileExporterValueFormat.NumberGroupSeparator;
                  numberFormatInfo.NumberDecimalSeparator = fileExporterValueFormat.NumberDecimalSeparator.ToUpperInvariant() == "BLANK" ? BlankSeperator : fileExporterValueFormat.NumberDecimalSeparator;
                  numberFormatInfo.NumberDecimalDigits = fileExporterValueFormat.NumberDecimalDigits;
                  var value = fileExporterValue.DecimalValue.ToString("N", numberFormatInfo);
                  return value.Replace(BlankSeperator, string.Empty);
               }
               return fileExporterValue.DecimalValue.ToString();
            case FileExporterValue.FileExportValueType.Date:
               // Without a format string, the date uses the current culture's default ToString.
               if (!string.IsNullOrEmpty(fileExporterValueFormat.DateFormat))
               {
                  return fileExporterValue.DateValue.ToString(fileExporterValueFormat.DateFormat);
               }
               return fileExporterValue.DateValue.ToString();
            default:
               throw new ArgumentOutOfRangeException();
         }
      }
   }
}
