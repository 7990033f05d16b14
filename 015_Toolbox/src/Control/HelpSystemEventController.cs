/*
 * Handles the two UI events that drive right-click help. Before a right-click on a configured item
 * and column, it adds a help menu item under Edit, using the entry's HelpEntryUid as the menu UID,
 * and removes that item after the click. When that menu item is pressed, the UID leads back to the
 * entry, and a sidebar form opens beside the current form.
 */
using System;
using System.Linq;

using SBO.UI.Events;
using SBO.UI;
using SBO.UI.FormItems;

using Toolbox.LRF;
using Toolbox.Model;
using Toolbox.View;

namespace Toolbox.Control
{
    public class HelpSystemEventController
    {
        /// <summary>
        /// Together with the private constructor, this limits the class to one lazily created
        /// instance.
        /// </summary>
        private static readonly Lazy<HelpSystemEventController> Lazy = new Lazy<HelpSystemEventController>(() => new HelpSystemEventController());

        private HelpSystemEventController() { }

        public static HelpSystemEventController Instance 
        {
            get { return Lazy.Value; }
        }

        public void HandleHelpSystemRightClickHelpInformationMenues(B1RightClickEvent pVal, B1Form eventForm, string addonResourceFolder)
        {
            // Does nothing at all while help information is switched off in the configuration.
            if (ConfigurationController.GetConfiguration().Usability.UseHelpInformation)
            {
                if(pVal.BeforeAction)
                {
                    HelpSystemEntry config = HelpSystemConfigurationController.GetHelpSystemConfigurationWithDisplayType(eventForm.TypeEx, pVal.ItemUid, pVal.ColUid, HelpSystemEntryDisplayTypes.RightClick);

                    if(config!=null)
                    {
                        // The menu UID is the entry's HelpEntryUid, which
                        // HandleHelpInformationMenuPressed later matches against pVal.MenuUID.
                        B1MenuItem.TopmenuSections.Edit.AddMenuItem(config.HelpEntryUid, Translation.HelpInformation, addonResourceFolder + @"\help_Information.bmp");
                    }
                }
                else
                {
                    // The after-action pass repeats the same lookup, so it removes exactly the
                    // menu item added before the click.
                    HelpSystemEntry config = HelpSystemConfigurationController.GetHelpSystemConfigurationWithDisplayType(eventForm.TypeEx, pVal.ItemUid, pVal.ColUid, HelpSystemEntryDisplayTypes.RightClick);

                    if (config != null)
                    {
                        B1MenuItem.RemoveMenuItem(config.HelpEntryUid);
                    }
                }
            }
        }

        public void HandleHelpInformationMenuPressed(B1MenuEvent pVal, B1Form eventForm)
        {
            // Runs only after the menu action, and only for entries configured on the current form
            // type.
            if(!pVal.BeforeAction)
            {
                var configurations = HelpSystemConfigurationController.GetHelpSystemConfigurations();
                string formType = eventForm.TypeEx;

                if(configurations.ContainsKey(formType))
                {
                    var specificConfiguration = configurations[formType].FirstOrDefault(x=>x.HelpEntryUid == pVal.MenuUID);
                    if(specificConfiguration!=null)
                    {
                        // Open popup:
                        B1Item item = eventForm.Items[specificConfiguration.RelatedItemUid];
                        // The sidebar opens at the form's top, starting at its right edge, with
                        // the form's height and an offset of the related item's Top plus 2.
                        new HelpSystemHelpSidebarForm(eventForm.UniqueID, specificConfiguration, eventForm.Top, eventForm.Left + eventForm.Width, eventForm.Height, item.Top + 2);
                    }
                }
            }
        }
    }
}
