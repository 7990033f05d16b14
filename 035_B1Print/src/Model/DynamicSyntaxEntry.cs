/*
 * Maps one row of the user table @BOY_85_DYN_SYN. The row ties a form type and item uid to a field
 * and a table, and can be formatted as one readable line.
 */
using SBO;

namespace B1Print.Model
{
    [B1Table("@BOY_85_DYN_SYN")]
    public class DynamicSyntaxEntry : IB1Object
    {
        [B1Field("Code")]
        public string Code { get; private set; }
         
        [B1Field("Name")]
        public string Name { get; private set; }
         
        [B1Field("U_BOY_FORMTYPE")]
        public string FormType { get; private set; }
         
        [B1Field("U_BOY_ITEMUID")]
        public string ItemUid { get; private set; }
         
        [B1Field("U_BOY_FIELD")]
        public string Field { get; private set; }
         
        [B1Field("U_BOY_TABLE")]
        public string Table{ get; private set; }
        
        /// <summary>
        /// Leaves every property at its default value.
        /// </summary>
        public DynamicSyntaxEntry() {}
        public DynamicSyntaxEntry(string code, string name, string formType, string itemUid, string field, string table)
        {
            Code = code;
            Name = name;
            FormType = formType;
            ItemUid = itemUid;
            Field = field;
            Table = table;
        }

        public override string ToString()
        {
            // With FormType "F1", ItemUid "I1", Field "CardCode" and Table "OCRD", this returns
            // "FormType: F1 | ItemUid: I1 | Field: CardCode | Table: OCRD". A null value prints as
            // empty text.
            return $"FormType: {FormType} | ItemUid: {ItemUid} | Field: {Field} | Table: {Table}";
        }
    }
}
