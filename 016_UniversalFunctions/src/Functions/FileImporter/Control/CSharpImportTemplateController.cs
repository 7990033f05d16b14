/*
 * Supplies the defaults for a new file-import configuration: a C# skeleton of an IImporter class
 * that returns a result entry, and a semicolon-separated reference list. The skeleton's imports
 * rely on the add-in assemblies that GetDefaultReferences lists.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;

namespace UniversalFunctions.Functions.FileImporter.Control {
  public class CSharpImportTemplateController {
    /// <summary>
    /// CustomClass gets an implicit public parameterless constructor, so GetImporter can find and
    /// create it. Run unchanged, the skeleton returns the Error entry, because the second
    /// assignment overwrites the first.
    /// </summary>
    public static string GetImportTemplate() {
      var codeTemplate = new StringBuilder();
      codeTemplate.AppendLine("using System.Collections.Generic;");
      codeTemplate.AppendLine("using SAPbobsCOM;");
      codeTemplate.AppendLine("using SBO.DI;");
      codeTemplate.AppendLine("using System;");
      codeTemplate.AppendLine("using UniversalFunctions.Public.FileImporter;");
      codeTemplate.AppendLine("using Elderix.Utilities.FileHandler.Model;");

      codeTemplate.AppendLine("namespace MyNameSpace");
      codeTemplate.AppendLine("{");
      codeTemplate.AppendLine("    public class CustomClass : IImporter");
      codeTemplate.AppendLine("    {");
      codeTemplate.AppendLine("        public FileHandlerResultEntry Import(FileHandlerParameters parameters)");

      codeTemplate.AppendLine("        {");
      codeTemplate.AppendLine("            var file = parameters.File;");
      codeTemplate.AppendLine("            //Do something with the file");
      codeTemplate.AppendLine("");

      codeTemplate.AppendLine("            FileHandlerResultEntry result = null;");
      codeTemplate.AppendLine("            //If ok:");
      codeTemplate.AppendLine("            result = new FileHandlerResultEntry(FileHandlerResultStatus.Success);");
      codeTemplate.AppendLine("");
      codeTemplate.AppendLine("            //Error:");
      codeTemplate.AppendLine("            result = new FileHandlerResultEntry(FileHandlerResultStatus.Error, \"Some error message\", new Exception());");
      codeTemplate.AppendLine("");
      codeTemplate.AppendLine("            return result;");

      codeTemplate.AppendLine("        }");
      codeTemplate.AppendLine("    }");
      codeTemplate.AppendLine("}");

      return codeTemplate.ToString();
    }

    /// <summary>
    /// Framework assemblies are listed by bare name and left to the compiler to resolve. The add-in
    /// assemblies from GetB1UpReferences get full paths in the executing assembly's folder. Every
    /// entry ends with ';'. If the folder cannot be determined, the result is empty.
    /// </summary>
    public static string GetDefaultReferences() {
      var executingAssemblyPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
      if (executingAssemblyPath != null) {
        var folderPathWithoutProtocol = executingAssemblyPath.Replace("file:\\", string.Empty);

        var result = new StringBuilder();
        result.Append("System.dll;");
        result.Append("System.Data.dll;");
        result.Append("System.Xml.dll;");
        result.Append("System.Xml.Linq.dll;");
        result.Append("System.Data.DataSetExtensions.dll;");
        result.Append("System.Core.dll;");
        result.Append("Microsoft.VisualBasic.dll;");
        result.Append("Microsoft.CSharp.dll;");

        var references = CSharpImportController.GetB1UpReferences();
        foreach (var b1UpReference in references) {
          result.Append(folderPathWithoutProtocol + "\\" + b1UpReference + ";");
        }

        return result.ToString();
      } else {
        return string.Empty;
      }
    }
  }
}
