/*
 * Holds the startup wizard's settings: whether database information was checked, the shared
 * folder, the default action for added documents, the default events for account balance, mass
 * delivery and the dunning wizard, and the list of type identifiers to set up. Every value is set
 * once by the constructor.
 */
using System.Collections.Generic;

namespace B1Print.Model
{
    public class StartupWizard
    {
        public bool HaveDatabaseInformationBeenChecked { get; private set; }
        public string SharedFolder { get; private set; }
        /// <summary>
        /// The add default is a ReportActionType while the other three defaults are ReportEvent
        /// values.
        /// </summary>
        public ReportActionType DefaultAddAction { get; private set; }
        public ReportEvent DefaultAccountbalanceAction { get; private set; }
        public List<string> TypeUidsToUse { get; private set; }
        public ReportEvent DefaultMassDeliveryAction { get; private set; }
        public ReportEvent DefaultDunningWizardyAction { get; private set; }

        public StartupWizard(bool haveDatabaseInformationBeenChecked, string sharedFolder, ReportActionType defaultAddAction, ReportEvent defaultAccountbalanceAction, List<string> typeUidsToUse, ReportEvent defaultMassDeliveryAction, ReportEvent defaultDunningWizardyAction)
        {
            HaveDatabaseInformationBeenChecked = haveDatabaseInformationBeenChecked;
            SharedFolder = sharedFolder;
            DefaultAddAction = defaultAddAction;
            DefaultAccountbalanceAction = defaultAccountbalanceAction;
            TypeUidsToUse = typeUidsToUse;
            DefaultMassDeliveryAction = defaultMassDeliveryAction;
            DefaultDunningWizardyAction = defaultDunningWizardyAction;
        }
    }
}
