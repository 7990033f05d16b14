/*
 * A row of the table named by B1Table that links an identifier and object type to a recipients
 * string.
 */
using SBO;

namespace alsaNia.Shared.Model
{
    [B1Table("@BOY_E0_IMR")]
    public class InternalMessageRecipiantsEntry : IB1Object
    {
        [B1Field("Code")]
        public string Code { get; set; }

        [B1Field("Name")]
        public string Name { get; set; }

        [B1Field("U_IDENTIFIER")]
        public string Identifier { get; set; }

        [B1Field("U_OBJECTTYPE")]
        public string ObjectType { get; set; }

        [B1Field("U_RECIPIANTS")]
        public string Recipiants { get; set; }

        /// <summary>
        /// Sets only the identifier, object type and recipients; Code and Name stay null.
        /// </summary>
        public InternalMessageRecipiantsEntry(string identifier, string objectType, string recipiants)
        {
            Identifier = identifier;
            ObjectType = objectType;
            Recipiants = recipiants;
        }

        public InternalMessageRecipiantsEntry() { // For LINQ
        }
    }
}
