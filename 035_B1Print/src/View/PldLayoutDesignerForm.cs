/*
 * Intercepts the layout designer menu command on forms that have a report configuration and asks
 * whether to open the add-on's configuration or the standard designer. Choosing the second button
 * lets the standard menu action proceed. Choosing the first button opens the matching report
 * configuration, and any other choice cancels the standard action.
 */
namespace B1Print.View
{
    using System.Linq;
    using B1Print.Control;
    using B1Print.IXVONIX;
    using B1Print.Model;
    using SBO.QuariFen;
    using SBO.QuariFen.Model;
    using SBO.UI;
    using SBO.UI.Events;

    public class PldLayoutDesignerForm : ModuleFormAdapter
    {
        public const string FormType = "BOY_85_PLD";

        public PldLayoutDesignerForm(AddonData addonData)
            : base(addonData)
        {
            DefinedFormType = FormType;
        }

        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            base.EventMenu(pVal, eventForm);

            // Acts only before the menu action runs, outside browser access, for menu "5895", and
            // only when the form's type has a configuration.
            if (pVal.BeforeAction && !Addon.IsBrowserAccess() && pVal.MenuUID == "5895" && ReportConfigurationController.HasConfiguration(eventForm.TypeEx))
            {
                var result = Notification.Prompt(Translation.WhichLayoutDesignerWouldYouLikeToOpen, Translation.B1Print, Translation.PLD, SBO.QuariFen.LRF.SboTranslation.Cancel);
                switch (result)
                {
                    case MessageBoxButton.Button2:
                        // Returning here leaves BubbleEvent unchanged, so the standard designer
                        // opens.
                        return;
                    case MessageBoxButton.Button1:
                        var reportConfigurations = ReportConfigurationController.GetConfigurations();
                        // FirstOrDefault yields a pair with a null Value when no configuration
                        // matches this form type, so nothing opens in that case.
                        var configuration = reportConfigurations.FirstOrDefault(x => x.Value.Type.FormType == eventForm.TypeEx);
                        if (configuration.Value != null)
                        {
                            ReportConfigurationForm.OpenForm(configuration.Value.DocEntry);
                        }

                        break;
                }

                // Reached for the first button and for cancel, so the standard designer never
                // opens on those choices.
                pVal.BubbleEvent = false;
            }
        }

        public override void ShowHelp(B1Form eventForm, HelpEventArgs e)
        {
            base.ShowHelp(eventForm, e);
            e.TopicId = string.Empty;
        }
    }
}
