/*
 * Abstract base for classes that wrap an existing system form. ReinflateFromExistingForm takes
 * over an already open form's type and inner form, rebuilds the item collections and then calls
 * the subclass's SystemFormLoading hook, in that order, so the hook runs with the collections
 * already set up.
 */
using System.Windows.Forms;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.UI.HostedForm;
using System.Runtime.CompilerServices;
using SBO.UI.SystemForms;

namespace SBO.UI.SystemForms
{
    public abstract class ModuleFormSystemForm : ModuleFormAdapterEx
    {
        public abstract void SystemFormLoading();

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected ModuleFormSystemForm(string formType)
            : base(formType)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void ReinflateFromExistingForm(B1Form existingForm)
        {
            TypeEx = existingForm.TypeEx;
            InnerForm = existingForm.InnerForm;
            SetupFormItemCollections();
            SystemFormLoading();
        }
    }
}
