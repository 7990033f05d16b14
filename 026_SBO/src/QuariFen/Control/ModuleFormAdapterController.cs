/*
 * Finds every concrete IModuleForm type in a module's assembly and registers one instance of each
 * in the module form collection, constructing each one with the add-on data. Types already
 * registered under the same full name are skipped, so a second call adds no duplicates. When the
 * assembly's types cannot all be loaded, the loader errors are gathered into one readable
 * exception.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;

namespace SBO.QuariFen.Control
{
    using System;
    using System.Linq;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Text;

    /// <summary>
    /// The module form adapter controller.
    /// </summary>
    public static class ModuleFormAdapterController
    {
        #region Privates

        /// <summary>
        /// The find and register i module forms.
        /// </summary>
        /// <param name="callingModule">
        /// The calling Module.
        /// </param>
        /// <param name="moduleFormCollection">
        /// The module form collection.
        /// </param>
        /// <param name="addonData">
        /// The addon data.
        /// </param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void FindAndRegisterIModuleForms(IModule callingModule, ModuleFormCollection moduleFormCollection, AddonData addonData)
        {
            try
            {
                var moduleAssembly = Assembly.GetAssembly(callingModule.GetType());

                // Abstract classes and interfaces are excluded because they cannot be
                // instantiated. GetTypes runs here, and this is where a
                // ReflectionTypeLoadException arises.
                var types =
                    moduleAssembly.GetTypes()
                        .Where(type => typeof(IModuleForm).IsAssignableFrom(type) && !type.IsAbstract);

                foreach (var type in types)
                {
                    var fullName = type.FullName;
                    if (!moduleFormCollection.Exist(fullName))
                    {
                        // Each form type needs a public constructor taking a single AddonData;
                        // otherwise CreateInstance throws, and that exception is not caught here.
                        var moduleForm = (IModuleForm)Activator.CreateInstance(type, new object[] { addonData });
                        moduleFormCollection.Add(moduleForm);
                    }
                }
            }
            catch (ReflectionTypeLoadException e)
            {
                // The message lists each loader error on its own, appends the fusion log for
                // missing-file errors and adds a blank line after each. The original exception is
                // kept as the inner exception.
                var stringBuilder = new StringBuilder();
                foreach (var nuget in e.LoaderExceptions)
                {
                    stringBuilder.AppendLine(nuget.Message);
                    var fileNotFoundException = nuget as System.IO.FileNotFoundException;
                    if (!string.IsNullOrEmpty(fileNotFoundException?.FusionLog))
                    {
                        stringBuilder.AppendLine("Fusion Log:");
                        stringBuilder.AppendLine(fileNotFoundException.FusionLog);
                    }

                    stringBuilder.AppendLine();
                }

                throw new Exception(stringBuilder.ToString(), e);
            }
        }
        #endregion
    }
}
