/*
 * Binds the ModuleFormSystemForm base to system form type "62" through the public FormType
 * constant, which callers can also read.
 */
using System.Runtime.CompilerServices;
using SAPbouiCOM;
using SBO.UI.SystemForms;

namespace SBO.UI.SystemForms
{
    public abstract class WarehousesSystemForm : ModuleFormSystemForm
    {
        public const string FormType = "62";

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected WarehousesSystemForm()
            : base(FormType)
        {
        }
    }
}
