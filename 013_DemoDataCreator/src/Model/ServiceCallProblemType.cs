/*
 * Maps the prblmTypID column of OSCP rows into ProblemType.
 */
using SBO;

namespace DemoDataCreator.Model
{
    [B1Table("OSCP")]
    public class ServiceCallProblemType : IB1Object
    {
        [B1Field("prblmTypID")]
        public int ProblemType { get; set; }
    }
}
