/*
 * Builds and runs a nine-pane setup wizard on a SAP Business One form, then saves the user's
 * choices when they press Finish. OpenForm gets the form from DesignForm, which loads it from
 * saved XML or builds it pane by pane and saves it. OpenForm then loads the configuration row into
 * the @BOY_B1UP_CONFIG data source and applies styling that runs on every open. EventItem routes
 * button presses: Next and Back change the pane level through GoForward and GoBack, which skip the
 * EULA pane when it need not be shown, and the '?' buttons open links from GetUrlFromButton.
 * Finish runs FinishWizard, which writes the configuration, the feedback choice and the EULA
 * version, and requests demo activation for each selected productivity package module. The nested
 * constant structs at the end hold the item IDs and pane numbers that the design code and the
 * event code must both use.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using Config.Controller;
using Config.LRF;
using SAPbouiCOM;
using SBO.Businesslogic;
using SBO.Enviroment;
using SBO.QuariFen;
using SBO.QuariFen.Control;
using SBO.QuariFen.LRF;
using SBO.QuariFen.Model;
using SBO.QuariFen.View;
using SBO.Logging;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using Shared;

namespace Config.View
{
    /// <summary>
    /// Wizard form adapter; the base ModuleFormAdapter dispatches item, menu and help events to the
    /// overrides below, and EventItem acts only when the event's form type equals FormType.
    /// </summary>
    public class ConfigurationWizardForm : ModuleFormAdapter
    {
        /// <summary>
        /// Form type of the live form and also the key DesignForm uses for the saved XML layout;
        /// item events from forms of any other type are ignored by EventItem.
        /// </summary>
        public const string FormType = "BOY_B1UP_SWIZARD";
        /// <summary>
        /// Count of numbered steps, which are panes 3 to 9. DesignCommon derives pane bounds from
        /// it (TotalSteps + 1 = 8 for Next, TotalSteps + 2 = 9 for Finish), so it must stay equal
        /// to Panelevel.ThankYou minus 2.
        /// </summary>
        private const int TotalSteps = 7;

        public ConfigurationWizardForm(AddonData addonData)
            : base(addonData)
        {
            // Stores FormType on the base adapter as the form type this module defines.
            DefinedFormType = FormType;
        }

        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            // The base handler runs first; everything below adds wizard-specific behaviour on top
            // of it.
            base.EventItem(pVal, eventForm);

            // The branches below form one else-if chain, so their order matters: each specific
            // button is tested before the generic after-press branch at the end, and only a press
            // that matches none of them reaches the help-link lookup.
            if (pVal.FormTypeEx == FormType)
            {
                // Next moves the pane forward after the press. The EULA acceptance check runs in
                // the before-event branch below, so a refused press never moves on.
                if (pVal.IsItemPressed(Buttons.Next))
                {
                    // GoForward also enables Back, which is disabled while the wizard sits on the
                    // Welcome pane.
                    GoForward(eventForm);
                }
                else if (pVal.IsItemPressed(Buttons.Next, EventState.Before))
                {
                    // Has an effect only on the EULA pane; on every other pane the before-event
                    // passes through unchanged.
                    CheckForEulaAcceptAndBlockProgressIfNot(pVal, eventForm);
                }
                else if (pVal.IsItemPressed(Buttons.Back))
                {
                    // Back is disabled on pane 1, so this never runs from Welcome and the pane
                    // level cannot drop below 1.
                    GoBack(eventForm);
                }
                else if (pVal.IsItemPressed(Buttons.DoNotUseThisWizard))
                {
                    // The translated question takes Environment.NewLine as its {0} argument so it
                    // spans two lines. Confirming marks the wizard as run and closes the form
                    // without calling FinishWizard, so none of the pane choices are saved.
                    if (Notification.Prompt(string.Format(Translation.AreYouSureYouDontWishToUseTheConfigurationWizard, Environment.NewLine)))
                    {
                        ConfigurationController.MarkWizardAsRun();
                        eventForm.Close();
                    }
                }
                else if (pVal.IsItemPressed("2", EventState.Before))
                {
                    // Item "2" is the Cancel button created in DesignCommon. This runs before the
                    // press is processed, and declining the prompt sets BubbleEvent to false so
                    // the form stays open on its current pane.
                    if (!Notification.Prompt(Translation.AreYouSureYouWantToCancel))
                    {
                        pVal.BubbleEvent = false;
                    }
                }
                else if (pVal.IsItemPressed(Buttons.Finish))
                {
                    if (Notification.Prompt(Translation.AreYouSureYouWantToContinue))
                    {
                        // Finish is limited to pane 9 by DesignCommon, so this only runs from the
                        // ThankYou pane and only after the user confirms.
                        FinishWizard(eventForm);
                    }
                }
                else if (pVal.IsItemPressed(Buttons.Advanced.SetDatabaseInformation))
                {
                    // Opens a separate form; the wizard reads nothing back from it here.
                    DatabaseInformationInternalForm.OpenForm();
                }
                else if (pVal.IsItemPressed(Buttons.Advanced.SetPartnerInformation))
                {
                    // Opens a separate form; as with the database button, nothing is read back
                    // here.
                    PartnerInformationForm.OpenForm();
                }
                else if (pVal.IsItemPressed(Buttons.Advanced.UpdateNotificationUsersBrowse))
                {
                    // Gives SelectUsers this form, the item type and the ID of the users field on
                    // the Advanced pane. That field is disabled and bound to U_BOY_AUU, so it
                    // cannot be typed into directly.
                    SelectUsers.OpenForm(eventForm, BoFormItemTypes.it_EDIT, EditText.Advanced.UpdateNotificationUsers);
                }
                else if (pVal.IsItemPressed(Buttons.EnchancementModules.B1DashboardUsers))
                {
                    // The '...' button next to the dashboard checkbox on pane 5 opens the
                    // startup-user picker. Its ID is not a key in the help-link table.
                    new B1Dashboard.View.SelectStartupUsersForm().OpenForm();
                }
                else if (pVal.EventType == BoEventTypes.et_ITEM_PRESSED && !pVal.BeforeAction)
                {
                    // Any other after-action press is treated as a possible '?' button. IDs with
                    // no table entry, such as checkboxes, return null and the press has no further
                    // effect.
                    var url = GetUrlFromButton(pVal.ItemUID);

                    if (!String.IsNullOrEmpty(url))
                    {
                        // Hands the link to ExternalLauncher to open outside the client.
                        ExternalLauncher.Run(url);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Maps a '?' button ID to its help link and returns null for any ID not in the table. The
        /// dictionary is rebuilt on every call. Keys must be unique, because a duplicate key in a
        /// collection initializer throws ArgumentException at the first press of any unmatched
        /// item.
        /// </summary>
        private string GetUrlFromButton(string itemUid)
        {
            var urlTable = new Dictionary<string, string>
                {
                    {Buttons.Advanced.FeedbackMoreInformation, "http://www.addon-vendor.example/sbo/uip/"},
                    {Buttons.OnsiteDevelopment.UseB1ValidationSystemMoreInfo, "http://www.addon-vendor.example/Link/ELearning/B1ValidationSystem"},
                    {Buttons.OnsiteDevelopment.UseMasterDataManagerMoreInfo, "http://www.addon-vendor.example/Link/ELearning/MasterDataManager"},
                    {Buttons.QuickAndEasyCustomization1.UseAddAndEditMenus, "http://www.addon-vendor.example/Link/ELearning/AddAndEditMenus"},
                    {Buttons.QuickAndEasyCustomization1.UseDefaultData, "http://www.addon-vendor.example/Link/ELearning/DefaultData"},
                    {Buttons.QuickAndEasyCustomization1.UseFunctionButtons, "http://www.addon-vendor.example/Link/ELearning/FunctionButtons"},
                    {Buttons.QuickAndEasyCustomization1.UseItemPlacementTool, "http://www.addon-vendor.example/Link/ELearning/ItemPlacementTool"},
                    {Buttons.QuickAndEasyCustomization1.UseMandatoryFields, "http://www.addon-vendor.example/Link/ELearning/MandatoryFields"},
                    {Buttons.QuickAndEasyCustomization1.UseQuickCreate, "http://www.addon-vendor.example/Link/ELearning/QuickCreate"},
                    {Buttons.QuickAndEasyCustomization2.UseTabControl, "http://www.addon-vendor.example/Link/ELearning/TabControl"},
                    {Buttons.QuickAndEasyCustomization2.UseTemplateSystem, "http://www.addon-vendor.example/Link/ELearning/TemplateSystem"},
                    {Buttons.QuickAndEasyCustomization2.UseToolbox, "http://www.addon-vendor.example/Link/ELearning/Toolbox"},
                    {Buttons.QuickAndEasyCustomization2.UseMakeItemsReadOnly, "http://www.addon-vendor.example/Link/ELearning/MakeItemsReadOnly"},
                    {Buttons.QuickAndEasyCustomization2.UseRightClickMenuCreator, "http://www.addon-vendor.example/Link/ELearning/RightClickMenuCreator"},
                    {Buttons.EnchancementModules.UseB1Search, "http://www.addon-vendor.example/Link/ELearning/B1Search"},
                    {Buttons.EnchancementModules.UseExchangeRates, "http://www.addon-vendor.example/Link/ELearning/ExchangeRates"},
                    {Buttons.EnchancementModules.UseLetterMerge, "http://www.addon-vendor.example/Link/ELearning/LetterMerge"},
                    {Buttons.EnchancementModules.UsePldExtensions, "http://www.addon-vendor.example/Link/ELearning/PldExtensions"},
                    {Buttons.EnchancementModules.UseRecurringInvoice, "http://www.addon-vendor.example/Link/ELearning/RecurringInvoice"},
                    {Buttons.EnchancementModules.UseB1Dashboard, "http://www.addon-vendor.example/Link/ELearning/Dashboard"},
                    {Buttons.ProductivityPackage.UseB1Budget, "http://www.addon-vendor.example/Link/ELearning/B1Budget"},
                    {Buttons.ProductivityPackage.UseB1DocumentManager, "http://www.addon-vendor.example/Link/ELearning/B1DocumentManager"},
                    {Buttons.ProductivityPackage.UseB1PrintAndDelivery, "http://www.addon-vendor.example/Link/ELearning/PrintAndDelivery"},
                    {Buttons.ProductivityPackage.UseB1MailChimp, "http://www.addon-vendor.example/Link/ELearning/B1MailChimp"},
                    {Buttons.ProductivityPackage.UseB1TimeTask, "http://www.addon-vendor.example/Link/ELearning/B1TimeTask"}
                };

            // The explicit check keeps an unknown ID from reaching the indexer below, which would
            // throw KeyNotFoundException.
            if (!urlTable.ContainsKey(itemUid))
                return null;

            return urlTable[itemUid];
        }

        /// <summary>
        /// Vetoes a Next press on the EULA pane while the accept checkbox is clear. The checkbox is
        /// bound to the AcceptEula user data source, so its state is read from that source and not
        /// from the item.
        /// </summary>
        private static void CheckForEulaAcceptAndBlockProgressIfNot(B1ItemEvent pVal, B1Form eventForm)
        {
            // On any other pane the press is left alone. This includes Welcome, where GoForward
            // may jump straight past the EULA pane.
            if (eventForm.PaneLevel != Panelevel.EulaAgreement)
                return;

            // Reads the one-character user data source created in DesignEula as a boolean.
            if (!eventForm.UserDatasources[UserdataSource.Eula.AcceptEula].ValueAsBoolean)
            {
                Notification.StatusbarError(SboTranslation.PleaseAcceptEndUserLicenseAgreement);
                // Cancelling the before-event stops the after-event Next branch from running, so
                // PaneLevel stays at 2 and the user sees the status-bar error.
                pVal.BubbleEvent = false;
            }
        }

        /// <summary>
        /// Saves everything the wizard collected, in four independent phases: configuration,
        /// feedback setting, EULA version, and module activation. It then reports completion and
        /// closes the form. An error in one phase is shown to the user and the later phases still
        /// run.
        /// </summary>
        private void FinishWizard(B1Form eventForm)
        {
            // Taken from the form's user data source before UpdateConfig runs and kept in a local
            // for the feedback block below.
            var useFeedbackSystem = eventForm.UserDatasources[UserdataSource.Advanced.UseFeedback].ValueAsBoolean;
            // UpdateConfig receives the form, tagged with UpdateSource.Wizard, and returns the new
            // configuration. Its Use flags decide below which productivity package modules get a
            // demo activation. This call is outside any try block, so an exception here ends
            // FinishWizard before any other phase runs.
            var newConfig = Module.UpdateConfig(eventForm, UpdateSource.Wizard);

            // Read-modify-write: fetches the stored feedback configuration, changes only
            // UseFeedbackSystem, and writes the whole object back. A failure shows a status-bar
            // error and the method goes on.
            try
            {
                var configuration = FeedbackController.GetConfiguration();
                configuration.UseFeedbackSystem = useFeedbackSystem;
                FeedbackController.UpdateConfiguration(configuration);
            }
            catch (Exception ex)
            {
                Notification.StatusbarError(SboTranslation.ErrorUpdatingConfiguration, ex.Message);
            }

            try
            {
                // Loads this product's EULA record, sets it to Module.EulaVersion and the current
                // user's internal key, and saves it. GoForward and GoBack pass the same
                // Module.EulaVersion to ShouldShowEula when deciding whether to show pane 2.
                var eulaSettings = EulaVersionController.GetEulaVersionFromDatabase(AddonData.ProductIdentifier);
                eulaSettings.Version = Module.EulaVersion;
                eulaSettings.User = UserInformation.CurrentUser.InternalKey;
                EulaVersionController.UpdateEulaVersion(eulaSettings);
            }
            catch (Exception ex)
            {
                Notification.StatusbarError(SboTranslation.ErrorUpdatingConfiguration, ex.Message);
            }

            try
            {
                // One activation request per selected module, each identified by a fixed component
                // string passed to the license checker. ActivateComponet catches and reports its
                // own errors, so a failure for one module does not stop the checks for the next.
                if (newConfig.UseB1PrintAndDelivery)
                    ActivateComponet("BOY_PRINT");

                if (newConfig.UseB1DocumentManager)
                    ActivateComponet("BOY_95_B1DM");

                if (newConfig.UseB1Budget)
                    ActivateComponet("BOY_BUDGET");

                if (newConfig.UseB1MailChimp)
                    ActivateComponet("BOY_MAILCHIMP");

                if (newConfig.UseB1TimeTask)
                    ActivateComponet("BOY_38_B1TT");
            }
            catch (Exception ex)
            {
                // The message box embeds the exception text in the translated problem message.
                Notification.MessageBox(string.Format(Translation.ProblemDuringActivationOfB1ProductivityPackageModules, ex.Message));
            }

            // Clears the status bar, including any error set by the feedback or EULA blocks above,
            // before the completion message box.
            Notification.StatusbarClear();
            // Incremented once per completed Finish, after all save phases have run, whether or
            // not they succeeded.
            Module.FeedbackWizardCount++;
            Notification.MessageBox(Translation.ConfigurationComplete);
            // The form is closed only after the completion message box.
            try
            {
                // Close sits inside an empty catch, so any failure to close the form at this point
                // is ignored.
                eventForm.Close();
            }
            catch { }
        }

        /// <summary>
        /// Requests a demo licence for one component and turns each result into user feedback. Ok
        /// and DemoStopped stay silent. Every exception, including the one thrown for an unlisted
        /// result, is caught here, so nothing reaches FinishWizard.
        /// </summary>
        private void ActivateComponet(string componentIdentifier)
        {
            try
            {
                // Joins installation and system IDs around "_BOY_": for example, installation "A"
                // and system "B" give "A_BOY_B".
                var licenseString = Addon.CurrentInstallationId + "_BOY_" + Addon.CurrentSystemId;
                var licenseResult = LicenseChecker.ActivateComponentDemo(AddonData.ProductIdentifier, licenseString, componentIdentifier);
                // Error and ComponentNotValid show the licence failure with a reason and a pointer
                // to the event log. ParentLicenseNotFound shows its reason without that pointer.
                switch (licenseResult)
                {
                    case DemoActivationResult.Error:
                        Notification.MessageBox(string.Format("{0} ({1}). {2}", Translation.CouldNotActivateLicense, Translation.UnknownReason, Translation.SeeEventLogForDetailedError));
                        break;
                    case DemoActivationResult.ComponentNotValid:
                        Notification.MessageBox(string.Format("{0} ({1}). {2}", Translation.CouldNotActivateLicense, Translation.UnknownComponent, Translation.SeeEventLogForDetailedError));
                        break;
                    case DemoActivationResult.ParentLicenseNotFound:
                        Notification.MessageBox(string.Format("{0} ({1})", Translation.CouldNotActivateLicense, Translation.NoParentLicenseFound));
                        break;
                    case DemoActivationResult.Ok:
                    case DemoActivationResult.DemoStopped:
                        break;
                    default:
                        // A result value not listed above throws here. The catch just below turns
                        // it into the connection-error message box, so the user sees a message
                        // instead of an unhandled exception.
                        throw new ArgumentOutOfRangeException();
                }
            }
            catch (Exception ex)
            {
                // The message names the component identifier and includes the exception text.
                Notification.MessageBox(string.Format(Translation.ErrorActivatingDemoForComponentPleaseCheckYourInternetConnection, componentIdentifier, ex.Message));
            }
        }

        /// <summary>
        /// Opens the wizard from its menu entry during the before-action phase. BubbleEvent is not
        /// changed, so the platform still processes the menu click afterwards.
        /// </summary>
        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            base.EventMenu(pVal, eventForm);
            if (pVal.MenuUID == "BOY_B1UP_CONFIG_WIZARD" && pVal.BeforeAction)
                OpenForm();
        }

        /// <summary>
        /// Normally adds 1 to PaneLevel. From Welcome (1), when ShouldShowEula is false for
        /// Module.EulaVersion, it adds 2 and lands on QuickAndEasyCustomization1 (3), skipping the
        /// EULA pane. It then refreshes the step counter and enables Back. It never checks an upper
        /// bound; Next is bounded to panes 1 to 8 in DesignCommon, so pane 9 is the highest it can
        /// reach.
        /// </summary>
        private static void GoForward(B1Form eventForm)
        {
            var stepIncrease = 1;
            if (eventForm.PaneLevel == Panelevel.Welcome &&
                !EulaVersionController.ShouldShowEula(Module.EulaVersion))
                ++stepIncrease;

            eventForm.PaneLevel += stepIncrease;
            SetStepStatus(eventForm);
            EnableDisableBackButton(eventForm, true);
        }

        /// <summary>
        /// Mirror of GoForward. From QuickAndEasyCustomization1 (3), when the EULA need not be
        /// shown, it subtracts 2 and returns to Welcome (1); otherwise it subtracts 1. Back is only
        /// disabled on reaching pane 1. It is never re-enabled here because it must already be
        /// enabled for the press to happen.
        /// </summary>
        private static void GoBack(B1Form eventForm)
        {
            var stepDecrease = 1;
            if (eventForm.PaneLevel == Panelevel.QuickAndEasyCustomization1 &&
                !EulaVersionController.ShouldShowEula(Module.EulaVersion))
                ++stepDecrease;

            eventForm.PaneLevel -= stepDecrease;
            SetStepStatus(eventForm);

            if (eventForm.PaneLevel == Panelevel.Welcome)
                EnableDisableBackButton(eventForm, false);
        }

        /// <summary>
        /// Single place that toggles the Back button; both directions and OpenForm go through it.
        /// </summary>
        private static void EnableDisableBackButton(B1Form eventForm, bool enabled)
        {
            eventForm.Buttons[Buttons.Back].Enabled = enabled;
        }

        /// <summary>
        /// Shows PaneLevel - 2 of TotalSteps. For example, pane 3 gives step 1 of 7 and pane 9
        /// gives step 7 of 7. On panes 1 and 2 the numbers would be -1 and 0, but DesignCommon
        /// shows the counter only on panes 3 to 9.
        /// </summary>
        private static void SetStepStatus(B1Form eventForm)
        {
            eventForm.StaticTexts[StaticText.StepCounter].Caption = string.Format(Translation.StepXOfY, eventForm.PaneLevel - 2, TotalSteps);
        }

        /// <summary>
        /// Returns the active form's Modal flag. If reading it throws, the error is logged and the
        /// method returns true, which makes OpenForm return without opening the wizard.
        /// </summary>
        private static bool ModalFormIsActive()
        {
            try
            {
                return B1Form.ActiveForm.Modal;
            }
            catch (Exception ex)
            {
                Log.WriteDefaultLogEntry("Error checking for modal form in Startup wizard (" + ex.Message + ")", LogEntryType.Error);
                return true;
            }
        }

        /// <summary>
        /// Entry point from the menu handler. It builds or loads the form, loads the configuration
        /// row, and prepares the UI so the wizard always opens on Welcome with Back disabled.
        /// </summary>
        public static void OpenForm()
        {
            // Opening is skipped while a modal form is active, and also when that check itself
            // fails.
            if (ModalFormIsActive()) return;

            //ensure that the configuration is up to date
            ConfigurationController.GetConfiguration();

            // DesignForm may return a form loaded from saved XML, so all styling and value setup
            // below runs on every open, not just on the first build.
            var form = DesignForm();
            form.Centrer();
            // Query fills the table-bound data source, which gives the checkboxes on panes 3 to 7
            // and the users field on pane 8 their current values.
            form.DBDatasources["@BOY_B1UP_CONFIG"].Query();
            // Freeze suspends redrawing while many items change. The using block ends the freeze
            // on exit, even if something inside throws.
            using (form.Freeze())
            {
                // Hides the 'do not use this wizard' button only when field U_BOY_WHBR of the
                // loaded row is exactly "Y". Any other value, including an empty one, leaves the
                // button visible.
                if (form.DBDatasources["@BOY_B1UP_CONFIG"].GetValueAsString("U_BOY_WHBR") == "Y")
                    form.Items[Buttons.DoNotUseThisWizard].Visible = false;

                // Resets to the first pane whatever pane level the form was built or saved with.
                form.PaneLevel = Panelevel.Welcome;
                // Styling pass over every item: static texts get a white background and checkboxes
                // get bold text. The step counter is skipped so it keeps the style set in
                // DesignCommon.
                for (int i = 0; i < form.Items.Count; i++)
                {
                    var item = form.Items[i];
                    if (item.UniqueID == StaticText.StepCounter)
                        continue;

                    switch (item.Type)
                    {
                        case BoFormItemTypes.it_STATIC:
                            item.BackColorEx = Color.White;
                            break;
                        case BoFormItemTypes.it_CHECK_BOX:
                            item.TextStyle = BoTextStyle.ts_BOLD;
                            break;
                    }
                }

                // The feedback checkbox is the one exception to the bold rule and is reset to
                // plain after the loop. It is bound to a user data source that Query does not
                // fill, so its value is set from the feedback configuration here.
                var chxEnableFeedback = form.CheckBoxes[Checkbox.Advanced.EnableFeedback];
                chxEnableFeedback.TextStyle = BoTextStyle.ts_PLAIN_FONT;
                chxEnableFeedback.SetDatasourceValue(FeedbackController.GetConfiguration().UseFeedbackSystem);

                // The EULA text comes from Eula.txt in the add-on folder, with every _ADDON_NAME_
                // replaced by the add-on's display name. If the file is missing, the text area is
                // not filled, but CheckForEulaAcceptAndBlockProgressIfNot still requires the
                // accept box.
                var path = Addon.AddonData.GetAddonFolder() + "\\Eula.txt";
                if (File.Exists(path))
                {
                    var eulaText = File.ReadAllText(path);
                    form.UserDatasources[UserdataSource.Eula.EulaText].ValueAsString = eulaText.Replace("_ADDON_NAME_", Addon.AddonData.AddonHumanName);
                }

                // The form opens on Welcome, where there is no earlier pane, so Back starts
                // disabled.
                EnableDisableBackButton(form, false);
            }
        }

        /// <summary>
        /// Returns the saved form when GetFromXml finds one. Otherwise it builds a 704 x 469 form
        /// with a fixed border and no title, adds every pane, and saves the result as XML. Once
        /// that XML exists, later calls skip all the Design methods, so layout changes made in them
        /// only take effect when GetFromXml returns null.
        /// </summary>
        private static B1Form DesignForm()
        {
            var form = B1Form.GetFromXml(FormType);
            if (form == null)
            {
                form = new B1Form(Translation.B1UsabilityPackageConfigurationWizard, FormType, BoFormBorderStyle.fbs_FixedNoTitle, 704, 469);
                // The configuration table must be registered as a data source before the pane
                // designers bind checkboxes and the users field to its columns.
                form.DBDatasources.Add("@BOY_B1UP_CONFIG");

                // DesignCommon runs first to create the shared background, counter and navigation
                // buttons. The pane designers then follow Panelevel order from 1 to 9.
                DesignCommon(form);
                DesignWelcome(form);
                DesignEula(form);
                DesignQuickAndEasyCustomization1(form);
                DesignQuickAndEasyCustomization2(form);
                DesignEnhancementSolutions(form);
                DesignOnsiteDevelopment(form);
                DesignProductivityPackage(form);
                DesignAdvanced(form);
                DesignThankYou(form);

                // Both calls run after all items exist, so the XML saved for later opens holds the
                // complete layout.
                form.AddSupportForHebrewLanguage();
                form.SaveToXML();
            }
            // Centres both loaded and freshly built forms; OpenForm centres the form again after
            // this returns.
            form.Centrer();
            return form;
        }

        /// <summary>
        /// Lays out pane 1: a 14-point bold title at (140, 25) and six text lines, each 500 wide,
        /// stacked with PlaceBelow. The gaps are 10 after the title, 40 before Text2, Text4 and
        /// Text5, and 10 before Text6. Text3 uses PlaceBelow's default gap.
        /// </summary>
        private static void DesignWelcome(B1Form f)
        {
            var title = f.StaticTexts.AddToPane(Panelevel.Welcome, StaticText.Welcome.Title, Translation.WelcomeToTheB1UsabilityPackageConfigurationWizard, 500);
            title.FontSize = 14;
            title.Height = 20;
            title.TextStyle = BoTextStyle.ts_BOLD;
            var txt1 = f.StaticTexts.AddToPane(Panelevel.Welcome, StaticText.Welcome.Text1, Translation.WelcomeText1, 500);
            var txt2 = f.StaticTexts.AddToPane(Panelevel.Welcome, StaticText.Welcome.Text2, Translation.WelcomeText2, 500);
            var txt3 = f.StaticTexts.AddToPane(Panelevel.Welcome, StaticText.Welcome.Text3, Translation.WelcomeText3, 500);
            var txt4 = f.StaticTexts.AddToPane(Panelevel.Welcome, StaticText.Welcome.Text4, Translation.WelcomeText4, 500);
            var txt5 = f.StaticTexts.AddToPane(Panelevel.Welcome, StaticText.Welcome.Text5, Translation.WelcomeText5, 500);
            // Gives Text5 a white background at design time. OpenForm's styling pass later sets
            // every static text except the counter to white on each open.
            txt5.BackColorEx = Color.White;
            var txt6 = f.StaticTexts.AddToPane(Panelevel.Welcome, StaticText.Welcome.Text6, Translation.WelcomeText6, 500);
            txt6.TextStyle = BoTextStyle.ts_BOLD;

            title.Move(140, 25);
            txt1.PlaceBelow(title, 10);
            txt2.PlaceBelow(txt1, 40);
            txt3.PlaceBelow(txt2);
            txt4.PlaceBelow(txt3, 40);
            txt5.PlaceBelow(txt4, 40);
            txt6.PlaceBelow(txt5, 10);
        }

        /// <summary>
        /// Lays out pane 2 and creates the two user data sources it uses: one long-text source for
        /// the agreement body and one single-character source for the accept checkbox.
        /// </summary>
        private static void DesignEula(B1Form f)
        {
            var title = f.StaticTexts.AddToPane(Panelevel.EulaAgreement, StaticText.Eula.Title, SboTranslation.EndUserLicenseAgreement, 400);
            title.FontSize = 14;
            title.Height = 20;
            title.TextStyle = BoTextStyle.ts_BOLD;

            // The long-text source receives the EULA body in OpenForm. The one-character source
            // backs the accept checkbox that the Next before-event check reads.
            f.UserDatasources.Add(UserdataSource.Eula.EulaText, BoDataType.dt_LONG_TEXT);
            f.UserDatasources.Add(UserdataSource.Eula.AcceptEula, BoDataType.dt_SHORT_TEXT, 1);

            var subTitle = f.StaticTexts.AddToPane(Panelevel.EulaAgreement, StaticText.Eula.SubTitle, SboTranslation.PleaseAcceptEndUserLicenseAgreement, 450);
            // A 660 x 275 text area bound to the EULA text source. It is disabled, so the
            // agreement can be displayed but not edited.
            var eula = f.EditTexts.AddTextAreaToPane(Panelevel.EulaAgreement, EditText.Eula.EulaText, "EULA", UserdataSource.Eula.EulaText, 660, 275, true);
            eula.Enabled = false;
            var chxAcceptEula = f.CheckBoxes.AddToPane(Panelevel.EulaAgreement, Checkbox.Eula.AcceptEula, SboTranslation.IAcceptTheEndUserLicenseAgreement, UserdataSource.Eula.AcceptEula, 660);

            // Positions: the EULA box at (10, 90), the accept checkbox 5 below it, the title at
            // (140, 15) and the subtitle under the title.
            eula.Move(10, 90);
            chxAcceptEula.PlaceBelow(eula, 5);
            title.Move(140, 15);
            subTitle.PlaceBelow(title);
        }

        private static void DesignQuickAndEasyCustomization1(B1Form f)
        {
            var title = f.StaticTexts.AddToPane(Panelevel.QuickAndEasyCustomization1, StaticText.QuickAndEasyCustomization1.Title, Translation.QuickAndEasyCustomization, 400);
            title.FontSize = 14;
            title.Height = 20;
            title.TextStyle = BoTextStyle.ts_BOLD;
            var subTitle = f.StaticTexts.AddToPane(Panelevel.QuickAndEasyCustomization1, StaticText.QuickAndEasyCustomization1.SubTitle, Translation.QuickandEasyCustomizationSubTitle, 450);

            // Each checkbox is bound to the configuration table column given here. Query in
            // OpenForm loads the stored values, and UpdateConfig in FinishWizard receives the form
            // holding them.
            var useAAem = f.CheckBoxes.AddToPane(Panelevel.QuickAndEasyCustomization1, Checkbox.QuickAndEasyCustomization1.UseAddAndEditMenus, Translation.UseAddAndEditMenus, "@BOY_B1UP_CONFIG", "U_BOY_AAEM", 655);
            useAAem.TextStyle = BoTextStyle.ts_BOLD;
            var useDef = f.CheckBoxes.AddToPane(Panelevel.QuickAndEasyCustomization1, Checkbox.QuickAndEasyCustomization1.UseDefaultData, Translation.UseDefaultData, "@BOY_B1UP_CONFIG", "U_BOY_DEF", 655);
            useDef.TextStyle = BoTextStyle.ts_BOLD;            
            var useFb = f.CheckBoxes.AddToPane(Panelevel.QuickAndEasyCustomization1, Checkbox.QuickAndEasyCustomization1.UseFunctionButtons, Translation.UseFunctionbuttons, "@BOY_B1UP_CONFIG", "U_BOY_FB", 655);
            useFb.TextStyle = BoTextStyle.ts_BOLD;
            var useIpt = f.CheckBoxes.AddToPane(Panelevel.QuickAndEasyCustomization1, Checkbox.QuickAndEasyCustomization1.UseItemPlacementTool, Translation.UseItemPlacementTool, "@BOY_B1UP_CONFIG", "U_BOY_IPT", 655);
            useIpt.TextStyle = BoTextStyle.ts_BOLD;
            var useMan = f.CheckBoxes.AddToPane(Panelevel.QuickAndEasyCustomization1, Checkbox.QuickAndEasyCustomization1.UseMandatoryFields, Translation.UseMandatoryFields, "@BOY_B1UP_CONFIG", "U_BOY_MAN", 655);
            useMan.TextStyle = BoTextStyle.ts_BOLD;
            var useQc = f.CheckBoxes.AddToPane(Panelevel.QuickAndEasyCustomization1, Checkbox.QuickAndEasyCustomization1.UseQuickCreate, Translation.UseQuickCreate, "@BOY_B1UP_CONFIG", "U_BOY_QC", 655);
            useQc.TextStyle = BoTextStyle.ts_BOLD;

            // Descriptions are created before positioning; the layout block below decides where
            // each one appears.
            var lblEnAem = f.StaticTexts.AddToPane(Panelevel.QuickAndEasyCustomization1, StaticText.QuickAndEasyCustomization1.UseAddAndEditMenus, Translation.AddAndEditMenusDescription, 650);
            var lblToDef = f.StaticTexts.AddToPane(Panelevel.QuickAndEasyCustomization1, StaticText.QuickAndEasyCustomization1.UseDefaultData, Translation.DefaultDataDescription, 650);
            var lblToFb = f.StaticTexts.AddToPane(Panelevel.QuickAndEasyCustomization1, StaticText.QuickAndEasyCustomization1.UseFunctionButtons, Translation.FunctionButtonDescription, 650);
            var lblToIpt = f.StaticTexts.AddToPane(Panelevel.QuickAndEasyCustomization1, StaticText.QuickAndEasyCustomization1.UseItemPlacementTool, Translation.ItemPlacementToolDescription, 650);
            var lblToMan = f.StaticTexts.AddToPane(Panelevel.QuickAndEasyCustomization1, StaticText.QuickAndEasyCustomization1.UseMandatoryFields, Translation.MandatoryFieldsDescription, 650);
            var lblToQc = f.StaticTexts.AddToPane(Panelevel.QuickAndEasyCustomization1, StaticText.QuickAndEasyCustomization1.UseQuickCreate, Translation.QuickCreateDescription, 650);

            // The '?' buttons reuse the Buttons.QuickAndEasyCustomization1 IDs, which differ from
            // the checkbox IDs so that EventItem can tell the presses apart.
            var lblEnAemMoreInfo = f.Buttons.AddToPane(Panelevel.QuickAndEasyCustomization1, Buttons.QuickAndEasyCustomization1.UseAddAndEditMenus, "?", 14, 14);
            var lblEnDefMoreInfo = f.Buttons.AddToPane(Panelevel.QuickAndEasyCustomization1, Buttons.QuickAndEasyCustomization1.UseDefaultData, "?", 14, 14);
            var lblFbMoreInfo = f.Buttons.AddToPane(Panelevel.QuickAndEasyCustomization1, Buttons.QuickAndEasyCustomization1.UseFunctionButtons, "?", 14, 14);
            var lblIptMoreInfo = f.Buttons.AddToPane(Panelevel.QuickAndEasyCustomization1, Buttons.QuickAndEasyCustomization1.UseItemPlacementTool, "?", 14, 14);
            var lblManMoreInfo = f.Buttons.AddToPane(Panelevel.QuickAndEasyCustomization1, Buttons.QuickAndEasyCustomization1.UseMandatoryFields, "?", 14, 14);
            var lblQcMoreInfo = f.Buttons.AddToPane(Panelevel.QuickAndEasyCustomization1, Buttons.QuickAndEasyCustomization1.UseQuickCreate, "?", 14, 14);

            // The add order above does not set the visual order; the Move calls below do. Rows
            // start at y = 90 and step by 50 (90, 140, 190, 240, 290, 340). Each description is
            // placed below its checkbox and then moved by (18, 0), and each '?' button sits to the
            // right of its checkbox.
            title.Move(140, 15);
            subTitle.PlaceBelow(title);

            useFb.Move(10, 90);
            lblToFb.PlaceBelow(useFb);
            lblToFb.Move(18, 0);
            lblFbMoreInfo.PlaceRightTo(useFb);

            useIpt.Move(10, 140);
            lblToIpt.PlaceBelow(useIpt);
            lblToIpt.Move(18, 0);
            lblIptMoreInfo.PlaceRightTo(useIpt);

            useMan.Move(10, 190);
            lblToMan.PlaceBelow(useMan);
            lblToMan.Move(18, 0);
            lblManMoreInfo.PlaceRightTo(useMan);

            useDef.Move(10, 240);
            lblToDef.PlaceBelow(useDef);
            lblToDef.Move(18, 0);
            lblEnDefMoreInfo.PlaceRightTo(useDef);

            useAAem.Move(10, 290);
            lblEnAem.PlaceBelow(useAAem);
            lblEnAem.Move(18, 0);
            lblEnAemMoreInfo.PlaceRightTo(useAAem);
            
            useQc.Move(10, 340);
            lblToQc.PlaceBelow(useQc);
            lblToQc.Move(18, 0);
            lblQcMoreInfo.PlaceRightTo(useQc);
        }

        /// <summary>
        /// Lays out pane 4 with the same row pattern as pane 3, for five more customisation
        /// features bound to configuration table columns. It repeats pane 3's subtitle text.
        /// </summary>
        private static void DesignQuickAndEasyCustomization2(B1Form f)
        {
            // Uses the same heading as pane 3, followed by the translated 'continued' word in
            // parentheses.
            var title = f.StaticTexts.AddToPane(Panelevel.QuickAndEasyCustomization2, StaticText.QuickAndEasyCustomization2.Title, string.Format("{0} ({1})", Translation.QuickAndEasyCustomization, Translation.Continued), 400);
            title.FontSize = 14;
            title.Height = 20;
            title.TextStyle = BoTextStyle.ts_BOLD;
            var subTitle = f.StaticTexts.AddToPane(Panelevel.QuickAndEasyCustomization2, StaticText.QuickAndEasyCustomization2.SubTitle, Translation.QuickandEasyCustomizationSubTitle, 450);

            var useTabCtrl = f.CheckBoxes.AddToPane(Panelevel.QuickAndEasyCustomization2, Checkbox.QuickAndEasyCustomization2.UseTabControl, Translation.UseTabControl, "@BOY_B1UP_CONFIG", "U_BOY_TABCTRL", 655);
            useTabCtrl.TextStyle = BoTextStyle.ts_BOLD;
            var useTemp = f.CheckBoxes.AddToPane(Panelevel.QuickAndEasyCustomization2, Checkbox.QuickAndEasyCustomization2.UseTemplateSystem, Translation.UseTemplateSystem, "@BOY_B1UP_CONFIG", "U_BOY_TEMP", 655);
            useTemp.TextStyle = BoTextStyle.ts_BOLD;
            var useTool = f.CheckBoxes.AddToPane(Panelevel.QuickAndEasyCustomization2, Checkbox.QuickAndEasyCustomization2.UseToolbox, Translation.UseToolbox, "@BOY_B1UP_CONFIG", "U_BOY_TOOL", 655);
            useTool.TextStyle = BoTextStyle.ts_BOLD;
            var useReadOnly = f.CheckBoxes.AddToPane(Panelevel.QuickAndEasyCustomization2, Checkbox.QuickAndEasyCustomization2.UseMakeItemsReadOnly, Translation.UseMakeItemsReadOnly, "@BOY_B1UP_CONFIG", "U_BOY_READONLY", 655);
            useReadOnly.TextStyle = BoTextStyle.ts_BOLD;
            var useIctb = f.CheckBoxes.AddToPane(Panelevel.QuickAndEasyCustomization2, Checkbox.QuickAndEasyCustomization2.UseRightClickMenuCreator, Translation.UseRightClickMenuCreator, "@BOY_B1UP_CONFIG", "U_BOY_RCMC", 655);
            useIctb.TextStyle = BoTextStyle.ts_BOLD;

            var lblEnTabCtrl = f.StaticTexts.AddToPane(Panelevel.QuickAndEasyCustomization2, StaticText.QuickAndEasyCustomization2.UseTabControl, Translation.TabControlDescription, 650);
            var lblToTemp = f.StaticTexts.AddToPane(Panelevel.QuickAndEasyCustomization2, StaticText.QuickAndEasyCustomization2.UseTemplateSystem, Translation.TemplateSystemDescription, 650);
            var lblToTool = f.StaticTexts.AddToPane(Panelevel.QuickAndEasyCustomization2, StaticText.QuickAndEasyCustomization2.UseToolbox, Translation.ToolboxDescription, 650);
            var lblToReadOnly = f.StaticTexts.AddToPane(Panelevel.QuickAndEasyCustomization2, StaticText.QuickAndEasyCustomization2.UseMakeItemsReadOnly, Translation.MakeItemsReadOnlyDescription, 650);
            var lblToIctb = f.StaticTexts.AddToPane(Panelevel.QuickAndEasyCustomization2, StaticText.QuickAndEasyCustomization2.UseRightClickMenuCreator, Translation.RightClickMenuCreatorDescription, 650);

            var lblEnTabCtrlMoreInfo = f.Buttons.AddToPane(Panelevel.QuickAndEasyCustomization2, Buttons.QuickAndEasyCustomization2.UseTabControl, "?", 14, 14);
            var lblToTempMoreInfo = f.Buttons.AddToPane(Panelevel.QuickAndEasyCustomization2, Buttons.QuickAndEasyCustomization2.UseTemplateSystem, "?", 14, 14);
            var lblToToolMoreInfo = f.Buttons.AddToPane(Panelevel.QuickAndEasyCustomization2, Buttons.QuickAndEasyCustomization2.UseToolbox, "?", 14, 14);
            var lblToReadOnlyMoreInfo = f.Buttons.AddToPane(Panelevel.QuickAndEasyCustomization2, Buttons.QuickAndEasyCustomization2.UseMakeItemsReadOnly, "?", 14, 14);
            var lblToIctbMoreInfo = f.Buttons.AddToPane(Panelevel.QuickAndEasyCustomization2, Buttons.QuickAndEasyCustomization2.UseRightClickMenuCreator, "?", 14, 14);

            // Five rows at y = 90, 140, 190, 240 and 290. Template system comes first on screen
            // even though tab control was added first.
            title.Move(140, 15);
            subTitle.PlaceBelow(title);

            useTemp.Move(10, 90);
            lblToTemp.PlaceBelow(useTemp);
            lblToTemp.Move(18, 0);
            lblToTempMoreInfo.PlaceRightTo(useTemp);

            useTabCtrl.Move(10, 140);
            lblEnTabCtrl.PlaceBelow(useTabCtrl);
            lblEnTabCtrl.Move(18, 0);
            lblEnTabCtrlMoreInfo.PlaceRightTo(useTabCtrl);

            useTool.Move(10, 190);
            lblToTool.PlaceBelow(useTool);
            lblToTool.Move(18, 0);
            lblToToolMoreInfo.PlaceRightTo(useTool);

            useReadOnly.Move(10, 240);
            lblToReadOnly.PlaceBelow(useReadOnly);
            lblToReadOnly.Move(18, 0);
            lblToReadOnlyMoreInfo.PlaceRightTo(useReadOnly);

            useIctb.Move(10, 290);
            lblToIctb.PlaceBelow(useIctb);
            lblToIctb.Move(18, 0);
            lblToIctbMoreInfo.PlaceRightTo(useIctb);
        }

        /// <summary>
        /// Lays out pane 5 with six enhancement-module checkboxes in the shared row pattern. The
        /// dashboard row also has a '...' button that opens its startup-user picker, and it is
        /// placed differently on HANA connections.
        /// </summary>
        private static void DesignEnhancementSolutions(B1Form f)
        {
            var title = f.StaticTexts.AddToPane(Panelevel.EnhancementModules, StaticText.EnhancementModules.Title, Translation.EnhancementModules, 400);
            title.FontSize = 14;
            title.Height = 20;
            title.TextStyle = BoTextStyle.ts_BOLD;
            var subTitle = f.StaticTexts.AddToPane(Panelevel.EnhancementModules, StaticText.EnhancementModules.SubTitle, Translation.EnhancementModulesSubtitle, 450);

            var useLetter = f.CheckBoxes.AddToPane(Panelevel.EnhancementModules, Checkbox.EnchancementModules.UseLetterMerge, Translation.UseLetterMerge, "@BOY_B1UP_CONFIG", "U_BOY_LETT", 655);
            useLetter.TextStyle = BoTextStyle.ts_BOLD;
            var useB1S = f.CheckBoxes.AddToPane(Panelevel.EnhancementModules, Checkbox.EnchancementModules.UseB1Search, Translation.UseB1Search, "@BOY_B1UP_CONFIG", "U_BOY_B1SE", 655);
            useB1S.TextStyle = BoTextStyle.ts_BOLD;
            var useVek = f.CheckBoxes.AddToPane(Panelevel.EnhancementModules, Checkbox.EnchancementModules.UseExchangeRates, Translation.UseExchangeRates, "@BOY_B1UP_CONFIG", "U_BOY_VEK", 655);
            useVek.TextStyle = BoTextStyle.ts_BOLD;                        
            var usePld = f.CheckBoxes.AddToPane(Panelevel.EnhancementModules, Checkbox.EnchancementModules.UsePldExtensions, Translation.UsePldExtensions, "@BOY_B1UP_CONFIG", "U_BOY_PLIE", 655);
            usePld.TextStyle = BoTextStyle.ts_BOLD;
            var useAbon = f.CheckBoxes.AddToPane(Panelevel.EnhancementModules, Checkbox.EnchancementModules.UseRecurringInvoice, Translation.UseRecurringInvoices, "@BOY_B1UP_CONFIG", "U_BOY_ABON", 655);
            useAbon.TextStyle = BoTextStyle.ts_BOLD;
            // The dashboard checkbox is 639 wide, 16 less than the others; the 15-wide '...'
            // button is placed to its right, followed by the '?' button.
            var useDash = f.CheckBoxes.AddToPane(Panelevel.EnhancementModules, Checkbox.EnchancementModules.UseB1Dashboard, Translation.UseB1Dashboard, "@BOY_B1UP_CONFIG", "U_BOY_B1DASH", 639);
            useDash.TextStyle = BoTextStyle.ts_BOLD;

            var lblEnB1S = f.StaticTexts.AddToPane(Panelevel.EnhancementModules, StaticText.EnhancementModules.UseB1Search, Translation.B1SearchDescription, 650);
            var lblEnVek = f.StaticTexts.AddToPane(Panelevel.EnhancementModules, StaticText.EnhancementModules.UseExchangeRates, Translation.ExchangeRatesDescription, 650);
            var lblEnEnLett = f.StaticTexts.AddToPane(Panelevel.EnhancementModules, StaticText.EnhancementModules.UseLetterMerge, Translation.LetterMergeDescription, 650);
            var lblEnPld = f.StaticTexts.AddToPane(Panelevel.EnhancementModules, StaticText.EnhancementModules.UsePldExtensions, Translation.PldExtensionsDescription, 650);
            var lblEnAbo = f.StaticTexts.AddToPane(Panelevel.EnhancementModules, StaticText.EnhancementModules.UseRecurringInvoice, Translation.ReccuringInvoiceDescription, 650);
            var lblEnDash = f.StaticTexts.AddToPane(Panelevel.EnhancementModules, StaticText.EnhancementModules.UseB1Dashboard, Translation.B1DashboardAllowsYouToShowInteractiveAndCustomizableDashboardsInSAP, 650);

            var lblEnB1SMinfoBtn = f.Buttons.AddToPane(Panelevel.EnhancementModules, Buttons.EnchancementModules.UseB1Search, "?", 14, 14);
            var lblEnVekMinfoBtn = f.Buttons.AddToPane(Panelevel.EnhancementModules, Buttons.EnchancementModules.UseExchangeRates, "?", 14, 14);
            var lblEnLettMinfoBtn = f.Buttons.AddToPane(Panelevel.EnhancementModules, Buttons.EnchancementModules.UseLetterMerge, "?", 14, 14);
            var lblEnPldMoreInfo = f.Buttons.AddToPane(Panelevel.EnhancementModules, Buttons.EnchancementModules.UsePldExtensions, "?", 14, 14);
            var lblEnAboMoreInfo = f.Buttons.AddToPane(Panelevel.EnhancementModules, Buttons.EnchancementModules.UseRecurringInvoice, "?", 14, 14);
            var lblEnDashInfo = f.Buttons.AddToPane(Panelevel.EnhancementModules, Buttons.EnchancementModules.UseB1Dashboard, "?", 14, 14);
            // This '...' button is handled by its own branch in EventItem and is not in the
            // help-link table.
            var userSelectButton = f.Buttons.AddToPane(Panelevel.EnhancementModules, Buttons.EnchancementModules.B1DashboardUsers, "...", 15, 14);

            title.Move(140, 15);
            subTitle.PlaceBelow(title);

            // The first five rows run from y = 90 to 290 in steps of 50; the dashboard row is
            // handled separately below.
            useLetter.Move(10, 90);
            lblEnEnLett.PlaceBelow(useLetter);
            lblEnEnLett.Move(18, 0);
            lblEnLettMinfoBtn.PlaceRightTo(useLetter);

            useB1S.Move(10, 140);
            lblEnB1S.PlaceBelow(useB1S);
            lblEnB1S.Move(18, 0);
            lblEnB1SMinfoBtn.PlaceRightTo(useB1S);

            useVek.Move(10, 190);
            lblEnVek.PlaceBelow(useVek);
            lblEnVek.Move(18, 0);
            lblEnVekMinfoBtn.PlaceRightTo(useVek);

            usePld.Move(10, 240);
            lblEnPld.PlaceBelow(usePld);
            lblEnPld.Move(18, 0);
            lblEnPldMoreInfo.PlaceRightTo(usePld);

            useAbon.Move(10, 290);
            lblEnAbo.PlaceBelow(useAbon);
            lblEnAbo.Move(18, 0);
            lblEnAboMoreInfo.PlaceRightTo(useAbon);

            // On a HANA connection the dashboard checkbox and its description are moved off
            // screen, so that option is not shown on the pane. The '...' and '?' buttons are still
            // placed relative to the moved checkbox. On other connections the dashboard takes the
            // sixth row at y = 340.
            if (Addon.IsHanaConnection)
            {
                useDash.MoveOffScreen();
                lblEnDash.PlaceBelow(useDash);
                lblEnDash.MoveOffScreen();
                userSelectButton.PlaceRightTo(useDash);
                lblEnDashInfo.PlaceRightTo(userSelectButton, 1);
            }
            else
            {
                useDash.Move(10, 340);
                lblEnDash.PlaceBelow(useDash);
                lblEnDash.Move(18, 0);
                userSelectButton.PlaceRightTo(useDash);
                lblEnDashInfo.PlaceRightTo(userSelectButton, 1);
            }
        }

        /// <summary>
        /// Lays out pane 6 with two checkboxes, each followed by a two-line description and a '?'
        /// button whose ID ends in MoreInfo, as listed in the help-link table.
        /// </summary>
        private static void DesignOnsiteDevelopment(B1Form f)
        {
            var title = f.StaticTexts.AddToPane(Panelevel.OnsiteDevelopment, StaticText.OnsiteDevelopment.Title, Translation.OnSiteDevelopment, 400);
            title.FontSize = 14;
            title.Height = 20;
            title.TextStyle = BoTextStyle.ts_BOLD;
            var subTitle = f.StaticTexts.AddToPane(Panelevel.OnsiteDevelopment, StaticText.OnsiteDevelopment.SubTitle, Translation.OnSiteDevelopmentSubtitle, 450);

            var useSbs = f.CheckBoxes.AddToPane(Panelevel.OnsiteDevelopment, Checkbox.OnsiteDevelopment.UseB1ValidationSystem, Translation.UseB1ValidationSystem, "@BOY_B1UP_CONFIG", "U_BOY_BVAL", 655);
            useSbs.TextStyle = BoTextStyle.ts_BOLD;
            // Only this checkbox gets a white background at design time.
            useSbs.BackColorEx = Color.White;
            var useMdm = f.CheckBoxes.AddToPane(Panelevel.OnsiteDevelopment, Checkbox.OnsiteDevelopment.UseMasterDataManager, Translation.UseMasterDataManager, "@BOY_B1UP_CONFIG", "U_BOY_MDM", 655);
            useMdm.TextStyle = BoTextStyle.ts_BOLD;

            var lblSbs1 = f.StaticTexts.AddToPane(Panelevel.OnsiteDevelopment, StaticText.OnsiteDevelopment.UseB1ValidationSystem1, Translation.B1ValidationSystemDescription1, 650);
            var lblSbs2 = f.StaticTexts.AddToPane(Panelevel.OnsiteDevelopment, StaticText.OnsiteDevelopment.UseB1ValidationSystem2, Translation.B1ValidationSystemDescription2, 650);
            var lblMdm1 = f.StaticTexts.AddToPane(Panelevel.OnsiteDevelopment, StaticText.OnsiteDevelopment.UseMasterDataManager1, Translation.MasterDataManagerDescription1, 650);
            var lblMdm2 = f.StaticTexts.AddToPane(Panelevel.OnsiteDevelopment, StaticText.OnsiteDevelopment.UseMasterDataManager2, Translation.MasterDataManagerDescription2, 650);

            var sbsMfoBtn = f.Buttons.AddToPane(Panelevel.OnsiteDevelopment, Buttons.OnsiteDevelopment.UseB1ValidationSystemMoreInfo, "?", 14, 14);
            var mdmMfoBtn = f.Buttons.AddToPane(Panelevel.OnsiteDevelopment, Buttons.OnsiteDevelopment.UseMasterDataManagerMoreInfo, "?", 14, 14);

            title.Move(140, 15);
            subTitle.PlaceBelow(title);

            // Rows at y = 90 and 140. The second description line is stacked under the first,
            // which was already moved by (18, 0).
            useSbs.Move(10, 90);
            lblSbs1.PlaceBelow(useSbs);
            lblSbs1.Move(18, 0);
            lblSbs2.PlaceBelow(lblSbs1);
            sbsMfoBtn.PlaceRightTo(useSbs);

            useMdm.Move(10, 140);
            lblMdm1.PlaceBelow(useMdm);
            lblMdm1.Move(18, 0);
            lblMdm2.PlaceBelow(lblMdm1);
            mdmMfoBtn.PlaceRightTo(useMdm);
        }

        /// <summary>
        /// Lays out pane 7, the optional productivity package modules. Each checked module here
        /// sets a Use flag in the configuration returned by UpdateConfig, and FinishWizard then
        /// requests a demo activation for that module's component.
        /// </summary>
        private static void DesignProductivityPackage(B1Form f)
        {
            // The optional-modules note is put in square brackets after the heading.
            var title = f.StaticTexts.AddToPane(Panelevel.ProductivityPackage, StaticText.ProductivityPackage.Title, string.Format("{0} [{1}]", Translation.B1ProductivityPackage, Translation.OptionalAdditionalModules), 400);
            title.FontSize = 14;
            title.Height = 20;
            title.TextStyle = BoTextStyle.ts_BOLD;
            // The subtitle is 550 wide, wider than most other panes' 450.
            var subTitle = f.StaticTexts.AddToPane(Panelevel.ProductivityPackage, StaticText.ProductivityPackage.SubTitle, Translation.B1ProductivityPackageSubtitle, 550);

            var useB1Prt = f.CheckBoxes.AddToPane(Panelevel.ProductivityPackage, Checkbox.ProductivityPackage.UseB1PrintAndDelivery, Translation.UseB1PrintAndDelivery, "@BOY_B1UP_CONFIG", "U_BOY_B1PRINT", 655);
            useB1Prt.TextStyle = BoTextStyle.ts_BOLD;
            var useB1Dm = f.CheckBoxes.AddToPane(Panelevel.ProductivityPackage, Checkbox.ProductivityPackage.UseB1DocumentManager, Translation.UseB1DocumentManager, "@BOY_B1UP_CONFIG", "U_BOY_B1DM", 655);
            useB1Dm.TextStyle = BoTextStyle.ts_BOLD;
            var useB1Budget = f.CheckBoxes.AddToPane(Panelevel.ProductivityPackage, Checkbox.ProductivityPackage.UseB1Budget, Translation.UseB1Budget, "@BOY_B1UP_CONFIG", "U_BOY_B1BUDGET", 655);
            useB1Budget.TextStyle = BoTextStyle.ts_BOLD;
            var useMailChimp = f.CheckBoxes.AddToPane(Panelevel.ProductivityPackage, Checkbox.ProductivityPackage.UseB1MailChimp, Translation.UseB1MailChimp, "@BOY_B1UP_CONFIG", "U_BOY_B1CHIMP", 655);
            useMailChimp.TextStyle = BoTextStyle.ts_BOLD;
            var useTimeTask = f.CheckBoxes.AddToPane(Panelevel.ProductivityPackage, Checkbox.ProductivityPackage.UseB1TimeTask, Translation.UseB1TimeTask, "@BOY_B1UP_CONFIG", "U_BOY_B1TT", 655);
            useTimeTask.TextStyle = BoTextStyle.ts_BOLD;

            var lblB1Budget = f.StaticTexts.AddToPane(Panelevel.ProductivityPackage, StaticText.ProductivityPackage.UseB1Budget, Translation.B1BudgetDescription, 650);
            var lblB1DocMan = f.StaticTexts.AddToPane(Panelevel.ProductivityPackage, StaticText.ProductivityPackage.UseB1DocumentManager, Translation.B1DocumentManagerDescription, 650);
            var lblB1Prt = f.StaticTexts.AddToPane(Panelevel.ProductivityPackage, StaticText.ProductivityPackage.UseB1PrintAndDelivery, Translation.B1PrintAndDeliveryDescription, 650);
            var lblB1MailChimp = f.StaticTexts.AddToPane(Panelevel.ProductivityPackage, StaticText.ProductivityPackage.UseB1MailChimp, Translation.B1MailChimpDescription, 650);
            var lblB1TimeTask = f.StaticTexts.AddToPane(Panelevel.ProductivityPackage, StaticText.ProductivityPackage.UseB1TimeTask, Translation.B1TimeTaskDescription, 650);

            var lblB1BudgetMoreInfo = f.Buttons.AddToPane(Panelevel.ProductivityPackage, Buttons.ProductivityPackage.UseB1Budget, "?", 14, 14);
            var lblB1DocManMoreInfo = f.Buttons.AddToPane(Panelevel.ProductivityPackage, Buttons.ProductivityPackage.UseB1DocumentManager, "?", 14, 14);
            var lblB1PrtMoreInfo = f.Buttons.AddToPane(Panelevel.ProductivityPackage, Buttons.ProductivityPackage.UseB1PrintAndDelivery, "?", 14, 14);
            var lblB1MailChimpMoreInfo = f.Buttons.AddToPane(Panelevel.ProductivityPackage, Buttons.ProductivityPackage.UseB1MailChimp, "?", 14, 14);
            var lblB1TimeTaskBtn = f.Buttons.AddToPane(Panelevel.ProductivityPackage, Buttons.ProductivityPackage.UseB1TimeTask, "?", 14, 14);

            title.Move(140, 15);
            subTitle.PlaceBelow(title);

            // Five rows at y = 90 to 290 in steps of 50, in print, document manager, budget,
            // mailing and time-task order.
            useB1Prt.Move(10, 90);
            lblB1Prt.PlaceBelow(useB1Prt);
            lblB1Prt.Move(18, 0);
            lblB1PrtMoreInfo.PlaceRightTo(useB1Prt);

            useB1Dm.Move(10, 140);
            lblB1DocMan.PlaceBelow(useB1Dm);
            lblB1DocMan.Move(18, 0);
            lblB1DocManMoreInfo.PlaceRightTo(useB1Dm);

            useB1Budget.Move(10, 190);
            lblB1Budget.PlaceBelow(useB1Budget);
            lblB1Budget.Move(18, 0);
            lblB1BudgetMoreInfo.PlaceRightTo(useB1Budget);

            useMailChimp.Move(10, 240);
            lblB1MailChimp.PlaceBelow(useMailChimp);
            lblB1MailChimp.Move(18, 0);
            lblB1MailChimpMoreInfo.PlaceRightTo(useMailChimp);

            useTimeTask.Move(10, 290);
            lblB1TimeTask.PlaceBelow(useTimeTask);
            lblB1TimeTask.Move(18, 0);
            lblB1TimeTaskBtn.PlaceRightTo(useTimeTask);
        }

        /// <summary>
        /// Lays out pane 8. It holds two buttons that open separate setup forms, a read-only users
        /// field with a browse button, and the feedback opt-in checkbox. That checkbox is bound to
        /// a user data source rather than to the configuration table.
        /// </summary>
        private static void DesignAdvanced(B1Form f)
        {
            var title = f.StaticTexts.AddToPane(Panelevel.Advanced, StaticText.Advanced.Title, Translation.AdvancedSettings, 400);
            title.FontSize = 14;
            title.Height = 20;
            title.TextStyle = BoTextStyle.ts_BOLD;

            // A one-character user data source for the feedback checkbox. OpenForm fills it from
            // the feedback configuration and FinishWizard reads it back.
            f.UserDatasources.Add(UserdataSource.Advanced.UseFeedback, BoDataType.dt_SHORT_TEXT, 1);

            var subTitle = f.StaticTexts.AddToPane(Panelevel.Advanced, StaticText.Advanced.SubTitle, Translation.AdvancedSettingsSubtitle, 500);
            var txtDatabase1 = f.StaticTexts.AddToPane(Panelevel.Advanced, StaticText.Advanced.DatabaseText1, Translation.AdvancedDatabaseText1, 500);
            var txtDatabase2 = f.StaticTexts.AddToPane(Panelevel.Advanced, StaticText.Advanced.DatabaseText2, Translation.AdvancedDatabaseText2, 500);

            var txtPartnerInformation1 = f.StaticTexts.AddToPane(Panelevel.Advanced, StaticText.Advanced.PartnerInfoText1, Translation.PartnerInformationText1, 500);
            var txtPartnerInformation2 = f.StaticTexts.AddToPane(Panelevel.Advanced, StaticText.Advanced.PartnerInfoText2, Translation.PartnerInformationText2, 500);
            
            var updateNotificationUsersText1 = f.StaticTexts.AddToPane(Panelevel.Advanced, StaticText.Advanced.UpdateNotificationText1, Translation.UpdateNotificationText1, 500);
            var updateNotificationUsersText2 = f.StaticTexts.AddToPane(Panelevel.Advanced, StaticText.Advanced.UpdateNotificationText2, Translation.UpdateNotificationText2, 500);


            var txtFeedback1 = f.StaticTexts.AddToPane(Panelevel.Advanced, StaticText.Advanced.FeedbackText1, Translation.TheUsabilityImprovementProgramUIPIsAnAnonymousProgramDesignedToCollectInformation, 500);
            var txtFeedback2 = f.StaticTexts.AddToPane(Panelevel.Advanced, StaticText.Advanced.FeedbackText2, Translation.AboutHowOurCustomersUseB1UsabilityPackageParticipationInTheUIPIsVoluntaryAnd, 500);
            var txtFeedback3 = f.StaticTexts.AddToPane(Panelevel.Advanced, StaticText.Advanced.FeedbackText3, Translation.TheEndResultsAreSoftwareImprovementsToBetterMeetTheNeedsOfOurCustomers, 500);
            var moreInforBtn = f.Buttons.AddToPane(Panelevel.Advanced, Buttons.Advanced.FeedbackMoreInformation, "?", 14, 14);

            // Both buttons are 300 wide and open their forms from EventItem.
            var btnDatabase = f.Buttons.AddToPane(Panelevel.Advanced, Buttons.Advanced.SetDatabaseInformation, Translation.SetDatabaseInformationForCrystalReportIntegration, 300);
            var btnPartnerInfo = f.Buttons.AddToPane(Panelevel.Advanced, Buttons.Advanced.SetPartnerInformation, Translation.SetPartnerInformationForFeedbackAndErrorReporting, 300);
            // The users field is bound to U_BOY_AUU and disabled. The '..' button next to it opens
            // the user selector, which gets this field's ID.
            var txtUpdateUsers = f.EditTexts.AddToPane(Panelevel.Advanced, EditText.Advanced.UpdateNotificationUsers, SboTranslation.Users,
                                                       "@BOY_B1UP_CONFIG", "U_BOY_AUU", 300);
            txtUpdateUsers.Enabled = false;
            var btnUpdateSelectUsers = f.Buttons.AddToPane(Panelevel.Advanced, Buttons.Advanced.UpdateNotificationUsersBrowse, "..", 25, 14);

            var chkFeedback = f.CheckBoxes.AddToPane(Panelevel.Advanced, Checkbox.Advanced.EnableFeedback, Translation.IWouldLikeToPaticipateInTheUsabilityImprovementProgram, UserdataSource.Advanced.UseFeedback, 525);

            title.Move(140, 15);
            subTitle.PlaceBelow(title);

            // Vertical stack starting at (140, 90). The database, partner-info,
            // update-notification and feedback blocks each start 20 below the previous block's
            // last item. The '?' button for the feedback program sits to the right of its
            // checkbox.
            txtDatabase1.Move(140, 90);
            txtDatabase2.PlaceBelow(txtDatabase1);
            btnDatabase.PlaceBelow(txtDatabase2, 10);

            txtPartnerInformation1.PlaceBelow(btnDatabase, 20);
            txtPartnerInformation2.PlaceBelow(txtPartnerInformation1);
            btnPartnerInfo.PlaceBelow(txtPartnerInformation2, 10);

            updateNotificationUsersText1.PlaceBelow(btnPartnerInfo, 20);
            updateNotificationUsersText2.PlaceBelow(updateNotificationUsersText1);
            txtUpdateUsers.PlaceBelow(updateNotificationUsersText2, 10);
            btnUpdateSelectUsers.PlaceRightTo(txtUpdateUsers, 1);

            txtFeedback1.PlaceBelow(txtUpdateUsers, 20);
            txtFeedback2.PlaceBelow(txtFeedback1, 1);
            txtFeedback3.PlaceBelow(txtFeedback2, 1);
            chkFeedback.PlaceBelow(txtFeedback3, 10);
            moreInforBtn.PlaceRightTo(chkFeedback, 1);
        }

        /// <summary>
        /// Lays out pane 9, the closing page shown with Finish: a title and subtitle, then nine
        /// text lines stacked from (140, 90) with gaps of 40, 10 and 60 separating them into
        /// groups.
        /// </summary>
        private static void DesignThankYou(B1Form f)
        {
            var title = f.StaticTexts.AddToPane(Panelevel.ThankYou, StaticText.ThankYou.Title, Translation.ThankYou, 400);
            title.FontSize = 14;
            title.Height = 20;
            title.TextStyle = BoTextStyle.ts_BOLD;
            var subTitle = f.StaticTexts.AddToPane(Panelevel.ThankYou, StaticText.ThankYou.SubTitle, Translation.ThankYouSubtitle, 550);
            var txt1 = f.StaticTexts.AddToPane(Panelevel.ThankYou, StaticText.ThankYou.Text1, Translation.ThankYouText1, 550);
            var txt2 = f.StaticTexts.AddToPane(Panelevel.ThankYou, StaticText.ThankYou.Text2, Translation.ThankYouText2, 550);
            var txt3 = f.StaticTexts.AddToPane(Panelevel.ThankYou, StaticText.ThankYou.Text3, Translation.ThankYouText3, 550);
            var txt4 = f.StaticTexts.AddToPane(Panelevel.ThankYou, StaticText.ThankYou.Text4, Translation.ThankYouText4, 550);
            var txt5 = f.StaticTexts.AddToPane(Panelevel.ThankYou, StaticText.ThankYou.Text5, Translation.ThankYouText5, 550);
            // Text5 gets the same 14-point bold style as the pane titles.
            txt5.FontSize = 14;
            txt5.Height = 20;
            txt5.TextStyle = BoTextStyle.ts_BOLD;
            var txt6 = f.StaticTexts.AddToPane(Panelevel.ThankYou, StaticText.ThankYou.Text6, Translation.ThankYouText6, 550);
            // White background on Text6 at design time; OpenForm's styling pass also makes every
            // static text white.
            txt6.BackColorEx = Color.White;
            var txt7 = f.StaticTexts.AddToPane(Panelevel.ThankYou, StaticText.ThankYou.Text7, Translation.ThankYouText7, 550);
            var txt8 = f.StaticTexts.AddToPane(Panelevel.ThankYou, StaticText.ThankYou.Text8, Translation.ThankYouText8, 550);
            txt8.TextStyle = BoTextStyle.ts_BOLD;
            var txt9 = f.StaticTexts.AddToPane(Panelevel.ThankYou, StaticText.ThankYou.Text9, Translation.ThankYouText9, 550);

            title.Move(140, 15);
            subTitle.PlaceBelow(title);
            txt1.Move(140, 90);
            txt2.PlaceBelow(txt1);
            txt3.PlaceBelow(txt2, 40);
            txt4.PlaceBelow(txt3);
            txt5.PlaceBelow(txt4, 10);
            txt6.PlaceBelow(txt5, 10);
            txt7.PlaceBelow(txt6, 40);
            txt8.PlaceBelow(txt7);
            // The last line is set 60 below Text8, the largest gap on this pane.
            txt9.PlaceBelow(txt8, 60);
        }

        /// <summary>
        /// Creates the items shared across panes: the backgrounds, the step counter and the
        /// navigation buttons. Pane ranges are set with Panelevel(from, to), so Next, Finish, the
        /// counter and the step background appear only on their stated panes.
        /// </summary>
        private static void DesignCommon(B1Form f)
        {
            // The welcome background is on pane 1 only. The step background spans panes 2 to 9, so
            // the EULA pane shares it but not the counter, which starts at pane 3.
            f.PictureBoxes.AddToPane(1, Pictures.WelcomeBackground, Addon.AddonData.GetAddonResourceFolder() + "\\wizard_bg_welcome.bmp", 800, 393);
            var step = f.PictureBoxes.Add(Pictures.StepsBackground, Addon.AddonData.GetAddonResourceFolder() + "\\wizard_bg_steps.bmp", 800, 393);
            step.Panelevel(2, TotalSteps + 2);
            // The initial caption is the unformatted StepXOfY text; SetStepStatus fills in the
            // numbers on each move.
            var stepCounter = f.StaticTexts.Add(StaticText.StepCounter, Translation.StepXOfY, 100);
            stepCounter.TextStyle = BoTextStyle.ts_BOLD;
            stepCounter.Panelevel(3, TotalSteps + 2);

            // Next is shown on panes 1 to 8 and Finish only on pane 9. Both are added with
            // AddBottomRight, so Finish takes the bottom-right spot on the last pane.
            var nxtBtn = f.Buttons.AddBottomRight(Buttons.Next, string.Format("{0} >", Translation.Next));
            nxtBtn.Panelevel(1, TotalSteps + 1);
            var finBtn = f.Buttons.AddBottomRight(Buttons.Finish, Translation.Finish);
            finBtn.Panelevel(TotalSteps + 2, TotalSteps + 2);

            // Back, Cancel ("2") and 'do not use' get no pane range here. They are laid out right
            // to left starting from Next: Back, then Cancel, then the 160-wide 'do not use'
            // button.
            var bkBtn = f.Buttons.Add(Buttons.Back, string.Format("< {0}", Translation.Back));
            var cancelBtn = f.Buttons.Add("2", SboTranslation.Cancel);
            var cancel2Btn = f.Buttons.Add(Buttons.DoNotUseThisWizard, Translation.DoNotUseThisWizard, 160);

            bkBtn.PlaceLeftTo(nxtBtn);
            cancelBtn.PlaceLeftTo(bkBtn);
            cancel2Btn.PlaceLeftTo(cancelBtn);

            // Puts the counter at the bottom left with a 5-pixel margin: x = 5 and y =
            // ClientHeight minus its height minus 5.
            stepCounter.Move(5, f.ClientHeight - stepCounter.Height - 5);
        }

        /// <summary>
        /// Runs the base help handler first and then replaces the topic ID, so help requests from
        /// this form use this topic.
        /// </summary>
        public override void ShowHelp(B1Form eventForm, HelpEventArgs e)
        {
            base.ShowHelp(eventForm, e);

            e.TopicId = "ConfiguringTheAddOn";
        }

        /// <summary>
        /// Item IDs for buttons. The Design methods create items with these IDs, and EventItem and
        /// GetUrlFromButton match presses against them, so each ID must be unique on the form and
        /// must not collide with the other ID structs.
        /// </summary>
        private struct Buttons
        {
            public const string Next = "BOY_1";
            public const string Back = "BOY_2";
            public const string Finish = "BOY_30";
            public const string DoNotUseThisWizard = "BOY_102";

            public struct QuickAndEasyCustomization1
            {
                public const string UseFunctionButtons = "BOY_75";
                public const string UseItemPlacementTool = "BOY_76";
                public const string UseMandatoryFields = "BOY_77";
                public const string UseDefaultData = "BOY_78";
                public const string UseAddAndEditMenus = "BOY_79";
                public const string UseQuickCreate = "BOY_80";
            }

            public struct QuickAndEasyCustomization2
            {
                public const string UseTemplateSystem = "BOY_90";
                public const string UseTabControl = "BOY_91";
                public const string UseToolbox = "BOY_92";
                public const string UseMakeItemsReadOnly = "BOY_104";
                public const string UseRightClickMenuCreator = "BOY_B1";
            }

            public struct EnchancementModules
            {
                public const string UseLetterMerge = "BOY_57";
                public const string UseB1Search = "BOY_58";
                public const string UseExchangeRates = "BOY_59";
                public const string UsePldExtensions = "BOY_60";
                public const string UseRecurringInvoice = "BOY_62";
                public const string UseB1Dashboard = "BOY_125";
                public const string B1DashboardUsers = "BOY_126";
            }

            public struct OnsiteDevelopment
            {
                public const string UseB1ValidationSystemMoreInfo = "BOY_41";
                public const string UseMasterDataManagerMoreInfo = "BOY_42";
            }

            public struct ProductivityPackage
            {
                public const string UseB1PrintAndDelivery = "BOY_99";
                public const string UseB1DocumentManager = "BOY_100";
                public const string UseB1Budget = "BOY_101";
                public const string UseB1MailChimp = "BOY_118";
                public const string UseB1TimeTask = "BOY_121";
            }

            public struct Advanced
            {
                public const string SetPartnerInformation = "BOY_111";
                public const string SetDatabaseInformation = "BOY_29";
                public const string UpdateNotificationUsersBrowse = "BOY_115";
                public const string FeedbackMoreInformation = "BOY_197";
            }
        }

        /// <summary>
        /// Item IDs for checkboxes. Each is separate from its matching '?' button ID in Buttons, so
        /// a checkbox press finds no link in GetUrlFromButton.
        /// </summary>
        private struct Checkbox
        {
            public struct Eula
            {
                public const string AcceptEula = "BOY_201";
            }

            public struct QuickAndEasyCustomization1
            {
                public const string UseFunctionButtons = "BOY_81";
                public const string UseItemPlacementTool = "BOY_82";
                public const string UseMandatoryFields = "BOY_83";
                public const string UseDefaultData = "BOY_84";
                public const string UseAddAndEditMenus = "BOY_85";
                public const string UseQuickCreate = "BOY_86";
            }

            public struct QuickAndEasyCustomization2
            {
                public const string UseTemplateSystem = "BOY_93";
                public const string UseTabControl = "BOY_94";
                public const string UseToolbox = "BOY_95";
                public const string UseMakeItemsReadOnly = "BOY_105";
                public const string UseRightClickMenuCreator = "BOY_CK1";
            }

            public struct EnchancementModules
            {
                public const string UseLetterMerge = "BOY_51";
                public const string UseB1Search = "BOY_52";
                public const string UseExchangeRates = "BOY_53";
                public const string UsePldExtensions = "BOY_54";
                public const string UseRecurringInvoice = "BOY_56";
                public const string UseB1Dashboard = "BOY_124";
            }

            public struct OnsiteDevelopment
            {
                public const string UseB1ValidationSystem = "BOY_39";
                public const string UseMasterDataManager = "BOY_40";
            }

            public struct ProductivityPackage
            {
                public const string UseB1PrintAndDelivery = "BOY_108";
                public const string UseB1DocumentManager = "BOY_109";
                public const string UseB1Budget = "BOY_110";
                public const string UseB1MailChimp = "BOY_119";
                public const string UseB1TimeTask = "BOY_120";
            }

            public struct Advanced
            {
                /// <summary>
                /// The only checkbox ID here without the BOY_ prefix. OpenForm looks it up to
                /// restyle it and set its value.
                /// </summary>
                public const string EnableFeedback = "195";
            }
        }

        /// <summary>
        /// Names of form-level user data sources created in DesignEula and DesignAdvanced. Unlike
        /// the table-bound checkboxes, their values are not loaded by the Query in OpenForm.
        /// </summary>
        private struct UserdataSource
        {
            public struct Eula
            {
                public const string EulaText = "BOY_203";
                public const string AcceptEula = "BOY_204";
            }

            public struct Advanced
            {
                public const string UseFeedback = "BOY_196";
            }
        }

        /// <summary>
        /// Item IDs for edit texts: the disabled EULA text area and the disabled users field on the
        /// Advanced pane.
        /// </summary>
        private struct EditText
        {
            public struct Eula
            {
                public const string EulaText = "BOY_202";
            }

            public struct Advanced
            {
                public const string UpdateNotificationUsers = "BOY_114";
            }
        }

        /// <summary>
        /// Item IDs for the two background pictures added in DesignCommon.
        /// </summary>
        private struct Pictures
        {
            public const string WelcomeBackground = "BOY_4";
            public const string StepsBackground = "BOY_5";
        }

        /// <summary>
        /// Item IDs for static texts. StepCounter is the one static text that OpenForm's styling
        /// pass leaves untouched.
        /// </summary>
        private struct StaticText
        {
            public const string StepCounter = "BOY_6";

            public struct Welcome
            {
                public const string Title = "BOY_7";
                public const string Text1 = "BOY_8";
                public const string Text2 = "BOY_9";
                public const string Text3 = "BOY_10";
                public const string Text4 = "BOY_11";
                public const string Text5 = "BOY_12";
                public const string Text6 = "BOY_13";
            }

            public struct Eula
            {
                public const string Title = "BOY_199";
                public const string SubTitle = "BOY_200";
            }

            public struct QuickAndEasyCustomization1
            {
                public const string Title = "BOY_31";
                public const string SubTitle = "BOY_32";
                public const string UseFunctionButtons = "BOY_69";
                public const string UseItemPlacementTool = "BOY_70";
                public const string UseMandatoryFields = "BOY_71";
                public const string UseDefaultData = "BOY_72";
                public const string UseAddAndEditMenus = "BOY_73";
                public const string UseQuickCreate = "BOY_74";
            }

            public struct QuickAndEasyCustomization2
            {
                public const string Title = "BOY_49";
                public const string SubTitle = "BOY_50";
                public const string UseTemplateSystem = "BOY_87";
                public const string UseTabControl = "BOY_88";
                public const string UseToolbox = "BOY_89";
                public const string UseMakeItemsReadOnly = "BOY_103";
                public const string UseRightClickMenuCreator = "BOY_S1";
            }

            public struct EnhancementModules
            {
                public const string Title = "BOY_33";
                public const string SubTitle = "BOY_34";
                public const string UseLetterMerge = "BOY_63";
                public const string UseB1Search = "BOY_64";
                public const string UseExchangeRates = "BOY_65";
                public const string UsePldExtensions = "BOY_66";
                public const string UseRecurringInvoice = "BOY_68";
                public const string UseB1Dashboard = "BOY_123";
            }

            public struct OnsiteDevelopment
            {
                public const string Title = "BOY_35";
                public const string SubTitle = "BOY_36";
                public const string UseB1ValidationSystem1 = "BOY_43";
                public const string UseB1ValidationSystem2 = "BOY_45";
                public const string UseMasterDataManager1 = "BOY_44";
                public const string UseMasterDataManager2 = "BOY_46";
            }

            public struct ProductivityPackage
            {
                public const string Title = "BOY_37";
                public const string SubTitle = "BOY_38";
                public const string UseB1PrintAndDelivery = "BOY_96";
                public const string UseB1DocumentManager = "BOY_97";
                public const string UseB1Budget = "BOY_98";
                public const string UseB1MailChimp = "BOY_117";
                public const string UseB1TimeTask = "BOY_122";
            }

            public struct Advanced
            {
                public const string Title = "BOY_25";
                public const string SubTitle = "BOY_26";
                public const string DatabaseText1 = "BOY_27";
                public const string DatabaseText2 = "BOY_28";
                public const string PartnerInfoText1 = "BOY_106";
                public const string PartnerInfoText2 = "BOY_107";
                public const string UpdateNotificationText1 = "BOY_112";
                public const string UpdateNotificationText2 = "BOY_113";
                public const string FeedbackText1 = "196";
                public const string FeedbackText2 = "197";
                public const string FeedbackText3 = "198";
            }

            public struct ThankYou
            {
                public const string Title = "BOY_14";
                public const string SubTitle = "BOY_15";
                public const string Text1 = "BOY_16";
                public const string Text2 = "BOY_17";
                public const string Text3 = "BOY_18";
                public const string Text4 = "BOY_19";
                public const string Text5 = "BOY_20";
                public const string Text6 = "BOY_21";
                public const string Text7 = "BOY_22";
                public const string Text8 = "BOY_23";
                public const string Text9 = "BOY_24";
            }
        }

        /// <summary>
        /// Pane numbers in wizard order. GoForward and GoBack move by adding or subtracting 1 or 2,
        /// and SetStepStatus subtracts 2, so the panes must stay consecutive integers. Panes 3 to 9
        /// are the seven numbered steps.
        /// </summary>
        private struct Panelevel
        {
            public const int Welcome = 1;
            /// <summary>
            /// Skipped by GoForward and GoBack whenever ShouldShowEula returns false for the
            /// current EULA version.
            /// </summary>
            public const int EulaAgreement = 2;
            public const int QuickAndEasyCustomization1 = 3;
            public const int QuickAndEasyCustomization2 = 4;
            public const int EnhancementModules = 5;
            public const int OnsiteDevelopment = 6;
            public const int ProductivityPackage = 7;
            /// <summary>
            /// The last pane that shows Next; Next from here goes to ThankYou, where only Finish is
            /// shown.
            /// </summary>
            public const int Advanced = 8;
            public const int ThankYou = 9;
        }
    }
}
