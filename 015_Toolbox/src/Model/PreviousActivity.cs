/*
 * Reads two integer columns of the OCLG table, ClgCode and prevActvty, into Code and
 * PreviousActivityCode.
 */
using SAPbouiCOM;
using SAPbobsCOM;
using SBO.Enviroment;
using SBO;


namespace Toolbox.Model
{
    [B1Table("OCLG")]
    public class PreviousActivity : IB1Object
    {
        [B1Field("ClgCode")]
        public int Code { get; private set; }

        [B1Field("prevActvty")]
        public int PreviousActivityCode { get; private set; }

        public PreviousActivity()
        {
        }
    }
}
