/*
 * Pairs a category code with its display name; both are fixed once constructed.
 */
namespace B1Print.Model
{
    public class ReportConfigurationCategory
    {
        public ReportConfigurationCategory(string code, string name)
        {
            Code = code;
            Name = name;
        }

        public string Code { get; private set; }
        public string Name { get; private set; }
    }
}
