/*
 * Creates and registers every hosted form class found in the calling module's assembly, passing
 * the add-on data to each constructor. A type load failure becomes a single exception whose
 * message lists every loader error and, for missing files, the assembly binding log.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using SBO.Businesslogic;
using SBO.UI.HostedForm.Control;
using SBO.UI.HostedForm.View;

namespace SBO.QuariFen.Control
{
    /// <summary>
    /// Finds and registers hosted forms of an add-on module.
    /// </summary>
    internal static class HostedB1FormAdapterController
    {
        public static void FindAndRegisterHostedB1Forms(IModule callingModule, AddonData addonData)
        {
            try
            {
                var types = Assembly.GetAssembly(callingModule.GetType()).GetTypes().Where(type => !type.IsAbstract);

                foreach (Type forms in types)
                {
                    // Only direct subclasses of HostedB1Form match, so a class deriving from
                    // another subclass is skipped; each match needs a constructor that takes
                    // AddonData.
                    if (forms.BaseType == typeof(HostedB1Form))
                    {
                        HosterController.RegisterFormForHosting(Activator.CreateInstance(forms, addonData) as HostedB1Form);
                    }
                }
            }
            catch (ReflectionTypeLoadException ex)
            {
                StringBuilder sb = new StringBuilder();
                foreach (Exception exSub in ex.LoaderExceptions)
                {
                    sb.AppendLine(exSub.Message);
                    var exFileNotFound = exSub as FileNotFoundException;
                    if (exFileNotFound != null)
                    {
                        if (!string.IsNullOrEmpty(exFileNotFound.FusionLog))
                        {
                            sb.AppendLine("Fusion Log:");
                            sb.AppendLine(exFileNotFound.FusionLog);
                        }
                    }
                    sb.AppendLine();
                }
                string errorMessage = sb.ToString();
                // The original exception is kept as the inner exception, while the message carries
                // the collected loader details.
                throw new Exception(errorMessage, ex);
            }
        }
    }
}
