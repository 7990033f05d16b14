/*
 * Maps the statusID column of OSCS rows into StatusId.
 */
using SBO;

namespace DemoDataCreator.Model
{
    [B1Table("OSCS")]
    public class ServiceCallStatus : IB1Object
    {
        [B1Field("statusID")]
        public int StatusId { get; set; }
    }
}
