/*
 * Maps the callTypeID column of OSCT rows into CallType.
 */
using SBO;

namespace DemoDataCreator.Model
{
    [B1Table("OSCT")]
    public class ServiceCallType : IB1Object
    {
        [B1Field("callTypeID")]
        public int CallType { get; set; }
    }
}
