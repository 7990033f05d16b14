/*
 * Abstract base for handlers of the system form whose type string is "651", passing that type to
 * the shared system-form constructor.
 */
using System.Runtime.CompilerServices;

using SBO.UI.FormItems;

namespace SBO.UI.SystemForms
{
    public abstract class ActivitySystemForm : ModuleFormSystemForm
    {
        public const string FormType = "651";

        #region Constructors (1) 

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected ActivitySystemForm() : base(FormType)
        {
        }

        #endregion Constructors 
    }
}
