/*
 * Binds the ModuleFormSystemForm base to system form type "170" through the public FormType
 * constant, which callers can also read.
 */
using System.Runtime.CompilerServices;
using SAPbouiCOM;
using SBO.UI.SystemForms;

namespace SBO.UI.SystemForms
{
    public abstract class IncomingPaymentsSystemForm : ModuleFormSystemForm
    {
        public const string FormType = "170";

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected IncomingPaymentsSystemForm()
            : base(FormType)
        {
        }
    }
}
