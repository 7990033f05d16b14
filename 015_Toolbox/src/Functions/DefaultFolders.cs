/*
 * Opens a configured default folder in the main menu and on form "998". SetDefaultStartupFolder
 * picks the cockpit or classic variant by whether the current user has the cockpit enabled. Each
 * variant clicks or focuses one item chosen by Usability.DefaultMainmenuFolder. HandleItemEvent
 * does the same for form "998" while it loads, using DefaultFormSettingsFolder. Exceptions in
 * every variant are swallowed, leaving the form's own default.
 */
using SBO.QuariFen;
using SBO.Enviroment;
using SBO.UI;
using SBO.UI.Events;
using System;
using Toolbox.Control;
using Toolbox.Model;

namespace Toolbox.Functions
{
    /// <summary>
    /// Sets the default startup folder.
    /// </summary>
    public class DefaultFolders : IFunction, IFunctionItemEvent
    {
        #region "Private fields"
        /// <summary>
        /// Lazily created single instance; the private constructor leaves Instance as the only
        /// access point.
        /// </summary>
        private static readonly Lazy<DefaultFolders> Lazy = new Lazy<DefaultFolders>(() => new DefaultFolders());
        #endregion

        #region "Public properties"
        /// <summary>
        /// Gets the instance of DefaultFolders, which should behave as a singleton.
        /// </summary>
        public static DefaultFolders Instance
        {
            get { return Lazy.Value; }
        }
        #endregion

        #region "Constructor"
        private DefaultFolders()
        {
        }
        #endregion

        #region "Methods"
        /// <summary>
        /// Sets default startup folder.
        /// </summary>
        public void SetDefaultStartupFolder()
        {
            // Configuration is read on each call rather than passed in.
            Config config = ConfigurationController.GetConfiguration();

            if (UserInformation.CurrentUser.HasCockpitEnabled)
            {
                SetDefaultsForCockpitMenu(config);
            }
            else
            {
                SetDefaultsForClassicMenu(config);
            }
        }

        private void SetDefaultsForCockpitMenu(Config config)
        {
            //Handle cockpit
            if (config.Usability.DefaultMainmenuFolder != "C")
            {
                try
                {
                    // Takes the first open form of type "1211000000"; with none open, the index
                    // throws and the empty catch ends quietly. "O" and "R" click different items,
                    // and any other value except "C" does nothing.
                    B1Form cockpitForm = B1Form.GetFormsOfType("1211000000")[0];

                    if (config.Usability.DefaultMainmenuFolder == "O")
                    {
                        cockpitForm.Items["1210000002"].Click();
                    }
                    else if (config.Usability.DefaultMainmenuFolder == "R")
                    {
                        cockpitForm.Items["1210000003"].Click();
                    }
                }
                catch
                {
                }
            }
        }

        private void SetDefaultsForClassicMenu(Config config)
        {
            //Handle classic
            if (config.Usability.DefaultMainmenuFolder != "M")
            {
                try
                {
                    // Same pattern for classic form "169". "D" focuses folder "4", "U" focuses
                    // folder "5", and "M" skips the block; other values do nothing. A folder is
                    // focused only if visible and enabled, and any exception, including no open
                    // form, is ignored.
                    B1Form sistmenuForm = B1Form.GetFormsOfType("169")[0];
                    if (config.Usability.DefaultMainmenuFolder == "D")
                    {
                        var folder = sistmenuForm.Folders["4"];
                        if (folder.Visible && folder.Enabled)
                        {
                            folder.Focus();
                        }
                    }
                    else if (config.Usability.DefaultMainmenuFolder == "U")
                    {
                        var folder = sistmenuForm.Folders["5"];
                        if (folder.Visible && folder.Enabled)
                        {
                            folder.Focus();
                        }
                    }
                }
                catch
                {
                }
            }
        }

        #endregion

        public void HandleItemEvent(B1ItemEvent pVal, B1Form eventForm, AddonData addonData, Config config)
        {
            //Handle opened form
            switch (pVal.FormTypeEx)
            {
                case "998":
                    // Acts during loading, so the chosen folder is active when the form appears.
                    // Unknown setting values leave the form unchanged.
                    if (pVal.IsFormLoading())
                    {
                        try
                        {
                            // D, R and T map to folders "6", "5" and "4"; hidden or disabled
                            // folders are skipped.
                            switch (config.Usability.DefaultFormSettingsFolder)
                            {
                                case "D":
                                    var folder = eventForm.Folders["6"];
                                    if (folder.Visible && folder.Enabled)
                                    {
                                        folder.Focus();
                                    }
                                    break;
                                case "R":
                                    var folder1 = eventForm.Folders["5"];
                                    if (folder1.Visible && folder1.Enabled)
                                    {
                                        folder1.Focus();
                                    }
                                    break;
                                case "T":
                                    var folder2 = eventForm.Folders["4"];
                                    if (folder2.Visible && folder2.Enabled)
                                    {
                                        folder2.Focus();
                                    }
                                    break;
                            }
                        }
                        catch
                        {
                        }
                    }

                    break;
            }
        }

        public void SetupEventFilter(AddonEventFilter eventFilter, Config config)
        {
            // Registered regardless of configuration; the setting is consulted only when the event
            // arrives.
            eventFilter.Add(B1EventTypes.et_FORM_LOAD, new B1EventFilterForm("998", new B1EventFilterItem[0]));
        }
    }
}
