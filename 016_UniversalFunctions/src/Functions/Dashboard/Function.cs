/*
 * Runs a configured B1 dashboard function. It looks up the dashboard settings by the activation
 * code and then checks, in order, that the client is not Browser Access, that a dashboard code is
 * set, that the dashboard is active and that the current user may see it. When all checks pass it
 * opens a viewer form, saves the dashboard to a file, or both. Saving resolves the configured path
 * through an optional SQL query, the form's dynamic keywords and date and time tokens, creates the
 * folder, sets the extension from the file type and can open the file afterwards. A failed check
 * shows one message and stops before any form or file is made.
 */
using SBO.QuariFen;
using SBO.Businesslogic;
using SBO.DataAccess;
using SBO.Enviroment;
using SBO.Logging;
using SBO.UI;
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Shared.Control;
using Shared.Model;
using UniversalFunctions.Control;
using UniversalFunctions.Functions.Dashboard.View;
using UniversalFunctions.Model;
using Path = System.IO.Path;

namespace UniversalFunctions.Functions.Dashboard
{
    public class Function : IFunction
    {
        /// <summary>
        /// Each failed check returns after one message box. A missing configuration, or one without
        /// a Dashboard section, only sets a status bar error.
        /// </summary>
        public void ActivateFunction(IFunctionActivationArguments activationsArguments)
        {
            Configuration configuration = ConfigurationController.GetConfiguration(activationsArguments.Code);

            if (configuration?.Dashboard != null)
            {
                // Later steps write FormTitle and FilePath on the object that Clone returns, not
                // on configuration.Dashboard itself.
                ConfigurationDashboard dashboardConfiguration = configuration.Dashboard.Clone();
                
                if (Addon.IsBrowserAccess())
                {
                    Notification.MessageBox("It is not possible to show B1 Dashboards in Browser Access");
                    return;
                }

                if (string.IsNullOrWhiteSpace(dashboardConfiguration.DashboardCode))
                {
                    Notification.MessageBox("No dashboard defined for this universal function. Please define a dashboard.");
                    return;
                }                

                Shared.Model.Dashboard dashboard = new SharedDashboardController().GetByCode(dashboardConfiguration.DashboardCode, false);

                if (!dashboard.Active)
                {
                    Notification.MessageBox("Dashboard is not active.");
                    return;
                }

                // Access is decided from the dashboard's Users list and UserSetting, checked
                // against the logged-in user name.
                if (!UserController.IsRelevantForUser(UserInformation.CurrentUser.Username, dashboard.Users, dashboard.UserSetting))
                {
                    Notification.MessageBox(LRF.Translation.YouDoNotHaveAccessToThisDashboard);
                    return;
                }

                // ShowDashboard and SaveDashboard are independent, so one activation can open the
                // form and also write the file. With both false, nothing further happens after the
                // checks.
                if (dashboardConfiguration.ShowDashboard)
                {
                    // The title's keywords are filled from the event's target row and the current
                    // form before the form is built, because the title is passed to the form's
                    // base constructor.
                    dashboardConfiguration.FormTitle = DynamicItemData.ReplaceDynamicKeywordsWithData(activationsArguments.CommonEvent.TargetRow, activationsArguments.CurrentForm, dashboardConfiguration.FormTitle, DynamicItemDataOutputStyle.SqlNoReturning);
                    new DashboardViewForm(dashboardConfiguration, activationsArguments);
                }

                if (dashboardConfiguration.SaveDashboard)
                {
                    SaveDashBoard(activationsArguments, dashboardConfiguration);
                }
            }
            else
            {
                Notification.StatusbarError(LRF.Translation.WantedFunctionNotFoundInConfiguration);
            }
        }

        /// <summary>
        /// An empty or whitespace FilePath skips the export with a message. Otherwise the path is
        /// resolved, its folder is created when missing, and the dashboard with the configured code
        /// is written in the chosen format.
        /// </summary>
        private void SaveDashBoard(IFunctionActivationArguments activationsArguments, ConfigurationDashboard dashboard)
        {
            if(!string.IsNullOrWhiteSpace(dashboard.FilePath))
            {
                dashboard.FormTitle = DynamicItemData.ReplaceDynamicKeywordsWithData(activationsArguments.CommonEvent.TargetRow, activationsArguments.CurrentForm, dashboard.FormTitle, DynamicItemDataOutputStyle.SqlNoReturning);
                dashboard.FilePath = ReplaceDynamicContent(activationsArguments, dashboard.FilePath);

                string directoryName = Path.GetDirectoryName(dashboard.FilePath);
                // A bare file name such as "Report" has an empty directory name, so no folder is
                // created and the path stays relative to the current working directory.
                if (!string.IsNullOrEmpty(directoryName) && !Directory.Exists(directoryName))
                {
                    Directory.CreateDirectory(directoryName);
                }

                // ChangeExtension replaces the last extension or appends one. With Pdf,
                // "C:\Out\Report.txt" becomes "C:\Out\Report.pdf", and "C:\Out\Report" also
                // becomes "C:\Out\Report.pdf".
                string fileName = Path.ChangeExtension(dashboard.FilePath, GetExtension(dashboard.FileType));

                new DashboardExportController().SaveFile(dashboard.DashboardCode, fileName, dashboard.FileType);

                if (dashboard.OpenSavedDashboard)
                {
                    // The saved file is handed to ExternalLauncher only after SaveFile has
                    // returned.
                    SBO.Businesslogic.ExternalLauncher.Run(fileName);
                }
            }
            else
            {
                Notification.MessageBox("The dashboard was not saved (missing file path)");
            }
        }

        /// <summary>
        /// Only Image and Pdf map to extensions. Any other format throws
        /// ArgumentOutOfRangeException, which nothing in SaveDashBoard catches, and by then the
        /// folder may already exist.
        /// </summary>
        private string GetExtension(B1DashboardSaveFormat dashboardFileType)
        {
            switch (dashboardFileType)
            {
                case B1DashboardSaveFormat.Image:
                    return "png";

                case B1DashboardSaveFormat.Pdf:
                    return "pdf";

                default:
                    throw new ArgumentOutOfRangeException(nameof(dashboardFileType), dashboardFileType, null);
            }
        }

        /// <summary>
        /// Resolution order: an "SQL:" prefix first swaps the whole string for a query result, then
        /// form keywords are filled, and last the $[DATE], $[TIME] and $[LONGTIME] tokens are
        /// replaced, matched without regard to case.
        /// </summary>
        private string ReplaceDynamicContent(IFunctionActivationArguments activationsArguments, string inputString)
        {
            inputString = GetSqlValuesToSet(activationsArguments.CurrentForm, activationsArguments.CommonEvent.TargetRow, inputString, activationsArguments);
            inputString = DynamicItemData.ReplaceDynamicKeywordsWithData(activationsArguments.CommonEvent.TargetRow, activationsArguments.CurrentForm, inputString, DynamicItemDataOutputStyle.SqlNoReturning, activationsArguments.CommonEvent.FormDataObjectKey);

            if (Regex.IsMatch(inputString, @"\$\[DATE\]", RegexOptions.IgnoreCase))
            {
                var sBoDate = DateTime.Today.ToShortDateString();
                // Every character that is invalid in file names becomes '_', so separators such as
                // '/' in the short date neither create subfolders nor break the name.
                sBoDate = Path.GetInvalidFileNameChars().Aggregate(sBoDate, (current, t) => current.Replace(t, '_'));
                inputString = Regex.Replace(inputString, @"\$\[DATE\]", sBoDate, RegexOptions.IgnoreCase);
            }

            if (Regex.IsMatch(inputString, @"\$\[TIME\]", RegexOptions.IgnoreCase))
            {
                // With a culture whose short time reads "14:05", the colon is replaced and the
                // token becomes "14_05".
                var sBoTime = DateTime.Now.ToShortTimeString();
                sBoTime = Path.GetInvalidFileNameChars().Aggregate(sBoTime, (current, t) => current.Replace(t, '_'));
                inputString = Regex.Replace(inputString, @"\$\[TIME\]", sBoTime, RegexOptions.IgnoreCase);
            }

            // The $[TIME] pattern cannot match inside $[LONGTIME], because it needs "TIME"
            // directly after "$[", so the two tokens never collide.
            if (Regex.IsMatch(inputString, @"\$\[LONGTIME\]", RegexOptions.IgnoreCase))
            {
                var sBoTime = DateTime.Now.ToLongTimeString();
                sBoTime = Path.GetInvalidFileNameChars().Aggregate(sBoTime, (current, t) => current.Replace(t, '_'));
                inputString = Regex.Replace(inputString, @"\$\[LONGTIME\]", sBoTime, RegexOptions.IgnoreCase);
            }

            return inputString;
        }

        /// <summary>
        /// The prefix test ignores case, so "sql:" also works. The four prefix characters are cut
        /// off, the rest gets its keywords filled and is run through the data layer, and the single
        /// string result replaces the whole value. Without the prefix, the value comes back
        /// unchanged.
        /// </summary>
        private string GetSqlValuesToSet(B1Form eventForm, int row, string valueToSet, IFunctionActivationArguments activationArguments)
        {
            if (valueToSet.ToUpperInvariant().StartsWith("SQL:"))
            {
                valueToSet = DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsString(DynamicItemData.ReplaceDynamicKeywordsWithData(row, eventForm, valueToSet.Substring(4), activationArguments.CommonEvent.FormDataObjectKey));
            }

            return valueToSet;
        }
    }
}
