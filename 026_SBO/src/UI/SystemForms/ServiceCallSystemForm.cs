/*
 * Binds the ModuleFormSystemForm base to system form type "60110" through the public FormType
 * constant, which callers can also read.
 */
using System.Runtime.CompilerServices;
using SAPbouiCOM;
using SBO.UI.SystemForms;

namespace SBO.UI.SystemForms
{
    public abstract class ServiceCallSystemForm : ModuleFormSystemForm
    {
        public const string FormType = "60110";

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected ServiceCallSystemForm()
            : base(FormType)
        {
        }
    }
}
