/*
 * True only when the SBO version supports the hosted-environment flag and the application reports
 * that it is hosted. The && stops before the flag is read on versions without support.
 */
using SAPbouiCOM;
using SBO.UI;

namespace SBO.Enviroment
{
   public static class HostedEnvironment
    {
       public static bool IsHostedEnvironment 
       {
           get 
           {
               return SboVersion.IsApplicationIsHostedEnvironmentSupported() && Connection.SboApplication.IsHostedEnvironment;
           }
       }
    }
}
