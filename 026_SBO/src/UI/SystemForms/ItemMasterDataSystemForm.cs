/*
 * Exposes the item code, item name and bar code edit fields of system form type "150" as typed
 * properties. Their layout ids live in the private nested Base struct. Each property looks up its
 * id in the EditTexts collection used by ModuleFormSystemForm, so a changed id only needs editing
 * in one place.
 */
using System.Runtime.CompilerServices;
using SAPbouiCOM;
using SBO.UI.FormItems;
using SBO.UI.SystemForms;

namespace SBO.UI.SystemForms
{
    public abstract class ItemMasterDataSystemForm : ModuleFormSystemForm
    {
        public const string FormType = "150";

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected ItemMasterDataSystemForm()
            : base(FormType)
        {
        }

        /// <summary>
        /// Holds the layout ids as static getters. Because it is private, callers reach the fields
        /// only through the typed properties below.
        /// </summary>
        private struct Base
        {
            #region Nested type: EditText

            public struct EditText
            {
                /// <summary>
                ///   Gets the layout id of the item code EditText.
                /// </summary>
                public static string ItemCode
                {
                    get
                    {
                        return "5";
                    }
                }

                /// <summary>
                ///   Gets the layout id of the item name EditText.
                /// </summary>
                public static string ItemName
                {
                    get
                    {
                        return "7";
                    }
                }



                /// <summary>
                ///   Gets the layout id of the BarCode EditText.
                /// </summary>
                public static string BarCode
                {
                    get
                    {
                        return "107";
                    }
                }
            }

            #endregion
        }

        /// <summary>
        /// This class holds no value itself, and each read goes through EditTexts with id "5".
        /// </summary>
        public B1EditText EditTextItemCode
        {
            get
            {
                return EditTexts[Base.EditText.ItemCode];
            }
        }

        /// <summary>
        /// Looks up the item name field by layout id "7" on each read.
        /// </summary>
        public B1EditText EditTextItemName
        {
            get
            {
                return EditTexts[Base.EditText.ItemName];
            }
        }

        /// <summary>
        /// Looks up the bar code field by layout id "107" on each read.
        /// </summary>
        public B1EditText EditTextBarCode
        {
            get
            {
                return EditTexts[Base.EditText.BarCode];
            }
        }
    }
}
