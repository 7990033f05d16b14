namespace B1TimeTask.Control {
    using System.Collections.Generic;
    using B1TimeTask.LRF;
    using B1TimeTask.Model;
    using SBO.QuariFen.LRF;

    /// <summary>
    /// A controller to do things with <see cref="TransportTimeRegistration"/>.
    /// </summary>
    public static class TransportTimeRegistrationController
    {

        /// <summary>
        /// Gets valid value options for the transport time registration setting. Keys are IDs, values are descriptions.
        /// </summary>
        /// <returns>A list of valid options for the setting of transport time registration setting.</returns>
        public static Dictionary<string,string> GetTransportTimeRegistrationOptionsAsValidValues() {
            // The integer enum values are the keys, as strings, so a stored setting value compares
            // directly. The order of the entries here is the order the options are listed.
            return new Dictionary<string, string>() {
                { ((int)TransportTimeRegistration.No).ToString(), SboTranslation.No },
                { ((int)TransportTimeRegistration.Yes).ToString(),  SboTranslation.Yes},
                { ((int)TransportTimeRegistration.YesAndIncludeInBilling).ToString(),  Translation.YesBillable}
            };
        }
    }
}
