/*
 * Maps one row of the @BOY_81_FORMTYPES user table: B1Field attributes bind the Code, Name,
 * U_BOY_FORM and U_BOY_CAT columns to properties whose setters are private.
 */
using SBO;

namespace MasterDataManager.FormSettingManager.Model
{
    [B1Table("@BOY_81_FORMTYPES")]
    public class FormSettingsFormType : SBO.IB1Object
    {
        public FormSettingsFormType(string code, string name, string formtype, FormTypeCategory category)
        {
            this.Code = code;
            this.FormType = formtype;
            this.Name = name;
            this.Category = category;
        }

        public FormSettingsFormType()
        {
        }

        [B1Field("Code")]
        public string Code { get; private set; }

        [B1Field("Name")]
        public string Name { get; private set; }

        [B1Field("U_BOY_FORM")]
        public string FormType { get; private set; }

        /// <summary>
        /// GetFormTypes orders records by this enum value first, then by Name.
        /// </summary>
        [B1Field("U_BOY_CAT")]
        public FormTypeCategory Category { get; private set; }
    }
}
