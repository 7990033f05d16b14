/*
 * Abstract base for handlers of the system form whose type string is "672", passing that type to
 * the shared system-form constructor.
 */
using System.Runtime.CompilerServices;

using SBO.UI.FormItems;

namespace SBO.UI.SystemForms
{
    public abstract class BillOfMaterialsSystemForm : ModuleFormSystemForm
    {
        public const string FormType = "672";

        #region Constructors (1) 

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected BillOfMaterialsSystemForm() : base(FormType)
        {
        }

        #endregion Constructors 
    }
}
