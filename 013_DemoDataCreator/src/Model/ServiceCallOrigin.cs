/*
 * Maps the originID column of OSCO rows into OriginId.
 */
using SBO;

namespace DemoDataCreator.Model
{
    [B1Table("OSCO")]
    public class ServiceCallOrigin : IB1Object
    {
        [B1Field("originID")]
        public int OriginId { get; set; }
    }
}
