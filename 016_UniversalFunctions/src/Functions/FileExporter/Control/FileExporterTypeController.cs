/*
 * Lists the two exporter types, Single and Batch, as pairs of the enum's numeric value in text
 * form and its translated label.
 */
using System;
using System.Collections.Generic;
using UniversalFunctions.LRF;
using UniversalFunctions.Model;

namespace UniversalFunctions.Functions.FileExporter.Control
{
   public class FileExporterTypeController
   {
      public static Dictionary<string, string> GetAsValidValues()
      {
         // The number is formatted with the invariant culture so the key text does not vary with
         // the user's locale.
         return new Dictionary<string, string>
         {
             {
                Convert.ToInt32(ConfigurationFileExporterType.Single)
                   .ToString(System.Globalization.CultureInfo.InvariantCulture),
                Translation.Single
             },
             {
                Convert.ToInt32(ConfigurationFileExporterType.Batch)
                   .ToString(System.Globalization.CultureInfo.InvariantCulture),
                Translation.Batch
             }
          };
      }
   }
}
