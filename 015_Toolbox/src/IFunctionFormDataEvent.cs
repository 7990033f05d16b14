/*
 * Contract for handlers of form data events, given the form, addon data and Config.
 */
using SBO.QuariFen;
using SBO.UI;
using SBO.UI.Events;
using Toolbox.Model;

namespace Toolbox
{
    public interface IFunctionFormDataEvent
    {
        void HandleFormDataEvent(B1FormDataEvent pVal, B1Form eventForm, AddonData addonData, Config config);
    }
}
