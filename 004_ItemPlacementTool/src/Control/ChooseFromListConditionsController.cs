/*
 * Supplies the value lists for choose-from-list condition settings. Each list is a dictionary from
 * an enum's integer value, written as a string, to its translated caption. A single shared
 * instance is created on first use through Lazy<T>, and the private constructor keeps others from
 * being made. The condition-type list is fixed, while the common-condition list depends on the
 * object type.
 */
using System;
using System.Collections.Generic;

using ItemPlacementTool.Model;
using SBO.QuariFen.LRF;
using ItemPlacementTool.LRF;
using SBO.ID;


namespace ItemPlacementTool.Control
{
    public class ChooseFromListConditionsController
    {
        /// <summary>
        /// Lazy&lt;T&gt; in its default mode builds the instance once, even when the first accesses
        /// happen concurrently.
        /// </summary>
        public static ChooseFromListConditionsController Instance { get { return Lazy.Value; } }

        private static readonly Lazy<ChooseFromListConditionsController> Lazy = new Lazy<ChooseFromListConditionsController>(() => new ChooseFromListConditionsController());

        private ChooseFromListConditionsController()
        {
        }

        public Dictionary<string, string> GetValidValuesConditionTypes()
        {
            return new Dictionary<string, string>
                       {
                               { Convert.ToInt32(ConditionType.NoCondition).ToString(), SboTranslation.None },
                               { Convert.ToInt32(ConditionType.CommonCondition).ToString(), SboTranslation.Common },
                               { Convert.ToInt32(ConditionType.CustomCondition).ToString(), SboTranslation.Custom },
                               { Convert.ToInt32(ConditionType.XmlCondition).ToString(), SboTranslation.Xml }
                       };
        }

        public Dictionary<string, string> GetValidValuesCommonConditions(string objectType)
        {
            // None is added first, so every object type gets at least one choice.
            var validValuesCommonConditions = new Dictionary<string, string>
                                                  {
                                                          { Convert.ToInt32(CommonCondition.None).ToString(), SboTranslation.None }
                                                  };

            // Open documents is offered for any sales or purchase document type, ahead of the
            // type-specific entries.
            if (ObjectType.IsSalesOrPurchaseDocument(objectType))
                validValuesCommonConditions.Add(Convert.ToInt32(CommonCondition.OpenDocuments).ToString(), Translation.OpenDocuments);

            // The switch compares exact strings. "4" adds three item conditions, "2" adds five
            // business-partner conditions and "1" adds two account conditions. Any other type
            // keeps only the entries added above, so "1" gives at least three entries.
            switch (objectType)
            {
                case "4":
                    validValuesCommonConditions.Add(Convert.ToInt32(CommonCondition.ItemsSales).ToString(), Translation.ItemsSales);
                    validValuesCommonConditions.Add(Convert.ToInt32(CommonCondition.ItemsPurchase).ToString(), Translation.ItemsPurchase);
                    validValuesCommonConditions.Add(Convert.ToInt32(CommonCondition.ItemsInventory).ToString(), Translation.ItemsInventory);
                    break;
                case "2":
                    validValuesCommonConditions.Add(Convert.ToInt32(CommonCondition.BpOnlyCustomers).ToString(), Translation.OnlyCustomers);
                    validValuesCommonConditions.Add(Convert.ToInt32(CommonCondition.BpOnlyCustomersAndLeads).ToString(), Translation.OnlyCustomersAndLeads);
                    validValuesCommonConditions.Add(Convert.ToInt32(CommonCondition.BpOnlyCustomersAndSuppliers).ToString(), Translation.OnlyCustomersAndSuppliers);
                    validValuesCommonConditions.Add(Convert.ToInt32(CommonCondition.BpOnlySuppliers).ToString(), Translation.OnlySuppliers);
                    validValuesCommonConditions.Add(Convert.ToInt32(CommonCondition.BpOnlyLeads).ToString(), Translation.OnlyLeads);
                    break;
                case "1":
                    validValuesCommonConditions.Add(Convert.ToInt32(CommonCondition.AccountHeaders).ToString(), Translation.AccountHeader);
                    validValuesCommonConditions.Add(Convert.ToInt32(CommonCondition.Accounts).ToString(), Translation.Accounts);
                    break;
            }


            return validValuesCommonConditions;
        }
    }


}
