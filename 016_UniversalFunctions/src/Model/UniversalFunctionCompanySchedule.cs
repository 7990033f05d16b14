/*
 * Maps one schedule record through SBO attributes to a UDO and its table; there is no constructor,
 * so every property starts at its type default. UffiController uses BatchConfiguration to look up
 * the batch to run and reads Active and WarningEmail.
 */
using System.Xml.Serialization;
using SBO;

namespace UniversalFunctions.Model
{
    [B1Udo("BOY_41_UFSCHEDULE")]
    [B1Table("@BOY_41_UFSCHEDULES")]
    public class UniversalFunctionCompanySchedule : IB1Object
    {
        [B1Field("DocEntry")]
        public int DocEntry { get; set; }

        [B1Field("U_BOY_NAME")]
        public string Name { get; set; }

        [B1Field("U_BOY_UNI")]
        public string BatchConfiguration { get; set; }
        
        [B1Field("U_BOY_CONFID")]
        public string ConfigurationId { get; set; }

        [B1Field("U_BOY_ACTIVE")]
        public bool Active { get; set; }

        [B1Field("U_BOY_WARNING")]
        public bool WarningEmail { get; set; }

        [B1Field("U_BOY_UNITYPE")]
        public ScheduleTypes UniversalFunctionScheduleType { get; set; }

        
    }
}
