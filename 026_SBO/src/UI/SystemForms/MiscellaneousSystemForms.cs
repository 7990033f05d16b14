/*
 * Groups four abstract system-form bases. Each one passes its fixed form type string to the shared
 * system-form base through its protected constructor, so a subclass only has to implement the
 * loading hook. Only the add-on manager base adds members of its own, with typed accessors for two
 * buttons.
 */
using System.Runtime.CompilerServices;

using SBO.UI.FormItems;

namespace SBO.UI.SystemForms
{
    public abstract class EmployeeMasterDataSystemForm : ModuleFormSystemForm
    {
        public const string FormType = "60100";

        #region Constructors (1) 

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected EmployeeMasterDataSystemForm() : base(FormType)
        {
        }

        #endregion Constructors 
    }

    public abstract class PaymentMethodsSystemForm : ModuleFormSystemForm
    {
        public const string FormType = "505";

        #region Constructors (1) 

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected PaymentMethodsSystemForm() : base(FormType)
        {
        }

        #endregion Constructors 
    }

    public abstract class PrintLayoutDesignerFormSystemForm : ModuleFormSystemForm
    {
        public const string FormType = "60213";

        #region Constructors (1) 

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected PrintLayoutDesignerFormSystemForm()
            : base(FormType)
        {
        }

        #endregion Constructors 
    }

    /// <summary>
    /// Base for the form of type "60059". Its two properties return buttons from the inherited
    /// Buttons collection instead of leaving callers to index it with raw IDs.
    /// </summary>
    public abstract class AddonManagerSystemForm : ModuleFormSystemForm
    {
        public const string FormType = "60059";

        #region Constructors (1) 

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected AddonManagerSystemForm()
            : base(FormType)
        {
        }

        #endregion Constructors 

        #region Properties (2) 

        public B1Button ButtonStart
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return Buttons[Base.Button.Start]; }
        }

        public B1Button ButtonStop
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return Buttons[Base.Button.Stop]; }
        }

        #endregion

        /// <summary>
        /// Item IDs that ButtonStart and ButtonStop use to index the Buttons collection. Each value
        /// has to match the ID of the corresponding button on the system form.
        /// </summary>
        private struct Base
        {
            public struct Button
            {
                public const string Start = "10";
                public const string Stop = "11";
            }
        }
    }
}
