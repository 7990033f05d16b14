/*
 * Exposes the business partner code edit field of system form type "992" through EditTextBpCode.
 * That property looks up layout id "3", taken from the private Base struct, in EditTexts.
 */
using System.Runtime.CompilerServices;
using SAPbouiCOM;
using SBO.UI.FormItems;
using SBO.UI.SystemForms;

namespace SBO.UI.SystemForms
{
    public abstract class LandedCostSystemForm : ModuleFormSystemForm
    {
        public const string FormType = "992";

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected LandedCostSystemForm()
            : base(FormType)
        {
        }

        /// <summary>
        /// Private holder of layout ids. Exposing another field means adding its id here and a
        /// matching public property.
        /// </summary>
        private struct Base
        {
            #region Nested type: EditText

            public struct EditText
            {
                /// <summary>
                ///   Gets the layout id of the business partner code EditText.
                /// </summary>
                public static string BpCode
                {
                    get
                    {
                        return "3";
                    }
                }
            }

            #endregion
        }

        public B1EditText EditTextBpCode
        {
            get
            {
                return EditTexts[Base.EditText.BpCode];
            }
        }
    }
}
