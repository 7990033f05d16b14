// Stand-in for the ERP client's UI API (Interop.SAPbouiCOM): the client reports failures as COM
// errors, so the stand-in throws COMException too.
using System.Runtime.InteropServices;

namespace SAPbouiCOM
{
    internal static class Error
    {
        public static COMException Com(string message)
        {
            return new COMException(message, -7000);
        }
    }
}
