/*
 * Maps one row of the user table @BOY_95_DEFAULTS onto an object. The B1Table attribute names the
 * table, and each B1Field attribute names the column a property is read from or written to.
 * Besides Code and Name, the row holds seven settings: five flags and two category strings. Only
 * Code and Name have public setters; the rest are fixed by the full constructor.
 */
using SBO;

namespace B1DocumentManager.Model
{
    [B1Table("@BOY_95_DEFAULTS")]
    public class DefaultConfig : IB1Object
    {
        #region Constructors

        /// <summary>
        /// Leaves every property at its default: null strings and false flags.
        /// </summary>
        public DefaultConfig()
        {
            
        }

        public DefaultConfig(string code, string name, bool attachCreateAsCopy, bool searchInFiles, bool searchInDocuments, string categoryBusinessPartner, string categoyItems, bool includeClosedAndFrozenData, bool currentUseDataOnly)
        {
            Code = code;
            Name = name;
            AttachCreateAsCopy = attachCreateAsCopy;
            SearchInFiles = searchInFiles;
            SearchInDocuments = searchInDocuments;
            CategoryBusinessPartner = categoryBusinessPartner;
            // The parameter categoyItems is stored in CategoyItem.
            CategoyItem = categoyItems;
            IncludeClosedAndFrozenData = includeClosedAndFrozenData;
            CurrentUseDataOnly = currentUseDataOnly;
        }

        #endregion Constructors

        [B1Field("Code")]
        public string Code { get; set; }

        [B1Field("Name")]
        public string Name { get; set; }

        [B1Field("U_BOY_CAC")]
        public bool AttachCreateAsCopy { get; private set; }

        [B1Field("U_BOY_SIF")]
        public bool SearchInFiles { get; private set; }

        [B1Field("U_BOY_SID")]
        public bool SearchInDocuments { get; private set; }

        [B1Field("U_BOY_DCBP")]
        public string CategoryBusinessPartner { get; private set; }

        [B1Field("U_BOY_DCI")]
        public string CategoyItem { get; private set; }

        [B1Field("U_BOY_ICAFD")]
        public bool IncludeClosedAndFrozenData { get; private set; }

        [B1Field("U_BOY_CUDO")]
        public bool CurrentUseDataOnly { get; private set; }

    }
}
