/*
 * Describes a known startup error identified by the '-8037 - ' fragment and handled as a prompt.
 * TextToDisplay asks the user to press Yes for more information, and SolutionAction answers that
 * choice by opening an external help page through ExternalLauncher.
 */
using System;
using System.Collections.Generic;
using SBO.Businesslogic;

namespace SBO.QuariFen.Model
{
    internal class KnownErrorSldDiConnect : KnownError
    {
        #region Constructors

        public KnownErrorSldDiConnect()
        {
            ErrorToLookFor = new List<string>(new[] { "-8037 - " });
            // Keeps the #EXCEPTION_MESSAGE# token literally inside the parentheses; the two
            // newlines that follow leave a blank line before the Yes/No instructions.
            TextToDisplay = "Startup detected that it was unable to start add-on '" + Addon.AddonData.AddonHumanName + "' (#EXCEPTION_MESSAGE#).";
            TextToDisplay += Environment.NewLine;
            TextToDisplay += Environment.NewLine;
            TextToDisplay += "This is due to a misconfigured setup in regards to the license server. Please Press the 'Yes' button to get more information on how to fix this issue. ";
            TextToDisplay += Environment.NewLine;
            TextToDisplay += "If you already tried the fix from the yes button please press the 'No' button and contact your SAP Partner with the shown error. ";
            
            ErrorSourcesToReactTo = new List<ErrorSource>(new[] { ErrorSource.Startup });
            Type = KnownErrorType.Prompt;
        }

        #endregion

        #region Public overrides

        /// <summary>
        /// Returns true once Run returns, so the result reflects only that the launch call did not
        /// throw.
        /// </summary>
        public override bool SolutionAction()
        {
            ExternalLauncher.Run("http://www.addon-vendor.example/Link/SLD8037");
            return true;
        }

        #endregion
    }
}
