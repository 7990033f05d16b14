/*
 * Compiles user-supplied C# source at run time and runs it to produce export data or to mark a
 * document as handled. Each public entry point follows the same steps. It substitutes the document
 * key into the source and compiles it in memory with references resolved by
 * GetReferencesFromString. It then takes the first type that implements the expected interface and
 * has a public parameterless constructor, and calls its single method with a parameters object
 * carrying the key and the logger. For header and line data, the user code writes into
 * SourceDataCollection objects, which are then flattened into plain dictionaries, with nested
 * collections becoming lists of dictionaries. Every call compiles and loads a fresh assembly.
 */
using System;
using System.Collections.Generic;
using System.CodeDom.Compiler;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Microsoft.CSharp;
using UniversalFunctions.Public.FileExporter;
using UniversalFunctions.Public.Log;

namespace UniversalFunctions.Functions.FileExporter.Control
{
    public static class CShapController
   {
      /// <summary>
      /// Returns an empty dictionary only when the source is empty. An empty references string
      /// still compiles, just with no extra assemblies referenced. Compile errors, a missing
      /// implementing type and failures inside the user code all surface as exceptions.
      /// </summary>
      public static Dictionary<string, object> GetHeaderLevelDictionaryFromCSharp(string key, string cSharp, string references, LogController logging)
      {
         if (string.IsNullOrEmpty(cSharp)) return new Dictionary<string, object>();
         logging.WriteLogEntry("Starting compile of C# for header/footer data");
         // The key is replaced into the source text before compiling, so each document gets its
         // own compiled code.
         cSharp = DocKeyReplaceController.ReplaceDocKeyWithData(key, cSharp);
         logging.WriteLogEntry("Compiling done");
         var assembly = LoadAssemblyFromSource(cSharp, references);

         //look for interface IHeaderSourceData
         var type = assembly.GetTypes().FirstOrDefault(t =>
            t.GetInterfaces().Contains(typeof (IHeaderSourceData)) &&
            t.GetConstructor(Type.EmptyTypes) != null);

         // GetInterfaces includes interfaces inherited from base types. GetConstructor with
         // EmptyTypes finds only a public parameterless constructor, so a class without one is
         // skipped even if it implements the interface. When several types qualify, the first one
         // returned by GetTypes is used.
         if (type == null)
         {
            logging.WriteLogEntry("Could not find the require interface in the compiled code (ISourceData). Please make sure your code extends the required interface.");
            throw new Exception("Could not find the require interface in the compiled code (ISourceData). Please make sure your code extends the required interface.");
         }

         //create instance
         var instance = Activator.CreateInstance(type) as IHeaderSourceData;
         if (instance == null)
         {
            logging.WriteLogEntry("Could not find the create instance of the compiled code (ISourceData). Please make sure your code extends the required interface and that the code is correct.");
            throw new Exception("Could not find the create instance of the compiled code (ISourceData). Please make sure your code extends the required interface and that the code is correct.");
         }

         // The user code fills this collection through the parameters object; it is created here
         // so the result can be read back after the call returns.
         var sourceDataCollection = new SourceDataCollection();
         instance.CreateHeaderSourceData(new HeaderSourceDataParameters(key, sourceDataCollection, logging));
         return TransformHeaderSourceDataCollectionToDictionary(sourceDataCollection);

      }


      /// <summary>
      /// Unlike the header path, this returns an empty list when either the source or the
      /// references string is empty. Each element of the result is one line, built from the row
      /// dictionaries the user code appends.
      /// </summary>
      public static List<Dictionary<string, object>> GetLineDictionaryFromCSharp(string key, string cSharp, string references, LogController logging)
      {
         if(string.IsNullOrEmpty(cSharp) || string.IsNullOrEmpty(references)) return new List<Dictionary<string, object>>();

         logging.WriteLogEntry("Starting compile of C# for line data");
         cSharp = DocKeyReplaceController.ReplaceDocKeyWithData(key, cSharp);
         var assembly = LoadAssemblyFromSource(cSharp, references);
         logging.WriteLogEntry("Compiling done");

         //look for interface ILineSourceData
         var type = assembly.GetTypes().FirstOrDefault(t =>
            t.GetInterfaces().Contains(typeof(ILineSourceData)) &&
            t.GetConstructor(Type.EmptyTypes) != null);

         if (type == null)
         {
            logging.WriteLogEntry("Could not find the require interface in the compiled code (ISourceData). Please make sure your code extends the required interface.");
            throw new Exception("Could not find the require interface in the compiled code (ISourceData). Please make sure your code extends the required interface.");
         }

         //create instance
         var instance = Activator.CreateInstance(type) as ILineSourceData;
         if (instance == null)
         {
            logging.WriteLogEntry("Could not find the create instance of the compiled code (ISourceData). Please make sure your code extends the required interface and that the code is correct.");
            throw new Exception("Could not find the create instance of the compiled code (ISourceData). Please make sure your code extends the required interface and that the code is correct.");
         }

         //create line data
         var sourceDataCollection = new List<Dictionary<string, SourceDataCollection>>();
         // The user code appends one dictionary per line, mapping names to SourceDataCollection
         // objects whose entries are later merged into one flat dictionary for that line.
         instance.CreateLineSourceData(new LineSourceDataParameters(key, sourceDataCollection, logging));
         return TransformLineSourceDataCollectionToDictionary(sourceDataCollection);
      }


      /// <summary>
      /// Returns without doing anything when the source or the references string is empty.
      /// Otherwise any compile or lookup failure throws, and exceptions from the user code pass
      /// through to the caller.
      /// </summary>
      public static void ExecuteMarkAsHandled(string key, string cSharp, string references, LogController logging)
      {
         if (string.IsNullOrEmpty(cSharp) || string.IsNullOrEmpty(references)) return;

         logging.WriteLogEntry("Starting compile of C# for execute mark as handled");
         cSharp = DocKeyReplaceController.ReplaceDocKeyWithData(key, cSharp);
         var assembly = LoadAssemblyFromSource(cSharp, references);
         logging.WriteLogEntry("Compiling done");

         //look for interface IMarkAsHandled
         var type = assembly.GetTypes().FirstOrDefault(t =>
            t.GetInterfaces().Contains(typeof(IMarkAsHandled)) &&
            t.GetConstructor(Type.EmptyTypes) != null);

         if (type == null)
         {
            logging.WriteLogEntry("Could not find the require interface in the compiled code (IMarkAsHandled). Please make sure your code extends the required interface.");
            throw new Exception("Could not find the require interface in the compiled code (IMarkAsHandled). Please make sure your code extends the required interface.");
         }

         //create instance
         var instance = Activator.CreateInstance(type) as IMarkAsHandled;
         if (instance == null)
         {
            logging.WriteLogEntry("Could not find the create instance of the compiled code (IMarkAsHandled). Please make sure your code extends the required interface and that the code is correct.");
            throw new Exception("Could not find the create instance of the compiled code (IMarkAsHandled). Please make sure your code extends the required interface and that the code is correct.");
         }

         instance.MarkAsHandled(new MarkAsHandledParameters(key, logging));
      }

      /// <summary>
      /// Builds a library rather than an executable and keeps it in memory, so the compiled code
      /// comes back as a loaded Assembly.
      /// </summary>
      private static CompilerParameters GetParameters(string references)
      {
         var compilerParams = new CompilerParameters
         {
            GenerateExecutable = false,
            GenerateInMemory = true
         };

         foreach (var reference in GetReferencesFromString(references))
         {
            compilerParams.ReferencedAssemblies.Add(reference);
         }
         return compilerParams;
      }

      /// <summary>
      /// Turns a semicolon-separated list into the paths passed to the compiler; empty entries,
      /// such as one after a trailing semicolon, are dropped, and an empty string yields no
      /// references. An entry that File.Exists finds is kept, except that a bare file name is
      /// rewritten under this assembly's folder. A missing entry whose file name matches a name in
      /// GetB1UpReferences is looked up in that folder. Any other missing entry is passed through
      /// unchanged for the compiler to resolve.
      /// </summary>
      public static IEnumerable<string> GetReferencesFromString(string references)
      {
         var result = new List<string>();
         // The folder of this assembly. Taken from Location: CodeBase is a URI, which under Mono
         // gives "file:/..." and no usable path; the "file:\" strip below is then a no-op.
         var dllFolder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
         if (dllFolder != null)
         {
            dllFolder = dllFolder.Replace("file:\\", string.Empty);
            var allReferences = references.Split(new[] { ";" }, StringSplitOptions.RemoveEmptyEntries);
            foreach (var reference in allReferences)
            {
               if (File.Exists(reference))
               {
                  if (string.IsNullOrEmpty(Path.GetDirectoryName(reference)))
                  {
                     result.Add(dllFolder + "\\" + reference);
                  }
                  else
                  {
                     result.Add(reference);
                  }
               }
               else
               {
                  //try to resolve from B1UP client folder
                  //check if this references exist in any of the dlls
                  var founded = false;
                  // Example: if C:\Old\SBO_Functions.dll does not exist, its file name still
                  // matches the list, so the entry becomes the assembly folder plus
                  // \SBO_Functions.dll when that file exists, and is dropped with a log entry when
                  // it does not. The name comparison is exact and case-sensitive.
                  foreach (var b1UpReference in GetB1UpReferences())
                  {
                     var tempReference = Path.GetFileName(reference);
                     if (tempReference == b1UpReference)
                     {
                        founded = true;
                        var fullPath = dllFolder + "\\" + tempReference;
                        if (File.Exists(fullPath)) result.Add(fullPath);
                        else SBO.Logging.Log.WriteDefaultLogEntry("Could not add reference: " + fullPath);
                     }
                  }
                  // Only entries that matched no known file name reach here, and they are kept
                  // exactly as written.
                  if(!founded) result.Add(reference);
               }
            }
         }
         else
         {
            throw new Exception("Could not find GetExecutingAssembly directory name");
         }

         return result;
      }

      /// <summary>
      /// These names are compared against the file-name part of each missing entry; a match is
      /// redirected to this assembly's folder.
      /// </summary>
      private static List<string> GetB1UpReferences()
      {
         // a list of dll's in the B1UP folder that user might reference in their code.
         return new List<string>
         {
            "Interop.SAPbobsCOM.dll",
            "Interop.SAPbouiCOM.dll",
            "SBO_Functions.dll",
            "UniversalFunctions.dll",
            "Elderix.Utilities.dll",
            "SBO.DataAccess.dll"
         };
      }

      /// <summary>
      /// Compiles with the v4.0 C# compiler. Only errors stop the load; warnings alone still return
      /// the assembly. On failure the message counts and lists every entry in the Errors
      /// collection, warnings included, each with its line, for example "Could not compile code: 1
      /// Errors:" followed by "Line: 7 - ..." on a new line.
      /// </summary>
      private static Assembly LoadAssemblyFromSource(string cSharp, string references)
      {
         var providerOptions = new Dictionary<string, string>
            {   
                {"CompilerVersion", "v4.0"}
            };

         var provider = new CSharpCodeProvider(providerOptions);
         var compiledResult = provider.CompileAssemblyFromSource(GetParameters(references), cSharp);

         if (compiledResult.Errors.HasErrors)
         {
            var sb = new StringBuilder("Could not compile code: ");
            sb.Append(compiledResult.Errors.Count);
            sb.Append(" Errors:");
            for (var x = 0; x < compiledResult.Errors.Count; x++)
            {
               sb.Append("\r\nLine: ");
               sb.Append(compiledResult.Errors[x].Line);
               sb.Append(" - ");
               sb.Append(compiledResult.Errors[x].ErrorText);
            }

            throw new Exception(sb.ToString());
         }

         return compiledResult.CompiledAssembly;
      }


      /// <summary>
      /// Copies top-level entries as they are, except values that are
      /// List&lt;SourceDataCollection&gt;, which become a list of dictionaries under the same key.
      /// Dictionary.Add throws ArgumentException if a key repeats.
      /// </summary>
      private static Dictionary<string, object> TransformHeaderSourceDataCollectionToDictionary(SourceDataCollection collection)
      {
         var dict = new Dictionary<string, object>();
         foreach (var kvp in collection.Objects)
         {
            var value = kvp.Value as List<SourceDataCollection>;
            if (value != null)
            {
               HandeSubDataCollection(dict, kvp.Key, value);
            }
            else
            {
               dict.Add(kvp.Key, kvp.Value);
            }
         }
         
         return dict;
      }

      /// <summary>
      /// Produces one dictionary per line. The SourceDataCollection values of a line are merged
      /// into one dictionary and their outer keys are dropped, so {A: {X:1}, B: {Y:2}} becomes
      /// {X:1, Y:2}. Names must therefore be unique across all collections of that line, or Add
      /// throws.
      /// </summary>
      private static List<Dictionary<string, object>> TransformLineSourceDataCollectionToDictionary(List<Dictionary<string, SourceDataCollection>> values)
      {
         var dictionaryCollection = new List<Dictionary<string, object>>();
         foreach (var value in values)
         {
            var dict = new Dictionary<string, object>();
            foreach (var kvp in value.SelectMany(sourceDataCollection => sourceDataCollection.Value.Objects))
            {
               var collection = kvp.Value as List<SourceDataCollection>;
               if (collection != null)
               {
                  HandeSubDataCollection(dict, kvp.Key, collection);
               }
               else
               {
                  dict.Add(kvp.Key, kvp.Value);
               }
            }

            dictionaryCollection.Add(dict);
         }

         return dictionaryCollection;
      }


      /// <summary>
      /// Recursive: each nested collection becomes one dictionary, and any deeper
      /// List&lt;SourceDataCollection&gt; inside it is handled the same way. So {LINES: [c1, c2]}
      /// ends as addTo[LINES] = [dict1, dict2]. The depth is limited only by the call stack.
      /// </summary>
      private static void HandeSubDataCollection(Dictionary<string, object> addTo, string key, List<SourceDataCollection> dataCollection)
      {
         var list = new List<Dictionary<string, object>>();
         foreach (var sourceDataCollection in dataCollection)
         {
            var dict = new Dictionary<string, object>();
            foreach (var kvtemp in sourceDataCollection.Objects)
            {
               var subValue = kvtemp.Value as List<SourceDataCollection>;
               if (subValue != null)
               {
                  HandeSubDataCollection(dict, kvtemp.Key, subValue);
               }
               else
               {
                  dict.Add(kvtemp.Key, kvtemp.Value);
               }
            }

            list.Add(dict);
         }

         addTo.Add(key, list);
      }

   }
}
