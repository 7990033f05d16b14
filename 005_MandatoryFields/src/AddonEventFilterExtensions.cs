// Written for the build: Module.SetupEventFilter registers events for form types given as text
// (EventFilter.Add(B1EventTypes.X, "FORMTYPE", ...)); the framework's filter takes B1EventFilterForm.
using System.Linq;
using SBO.QuariFen;
using SBO.UI;

namespace MandatoryFields
{
    internal static class AddonEventFilterExtensions
    {
        public static void Add(this AddonEventFilter eventFilter, B1EventTypes eventType, params string[] formTypes)
        {
            eventFilter.Add(eventType, formTypes.Select(x => new B1EventFilterForm(x)).ToArray());
        }
    }
}
