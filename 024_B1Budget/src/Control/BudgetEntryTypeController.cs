using System.Collections.Generic;
using B1Budget.Model;
using B1Budget.LRF;

namespace B1Budget.Control
{
    /// <summary>
    /// En klasse der er udelukkende til hjælp for budgettyper
    /// </summary>
    public static class BudgetEntryTypeController
    {
        /// <summary>
        /// Henter alle budgettyper som et dictionary
        /// </summary>
        /// <returns>Et Dictionary med Nøgle og Beskrivelse for alle budgettyper</returns>
        public static Dictionary<string, string> GetAllBudgetEntryTypes()
        {
            // Only these four types are offered. GlAccount is not in the list.
            var types = new Dictionary<string, string>()
            {
                { ((int)BudgetType.BusinessPartner).ToString(), SBO.QuariFen.LRF.SboTranslation.BusinessPartner },
                { ((int)BudgetType.BusinessPartnerGroup).ToString(), SBO.QuariFen.LRF.SboTranslation.BusinessPartnerGroup },
                { ((int)BudgetType.Item).ToString(), Translation.Item },
                { ((int)BudgetType.ItemGroup).ToString(), SBO.QuariFen.LRF.SboTranslation.ItemGroup }
            };

            return types;
        }
    }
}
