/*
 * Builds checkbox-style lists of form types for three display types: sales documents, purchase
 * documents, and a line search that covers both plus more types. Each entry's title comes from the
 * application's form resource info. The selected flag comes from a semicolon-separated string of
 * form types. TranformSelectedToString writes selections back in the same format, so the two
 * round-trip. An empty selection string means every entry starts out selected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using SBO.Enviroment;
using SBO.UI;

using Toolbox.LRF;
using Toolbox.Model;

namespace Toolbox.Control
{
    internal sealed class FormTypeController
    {
        /// <summary>
        /// Lazy&lt;T&gt; creates the shared instance on first access to Instance and uses its
        /// default thread-safe mode.
        /// </summary>
        private static readonly Lazy<FormTypeController> Lazy = new Lazy<FormTypeController>(() => new FormTypeController());

        public static FormTypeController Instance
        {
            get { return Lazy.Value; }
        }

        /// <summary>
        /// Entries appear in the order of the AddType calls in the matching case.
        /// </summary>
        public List<FormTypeEntry> GetList(DisplayTypeEnum displayType, string alreadySelected)
        {
            List<FormTypeEntry> toReturn = new List<FormTypeEntry>();

            List<string> selectedItems = TransformAlreadySelected(alreadySelected);

            // Example: '' gives no items, so every entry is selected. '139;133;' gives two items,
            // so only Order and Invoice are selected.
            bool defaultSelected = selectedItems.Count == 0 ? true : false;

            switch (displayType)
            {
                case DisplayTypeEnum.SalesDocuments:
                    AddType(selectedItems, defaultSelected, toReturn, "149"); //Offer
                    AddType(selectedItems, defaultSelected, toReturn, "139"); //Order
                    AddType(selectedItems, defaultSelected, toReturn, "140"); //Delivery note
                    AddType(selectedItems, defaultSelected, toReturn, "180"); //Return
                    AddType(selectedItems, defaultSelected, toReturn, "133"); //Invoice
                    AddType(selectedItems, defaultSelected, toReturn, "60090"); // Invoice + Payment
                    AddType(selectedItems, defaultSelected, toReturn, "179"); //Credit memo
                    AddType(selectedItems, defaultSelected, toReturn, "60091"); // Credit memo + Payment
                    AddType(selectedItems, defaultSelected, toReturn, "65300"); // A/R CM
                    AddType(selectedItems, defaultSelected, toReturn, "65308"); // A/R CM + Payment
                    break;
                case DisplayTypeEnum.PurchaseDocument:
                    // The purchase quotation type is offered only when the running version
                    // supports it. Otherwise the list starts with the purchase order.
                    if (SboVersion.IsPurchaseQuotationSupported())
                    {
                        AddType(selectedItems, defaultSelected, toReturn, "540000988"); // Purchase quote
                    }
                    AddType(selectedItems, defaultSelected, toReturn, "142");       //Purchase oder
                    AddType(selectedItems, defaultSelected, toReturn, "143");       //Goods receipt
                    AddType(selectedItems, defaultSelected, toReturn, "182");       //Goods return
                    AddType(selectedItems, defaultSelected, toReturn, "141");       //Invoice
                    AddType(selectedItems, defaultSelected, toReturn, "181");       //Credit memo
                    AddType(selectedItems, defaultSelected, toReturn, "60092");     //Credit memo + Payment
                    AddType(selectedItems, defaultSelected, toReturn, "65301");     // A/P CM
                    AddType(selectedItems, defaultSelected, toReturn, "65309");     // A/P CM + Payment
                    break;
                // Repeats the sales list and then the purchase list, and adds production,
                // delivery, return, tax posting, payment and draft types.
                case DisplayTypeEnum.LineSearch:
                    AddType(selectedItems, defaultSelected, toReturn, "149");           //Offer
                    AddType(selectedItems, defaultSelected, toReturn, "139");           //Order
                    AddType(selectedItems, defaultSelected, toReturn, "140");           //Delivery note
                    AddType(selectedItems, defaultSelected, toReturn, "180");           //Return
                    AddType(selectedItems, defaultSelected, toReturn, "133");           //Invoice
                    AddType(selectedItems, defaultSelected, toReturn, "60090");         // Invoice + Payment
                    AddType(selectedItems, defaultSelected, toReturn, "179");           //Credit memo
                    AddType(selectedItems, defaultSelected, toReturn, "60091");         // Credit memo + Payment
                    AddType(selectedItems, defaultSelected, toReturn, "65300");         // A/R CM
                    AddType(selectedItems, defaultSelected, toReturn, "65308");         // A/R CM + Payment
                    if (SboVersion.IsPurchaseQuotationSupported())
                    {
                        AddType(selectedItems, defaultSelected, toReturn, "540000988"); // Purchase quote
                    }
                    AddType(selectedItems, defaultSelected, toReturn, "142");           //Purchase order
                    AddType(selectedItems, defaultSelected, toReturn, "143");           //Goods receipt
                    AddType(selectedItems, defaultSelected, toReturn, "182");           //Goods return
                    AddType(selectedItems, defaultSelected, toReturn, "141");           //Invoice
                    AddType(selectedItems, defaultSelected, toReturn, "181");           //Credit memo
                    AddType(selectedItems, defaultSelected, toReturn, "60092");         //Credit memo + Payment
                    AddType(selectedItems, defaultSelected, toReturn, "65301");         // A/P CM
                    AddType(selectedItems, defaultSelected, toReturn, "65309");         // A/P CM + Payment
                    AddType(selectedItems, defaultSelected, toReturn, "85");            //Production order
                    AddType(selectedItems, defaultSelected, toReturn, "720");            //Delivery (AR)
                    AddType(selectedItems, defaultSelected, toReturn, "721");            //Returns (AR)
                    AddType(selectedItems, defaultSelected, toReturn, "940");            //Delivery (AP)
                    AddType(selectedItems, defaultSelected, toReturn, "1250000940");    //Returns (AP)
                    AddType(selectedItems, defaultSelected, toReturn, "1474000001");    //Financial Tax Posting (AR)
                    AddType(selectedItems, defaultSelected, toReturn, "1474000006");    //Financial Tax Posting (AP)
                    AddType(selectedItems, defaultSelected, toReturn, "81");            //Payment means
                    AddType(selectedItems, defaultSelected, toReturn, "668");           //Incoming Payment
                    AddType(selectedItems, defaultSelected, toReturn, "672");           //Outgoing Payment
                    AddType(selectedItems, defaultSelected, toReturn, "65211");         //Draft
                    break;
                default:
                    // Any other enum value is rejected instead of producing an empty list.
                    throw new ArgumentOutOfRangeException("displayType");
            }
            
            return toReturn;
        }

        /// <summary>
        /// Appends one entry for formType. Its selected flag is true when all are selected by
        /// default or when the type appears in the caller's list.
        /// </summary>
        private void AddType(List<string> selected, bool defaultSelected, List<FormTypeEntry> toReturn, string formType)
        {
            var currentSelected = defaultSelected;
            // An explicit selection can only turn the flag on. It never clears a default of true.
            if (selected.Contains(formType))
                currentSelected = true;
            // The title is read from the form's resource info at run time, so it follows the
            // application's language.
            string name = Connection.SboApplication.ResourceData.GetFormInfo(formType).Title;
            // Only 60090 gets the translated payment suffix appended. Every other type keeps its
            // resource title unchanged.
            if (formType == "60090") name += string.Format(" + {0}", Translation.Payment);
            toReturn.Add(new FormTypeEntry(currentSelected, formType, name));
        }

        private List<string> TransformAlreadySelected(string alreadySelected)
        {
            // RemoveEmptyEntries drops the empty piece left by the trailing ';' that
            // TranformSelectedToString writes. A null argument throws NullReferenceException here.
            return alreadySelected.Split(new[] {';'}, StringSplitOptions.RemoveEmptyEntries).ToList();
        }

        /// <summary>
        /// Each call appends the value and a ';'. Repeated calls build a string such as '139;133;'
        /// that TransformAlreadySelected can split again.
        /// </summary>
        public void TranformSelectedToString(StringBuilder builder, string value)
        {
            builder.AppendFormat("{0};", value);
        }
    }
}
