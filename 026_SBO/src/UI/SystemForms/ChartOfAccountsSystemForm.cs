/*
 * Abstract base for handlers of the system form of type "804". It exposes that form's currency
 * combo box and its caption label as typed properties. Each property looks up the inherited item
 * collections by a fixed item ID kept in a private nested struct.
 */
using System.Runtime.CompilerServices;

using SBO.UI.FormItems;

namespace SBO.UI.SystemForms
{
    public abstract class ChartOfAccountsSystemForm : ModuleFormSystemForm
    {
        public const string FormType = "804";

        #region Constructors (1) 

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected ChartOfAccountsSystemForm() : base(FormType)
        {
        }

        #endregion Constructors 

        #region Properties (2) 

        /// <summary>
        /// Gets the ComboBox with the Currency.
        /// </summary>
        public B1ComboBox ComboBoxCurrency
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return ComboBoxes[Base.ComboBox.Currency]; }
        }

        /// <summary>
        /// Gets the StaticText with the Currency caption.
        /// </summary>
        public B1StaticText StaticTextCurrency
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return StaticTexts[Base.StaticText.Currency]; }
        }

        #endregion Properties 

        /// <summary>
        /// Item IDs of the form's controls. The property getters index the ComboBoxes and
        /// StaticTexts collections with these, so each value has to match the ID of the control on
        /// the system form.
        /// </summary>
        private struct Base
        {
            public struct ComboBox
            {
                public const string Currency = "26";
            }

            public struct StaticText
            {
                public const string Currency = "27";
            }
        }
    }
}
