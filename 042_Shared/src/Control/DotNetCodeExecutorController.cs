/*
 * Expands @-prefixed snippet codes inside a text by compiling and running the stored .NET code
 * that each code names, and puts the returned string in place of the marker.
 * ReplaceDotNotSnippetIfExist finds which codes occur in the text. GetResultFromCode fills dynamic
 * keywords into the snippet body and merges fixed and user references and imports.
 * GetCSharpProvider or GetVbProvider then wraps the body in a class B1UPCODE.B1UPCLASS with a
 * method DynamicCode. The assembly is compiled in memory, created by that exact name and invoked
 * with six objects, whose order must match the casts written into both wrappers. Compile or run
 * errors are shown to the user and produce an empty string.
 */
using SBO.QuariFen;
using SBO.Businesslogic;
using SBO.DI;
using SBO.UI;
using Shared.Model;
using System;
using System.Collections.Generic;
using System.CodeDom.Compiler;
using System.Linq;
using System.Reflection;
using Environment = System.Environment;

namespace Shared.Control
{
    /// <summary>
    /// This controller is responsible for execution of .NET code snippet
    /// </summary>
    public class DotNetCodeExecutorController
    {
        /// <summary>
        /// Returns the text with every occurrence of each known marker replaced. Text with no
        /// markers comes back unchanged. Each matched snippet is compiled and run once, and its
        /// single result replaces all of its occurrences.
        /// </summary>
        public static string ReplaceDotNotSnippetIfExist(string text, B1Form currentForm, AddonData addOnData, DotNetEventObject eventObject = null)
        {
            // Longest codes go first so that a code which is a prefix of another cannot break it.
            // With codes Snip1 and Snip10, replacing @Snip1 first would turn @Snip10 into the
            // Snip1 result followed by 0.
            foreach (var dotNetCode in DotNetCodeController.GetDotNotCode().OrderByDescending(c => c.Code.Length))
            {
                string currentSnippet = "@" + dotNetCode.Code;
                if (text.Contains(currentSnippet))
                {
                    text = text.Replace(currentSnippet, GetResultFromCode(dotNetCode, currentForm, addOnData, eventObject, true));
                }
            }
            return text;
        }
        
        /// <summary>
        /// Compiles the snippet body and, when runCode is true, runs it and returns its string
        /// result. When runCode is false it stops once the class instance exists and returns
        /// "Success", so it serves as a compile check. A body that is empty after keyword
        /// replacement returns an empty string without compiling.
        /// </summary>
        internal static string GetResultFromCode(DotNetCode dotNetCode, B1Form currentForm, AddonData addOnData, DotNetEventObject eventObject, bool runCode)
        {
            // Replace dynamic keywords in the code to run
            string code = DynamicItemData.ReplaceDynamicKeywordsWithData(eventObject?.Row ?? 0, currentForm, dotNetCode.CodeToRun, DynamicItemDataOutputStyle.EscapeEmbeddedDoubleQuoteAndWrapInDoubleQuote, eventObject?.FormDataObjectKey);

            DotNetProgrammingLanauge language = dotNetCode.Language;
            string references = dotNetCode.References;
            string usings = dotNetCode.UsingImports;

            if (code != string.Empty)
            {
                // Add the standard using & reference and fitler out the duplicates
                var referencesToUse = new List<string>() { "System.dll", "Interop.SAPbobsCOM.dll", "Interop.SAPbouiCOM.dll", "SBO_Functions.dll", "Shared.dll" };
                // References and UsingImports are split on semicolons with empty pieces dropped,
                // so neither may be null here. The Where filter runs lazily while the list grows,
                // so a name repeated by the user is added once: "A.dll;A.dll;System.dll" adds only
                // A.dll. Matching is case-sensitive, so "system.dll" would still be added.
                foreach (var userRef in references.Split(new char[] { ';' }, System.StringSplitOptions.RemoveEmptyEntries).Where(userRef => !referencesToUse.Contains(userRef)))
                {
                    referencesToUse.Add(userRef);
                }
                var usingsToUse = new List<string>() { "System", "SAPbobsCOM", "SAPbouiCOM" };
                // Imports are merged the same way, and the three fixed namespaces always come
                // first in the generated source.
                foreach (var userUsing in usings.Split(new char[] { ';' }, System.StringSplitOptions.RemoveEmptyEntries).Where(userUsing => !usingsToUse.Contains(userUsing)))
                {
                    usingsToUse.Add(userUsing);
                }

                // Compiler parameters
                var cp = new CompilerParameters();
                foreach (var reference in referencesToUse)
                {
                    cp.ReferencedAssemblies.Add(reference);
                }
                cp.GenerateInMemory = true;

                CodeDomProvider provider;
                string dynamicCode;
                switch (language)
                {
                    case DotNetProgrammingLanauge.CSharp:
                        GetCSharpProvider(code, usingsToUse, out provider, out dynamicCode);
                        break;
                    case DotNetProgrammingLanauge.VbNet:
                        GetVbProvider(code, usingsToUse, out provider, out dynamicCode);
                        break;
                    // Any language value other than the two handled ones throws, instead of
                    // returning an error text.
                    default:
                        throw new ArgumentException("Error in DotNetCode: Incorrect programming programming language");
                }

                // Create an assembly from the source
                CompilerResults compiled = provider.CompileAssemblyFromSource(cp, new string[] { dynamicCode });

                // Check for errors
                if (compiled.Errors.HasErrors)
                {
                    string errors = compiled.Errors.Count + " Errors:";
                    for (int x = 0; x < compiled.Errors.Count; x++)
                    {
                        // These line numbers count from the top of the generated wrapper, which
                        // starts with the using lines and the method header. The full generated
                        // source is appended to the message so the numbers can be matched to it.
                        errors = errors + "\r\nLine: " + compiled.Errors[x].Line + " - " + compiled.Errors[x].ErrorText;
                    }
                    Notification.MessageBox("Error in DotNetCode: " + errors + "\r\n\r\n" + dynamicCode);
                    return string.Empty;
                }
                
                // Get the class
                object snippetInstance = compiled.CompiledAssembly.CreateInstance("B1UPCODE.B1UPCLASS");
                // The name must match the namespace and class that both wrapper templates declare.
                // Null here means no such class was built.
                if (snippetInstance == null)
                {
                    Notification.MessageBox("Error in DotNetCode: Couldn't load class.");
                    return string.Empty;
                }
                
                if (runCode)
                {
                    // Argument order is fixed: company, application, inner UI form, wrapper form,
                    // event data, add-on data. Both wrappers cast parameters[0] to parameters[5]
                    // in exactly this order. currentForm must be non-null here because its
                    // InnerForm is read.
                    object[] parameters = new object[6];
                    parameters[0] = SBO.DI.Connection.SboCompany;
                    parameters[1] = SBO.UI.Connection.SboApplication;
                    parameters[2] = currentForm.InnerForm;
                    parameters[3] = currentForm;
                    parameters[4] = eventObject;
                    parameters[5] = addOnData;
                    try
                    {
                        // If the snippet returns null, ToString throws. That case, like any
                        // exception the snippet raises, is logged, shown to the user and ends in
                        // the empty string returned below.
                        return snippetInstance.GetType().InvokeMember("DynamicCode", BindingFlags.InvokeMethod, null, snippetInstance, parameters).ToString();
                    }
                    catch (Exception ex)
                    {
                        SBO.Logging.Log.WriteDefaultLogEntry("Error in DotNetCode: " + ex);
                        Notification.MessageBox("Error in DotNetCode: " + ex.Message);
                    }
                }
                else
                {
                    return "Success";
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Builds the C# provider and full source. One using line is written per import, so System
        /// and SAPbobsCOM give "using System;" and "using SAPbobsCOM;", each followed by a newline.
        /// The snippet becomes the body of a string-returning method, so it must return a string on
        /// every path. It can use the locals company, application, form, eventForm, eventData and
        /// addonData.
        /// </summary>
        private static void GetCSharpProvider(string code, IEnumerable<string> usings, out CodeDomProvider provider, out string dynamicCode)
        {
            provider = CodeDomProvider.CreateProvider("CSharp");
            dynamicCode = usings.Aggregate(string.Empty, (current, @using) => current + ("using " + @using + ";" + Environment.NewLine));
            // Wrap the event code in a class/method
            dynamicCode = dynamicCode + "namespace B1UPCODE " + Environment.NewLine + "{ " + Environment.NewLine +
                          "   public class B1UPCLASS " + Environment.NewLine + "   { " + Environment.NewLine +
                          "       public string DynamicCode(params object[] parameters) " + Environment.NewLine + "       { " +
                          Environment.NewLine + "           SAPbobsCOM.Company company = (SAPbobsCOM.Company)parameters[0];" +
                          Environment.NewLine +
                          "           SAPbouiCOM.Application application = (SAPbouiCOM.Application)parameters[1];" +
                          Environment.NewLine + "           SAPbouiCOM.Form form = (SAPbouiCOM.Form)parameters[2];" + Environment.NewLine +
                          "           SBO.UI.B1Form eventForm = (SBO.UI.B1Form)parameters[3];" + Environment.NewLine +
                          "           Shared.Model.DotNetEventObject eventData = (Shared.Model.DotNetEventObject)parameters[4];" +
                          Environment.NewLine + "           SBO.QuariFen.AddonData addonData = (SBO.QuariFen.AddonData)parameters[5];" +
                          Environment.NewLine + code + Environment.NewLine + "       } " + Environment.NewLine + "   } " +
                          Environment.NewLine + "} ";
        }

        /// <summary>
        /// VB counterpart of GetCSharpProvider, with Imports lines and the same six locals. Shared
        /// is bracketed because it is a VB keyword. Only eventData is converted with DirectCast;
        /// the other locals are assigned straight from Object.
        /// </summary>
        private static void GetVbProvider(string code, IEnumerable<string> usings, out CodeDomProvider provider, out string dynamicCode)
        {
            provider = CodeDomProvider.CreateProvider("vb");
            dynamicCode = usings.Aggregate(string.Empty, (current, @using) => current + ("Imports " + @using + Environment.NewLine));
            // Wrap the event code in a class/method
            dynamicCode = dynamicCode + "Namespace B1UPCODE " + Environment.NewLine + "Public Class B1UPCLASS " + Environment.NewLine +
                          "   Public Function DynamicCode(ByVal ParamArray parameters() As Object) As String " + Environment.NewLine +
                          "       Dim company As SAPbobsCOM.Company = parameters(0) " + Environment.NewLine +
                          "       Dim application As SAPbouiCOM.Application = parameters(1) " + Environment.NewLine +
                          "       Dim form As SAPbouiCOM.Form = parameters(2) " + Environment.NewLine +
                          "       Dim eventForm As SBO.UI.B1Form = parameters(3) " + Environment.NewLine +
                          "       Dim eventData As [Shared].Model.DotNetEventObject = DirectCast(parameters(4), [Shared].Model.DotNetEventObject)" +
                          Environment.NewLine + "       Dim addonData as SBO.QuariFen.AddonData = parameters(5) " + Environment.NewLine + code +
                          Environment.NewLine + "End Function " + Environment.NewLine + "End Class " + Environment.NewLine + "End Namespace";
        }
    }
}
