/*
 * Holds the number and date formatting settings that ValueFormatController applies to exported
 * values. The setters are private, so the values are fixed once the constructor sets them.
 */
namespace UniversalFunctions.Functions.FileExporter.Model
{
   public class FileExporterValueFormat
   {
      /// <summary>
      /// ValueFormatController reads "BLANK" here, in any letter case, as no separator.
      /// </summary>
      public string NumberGroupSeparator { get; private set; }

      public string NumberDecimalSeparator { get; private set; }

      public int NumberDecimalDigits { get; private set; }

      public string DateFormat { get; private set; }

      public FileExporterValueFormat(string numberGroupSeparator, string numberDecimalSeparator, int numberDecimalDigits, string dateFormat)
      {
         NumberGroupSeparator = numberGroupSeparator;
         NumberDecimalSeparator = numberDecimalSeparator;
         NumberDecimalDigits = numberDecimalDigits;
         DateFormat = dateFormat;
      }
   }
}
