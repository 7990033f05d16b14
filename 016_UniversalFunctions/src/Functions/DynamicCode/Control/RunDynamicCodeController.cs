/*
 * Runs user-configured script code inside the add-on. Execute takes the code text from a
 * configuration, or from a file that the text names, and fills in form-data keywords when
 * activation arguments exist. It then hands the text to CompileAndRunCode, which wraps it in the
 * fixed class B1UPCODE.B1UPCLASS with a DynamicCode method and compiles it with the CodeDom C# or
 * VB provider. It then creates an instance and invokes it with the company, UI application, form,
 * event and add-on data. Compile errors, a missing class and exceptions from the invoked code are
 * reported through Notify rather than thrown. A null activation argument marks a run from the
 * server component.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UniversalFunctions.Functions.DynamicCode.Model;
using UniversalFunctions.Model;
using static Elderix.Utilities.EventHelper;
using SBO.QuariFen;
using SBO.DI;
using SBO.Businesslogic;
using SBO.UI;
namespace UniversalFunctions.Functions.DynamicCode.Control
{
    /// <summary>
    /// The run dynamic code controller.
    /// </summary>
    public class RunDynamicCodeController
    {
        #region Events
        /// <summary>
        /// Backing delegate for Notify, initialised with an empty handler so that the calls
        /// this.notify(...) below need no null check even when nobody has subscribed.
        /// </summary>
        private event EventHandler<NotifyEventArgs> notify = delegate { };

        /// <summary>
        /// The notify.
        /// </summary>
        public event EventHandler<NotifyEventArgs> Notify
        {
            add
            {
                lock (this.notify)
                {
                    this.notify += value;
                }
            }
            remove
            {
                lock (this.notify)
                {
                    this.notify -= value;
                }
            }
        }
        #endregion
        #region Runner
        /// <summary>
        ///     Loads the dynamic code from the database and uses it
        /// </summary>
        /// <param name="configuration">The configuration containing the wanted dynamic code</param>
        /// <param name="activationsArguments">The activations arguments.</param>
        public void Execute(Configuration configuration, IFunctionActivationArguments activationsArguments = null)
        {
            // Clone so we don't manipulate the local instance
            ConfigurationDynamicCode dynamicCode = configuration.DynamicCode.Clone();

            var code = dynamicCode.Code;
            // A script whose text starts with codefromfile (any case) names a file instead of
            // holding code. The path is the text between the first "(" and the last ")" with all
            // double quotes removed. For CodeFromFile("a.cs"), "(" is at 12 and ")" at 19, so
            // Substring(13, 6) gives "a.cs" with its quotes, and stripping them leaves a.cs.
            if (code.ToLowerInvariant().StartsWith("codefromfile"))
            {
                try
                {
                    int startIndex = code.IndexOf("(");
                    int lastIndex = code.LastIndexOf(")");
                    // If either parenthesis is missing, IndexOf or LastIndexOf returns -1 and
                    // Substring throws. That exception, like a missing file, lands in the catch
                    // below and stops the run with a message box.
                    StreamReader stream = new StreamReader(code.Substring(startIndex + 1, lastIndex - startIndex - 1).Replace("\"", string.Empty), Encoding.Default);
                    code = stream.ReadToEnd();
                }
                catch (Exception e)
                {
                    this.notify(this, new NotifyEventArgs("Error getting dynamic code from external source: " + e.Message, NotificationType.MessageBox));
                    return;
                }
            }

            // Keyword replacement needs the target row, form and event, so it only happens when
            // activation arguments were given; a server-component run compiles the text as it
            // stands.
            if (!this.IsCodeRunOnServerComponent(activationsArguments))
            {
                code = DynamicItemData.ReplaceDynamicKeywordsWithData(activationsArguments.CommonEvent.TargetRow, activationsArguments.CurrentForm, code, DynamicItemDataOutputStyle.FormattedValue, activationsArguments.CommonEvent.FormDataObjectKey);
            }

            var language = dynamicCode.Language;
            var references = dynamicCode.References;
            var usings = dynamicCode.UsingImports;

            //CleanMemory
            System.GC.Collect();

            // Checked after file loading and keyword replacement, so an empty file also ends in
            // the warning instead of a compile.
            if (code != string.Empty)
            {
                this.CompileAndRunCode(code, language, references, usings, activationsArguments, true);
            }
            else
            {
                this.notify(this, new NotifyEventArgs("No Dynamic Code to run", NotificationType.Warning));
            }
        }
        #endregion
        #region Compile Code

        /// <summary>
        /// Compiles and runs the code.
        /// </summary>
        /// <param name="code">The code.</param>
        /// <param name="programmingLanguage">The Programming Language.</param>
        /// <param name="references">The references.</param>
        /// <param name="usings">The usings.</param>
        /// <param name="activationsArguments">The activations Arguments.</param>
        /// <param name="runCode">Set to false if code shall be compiled but not actually ran.</param>
        /// <returns>Returns True if was able to compile.</returns>
        public bool CompileAndRunCode(string code, ProgrammingLanguage programmingLanguage, string references, string usings, IFunctionActivationArguments activationsArguments, bool runCode)
        {
            //Find the dynamic reference assemblies beside this assembly (the add-on folder), as the file exporter and importer do
            var directory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            // Default references every compile gets: System plus the interop and add-on assemblies
            // expected in the folder of the executing assembly.
            var referencesToUse = new List<string>() { "System.dll", directory + "\\Interop.SAPbobsCOM.dll", directory + "\\Interop.SAPbouiCOM.dll", directory + "\\SBO_Functions.dll", directory + "\\UniversalFunctions.dll", directory + "\\SBO.DataAccess.dll" };

            //Add the referenceassemblies configured in the dynamic code.
            var refs = references.Split(new [] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            // User references come from a semicolon-separated string, skipping empty entries and
            // exact-text duplicates of the defaults. For example, "System.dll;;Extra.dll" adds
            // only Extra.dll. Entries are not trimmed, so " Extra.dll" stays a separate entry.
            foreach (string userRef in refs.Where(userRef => !referencesToUse.Contains(userRef)))
            {
                referencesToUse.Add(userRef);
            }

            //Add used usinginformations
            var usingsToUse = new List<string>() { "System", "SAPbobsCOM", "SAPbouiCOM" };
            // Usings are merged the same way. Each resulting name becomes a using line (C#) or an
            // Imports line (VB) at the top of the generated source.
            var uses = usings.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string userUsing in uses.Where(userUsing => !usingsToUse.Contains(userUsing)))
            {
                usingsToUse.Add(userUsing);
            }

            //Compile the code
            var parameters = new CompilerParameters();
            foreach (var referenceAssembly in referencesToUse)
            {
                parameters.ReferencedAssemblies.Add(referenceAssembly);
            }
            // With no user references the assembly is kept in memory only; once any user reference
            // is configured, CodeDom writes the compiled assembly to a file instead.
            parameters.GenerateInMemory = refs.Length==0;

            CodeDomProvider provider;
            string dynamicCode;
            // The language picks both the provider and the wrapper template. Any other value
            // throws here and is not caught in this method.
            switch (programmingLanguage)
            {
                case ProgrammingLanguage.CSharp:
                    this.GetCSharpProvider(code, usingsToUse, out provider, out dynamicCode);
                    break;
                case ProgrammingLanguage.VbNet:
                    this.GetVbProvider(code, usingsToUse, out provider, out dynamicCode);
                    break;

                default:
                    throw new ArgumentException("Incorrect programming programmingLanguage");
            }

            var result = provider.CompileAssemblyFromSource(parameters, dynamicCode);
            // The error text lists the count, then each error's line and message. Line numbers
            // count from the top of the generated source, including the using lines and the
            // wrapper, so the full generated source is appended to the message for matching.
            if (result.Errors.HasErrors)
            {
                var errorText = result.Errors.Count + " Errors:";
                for (var i = 0; i < result.Errors.Count; i++)
                {
                    errorText = errorText + "\r\nLine: " + result.Errors[i].Line + " - " + result.Errors[i].ErrorText;
                }

                this.notify(this, new NotifyEventArgs(errorText + "\r\n\r\n" + dynamicCode, NotificationType.MessageBox));
                return false;
            }

            // The name must match the namespace and class written by GetCSharpProvider and
            // GetVbProvider; a null instance is reported instead of invoked.
            var instance = result.CompiledAssembly.CreateInstance("B1UPCODE.B1UPCLASS");
            if (instance == null)
            {
                this.notify(this, new NotifyEventArgs("Couldn't load class.", NotificationType.MessageBox));
                return false;
            }

            // With runCode false the method only checks that the code compiles and creates an
            // instance, returning true without invoking anything.
            if (runCode)
            {
                //Define the parameters for the method and invoke the method - in the instance using the parameters
                var dynamicParameters = new object[6];
                dynamicParameters[0] = SBO.DI.Connection.SboCompany;
                if (!this.IsCodeRunOnServerComponent(activationsArguments))
                {
                    dynamicParameters[1] = SBO.UI.Connection.SboApplication;
                    dynamicParameters[2] = activationsArguments.CurrentForm.InnerForm;
                    dynamicParameters[3] = activationsArguments.CurrentForm;
                    dynamicParameters[4] = activationsArguments.CommonEvent;
                    dynamicParameters[5] = activationsArguments.AddOnData;
                }

                try
                {
                    //Load any user-references that has been defined
                    foreach (var userRef in refs)
                    {
                        // User references are loaded into the process before the invoke so the
                        // compiled code can resolve them at run time. Entries that are not
                        // existing file paths, such as plain framework names, are skipped, and a
                        // failed load only raises a warning.
                        if (File.Exists(userRef))
                        {
                            //Attempt to load the reference assembly.
                            try
                            {
                                Assembly.LoadFrom(userRef);
                            }
                            catch (Exception ex)
                            {
                                this.notify(this, new NotifyEventArgs("Could not load user-assembly: " + userRef + " - " + ex.Message, NotificationType.Warning));
                            }
                        }

                    }
                    // Exceptions thrown inside DynamicCode reach the catch wrapped by reflection,
                    // so the inner exception's message is appended to show the script's own error.
                    instance.GetType().InvokeMember("DynamicCode", BindingFlags.InvokeMethod, null, instance, dynamicParameters);
                }
                catch (Exception e)
                {
                    var innerException = string.Empty;
                    if (e.InnerException != null)
                    {
                        innerException = " - " + e.InnerException.Message;
                    }

                    this.notify(this, new NotifyEventArgs(e.Message + innerException, NotificationType.MessageBox));
                }
            }

            // True means compiled and instantiated; a run-time exception in the script was only
            // notified and does not change this result.
            return true;
        }
        /// <summary>
        /// Determines whether the code is run without activation arguments, i.e. from the server component.
        /// </summary>
        /// <param name="activationsArguments"></param>
        /// <returns></returns>
        private bool IsCodeRunOnServerComponent(IFunctionActivationArguments activationsArguments)
        {
            return activationsArguments == null ? true : false;
        }

        /// <summary>
        ///     Gets the c sharp provider.
        /// </summary>
        /// <param name="code">The code.</param>
        /// <param name="usings">The usings.</param>
        /// <param name="provider">The provider.</param>
        /// <param name="dynamicCode"></param>
        private void GetCSharpProvider(string code, IEnumerable<string> usings, out CodeDomProvider provider, out string dynamicCode)
        {
            provider = CodeDomProvider.CreateProvider("CSharp");

            // Builds one using line per name. For example, ["System", "SAPbobsCOM"] gives "using
            // System;" and "using SAPbobsCOM;", each followed by a newline.
            dynamicCode = usings.Aggregate(string.Empty, (current, @using) => current + ("using " + @using + ";" + Environment.NewLine));

            // The user text becomes the body of DynamicCode, after locals that cast each parameter
            // slot. Scripts can refer to company, application, form, eventForm, eventData and
            // addonData, and must be valid statements inside a method body.
            dynamicCode = dynamicCode + ("namespace B1UPCODE " + Environment.NewLine + "{ " + Environment.NewLine + "   public class B1UPCLASS " +
                                               Environment.NewLine + "   { " + Environment.NewLine +
                                               "       public void DynamicCode(params object[] parameters) " +
                                               Environment.NewLine + "       { " + Environment.NewLine +
                                               "           SAPbobsCOM.Company company = (SAPbobsCOM.Company)parameters[0];" +
                                               Environment.NewLine +
                                               "           SAPbouiCOM.Application application = (SAPbouiCOM.Application)parameters[1];" +
                                               Environment.NewLine +
                                               "           SAPbouiCOM.Form form = (SAPbouiCOM.Form)parameters[2];" +
                                               Environment.NewLine +
                                               "           SBO.UI.B1Form eventForm = (SBO.UI.B1Form)parameters[3];" +
                                               Environment.NewLine +
                                               "           UniversalFunctions.Model.CommonEventObject eventData = (UniversalFunctions.Model.CommonEventObject)parameters[4];" +
                                               Environment.NewLine +
                                               "           SBO.QuariFen.AddonData addonData = (SBO.QuariFen.AddonData)parameters[5];" +
                                               Environment.NewLine + code + Environment.NewLine + "       } " +
                                               Environment.NewLine + "   } " + Environment.NewLine + "} ");
        }

        /// <summary>
        ///     Gets the vb provider.
        /// </summary>
        /// <param name="code">The code.</param>
        /// <param name="usings">The usings.</param>
        /// <param name="provider">The provider.</param>
        /// <param name="dynamicCode"></param>
        private void GetVbProvider(string code, IEnumerable<string> usings, out CodeDomProvider provider, out string dynamicCode)
        {
            provider = CodeDomProvider.CreateProvider("vb");

            // VB form of the usings: "Imports " plus the name per line, with no terminator.
            dynamicCode = usings.Aggregate(string.Empty, (current, @using) => current + ("Imports " + @using + Environment.NewLine));

            // Same wrapper as the C# version, with each local assigned straight from the Object
            // array slot without an explicit cast.
            dynamicCode = dynamicCode + ("Namespace B1UPCODE " + Environment.NewLine + "Public Class B1UPCLASS " +
                                               Environment.NewLine +
                                               "   Public Sub DynamicCode(ByVal ParamArray parameters() As Object) " +
                                               Environment.NewLine +
                                               "       Dim company As SAPbobsCOM.Company = parameters(0) " +
                                               Environment.NewLine +
                                               "       Dim application As SAPbouiCOM.Application = parameters(1) " +
                                               Environment.NewLine +
                                               "       Dim form As SAPbouiCOM.Form = parameters(2) " +
                                               Environment.NewLine +
                                               "       Dim eventForm As SBO.UI.B1Form = parameters(3) " +
                                               Environment.NewLine +
                                               "       Dim eventData As UniversalFunctions.Model.CommonEventObject = parameters(4) " +
                                               Environment.NewLine +
                                               "       Dim addonData as SBO.QuariFen.AddonData = parameters(5) " +
                                               Environment.NewLine + code + Environment.NewLine + "End Sub " +
                                               Environment.NewLine + "End Class " + Environment.NewLine + "End Namespace");
        }

        #endregion
    }
}
