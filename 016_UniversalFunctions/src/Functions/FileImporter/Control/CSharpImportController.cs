/*
 * Compiles C# source supplied by the user into an in-memory assembly and returns an instance of
 * the first compiled type that implements IImporter and has a public parameterless constructor.
 * References come from a semicolon-separated string, resolved by GetReferencesFromString against
 * the folder of the executing assembly for the names listed by GetB1UpReferences. Compiler errors
 * are combined into one exception that lists each entry's line and text.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.CSharp;
using SBO.Logging;
using UniversalFunctions.Public.FileImporter;

namespace UniversalFunctions.Functions.FileImporter.Control {
  class CSharpImportController {
    public static IImporter GetImporter(string cSharp, string references) {
      // Null or empty source is rejected before compiling. Whitespace-only source still reaches
      // the compiler.
      if (string.IsNullOrEmpty(cSharp)) {
        throw new Exception("Import C# where empty. Please correct your code");
      }

      var assembly = LoadAssemblyFromSource(cSharp, references);

      // Picks only the first matching type in GetTypes order. Any further importer classes in the
      // same source are ignored.
      var type = assembly.GetTypes().FirstOrDefault(t => t.GetInterfaces().Contains(typeof(IImporter)) && t.GetConstructor(Type.EmptyTypes) != null);

      if (type == null) {
        throw new Exception("Could not find the require interface in the compiled code (ISourceData). Please make sure your code extends the required interface.");
      }

      var result = Activator.CreateInstance(type) as IImporter;

      if (result == null) {
        throw new Exception("Could not find the create instance of the compiled code (ISourceData). Please make sure your code extends the required interface and that the code is correct.");
      }

      return result;
    }
    private static CompilerParameters GetParameters(string references) {
      // Builds a library rather than an executable and loads it in memory.
      var parameters = new CompilerParameters { GenerateExecutable = false, GenerateInMemory = true };

      var referencesFromString = GetReferencesFromString(references);

      foreach (var reference in referencesFromString) {
        parameters.ReferencedAssemblies.Add(reference);
      }

      return parameters;
    }

    /// <summary>
    /// Resolution examples: an existing file given with a directory is added as it is. An existing
    /// bare name, checked against the working directory, is prefixed with the assembly folder. A
    /// missing "SBO.DataAccess.dll" is replaced by its copy in the assembly folder, or logged and
    /// dropped if that copy is absent. Any other missing name, such as "System.dll", is passed
    /// through for the compiler to resolve.
    /// </summary>
    public static IEnumerable<string> GetReferencesFromString(string references) {
      var parameters = new List<string>();

      var executingAssemblyPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

      if (executingAssemblyPath != null) {
        // Strips a "file:\" prefix, in case the location is given in that form.
        var folderPathWithoutProtocol = executingAssemblyPath.Replace("file:\\", string.Empty);

        // RemoveEmptyEntries drops the gaps from ";;" or a trailing ';', which
        // GetDefaultReferences always produces.
        foreach (var addonReference in references.Split(new[] { ";" }, StringSplitOptions.RemoveEmptyEntries)) {
          if (File.Exists(addonReference)) {
            if (string.IsNullOrEmpty(Path.GetDirectoryName(addonReference))) {
              parameters.Add(folderPathWithoutProtocol + "\\" + addonReference);
            } else {
              parameters.Add(addonReference);
            }
          } else {
            var didFind = false;
            foreach (var b1UpReference in GetB1UpReferences()) {
              var referenceFileName = Path.GetFileName(addonReference);
              // The match is exact and case-sensitive, so "sbo.dataaccess.dll" is not treated as a
              // known assembly.
              if (referenceFileName == b1UpReference) {
                didFind = true;
                var assemblyPath = folderPathWithoutProtocol + "\\" + referenceFileName;

                if (File.Exists(assemblyPath)) {
                  parameters.Add(assemblyPath);
                } else {
                  Log.WriteDefaultLogEntry("Could not add reference: " + assemblyPath);
                }
              }
            }

            if (!didFind) {
              parameters.Add(addonReference);
            }
          }
        }
      } else {
        throw new Exception("Could not find GetExecutingAssembly directory name");
      }

      return parameters;
    }
    /// <summary>
    /// Returns a new list on each call. GetDefaultReferences uses the same names to build its
    /// default string.
    /// </summary>
    public static List<string> GetB1UpReferences() {
      return new List<string> {
        "Interop.SAPbobsCOM.dll",
        "Interop.SAPbouiCOM.dll",
        "SBO_Functions.dll",
        "UniversalFunctions.dll",
        "Elderix.Utilities.dll",
        "SBO.DataAccess.dll"
      };
    }

    private static Assembly LoadAssemblyFromSource(string cSharp, string references) {
      // Asks the CodeDom provider for the v4.0 compiler.
      var codeProvider = new CSharpCodeProvider(new Dictionary<string, string> { { "CompilerVersion", "v4.0" } });
      var parameters = GetParameters(references);
      var compileRets = codeProvider.CompileAssemblyFromSource(parameters, cSharp);

      if (compileRets.Errors.HasErrors) {
        // Errors.Count includes warnings too, so two errors and one warning give "3 Errors:"
        // followed by three lines.
        string errorMessage = "Could not compile code: " + compileRets.Errors.Count + " Errors:";
        for (int x = 0; x < compileRets.Errors.Count; x++) {
          errorMessage = errorMessage + "\r\nLine: " +
                        compileRets.Errors[x].Line + " - " +
                        compileRets.Errors[x].ErrorText;
        }

        throw new Exception(errorMessage);
      }

      return compileRets.CompiledAssembly;
    }
  }
}
