/*
 * Opens the add-on's compiled help file in the Windows HTML Help viewer, and throws
 * HelpNotFoundException with a translated message when the file is not in the documentation
 * folder.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using SBO.Businesslogic;
using static SBO.QuariFen.Addon;
using Config.LRF;

namespace Config.Controller
{
    class HelpController
    {
        const string ChmHelpExecuteable = "hh.exe";
        /// <summary>
        /// Carries its own leading backslash because it is appended to the folder path by plain
        /// string concatenation.
        /// </summary>
        const string ChmFilename = "\\B1UP.chm";
        
        internal void LaunchHelp()
        {
            // The counter goes up before the existence check, so attempts that end in the
            // exception are counted too.
            Module.FeedbackHelpCount++;
            string docFolder = AddonData.GetAddonDocumentationFolder();
            string fullName = docFolder + ChmFilename;
            if (File.Exists(fullName))
            {
                ExternalLauncher.Run(ChmHelpExecuteable, fullName);
            }
            else
            {
                throw new HelpNotFoundException(Translation.HelpFileNotFound);
            }

        }
    }

    [Serializable]
    public class HelpNotFoundException : Exception
    {

        public HelpNotFoundException(string message)
            : base(message)
        {
        }

        protected HelpNotFoundException(SerializationInfo info, StreamingContext context)
            :
                base(info, context)
        {
        }
    }
}
