/*
 * Redirects focus away from two address fields on a fixed set of 25 form types. Once the usability
 * setting is on, SetupEventFilter registers got-focus events for items "92" and "6" on those
 * forms. When either item gains focus, HandleItemEvent calls OpenAddressComponent, which moves
 * focus to another item and clicks a button instead. Both methods check the same config flag and
 * use the same form list. Each is reached through the lazily created single instance.
 */
namespace Toolbox.Functions
{
    using System;
    using SBO.QuariFen;
    using SBO.UI;
    using SBO.UI.Events;
    using Toolbox.LRF;
    using Toolbox.Model;

    /// <summary>
    /// Singleton function that subscribes only to GOT_FOCUS events; both public methods read
    /// config.Usability.DisableDocumentAddressFields on every call.
    /// </summary>
    public class DisableDocumentAddressFields : IFunction, IFunctionItemEvent
    {
        /// <summary>
        /// Instance of singelton
        /// </summary>
        public static DisableDocumentAddressFields Instance
        {
            get
            {
                return Lazy.Value;
            }
        }

        /// <summary>
        /// Constructor must be private in a singelton
        /// </summary>
        private DisableDocumentAddressFields()
        {
        }

        /// <summary>
        /// This method specifies which events and forms to catch
        /// </summary>
        /// <param name="eventFilter">The EventFilter object</param>
        /// <param name="config">Data structure to access configuration in the registry</param>
        public void SetupEventFilter(AddonEventFilter eventFilter, Config config)
        {
            // When the setting is off, nothing is registered, so no got-focus events for these
            // items reach HandleItemEvent.
            if (config.Usability.DisableDocumentAddressFields)
            {
                // One item array is shared by every form filter below, so each form type watches
                // exactly the items "92" and "6".
                B1EventFilterItem[] addressFields = new B1EventFilterItem[]
                {
                    new B1EventFilterItem("92"),
                    new B1EventFilterItem("6"),
                };

                eventFilter.Add(B1EventTypes.GOT_FOCUS, new B1EventFilterForm[]
                {
                    new B1EventFilterForm("149", addressFields),
                    new B1EventFilterForm("139", addressFields),
                    new B1EventFilterForm("140", addressFields),
                    new B1EventFilterForm("180", addressFields),
                    new B1EventFilterForm("65300", addressFields),
                    new B1EventFilterForm("133", addressFields),
                    new B1EventFilterForm("60090", addressFields),
                    new B1EventFilterForm("179", addressFields),
                    new B1EventFilterForm("60091", addressFields),
                    new B1EventFilterForm("540000988", addressFields),
                    new B1EventFilterForm("142", addressFields),
                    new B1EventFilterForm("143", addressFields),
                    new B1EventFilterForm("182", addressFields),
                    new B1EventFilterForm("65301", addressFields),
                    new B1EventFilterForm("141", addressFields),
                    new B1EventFilterForm("181", addressFields),
                    new B1EventFilterForm("60092", addressFields),
                    new B1EventFilterForm("65308", addressFields),
                    new B1EventFilterForm("65309", addressFields),
                    new B1EventFilterForm("65302", addressFields),
                    new B1EventFilterForm("65303", addressFields),
                    new B1EventFilterForm("65304", addressFields),
                    new B1EventFilterForm("65305", addressFields),
                    new B1EventFilterForm("65306", addressFields),
                    new B1EventFilterForm("65307", addressFields)
                });
            }
        }

        /// <summary>
        /// This methods handles item events
        /// </summary>
        /// <param name="pVal">Specifies the event settings you are catching</param>
        /// <param name="eventForm">Instance of the form where the event is catched</param>
        /// <param name="addonData">Data structure which contains some basis methods and properties for the AddOn</param>
        /// <param name="config">Data structure to access configuration in the registry</param>
        public void HandleItemEvent(B1ItemEvent pVal, B1Form eventForm, AddonData addonData, Config config)
        {
            // The flag is checked here as well, so a call made while the setting is off returns
            // without touching the form.
            if (!config.Usability.DisableDocumentAddressFields)
            {
                return;
            }

            // These cases must match the form list registered in SetupEventFilter. A form type
            // listed only in the filter reaches this switch but matches no case, so nothing
            // happens.
            switch (pVal.FormTypeEx)
            {
                case "149":
                case "139":
                case "140":
                case "180":
                case "65300":
                case "133":
                case "60090":
                case "179":
                case "60091":
                case "540000988":
                case "142":
                case "143":
                case "182":
                case "65301":
                case "141":
                case "181":
                case "60092":
                case "65308":
                case "65309":
                case "65302":
                case "65303":
                case "65304":
                case "65305":
                case "65306":
                case "65307":

                    // Item "92" maps to button "10002101" and item "6" to button "10002102". In
                    // both cases focus goes to "226" before the click.
                    if (pVal.GotFocus("92"))
                    {
                        this.OpenAddressComponent(eventForm, "10002101", "226");
                    }
                    else if (pVal.GotFocus("6"))
                    {
                        this.OpenAddressComponent(eventForm, "10002102", "226");
                    }

                    break;
            }
        }

        /// <summary>
        /// Focus is moved off the field that raised the event before the button is clicked, so that
        /// field does not keep the cursor while the address component opens.
        /// </summary>
        private void OpenAddressComponent(B1Form eventForm, string addresscomponentButtonUid, string activeItem)
        {
            try
            {
                // If setting "226" as active throws, the catch falls back to item "8". An
                // exception there is not caught and leaves the button unclicked.
                eventForm.ActiveItem = activeItem;
            }
            catch (Exception)
            {
                eventForm.ActiveItem = "8";
            }

            // Runs after focus has moved, whichever of the two items received it.
            eventForm.Buttons[addresscomponentButtonUid].Click();
        }

        /// <summary>
        /// Lazy&lt;T&gt; with the default constructor argument is thread-safe, so the constructor
        /// runs at most once even if Instance is read from several threads.
        /// </summary>
        private static readonly Lazy<DisableDocumentAddressFields> Lazy = new Lazy<DisableDocumentAddressFields>(() => { return new DisableDocumentAddressFields(); });
    }
}
