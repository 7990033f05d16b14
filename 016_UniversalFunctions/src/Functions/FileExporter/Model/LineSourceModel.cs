/*
 * Data record mapped through the B1Data and B1DataColumn attributes, holding a key, a data string
 * and an integer data type.
 */
using SBO;

namespace UniversalFunctions.Functions.FileExporter.Model
{
   [B1Data("BOY_8")]
   public class LineSourceModel : IB1Object
   {
      [B1DataColumn("BOY_6")]
      public string Key { get; set; }

      [B1DataColumn("BOY_7")]
      public string Data { get; set; }

      [B1DataColumn("BOY_8")]
      public int DataType { get; set; }

      public LineSourceModel(string key, string data, int dataType)
      {
         Key = key;
         Data = data;
         DataType = dataType;
      }

      /// <summary>
      /// The parameterless constructor lets the record be created empty and then filled through its
      /// setters.
      /// </summary>
      public LineSourceModel()
      {}
   }
}
