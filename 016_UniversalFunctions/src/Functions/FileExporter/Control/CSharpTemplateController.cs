/*
 * Builds starter C# source for the three kinds of user code that CShapController compiles: header
 * data, line data and mark-as-handled. Each template is the shared using block and namespace from
 * GetWithUsingSet, plus a class named CustomClass that implements the required interface with an
 * empty method body, followed by the closing braces.
 */
using System.Text;

namespace UniversalFunctions.Functions.FileExporter.Control
{
   public static class CSharpTemplateController
   {
      public static string GetLineDataTemplateCSharp()
      {
         var sb = GetWithUsingSet();
         // CustomClass gets the implicit public parameterless constructor, which the compiled-type
         // lookup requires.
         sb.AppendLine("   public class CustomClass : ILineSourceData");
         sb.AppendLine("   {");
         sb.AppendLine("      public void CreateLineSourceData(LineSourceDataParameters paramters)");
         sb.AppendLine("      {");
         sb.AppendLine("          ");
         sb.AppendLine("      }");
         sb.AppendLine("   }");
         sb.AppendLine("}");

         return sb.ToString();
      }

      public static string GetHeaderDataTemplateCSharp()
      {
         var sb = GetWithUsingSet();
         sb.AppendLine("   public class CustomClass : IHeaderSourceData");
         sb.AppendLine("   {");
         sb.AppendLine("      public void CreateHeaderSourceData(HeaderSourceDataParameters paramters)");
         sb.AppendLine("      {");
         sb.AppendLine("          ");
         sb.AppendLine("      }");
         sb.AppendLine("   }");
         sb.AppendLine("}");

         return sb.ToString();
      }

      public static string GetMarkAsHandledTemplateCSharp()
      {
         var sb = GetWithUsingSet();
         sb.AppendLine("   public class CustomClass : IMarkAsHandled");
         sb.AppendLine("   {");
         sb.AppendLine("      public void MarkAsHandled(MarkAsHandledParameters parameters)");
         sb.AppendLine("      {");
         sb.AppendLine("          ");
         sb.AppendLine("      }");
         sb.AppendLine("   }");
         sb.AppendLine("}");

         return sb.ToString();
      }

      /// <summary>
      /// Leaves the namespace brace open, so every caller must append the closing "}". Because of
      /// the using for SAPbobsCOM, the template compiles only when a reference providing that
      /// namespace is supplied.
      /// </summary>
      private static StringBuilder GetWithUsingSet()
      {
         var sb = new StringBuilder();
         sb.AppendLine("using System;");
         sb.AppendLine("using System.Collections.Generic;");
         sb.AppendLine("using System.Text;");
         sb.AppendLine("using SAPbobsCOM;");
         sb.AppendLine("using UniversalFunctions.Public.FileExporter;");
         sb.AppendLine("namespace MyCustomCode");
         sb.AppendLine("{");
         return sb;
      }
   }
}
