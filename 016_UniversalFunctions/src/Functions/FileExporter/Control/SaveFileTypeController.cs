/*
 * Lists the two save file types, XML and Custom, as pairs of the enum's numeric value and its
 * translated label. The value is formatted with the invariant culture.
 */
using System;
using System.Collections.Generic;
using UniversalFunctions.LRF;
using UniversalFunctions.Model;

namespace UniversalFunctions.Functions.FileExporter.Control
{
   public class SaveFileTypeController
   {
      public static Dictionary<string, string> GetAsValidValues()
      {
         return new Dictionary<string, string>
         {
            {
               Convert.ToInt32(ConfigurationFileExporterFileType.Xml).ToString(System.Globalization.CultureInfo.InvariantCulture),
               Translation.XmlFile
            },
            {
               Convert.ToInt32(ConfigurationFileExporterFileType.Custom).ToString(System.Globalization.CultureInfo.InvariantCulture),
               Translation.Custom
            }
         };
      }
   }
}
