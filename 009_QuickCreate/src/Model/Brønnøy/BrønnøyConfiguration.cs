/*
 * Maps one record of the user table @BOY_23_QCP to an object through B1Table and B1Field
 * attributes: a code, a name and a flag that turns company status search on or off.
 */
using SBO;

namespace QuickCreate.Model.Brønnøy
{
    [B1Table("@BOY_23_QCP")]
    public class BrønnøyConfiguration : IB1Object
    {
        #region Properties

        [B1Field("Code")]
        public string Code { get; private set; }

        [B1Field("Name")]
        public string Name { get; private set; }

        [B1Field("U_BOY_COMPSTATSEARCH")]
        public bool CompanyStatusSearchEnabled { get; set; }

        #endregion

        #region Constructors

        public BrønnøyConfiguration()
        {
        }

        /// <summary>
        /// Sets all three values at once, since Code and Name have private setters.
        /// </summary>
        public BrønnøyConfiguration(string code, string name, bool companyStatusSearchEnabled)
        {
            Code = code;
            Name = name;
            CompanyStatusSearchEnabled = companyStatusSearchEnabled;
        }

        #endregion
    }
}
