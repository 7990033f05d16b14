/*
 * Represents one category row of a Business One user table: a code, a name and a description, each
 * tied by B1Field to its column; the empty constructor leaves all three null.
 */
using SBO;

namespace Shared.Model
{
    [B1Table("@BOY_B1UP_CATE")]
    public class ConfigurationCategory : IB1Object
    {
        [B1Field("Code")]
        public string Code { get; set; }

        [B1Field("Name")]
        public string Name { get; set; }

        [B1Field("U_BOY_DESCRIPTION")]
        public string Description { get; set; }

        public ConfigurationCategory(string code, string name, string description)
        {
            Code = code;
            Name = name;
            Description = description;
        }

        public ConfigurationCategory()
        {
        }
    }
}
