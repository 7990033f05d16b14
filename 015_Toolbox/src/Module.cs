/*
 * Hooks a set of toolbox features into the add-on host. It declares the permission tree, the
 * user-defined tables and fields that hold the configuration and help entries, the configuration
 * menu entry, and the event filter that decides which client events reach the module. Each item,
 * menu, form-data and right-click event goes first to the base class; then the current
 * configuration is fetched and the event is handed, in a fixed order, to the singleton handlers
 * under Functions. The module also runs help information: a right-click stores the clicked item
 * and column in a static field and offers an add or edit menu entry, and the resulting menu event
 * reads that field, builds an entry model and clears it. Configured help buttons are placed when a
 * system form loads, and pressing one opens a sidebar that is counted for the feedback report.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using SAPbobsCOM;
using SAPbouiCOM;
using Shared.Model;
using System.Diagnostics;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using Toolbox.Control;
using SBO.DI.Metadata;
using SBO.UI.FormItems;
using Toolbox.Model;
using Toolbox.View;
using SBO.Enviroment;
using SBO.QuariFen.Model;
using Shared.Control;
using SBO.UI.Events;
using QuickCreate.View;
using ConfigurationForm = Toolbox.View.ConfigurationForm;
using SBO.UI;
using Elderix.Utilities;
using SBO.ID;
using SBO.Feedback.Control;
using SBO.Feedback.Model;

namespace Toolbox
{
    /// <summary>
    /// Module containing event handling
    /// </summary>
    public class Module : ModuleAdapter
    {

        /// <summary>
        /// Static and public, so one dictionary is shared by every Module instance and by any code
        /// that can reach the class. It starts empty and keeps whatever is stored in it for the
        /// life of the process.
        /// </summary>
        public static readonly Dictionary<string, string> AddressData = new Dictionary<string, string>();
        /// <summary>
        /// Static flag shared across the process. A bool field starts as false, so it stays false
        /// until some code sets it.
        /// </summary>
        public static bool PaymentTermsChanged;
        /// <summary>
        /// Starts as an empty string rather than null, so code reading it can call string members
        /// without a null check unless null is assigned explicitly.
        /// </summary>
        public static string NewCode = string.Empty;
        /// <summary>
        /// Unlike NewCode this field has no initializer, so it is null until assigned.
        /// </summary>
        public static string PreviousBpType;

        /// <summary>
        /// Hand-over slot between two events. EventRightClick fills it on the before-action of a
        /// right-click with the item and column the help entry belongs to. The
        /// BOY_HELPSYSTEM_ENTRY_ADD and BOY_HELPSYSTEM_ENTRY_EDT cases in EventMenu read its
        /// members and set it back to null, so the matching right-click must have run first. Being
        /// static, it is shared by all forms, and each qualifying right-click overwrites the
        /// previous value.
        /// </summary>
        private static OnTheFlyItemAndColUid _onTheFlyItemAndColUid;
        /// <summary>
        /// Counts how many help sidebars were opened in this process. TriggerHelpSystemButtons
        /// increments it and ReportFeedback reports it with Operation.Increment; nothing here
        /// resets it.
        /// </summary>
        public static int NumberOFhelpSidebarShown = 0;

        #region Constructors and destructors

        /// <summary>
        /// Only hands the add-on data to the base class and sets the help file name; everything
        /// else is set up later through the Setup overrides.
        /// </summary>
        public Module(AddonData addonData)
            : base(addonData)
        {
            OverwrittenHelpFileName = "B1UP.chm";
        }

        #endregion

        #region module specific

        /// <summary>
        /// Is used to setup permissions which can be set via the user permission settings in SBO
        /// </summary>
        public override PermissionTree SetupUserPermissionTree()
        {
            // Builds a two-level tree with no parent: a top entry for the toolbox and one child
            // for its configuration. The child's third argument is the same string as the menu UID
            // that SetupMenuItems adds, and both entries pass true as their last argument.
            return new PermissionTree(null, new PermissionEntry("BOY_B1UP_TB", Toolbox.LRF.Translation.Toolbox, string.Empty, true,
                                                                new PermissionEntry("BOY_B1UP_TB_CONFIG", SboTranslation.Configuration, "BOY_TOOLBOX_CONFIG", true)));
        }

        #region EventItem

        /// <summary>
        /// Is executed whenever an item event occure
        /// </summary>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            // The base handling runs before any feature handler sees the event.
            base.EventItem(pVal, eventForm);
            // Read once here and passed to every handler below, so all of them work from the same
            // configuration object for this event instead of each fetching its own.
            var configuration = ConfigurationController.GetConfiguration();

            // Every item event that passes the filter from SetupEventFilter is handed to each of
            // these feature handlers in this order. Nothing here skips a handler, so each one must
            // decide for itself whether the form, item and event type concern it.
            Functions.GoToLastLine.Instance.HandleItemEvent(pVal, eventForm, AddonData, configuration);
            Functions.QueryGeneratorEnhancement.Instance.HandleItemEvent(pVal, eventForm, AddonData, configuration);
            Functions.Flags.Instance.HandleItemEvent(pVal, eventForm, AddonData, configuration);
            Functions.MessageBoxEnhancement.Instance.HandleItemEvent(pVal, eventForm, AddonData, configuration);
            Functions.DefaultJournalSeries.Instance.HandleItemEvent(pVal, eventForm, AddonData, configuration);
            Functions.LineSearch.Instance.HandleItemEvent(pVal, eventForm, AddonData, configuration);
            Functions.OpenItemUpdate.Instance.HandleItemEvent(pVal, eventForm, AddonData, configuration);
            Functions.PaymentSettings.Instance.HandleItemEvent(pVal, eventForm, AddonData, configuration);
            Functions.AutoCodes.Instance.HandleItemEvent(pVal, eventForm, AddonData, configuration);
            Functions.SalesToPurchaseDimensions.Instance.HandleItemEvent(pVal, eventForm, AddonData, configuration);
            Functions.GoToNew.Instance.HandleItemEvent(pVal, eventForm, AddonData, configuration);
            Functions.PasswordGenerator.Instance.HandleItemEvent(pVal, eventForm, AddonData, configuration);
            Functions.ZipCodes.Instance.HandleItemEvent(pVal, eventForm, AddonData, configuration);
            Functions.Email.Instance.HandleItemEvent(pVal, eventForm, AddonData, configuration);
            Functions.Website.Instance.HandleItemEvent(pVal, eventForm, AddonData, configuration);
            Functions.PaymentTermsUpdate.Instance.HandleItemEvent(pVal, eventForm, AddonData, configuration);
            Functions.FederalTaxIdCheck.Instance.HandleItemEvent(pVal, eventForm, AddonData, configuration);
            Functions.DefaultFolders.Instance.HandleItemEvent(pVal, eventForm, AddonData, configuration);
            Functions.HideFromList.Instance.HandleItemEvent(pVal, eventForm, AddonData, configuration);
            Functions.DocumentTransferWizard.Instance.HandleItemEvent(pVal, eventForm, AddonData, configuration);
            Functions.MandatoryFields.Instance.HandleItemEvent(pVal, eventForm, AddonData, configuration);
            Functions.RemarksIcon.Instance.HandleItemEvent(pVal, eventForm, AddonData, configuration);
            Functions.StartInName.Instance.HandleItemEvent(pVal, eventForm, AddonData, configuration);
            Functions.AttachmentCount.Instance.HandleItemEvent(pVal, eventForm, AddonData, configuration);
            Functions.DisableDocumentAddressFields.Instance.HandleItemEvent(pVal, eventForm, AddonData, configuration);

            // Two cases, checked in this order. After a system form whose type does not start with
            // UDO has finished loading, help buttons are placed on it. Otherwise, after a press on
            // an item whose UID starts with BOY_HS, and only while the event is still bubbling,
            // the matching help sidebar is opened; the click is handled only on the after-action.
            if (!pVal.FormTypeEx.StartsWith("UDO") && pVal.IsFormLoading(EventState.After) && B1Form.IsSystemForm(pVal.FormTypeEx, eventForm))
            {
                PlaceHelpButtons(eventForm, pVal.FormTypeEx);
            }
            else if (pVal.EventType == BoEventTypes.et_ITEM_PRESSED && pVal.ItemUID.StartsWith("BOY_HS") && !pVal.BeforeAction && pVal.BubbleEvent)
            {
                TriggerHelpSystemButtons(pVal, eventForm);
            }
        }

        /// <summary>
        /// Maps a pressed help button back to its configuration entry and opens the sidebar.
        /// Configurations are grouped by form type. Nothing happens when the form type has no
        /// configurations, or when none of its entries has the pressed UID as HelpEntryUid.
        /// </summary>
        private void TriggerHelpSystemButtons(B1ItemEvent pVal, B1Form eventForm)
        {
            var configurations = HelpSystemConfigurationController.GetHelpSystemConfigurations();
            var formType = pVal.FormTypeEx;
            if (!configurations.ContainsKey(formType))
            {
                return;
            }
            // If several entries of the form share the same HelpEntryUid, the first one in the
            // list wins.
            var helpButton = configurations[formType].FirstOrDefault(x => pVal.ItemUID == x.HelpEntryUid);
            if (helpButton != null)
            {
                // The related item supplies the vertical anchor for the sidebar.
                var item = eventForm.Items[helpButton.RelatedItemUid];
                // Counted before the sidebar is created; the total appears in ReportFeedback.
                NumberOFhelpSidebarShown++;
                // The sidebar is placed against the right edge of the form, with the form's top
                // and height; a form at Left 100 with Width 600 gives a sidebar starting at 700.
                // The related item's Top plus 2 is passed as the position inside it. The created
                // form is not kept in a variable.
                new HelpSystemHelpSidebarForm(eventForm.UniqueID, helpButton, eventForm.Top, eventForm.Left + eventForm.Width, eventForm.Height, item.Top + 2);
            }
        }

        /// <summary>
        /// Try-get wrapper: any exception from GetItem is taken to mean the item is not on the
        /// form, and the method returns false with item left null. PlaceHelpButtons uses it so that
        /// an entry naming an item that is not found is skipped instead of stopping the loop.
        /// </summary>
        private bool ItemExists(B1Form eventForm, string itemUid, out B1Item item)
        {
            item = null;
            try
            {
                item = eventForm.GetItem(itemUid);
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Adds a small "?" button beside each item that has a help entry of display type Button
        /// for this form type. It runs only when UseHelpInformation is on, and it is called from
        /// EventItem after a system form loads and from EventExternal on OnFormInitialized.
        /// </summary>
        private void PlaceHelpButtons(B1Form eventForm, string formType)
        {
            if (ConfigurationController.GetConfiguration().Usability.UseHelpInformation)
            {
                var configurations = HelpSystemConfigurationController.GetHelpSystemConfigurations();
                if (!configurations.ContainsKey(formType))
                {
                    return;
                }
                // Only entries of display type Button get a button here; the filtered list is
                // built once, before the loop.
                var helpButtons = configurations[formType].Where(d => d.DisplayType == HelpSystemEntryDisplayTypes.Button).ToList();
                // Scale factor relative to the default font size. It is applied to every size
                // below, so the button and the room made for it grow with the client font.
                var fontSizeFactorFromFontSizeDefault = ClientConfiguration.CurrentConfiguration.FontSizeFactorFromFontSizeDefault;
                foreach (var helpButton in helpButtons)
                {
                    B1Item item;
                    if (ItemExists(eventForm, helpButton.RelatedItemUid, out item))
                    {
                        // The button is added to the same pane as the item, so it shows on the
                        // same pane of the form.
                        var fromPane = item.FromPane;
                        var helpButtonItemUid = helpButton.HelpEntryUid;
                        // The button is a square of side 14 scaled by the font factor.
                        // Convert.ToInt32 rounds to the nearest integer with ties to even, so a
                        // factor of 1.0 gives 14 and 1.5 gives 21.
                        var buttonSize = Convert.ToInt32(14 * fontSizeFactorFromFontSizeDefault);
                        // The help entry's UID becomes the new button's UID, which is how
                        // TriggerHelpSystemButtons later finds the entry again from the pressed
                        // item.
                        var newButton = eventForm.Buttons.AddToPane(fromPane, helpButtonItemUid, "?",  buttonSize, buttonSize);
                        newButton.Top = item.Top;
                        // Links the button to the related item.
                        newButton.LinkTo(item);
                        // Hebrew is treated as right-to-left, so the button goes to the item's
                        // left instead of its right.
                        var rtl = Addon.CurrentRunningLanguage == BoLanguages.ln_Hebrew;
                        // When ReduceSize is set, the item gives up 15 scaled units of width to
                        // make room for the button. In right-to-left layout its Left also moves by
                        // the same amount, so the right edge stays put and the space opens on the
                        // left. Example at factor 1.0 with Left 100 and Width 200: the width
                        // becomes 185, and in right-to-left the Left becomes 115.
                        if (helpButton.ReduceSize)
                        {
                            item.Width -= Convert.ToInt32(15 * fontSizeFactorFromFontSizeDefault);
                            if (rtl)
                            {
                                item.Left += Convert.ToInt32(15 * fontSizeFactorFromFontSizeDefault);
                            }
                        }
                        // Leaves a gap of 1 next to the item. Continuing the example,
                        // left-to-right gives 100 + 185 + 1 = 286 and right-to-left gives 115 - 14
                        // - 1 = 100, so with ReduceSize the button sits inside the item's former
                        // span.
                        if (!rtl)
                            newButton.Left = item.Left + item.Width + 1;
                        else
                            newButton.Left = item.Left - buttonSize - 1;
                    }
                }
            }
        }

        #endregion

        #region EventMenu

        /// <summary>
        /// Is executed whenever a menu event occure
        /// </summary>
        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            base.EventMenu(pVal, eventForm);
            var configuration = ConfigurationController.GetConfiguration();

            // Menu events go to each of these handlers in turn, before the module's own menu cases
            // below, and all share one configuration object.
            Functions.ChartOfAccountPrint.Instance.HandleMenuEvent(pVal, eventForm, AddonData, configuration);
            Functions.StartInName.Instance.HandleMenuEvent(pVal, eventForm, AddonData, configuration);
            Functions.AddressCopySystem.Instance.HandleMenuEvent(pVal, eventForm, AddonData, configuration);
            Functions.Flags.Instance.HandleMenuEvent(pVal, eventForm, AddonData, configuration);
            Functions.AutoCodes.Instance.HandleMenuEvent(pVal, eventForm, AddonData, configuration);
            Functions.RemarksIcon.Instance.HandleMenuEvent(pVal, eventForm, AddonData, configuration);
            Functions.BlockUndo.Instance.HandleMenuEvent(pVal, eventForm, AddonData, configuration);
            // DefaultJournalSeries is the only handler here that does not receive AddonData.
            Functions.DefaultJournalSeries.Instance.HandleMenuEvent(pVal, eventForm, configuration);
            Functions.AttachmentCount.Instance.HandleMenuEvent(pVal,eventForm,AddonData,configuration);
            
            HelpSystemEventController.Instance.HandleHelpInformationMenuPressed(pVal, eventForm);
            // Each toolbox configuration menu UID opens the configuration form with a fixed
            // number, and only on the after-action. The numbers are BP 1, ITM 2, DOC 3, FI 4, PAY
            // 5 and EMP 6. A new configuration entry needs both a case here and the matching add
            // and remove in EventRightClick.
            switch (pVal.MenuUID)
            {
                case "BOY_TOOLBOX_CONFIG_BP":
                    if (pVal.BeforeAction)
                    {
                        break;
                    }
                    ConfigurationForm.OpenForm(1);
                    break;
                case "BOY_TOOLBOX_CONFIG_DOC":
                    if (pVal.BeforeAction)
                    {
                        break;
                    }
                    ConfigurationForm.OpenForm(3);
                    break;
                case "BOY_TOOLBOX_CONFIG_EMP":
                    if (pVal.BeforeAction)
                    {
                        break;
                    }
                    ConfigurationForm.OpenForm(6);
                    break;
                case "BOY_TOOLBOX_CONFIG_FI":
                    if (pVal.BeforeAction)
                    {
                        break;
                    }
                    ConfigurationForm.OpenForm(4);
                    break;
                case "BOY_TOOLBOX_CONFIG_ITM":
                    if (pVal.BeforeAction)
                    {
                        break;
                    }
                    ConfigurationForm.OpenForm(2);
                    break;
                case "BOY_TOOLBOX_CONFIG_PAY":
                    if (pVal.BeforeAction)
                    {
                        break;
                    }
                    ConfigurationForm.OpenForm(5);
                    break;
                case "BOY_HELPSYSTEM_ENTRY_ADD":
                    if (pVal.BeforeAction)
                    {
                        break;
                    }
                    // Builds the entry model from the item and column stored by the preceding
                    // right-click. The slot is then cleared so a later menu event cannot pick up
                    // stale UIDs. The entry form is opened with false here and with true in the
                    // edit case below.
                    var helpSystemEntryInformationModel = GatherOnTheFlyData(eventForm, _onTheFlyItemAndColUid.ItemUid, _onTheFlyItemAndColUid.ColUid);
                    _onTheFlyItemAndColUid = null;
                    new HelpSystemEntryForm(helpSystemEntryInformationModel, false);
                    break;
                case "BOY_HELPSYSTEM_ENTRY_EDT":
                    if (!pVal.BeforeAction)
                    {
                        // Same steps as the add case, written as an if-block: the model is
                        // gathered only on the after-action and the form is opened with true.
                        var model = GatherOnTheFlyData(eventForm, _onTheFlyItemAndColUid.ItemUid, _onTheFlyItemAndColUid.ColUid);
                        _onTheFlyItemAndColUid = null;
                        new HelpSystemEntryForm(model, true);
                    }
                    break;
            }

            // Runs after all handlers and the switch above, for every menu event. On the
            // before-action of a menu that UserDefinedWindowController excludes, a status bar
            // error is shown and BubbleEvent is cleared, which stops the client from carrying the
            // menu out.
            if (UserDefinedWindowController.IsMenuIdExcluded(pVal.MenuUID) && pVal.BeforeAction)
            {
                Notification.StatusbarError(LRF.Translation.YouDoNotHaveAccessToTheMenu);
                pVal.BubbleEvent = false;
            }
        }

        #endregion

        #region EventFormData

        /// <summary>
        /// Is executed whenever a form data event occure
        /// </summary>
        public override void EventFormData(B1FormDataEvent pVal, B1Form eventForm)
        {
            // Form data events go through the base class and then to each of these handlers in
            // order, all using the same configuration object.
            base.EventFormData(pVal, eventForm);
            var configuration = ConfigurationController.GetConfiguration();

            Functions.Flags.Instance.HandleFormDataEvent(pVal, eventForm, AddonData, configuration);
            Functions.JournalRemarkSystem.Instance.HandleFormDataEvent(pVal, eventForm, AddonData, configuration);
            // GoToNew gets only the event and the configuration, not the form or the add-on data.
            Functions.GoToNew.Instance.HandleFormDataEvent(pVal, configuration);
            Functions.RemarksIcon.Instance.HandleFormDataEvent(pVal, eventForm, AddonData, configuration);
            Functions.Email.Instance.HandleFormDataEvent(pVal, eventForm, AddonData, configuration);
            Functions.Website.Instance.HandleFormDataEvent(pVal, eventForm, AddonData, configuration);
            Functions.AttachmentCount.Instance.HandleFormDataEvent(pVal, eventForm, AddonData, configuration);
            Functions.LineSearch.Instance.HandleFormDataEvent(pVal, eventForm, AddonData, configuration);
            Functions.RelatedEntries.Instance.HandleFormDataEvent(pVal, eventForm, AddonData, configuration);
        }

        #endregion

        #region EventRightClick
        
        /// <summary>
        /// Is executed whenever a right click event occure
        /// </summary>
        public override void EventRightClick(B1RightClickEvent pVal, B1Form eventForm)
        {
            // Base handling, the address copy handler and the help event controller run first; the
            // module's own menu entries are then added or removed below.
            base.EventRightClick(pVal, eventForm);
            var configuration = ConfigurationController.GetConfiguration();

            Functions.AddressCopySystem.Instance.HandleRightClick(pVal, eventForm, AddonData, configuration);
            HelpSystemEventController.Instance.HandleHelpSystemRightClickHelpInformationMenues(pVal, eventForm, AddonData.GetAddonResourceFolder());

            // Only for users the super user check accepts, and outside browser mode, is the
            // configuration entry put into the context menu. Each branch adds a form-specific menu
            // UID on the before-action, so it appears in the menu being built, and removes it
            // again on the after-action. These are the UIDs that EventMenu turns into a numbered
            // configuration page.
            if (AdditionalSuperUserController.IsCurrentUserB1UPSuperUserAndIsNotBrowserMode())
            {
                // The branches are tried in order and at most one applies, so a form type listed
                // explicitly is handled before the general sales-or-purchase document test at the
                // end.
                if (eventForm.TypeEx == "134")
                {
                    if (pVal.BeforeAction)
                    {
                        RightClickController.GetRightClickMenuItemParent().AddMenuItem("BOY_TOOLBOX_CONFIG_BP", LRF.Translation.ToolboxConfiguration, AddonData.GetAddonResourceFolder() + "\\toolbox.bmp");
                    }
                    else
                    {
                        B1MenuItem.RemoveMenuItem("BOY_TOOLBOX_CONFIG_BP");
                    }
                }
                else if (eventForm.TypeEx == "150")
                {
                    if (pVal.BeforeAction)
                    {
                        RightClickController.GetRightClickMenuItemParent().AddMenuItem("BOY_TOOLBOX_CONFIG_ITM", LRF.Translation.ToolboxConfiguration, AddonData.GetAddonResourceFolder() + "\\toolbox.bmp");
                    }
                    else
                    {
                        B1MenuItem.RemoveMenuItem("BOY_TOOLBOX_CONFIG_ITM");
                    }
                }
                else if (eventForm.TypeEx == "170" ||
                    eventForm.TypeEx == "426" ||
                    eventForm.TypeEx == "146" ||
                    eventForm.TypeEx == "196")
                {
                    if (pVal.BeforeAction)
                    {
                        RightClickController.GetRightClickMenuItemParent().AddMenuItem("BOY_TOOLBOX_CONFIG_PAY", LRF.Translation.ToolboxConfiguration, AddonData.GetAddonResourceFolder() + "\\toolbox.bmp");
                    }
                    else
                    {
                        B1MenuItem.RemoveMenuItem("BOY_TOOLBOX_CONFIG_PAY");
                    }
                }
                else if (eventForm.TypeEx == "60100")
                {
                    if (pVal.BeforeAction)
                    {
                        RightClickController.GetRightClickMenuItemParent().AddMenuItem("BOY_TOOLBOX_CONFIG_EMP", LRF.Translation.ToolboxConfiguration, AddonData.GetAddonResourceFolder() + "\\toolbox.bmp");
                    }
                    else
                    {
                        B1MenuItem.RemoveMenuItem("BOY_TOOLBOX_CONFIG_EMP");
                    }
                }
                else if (eventForm.TypeEx == "392" ||
                    eventForm.TypeEx == "390" ||
                    eventForm.TypeEx == "804" ||
                    eventForm.TypeEx == "806")
                {
                    if (pVal.BeforeAction)
                    {
                        RightClickController.GetRightClickMenuItemParent().AddMenuItem("BOY_TOOLBOX_CONFIG_FI", LRF.Translation.ToolboxConfiguration, AddonData.GetAddonResourceFolder() + "\\toolbox.bmp");
                    }
                    else
                    {
                        B1MenuItem.RemoveMenuItem("BOY_TOOLBOX_CONFIG_FI");
                    }
                }
                else if (FormType.IsSalesOrPurchaseDocument(eventForm.TypeEx))
                {
                    if (pVal.BeforeAction)
                    {
                        RightClickController.GetRightClickMenuItemParent().AddMenuItem("BOY_TOOLBOX_CONFIG_DOC", LRF.Translation.ToolboxConfiguration, AddonData.GetAddonResourceFolder() + "\\toolbox.bmp");
                    }
                    else
                    {
                        B1MenuItem.RemoveMenuItem("BOY_TOOLBOX_CONFIG_DOC");
                    }
                }
            }

            // Help menu entries are offered only when all of these hold: the help information
            // setting is on, the click hit an item (ItemUid not blank), the form type neither
            // starts with UDO nor is rejected by FormTypeSupportsHelpInformation, and menu 15874
            // is checked. That last test reads the menu's Checked state on every right-click.
            if (ConfigurationController.GetConfiguration().Usability.UseHelpInformation 
                && !string.IsNullOrWhiteSpace(pVal.ItemUid)
                && !eventForm.TypeEx.StartsWith("UDO") && FormTypeSupportsHelpInformation(eventForm.TypeEx)
                && B1MenuItem.GetMenuItem("15874").Checked)
            {
                // Parent for the help menu entries, the same parent the configuration entries
                // above are added to.
                var panelLevelSixty = RightClickController.GetRightClickMenuItemParent();
                var formType = eventForm.TypeEx;
                // Non-null when the clicked item is itself a placed help button; its entry then
                // names the item the button belongs to.
                var formSpecifikConfiguration = HelpSystemConfigurationController.GetHelpSystemConfigurations().IsHelpSystemButton(formType, pVal.ItemUid);

                // The edit entry is offered when the item is a help button or already has an entry
                // for this item and column. On the before-action the slot gets the related item
                // and column if a button was clicked, and the clicked item and column otherwise,
                // so an edit always targets the item and never the button itself. On the
                // after-action the edit entry is removed.
                if (formSpecifikConfiguration != null || HelpSystemConfigurationController.GetHelpSystemConfiguration(formType, pVal.ItemUid, pVal.ColUid) != null)
                {
                    if (pVal.BeforeAction)
                    {
                        var itemUid = formSpecifikConfiguration != null ? formSpecifikConfiguration.RelatedItemUid : pVal.ItemUid;
                        var colUid = formSpecifikConfiguration != null ? formSpecifikConfiguration.Column : pVal.ColUid;
                        _onTheFlyItemAndColUid = new OnTheFlyItemAndColUid(itemUid, colUid);
                        panelLevelSixty.AddMenuItem("BOY_HELPSYSTEM_ENTRY_EDT", LRF.Translation.EditHelpInformation, AddonData.GetAddonResourceFolder() + "\\addEdit_helpInformation.bmp");
                    }
                    else
                    {
                        B1MenuItem.RemoveMenuItem("BOY_HELPSYSTEM_ENTRY_EDT");
                    }
                }
                else if(pVal.BeforeAction && CanHelpButtonBeAdded(pVal, eventForm))
                {
                        _onTheFlyItemAndColUid = new OnTheFlyItemAndColUid(pVal.ItemUid, pVal.ColUid);
                    panelLevelSixty.AddMenuItem("BOY_HELPSYSTEM_ENTRY_ADD", LRF.Translation.AddHelpInformation, AddonData.GetAddonResourceFolder() + "\\addEdit_helpInformation.bmp");
                }
                else
                {
                    B1MenuItem.RemoveMenuItem("BOY_HELPSYSTEM_ENTRY_ADD");
                }
            }
        }

        /// <summary>
        /// Only form type 169 is excluded; every other form type counts as supported.
        /// </summary>
        private bool FormTypeSupportsHelpInformation(string formType)
        {
            if (formType == "169")
                return false;
            return true;
        }

        /// <summary>
        /// Accepts buttons, edit and extended edit fields, combo boxes, check boxes, matrixes and
        /// grids. Any other type, for example static text or a folder, gets no add entry.
        /// </summary>
        private bool CanHelpButtonBeAdded(B1RightClickEvent pVal, B1Form eventForm)
        {
            // Looked up by the right-clicked ItemUid, which the caller has already checked is not
            // blank.
            switch (eventForm.Items[pVal.ItemUid].Type)
            {
                case BoFormItemTypes.it_BUTTON:
                case BoFormItemTypes.it_EDIT:
                case BoFormItemTypes.it_COMBO_BOX:
                case BoFormItemTypes.it_EXTEDIT:
                case BoFormItemTypes.it_CHECK_BOX:
                case BoFormItemTypes.it_MATRIX:
                case BoFormItemTypes.it_GRID:
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Builds the help entry model for an item and column and derives a caption the entry form
        /// can show. The caption depends on the item type and stays an empty string when nothing
        /// fits.
        /// </summary>
        private HelpSystemEntryInformationModel GatherOnTheFlyData(B1Form eventForm, string itemUid, string colUid)
        {
            var item = eventForm.Items[itemUid];
            var caption = string.Empty;
            switch (item.Type)
            {
                case BoFormItemTypes.it_BUTTON:
                    // Button and check box captions have every '&' removed, so "&Save" becomes
                    // "Save". A null or empty button caption leaves the caption empty.
                    var buttonCaption = eventForm.Buttons[itemUid].Caption;
                    if (!string.IsNullOrEmpty(buttonCaption))
                    {
                        caption = buttonCaption.Replace("&", string.Empty);
                    }
                    break;
                case BoFormItemTypes.it_CHECK_BOX:
                    caption = eventForm.CheckBoxes[itemUid].Caption.Replace("&", string.Empty);
                    break;
                // For matrixes and grids the caption is the column title, taken only when a column
                // was clicked; a right-click outside any column leaves it empty.
                case BoFormItemTypes.it_MATRIX:
                    if (!string.IsNullOrWhiteSpace(colUid))
                    {
                        caption = eventForm.Matrixes[itemUid].Columns[colUid].TitleObject.Caption;
                    }
                    break;
                case BoFormItemTypes.it_GRID:
                    if (!string.IsNullOrWhiteSpace(colUid))
                    {
                        caption = eventForm.Grids[itemUid].Columns[colUid].TitleObject.Caption;
                    }
                    break;
                // Other items, such as edit fields, take the caption of a visible static text that
                // is linked to them and whose top lies within 5 of theirs. Example: an item at Top
                // 43 and a linked label at Top 40 differ by 3 and match, while a label at Top 50
                // differs by 7 and is skipped. The loop does not stop at a match, so when several
                // labels qualify, the last one in the list wins.
                default:
                    var neighborItems = XmlItemController.GetAllItems(eventForm).Where(x => x.Visible);
                    foreach (var neighborItem in neighborItems)
                    {
                        if (neighborItem.Type == BoFormItemTypes.it_STATIC &&
                            neighborItem.LinkTo == itemUid &&
                            Math.Abs(neighborItem.Top - item.Top) <= 5)
                        {
                            caption = neighborItem.Caption;
                        }
                    }
                    break;
            }

            // The model takes the item UID, derived caption, form type, form title and column UID,
            // with an empty string as the last argument.
            return new HelpSystemEntryInformationModel(itemUid, caption, eventForm.TypeEx, eventForm.Title, colUid, string.Empty);
            
        }
        #endregion

        #endregion

        #region SetupData

        /// <summary>
        /// Is used to setup tables needed by the addon
        /// </summary>
        public override void SetupTables(ref bool metadataChanges)
        {
            // Creates the five tables the toolbox uses, all without a linked object and with the
            // default fields. metadataChanges is passed by reference so each call can report
            // whether it changed the database layout.
            base.SetupTables(ref metadataChanges);
            UserDefinedTables.Add("BOY_TOOLBOX_CONFIG", "Toolbox Config", BoUTBTableType.bott_NoObject, ref metadataChanges,
                                           addDefaultFields: true);
            UserDefinedTables.Add("BOY_TOOLBOX_ACBC", "Code Bp Config", BoUTBTableType.bott_NoObject, ref metadataChanges, addDefaultFields: true);
            UserDefinedTables.Add("BOY_TOOLBOX_ACIC", "Code Imd Config", BoUTBTableType.bott_NoObject, ref metadataChanges, addDefaultFields: true);
            UserDefinedTables.Add("BOY_TOOLBOX_UDW", "Toolbox UDW", BoUTBTableType.bott_NoObject, ref metadataChanges, addDefaultFields: true);
            // Named with a leading '@', the same string SetupFields uses when it adds this table's
            // fields.
            UserDefinedTables.Add("@BOY_HELP_ENTRY", "Help system entry", BoUTBTableType.bott_NoObject, ref metadataChanges, addDefaultFields: true);
        }

        /// <summary>
        /// Is used to setup fields needed by the addon
        /// </summary>
        public override void SetupFields(ref bool metadataChanges)
        {
            // Y/N valid values with translated labels, used by the three hide-from-list fields
            // below.
            base.SetupFields(ref metadataChanges);
            var yesNoFields = new UserDefinedFieldsValidValues { { "Y", SboTranslation.Yes },
                                                                      { "N", SboTranslation.No} };

            #region Toolbox Config
            // The configuration table is added again here, right before the UserDefinedTables
            // object for it is created and its fields are added.
            UserDefinedTables.Add("BOY_TOOLBOX_CONFIG", "Toolbox Config", BoUTBTableType.bott_NoObject, ref metadataChanges,
                                           addDefaultFields: true);
            // The field helpers take the field name, a description, a size and, where given, a
            // default value and a boolean flag. Most switches are one-character fields defaulting
            // to N; a few default to Y or to a letter such as M, D or W.
            var config = new UserDefinedTables("BOY_TOOLBOX_CONFIG");
            config.AddFieldAlphaRegular("BOY_UAKN", "Use 'Arrow Key Navigation'", 1, "Y", true, ref metadataChanges);
            config.AddFieldAlphaRegular("BOY_OPEN", "Use 'Update Open items'", 1, "N", false, ref metadataChanges);
            config.AddFieldAlphaRegular("BOY_BETM", "Use 'Payment Means In Config'", 1, "N", false, ref metadataChanges);
            config.AddFieldAlphaRegular("BOY_UBET", "Use 'Payment Means Out Config'", 1, "N", false, ref metadataChanges);
            // Both default-tab fields are 10 characters wide and default to "3".
            config.AddFieldAlphaRegular("BOY_BTAB", "Paym.Means In - Default Tab", 10, "3", false, ref metadataChanges);
            config.AddFieldAlphaRegular("BOY_UTAB", "Paym.Means Out - Default Tab", 10, "3", false, ref metadataChanges);
            config.AddFieldAlphaRegular("BOY_BACT", "Payment Means In - Account", 15, ref metadataChanges);
            config.AddFieldAlphaRegular("BOY_OACT", "Payment Means Out - Account", 15, ref metadataChanges);
            config.AddFieldAlphaRegular("BOY_GTA", "Use 'Go-to new Item'", 1, "N", false, ref metadataChanges);
            config.AddFieldAlphaRegular("BOY_GTAC", "Go-to new CTRL Item-trigger", 1, "N", false, ref metadataChanges);
            config.AddFieldAlphaRegular("BOY_GTF", "Use 'Go-to new BP'", 1, "N", false, ref metadataChanges);
            config.AddFieldAlphaRegular("BOY_GTFC", "Go-to new CTRL BP-trigger", 1, "N", false, ref metadataChanges);
            config.AddFieldAlphaRegular("BOY_WEB", "Use 'Open website'", 1, "N", false, ref metadataChanges);
            config.AddFieldAlphaRegular("BOY_ZIP", "Use 'Auto ZipCodes'", 1, "N", false, ref metadataChanges);
            config.AddFieldAlphaRegular("BOY_AFP", "Use 'Auto BP Number'", 1, "N", false, ref metadataChanges);
            config.AddFieldAlphaRegular("BOY_AART", "Use 'Auto Item Number'", 1, "N", false, ref metadataChanges);
            config.AddFieldAlphaRegular("BOY_STP", "Use 'Sale To Purchase'", 1, "N", false, ref metadataChanges);
            config.AddFieldAlphaRegular("BOY_PW", "Use 'Password Generator'", 1, "N", false, ref metadataChanges);
            config.AddFieldAlphaRegular("BOY_ENT", "Use 'Alternative Enter'", 1, "N", false, ref metadataChanges);
            config.AddFieldAlphaRegular("BOY_ENTJ", "Use 'Alt. Enter Journal'", 1, "N", false, ref metadataChanges);
            config.AddFieldAlphaRegular("BOY_PWB", "Show 'Password Generator Btn'", 1, "N", false, ref metadataChanges);
            // Numeric field of size 11, with a default of 6 for the generated password length.
            config.AddFieldNumeric("BOY_PWL", "Password lenght", 11, "6", false, ref metadataChanges);
            config.AddFieldAlphaRegular("BOY_WEBB", "Show 'Website button'", 1, "N", false, ref metadataChanges);
            config.AddFieldAlphaRegular("BOY_LINE", "Use 'line search'", 1, "N", false, ref metadataChanges);
            config.AddFieldAlphaRegular("BOY_DJES", "Use Default Journal Series", 1, "N", false, ref metadataChanges);
            // Stored as text of size 11, with "-1" as the default.
            config.AddFieldAlphaRegular("BOY_JES", "Use Journal Series", 11, "-1", false, ref metadataChanges);
            config.AddFieldAlphaRegular("BOY_DMF", "Default Mainmenu folder", 1, "M", true, ref metadataChanges);
            config.AddFieldAlphaRegular("BOY_DFF", "Default Formsetting folder", 1, "D", true, ref metadataChanges);
            config.AddFieldAlphaRegular("BOY_BPFL", "Use BP Flags", 1, "N", true, ref metadataChanges);
            config.AddFieldAlphaRegular("BOY_DOFL", "Use Document Flags", 1, "N", true, ref metadataChanges);
            config.AddFieldAlphaRegular("BOY_JR", "Use Journal Remark", 1, "N", true, ref metadataChanges);
            config.AddFieldAlphaRegular("BOY_JRS", "Journal Remark Tempalte", 100, ref metadataChanges);
            config.AddFieldAlphaRegular("BOY_AD", "Address Copy System", 1, "N", true, ref metadataChanges);
            config.AddFieldAlphaRegular("BOY_COAP", "Chart of Account Print", 1, "N", true, ref metadataChanges);
            config.AddFieldAlphaRegular("BOY_EMB", "Email Button", 1, "N", true, ref metadataChanges);
            config.AddFieldAlphaRegular("BOY_UPT", "Update SO Payment Terms", 1, "N", true, ref metadataChanges);
            config.AddFieldAlphaRegular("BOY_VFC", "Valid Federal Tax Id Check", 1, "N", true, ref metadataChanges);
            config.AddFieldAlphaRegular("BOY_SINB", "Start in name (BP)", 1, "N", true, ref metadataChanges);
            config.AddFieldAlphaRegular("BOY_SIDI", "Start in description (Item)", 1, "N", true, ref metadataChanges);
            config.AddFieldAlphaRegular("BOY_SIND", "Start in name (Docs)", 1, "N", true, ref metadataChanges);
            config.AddFieldAlphaRegular("BOY_SINK", "Start in name (Bank)", 1, "N", true, ref metadataChanges);
            config.AddFieldAlphaRegular("BOY_ATSI", "Use automatic sum (In)", 1, "Y", true, ref metadataChanges);
            config.AddFieldAlphaRegular("BOY_ATSO", "Use automatic sum (Out)", 1, "Y", true, ref metadataChanges);
            config.AddFieldAlphaRegular("BOY_HIDB", "Hide From Lists (BP)", 1, "N", true, ref metadataChanges);
            config.AddFieldAlphaRegular("BOY_SOBP", "Show Only Current User BP's", 1, "N", true, ref metadataChanges);
            config.AddFieldAlphaRegular("BOY_HIDI", "Hide From Lists (Items)", 1, "N", true, ref metadataChanges);
            config.AddFieldAlphaRegular("BOY_HIDE", "Hide From Lists (Employee)", 1, "N", true, ref metadataChanges);
            config.AddFieldAlphaRegular("BOY_GTNP", "Use Go To New Purchase", 1, "N", true, ref metadataChanges);
            config.AddFieldAlphaRegular("BOY_GTNS", "Use Go To New Sales", 1, "N", true, ref metadataChanges);
            config.AddFieldAlphaRegular("BOY_UQE", "Use Query Enhancer", 1, "N", true, ref metadataChanges);
            config.AddFieldAlphaRegular("BOY_BLOCKUNDO", "Block Undo", 1, "N", true, ref metadataChanges);
            // Up to 254 characters each, with an empty default, for the two lists of form types.
            config.AddFieldAlphaRegular("BOY_GTNSS", "List of FormTypes: Go To Sales", 254, "",false, ref metadataChanges);
            config.AddFieldAlphaRegular("BOY_GTNPS", "List of FormTypes: Go To Purc", 254, "", false, ref metadataChanges);
            config.AddFieldAlphaRegular("BOY_UMCP", "Use 'Man. Contact Per.'", 1, "N", false, ref metadataChanges);
            config.AddFieldAlphaRegular("BOY_MCPT", "Man. Contact Per. Types", 1, "W", true, ref metadataChanges);
            config.AddFieldAlphaRegular("BOY_UMBT", "Use 'Mandatory Ship.'", 1, "N", false, ref metadataChanges);
            config.AddFieldAlphaRegular("BOY_MBTT", "Mandatory Ship Types", 1, "W", true, ref metadataChanges);
            config.AddFieldAlphaRegular("BOY_UMST", "Use 'Mandatory Bill.'", 1, "N", false, ref metadataChanges);
            config.AddFieldAlphaRegular("BOY_MBST", "Mandatory Bill Types", 1, "W", true, ref metadataChanges);
            config.AddFieldAlphaRegular("BOY_UOCR", "Use open/close remarks", 1, "N", true, ref metadataChanges);
            config.AddFieldAlphaRegular("BOY_UAE", "Use Advanced Editor", 1, "N", true, ref metadataChanges);
            
            // Text fields without a size, holding SQL statements for each business partner type
            // and for items.
            config.AddFieldText("BOY_SBPL", "SQL BP Lead", ref metadataChanges);
            config.AddFieldText("BOY_SBPC", "SQL BP Customer", ref metadataChanges);
            config.AddFieldText("BOY_SBPS", "SQL BP Supplier", ref metadataChanges);
            config.AddFieldText("BOY_SIM", "SQL Item", ref metadataChanges);
            config.AddFieldAlphaRegular("BOY_ELICENSE", "Use Enhanced License", 1, "N", true, ref metadataChanges);
            config.AddFieldAlphaRegular("BOY_OPENFOL", "Keep followup act. window open", 1, "N", true, ref metadataChanges);
            config.AddFieldAlphaRegular("BOY_NUMATTACH", "Show Number Of Attachments", 1, "N", true, ref metadataChanges);
            config.AddFieldAlphaRegular("BOY_DISDOCADD", "Disable doc address fields", 1, "N", true, ref metadataChanges);
            config.AddFieldAlphaRegular("BOY_USEHELPSYSTEM", "Use Help Information", 1, "Y", true, ref metadataChanges);
            // The default is the integer value of ClosePreviousActivityKey.Default written as a
            // string. The field has size 2, so the enum's values must stay within two digits.
            config.AddFieldNumeric("BOY_CLOSEPREV", "Close Previous Activity", 2, Convert.ToInt32(ClosePreviousActivityKey.Default).ToString(), true, ref metadataChanges);
            // Up to 254 characters, with no default.
            config.AddFieldAlphaRegular("BOY_LINESEARCHFT", "line Search FromTypes", 254, ref metadataChanges);
            config.AddFieldAlphaRegular("BOY_BPSORE", "BP show open related entries", 1, "N", true, ref metadataChanges);
            config.AddFieldAlphaRegular("BOY_ITSORE", "Item show open related entries", 1, "N", true, ref metadataChanges);
            #endregion


            #region Toolbox Payment Settings fields
            // The same field name is added to two tables: 15 characters on the BP code table and
            // 20 on the item code table.
            UserDefinedFields.AddAlphaRegular("BOY_TOOLBOX_ACBC", "BOY_IGNORE", "Ignore", 15, "", false, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_TOOLBOX_ACIC", "BOY_IGNORE", "Ignore", 20, "", false, ref metadataChanges);
            #endregion

            #region B1UP Flags
            // The same hide-from-list field BOY_TB_0 is added to OCRD, OITM and OHEM with Y/N
            // values and default N. Its translated description is passed through
            // StringHelper.ShortenString with 30.
            UserDefinedFields.AddAlphaRegular("OCRD", "BOY_TB_0", StringHelper.ShortenString(LRF.Translation.HideFormList, 30), 1,
                                                                                                    yesNoFields,"N", true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("OITM", "BOY_TB_0", StringHelper.ShortenString(LRF.Translation.HideFormList, 30), 1,
                                                                                                    yesNoFields, "N", true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("OHEM", "BOY_TB_0", StringHelper.ShortenString(LRF.Translation.HideFormList, 30), 1,
                                                                                                    yesNoFields, "N", true, ref metadataChanges);
            // A 25-character field on OSLP.
            UserDefinedFields.AddAlphaRegular("OSLP", "BOY_50_BRKO", "B1 Username", 25, ref metadataChanges);
            #endregion

            #region Toolbox User Defined Windows Table

            // Title is limited to 20 characters, Users is a text field, and UserSettings holds one
            // character.
            UserDefinedFields.AddAlphaRegular("BOY_TOOLBOX_UDW", "BOY_TITLE", "Title", 20, ref metadataChanges);
            UserDefinedFields.AddText("BOY_TOOLBOX_UDW", "BOY_USERS", "Users", ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_TOOLBOX_UDW", "BOY_USETTINGS", "UserSettings", 1, ref metadataChanges);

            #endregion

            #region Help Information table

            // HelpEntryUid and Related Item are 10 characters each, so the UIDs of placed help
            // buttons and of the items they belong to must fit in that width. Column allows 52
            // characters.
            var helpInformationTable = new UserDefinedTables("@BOY_HELP_ENTRY");
            helpInformationTable.AddFieldAlphaRegular("U_BOY_FORMTYPE", "Form type", 254, ref metadataChanges);
            helpInformationTable.AddFieldAlphaRegular("U_BOY_DESCR", "Description", 254, ref metadataChanges);
            helpInformationTable.AddFieldAlphaRegular("U_BOY_HEUID", "HelpEntryUid", 10, ref metadataChanges);
            helpInformationTable.AddFieldAlphaRegular("U_BOY_RELITEM", "Related Item", 10, ref metadataChanges);
            helpInformationTable.AddFieldAlphaRegular("U_BOY_COLUMN", "Column", 52, ref metadataChanges);
            // The display type default is the integer value of HelpSystemEntryDisplayTypes.Button
            // written as a string, in a one-character field, so that value must be a single digit
            // for the default to fit. ReduceSize defaults to Y.
            helpInformationTable.AddFieldAlphaRegular("U_BOY_DISTYPE", "DisPlayType", 1,Convert.ToInt32(HelpSystemEntryDisplayTypes.Button).ToString(), true, ref metadataChanges);
            helpInformationTable.AddFieldAlphaRegular("U_BOY_REDSIZE", "ReduceSize", 1, "Y", true, ref metadataChanges);
            // TextLink and Text are text fields without a fixed size.
            helpInformationTable.AddFieldText("U_BOY_TXTLINK", "TextLink", ref metadataChanges);
            helpInformationTable.AddFieldText("U_BOY_TEXT", "Text", ref metadataChanges);
            #endregion
        }

        /// <summary>
        /// Is used to setup data and handlers needed by the addon
        /// </summary>
        public override void SetupData()
        {
            base.SetupData();
            // Each AutoCodes handler is removed before it is added again. Repeated calls of
            // SetupData therefore leave exactly one subscription per event, and removing a handler
            // that is not subscribed does nothing.
            QuickCreateBusinessPartnerForm.FormBusinessPartnerLoadedEvent -= Functions.AutoCodes.Instance.QuickCreateBusinessPartnerLoadedEvent;
            QuickCreateItemForm.FormItemLoadedEvent -= Functions.AutoCodes.Instance.QuickCreateItemLoadedEvent;
            QuickCreateBusinessPartnerForm.FormBusinessPartnerLoadedEvent += Functions.AutoCodes.Instance.QuickCreateBusinessPartnerLoadedEvent;
            QuickCreateItemForm.FormItemLoadedEvent += Functions.AutoCodes.Instance.QuickCreateItemLoadedEvent;
            Functions.DefaultFolders.Instance.SetDefaultStartupFolder();
            UserDefinedWindowController.UserDefinedWindowsPermissionControllerEx();
        }

        #endregion

        #region SetupMenuItems

        /// <summary>
        /// Is used to setup menu items available for the addon
        /// </summary>
        public override void SetupMenuItems()
        {
            base.SetupMenuItems();

            // The configuration menu entry is added only when the client is not running with
            // browser access. Its UID is the same string the permission child uses in
            // SetupUserPermissionTree.
            if (!Addon.IsBrowserAccess())
            {
                AddonData.AddonMenuItemHeader.AddMenuItem("BOY_TOOLBOX_CONFIG", LRF.Translation.ToolboxConfiguration);
            }
        }

        #endregion

        #region EventFilter

        /// <summary>
        /// Is used to setup filter which indicate which events the addon will receive
        /// </summary>
        public override AddonEventFilter SetupEventFilter()
        {
            // Cleared first, so that a second call rebuilds the filter instead of adding to the
            // previous one.
            EventFilter.Reset();

            // Menu clicks are let through for every form. The other event types below are limited
            // to the listed form types and, where given, to the listed items on them.
            EventFilter.Add(B1EventTypes.et_MENU_CLICK);
            EventFilter.Add(B1EventTypes.et_CHOOSE_FROM_LIST, new B1EventFilterForm("BOY_TOOLBOX_CONFIG"));
            EventFilter.Add(B1EventTypes.et_VALIDATE, new B1EventFilterForm("BOY_TOOLBOX_CONFIG"));
            // Item presses are allowed on the toolbox forms, and on form types 65088, 60072, 60071
            // and 60070 only for the listed items.
            EventFilter.Add(B1EventTypes.et_ITEM_PRESSED, new B1EventFilterForm("BOY_TOOLBOX_CONFIG"), new B1EventFilterForm("BOY_TOOLBOX_GOTOC"),
                new B1EventFilterForm("BOY_ACCF"),
                new B1EventFilterForm("65088", new B1EventFilterItem("BOY_EDI_1")),
                new B1EventFilterForm("60072", new B1EventFilterItem("BOY_EDI_2"),
                    new B1EventFilterItem("BOY_EDI_3")),
                new B1EventFilterForm("60071", new B1EventFilterItem("BOY_EDI_4")),
                new B1EventFilterForm("60070", new B1EventFilterItem("BOY_G1"), new B1EventFilterItem("BOY_B1"), new B1EventFilterItem("BOY_S2")));
            EventFilter.Add(B1EventTypes.et_MATRIX_LINK_PRESSED, new B1EventFilterForm("60070", new B1EventFilterItem("BOY_G1")));
            EventFilter.Add(B1EventTypes.et_COMBO_SELECT, new B1EventFilterForm("60070", new B1EventFilterItem("BOY_CB1")));
            EventFilter.Add(B1EventTypes.et_FORM_CLOSE, new B1EventFilterForm("60070"));
            EventFilter.Add(B1EventTypes.et_KEY_DOWN, new B1EventFilterForm("60070", new B1EventFilterItem("BOY_E1")));
            EventFilter.Add(B1EventTypes.et_CLICK, new B1EventFilterForm("BOY_TOOLBOX_GOTOC"), new B1EventFilterForm("BOY_ACCF"),
                new B1EventFilterForm("60070", new B1EventFilterItem("BOY_G1")));
            EventFilter.Add(B1EventTypes.et_DOUBLE_CLICK, new B1EventFilterForm("BOY_TOOLBOX_CONFIG"));
            // Right-clicks are received only on the listed form types and on any that a feature
            // adds below, so the branches in EventRightClick see only forms accepted by this
            // filter.
            EventFilter.Add(B1EventTypes.et_RIGHT_CLICK, new B1EventFilterForm("134"), new B1EventFilterForm("150"),
                new B1EventFilterForm("60100"), new B1EventFilterForm("392"), new B1EventFilterForm("390"),
                new B1EventFilterForm("170"), new B1EventFilterForm("426"), new B1EventFilterForm("149"),
                new B1EventFilterForm("139"), new B1EventFilterForm("140"), new B1EventFilterForm("180"),
                new B1EventFilterForm("133"), new B1EventFilterForm("60090"), new B1EventFilterForm("65300"),
                new B1EventFilterForm("65308"), new B1EventFilterForm("179"), new B1EventFilterForm("60091"),
                new B1EventFilterForm("540000988"), new B1EventFilterForm("142"), new B1EventFilterForm("143"),
                new B1EventFilterForm("182"), new B1EventFilterForm("141"), new B1EventFilterForm("65301"),
                new B1EventFilterForm("65309"), new B1EventFilterForm("181"), new B1EventFilterForm("60092"));
            EventFilter.Add(B1EventTypes.et_FORM_LOAD, new B1EventFilterForm("65088"), new B1EventFilterForm("60072"),
                new B1EventFilterForm("60071"));
            EventFilter.Add(B1EventTypes.et_FORM_RESIZE, new B1EventFilterForm("60072"));

            // Each feature then adds the filters it needs, based on the configuration read here,
            // so what the module receives depends on the settings at the time this runs.
            var configuration = ConfigurationController.GetConfiguration();
            Functions.AddressCopySystem.Instance.SetupEventFilter(EventFilter, configuration);
            Functions.QueryGeneratorEnhancement.Instance.SetupEventFilter(EventFilter, configuration);
            Functions.AutoCodes.Instance.SetupEventFilter(EventFilter, configuration);
            Functions.ChartOfAccountPrint.Instance.SetupEventFilter(EventFilter, configuration);
            Functions.DefaultFolders.Instance.SetupEventFilter(EventFilter, configuration);
            Functions.DefaultJournalSeries.Instance.SetupEventFilter(EventFilter, configuration);
            Functions.DocumentTransferWizard.Instance.SetupEventFilter(EventFilter, configuration);
            Functions.Email.Instance.SetupEventFilter(EventFilter, configuration);
            Functions.FederalTaxIdCheck.Instance.SetupEventFilter(EventFilter, configuration);
            Functions.Flags.Instance.SetupEventFilter(EventFilter, configuration);
            Functions.GoToLastLine.Instance.SetupEventFilter(EventFilter, configuration);
            Functions.GoToNew.Instance.SetupEventFilter(EventFilter, configuration);
            Functions.HideFromList.Instance.SetupEventFilter(EventFilter, configuration);
            Functions.JournalRemarkSystem.Instance.SetupEventFilter(EventFilter, configuration);
            Functions.LineSearch.Instance.SetupEventFilter(EventFilter, configuration);
            Functions.MessageBoxEnhancement.Instance.SetupEventFilter(EventFilter, configuration);
            Functions.OpenItemUpdate.Instance.SetupEventFilter(EventFilter, configuration);
            Functions.PasswordGenerator.Instance.SetupEventFilter(EventFilter, configuration);
            Functions.PaymentSettings.Instance.SetupEventFilter(EventFilter, configuration);
            Functions.PaymentTermsUpdate.Instance.SetupEventFilter(EventFilter, configuration);
            Functions.SalesToPurchaseDimensions.Instance.SetupEventFilter(EventFilter, configuration);
            Functions.StartInName.Instance.SetupEventFilter(EventFilter, configuration);
            Functions.Website.Instance.SetupEventFilter(EventFilter, configuration);
            Functions.ZipCodes.Instance.SetupEventFilter(EventFilter, configuration);
            Functions.RemarksIcon.Instance.SetupEventFilter(EventFilter, configuration);
            Functions.MandatoryFields.Instance.SetupEventFilter(EventFilter, configuration);

            Functions.AttachmentCount.Instance.SetupEventFilter(EventFilter, configuration);
            Functions.DisableDocumentAddressFields.Instance.SetupEventFilter(EventFilter, configuration);
            Functions.RelatedEntries.Instance.SetupEventFilter(EventFilter, configuration);

            // Help information adds two filters built from the stored entries. Form load for forms
            // that have entries lets EventItem place the buttons, and item press for the buttons
            // themselves lets EventItem open the sidebar. Each filter is added only when its list
            // is not empty.
            var helpInformationConfigurations = HelpSystemConfigurationController.GetHelpSystemConfigurations();

            var helpButtons = helpInformationConfigurations.GetFormLoadingEventFilter();
            if (helpButtons.Count > 0)
            {
                EventFilter.Add(B1EventTypes.et_FORM_LOAD, helpButtons.ToArray());
            }
            var helpButtonPressEvents = helpInformationConfigurations.GetHelpButtonPressedEventFilter();
            if (helpButtonPressEvents.Count > 0)
            {
                EventFilter.Add(B1EventTypes.et_ITEM_PRESSED, helpButtonPressEvents.ToArray());
            }

            // Returns the same filter object the module holds.
            return EventFilter;
        }

        /// <summary>
        /// B1 and addon based events
        /// </summary>
        public override void EventExternal(ExternalEvent pVal, B1Form eventForm)
        {
            // On OnFormInitialized the help buttons are placed too, through the same
            // PlaceHelpButtons that runs after a system form loads.
            base.EventExternal(pVal, eventForm);
            if (pVal.EventType == ExternalEventType.OnFormInitialized)
            {
                PlaceHelpButtons(eventForm, eventForm.TypeEx);
            }
        }

        #endregion

        public override FeedbackModule ReportFeedback()
        {
            // Reports each toolbox setting as a named entry under BOY_TOOLBOX, grouped by area,
            // followed by counts about help information.
            var result = new FeedbackModule("BOY_TOOLBOX", "Toolbox");
            var configuration = ConfigurationController.GetConfiguration();

            result.AddEntry(new ModuleEntry("BP: Address Copy System", configuration.BusinessPartner.UseAddressCopySystem));
            result.AddEntry(new ModuleEntry("BP: Auto Codes", configuration.BusinessPartner.UseAutoCodes));
            result.AddEntry(new ModuleEntry("BP: Auto Zipcode", configuration.BusinessPartner.UseAutoZipCode));
            result.AddEntry(new ModuleEntry("BP: Email Button", configuration.BusinessPartner.UseEmailButton));
            result.AddEntry(new ModuleEntry("BP: Flags", configuration.BusinessPartner.UseFlags));
            result.AddEntry(new ModuleEntry("BP: Go To New", configuration.BusinessPartner.UseGoToNew));
            result.AddEntry(new ModuleEntry("BP: Hide From List", configuration.BusinessPartner.UseHideFromList));
            result.AddEntry(new ModuleEntry("BP: Mandatory Bill To", configuration.BusinessPartner.UseMandatoryBillTo));
            result.AddEntry(new ModuleEntry("BP: Mandatory Contact Person", configuration.BusinessPartner.UseMandatoryContactPerson));
            result.AddEntry(new ModuleEntry("BP: Mandatory Ship To", configuration.BusinessPartner.UseMandatoryShipTo));
            result.AddEntry(new ModuleEntry("BP: Website Button", configuration.BusinessPartner.UseOpenWebsite));
            result.AddEntry(new ModuleEntry("BP: Password Generator", configuration.BusinessPartner.UsePasswordGenerator));
            result.AddEntry(new ModuleEntry("BP: Show Only Current User BPs", configuration.BusinessPartner.UseShowOnlyCurrentUserBps));
            result.AddEntry(new ModuleEntry("BP: Start In Name", configuration.BusinessPartner.UseStartInName));
            result.AddEntry(new ModuleEntry("BP: Update Payment Terms", configuration.BusinessPartner.UseUpdatePaymentTerm));
            result.AddEntry(new ModuleEntry("BP: Federal TaxId Check", configuration.BusinessPartner.UseValidFederalTaxIdCheck));

            result.AddEntry(new ModuleEntry("Items: Auto Codes", configuration.Items.UseAutoCodes));
            result.AddEntry(new ModuleEntry("Items: Go To New", configuration.Items.UseGoToNew));
            result.AddEntry(new ModuleEntry("Items: Hide From List", configuration.Items.UseHideFromList));
            result.AddEntry(new ModuleEntry("Items: Sales To Purchase Dimensions", configuration.Items.UseSaleToPurchaseDimensions));
            result.AddEntry(new ModuleEntry("Items: Start In Description", configuration.Items.UseStartInDescription));

            result.AddEntry(new ModuleEntry("Documents: Go To Last Line", configuration.Documents.UseEnterGoToLastLine));
            result.AddEntry(new ModuleEntry("Documents: Use Flags", configuration.Documents.UseFlags));
            result.AddEntry(new ModuleEntry("Documents: Go To New Purchase", configuration.Documents.UseGoToNewPurchase));
            result.AddEntry(new ModuleEntry("Documents: Go To New Sales", configuration.Documents.UseGoToNewSales));
            result.AddEntry(new ModuleEntry("Documents: Journal Remark System", configuration.Documents.UseJournalRemarksSystem));
            result.AddEntry(new ModuleEntry("Documents: Line Search", configuration.Documents.UseLineSearch));
            result.AddEntry(new ModuleEntry("Documents: Open Closing Remarks", configuration.Documents.UseOpenCloseRemarks));
            result.AddEntry(new ModuleEntry("Documents: Start In Name", configuration.Documents.UseStartInName));
            result.AddEntry(new ModuleEntry("Documents: Update Open Items", configuration.Documents.UseUpdateOpenItems));

            result.AddEntry(new ModuleEntry("Banking: Auto Sum In", configuration.Banking.UseAutomaticTransferSumIn));
            result.AddEntry(new ModuleEntry("Banking: Auto Sum Out", configuration.Banking.UseAutomaticTransferSumOut));
            result.AddEntry(new ModuleEntry("Banking: Payment Means In", configuration.Banking.UsePaymentMeansInConfig));
            result.AddEntry(new ModuleEntry("Banking: Payment Means Out", configuration.Banking.UsePaymentMeansOutConfig));
            result.AddEntry(new ModuleEntry("Banking: Start In Name", configuration.Banking.UseStartInName));

            result.AddEntry(new ModuleEntry("Financials: Chart Of Account Print", configuration.Financials.UseChartOfAccountPrint));
            result.AddEntry(new ModuleEntry("Financials: Default Journal Entry Series", configuration.Financials.UseDefaultJournalEntrySeries));
            result.AddEntry(new ModuleEntry("Financials: Go To Last Line", configuration.Financials.UseEnterGotoLastLine));

            result.AddEntry(new ModuleEntry("HR: Hide From List", configuration.HumanResources.UseHideFromList));

            result.AddEntry(new ModuleEntry("Usability: Advanced editor", configuration.Usability.UseAdvancedEditor));
            result.AddEntry(new ModuleEntry("Usability: Default Form Settings Folder", configuration.Usability.DefaultFormSettingsFolder));
            result.AddEntry(new ModuleEntry("Usability: Default Main Menu Folder", configuration.Usability.DefaultMainmenuFolder));
            result.AddEntry(new ModuleEntry("Usability: Query Generator Enhancer", configuration.Usability.UseQueryGeneratorEnhancer));
            result.AddEntry(new ModuleEntry("Usability: Enhanced License Administation", configuration.Usability.EnhancedLicenseAdministation));
            // The enum option is reported as its ToString text.
            result.AddEntry(new ModuleEntry("Usability: Close previous activity option", configuration.Usability.ClosePreviousActivityOption.ToString()));
            result.AddEntry(new ModuleEntry("Usability: Keep follow-up window open", configuration.Usability.KeepOpenFollowUpActivity));
            result.AddEntry(new ModuleEntry("Usability: Show number of attachments", configuration.Usability.ShowNumberOfAttachments));
            result.AddEntry(new ModuleEntry("Usability: Disable document address fields", configuration.Usability.DisableDocumentAddressFields));
            result.AddEntry(new ModuleEntry("Usability: Use Help Information", configuration.Usability.UseHelpInformation));

            result.AddEntry(new ModuleEntry("Business Partner: Show Open Related Entries", configuration.BusinessPartner.ShowOpenRelatedEntries));
            result.AddEntry(new ModuleEntry("Item: Show Open Related Entries", configuration.Items.ShowOpenRelatedEntries));

            // Help statistics over entries grouped by form type, reported with Operation.Average.
            // Example: three form types with 2, 4 and 6 entries give 3 forms, 12 entries and an
            // average of 4. The average is guarded for zero form types, because Enumerable.Average
            // throws on an empty sequence.
            var helpInformationConfigurations = HelpSystemConfigurationController.GetHelpSystemConfigurations();
            result.AddEntry(new ModuleEntry("Usability: Use Help Information: number of forms with help information", helpInformationConfigurations.Keys.Count, Operation.Average));
            result.AddEntry(new ModuleEntry("Usability: Use Help Information: number of help information entries", helpInformationConfigurations.Values.Sum(x => x.Count), Operation.Average));
            result.AddEntry(new ModuleEntry("Usability: Use Help Information: number of help information entries with display type 'button'", helpInformationConfigurations.Values.Sum(x => x.Count(y => y.DisplayType == HelpSystemEntryDisplayTypes.Button)), Operation.Average));
            result.AddEntry(new ModuleEntry("Usability: Use Help Information: number of help information entries with display type 'right click'", helpInformationConfigurations.Values.Sum(x => x.Count(y => y.DisplayType == HelpSystemEntryDisplayTypes.RightClick)), Operation.Average));
            result.AddEntry(new ModuleEntry("Usability: Use Help Information: Average number of help information per used formtype", helpInformationConfigurations.Count != 0 ? helpInformationConfigurations.Values.Average(x => x.Count) : 0, Operation.Average));
            // The sidebar counter is reported with Operation.Increment instead.
            result.AddEntry(new ModuleEntry("Usability: Use Help Information: Sidebars shown", NumberOFhelpSidebarShown, Operation.Increment));
            return result;
        }

        public override List<HelpButtonEntry> SetupHelpButtons()
        {
            // Supplies help texts for the toolbox configuration form, keyed by item UID on that
            // form: BOY_45, BOY_CK6 and BOY_CK7.
            var result = new HelpButtonEntry("BOY_TOOLBOX_CONFIG");            

            // The texts are built with AppendLine, which ends each line with Environment.NewLine;
            // AppendLine("") adds a blank line between paragraphs.
            var showOpenRelatedEntriesRemarkBp = new StringBuilder();
            showOpenRelatedEntriesRemarkBp.AppendLine("The show open related entries when inactive option.");
            showOpenRelatedEntriesRemarkBp.AppendLine("Will when Active display a list of all the open service calls, sales and purchase documents,");
            showOpenRelatedEntriesRemarkBp.AppendLine("there is open and uses the Business the inactive business partner.");
            showOpenRelatedEntriesRemarkBp.AppendLine("This List will be shown every time the inactive business partner is updated and there is any open entries.");

            var showOpenRelatedEntriesRemarkItem = new StringBuilder();
            showOpenRelatedEntriesRemarkItem.AppendLine("The show open related entries when inactive option.");
            showOpenRelatedEntriesRemarkItem.AppendLine("Will when Active display a list of all the sales and purchase documents,");
            showOpenRelatedEntriesRemarkItem.AppendLine("there has an open line there uses the Inactive item");
            showOpenRelatedEntriesRemarkItem.AppendLine("This List will be shown every time the inactive Item is updated and there is any open entries.");

            var JournalRemarkSystemTemplateHelpButton = new StringBuilder();
            JournalRemarkSystemTemplateHelpButton.AppendLine("The Journal Remark system allows you to override the default naming of the journal remarks for sales and purchase documents.");
            JournalRemarkSystemTemplateHelpButton.AppendLine("");
            JournalRemarkSystemTemplateHelpButton.AppendLine("Enter in a remark template in the toolbox configuration. You can use static text or one or more of these dynamic texts ");
            JournalRemarkSystemTemplateHelpButton.AppendLine("");
            JournalRemarkSystemTemplateHelpButton.AppendLine("[CardCode] = The code of the business partner of the document");
            JournalRemarkSystemTemplateHelpButton.AppendLine("[CardName] = The name of the business partner of the document");
            JournalRemarkSystemTemplateHelpButton.AppendLine("[Ref] = The customer/vendor reference of the document");
            JournalRemarkSystemTemplateHelpButton.AppendLine("[DocNum] = The number of the document");
            JournalRemarkSystemTemplateHelpButton.AppendLine("[DocDate] = The Posting date of the document");
            JournalRemarkSystemTemplateHelpButton.AppendLine("[DueDate] = The Due date of the document");
            JournalRemarkSystemTemplateHelpButton.AppendLine("[TaxDate] = The tax date (document date) of the document");
            JournalRemarkSystemTemplateHelpButton.AppendLine("[PayRef] = The Payment Reference number of the document");
            JournalRemarkSystemTemplateHelpButton.AppendLine("[Item] = The item code of the first line of the document");
            JournalRemarkSystemTemplateHelpButton.AppendLine("[Description] = The item name of the first line of the document / The description of the first line of the document");
            JournalRemarkSystemTemplateHelpButton.AppendLine("[Type] = The type of the document (Like A/R Invoice etc.)");
            JournalRemarkSystemTemplateHelpButton.AppendLine("");
            JournalRemarkSystemTemplateHelpButton.AppendLine("Please note:");
            JournalRemarkSystemTemplateHelpButton.AppendLine("- That the remark is entered after adding the DOCUMENT and all previous remarks will be overwritten.");
            JournalRemarkSystemTemplateHelpButton.AppendLine("- That the remark can be up to 50 chars. Configuration have up to 100 chars (50 char too big) in order to allow dynamic texts. If the final remark IS too long it will be shortened down to 50 chars.");
            JournalRemarkSystemTemplateHelpButton.AppendLine("- That Documents created using the Document Generation Wizard or the Data Transfer Workbench will not be able to get the template from the Journal remark System");

            // Each item takes the item UID, a title, the text, a further string that is set only
            // for the first item, and an empty string.
            result.HelpButtonItems.Add(new HelpButtonItem("BOY_45", "Journal Remark System > Template", JournalRemarkSystemTemplateHelpButton.ToString(), "http://www.addon-vendor.example/Link/ELearning/Toolbox", string.Empty));
            result.HelpButtonItems.Add(new HelpButtonItem("BOY_CK6", "Business Partner: Show open related entries when inactive", showOpenRelatedEntriesRemarkBp.ToString(), string.Empty, string.Empty));
            result.HelpButtonItems.Add(new HelpButtonItem("BOY_CK7", "Item: Show open related entries when inactive", showOpenRelatedEntriesRemarkItem.ToString(), string.Empty, string.Empty));
            // The three items go into a single entry, which is returned as a one-element list.
            return new List<HelpButtonEntry> { result }; 
        }
    }
}
