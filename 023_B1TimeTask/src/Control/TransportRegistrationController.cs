/*
 * Builds valid values for transport registration, keyed by each enum member's number as text: 1
 * No, 2 Yes, 3 Yes and billable.
 */
using System;
using System.Collections.Generic;
using B1TimeTask.LRF;
using B1TimeTask.Model;
using SBO.QuariFen.LRF;

namespace B1TimeTask.Control
{
    public static class TransportRegistrationController
    {
        public static Dictionary<string, string> GetTransportRegistrationOptionsAsValidValues()
        {
            // Keys come from the enum numbers, so renumbering TransportRegistration changes which
            // key each label gets.
            return new Dictionary
                <string, string>
                    {
                        { Convert.ToInt32(TransportRegistration.No).ToString(), 
                            SboTranslation.No },
                        { Convert.ToInt32(TransportRegistration.Yes).ToString(), 
                            SboTranslation.Yes },
                        { Convert.ToInt32(TransportRegistration.YesAndIncludeInBilling).ToString(),
                            Translation.YesBillable },
                    };
        }
    }
}
