/*
 * Describes which form a report configuration belongs to, its category and whether it is custom,
 * with an optional mass delivery setting that defaults to null.
 */
namespace B1Print.Model
{
    public class ReportConfigurationType
    {
        public string Code { get; set; }
        
        public ReportConfigurationCategory Category { get; set; }
        
        /// <summary>
        /// Compared case-insensitively by ReportConfigurationCollection, so its casing does not
        /// affect lookups there.
        /// </summary>
        public string FormType { get; private set; }
        
        public string Description { get; private set; }
        
        public bool IsCustom { get; private set; }
        
        public MassDelivery CustomMassDelivery { get; private set; }

        public ReportConfigurationType(string code, ReportConfigurationCategory category, string formType, string description, bool isCustom, MassDelivery customMassDelivery = null)
        {
            Code = code;
            FormType = formType;
            Description = description;
            IsCustom = isCustom;
            CustomMassDelivery = customMassDelivery;
            Category = category;
        }

        public ReportConfigurationType()
        {
        }
    }
}
