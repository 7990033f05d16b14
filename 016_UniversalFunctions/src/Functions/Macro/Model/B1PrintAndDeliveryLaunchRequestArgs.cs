/*
 * Event arguments for a print-and-delivery launch request: they carry a configuration number, a
 * B1PrintAndDeliverReportEvent and the B1Form the event came from. The constructor sets all three
 * once, and other code can read them but not change them.
 */
using System;

namespace UniversalFunctions.Functions.Macro.Model
{
    public class B1PrintAndDeliveryLaunchRequestArgs : EventArgs
    {
        #region Public Properties

        public int ConfigurationToLaunch { get; private set; }

        public B1PrintAndDeliverReportEvent B1PrintAndDeliverReportEvent { get; private set; }

        public SBO.UI.B1Form EventForm { get; private set; }
        #endregion

        #region Constructors

        public B1PrintAndDeliveryLaunchRequestArgs(int configurationToLaunch, B1PrintAndDeliverReportEvent b1PrintAndDeliverReportEvent, SBO.UI.B1Form eventForm)
        {
            ConfigurationToLaunch = configurationToLaunch;
            B1PrintAndDeliverReportEvent = b1PrintAndDeliverReportEvent;
            EventForm = eventForm;
        }

        #endregion
    }
}
