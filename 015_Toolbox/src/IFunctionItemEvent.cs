/*
 * Contract for handlers of item events, given the form, addon data and Config.
 */
using SBO.QuariFen;
using SBO.UI;
using SBO.UI.Events;
using Toolbox.Model;

namespace Toolbox
{
    public interface IFunctionItemEvent
    {
        void HandleItemEvent(B1ItemEvent pVal, B1Form eventForm, AddonData addonData, Config config);
    }
}
