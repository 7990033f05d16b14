/*
 * Supplies fixed lists of object type codes mapped to translated captions for selection lists.
 * GetObjectTypesValidValues starts with a blank entry, then a Custom entry, the listed business
 * objects and a generic UDO entry. It drops four entries when the list is meant for a
 * ChooseFromList. GetLinkedObjectAsValidValues returns a shorter list without the blank and UDO
 * entries.
 */
using System.Collections.Generic;
using ItemPlacementTool.Model;
using SBO.QuariFen.LRF;

namespace ItemPlacementTool.Control
{
    public class ObjectTypeController
    {
        public Dictionary<string, string> GetObjectTypesValidValues(ValidValuesDestination destination)
        {
            // Keys are object type codes as strings and values are the captions shown. The empty
            // key gives a blank choice, "-1" stands for Custom and "0" for any UDO. Keys must stay
            // unique, because the collection initializer throws on a duplicate key.
            var result = new Dictionary<string, string> {
                { "", "" },
                { "-1", SboTranslation.Custom },
                { "2", SboTranslation.BusinessPartner },
                { "4", SboTranslation.Item },
                { "97", SboTranslation.Opportunity },
                { "23", SboTranslation.SalesQuotation },
                { "17", SboTranslation.SalesOrder },
                { "15", SboTranslation.Delivery },
                { "16", SboTranslation.Returns },
                { "203", SboTranslation.ArDownPayment },
                { "13", SboTranslation.ArInvoice },
                { "14", SboTranslation.ArCreditMemo },
                { "1470000113", SboTranslation.PurchaseRequest },
                { "540000006", SboTranslation.PurchaseQuotation },
                { "22", SboTranslation.PurchaseOrder },
                { "20", SboTranslation.GoodsReceiptPo },
                { "21", SboTranslation.GoodsReturn },
                { "204", SboTranslation.ApDownPayment },
                { "18", SboTranslation.ApInvoice },
                { "19", SboTranslation.ApCreditMemo },
                { "64", SboTranslation.Warehouse },
                { "61", SboTranslation.ProfitCenter },
                { "1", SboTranslation.GlAccount },
                { "12", SboTranslation.User },
                { "93", SboTranslation.UserDefault },
                { "171", SboTranslation.Employee },
                { "33", SboTranslation.Activity },
                { "196", SboTranslation.DunningTerm },
                { "40", SboTranslation.PaymentTerms },
                { "147", SboTranslation.PaymentMethod },
                { "156", SboTranslation.PickList },
                { "191", SboTranslation.ServiceCall },
                { "189", SboTranslation.SolutionKnowledgebase },
                { "190", SboTranslation.ServiceContract },
                { "200", SboTranslation.Territory },
                { "0", "UDO" }
            };
            // The last one is actually a bit wrong, since all UDOs have an object ID, but we don't want to return all UDOs (since they are not described - so we need to make them UDO-generic)

            // Remove options due to ChooseFromList limitations
            if (destination == ValidValuesDestination.ChooseFromList)
            {
                // Remove on a missing key returns false instead of throwing, so these lines keep
                // working if an entry is dropped from the list above.
                result.Remove("-1"); // Custom
                result.Remove("40"); // PaymentTerms
                result.Remove("156"); // PickLists
                result.Remove("93"); // UserDefault
            }

            // A new dictionary is built on every call, so a caller can change the result without
            // affecting later calls.
            return result;
        }

        public Dictionary<string, string> GetLinkedObjectAsValidValues()
        {
            // Includes Custom but has no blank entry and no UDO entry. Code 97 appears here with
            // the SalesOpportunity caption rather than the Opportunity caption used in the other
            // list.
            return new Dictionary<string, string> {
                { "-1", SboTranslation.Custom },
                { "2", SboTranslation.BusinessPartner },
                { "1", SboTranslation.GlAccount },
                { "4", SboTranslation.Item },
                { "64", SboTranslation.Warehouse },
                { "171", SboTranslation.Employee },
                { "33", SboTranslation.Activity },
                { "196", SboTranslation.DunningTerm },
                { "40", SboTranslation.PaymentTerms },
                { "147", SboTranslation.PaymentMethod },
                { "156", SboTranslation.PickList },
                { "61", SboTranslation.ProfitCenter },
                { "97", SboTranslation.SalesOpportunity },
                { "191", SboTranslation.ServiceCall },
                { "189", SboTranslation.SolutionKnowledgebase },
                { "190", SboTranslation.ServiceContract },
                { "200", SboTranslation.Territory },
                { "12", SboTranslation.User },
                { "93", SboTranslation.UserDefault },
            };
        }
    }
}
