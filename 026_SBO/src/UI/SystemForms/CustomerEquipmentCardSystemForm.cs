/*
 * Abstract base for handlers of the system form whose type string is "60150", passing that type to
 * the shared system-form constructor.
 */
using System.Runtime.CompilerServices;

using SBO.UI.FormItems;

namespace SBO.UI.SystemForms
{
    public abstract class CustomerEquipmentCardSystemForm : ModuleFormSystemForm
    {
        public const string FormType = "60150";

        #region Constructors (1) 

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected CustomerEquipmentCardSystemForm() : base(FormType)
        {
        }

        #endregion Constructors 
    }
}
