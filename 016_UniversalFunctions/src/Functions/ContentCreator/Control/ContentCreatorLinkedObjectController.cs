/*
 * Supplies the fixed choices for a linked-object setting. It returns a new dictionary on each
 * call, so a caller may change the result without affecting later calls. The keys are numeric
 * codes written as strings, and the values are their translated labels.
 */
using System.Collections.Generic;

namespace UniversalFunctions.Functions.ContentCreator.Control
{
    static public class ContentCreatorLinkedObjectController
    {
        /// <summary>
        /// The key "-1" is paired with the Custom label, and every other key is a non-negative
        /// number. The collection initializer calls Add for each pair, so a repeated key would
        /// throw ArgumentException every time this method runs.
        /// </summary>
        public static Dictionary<string, string> GetAsValidValues()
        {
            Dictionary<string, string> validValues = new Dictionary<string, string>
            {
                {"-1", SBO.QuariFen.LRF.SboTranslation.Custom},
                {"2", SBO.QuariFen.LRF.SboTranslation.BusinessPartner},
                {"1", SBO.QuariFen.LRF.SboTranslation.GlAccount},
                {"4", SBO.QuariFen.LRF.SboTranslation.Item},
                {"64", SBO.QuariFen.LRF.SboTranslation.Warehouse},
                {"171", SBO.QuariFen.LRF.SboTranslation.Employee},
                {"33", SBO.QuariFen.LRF.SboTranslation.Activity},
                {"196", SBO.QuariFen.LRF.SboTranslation.DunningTerm},
                {"40", SBO.QuariFen.LRF.SboTranslation.PaymentTerms},
                {"147", SBO.QuariFen.LRF.SboTranslation.PaymentMethod},
                {"156", SBO.QuariFen.LRF.SboTranslation.PickList},
                {"61", SBO.QuariFen.LRF.SboTranslation.ProfitCenter},
                {"97", SBO.QuariFen.LRF.SboTranslation.SalesOpportunity},
                {"191", SBO.QuariFen.LRF.SboTranslation.ServiceCall},
                {"189", SBO.QuariFen.LRF.SboTranslation.SolutionKnowledgebase},
                {"190", SBO.QuariFen.LRF.SboTranslation.ServiceContract},
                {"200", SBO.QuariFen.LRF.SboTranslation.Territory},
                {"12", SBO.QuariFen.LRF.SboTranslation.User},
                {"93", SBO.QuariFen.LRF.SboTranslation.UserDefault}
            };

            return validValues;
        }
    }
}
